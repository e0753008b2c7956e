/*
 * Represents the result of an authorization check: each failure factory wraps a RetornoPadrao with
 * a status code and message in Data and sets HasFailure, while success carries no data. Callers
 * test HasFailure before reading Data.
 */
namespace MidaZa.Domain.Models
{
    public struct AuthorizationResponse
    {
        /// <summary>
        /// Private, so only the factories set Data and HasFailure; a default(AuthorizationResponse)
        /// still has the same content as AsSuccess.
        /// </summary>
        private AuthorizationResponse(object data, bool failure)
        {
            this.Data = data;
            this.HasFailure = failure;
        }

        public static AuthorizationResponse AsAuthTokenInvalid(string message)
        {
            RetornoPadrao response = new RetornoPadrao() { cStat = "M0052", xMotivo = message };

            return new AuthorizationResponse(response, true);
        }

        public static AuthorizationResponse AsAuthTokenNotFound()
        {
            RetornoPadrao response = new RetornoPadrao() { cStat = "M0052", xMotivo = "ERRAUT003 - Token de autorização não encontrado !" };

            return new AuthorizationResponse(response, true);
        }

        public static AuthorizationResponse AsAuthTokenWithExpiredDate()
        {
            RetornoPadrao response = new RetornoPadrao() { cStat = "M0052", xMotivo = "ERRAUT004 - Token de autorização expirado - Tempo esgotado!" };

            return new AuthorizationResponse(response, true);
        }

        /// <summary>
        /// Both addresses are interpolated into xMotivo as given.
        /// </summary>
        public static AuthorizationResponse AsAuthTokenWithInvalidIP(string sourceIp, string targetIp)
        {
            RetornoPadrao response = new RetornoPadrao() { cStat = "M0052", xMotivo = $"ERRAUT004 - Token de autorização expirado - IP diferente! - Source: {sourceIp} - Target: {targetIp}" };

            return new AuthorizationResponse(response, true);
        }

        /// <summary>
        /// This is the only failure that uses cStat M0001; the token failures use M0052.
        /// </summary>
        public static AuthorizationResponse AsPermissionToAccessDenied()
        {
            RetornoPadrao response = new RetornoPadrao() { cStat = "M0001", xMotivo = "O CNPJ não está cadastrado para emissão." };

            return new AuthorizationResponse(response, true);
        }

        public static AuthorizationResponse AsSuccess()
        {
            return new AuthorizationResponse(null, false);
        }

        /// <summary>
        /// Typed as object, so readers cast it to RetornoPadrao; it is null on success.
        /// </summary>
        public object Data { get; private set; }

        public bool HasFailure { get; private set; }
    }
}
