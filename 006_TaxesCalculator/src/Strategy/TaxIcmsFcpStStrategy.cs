/*
 * Computes FCP ST. Items whose CST_CSOSN is listed in Consts.IcmsFcpStCstSN get a zero base and
 * value. Any other item stores the evaluated base and taxes it at the FCPSt rate.
 */
using System.Linq;
using TaxesCalculator.Core.Context;
using TaxesCalculator.InfraStructure.Interfaces;
using TaxesCalculator.Models;

namespace TaxesCalculator.Strategy
{
    public class TaxIcmsFcpStStrategy : TaxStrategy
    {
        public override void CalculateTaxValue(PaymentContext context)
        {
            // Listed codes still write explicit zeros, so earlier values on the item are
            // overwritten.
            if (Consts.IcmsFcpStCstSN.Contains(context.Item.CST_CSOSN))
            {
                context.Item.vBCFCPST = 0.ToDouble();
                context.Item.vFCPST = 0.ToDouble();
            }
            else
            {
                context.Item.vBCFCPST = context.Expression.BcValue.GetValueOrDefault().ToDouble();
                context.Item.vFCPST = CalculateTax(context.Expression.BcValue.GetValueOrDefault(), context.FCPSt).ToDouble();
            }            
        }

        public override double GetTaxValue(PaymentContext context) =>
            context.Item.vFCPST.GetValueOrDefault().ToDouble();
    }
}
