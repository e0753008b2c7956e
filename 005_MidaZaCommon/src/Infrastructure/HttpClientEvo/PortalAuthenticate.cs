/*
 * Logs in to the portal and returns its token as a one-entry dictionary keyed
 * "AuthorizationToken". It posts the portal key as JSON to the login path under PortalBaseAddress,
 * checks the reply through the base class, and deserializes the token. Any failure, including a
 * timeout, is swallowed and reported as null, which PortalAuthenticationStrategy turns into
 * UnexpectedHttpResponseException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using MidaZa.Common.Infrastructure.HttpClientEvo.Interfaces;
using MidaZa.Common.Infrastructure.HttpClientEvo.Models;

namespace MidaZa.Common.Infrastructure.HttpClientEvo
{
    [ExcludeFromCodeCoverage]
    public class PortalAuthenticate : AuthenticateHandlerBase, IPortalAuthenticateHandler
    {
        private const string Token = nameof(Token);

        public override async Task<IDictionary<string, string>> GetAuthenticationAsync(
            HttpClientConfiguration httpClientConfiguration)
        {
            IDictionary<string, string> result = null;
            // Caps the whole login call at TimeoutHttpClientInSeconds (30 s from
            // HttpClientSettings). The source is disposed in finally on every path.
            CancellationTokenSource getAuthenticationCancellationToken =
                new CancellationTokenSource(TimeSpan.FromSeconds(httpClientConfiguration
                    .TimeoutHttpClientInSeconds));
            // The path is appended by string concatenation, not Uri combining. A base address with
            // a path segment must end in a slash, or the segments run together.
            string url = $"{httpClientConfiguration.PortalBaseAddress}{"ContaServico/Autenticacao/Login"}";

            try
            {
                using HttpClient httpClient = _httpClientFactory.CreateClient("Authentication");
                StringContent content = CreatePortalRequest(httpClientConfiguration);

                HttpResponseMessage resultRequest = await httpClient.PostAsync(url, content, getAuthenticationCancellationToken.Token);
                string resultAuthenticationAsync = await EnsureAuthenticateIsValidAsync(resultRequest);

                // A cheap text check before parsing: a body without the exact text "Token" is
                // rethrown as an error, which the catch below turns into null.
                if (!resultAuthenticationAsync.Contains(Token))
                    throw new InvalidOperationException(resultAuthenticationAsync);

                // System.Text.Json matches property names case-sensitively by default, so the
                // reply needs a "Token" property spelled this way.
                PortalAuthResponse portalAuthRequest = JsonSerializer.Deserialize<PortalAuthResponse>(
                    resultAuthenticationAsync);

                // This key must match the "Portal" cache key in AuthenticationStrategyFactory and
                // the key PortalAuthenticationStrategy stores under.
                result = new Dictionary<string, string>
                {
                    {"AuthorizationToken", portalAuthRequest.Token}
                };
            }
            catch
            {
                return null;
            }
            finally
            {
                getAuthenticationCancellationToken.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Produces {"Input":{"Chave":&lt;portal key&gt;}} as UTF-8 JSON, because the serializer
        /// keeps the C# property names.
        /// </summary>
        private static StringContent CreatePortalRequest(HttpClientConfiguration httpClientConfiguration)
        {
            PortalAuthenticateRequest requestModel = new PortalAuthenticateRequest
            {
                Input = new PortalInputRequest
                {
                    Chave = httpClientConfiguration.PortalKey
                }
            };
            
            var requestJson = JsonSerializer.Serialize(requestModel);
            
            StringContent content = new StringContent(
                requestJson,
                Encoding.UTF8,
                "application/json");
            return content;
        }

        public PortalAuthenticate(IHttpClientFactory httpClientFactory) : base(httpClientFactory) { }
    }
}
