/*
 * Stores the evaluated base expression directly as the item's ICMS SN credit value, with no rate
 * applied, and GetTaxValue returns that stored value.
 */
using TaxesCalculator.Core.Context;
using TaxesCalculator.InfraStructure.Interfaces;
using TaxesCalculator.Models;

namespace TaxesCalculator.Strategy
{
    public class TaxCredSnStrategy : TaxStrategy
    {
        public override void CalculateTaxValue(PaymentContext context)
        {
            context.Item.vCredICMSSN = context.Expression.BcValue.GetValueOrDefault().ToDouble();
        }

        public override double GetTaxValue(PaymentContext context) =>
          context.Item.vCredICMSSN.ToDouble();
    }
}
