/*
 * Stores the evaluated base as the FCP base and computes FCP from it at the FCP rate through the
 * shared CalculateTax; GetTaxValue returns that value, null as zero.
 */
using TaxesCalculator.Core.Context;
using TaxesCalculator.InfraStructure.Interfaces;
using TaxesCalculator.Models;

namespace TaxesCalculator.Strategy
{
    public class TaxIcmsFcpStrategy : TaxStrategy
    {
        public override void CalculateTaxValue(PaymentContext context)
        {
            context.Item.vBCFCP = context.Expression.BcValue.GetValueOrDefault().ToDouble();
            context.Item.vFCP = CalculateTax(context.Expression.BcValue.GetValueOrDefault(), context.FCP).ToDouble();
        }

        public override double GetTaxValue(PaymentContext context) =>
            context.Item.vFCP.GetValueOrDefault().ToDouble();
    }
}
