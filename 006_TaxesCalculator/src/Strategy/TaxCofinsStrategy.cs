/*
 * Stores the evaluated base as the COFINS base and computes COFINS from it with AliqCofins through
 * the shared CalculateTax; GetTaxValue returns the stored value.
 */
using TaxesCalculator.Core.Context;
using TaxesCalculator.InfraStructure.Interfaces;
using TaxesCalculator.Models;

namespace TaxesCalculator.Strategy
{
    public class TaxCofinsStrategy : TaxStrategy
    {
        public override void CalculateTaxValue(PaymentContext context)
        {
            context.Item.vBC_COF = context.Expression.BcValue.GetValueOrDefault().ToDouble();            
            context.Item.vCOFINS = CalculateTax(context.Expression.BcValue.GetValueOrDefault(), context.AliqCofins).ToDouble();
        }

        public override double GetTaxValue(PaymentContext context) =>
            context.Item.vCOFINS.ToDouble();
    }
}
