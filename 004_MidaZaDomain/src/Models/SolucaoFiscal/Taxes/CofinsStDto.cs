/*
 * ST variant of CofinsDto with no CST field; CalculaCOFINSST defaults to false, and every nullable
 * double stays null until set.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.SolucaoFiscal.Taxes
{
    [ExcludeFromCodeCoverage]
    public class CofinsStDto
    {
        public bool CalculaCOFINSST { get; set; }
        public string CodFormulaCOFINSST { get; set; }
        public double? pCOFINS { get; set; }
        public double? qBCProd { get; set; }
        public double? vAliqProd { get; set; }
        public double? vBC { get; set; }
        public double? vCOFINS { get; set; }
    }
}
