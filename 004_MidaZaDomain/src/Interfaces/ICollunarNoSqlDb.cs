/*
 * Disposable store contract over TPayload: queries built from SqlCollunarQueryParameters run
 * either as writes or as selects, and a payload can be upserted directly.
 */
using System;
using System.Threading.Tasks;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Response.CollunarNoSQlDBResponses;

namespace MidaZa.Domain.Interfaces
{
    public interface ICollunarNoSqlDb<TPayload> : IDisposable
    {
        /// <summary>
        /// Returns an insert-or-update response rather than rows, so reads go through Select.
        /// </summary>
        Task<CollunarNoSqlDbInsertOrUpdateResponse> ExecuteQueryAsync(SqlCollunarQueryParameters sqlCosmosQueryParameters);
        Task<CollunarNoSqlDbInsertOrUpdateResponse> InsertOrUpdate(TPayload payload);
        Task<CollunarNoSqlDbSelectResponse<TPayload>> Select(SqlCollunarQueryParameters sqlCosmosQueryParameters);
    }
}
