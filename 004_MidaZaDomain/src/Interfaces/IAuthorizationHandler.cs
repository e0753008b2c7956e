/*
 * Async authorization from a header token value (StringValues can hold several), the caller's
 * source address and a cnpj, giving an AuthorizationResponse.
 */
using MidaZa.Domain.Models;
using Microsoft.Extensions.Primitives;
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces
{
    public interface IAuthorizationHandler
    {
        Task<AuthorizationResponse> AuthorizeAsync(StringValues authTokenValue, string callerSourceAddress, string cnpj);
    }
}
