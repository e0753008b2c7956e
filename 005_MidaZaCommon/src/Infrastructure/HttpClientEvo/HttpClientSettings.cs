/*
 * Builds the HttpClientConfiguration used by the HTTP clients and authentication code. Two base
 * addresses, the portal key and a network credential come from runtime configuration, while the
 * two timeouts are fixed constants. Each call to GetConfigurationAsync re-reads all settings.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Threading.Tasks;
using MidaZa.Common.Infrastructure.HttpClientEvo.Extensions;
using MidaZa.Common.Infrastructure.HttpClientEvo.Interfaces;
using MidaZa.Common.Infrastructure.HttpClientEvo.Models;
using MidaZa.Domain.Interfaces;

namespace MidaZa.Common.Infrastructure.HttpClientEvo
{
    [ExcludeFromCodeCoverage]
    public class HttpClientSettings : IHttpClientSettings
    {
        /// <summary>
        /// Used by PortalAuthenticate as the cancellation timeout for the login request.
        /// </summary>
        private const int TimeoutHttpClientInSeconds = 30;
        /// <summary>
        /// Passed by the strategies as the token cache lifetime: 1700 seconds is 28 minutes 20
        /// seconds.
        /// </summary>
        private const int TimeoutMemoryCacheInSeconds = 1700;
        private readonly IRuntimeAppConfig _runtimeAppConfig;

        /// <summary>
        /// The user is read and checked before the password is fetched, so a blank user fails
        /// without reading the password.
        /// </summary>
        private async Task<(string, string)> GetUserAndPasswordAsync()
        {
            string belvitiaUser = await _runtimeAppConfig.GetBelvitiaCredentialUserAsync();
            if (string.IsNullOrWhiteSpace(belvitiaUser)) throw new InvalidOperationException("belvitiaUser can not be null or empty");
            string belvitiaUserPassword = await _runtimeAppConfig.GetBelvitiaCredentialPasswordAsync();
            if (string.IsNullOrWhiteSpace(belvitiaUserPassword)) throw new InvalidOperationException("belvitiaUserPassword can not be null or empty");

            return (belvitiaUser, belvitiaUserPassword);
        }

        public async Task<HttpClientConfiguration> GetConfigurationAsync()
        {
            string baseAddress = await _runtimeAppConfig.GetBelvitiaUrlBaseAsync();
            string portalBaseAddress = await _runtimeAppConfig.GetPortalUrlBaseAsync();
            // The portal key is not checked for blank values here.
            string portalKey = await _runtimeAppConfig.GetPortalKeyAsync();
            (string user, string password) = await GetUserAndPasswordAsync();

            NetworkCredential networkCredential = new NetworkCredential(user, password);
            // new Uri throws UriFormatException when a base address is empty or not absolute,
            // which is how a missing URL setting surfaces.
            return new HttpClientConfiguration
            {
                BaseAddress = new Uri(baseAddress),
                PortalBaseAddress = new Uri(portalBaseAddress),
                Credential = networkCredential,
                TimeoutHttpClientInSeconds = TimeoutHttpClientInSeconds,
                TimeoutMemoryCacheInSeconds = TimeoutMemoryCacheInSeconds,
                PortalKey = portalKey
            };
        }

        public HttpClientSettings(IRuntimeAppConfig runtimeAppConfig)
        {
            _runtimeAppConfig = runtimeAppConfig;
        }
    }
}
