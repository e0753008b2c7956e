/*
 * Implements IAliquotaHandlerProvider by passing each key, hash key and field straight to the
 * injected ICache and returning its awaited result unchanged. Unlike the client provider, it takes
 * no AliquotaResponse and so reads no in-memory data.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MidaZa.Domain.Interfaces;

namespace MidaZa.Common.Handlers.Authorization
{
    public class AliquotaHandlerProviderCache : IAliquotaHandlerProvider
    {
        private readonly ICache _cache;
        public AliquotaHandlerProviderCache(ICache cache)
        {
            _cache = cache;
        }

        public async Task<T> GetAsAsync<T>(string key)
        {
            return await _cache.GetAsAsync<T>(key);
        }

        public async Task<IDictionary<string, string>> GetHashEntriesValuesAsync(string hashKey)
        {
            return await _cache.GetHashEntriesValuesAsync(hashKey);
        }

        public async Task<T> GetHashFieldAsync<T>(string hashKey, string field)
        {
            return await _cache.GetHashFieldAsync<T>(hashKey, field);
        }
    }
}
