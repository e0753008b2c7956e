using MidaZa.Common.Infrastructure.HttpClientEvo.Models;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace MidaZa.Common.Infrastructure.HttpClientEvo.Interfaces
{
    /// <summary>
    /// Interface para Authenticação.
    /// </summary>
    public interface IAuthenticateHandler
    {
        /// <summary>
        /// Obtém a autenticação de acordo com a implementação do Handler.
        /// </summary>
        /// <param name="httpClientConfiguration">Configuração do HttpClient.</param>
        /// <returns>Dicionário com os headers.</returns>
        Task<IDictionary<string, string>> GetAuthenticationAsync(HttpClientConfiguration httpClientConfiguration);

        /// <summary>
        /// Seta os dados de autenticação no HttpRequestMessage.
        /// </summary>
        /// <param name="request">Requisição HttpRequestMessage.</param>
        /// <param name="headerValues">Dicionário com os headers.</param>
        void SetAuthenticationData(HttpRequestMessage request, IDictionary<string, string> headerValues);
    }
}
