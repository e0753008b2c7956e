/*
 * Returns, asynchronously, an XmlDistribuicao string for a given export path string.
 */
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces
{
    public interface IXmlExportPathHandler
    {
        Task<string> GetXmlDistribuicaoAsync(string xmlExportPath);
    }
}
