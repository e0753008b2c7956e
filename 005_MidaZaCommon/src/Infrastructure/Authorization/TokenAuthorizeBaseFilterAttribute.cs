/*
 * Shared base for token-authorizing action filters. It holds the logger, runtime config, hosting
 * environment and cache that subclasses hand to their authorization handlers. Subclasses call
 * GetContext to pull the request inputs, run their handler, then call ValidateContextAsync with
 * the response. A failed response becomes the action result, which stops the action from running.
 */
using System.Linq;
using System.Threading.Tasks;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Primitives;

namespace MidaZa.Common.Infrastructure.Authorization
{
    public abstract class TokenAuthorizeBaseFilterAttribute : ActionFilterAttribute
    {
        protected readonly ICache _cache;
        protected readonly IRuntimeAppConfig _configuration;
        protected readonly IScoppedLogger _logger;
        protected readonly IWebHostEnvironment _webHostEnvironment;

        /// <summary>
        /// The first value of X-Forwarded-For wins over the connection's remote address. With
        /// neither present, the result is null.
        /// </summary>
        protected static string RetrieveRequestIPAddress(HttpContext requestContext)
        {
            if (requestContext.Request.Headers.TryGetValue("X-Forwarded-For", out StringValues forwardedForHeaders))
                return forwardedForHeaders.FirstOrDefault();
            return requestContext.Connection.RemoteIpAddress?.ToString();
        }

        /// <summary>
        /// Virtual so subclasses can change the failure status; the default is 401.
        /// </summary>
        protected virtual IActionResult AuthorizationFailure(object responsePayloadData) =>
            new ObjectResult(responsePayloadData) { StatusCode = StatusCodes.Status401Unauthorized };

        protected (StringValues Token, string MethodName, string CnpjAuthorization) GetContext(ActionExecutingContext context)
        {
            // A missing AuthorizationToken header leaves token as an empty StringValues instead of
            // throwing.
            context.HttpContext.Request.Headers.TryGetValue("AuthorizationToken", out StringValues token);
            // The second tuple element is filled with the client IP address from
            // RetrieveRequestIPAddress.
            string methodName = RetrieveRequestIPAddress(context.HttpContext);
            string cnpjAuthorization = null;
            // CnpjAuthorization comes from HttpContext.Items, placed there earlier in the
            // pipeline. When it is absent or null, it stays null.
            if (context.HttpContext.Items.TryGetValue("CnpjAuthorization", out var cnpjContext))
            {
                cnpjAuthorization = cnpjContext?.ToString();
            }

            return (token, methodName, cnpjAuthorization);
        }

        protected TokenAuthorizeBaseFilterAttribute(
            IScoppedLogger logger,
            IRuntimeAppConfig configuration,
            IWebHostEnvironment webHostEnvironment,
            ICache cache)
        {
            _logger = logger;
            _configuration = configuration;
            _webHostEnvironment = webHostEnvironment;
            _cache = cache;
        }

        protected async Task ValidateContextAsync(
            ActionExecutingContext context,
            ActionExecutionDelegate next,
            AuthorizationResponse response)
        {
            if (response.HasFailure)
            {
                context.Result = AuthorizationFailure(response.Data);
            }

            // ActionFilterAttribute's base implementation calls next only when context.Result is
            // null. A failure set above therefore short-circuits the action, while success lets it
            // run.
            await base.OnActionExecutionAsync(context, next);
        }
    }
}
