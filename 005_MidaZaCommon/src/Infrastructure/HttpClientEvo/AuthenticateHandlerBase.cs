/*
 * Base for login handlers that fetch header values through a client from the factory and copy them
 * onto outgoing requests. Derived classes implement GetAuthenticationAsync and can check the login
 * reply with EnsureAuthenticateIsValidAsync; SetAuthenticationData then applies the returned
 * headers to a request.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using MidaZa.Common.Infrastructure.HttpClientEvo.Exceptions;
using MidaZa.Common.Infrastructure.HttpClientEvo.Interfaces;
using MidaZa.Common.Infrastructure.HttpClientEvo.Models;
using MidaZa.Domain.Exceptions;

namespace MidaZa.Common.Infrastructure.HttpClientEvo
{
    /// <summary>
    /// Logs in through a named client of the factory and puts the headers it gets on each request.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public abstract class AuthenticateHandlerBase : IAuthenticateHandler
    {
        /// <summary>
        /// A reply body containing any of these codes counts as refused credentials, even when the
        /// status is a success.
        /// </summary>
        private static readonly string[] InvalidCredentialCodes =
        {
            HttpClientConsts.ErrorAut005Authentication,
            HttpClientConsts.ErrorAut006Authentication,
            HttpClientConsts.ErrorAut007Authentication,
            HttpClientConsts.ErrorAut008Authentication,
            HttpClientConsts.ErrorAut011Authentication
        };

        protected readonly IHttpClientFactory _httpClientFactory;

        protected AuthenticateHandlerBase(IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
        }

        /// <summary>
        /// Gives the login reply's text; a refused login throws InvalidUsernamePasswordException and
        /// any other failure UnexpectedHttpResponseException.
        /// </summary>
        protected static async Task<string> EnsureAuthenticateIsValidAsync(HttpResponseMessage response)
        {
            string content = await response.Content.ReadAsStringAsync();

            // The credential check runs before the success check, so a 200 whose body contains one
            // of the codes still throws InvalidUsernamePasswordException; the body is read first
            // and searched by substring.
            if (response.StatusCode == HttpStatusCode.Unauthorized || InvalidCredentialCodes.Any(content.Contains))
                throw new InvalidUsernamePasswordException(content);

            if (!response.IsSuccessStatusCode)
                throw new UnexpectedHttpResponseException(content);

            return content;
        }

        public abstract Task<IDictionary<string, string>> GetAuthenticationAsync(HttpClientConfiguration httpClientConfiguration);

        public void SetAuthenticationData(HttpRequestMessage request, IDictionary<string, string> headerValues)
        {
            foreach (var header in headerValues)
            {
                // Removing first replaces any value already on the request instead of appending
                // beside it; a key the request lacks is simply skipped by Remove.
                request.Headers.Remove(header.Key);
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
        }
    }
}
