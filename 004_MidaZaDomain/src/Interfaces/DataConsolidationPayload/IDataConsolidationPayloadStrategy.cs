/*
 * Declares one asynchronous step that turns a distribution XML string, together with a context and
 * a cache, into a DadosNota.
 */
using MidaZa.Domain.Models.Queue.DataConsolidationPayload;
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces.DataConsolidationPayload
{
    public interface IDataConsolidationPayloadStrategy
    {
        Task<DadosNota> ExecuteAsync(IDataConsolidationContext context, string xmlDistribuicao, ICache cache);
    }
}
