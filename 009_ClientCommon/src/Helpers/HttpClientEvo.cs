/*
 * Sends GET and POST requests to the cloud API through a Polly retry policy, and each try builds a
 * fresh HttpClient and request. Authenticated tries attach the headers cached under
 * AuthenticateToken and log in first when none are cached. Login uses the payload cached under
 * AuthenticatePayload, and the cached OnRenrilix flag chooses a GET route instead of the POST one.
 * Replies that report an expired token clear the cached headers and throw, so the next try logs in
 * again.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Client.Common.Exceptions;
using Client.Common.Extensions;
using Client.Common.External.Model;
using Client.Common.Interfaces;
using Client.Common.Models;
using Polly;

namespace Client.Common.Helpers
{
    /// <summary>
    /// Calls the cloud API over HTTP. The login payload and the login headers live in the cache
    /// (AuthenticatePayload, AuthenticateToken); an expired token in a reply drops the headers and
    /// the retry policy logs in again.
    /// </summary>
    public class HttpClientEvo : IHttpClientEvo
    {
        private const string AuthenticatePayload = nameof(AuthenticatePayload);
        private const string AuthenticateToken = nameof(AuthenticateToken);
        private const string RenrilixLogin = "Beltaro-TCS0101-BO-TcsAutorizacao-TcsAutorizacaoDomainService.svc/json/AuthenticateJson";
        /// <summary>
        /// Cached headers live for 1700 seconds; after that, the next authenticated request logs in
        /// again.
        /// </summary>
        private const int TokenExpirationSeconds = 1700;

        private readonly string _applicationId;
        private readonly ICacheInMemory _cache;
        private readonly HttpConfigEvo _config;

        public HttpClientEvo(string applicationId, ICacheInMemory cache = null)
        {
            _applicationId = applicationId;
            // A default cache belongs to this instance alone, so separate instances log in
            // separately unless they are given a shared cache.
            _cache = cache ?? new CacheInMemory();
            // This makes three tries in all, the first plus two retries, waiting 200 ms and then
            // 400 ms. InvalidUsernamePasswordException is not handled, so refused credentials fail
            // at once.
            _config = new HttpConfigEvo
            {
                ResiliencePolicies = Policy
                    .Handle<HttpRequestException>()
                    .Or<TimeoutException>()
                    .Or<ExpiredTokenException>()
                    .Or<InvalidPublicKeyException>()
                    .WaitAndRetryAsync(2, attempt => TimeSpan.FromMilliseconds(200 * attempt)),
                PollyContext = new Context(nameof(HttpClientEvo))
            };
        }

        public ICacheInMemory GetCacheInMemory() => _cache;

        public HttpConfigEvo GetHttpConfigEvo() => _config;

        /// <summary>
        /// Each try calls SendAsync afresh, so a retry rereads the cached headers that a failed try
        /// may have removed.
        /// </summary>
        public Task<string> GetAsync(HttpClientData httpClientData) =>
            _config.ResiliencePolicies.ExecuteAsync(() => SendAsync(httpClientData, HttpMethod.Get, null));

        /// <summary>
        /// A string is sent as the body unchanged; any other object is serialized with its nulls
        /// left out.
        /// </summary>
        public Task<string> PostAsync(HttpClientData httpClientData, object content) =>
            _config.ResiliencePolicies.ExecuteAsync(() => SendAsync(httpClientData, HttpMethod.Post,
                content as string ?? JsonSerializerHelper.Serialize(content)));

        /// <summary>
        /// ERRAUT005 to 008 and 011 refuse the credentials; a 400 answer means the payload could not
        /// be decrypted with the public key it was built with.
        /// </summary>
        public async Task ExecuteAuthenticationAsync(string baseAddress)
        {
            // With no payload cached, POST sends an empty body and GET appends nothing to the
            // route.
            var payload = _cache.GetCache<string>(AuthenticatePayload);
            var renrilix = _cache.GetCache<bool>("OnRenrilix");

            // Login has its own 30-second timeout, separate from the request's TimeOutSeconds.
            using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
            using var response = renrilix
                ? await client.GetAsync(baseAddress + RenrilixLogin + payload)
                : await client.PostAsync(baseAddress + "auth/authentication",
                    new StringContent(payload ?? "", Encoding.UTF8, "application/json"));
            var content = await response.Content.ReadAsStringAsync();

            // These codes are checked before the status code, so a refusal is reported as bad
            // credentials whatever the status is.
            foreach (var code in new[] { "ERRAUT005", "ERRAUT006", "ERRAUT007", "ERRAUT008", "ERRAUT011" })
            {
                if (content.Contains(code))
                {
                    throw new InvalidUsernamePasswordException(content);
                }
            }

            // A 400 answer is retried by the policy, unlike the credential codes above.
            if (response.StatusCode == HttpStatusCode.BadRequest)
            {
                throw new InvalidPublicKeyException(content);
            }

            response.EnsureSuccessStatusCode();
            _cache.SetCache(content.GetHeaders(_applicationId), AuthenticateToken, TokenExpirationSeconds);
        }

        private async Task<string> SendAsync(HttpClientData data, HttpMethod method, string body)
        {
            // When TimeOutSeconds is zero or negative, HttpClient keeps its default timeout of 100
            // seconds.
            using var client = new HttpClient();
            if (data.TimeOutSeconds > 0)
            {
                client.Timeout = TimeSpan.FromSeconds(data.TimeOutSeconds);
            }

            // The URL is plain concatenation, so FullUrl must end where Api begins, for example
            // "base/" + "route" with exactly one slash between them.
            using var request = new HttpRequestMessage(method, data.FullUrl + data.Api);
            if (body != null)
            {
                request.Content = new StringContent(body, Encoding.UTF8, "application/json");
            }

            if (data.UseAuthentication)
            {
                var headers = _cache.GetCache<IDictionary<string, string>>(AuthenticateToken);
                if (headers == null)
                {
                    await ExecuteAuthenticationAsync(data.FullUrl);
                    headers = _cache.GetCache<IDictionary<string, string>>(AuthenticateToken);
                }

                foreach (var header in headers)
                {
                    // Values pass as given, without validation; content headers such as
                    // Content-Type are refused by the request header collection and skipped.
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }

            HttpResponseMessage response;
            try
            {
                response = await client.SendAsync(request);
            }
            catch (TaskCanceledException)
            {
                // An HttpClient timeout surfaces as TaskCanceledException; rethrowing it as
                // TimeoutException lets the policy retry it.
                throw new TimeoutException("Request timeout when connecting " + request.RequestUri);
            }

            using (response)
            {
                var content = await response.Content.ReadAsStringAsync();
                // This is checked before the status, so an expiry code in any reply drops the
                // cached headers and the next try logs in.
                if (content.Contains("ERRAUT003") || content.Contains("ERRAUT004"))
                {
                    _cache.RemoveCache(AuthenticateToken);
                    throw new ExpiredTokenException(content);
                }

                // A failing status with a non-blank body is returned like a success, and the
                // caller reads the error from the text.
                if (!response.IsSuccessStatusCode && string.IsNullOrWhiteSpace(content))
                {
                    throw new HttpRequestException($"{(int)response.StatusCode} {response.ReasonPhrase} {request.RequestUri}");
                }

                return content;
            }
        }
    }
}
