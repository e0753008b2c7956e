/*
 * Generic repository driven by SqlCollunarQueryParameters: runs an insert/update query with a bool
 * result, fetches the first match, or saves an entity.
 */
using MidaZa.Domain.Models;
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces
{
    public interface ICosmosDbRepository<T>
    {
        Task<bool> ExecuteInsertOrUpdateQueryAsync(SqlCollunarQueryParameters sqlCosmosQueryParameters);
        Task<T> GetFirstByParameters(SqlCollunarQueryParameters sqlCosmosQueryParameters);
        Task<bool> SaveOrUpdate(T entity);
    }
}
