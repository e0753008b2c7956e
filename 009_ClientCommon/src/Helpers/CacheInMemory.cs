/*
 * Implements ICacheInMemory with one MemoryCache per instance and an absolute expiry given in
 * seconds.
 */
using System;
using Client.Common.Interfaces;
using Microsoft.Extensions.Caching.Memory;

namespace Client.Common.Helpers
{
    public class CacheInMemory : ICacheInMemory
    {
        private readonly MemoryCache _cache = new(new MemoryCacheOptions());

        /// <summary>
        /// A value stored as another type also reads as default; for example, a string read as bool
        /// gives false.
        /// </summary>
        public T GetCache<T>(string key) => _cache.TryGetValue(key, out var value) && value is T t ? t : default;

        public void SetCache<T>(T value, string key, int expirationSeconds) =>
            _cache.Set(key, value, TimeSpan.FromSeconds(expirationSeconds));

        public void RemoveCache(string key) => _cache.Remove(key);
    }
}
