using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces
{
    /// <summary>
    /// Settings the host reads at run time, grouped by a config id; a missing key gives the
    /// default passed in.
    /// </summary>
    public interface IRuntimeAppConfig
    {
        Task<string> GetStringValueAsync(string configId, string key, string defaultValue);

        Task<T> GetValueAsync<T>(string configId, string key, T defaultValue);
    }
}
