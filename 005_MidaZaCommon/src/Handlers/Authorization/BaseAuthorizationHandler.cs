/*
 * Decides whether a request may go on, given a token header value, the caller's address and a
 * CNPJ. Subclasses supply token parsing and the expiry test. AuthorizeAsync runs the steps in
 * order: local bypass, header check, parse, expiry, then a cache-based check that compares the
 * user's grupo econômico ids with the issuer's. A TokenValidationException becomes an
 * invalid-token response. Any other exception, a missing caller address included, becomes
 * token-not-found, and both are logged.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Authentication;
using MidaZa.Domain.Models.Config;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Primitives;

namespace MidaZa.Common.Handlers.Authorization
{
    public abstract class BaseAuthorizationHandler : IAuthorizationHandler
    {
        private readonly ICache _cache;
        private readonly IHostEnvironment _env;
        private readonly IScoppedLogger _logger;

        protected BaseAuthorizationHandler(
               IScoppedLogger logger,
               ICache cache,
               IHostEnvironment env)
        {
            _logger = logger;
            _cache = cache;
            _env = env;
        }

        /// <summary>
        /// Returns true when the date counts as expired.
        /// </summary>
        protected abstract bool ValidateExpirationDate(DateTime expirationDate);
        public abstract Task<AuthenticationToken> ParseToAuthTokenAsync(string authHeaderValue);

        /// <summary>
        /// A null or empty group list gives (false, null).
        /// </summary>
        private static (bool, GrupoEcon[]) UserHasDefinedGrupoEconomico(UsuarioCacheValue usuario)
        {
            var idGrpEconUsuario = usuario.GrupoEcon;
            if (idGrpEconUsuario is null || !idGrpEconUsuario.Any())
            {
                return (false, null);
            }

            return (true, idGrpEconUsuario);
        }

        /// <summary>
        /// A blank caller address throws; AuthorizeAsync's general catch turns that into a
        /// token-not-found response. A blank token returns false, which gives the same response
        /// without logging.
        /// </summary>
        private static bool ValidateHeaders(StringValues authTokenValue, string callerSourceAddress)
        {

            if (string.IsNullOrWhiteSpace(callerSourceAddress))
            {
                throw new ArgumentNullException(nameof(callerSourceAddress));
            }

            if (string.IsNullOrWhiteSpace(authTokenValue))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// An issuer missing from the cache, or one without a grupo, allows every user; otherwise
        /// any user group with the issuer's Id grants access.
        /// </summary>
        private async Task<bool> ChecksIfTheUsuarioHasPermissionInCnpj(string cnpj, GrupoEcon[] idGrpEconUsuario)
        {

            var dadosEmissor = await _cache.GetDataEmissorAsync(cnpj);
            var idGrpEconEmissor = dadosEmissor?.GrupoEconomico?.IdGrpEcon;

            if (idGrpEconEmissor is null)
            {
                return true;
            }

            return idGrpEconUsuario.Any(x => x.Id == idGrpEconEmissor.Value);
        }

        /// <summary>
        /// The first element is true when the user is not in the cache.
        /// </summary>
        private async Task<(bool, UsuarioCacheValue)> CheckUserExistenceInCache(string userName)
        {

            var usuario = await _cache.GetUsuarioAsync(userName);

            if (usuario is null)
            {
                return (true, null);
            }

            return (false, usuario);
        }

        /// <summary>
        /// Returns true when access must be denied. A blank CNPJ is not denied. A user not in the
        /// cache is denied. A user without groups is not denied. Otherwise access is denied only
        /// when no group matches. Example: user groups {1, 2} and issuer group 3 give true, so
        /// access is denied.
        /// </summary>
        private async Task<bool> HasPermissionToAccessDenied(string cnpj, string userName)
        {
            if (string.IsNullOrWhiteSpace(cnpj))
            {
                return false;
            }

            var (isValidUserName, usuario) = await CheckUserExistenceInCache(userName);

            if (isValidUserName)
            {
                return true;
            }

            var (isDefinedEcon, idGrpEconUsuario) = UserHasDefinedGrupoEconomico(usuario);

            if (!isDefinedEcon)
            {
                return false;
            }

            var hasPermissionInCnpj = await ChecksIfTheUsuarioHasPermissionInCnpj(cnpj, idGrpEconUsuario);

            if (hasPermissionInCnpj)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Steps are ordered so that cheaper checks reject first; parsing needs a present token,
        /// and the permission check needs the parsed user name.
        /// </summary>
        public async Task<AuthorizationResponse> AuthorizeAsync(StringValues authTokenValue, string callerSourceAddress, string cnpj)
        {
            // Isento de autenticação
            if (_env.IsLocal())
            {
                return await Task.FromResult(AuthorizationResponse.AsSuccess());
            }

            try
            {
                if (!ValidateHeaders(authTokenValue, callerSourceAddress))
                {
                    return AuthorizationResponse.AsAuthTokenNotFound();
                }
                AuthenticationToken token = await ParseToAuthTokenAsync(authTokenValue);

                // True here means expired.
                if (ValidateExpirationDate(token.ExpirationDateTime))
                {
                    return AuthorizationResponse.AsAuthTokenWithExpiredDate();
                }

                if (await HasPermissionToAccessDenied(cnpj, token.UserName))
                {
                    return await Task.FromResult(AuthorizationResponse.AsPermissionToAccessDenied());
                }

                return await Task.FromResult(AuthorizationResponse.AsSuccess());
            }
            catch (Domain.Exceptions.TokenValidationException ex)
            {
                // The exception message is passed on to the response for a parse or validation
                // failure.
                _logger.LogError(ex);
                return AuthorizationResponse.AsAuthTokenInvalid(ex.Message);
            }
            catch (Exception ex)
            {
                // Other failures, such as malformed token content or cache errors, are reported as
                // token-not-found.
                _logger.LogError(ex);
                return AuthorizationResponse.AsAuthTokenNotFound();
            }
        }
    }
}
