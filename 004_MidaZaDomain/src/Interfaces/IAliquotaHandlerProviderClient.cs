/*
 * Turns a compacted string into an AliquotaResponse, then reads typed values by key or by hash
 * field from that response; TransformData is what supplies the data argument.
 */
using MidaZa.Domain.Models.Config.Aliquota;
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces
{
    public interface IAliquotaHandlerProviderClient
    {
        AliquotaResponse TransformData(string compactedData);
        Task<T> GetAsAsync<T>(AliquotaResponse data, string key);
        Task<T> GetHashFieldAsync<T>(AliquotaResponse data, string hashKey, string field);
    }
}
