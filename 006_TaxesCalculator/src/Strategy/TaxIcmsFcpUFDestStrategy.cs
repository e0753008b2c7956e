/*
 * Stores the evaluated base for the destination-state FCP, then taxes the stored base at
 * PFCPUFDest; GetTaxValue returns the stored value.
 */
using TaxesCalculator.Core.Context;
using TaxesCalculator.InfraStructure.Interfaces;
using TaxesCalculator.Models;

namespace TaxesCalculator.Strategy
{
    public class TaxIcmsFcpUFDestStrategy : TaxStrategy
    {
        public override void CalculateTaxValue(PaymentContext context)
        {
            context.Item.vBCFCPUFDest = context.Expression.BcValue.GetValueOrDefault().ToDouble();
            // Reads the base just written rather than the expression again, so both fields always
            // agree.
            context.Item.vFCPUFDest = CalculateTax(context.Item.vBCFCPUFDest.GetValueOrDefault(), context.PFCPUFDest).ToDouble();
        }

        public override double GetTaxValue(PaymentContext context) =>
            context.Item.vFCPUFDest.ToDouble();
    }
}
