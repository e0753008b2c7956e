/*
 * Computes effective ICMS. Items whose CST_CSOSN is listed in Consts.IcmsEfetCstSN get a zero base
 * and value. Any other item stores the evaluated base and taxes it at PICMSEfet.
 */
using System.Linq;
using TaxesCalculator.Core.Context;
using TaxesCalculator.InfraStructure.Interfaces;
using TaxesCalculator.Models;

namespace TaxesCalculator.Strategy
{
    public class TaxIcmsEfetStrategy : TaxStrategy
    {
        public override void CalculateTaxValue(PaymentContext context)
        {
            // The check needs an exact match of CST_CSOSN against the entries in the constant set.
            if (Consts.IcmsEfetCstSN.Contains(context.Item.CST_CSOSN))
            {
                context.Item.vBCEfet = 0.ToDouble();
                context.Item.vICMSEfet = 0.ToDouble();
            }
            else
            {
                context.Item.vBCEfet = context.Expression.BcValue.GetValueOrDefault().ToDouble();
                context.Item.vICMSEfet = CalculateTax(context.Expression.BcValue.GetValueOrDefault(), context.PICMSEfet).ToDouble();
            }
        }

        public override double GetTaxValue(PaymentContext context) => 
            context.Item.vICMSEfet.GetValueOrDefault().ToDouble();
    }
}
