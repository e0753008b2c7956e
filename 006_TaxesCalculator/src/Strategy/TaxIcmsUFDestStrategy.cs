/*
 * Sets the destination-state ICMS after the inherited base evaluation: the base times the gap
 * between the pICMSUFDest and pICMSInter rates, times the pICMSInterPart share.
 */
using TaxesCalculator.Core.Context;
using TaxesCalculator.Models;

namespace TaxesCalculator.Strategy;

public class TaxIcmsUFDestStrategy : TaxStrategy
{
    public override void CalculateTaxValue(PaymentContext context)
    {
        context.Item.vBCUFDest = NumericValueHelper.ToDouble(context.Expression.BcValue.GetValueOrDefault());
        // With base 1000, rates 18 and 12, and share 100: 1000 × 0.06 × 1 = 60. If any operand is
        // null, the lifted product is null and is stored as 0.
        context.Item.vICMSUFDest = NumericValueHelper.ToDouble(context.Item.vBCUFDest *
            ((context.Item.pICMSUFDest / 100.0) - (context.Item.pICMSInter / 100.0)) * context.Item.pICMSInterPart / 100.0);
    }

    public override double GetTaxValue(PaymentContext context)
    {
        return NumericValueHelper.ToDouble(context.Item.vICMSUFDest);
    }
}
