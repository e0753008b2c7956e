/*
 * Async repository for request-control entities keyed by a payload hash; it offers lookup and
 * upsert but no removal.
 */
using MidaZa.Domain.Models.Download;
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces
{
    public interface IDownloadRequestControlRepository<TEntity> where TEntity : DownloadRequestControlEntity
    {
        Task<TEntity> FindByKeyAsync(string hashPayload);

        Task InsertOrUpdateAsync(TEntity entity);
    }
}
