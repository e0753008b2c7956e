/*
 * Computes IPI either per unit or on the evaluated base, replacing the inherited flow.
 */
using TaxesCalculator.Core.Context;
using TaxesCalculator.Models;

namespace TaxesCalculator.Strategy;

public class TaxIpiStrategy : TaxStrategy
{
    public override double GetTaxValue(PaymentContext context)
    {
        return NumericValueHelper.ToDouble(context.Item.vIPI.GetValueOrDefault());
    }

    public override async Task ProcessTaxAsync(PaymentContext context)
    {
        // A positive QUnid sets vIPI to QUnid × VUnid (10 × 1.5 = 15), skips expression evaluation
        // and leaves vBC_IPI untouched.
        if (context.QUnid > 0)
        {
            context.Item.vIPI = NumericValueHelper.ToDouble(context.QUnid * context.VUnid);
            return;
        }

        await CalculateTaxBaseAsync(context);
        context.Item.vBC_IPI = NumericValueHelper.ToDouble(context.Expression.BcValue.GetValueOrDefault());
        // A null AliqIpi makes CalculateTax return null, which is stored as 0.
        context.Item.vIPI = NumericValueHelper.ToDouble(CalculateTax(context.Expression.BcValue.GetValueOrDefault(), context.AliqIpi));
    }
}
