/*
 * Contract for an asynchronous step that turns an HttpClientConfiguration into a dictionary of
 * string pairs.
 */
using MidaZa.Common.Infrastructure.HttpClientEvo.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MidaZa.Common.Infrastructure.HttpClientEvo.Interfaces
{
    public interface IAuthenticationStrategy
    {
        Task<IDictionary<string, string>> AuthenticateAsync(HttpClientConfiguration config);
    }
}
