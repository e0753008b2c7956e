/*
 * Serves repeated action results from a distributed cache and stores new ones, acting as an MVC
 * action filter. The filter factory builds a fresh instance per use, with the cache, runtime
 * config and logger taken from the service provider. Before the action runs, a cache key is built
 * from the action name and the first action argument that can resolve a key. Both values are
 * stored in HttpContext.Items. On a hit, the stored JSON becomes the response and the action is
 * skipped. After a successful action, a cacheable result is saved with a time to live read from
 * runtime config.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.Primitives;
using MidaZa.Domain.Interfaces;
using Newtonsoft.Json.Linq;

namespace MidaZa.Common.Infrastructure
{
    /// <summary>
    /// The parameterless constructor only lets this be placed as an attribute; real work is done by
    /// the instance that CreateInstance returns.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
    public class HttpOutputCacheAttribute : Attribute, IAsyncActionFilter, IFilterMetadata, IFilterFactory
    {
        /// <summary>
        /// Sentinel for "no custom TTL configured"; it is passed as the lookup fallback, so
        /// receiving it back means the key was absent.
        /// </summary>
        private const int NotFoundCustomizeTTLValue = -1;
        /// <summary>
        /// Fallback lifetime in seconds, used when runtime config has no value for the action.
        /// </summary>
        private const int DefaultExpiration = 60;
        private const string CacheEntryIdentifier = "httpcache";
        private const string CacheKeyNameContextItem = "cache-key-name";
        private const string ActionNameContextItem = "current-action";

        private readonly IRuntimeAppConfig _runtimeConfig;
        private readonly IDistributedCache _cache;
        private readonly IScoppedLogger _logger;

        public HttpOutputCacheAttribute()
        { }

        public HttpOutputCacheAttribute(IDistributedCache cache, IRuntimeAppConfig runtimeConfig, IScoppedLogger logger)
        {
            this._cache = cache;
            this._runtimeConfig = runtimeConfig;
            this._logger = logger;
        }

        #region IAsyncActionFilter Members

        /// <summary>
        /// A cache hit in the pre-step sets context.Result, which short-circuits the pipeline so
        /// neither the action nor the post-step runs.
        /// </summary>
        public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
        {
            await OnBeforeExcecuteActionAsync(context);

            if (context.Result != null)
            {
                return;
            }

            var resultContext = await next.Invoke();

            await OnAfterExcecuteActionAsync(resultContext);
        }

        #endregion

        #region IFilterFactory Members

        /// <summary>
        /// IsReusable is false, so MVC calls this per request and the injected services are
        /// resolved from that request's provider.
        /// </summary>
        public IFilterMetadata CreateInstance(IServiceProvider serviceProvider)
        {
            var cache = serviceProvider.GetService(typeof(IDistributedCache)) as IDistributedCache;
            var runtimeConfig = serviceProvider.GetService(typeof(IRuntimeAppConfig)) as IRuntimeAppConfig;
            var logger = serviceProvider.GetService(typeof(IScoppedLogger<HttpOutputCacheAttribute>)) as IScoppedLogger;

            return new HttpOutputCacheAttribute(cache, runtimeConfig, logger);
        }

        public bool IsReusable
        {
            get { return false; }
        }

        #endregion

        private async Task OnBeforeExcecuteActionAsync(ActionExecutingContext context)
        {
            // Lower-cased so the key and the TTL config lookup do not depend on how the route
            // value is cased.
            var currentActionName = context.RouteData.Values["Action"].ToString().ToLower();

            var outputCacheKeyResolver = context
                .ActionArguments
                .Values
                .OfType<IOutputCacheKeyResolver>()
                .FirstOrDefault();

            // Saved for the post-step, which needs the action name to look up the TTL.
            context.HttpContext.Items.Add(ActionNameContextItem, currentActionName);

            // Without a resolver argument, no key is stored, and the post-step will not write to
            // the cache either.
            if (outputCacheKeyResolver != null)
            {
                // For example, action "getitems" with a resolver returning "42" gives
                // "httpcache-getitems-42".
                var cacheKeyName =
                    $"{CacheEntryIdentifier}-{currentActionName}-{outputCacheKeyResolver.Resolve()}";

                context.HttpContext.Items.Add(CacheKeyNameContextItem, cacheKeyName);

                var serializedResult = await this._cache.GetStringAsync(cacheKeyName);

                if (!string.IsNullOrEmpty(serializedResult))
                {
                    AssignResponse(context, serializedResult);

                    this._logger.BeginScope(cacheKeyName);
                    this._logger.LogTrace("RetunedCacheData", serializedResult);
                }
            }
        }

        /// <summary>
        /// Writes only when the action did not throw, returned an ObjectResult whose value is
        /// cacheable content, and the pre-step stored a key.
        /// </summary>
        private async Task OnAfterExcecuteActionAsync(ActionExecutedContext context)
        {
            if (context.Exception != null)
            {
                return;
            }

            var objectResult = context.Result as ObjectResult;

            if (objectResult != null)
            {
                var value = objectResult.Value;

                var content = value as IOutputCacheContent;

                if (content != null && content.IsCacheable)
                {
                    var keyName = context.HttpContext.Items[CacheKeyNameContextItem] as string;

                    if (!string.IsNullOrEmpty(keyName))
                    {
                        var actionName = context.HttpContext.Items[ActionNameContextItem] as string;

                        // AbsoluteExpirationRelativeToNow is always set by GetCacheOptionsAsync,
                        // so reading .Value below has a value to read.
                        var cacheOptions = await GetCacheOptionsAsync(actionName, content.CustomTimeToLiveIdentifier);

                        // The stored entry is a JSON object with "data" (the content) and
                        // "expiration", matching what AssignResponse reads back.
                        dynamic toCache = new JObject();

                        toCache.data = JObject.FromObject(content);
                        // Stored as an HTTP date (RFC 1123) so every hit sends the same Expires value
                        // until the entry is evicted.
                        toCache.expiration
                            = Convert
                                .ToString(DateTimeOffset.UtcNow.Add(cacheOptions.AbsoluteExpirationRelativeToNow.Value).ToString("r"));

                        string serializedToCache = $"{toCache}";

                        this._cache.SetString(keyName, serializedToCache, cacheOptions);
                    }
                }
            }
        }

        /// <summary>
        /// Replays a cached entry as a 200 JSON result with a public Cache-Control header and the
        /// stored Expires date.
        /// </summary>
        private static void AssignResponse(ActionExecutingContext context, string rawContent)
        {
            context.HttpContext.Response.Headers.Add("Cache-Control", "public");

            dynamic cachedContent = JObject.Parse(rawContent);

            string expirationHeaderValue = Convert.ToString(cachedContent.expiration);

            context.HttpContext.Response.Headers.Add("Expires", expirationHeaderValue);

            context.Result = new JsonResult(cachedContent.data)
            {
                StatusCode = 200
            };
        }

        private async Task<DistributedCacheEntryOptions> GetCacheOptionsAsync(string actionName, string ttlIdentifier)
        {
            TimeSpan expirationTime = await GetExpirationTimeAsync(actionName, ttlIdentifier);

            return new DistributedCacheEntryOptions()
                .SetAbsoluteExpiration(expirationTime);
        }

        /// <summary>
        /// For action "getitems" and identifier "premium", this reads key "getitems:premium" under
        /// the "httpcache" section; an empty identifier skips the lookup.
        /// </summary>
        private async Task<int> GetCustomExpirationTimeAsync(string actionName, string timeToLiveIdentifier)
        {
            if (string.IsNullOrEmpty(timeToLiveIdentifier))
            {
                return NotFoundCustomizeTTLValue; //NOT_FOUND_CUSTOMIZED_TIME
            }

            var customCacheTtl =
                await this._runtimeConfig
                    .GetValueAsync(CacheEntryIdentifier, $"{actionName}:{timeToLiveIdentifier}", NotFoundCustomizeTTLValue);

            if (customCacheTtl == NotFoundCustomizeTTLValue)
            {
                return NotFoundCustomizeTTLValue;
            }

            return customCacheTtl;
        }

        /// <summary>
        /// The per-identifier value wins; otherwise the per-action value is used, and otherwise 60
        /// seconds.
        /// </summary>
        private async Task<TimeSpan> GetExpirationTimeAsync(string actionName, string timeToLiveIdentifier)
        {
            int ectionCacheTtl = await GetCustomExpirationTimeAsync(actionName, timeToLiveIdentifier);

            if (ectionCacheTtl == NotFoundCustomizeTTLValue)
            {
                ectionCacheTtl =
                    await this._runtimeConfig
                        .GetValueAsync(CacheEntryIdentifier, actionName, DefaultExpiration);
            }

            return TimeSpan.FromSeconds(ectionCacheTtl);
        }
    }
}
