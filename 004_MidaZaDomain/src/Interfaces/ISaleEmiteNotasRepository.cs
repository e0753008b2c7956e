/*
 * Generic repository for SaleEmiteNotasEntity subtypes, addressed by a partition key and row key
 * pair. Every row under one partition key can be read as a list, and the upsert returns an
 * EmiteNotasTableBase rather than the entity type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.SolucaoFiscal;

namespace MidaZa.Domain.Interfaces
{
    public interface ISaleEmiteNotasRepository<TSaleEmiteNotasEntity> where TSaleEmiteNotasEntity : SaleEmiteNotasEntity
    {
        Task<TSaleEmiteNotasEntity> FindByKeyAsync(string partitionKey, string rowKey);

        Task<IList<TSaleEmiteNotasEntity>> FindByPartitionKeyAsync(string partitionKey);

        Task<EmiteNotasTableBase> InsertOrUpdateAsync(TSaleEmiteNotasEntity entity);

        Task<bool> RemoveAsync(string partitionKey, string rowKey);
    }
}
