/*
 * Stores the evaluated base expression directly as the item's COFINS value, with no rate applied;
 * the value is then read back unchanged.
 */
using TaxesCalculator.Core.Context;
using TaxesCalculator.InfraStructure.Interfaces;
using TaxesCalculator.Models;

namespace TaxesCalculator.Strategy
{
    public class TaxCofinsQtdeStrategy : TaxStrategy
    {
        public override void CalculateTaxValue(PaymentContext context)
        {
            context.Item.vCOFINS = context.Expression.BcValue.GetValueOrDefault().ToDouble();
        }

        public override double GetTaxValue(PaymentContext context) =>
            context.Item.vCOFINS.ToDouble();
    }
}
