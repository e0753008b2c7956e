/*
 * Pairs a TaxType with an expression string. BcValue starts null and can change only through
 * SetBcValue, while TaxId and Expression remain publicly settable.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.SolucaoFiscal.Taxes
{
    [ExcludeFromCodeCoverage]
    public class TaxCalculationExpression
    {
        public double? BcValue { get; private set; }
        public string Expression { get; set; }
        public TaxType TaxId { get; set; }
        public void SetBcValue(double? value) => BcValue = value;

        public TaxCalculationExpression(
            TaxType taxId,
            string expression)
        {
            TaxId = taxId;
            Expression = expression;
        }
    }
}
