/*
 * Rate-limits requests to endpoints that carry LimitRequestAttribute by counting requests per
 * cache key within a time window. InvokeAsync lets runtime configuration override the attribute
 * per route, then builds the cache key from a helper type the attribute names, or from path plus
 * client IP. It loads that key's ClientStatistics from the cache and resets the count when the
 * window has passed. At the limit it answers 429 and stops the pipeline; otherwise it increments
 * and stores the count, adds rate-limit headers and calls the next middleware.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Http;

using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Logger;
using MidaZa.Domain.ExtensionMethods;   
using MidaZa.Domain.Helpers;   

namespace MidaZa.Common.Middlewares
{
    public class LimitRequestDinamicMiddlewareBase
    {
        /// <summary>
        /// Configuration entry, read under _tableStorageKey, giving how many hours statistics stay
        /// in the cache.
        /// </summary>
        private const string _expirationTimeKey = "expirationTimeKeyLimitRequest";
        private const string _prefixKey = "request-control-";
        private readonly ICache _cache;
        private readonly IRuntimeAppConfig _configuration;
        /// <summary>
        /// Exactly one of the two loggers is set, depending on which constructor ran.
        /// LogErrorMessage tries the scoped logger first.
        /// </summary>
        private readonly ILogger? _logger;
        private readonly RequestDelegate _next;
        private readonly IScoppedLogger? _scoppedLogger;
        /// <summary>
        /// Configuration section used both for per-route limit overrides and for the expiry
        /// setting.
        /// </summary>
        private readonly string _tableStorageKey;
        private readonly long _defaultExpirationTimeKeyInHours = 24;

        public LimitRequestDinamicMiddlewareBase(RequestDelegate next, ICache cache, IScoppedLogger scoppedLogger, IRuntimeAppConfig configuration, string tableStorageKey)
        {
            _next = next;
            _cache = cache; 
            _scoppedLogger = scoppedLogger;
            _configuration = configuration;
            _tableStorageKey = tableStorageKey;
        }

        public LimitRequestDinamicMiddlewareBase(RequestDelegate next, ICache cache, ILogger logger, IRuntimeAppConfig configuration, string tableStorageKey)
        {
            _next = next;
            _cache = cache; 
            _logger = logger;
            _configuration = configuration;
            _tableStorageKey = tableStorageKey;
        }

        public virtual async Task InvokeAsync(HttpContext context)
        {
            var endpoint = context.GetEndpoint();
            // Endpoints without the attribute pass straight through, with no counting and no
            // headers.
            var metadataDefaultValue = endpoint?.Metadata.GetMetadata<LimitRequestAttribute>();
            if (metadataDefaultValue is null)
            {
                await _next.Invoke(context);
                return;
            }
            // Buffering has to be enabled before the key helper runs, since the helper may read
            // the body. That lets the body be rewound afterwards for downstream readers.
            EnableBodyContextBufferingForMultipleReads(context);

            var metadata = await GetCurrentMetadata(context, metadataDefaultValue);
            var keyCacheRequest = await GetCacheApiCacheKeyFromMetadata(context, metadataDefaultValue);
            
            ResetMemomoryContextBuffer(context);

            // A cache miss starts a fresh record with a zero count, timed from now.
            var clientStatistics = await GetClientStatisticsByKey(keyCacheRequest) ?? new ClientStatistics { LastSuccessfulResponseTime = DateTime.UtcNow };
            // With a last success at 12:00:00 and MaxTimeWindowRequest 60, the window resets at
            // 12:01:00.
            var requestTimeReset = clientStatistics.LastSuccessfulResponseTime.AddSeconds(metadata.MaxTimeWindowRequest);

            if (DateTime.UtcNow >= requestTimeReset)
            {
                clientStatistics.NumberOfRequestsCompletedSuccessfully = 0;
                clientStatistics.LastSuccessfulResponseTime = DateTime.UtcNow;
                requestTimeReset = clientStatistics.LastSuccessfulResponseTime.AddSeconds(metadata.MaxTimeWindowRequest);
            }

            // With MaxNumberOfRequest 5, the sixth request in a window is refused. Refused
            // requests are neither counted nor stored, so they do not move the window.
            if (clientStatistics.NumberOfRequestsCompletedSuccessfully >= metadata.MaxNumberOfRequest)
            {
                var logMessage = "Client with key " + keyCacheRequest + " requested too many times";
                LogErrorMessage(context, logMessage);
                context.Response.StatusCode = StatusCodes.Status429TooManyRequests;
                return;
            }
            var remainingLimit = await UpdateClientStatisticsRequests(metadata, keyCacheRequest, clientStatistics);
            
            context.Response.Headers.Add("x-rate-limit-remaining",remainingLimit.ToString());
            // The "r" format writes RFC 1123 text; the value is already UTC.
            context.Response.Headers.Add("x-rate-limit-request-reset", requestTimeReset.ToString("r"));
            await _next.Invoke(context);
        }

        /// <summary>
        /// Creates the attribute's helper type through its parameterless constructor and
        /// reflectively calls GetRouteKey(HttpContext), which must return Task&lt;string&gt;. Any
        /// failure, such as a missing constructor or method or an exception from the helper, is
        /// logged and falls back to the path-and-IP key.
        /// </summary>
        private async Task<string> GetCacheApiCacheKeyFromMetadata(HttpContext context, LimitRequestAttribute metadataDefaultValue)
        {
            try{
                var routeKeyRecoverInstance = Activator.CreateInstance(metadataDefaultValue.RouteKeyRecoverHelperType);
                var getRouteKeyMethod = metadataDefaultValue.RouteKeyRecoverHelperType.GetMethod("GetRouteKey", new Type[]{typeof(HttpContext)});
                string routeHelperKeysValue = await (Task<string>)getRouteKeyMethod.Invoke(routeKeyRecoverInstance, new object[] { context }); 
                string responseKeyCacheValue = _prefixKey + routeHelperKeysValue;            
                return responseKeyCacheValue;
            }catch{

                string _IP = HttpContextRetrieveHelper.RetrieveRequestIPAddress(context);
                var warningMessage = string.Format("Error while reading body of IP {0} on route {1}",_IP,context.Request.Path);
                LogErrorMessage(context, warningMessage);

            }

            // For path "/api/orders" this gives "-api-orders", so the key becomes
            // "request-control--api-orders-<ip>".
            string requestPath = context.Request.Path.ToUriComponent().Replace("/", "-");
            var defaultIPReadedValue = HttpContextRetrieveHelper.RetrieveRequestIPAddress(context);
            
            var response = _prefixKey + requestPath + "-" + defaultIPReadedValue;
            return response;
        }

        private async Task<ClientStatistics> GetClientStatisticsByKey(string keyCacheRequest)
        {
            var response = await _cache.GetAsAsync<ClientStatistics>(keyCacheRequest);
            return response;
        }

        /// <summary>
        /// Looks up a JSON override under the path with every slash removed, so "/api/orders"
        /// becomes "apiorders". The serialized attribute is the default, so a route with no entry
        /// keeps the attribute's own limits.
        /// </summary>
        private async Task<LimitRequestAttribute> GetCurrentMetadata(HttpContext context, LimitRequestAttribute metadataDefaultValue)
        {
            string defaultJsonValue = JsonConvertHelper.Serialize(metadataDefaultValue);
            var metadataJsonString = await _configuration.GetStringValueAsync(_tableStorageKey, context.Request.Path.Value.Replace("/", ""), defaultJsonValue);
            var metadata = JsonConvertHelper.Deserialize<LimitRequestAttribute>(metadataJsonString);
            return metadata;
        }

        private static void EnableBodyContextBufferingForMultipleReads(HttpContext context)
        {
            // Only POST and PUT bodies are buffered. ResetMemomoryContextBuffer uses the same
            // test, so it only seeks streams that are buffered.
            if (context.Request.Method.ToUpper() == "POST" || context.Request.Method.ToUpper() == "PUT")
            {
                context.Request.EnableBuffering(); 
            }
        }
        private static void ResetMemomoryContextBuffer(HttpContext context)
        {
            if (context.Request.Method.ToUpper() == "POST" || context.Request.Method.ToUpper() == "PUT")
            {
                context.Request.Body.Seek(0, SeekOrigin.Begin);
            }

        }
    
        /// <summary>
        /// Writes at Information level under a name built from the client IP. The callers here
        /// never pass requestContent, so Payload stays null.
        /// </summary>
        private void LogErrorMessage(HttpContext context, string logMessage, string requestContent = null)
        {
            var routeString = "consumption-control-ip-" + HttpContextRetrieveHelper.RetrieveRequestIPAddress(context);
            var log = new EventLoggerData
            {
                Message = logMessage,
                Context = Assembly.GetCallingAssembly().GetName().Name,
                Payload = requestContent
            };
            if (_scoppedLogger is not null)
            {
                _scoppedLogger.LogInformation(routeString, log);
                return;
            }
            if (_logger is not null)
            {
                _logger.LogInformation(routeString, log);
            }
        }

        /// <summary>
        /// Increments the count before storing it, so the remaining value already includes this
        /// request. With a limit of 5 and a new count of 3, it returns 2.
        /// </summary>
        private async Task<int> UpdateClientStatisticsRequests(LimitRequestAttribute metadata, string keyCacheRequest, ClientStatistics clientStatistics)
        {
            clientStatistics.NumberOfRequestsCompletedSuccessfully++;
            await UpdateClientStatisticsStorage(keyCacheRequest, clientStatistics);
            var remaining = metadata.MaxNumberOfRequest - clientStatistics.NumberOfRequestsCompletedSuccessfully;
            return remaining;
        }

        private async Task UpdateClientStatisticsStorage(string keyCacheRequest, ClientStatistics clientStatistics)
        {
            // The configured value is in hours and goes through TimeSpan.FromHours. Every store
            // resets the cache expiry, 24 hours by default.
            var defaultValue = await _configuration.GetValueAsync(_tableStorageKey, _expirationTimeKey, _defaultExpirationTimeKeyInHours);                     
            var expirationTimeMinutes = TimeSpan.FromHours(defaultValue);
            await _cache.SetAsync(keyCacheRequest, clientStatistics, expirationTimeMinutes);
        }
    }
}
