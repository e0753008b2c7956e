using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Queue.ProcessoIncompleto
{
    /// <summary>
    /// Incomplete-process payload for a number voiding request.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InutilizacaoPayload: PayloadBase
    {
        /// <summary>
        /// Hides the base StatusNota, as in the other derived payloads, and stores its value in the base property.
        /// </summary>
        public new StatusNota StatusNota { get => base.StatusNota; set => base.StatusNota = value; }
    }
}
