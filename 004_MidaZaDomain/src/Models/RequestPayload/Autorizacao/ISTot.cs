/*
 * Wraps a single non-nullable vIS total that defaults to 0.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class ISTot
    {
        public double vIS { get; set; }
    }
}
