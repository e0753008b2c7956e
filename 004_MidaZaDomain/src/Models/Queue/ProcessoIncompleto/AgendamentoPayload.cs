using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Queue.ProcessoIncompleto
{
    /// <summary>
    /// Incomplete-process payload for a scheduling action.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AgendamentoPayload : PayloadBase
    {
        /// <summary>
        /// Hides the inherited PayloadBase.StatusNota with a new property of the same name; code
        /// using a PayloadBase reference sees the base value, not this one.
        /// </summary>
        public StatusNota StatusNota { get; set; }
    }
}
