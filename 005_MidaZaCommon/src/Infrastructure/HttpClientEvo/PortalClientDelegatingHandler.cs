/*
 * Delegating handler for portal HTTP calls. It reuses the shared HttpClientDelegatingHandler
 * pipeline with the same settings, factories, token store and retry policy. Its only difference is
 * setting ClientName to "Portal", the name the handler and strategy factories accept for portal
 * authentication.
 */
using System.Diagnostics.CodeAnalysis;
using MidaZa.Common.Infrastructure.HttpClientEvo.Interfaces;
using Polly.Retry;

namespace MidaZa.Common.Infrastructure.HttpClientEvo
{
    [ExcludeFromCodeCoverage]
    public class PortalClientDelegatingHandler : HttpClientDelegatingHandler
    {
        public PortalClientDelegatingHandler(
            IHttpClientSettings httpClientSettings,
            IAuthenticateHandlerFactory authenticateHandlerFactory,
            IAuthenticationTokenStore authenticationTokenStore,
            IAuthenticationStrategyFactory authenticationStrategyFactory,
            AsyncRetryPolicy retryPolicies) : base(
            httpClientSettings,
            authenticateHandlerFactory,
            authenticationTokenStore,
            authenticationStrategyFactory,
            retryPolicies)
        {
            ClientName = "Portal";
        }
    }
}
