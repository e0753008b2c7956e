/*
 * Action filter that authorizes requests through JwtAuthorizationHandler, which receives an
 * AuthenticationConfig read once from the cache when the filter is constructed. For each request
 * it takes the token, client address and CNPJ from the base class's GetContext. It then passes the
 * handler's result to ValidateContextAsync, which sets a 401 result on failure.
 */
using System;
using System.Threading.Tasks;
using MidaZa.Common.Handlers.Authorization;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Authentication;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Primitives;

namespace MidaZa.Common.Infrastructure.Authorization
{
    public class JwtTokenAuthorizeFilterAttribute : TokenAuthorizeBaseFilterAttribute
    {
        private readonly AuthenticationConfig _authenticationConfig;

        public JwtTokenAuthorizeFilterAttribute(
            IScoppedLogger<JwtTokenAuthorizeFilterAttribute> logger,
            IRuntimeAppConfig configuration,
            IWebHostEnvironment webHostEnvironment,
            ICache cache) : base(logger, configuration, webHostEnvironment, cache)
        {
            // The cache read is awaited synchronously so the constructor can store the
            // configuration. Every request this filter instance serves uses this same snapshot of
            // "configuracao-autenticacao".
            _authenticationConfig = cache.GetAsAsync<AuthenticationConfig>("configuracao-autenticacao").GetAwaiter().GetResult();
        }

        public override async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
        {
            var belvitiaAuthorizationHandler = new JwtAuthorizationHandler(
                _logger,
                _cache,
                _webHostEnvironment,
                _authenticationConfig);
            (StringValues Token, string MethodName, string CnpjAuthorization) = GetContext(context);

            var response =
                await belvitiaAuthorizationHandler.AuthorizeAsync(Token, MethodName, CnpjAuthorization);

            await ValidateContextAsync(context, next, response);
        }
    }
}
