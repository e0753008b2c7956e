/*
 * Extends the base payload with a key, a referenced key, a substitution flag and a schema version
 * for scheduled incomplete-process work.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Queue.ProcessoIncompleto
{
    [ExcludeFromCodeCoverage]
    public class ProcessoIncompletoAgendamentoPayload : PayloadBase
    {
        public string Chave { get; set; }

        public string ChaveRef { get; set; }

        public bool HasSubstituicao { get; set; }

        public string SchemaVersion { get; set; }
    }
}
