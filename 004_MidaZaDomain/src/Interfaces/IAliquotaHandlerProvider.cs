/*
 * Async key-based reads that return a typed value by key, a typed field of a hash, or every entry
 * of a hash.
 */
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces
{
    public interface IAliquotaHandlerProvider
    {
        Task<T> GetAsAsync<T>(string key);
        Task<T> GetHashFieldAsync<T>(string hashKey, string field);
        /// <summary>
        /// Hash entries come back as raw strings, with no typed conversion.
        /// </summary>
        Task<System.Collections.Generic.IDictionary<string, string>> GetHashEntriesValuesAsync(string hashKey);
    }
}
