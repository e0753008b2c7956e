/*
 * Maps a client name ("Evo" or "Portal") to that client's token cache key and authentication
 * strategy, and throws InvalidOperationException for any other name. Strategies are resolved from
 * the service provider on each call. Both concrete strategy types must therefore be registered
 * under their class, not only as IAuthenticationStrategy.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using MidaZa.Common.Infrastructure.HttpClientEvo.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using MidaZa.Common.Infrastructure.HttpClientEvo.Strategies;

namespace MidaZa.Common.Infrastructure.HttpClientEvo.Factories
{
    [ExcludeFromCodeCoverage]
    public class AuthenticationStrategyFactory : IAuthenticationStrategyFactory
    {
        private readonly IServiceProvider _serviceProvider;

        public AuthenticationStrategyFactory(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }
        
        /// <summary>
        /// These keys match the keys the strategies store tokens under. For "Portal" the key is
        /// also the dictionary key PortalAuthenticate returns.
        /// </summary>
        public string GetCacheKey(string clientName)
            => clientName switch
            {
                "Evo" => "AuthenticateToken",
                "Portal" => "AuthorizationToken",
                _ => throw new InvalidOperationException("cache key not found.")
            };

        public IAuthenticationStrategy GetStrategy(string clientName)
            => clientName switch
            {
                "Evo" => _serviceProvider.GetRequiredService<BelvitiaAuthenticationStrategy>(),
                "Portal" => _serviceProvider.GetRequiredService<PortalAuthenticationStrategy>(),
                _ => throw new InvalidOperationException($"Authentication strategy for client '{clientName}' not found.")
            };
    }
}
