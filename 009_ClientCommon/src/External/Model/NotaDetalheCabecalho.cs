/*
 * Error flag with its message for a NotaDetalhe reply.
 */
namespace Client.Common.External.Model
{
    public class NotaDetalheCabecalho
    {
        public bool HasErrors { get; set; }

        public string Message { get; set; }
    }
}
