/*
 * Maps a client name to its injected authentication handler: "Evo" gives the Belvitia handler and
 * "Portal" gives the portal handler. Matching is exact and case-sensitive, and any other name
 * throws InvalidOperationException. These names must stay in step with
 * AuthenticationStrategyFactory and with the ClientName a delegating handler sets.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using MidaZa.Common.Infrastructure.HttpClientEvo.Interfaces;

namespace MidaZa.Common.Infrastructure.HttpClientEvo.Factories
{
    [ExcludeFromCodeCoverage]
    public class AuthenticateHandlerFactory : IAuthenticateHandlerFactory
    {
        private readonly IBelvitiaAuthenticateHandler _belvitiaAuthenticateHandler;
        private readonly IPortalAuthenticateHandler _portalAuthenticateHandler;

        public AuthenticateHandlerFactory(
            IBelvitiaAuthenticateHandler belvitiaAuthenticateHandler, 
            IPortalAuthenticateHandler portalAuthenticateHandler)
        {
            _belvitiaAuthenticateHandler = belvitiaAuthenticateHandler;
            _portalAuthenticateHandler = portalAuthenticateHandler;
        }

        public IAuthenticateHandler CreateHandler(string handlerType)
            => handlerType switch
            {
                "Evo" => _belvitiaAuthenticateHandler,
                "Portal" => _portalAuthenticateHandler,
                _ => throw new InvalidOperationException($"Authentication handler for client '{handlerType}' not found.")
            };
    }
}
