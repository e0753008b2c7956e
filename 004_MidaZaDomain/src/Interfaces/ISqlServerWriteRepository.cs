/*
 * Disposable repository that puts transaction control through BeginAsync, CommitAsync and
 * RollbackAsync beside methods that take a SqlServerQuery, including a scalar read typed by
 * TReturn.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MidaZa.Domain.Models;

namespace MidaZa.Domain.Interfaces
{
    public interface ISqlServerWriteRepository : IDisposable
    {
        Task BeginAsync();

        Task CommitAsync();

        Task ExecuteAsync(SqlServerQuery query);

        Task<TReturn> ExecuteScalarAsync<TReturn>(SqlServerQuery query);

        Task RollbackAsync();

        Task<IEnumerable<TPayloadReturn>> SelectAsync<TPayloadReturn>(SqlServerQuery query);
    }
}
