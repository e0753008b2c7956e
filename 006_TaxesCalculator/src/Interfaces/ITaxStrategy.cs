/*
 * A strategy computes one tax by reading a PaymentContext that CreateContext has filled.
 */
using System.Threading.Tasks;
using TaxesCalculator.Core.Context;

namespace TaxesCalculator.Interfaces
{
    public interface ITaxStrategy
    {
        double GetTaxValue(PaymentContext context);
        Task ProcessTaxAsync(PaymentContext context);

    }
}
