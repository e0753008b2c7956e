/*
 * Supplies the in-process services the example host hands to MidaZa.Common: a cache of plain keys
 * with optional expiry and of string hashes that can act as counters, settings keyed
 * "configId:key", a console logger, and the rate-limit middleware. Plain values and hashes live in
 * separate maps, so a plain key and a hash of the same name never meet, and ExistsAsync and
 * RemoveAsync see only plain keys. The middleware receives the cache, logger and settings from the
 * container and passes them to its base with the settings id "limit-request".
 */
using System.Collections.Concurrent;
using MidaZa.Common.Middlewares;
using MidaZa.Domain.Interfaces;
using Newtonsoft.Json;

namespace CommonHost
{
    /// <summary>
    /// Key/value and hash cache kept in this process; expired keys read as missing.
    /// </summary>
    public class MemoryCache : ICache
    {
        /// <summary>
        /// Until is null when no expiration was given; comparing null with a time is false, so such
        /// entries never expire.
        /// </summary>
        private readonly ConcurrentDictionary<string, (object Value, DateTime? Until)> _values = new();
        private readonly ConcurrentDictionary<string, ConcurrentDictionary<string, string>> _hashes = new();

        /// <summary>
        /// Reading a hash creates an empty one, so even a lookup on an unknown hash key leaves an
        /// entry behind.
        /// </summary>
        private ConcurrentDictionary<string, string> Hash(string key) => _hashes.GetOrAdd(key, _ => new());

        private bool TryGet(string key, out object value)
        {
            value = null;
            if (!_values.TryGetValue(key, out var entry)) return false;
            if (entry.Until < DateTime.UtcNow)
            {
                // An expired entry is dropped by the read that finds it, so it stays in memory
                // until something reads it.
                _values.TryRemove(key, out _);
                return false;
            }
            value = entry.Value;
            return true;
        }

        /// <summary>
        /// A missing or expired key gives default(T); a stored value of another type makes the cast
        /// throw.
        /// </summary>
        public Task<T> GetAsAsync<T>(string key) => Task.FromResult(TryGet(key, out var value) ? (T)value : default);
        public Task<T[]> GetAsAsync<T>(string[] keys) => Task.FromResult(keys.Select(k => TryGet(k, out var v) ? (T)v : default).ToArray());
        public Task<string> GetHashFieldAsync(string hashKey, string field) => Task.FromResult(Hash(hashKey).GetValueOrDefault(field));
        public Task<T> GetHashFieldAsync<T>(string hashKey, string field) =>
            Task.FromResult(Hash(hashKey).TryGetValue(field, out var value) ? JsonConvert.DeserializeObject<T>(value) : default);
        public Task<IDictionary<string, string>> GetHashEntriesValuesAsync(string hashKey) =>
            Task.FromResult<IDictionary<string, string>>(new Dictionary<string, string>(Hash(hashKey)));
        /// <summary>
        /// Every field must hold a whole number as text; any other text makes long.Parse throw.
        /// </summary>
        public Task<IDictionary<string, long>> GetHashEntriesAsync(string hashKey) =>
            Task.FromResult<IDictionary<string, long>>(Hash(hashKey).ToDictionary(e => e.Key, e => long.Parse(e.Value)));

        public Task<bool> SetAsync<T>(string key, T value, TimeSpan? expiration = null)
        {
            // DateTime.UtcNow + null is null, so no expiration means no deadline; with 10 seconds
            // the deadline is UtcNow plus 10 seconds, after which TryGet reports the key missing.
            _values[key] = (value, DateTime.UtcNow + expiration);
            return Task.FromResult(true);
        }

        public Task<bool> SetHashFieldAsync(string hashKey, string field, string value)
        {
            Hash(hashKey)[field] = value;
            return Task.FromResult(true);
        }

        /// <summary>
        /// The first increment stores value as text; later ones add to it: a field holding "3"
        /// incremented by 2 stores "5" and returns 5.
        /// </summary>
        public Task<long> IncrementHashEntryAsync(string hashKey, string field, long value) =>
            Task.FromResult(long.Parse(Hash(hashKey).AddOrUpdate(field, value.ToString(), (_, old) => (long.Parse(old) + value).ToString())));

        public Task<bool> ExistsAsync(string key) => Task.FromResult(TryGet(key, out _));
        public Task<bool> RemoveAsync(string key) => Task.FromResult(_values.TryRemove(key, out _));
    }

    /// <summary>
    /// Settings by "configId:key"; a missing one gives the default the caller passes.
    /// </summary>
    public class RuntimeAppConfig : Dictionary<string, string>, IRuntimeAppConfig
    {
        public Task<string> GetStringValueAsync(string configId, string key, string defaultValue) =>
            Task.FromResult(this.GetValueOrDefault($"{configId}:{key}", defaultValue));

        public Task<T> GetValueAsync<T>(string configId, string key, T defaultValue) =>
            Task.FromResult(TryGetValue($"{configId}:{key}", out var value) ? (T)Convert.ChangeType(value, typeof(T)) : defaultValue);
    }

    /// <summary>
    /// Writes each entry on the console, under the scope last begun.
    /// </summary>
    public class ConsoleLogger<T> : IScoppedLogger<T>
    {
        private string _scope = "-";

        public IDisposable BeginScope(string scopeId)
        {
            // The scope stays until the next BeginScope replaces it; no disposable is returned, so
            // nothing restores the earlier scope.
            _scope = scopeId;
            return null;
        }

        /// <summary>
        /// Only the exception message is written, without its stack trace.
        /// </summary>
        public void LogError(Exception ex) => Write("error", ex.Message);
        public void LogInformation(string eventName, object data) => Write(eventName, data);
        public void LogTrace(string eventName, object data) => Write(eventName, data);

        private void Write(string eventName, object data) =>
            Console.WriteLine($"[{typeof(T).Name}] [{_scope}] {eventName}: {JsonConvert.SerializeObject(data)}");
    }

    /// <summary>
    /// The rate limit of this host; limits per action can be changed in the "limit-request" settings.
    /// </summary>
    public class LimitRequestMiddleware : LimitRequestDinamicMiddlewareBase
    {
        public LimitRequestMiddleware(RequestDelegate next, ICache cache, IScoppedLogger<LimitRequestMiddleware> logger, IRuntimeAppConfig configuration)
            : base(next, cache, logger, configuration, "limit-request")
        {
        }
    }
}
