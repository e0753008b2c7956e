using System.Threading.Tasks;
using MidaZa.Domain.Models;

namespace MidaZa.Domain.Interfaces
{
    /// <summary>
    /// Text files kept by container and name in a blob store the host hands in.
    /// </summary>
    public interface IBlobRepository
    {
        Task<BlobInfo> DownloadAsync(string containerName, string fileName);

        Task UploadAsync(string containerName, string fileName, string content, bool overwrite);
    }
}
