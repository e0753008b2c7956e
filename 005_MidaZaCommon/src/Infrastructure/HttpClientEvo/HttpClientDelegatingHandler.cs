/*
 * Attaches authentication data to each outgoing HTTP request, then sends it under a timeout and a
 * retry policy. ClientName selects the authentication strategy, the token cache key and the
 * handler that writes the data onto the request. A cached token is used when one exists; otherwise
 * the strategy authenticates. On ExpiredTokenException the cached token is dropped, fresh data is
 * applied and the exception is rethrown so the retry policy can decide whether to retry.
 */
using MidaZa.Common.Infrastructure.HttpClientEvo.Interfaces;
using MidaZa.Domain.Exceptions;
using Polly.Retry;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using MidaZa.Common.Infrastructure.HttpClientEvo.Models;

namespace MidaZa.Common.Infrastructure.HttpClientEvo
{
    [ExcludeFromCodeCoverage]
    public abstract class HttpClientDelegatingHandler : DelegatingHandler
    {
        private readonly IAuthenticateHandlerFactory _authenticateHandlerFactory;
        private readonly IAuthenticationTokenStore _authenticationTokenStore;
        private readonly IHttpClientSettings _httpClientSettings;
        private readonly IAuthenticationStrategyFactory _authenticationStrategyFactory;
        /// <summary>
        /// Runs every inner send; how this policy was built decides whether expired-token or
        /// timeout exceptions are retried.
        /// </summary>
        private readonly AsyncRetryPolicy _retryPolicies;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var configuration = await _httpClientSettings.GetConfigurationAsync();
            var authStrategy = _authenticationStrategyFactory.GetStrategy(ClientName);
            var key = _authenticationStrategyFactory.GetCacheKey(ClientName);

            var handler = _authenticateHandlerFactory.CreateHandler(ClientName);
            // Null means no cached token, so the strategy authenticates; this method does not
            // write the new data back to the store.
            var authenticateData = _authenticationTokenStore.GetAuthenticateToken<IDictionary<string, string>>(key);
            if (authenticateData == null)
                authenticateData = await authStrategy.AuthenticateAsync(configuration);

            handler.SetAuthenticationData(request, authenticateData);

            // Created once, outside the retry lambda, so the timeout bounds all attempts together:
            // with a 30-second setting, three attempts share the same 30 seconds.
            using var timeoutCts = new CancellationTokenSource(TimeSpan.FromSeconds(configuration.TimeoutHttpClientInSeconds));
            using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeoutCts.Token);
            return await _retryPolicies.ExecuteAsync(async () =>
            {
                try
                {
                    return await base.SendAsync(request, linkedCts.Token);
                }
                catch (ExpiredTokenException)
                {
                    _authenticationTokenStore.RemoveAuthenticateToken(key); 
                    authenticateData = await authStrategy.AuthenticateAsync(configuration);
                    handler.SetAuthenticationData(request, authenticateData);
                    // The request already carries fresh data, so a retried attempt sends the new
                    // credentials.
                    throw;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation by the caller's token also lands here and is reported as a
                    // timeout.
                    throw new TimeoutException("Request timeout when connecting " + request.RequestUri!.OriginalString);
                }
            });
        }

        /// <summary>
        /// Derived classes set this; SendAsync uses it as the key for the strategy, cache key and
        /// handler lookups.
        /// </summary>
        protected string ClientName { get; set; }

        protected HttpClientDelegatingHandler(IHttpClientSettings httpClientSettings,
                                              IAuthenticateHandlerFactory authenticateHandlerFactory,
                                              IAuthenticationTokenStore authenticationTokenStore,
                                              IAuthenticationStrategyFactory authenticationStrategyFactory, 
                                              AsyncRetryPolicy retryPolicies)
        {
            _httpClientSettings = httpClientSettings;
            _authenticateHandlerFactory = authenticateHandlerFactory;
            _authenticationTokenStore = authenticationTokenStore;
            _authenticationStrategyFactory = authenticationStrategyFactory;
            _retryPolicies = retryPolicies;
        }
    }
}
