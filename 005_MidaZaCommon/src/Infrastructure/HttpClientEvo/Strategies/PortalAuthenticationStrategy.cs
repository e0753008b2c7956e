/*
 * Same flow for the portal. It calls PortalAuthenticate, which returns null on any login failure,
 * and throws UnexpectedHttpResponseException in that case. Otherwise it caches the token
 * dictionary under "AuthorizationToken" and returns it.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using MidaZa.Common.Infrastructure.HttpClientEvo.Interfaces;
using MidaZa.Common.Infrastructure.HttpClientEvo.Models;
using MidaZa.Domain.Exceptions;

namespace MidaZa.Common.Infrastructure.HttpClientEvo.Strategies
{
    [ExcludeFromCodeCoverage]
    public class PortalAuthenticationStrategy : IAuthenticationStrategy
    {
        private readonly IPortalAuthenticateHandler _authenticateHandler;
        private readonly IAuthenticationTokenStore _authenticationTokenStore;

        public PortalAuthenticationStrategy(IPortalAuthenticateHandler authenticateHandler, IAuthenticationTokenStore authenticationTokenStore)
        {
            _authenticateHandler = authenticateHandler;
            _authenticationTokenStore = authenticationTokenStore;
        }

        public async Task<IDictionary<string, string>> AuthenticateAsync(HttpClientConfiguration config)
        {
            IDictionary<string, string> newAuthenticationToken = await _authenticateHandler.GetAuthenticationAsync(config);

            if (newAuthenticationToken is null)
                throw new UnexpectedHttpResponseException("Error on RefreshToken");

            // The key matches GetCacheKey("Portal"). The lifetime is
            // config.TimeoutMemoryCacheInSeconds, which is 1700 seconds when built by
            // HttpClientSettings.
            _authenticationTokenStore.SetAuthenticateToken<IDictionary<string, string>>(
                newAuthenticationToken,
                config.TimeoutMemoryCacheInSeconds,
                "AuthorizationToken");
            return newAuthenticationToken;
        }
    }
}
