/*
 * Default handler that behaves exactly like the version 1.20 handler.
 */
namespace TaxesCalculator.Core.Handlers
{
    public class CalculateNT2025002Default : CalculateNT2025002V120
    {
    }
}
