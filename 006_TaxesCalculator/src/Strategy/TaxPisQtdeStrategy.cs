/*
 * Stores the evaluated base itself as vPIS with no rate applied, so the expression must yield the
 * tax amount; vBC_PIS is not set.
 */
using TaxesCalculator.Core.Context;
using TaxesCalculator.Interfaces;
using TaxesCalculator.Models;

namespace TaxesCalculator.Strategy;

public class TaxPisQtdeStrategy : TaxStrategy
{
    public override void CalculateTaxValue(PaymentContext context)
    {
        context.Item.vPIS = NumericValueHelper.ToDouble(context.Expression.BcValue.GetValueOrDefault());
    }

    public override double GetTaxValue(PaymentContext context)
    {
        return NumericValueHelper.ToDouble(context.Item.vPIS.GetValueOrDefault());
    }
}
