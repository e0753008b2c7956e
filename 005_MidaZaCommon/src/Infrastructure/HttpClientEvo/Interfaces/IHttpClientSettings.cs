using System.Threading.Tasks;
using MidaZa.Common.Infrastructure.HttpClientEvo.Models;

namespace MidaZa.Common.Infrastructure.HttpClientEvo.Interfaces
{
    /// <summary>
    /// Interface para configurações do HttpClient.
    /// </summary>
    public interface IHttpClientSettings
    {
        /// <summary>
        /// Obtém as configurações do HttpClient.
        /// </summary>
        /// <returns>Configuração montada com os parâmetros do Construtor.</returns>
        Task<HttpClientConfiguration> GetConfigurationAsync();
    }
}
