/*
 * Adds an xmlNfe string to the shared fields of CupomFiscalBase.
 */
namespace Client.BLL.Models
{
    public class Cuponsfiscais : CupomFiscalBase
    {
        public string xmlNfe { get; set; }
    }
}
