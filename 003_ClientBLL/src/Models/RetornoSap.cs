/*
 * One result row with CupomFiscal, Mensagem, OrdemVenda and StatusProcessamento, all stored as
 * strings.
 */
namespace Client.BLL.Models
{
    public class RetornoSap
    {
        public string CupomFiscal { get; set; }
        public string Mensagem { get; set; }

        public string OrdemVenda { get; set; }
        public string StatusProcessamento { get; set; }
    }
}
