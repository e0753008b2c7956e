/*
 * ST variant of PisDto with no CST field; CalculaPISST defaults to false, and each nullable double
 * stays null until set.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.SolucaoFiscal.Taxes
{
    [ExcludeFromCodeCoverage]
    public class PisStDto
    {
        public bool CalculaPISST { get; set; }
        public string CodFormulaPISST { get; set; }
        public double? pPIS { get; set; }
        public double? qBCProd { get; set; }
        public double? vAliqProd { get; set; }
        public double? vBC { get; set; }
        public double? vPIS { get; set; }
    }
}
