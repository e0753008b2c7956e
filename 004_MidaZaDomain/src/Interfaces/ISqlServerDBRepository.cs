/*
 * Disposable SQL Server access. A stored procedure can return one typed result set, or three sets
 * as a tuple in the order TFirst, TSecond, TThird. Plain queries go through Select or
 * InsertOrUpdate, which returns an int, and GetIdentifier returns a DatabaseIdentifier.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading.Tasks;
using MidaZa.Domain.Models;

namespace MidaZa.Domain.Interfaces
{
    public interface ISqlServerDBRepository : IDisposable
    {
        Task<IEnumerable<TPayloadReturn>> ExecuteStoredProcedure<TPayloadReturn>(string nameStoredProcedure, SqlServerParameters parameters);

        Task<(IEnumerable<TFirst> first, IEnumerable<TSecond> second, IEnumerable<TThird> third)> ExecuteStoredProcedure<TFirst, TSecond, TThird>(string nameStoredProcedure, SqlServerParameters parameters);

        DatabaseIdentifier GetIdentifier();

        Task<int> InsertOrUpdate(SqlServerQuery query);

        Task<IEnumerable<TPayloadReturn>> Select<TPayloadReturn>(SqlServerQuery query);
    }
}
