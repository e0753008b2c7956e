using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces
{
    /// <summary>
    /// Shared key/value and hash cache the host hands in (Redis-like).
    /// </summary>
    public interface ICache
    {
        Task<T> GetAsAsync<T>(string key);

        /// <summary>
        /// One value per key, in the keys' order; a missing key gives default.
        /// </summary>
        Task<T[]> GetAsAsync<T>(string[] keys);

        Task<string> GetHashFieldAsync(string hashKey, string field);

        Task<T> GetHashFieldAsync<T>(string hashKey, string field);

        Task<IDictionary<string, string>> GetHashEntriesValuesAsync(string hashKey);

        Task<IDictionary<string, long>> GetHashEntriesAsync(string hashKey);

        Task<bool> SetAsync<T>(string key, T value, TimeSpan? expiration = null);

        Task<bool> SetHashFieldAsync(string hashKey, string field, string value);

        Task<long> IncrementHashEntryAsync(string hashKey, string field, long value);

        Task<bool> ExistsAsync(string key);

        Task<bool> RemoveAsync(string key);
    }
}
