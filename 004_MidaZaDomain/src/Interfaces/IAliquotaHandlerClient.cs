/*
 * Async contract taking a compacted string, one NFCe item, a UF and an IBGE municipality code; it
 * returns no value.
 */
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces
{
    public interface IAliquotaHandlerClient
    {
        Task EnrichAsync(string compactedData, IItemNFCe item, string uf, int codigoIbgeMunicipio);
    }
}
