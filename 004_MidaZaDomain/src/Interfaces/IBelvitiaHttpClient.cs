/*
 * Every call takes a full URL and a NetworkCredential, so credentials are given per call.
 * AuthenticateAsync returns no response, while GET, POST and PUT return the raw
 * HttpResponseMessage; POST and PUT send a generic value as JSON.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces
{
    public interface IBelvitiaHttpClient
    {
        Task AuthenticateAsync(string fullUrl, NetworkCredential credential);

        Task<HttpResponseMessage> GetAsync(string fullUrl, NetworkCredential credential);

        Task<HttpResponseMessage> PostAsJsonAsync<T>(string fullUrl, NetworkCredential credential, T value);

        Task<HttpResponseMessage> PutAsJsonAsync<T>(string fullUrl, NetworkCredential credential, T value);
    }
}
