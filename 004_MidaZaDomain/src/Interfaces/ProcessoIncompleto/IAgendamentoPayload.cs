/*
 * Describes a scheduled job's payload: the SefazAction, environment and Uf, the batch and
 * cancellation XML strings with their responses, the received payload, the StatusNota, and flags
 * for a local-worker source, contingency and cache refresh.
 */
using MidaZa.Domain.Models;

namespace MidaZa.Domain.Interfaces.ProcessoIncompleto
{
    public interface IAgendamentoPayload
    {
        SefazAction ActionType { get; set; }
        bool HasLocalWorkerAsSource { get; set; }
        bool IsContingencia { get; set; }
        bool MustUpdateCache { get; set; }
        string PayloadReceived { get; set; }
        StatusNota StatusNota { get; set; }
        SefazEnvironment TipoAmbiente { get; set; }
        string Uf { get; set; }
        string XmlLote { get; set; }
        string XmlLoteCancelamento { get; set; }
        string XmlSefazResponse { get; set; }
        string XmlSefazResponseCancelamento { get; set; }
    }
}
