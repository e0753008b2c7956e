/*
 * Generic table contract addressed by partition key and row key. Insert, update and delete return
 * a TableStorageResponse, while FindByKeyAsync returns the entity itself.
 */
using System.Threading.Tasks;
using MidaZa.Domain.Models.Repository;

namespace MidaZa.Domain.Interfaces
{
    public interface ITableStorageRepository<T>
    {
        Task<TableStorageResponse> DeleteAsync(string partitionKey, string rowKey);

        Task<T> FindByKeyAsync(string partitionKey, string rowKey);

        Task<TableStorageResponse> InsertAsync(T entity);

        Task<TableStorageResponse> UpdateAsync(T entity);
    }
}
