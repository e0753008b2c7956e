/*
 * Shared receipt fields: issuer CNPJ, issue date, document model, receipt number and series, all
 * stored as strings.
 */
namespace Client.BLL.Models
{
    public class CupomFiscalBase
    {
        public string cnpjEmitente { get; set; }
        public string dataEmissao { get; set; }
        public string modeloDocFiscal { get; set; }
        public string numCupomFiscal { get; set; }
        public string numSerie { get; set; }
    }
}
