// Stands in for the cloud's distributed cache (the ICache that XmlFactory's handlers read):
// keys, hashes and counters kept in this process's memory.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MidaZa.Domain.Interfaces;

namespace CloudApi
{
    public sealed class MemoryCache : ICache
    {
        private readonly ConcurrentDictionary<string, object> _valores = new();
        private readonly ConcurrentDictionary<string, ConcurrentDictionary<string, string>> _hashes = new();

        public Task<T> GetAsAsync<T>(string key) => Task.FromResult(_valores.TryGetValue(key, out var v) ? (T)v : default);

        public Task<T[]> GetAsAsync<T>(string[] keys) =>
            Task.FromResult(keys.Select(k => _valores.TryGetValue(k, out var v) ? (T)v : default).ToArray());

        public Task<bool> SetAsync<T>(string key, T value, TimeSpan? expiration = null)
        {
            _valores[key] = value;
            return Task.FromResult(true);
        }

        public Task<bool> ExistsAsync(string key) => Task.FromResult(_valores.ContainsKey(key) || _hashes.ContainsKey(key));

        public Task<bool> RemoveAsync(string key) => Task.FromResult(_valores.TryRemove(key, out _) | _hashes.TryRemove(key, out _));

        private ConcurrentDictionary<string, string> Hash(string hashKey) => _hashes.GetOrAdd(hashKey, _ => new());

        public Task<string> GetHashFieldAsync(string hashKey, string field) =>
            Task.FromResult(Hash(hashKey).TryGetValue(field, out var v) ? v : null);

        public Task<T> GetHashFieldAsync<T>(string hashKey, string field) =>
            Task.FromResult(Hash(hashKey).TryGetValue(field, out var v) ? Newtonsoft.Json.JsonConvert.DeserializeObject<T>(v) : default);

        public Task<IDictionary<string, string>> GetHashEntriesValuesAsync(string hashKey) =>
            Task.FromResult<IDictionary<string, string>>(new Dictionary<string, string>(Hash(hashKey)));

        public Task<IDictionary<string, long>> GetHashEntriesAsync(string hashKey) =>
            Task.FromResult<IDictionary<string, long>>(Hash(hashKey).ToDictionary(e => e.Key, e => long.TryParse(e.Value, out var n) ? n : 0));

        public Task<bool> SetHashFieldAsync(string hashKey, string field, string value)
        {
            Hash(hashKey)[field] = value;
            return Task.FromResult(true);
        }

        public Task<long> IncrementHashEntryAsync(string hashKey, string field, long value)
        {
            var total = long.Parse(Hash(hashKey).AddOrUpdate(field, value.ToString(), (_, v) => (long.Parse(v) + value).ToString()));
            return Task.FromResult(total);
        }
    }
}
