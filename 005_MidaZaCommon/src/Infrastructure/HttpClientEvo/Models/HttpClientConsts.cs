using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Common.Infrastructure.HttpClientEvo.Models
{
    [ExcludeFromCodeCoverage]
    public static class HttpClientConsts
    {
        /// <summary>
        /// GUID Fixo Constante.
        /// </summary>
        public const string ApplicationId = "00000000-0000-0000-0000-000000000000";

        /// <summary>
        /// Url de autenticação do MID.
        /// </summary>
        public const string MidAuthenticationUrl = "Beltaro-TCS0101-BO-TcsAutorizacao-TcsAutorizacaoDomainService.svc/json/AuthenticateJson";

        /// <summary>
        /// Url de autenticação do Portal.
        /// </summary>
        public const string PortalAuthenticationUrl = "ContaServico/Autenticacao/Login";

        /// <summary>
        ///  ERRAUT003 = Erro Token.
        /// </summary>
        public const string ErrorAut003Token = "ERRAUT003";

        /// <summary>
        ///  ERRAUT004 = Erro Token.
        /// </summary>
        public const string ErrorAut004Token = "ERRAUT004";

        /// <summary>
        ///  ERRAUT005 = Erro Autenticação.
        /// </summary>
        public const string ErrorAut005Authentication = "ERRAUT005";

        /// <summary>
        ///  ERRAUT006 = Erro Autenticação.
        /// </summary>
        public const string ErrorAut006Authentication = "ERRAUT006";

        /// <summary>
        ///  ERRAUT007 = Erro Autenticação.
        /// </summary>
        public const string ErrorAut007Authentication = "ERRAUT007";

        /// <summary>
        ///  ERRAUT008 = Erro Autenticação.
        /// </summary>
        public const string ErrorAut008Authentication = "ERRAUT008";

        /// <summary>
        ///   ERRAUT011 = Erro Autenticação.
        /// </summary>
        public const string ErrorAut011Authentication = "ERRAUT011";

        /// <summary>
        /// Chave que está no cache para Token do mid.
        /// </summary>
        public const string MidKeyToToken = "AuthenticateToken";

        /// <summary>
        /// Chave que está no cache para Token do portal.
        /// </summary>
        public const string PortalKeyToToken = "AuthorizationToken";

        /// <summary>
        /// Tipo de conteúdo que sera passado no header da requisição.
        /// </summary>
        public const string ApplicationJson = "application/json";
    }
}
