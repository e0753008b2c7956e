/*
 * Authorizes requests carrying a JWT. The token is validated against a symmetric key, audience and
 * issuer from AuthenticationConfig, must be signed and typed JWT or JWS, and has its lifetime
 * checked by a custom validator. After validation, the DispositivoIp and UsuarioBelvitiaNome
 * claims become SourceAddress and UserName, and ValidTo becomes the expiry. A failed validation
 * throws TokenValidationException, which the base AuthorizeAsync turns into an invalid-token
 * response.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using MidaZa.Domain.Exceptions;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models.Authentication;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace MidaZa.Common.Handlers.Authorization
{
    public class JwtAuthorizationHandler : BaseAuthorizationHandler
    {
        private readonly AuthenticationConfig _authenticationConfig;

        public JwtAuthorizationHandler(
               IScoppedLogger logger,
               ICache cache,
               IHostEnvironment env,
               AuthenticationConfig authenticationConfig) : base(logger, cache, env)
        {
            _authenticationConfig = authenticationConfig;
        }

        private TokenValidationResult ValidateToken(string authTokenValue)
        {
            var handler = new JsonWebTokenHandler();

            var validationParameters = new TokenValidationParameters
            {
                IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(_authenticationConfig.Key)),
                ValidAudience = _authenticationConfig.Audience,
                ValidIssuer = _authenticationConfig.Issuer,
                ValidateIssuerSigningKey = true,
                LifetimeValidator = (notBefore, expires, securityToken, validationParameters) =>
                {
                    // Both bounds are checked against the current time converted by
                    // ToOfficialBrasilStandardTime. The bounds are nullable, so a missing nbf or
                    // exp makes the comparison false and rejects the token. Example: nbf 10:00,
                    // exp 11:00 and a current time of 10:30 are accepted, while 11:01 is rejected.
                    if (notBefore <= DateTimeExtensions.ToOfficialBrasilStandardTime(DateTimeOffset.Now).DateTime)
                    {
                        return expires >= DateTimeExtensions.ToOfficialBrasilStandardTime(DateTimeOffset.Now).DateTime;
                    }

                    return false;
                },
                ValidateLifetime = true,
                ValidTypes = new[] { "JWT", "JWS" },
                RequireSignedTokens = true,
                ClockSkew = TimeSpan.Zero
            };

            var result = handler.ValidateToken(authTokenValue, validationParameters);

            return result;
        }
        protected override bool ValidateExpirationDate(DateTime expirationDate)
        {
            // Rechecks ValidTo after parsing; true means expired.
            return expirationDate < DateTimeExtensions.ToOfficialBrasilStandardTime(DateTimeOffset.Now).DateTime;
        }

        public override Task<AuthenticationToken> ParseToAuthTokenAsync(string authHeaderValue)
        {
            var validationResult = ValidateToken(authHeaderValue);

            if (!validationResult.IsValid)
            {
                // Adds the validator's own exception message to the text that the base handler
                // passes on to the response.
                throw new TokenValidationException("Token Inválido! Inner Exception -" + validationResult.Exception.Message);
            }

            var authenticationToken = new AuthenticationToken
            {
                ExpirationDateTime = validationResult.SecurityToken.ValidTo,
                SourceAddress = (string)validationResult.Claims["DispositivoIp"],
                UserName = (string)validationResult.Claims["UsuarioBelvitiaNome"]
            };

            // Validation runs synchronously, and its result is wrapped in a completed task to
            // match the async contract.
            return Task.FromResult(authenticationToken);
        }
    }
}
