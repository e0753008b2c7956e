/*
 * Async repository for DownloadMultiEntity subtypes keyed by a single containerMulti string,
 * offering find, upsert and remove; remove reports success as a bool.
 */
using MidaZa.Domain.Models.Download;
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces
{
    public interface IDownloadMultiRepository<TDownloadMultiEntity> where TDownloadMultiEntity : DownloadMultiEntity
    {
        Task<TDownloadMultiEntity> FindByKeyAsync(string containerMulti);

        Task InsertOrUpdateAsync(TDownloadMultiEntity entity);

        Task<bool> RemoveAsync(string containerMulti);
    }
}
