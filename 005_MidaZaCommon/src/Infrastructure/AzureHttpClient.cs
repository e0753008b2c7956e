/*
 * An HTTP client built on BelvitiaHttpClient. Whenever authentication data is renewed, it derives
 * a second token from the stored one and adds it under its own key.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Collections.Generic;

using MidaZa.Domain.Interfaces;
using MidaZa.Common.Helpers;

namespace MidaZa.Common.Infrastructure
{
    [ExcludeFromCodeCoverage]
    public sealed class AzureHttpClient : BelvitiaHttpClient
    {
        private const string AzureAuthorizationToken = "AzureToken";


        protected override void AfterRenewAuthenticationData(IDictionary<string, string> authData)
        {
            // Decrypts the base token with the helper from Cryptography.DESWithDefaultKey and
            // keeps everything before the last '|', so "a|b|c" becomes "a|b". It re-encrypts that
            // text and adds it as AzureToken. Substring throws if the token has no '|', and Add
            // throws if AzureToken is already present.
            if(authData != null && authData.ContainsKey(BelviTiaAuthorizationToken))
            {
                var authorizationToken = authData[BelviTiaAuthorizationToken];
                var cryptography = Cryptography.DESWithDefaultKey();

                var token = cryptography.Decrypt(authorizationToken);
                var auzureToken = token.Substring(0, (token.LastIndexOf("|")));
                authData.Add(AzureHttpClient.AzureAuthorizationToken, cryptography.Encrypt(auzureToken));
            }
            
        }

        public AzureHttpClient(HttpClient httpClient, IBelvitiaHttpConfig belvitiaHttpConfig) : base(httpClient, belvitiaHttpConfig)
        {
        }
    }
}
