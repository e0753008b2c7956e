/*
 * Reads one runtime setting through IRuntimeAppConfig, found by a fixed config id and key. When
 * the key is missing, the caller gets an empty string, which is the default passed in.
 */
using System.Threading.Tasks;
using MidaZa.Domain.Interfaces;

namespace MidaZa.Domain.Extensions
{
    public static class RuntimeAppConfigExtensions
    {
        private const string TokenBelvitiaConfigId = "belvitia-token";
        private const string TokenBelvitiaKey = "token-key";

        /// <summary>
        /// The DES key that opens the legacy AuthorizationToken header.
        /// </summary>
        public static Task<string> GetTokenBelvitiaKeyAsync(this IRuntimeAppConfig runtimeAppConfig) =>
            runtimeAppConfig.GetStringValueAsync(TokenBelvitiaConfigId, TokenBelvitiaKey, string.Empty);
    }
}
