/*
 * Async repository for DownloadEntity subtypes, addressed either through DownloadMetadata plus a
 * download id or through raw partition and row keys. Lists can be filtered by one status, by
 * several statuses, or by partition alone.
 */
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Download;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces
{
    public interface IDownloadRepository<TDownloadEntity> where TDownloadEntity : DownloadEntity
    {
        Task<IList<TDownloadEntity>> FindAsync(DownloadMetadata downloadMetadata, StatusDownload statusDownload);

        Task<TDownloadEntity> FindByKeyAsync(DownloadMetadata downloadMetadata, string idDownload);

        Task<TDownloadEntity> FindByKeyAsync(string partitionKey, string rowKey);

        Task<IList<TDownloadEntity>> FindByMultiStatusAsync(DownloadMetadata downloadMetadata, IList<StatusDownload> lstStatusDownload);

        Task<IList<TDownloadEntity>> FindByPartitionKeyAsync(DownloadMetadata downloadMetadata);

        /// <summary>
        /// The upsert returns a DownloadTableBase rather than the entity type.
        /// </summary>
        Task<DownloadTableBase> InsertOrUpdateAsync(TDownloadEntity entity);

        Task<bool> RemoveAsync(DownloadMetadata downloadMetadata, string idDownload);
    }
}
