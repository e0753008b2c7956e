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
        /// Hides the base StatusNota and forwards to it, so the value is the same whatever the
        /// reference type.
        /// </summary>
        public new StatusNota StatusNota { get => base.StatusNota; set => base.StatusNota = value; }
    }
}
