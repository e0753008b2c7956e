/*
 * Wraps one long reference id, with no logic of its own.
 */
namespace Client.BLL.Classes.IntegradorFiscal
{
    public class VerificarStatusValidadorEntity
    {
        public long IdReferenciaClient { get; set; }
    }
}
