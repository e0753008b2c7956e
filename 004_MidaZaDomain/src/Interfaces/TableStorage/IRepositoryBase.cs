/*
 * Defines a generic table-storage repository over reference types. It fetches one entity by
 * partition and row key, lists a partition, upserts an entity returning a TableStorageBase, and
 * removes by keys, returning a success flag.
 */
using MidaZa.Domain.Models.TableStorage;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces.TableStorage
{
    public interface IRepositoryBase<TEntity> where TEntity : class
    {
        Task<TEntity> FindByKeyAsync(string partitionKey, string rowKey);
        Task<IList<TEntity>> FindByPartitionKeyAsync(string partitionKey);
        Task<TableStorageBase> InsertOrUpdateAsync(TEntity entity);
        Task<bool> RemoveAsync(string partitionKey, string rowKey);
    }
}
