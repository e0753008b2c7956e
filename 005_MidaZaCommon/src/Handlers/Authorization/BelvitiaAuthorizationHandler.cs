/*
 * Authorizes requests carrying the legacy token format. The header value is decrypted with DES
 * using a key read from runtime configuration, then split on '|'. Field 0 is the user name, field
 * 3 the expiry parsed with the culture from DateTimeExtensions, and field 4 the source address. A
 * token expires once that date is earlier than the current time converted by
 * ToOfficialBrasilStandardTime.
 */
using System;
using System.Threading.Tasks;
using MidaZa.Common.Infrastructure;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models.Authentication;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace MidaZa.Common.Handlers.Authorization
{
    public class BelvitiaAuthorizationHandler : BaseAuthorizationHandler
    {
        private readonly IRuntimeAppConfig _configuration;

        protected override bool ValidateExpirationDate(DateTime expirationDate)
        {
            // Comparing DateTime with the converted DateTimeOffset uses the offset's implicit
            // conversion.
            return expirationDate < DateTimeExtensions.ToOfficialBrasilStandardTime(DateTimeOffset.Now);
        }

        public BelvitiaAuthorizationHandler(
               IRuntimeAppConfig configuration,
               IScoppedLogger logger,
               ICache cache,
               IWebHostEnvironment env) : base(logger, cache, env)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// Convert o token no formato Authentication Legado para
        /// o <see cref="AuthenticationToken"/>
        /// </summary>
        public override async Task<AuthenticationToken> ParseToAuthTokenAsync(string authHeaderValue)
        {

            // The key is read from configuration on every parse, not held in this object.
            var tokenKey = await _configuration.GetTokenBelvitiaKeyAsync();

            var cryptography = Cryptography.DESWithKey(tokenKey);
            var decryptedValue = cryptography.Decrypt(authHeaderValue);

            // Fewer than five fields throws IndexOutOfRangeException, and a bad date throws
            // FormatException; the base handler reports both as token-not-found.
            var values = decryptedValue.Split("|");

            var authenticationToken = new AuthenticationToken
            {
                ExpirationDateTime = DateTime.Parse(values[3], DateTimeExtensions.GetCultureInfo()),
                SourceAddress = values[4],
                UserName = values[0]
            };

            return authenticationToken;
        }
    }
}
