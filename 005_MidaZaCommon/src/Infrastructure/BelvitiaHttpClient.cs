/*
 * Sends JSON requests to cloud services using headers obtained from a login. The first GetAsync,
 * PostAsJsonAsync or PutAsJsonAsync on an instance logs in at the authentication path resolved
 * against that call's address and keeps the reply's properties as headers for this and later
 * requests. Each send, login included, runs synchronously inside the configured resilience policy
 * on a thread-pool thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using MidaZa.Common.Infrastructure.HttpClientEvo.Models;
using MidaZa.Domain.Exceptions;
using MidaZa.Domain.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MidaZa.Common.Infrastructure
{
    /// <summary>
    /// Calls the cloud services with the headers its login returns. The login is posted to the
    /// authentication service beside the called address; every request runs through the
    /// configured resilience policy.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class BelvitiaHttpClient : IBelvitiaHttpClient
    {
        protected const string BelviTiaAuthorizationToken = "AuthorizationToken";
        private readonly IBelvitiaHttpConfig _belvitiaHttpConfig;
        private readonly HttpClient _httpClient;
        private IDictionary<string, string> _authenticationData;

        /// <summary>
        /// Timeout is set here because HttpClient throws InvalidOperationException if it is changed
        /// after the client has sent a request.
        /// </summary>
        public BelvitiaHttpClient(HttpClient httpClient, IBelvitiaHttpConfig belvitiaHttpConfig)
        {
            _httpClient = httpClient;
            _belvitiaHttpConfig = belvitiaHttpConfig;
            _httpClient.Timeout = belvitiaHttpConfig.RequestTimeout;
        }

        /// <summary>
        /// Lets a derived client add headers of its own to a new login's headers.
        /// </summary>
        protected virtual void AfterRenewAuthenticationData(IDictionary<string, string> authData)
        {
        }

        private static StringContent ToJsonContent(object value) =>
            new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, HttpClientConsts.ApplicationJson);

        /// <summary>
        /// A delegate builds the request so each retry of the policy gets a new HttpRequestMessage,
        /// since one message cannot be sent twice; the blocking wait is why callers wrap this in
        /// Task.Run.
        /// </summary>
        private HttpResponseMessage Send(Func<HttpRequestMessage> createRequest) =>
            _belvitiaHttpConfig.ResiliencePolicies.Execute(() => _httpClient.SendAsync(createRequest()).GetAwaiter().GetResult());

        private async Task<HttpResponseMessage> SendAsync(HttpMethod method, string fullUrl, NetworkCredential credential, object value)
        {
            // Only the first call on an instance logs in; later calls reuse the stored headers,
            // even if the server has since rejected them, until AuthenticateAsync runs again.
            if (_authenticationData is null)
            {
                // The login address is MidAuthenticationUrl resolved against the called URL, so it
                // follows each call's host rather than a separate setting.
                await AuthenticateAsync(new Uri(new Uri(fullUrl), HttpClientConsts.MidAuthenticationUrl).ToString(), credential);
            }

            return await Task.Run(() => Send(() =>
            {
                var request = new HttpRequestMessage(method, fullUrl);
                if (value != null) request.Content = ToJsonContent(value);
                foreach (var header in _authenticationData)
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                return request;
            }));
        }

        public async Task AuthenticateAsync(string fullUrl, NetworkCredential credential)
        {
            var login = new
            {
                ApplicationId = _belvitiaHttpConfig.BelvitiaApplicationId,
                credential.UserName,
                credential.Password
            };

            using var response = await Task.Run(() =>
                Send(() => new HttpRequestMessage(HttpMethod.Post, fullUrl) { Content = ToJsonContent(login) }));
            string content = await response.Content.ReadAsStringAsync();

            if (!response.IsSuccessStatusCode)
                throw new UnexpectedHttpResponseException(content);

            // Each top-level property of the reply becomes one header, nested objects or arrays
            // are sent as their JSON text, and a reply that is not a JSON object makes Parse
            // throw.
            var authData = JObject.Parse(content).Properties()
                .ToDictionary(p => p.Name, p => p.Value.ToString());
            // Called before storing, so a derived client's extra headers join the set that every
            // later request sends.
            AfterRenewAuthenticationData(authData);
            _authenticationData = authData;
        }

        public Task<HttpResponseMessage> GetAsync(string fullUrl, NetworkCredential credential) =>
            SendAsync(HttpMethod.Get, fullUrl, credential, null);

        public Task<HttpResponseMessage> PostAsJsonAsync<T>(string fullUrl, NetworkCredential credential, T value) =>
            SendAsync(HttpMethod.Post, fullUrl, credential, value);

        public Task<HttpResponseMessage> PutAsJsonAsync<T>(string fullUrl, NetworkCredential credential, T value) =>
            SendAsync(HttpMethod.Put, fullUrl, credential, value);
    }
}
