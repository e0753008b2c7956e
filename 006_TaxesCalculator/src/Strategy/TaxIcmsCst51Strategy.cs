/*
 * Computes ICMS with deferral: the full operation value comes from the base at PICMS, a PDifer
 * percentage of it is deferred, and the difference becomes vICMS.
 */
using TaxesCalculator.Core.Context;
using TaxesCalculator.InfraStructure.Interfaces;
using TaxesCalculator.Models;

namespace TaxesCalculator.Strategy
{
    public class TaxIcmsCst51Strategy : TaxStrategy
    {
        public override void CalculateTaxValue(PaymentContext context)
        {
            context.Item.vICMSOp = CalculateTax(context.Expression.BcValue.GetValueOrDefault(), context.PICMS).ToDouble();
            // Example: vICMSOp 180 and PDifer 40 give vICMSDif 72, leaving vICMS 108.
            context.Item.vICMSDif = (context.Item.vICMSOp * (context.PDifer / 100)).ToDouble();
            context.Item.vICMS = (context.Item.vICMSOp - context.Item.vICMSDif).ToDouble();
        }

        public override double GetTaxValue(PaymentContext context) =>
            context.Item.vICMS.GetValueOrDefault().ToDouble();
    }
}
