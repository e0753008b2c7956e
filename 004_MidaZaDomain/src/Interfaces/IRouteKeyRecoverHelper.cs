/*
 * Derives a route key string asynchronously from an ASP.NET Core HttpContext.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace MidaZa.Domain.Interfaces
{
    public interface IRouteKeyRecoverHelper
    {
        Task<string> GetRouteKey(HttpContext httpContext);
    }
}
