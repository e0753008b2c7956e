/*
 * COFINS data for one item: a calculation flag, formula code, CST, and nullable doubles that stay
 * null when not supplied. The non-nullable flag defaults to false.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.SolucaoFiscal.Taxes
{
    [ExcludeFromCodeCoverage]
    public class CofinsDto
    {
        public bool CalculaCOFINS { get; set; }
        public string CodFormulaCOFINS { get; set; }
        public string CST { get; set; }
        public double? pCOFINS { get; set; }
        public double? qBCProd { get; set; }
        public double? vAliqProd { get; set; }
        public double? vBC { get; set; }
        public double? vCOFINS { get; set; }
    }
}
