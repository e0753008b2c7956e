/*
 * Extension methods that read the Belvitia credential and base URL, and the portal base URL and
 * key, from runtime configuration. Each value is addressed by a configuration id plus a key. Each
 * lookup passes string.Empty as the default, so a missing setting yields an empty string rather
 * than an exception here; HttpClientSettings is where blank credentials or URLs are rejected.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using MidaZa.Domain.Interfaces;

namespace MidaZa.Common.Infrastructure.HttpClientEvo.Extensions
{
    [ExcludeFromCodeCoverage]
    public static class RuntimeAppConfigExtensions
    {
        /// <summary>
        /// User and password both live under this one configuration id, with separate keys.
        /// </summary>
        private const string DocumentsStorageConfigId = "belvitia-credential";
        private const string BelvitiaCredentialPassword = "belvitia-credential-password";
        private const string BelvitiaCredentialUser = "belvitia-credential-user";
        private const string UrlBase = "url-base";
        private const string UrlConfigId = "belvitia-url";
        private const string PortalUrlConfigId = "portal-url";
        private const string PortalCredential = "portal-credential";
        private const string PortalKey = "portal-key";
        
        public static async Task<string> GetBelvitiaCredentialPasswordAsync(this IRuntimeAppConfig runtimeAppConfig)
        {
            string result = await runtimeAppConfig.GetStringValueAsync(DocumentsStorageConfigId, BelvitiaCredentialPassword, string.Empty);
            return result;
        }

        public static async Task<string> GetBelvitiaCredentialUserAsync(this IRuntimeAppConfig runtimeAppConfig)
        {
            string result = await runtimeAppConfig.GetStringValueAsync(DocumentsStorageConfigId, BelvitiaCredentialUser, string.Empty);
            return result;
        }
        
        public static async Task<string> GetBelvitiaUrlBaseAsync(this IRuntimeAppConfig runtimeAppConfig)
        {
            string result = await runtimeAppConfig.GetStringValueAsync(UrlConfigId, UrlBase, string.Empty);
            return result;
        }
        
        /// <summary>
        /// Shares the "url-base" key with the Belvitia URL but reads it under the "portal-url" id,
        /// so the two base addresses can differ.
        /// </summary>
        public static async Task<string> GetPortalUrlBaseAsync(this IRuntimeAppConfig runtimeAppConfig)
        {
            string result = await runtimeAppConfig.GetStringValueAsync(PortalUrlConfigId, UrlBase, string.Empty);
            return result;
        }
        
        /// <summary>
        /// The value read here is what PortalAuthenticate sends as Chave in its login request.
        /// </summary>
        public static async Task<string> GetPortalKeyAsync(this IRuntimeAppConfig runtimeAppConfig)
        {
            string result = await runtimeAppConfig.GetStringValueAsync(PortalCredential, PortalKey, string.Empty);
            return result;
        }
    }
}
