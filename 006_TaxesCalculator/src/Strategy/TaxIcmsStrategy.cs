/*
 * Computes regular ICMS. Items whose CST_CSOSN is listed in Consts.IcmsCstSN get a zero base and
 * value. Any other item stores the evaluated base and taxes it at PICMS.
 */
using System.Linq;
using TaxesCalculator.Core.Context;
using TaxesCalculator.InfraStructure.Interfaces;
using TaxesCalculator.Models;

namespace TaxesCalculator.Strategy
{
    public class TaxIcmsStrategy : TaxStrategy
    {
        public override void CalculateTaxValue(PaymentContext context)
        {
            // Listed codes force both fields to zero, overwriting any earlier values, instead of
            // leaving them unset.
            if (Consts.IcmsCstSN.Contains(context.Item.CST_CSOSN))
            {
                context.Item.vBC = 0.ToDouble();
                context.Item.vICMS = 0.ToDouble();
            }
            else
            {
                context.Item.vBC = context.Expression.BcValue.GetValueOrDefault().ToDouble();
                context.Item.vICMS = CalculateTax(context.Expression.BcValue.GetValueOrDefault(), context.PICMS).ToDouble();
            }
        }

        public override double GetTaxValue(PaymentContext context) =>
            context.Item.vICMS.GetValueOrDefault().ToDouble();
    }
}
