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
        /// Redeclares the inherited PayloadBase.StatusNota and stores its value in the base property;
        /// code using a PayloadBase reference sees the same value.
        /// </summary>
        public new StatusNota StatusNota { get => base.StatusNota; set => base.StatusNota = value; }
    }
}
