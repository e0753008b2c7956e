/*
 * Takes the evaluated base expression directly as the exempted ICMS value, with no rate applied,
 * and GetTaxValue returns it with null as zero.
 */
using TaxesCalculator.Core.Context;
using TaxesCalculator.InfraStructure.Interfaces;
using TaxesCalculator.Models;

namespace TaxesCalculator.Strategy
{
    public class TaxIcmsDesonStrategy : TaxStrategy
    {
        public override void CalculateTaxValue(PaymentContext context)
        {
            context.Item.vICMSDeson = context.Expression.BcValue.GetValueOrDefault().ToDouble();
        }

        public override double GetTaxValue(PaymentContext context) => 
            context.Item.vICMSDeson.GetValueOrDefault().ToDouble();
    }
}
