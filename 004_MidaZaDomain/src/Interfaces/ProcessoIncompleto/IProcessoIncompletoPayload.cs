/*
 * Carries the data of an incomplete process: its action, environment and schema version, the batch
 * and response XML strings, and a local-worker source flag.
 */
using MidaZa.Domain.Models;

namespace MidaZa.Domain.Interfaces.ProcessoIncompleto
{
    public interface IProcessoIncompletoPayload
    {
        SefazAction ActionType { get; set; }
        bool HasLocalWorkerAsSource { get; set; }
        string SchemaVersion { get; set; }
        SefazEnvironment TipoAmbiente { get; set; }
        string XmlLote { get; set; }
        string XmlSefazResponse { get; set; }
    }
}
