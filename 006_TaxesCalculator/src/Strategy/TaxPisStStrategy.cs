/*
 * Computes PIS ST from a quantity base times a per-unit rate, or else from the evaluated base
 * times AliqPisSt percent, replacing the inherited flow.
 */
using TaxesCalculator.Core.Context;
using TaxesCalculator.Interfaces;
using TaxesCalculator.Models;

namespace TaxesCalculator.Strategy;

public class TaxPisStStrategy : TaxStrategy
{
    public override double GetTaxValue(PaymentContext context)
    {
        return NumericValueHelper.ToDouble(context.Item.vPISST.GetValueOrDefault());
    }

    public override async Task ProcessTaxAsync(PaymentContext context)
    {
        // With QBCProdPisSt 50 and VAliqProdPisSt 0.2, vPISST becomes 10, no expression is
        // evaluated and vBC_PISST keeps its value.
        if (context.QBCProdPisSt > 0)
        {
            context.Item.vPISST = NumericValueHelper.ToDouble(context.QBCProdPisSt * context.VAliqProdPisSt);
            return;
        }

        await CalculateTaxBaseAsync(context);
        context.Item.vBC_PISST = NumericValueHelper.ToDouble(context.Expression.BcValue.GetValueOrDefault());
        context.Item.vPISST = NumericValueHelper.ToDouble(CalculateTax(context.Expression.BcValue.GetValueOrDefault(), context.AliqPisSt));
    }
}
