/*
 * Builds a DadosNota asynchronously from a context, a separately passed XML string and an ICache.
 */
using System.Threading.Tasks;
using MidaZa.Domain.Models.Queue.DataConsolidationPayload;

namespace MidaZa.Domain.Interfaces.DataConsolidationPayload
{
    public interface IDataConsolidationPayloadHandler
    {
        Task<DadosNota> FillDadosNotaAsync(IDataConsolidationContext context, string xmlDistribuicao, ICache cache);
    }
}
