/*
 * Adds an xmlProc string to the shared fields of CupomFiscalBase.
 */
namespace Client.BLL.Models
{
    public class Cupomfiscal : CupomFiscalBase
    {
        public string xmlProc { get; set; }
    }
}
