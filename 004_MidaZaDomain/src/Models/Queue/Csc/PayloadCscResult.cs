/*
 * Pairs one Csc value with its Id. SefazOutCscPayload returns a list of these as its result.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Queue.Csc
{
    [ExcludeFromCodeCoverage]
    public class PayloadCscResult
    {
        public string Csc { get ; set; }

        public string Id { get ; set; }
    }
}
