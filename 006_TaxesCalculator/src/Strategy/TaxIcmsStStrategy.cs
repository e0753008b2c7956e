/*
 * Sets ICMS ST after the inherited ProcessTaxAsync has evaluated the base. For CST_CSOSN codes
 * outside Consts.IcmsStCstSN, it stores the base and the base times AliqIcmsSt percent. Listed
 * codes get both values zeroed. A null rate is stored as 0.
 */
using TaxesCalculator.Core.Context;
using TaxesCalculator.Models;

namespace TaxesCalculator.Strategy;

public class TaxIcmsStStrategy : TaxStrategy
{
    public override void CalculateTaxValue(PaymentContext context)
    {
        if (!Consts.IcmsStCstSN.Contains(context.Item.CST_CSOSN))
        {
            context.Item.vBCST = NumericValueHelper.ToDouble(context.Expression.BcValue.GetValueOrDefault());
            context.Item.vICMSST = NumericValueHelper.ToDouble(CalculateTax(context.Expression.BcValue.GetValueOrDefault(), context.AliqIcmsSt));
            return;
        }

        context.Item.vBCST = 0;
        context.Item.vICMSST = 0;
    }

    public override double GetTaxValue(PaymentContext context)
    {
        return NumericValueHelper.ToDouble(context.Item.vICMSST.GetValueOrDefault());
    }
}
