using System.Threading.Tasks;
using Client.Common.External.Model;
using Client.Common.Models;

namespace Client.Common.Interfaces
{
    /// <summary>
    /// HTTP client of the cloud API. Requests go to FullUrl + Api; with UseAuthentication the
    /// headers of the last login are attached, logging in first when none are cached.
    /// </summary>
    public interface IHttpClientEvo
    {
        Task<string> GetAsync(HttpClientData httpClientData);

        Task<string> PostAsync(HttpClientData httpClientData, object content);

        /// <summary>
        /// Logs in at baseAddress with the cached AuthenticatePayload and caches the returned
        /// headers under AuthenticateToken.
        /// </summary>
        Task ExecuteAuthenticationAsync(string baseAddress);

        ICacheInMemory GetCacheInMemory();

        HttpConfigEvo GetHttpConfigEvo();
    }
}
