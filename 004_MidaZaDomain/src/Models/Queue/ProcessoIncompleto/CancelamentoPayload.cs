using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Queue.ProcessoIncompleto
{
    /// <summary>
    /// Incomplete-process payload for a cancellation.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CancelamentoPayload : PayloadBase
    {
        /// <summary>
        /// Hides the base StatusNota the same way, so the two values can differ depending on the
        /// reference type.
        /// </summary>
        public StatusNota StatusNota { get; set; }
    }
}
