/*
 * IPI data for one item: a calculation flag, formula code, CST, cEnq, CNPJProd and seal fields,
 * plus nullable rates, bases and unit values.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.SolucaoFiscal.Taxes
{
    [ExcludeFromCodeCoverage]
    public class IpiDto
    {
        public bool CalculaIPI { get; set; }
        public string cEnq { get; set; }
        public string CNPJProd { get; set; }
        public string CodFormulaIPI { get; set; }
        public string cSelo { get; set; }
        public string CST { get; set; }
        public double? pIPI { get; set; }
        public double? pRedBC { get; set; }
        /// <summary>
        /// qSelo is a plain int, so it reads 0 when omitted, while the other quantities are
        /// nullable.
        /// </summary>
        public int qSelo { get; set; }
        public double? qUnid { get; set; }
        public double? vBC { get; set; }
        public double? vIPI { get; set; }
        public double? vUnid { get; set; }
    }
}
