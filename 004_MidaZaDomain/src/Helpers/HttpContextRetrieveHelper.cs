using System.Linq;
using Microsoft.AspNetCore.Http;

namespace MidaZa.Domain.Helpers
{
    /// <summary>        
    /// Methods to retrieve data from HttpContext requests.
    /// </summary>        
    public static class HttpContextRetrieveHelper
    {
        public const string XForwardedForHeaderName = "X-Forwarded-For";

        /// <summary>
        /// Retrieves the IP address from the HttpContext request.
        /// 
        /// In case the X-Forwarded-For header is used, the IP address from the header will be retrieved.
        /// Otherwise the IP address will be retrieved from the request connection.
        /// 
        /// </summary>
        /// <param name="requestContext"></param>
        /// <returns>IP address from HttpContext request.</returns>
        public static string RetrieveRequestIPAddress(HttpContext requestContext)
        {
            // The first header value is returned as-is. A list such as "a, b" in one header value
            // therefore comes back whole, not as "a".
            if (requestContext.Request.Headers.TryGetValue(XForwardedForHeaderName, out var xForwardedForHeaderValue))
            {
                return xForwardedForHeaderValue.FirstOrDefault();
            }
            // Returns null when the connection has no remote address.
            return requestContext.Connection.RemoteIpAddress?.ToString();
        }
    }
}
