/*
 * Only reads vIS from item.IS cast to ImpostoSeletivo, giving 0 when it is null. The inherited
 * processing still evaluates the base but stores no tax.
 */
using TaxesCalculator.Core.Context;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using TaxesCalculator.Models;

namespace TaxesCalculator.Strategy;

public class TaxIsStrategy : TaxStrategy
{
    public override double GetTaxValue(PaymentContext context)
    {
        var item = context.Item;
        var isTax = (ImpostoSeletivo)item.IS;
        return NumericValueHelper.ToDouble(isTax?.vIS ?? 0);
    }
}
