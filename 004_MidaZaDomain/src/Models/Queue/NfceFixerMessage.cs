/*
 * Queue message wrapper that carries one metadata object and has no behavior.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Queue
{
    [ExcludeFromCodeCoverage]
    public class NfceFixerMessage
    {
        public NfceFixerMetadata Metadata { get; set; }
    }
}
