/*
 * Action filter that authorizes a request through BelvitiaAuthorizationHandler. It uses the token
 * header, client address and CNPJ that the base class extracts, then lets the base class block or
 * continue the action. It differs from the JWT filter in the handler it builds and in answering
 * failures with HTTP 200 instead of the base 401.
 */
using System;
using System.Threading.Tasks;
using MidaZa.Common.Handlers.Authorization;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Primitives;

namespace MidaZa.Common.Infrastructure.Authorization
{
    public class BelvitiaTokenAuthorizeFilterAttribute : TokenAuthorizeBaseFilterAttribute
    {
        /// <summary>
        /// Failure payloads are returned with status 200, so callers must read the body, not the
        /// status code, to detect a rejected token.
        /// </summary>
        protected override IActionResult AuthorizationFailure(object responsePayloadData) =>
            new ObjectResult(responsePayloadData) { StatusCode = StatusCodes.Status200OK };

        public BelvitiaTokenAuthorizeFilterAttribute(
            IScoppedLogger<BelvitiaTokenAuthorizeFilterAttribute> logger,
            IRuntimeAppConfig configuration,
            IWebHostEnvironment webHostEnvironment,
            ICache cache) : base(logger, configuration, webHostEnvironment, cache)
        {
        }

        public override async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
        {
            // A new handler is built per request from the fields the base constructor stored.
            var belvitiaAuthorizationHandler = new BelvitiaAuthorizationHandler(
                _configuration, 
                _logger,
                _cache,
                _webHostEnvironment);
            (StringValues Token, string MethodName, string CnpjAuthorization) = GetContext(context);

            var response =
                await belvitiaAuthorizationHandler.AuthorizeAsync(Token, MethodName, CnpjAuthorization);

            await ValidateContextAsync(context, next, response);
        }
    }
}
