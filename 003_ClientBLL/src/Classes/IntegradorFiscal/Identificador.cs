/*
 * Wraps one text value, Valor, with no logic.
 */
namespace Client.BLL.Classes.IntegradorFiscal
{
    public class Identificador
    {
        public string Valor { get; set; }
    }
}
