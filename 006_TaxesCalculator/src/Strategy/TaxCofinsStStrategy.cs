/*
 * Computes COFINS ST by one of two paths. When a product quantity is present, the quantity times
 * the per-unit amount gives the value and the base is left untouched. Otherwise the base is
 * computed asynchronously first, then stored and taxed at AliqCofinsSt.
 */
using System.Threading.Tasks;
using TaxesCalculator.Core.Context;
using TaxesCalculator.InfraStructure.Interfaces;
using TaxesCalculator.Models;

namespace TaxesCalculator.Strategy
{
    public class TaxCofinsStStrategy : TaxStrategy
    {
        public override double GetTaxValue(PaymentContext context) =>
            context.Item.vCOFINSST.ToDouble();

        public override async Task ProcessTaxAsync(PaymentContext context)
        {
            if (context.QBCProdCofinsSt > 0)
            {
                // Example: QBCProdCofinsSt 10 and VAliqProdCofinsSt 0.5 give vCOFINSST 5.
                context.Item.vCOFINSST = (context.QBCProdCofinsSt * context.VAliqProdCofinsSt).ToDouble();
            }
            else
            {
                // BcValue is read only after this await, so the base must be computed before the
                // next two lines run.
                await CalculateTaxBaseAsync(context);
                context.Item.vBC_COFINSST = context.Expression.BcValue.GetValueOrDefault().ToDouble();
                context.Item.vCOFINSST = CalculateTax(context.Expression.BcValue.GetValueOrDefault(), context.AliqCofinsSt).ToDouble();
            }            
        }
    }
}
