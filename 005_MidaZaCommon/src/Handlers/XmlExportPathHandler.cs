/*
 * Reverses the export-path format built by the S3 path handlers. GetXmlDistribuicaoAsync rebuilds
 * the bucket prefix and object key from the path and downloads the blob through the injected
 * repository. DecodeXmlDistribuicao then returns the content as-is, or unzipped when the path's
 * flag parses as true.
 */
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MidaZa.Common.Handlers
{
    public class XmlExportPathHandler : IXmlExportPathHandler
    {
        private readonly IBlobRepository _blobRepositoryS3;

        private static string DecodeXmlDistribuicao(BlobInfo xmlDistribuicaoFile, string xmlExportPath)
        {
            // Splits on "|" and "->" so "true->MidaZa" yields "true" as the sixth token, the zip
            // flag.
            var splitPath = xmlExportPath.Split(new[] { "|", "->" }, StringSplitOptions.RemoveEmptyEntries);

            var lastElement = splitPath.Take(6).LastOrDefault();
            bool.TryParse(lastElement, out bool isZipFile);

            if (!isZipFile)
            {
                return xmlDistribuicaoFile.Content;
            }

            var decoded = xmlDistribuicaoFile.Content.DecodeToZIP();

            return decoded;
        }

        public async Task<string> GetXmlDistribuicaoAsync(string xmlExportPath)
        {
            // Splitting 1|b|e|123/2024/07|KEY|true->MidaZa gives eight tokens: 1 to 5 form the
            // prefix b/e/123/2024/07 and token 6 is KEY. Empty segments are dropped, so a path
            // with an empty CNPJ gives seven tokens and returns an empty string.
            var splitPath = xmlExportPath.Split(new[] { "|", "/" }, StringSplitOptions.RemoveEmptyEntries);
            if (splitPath.Length <= 7)
            {
                return string.Empty;
            }

            var s3RootKeyAccess = $"{splitPath[1]}/{splitPath[2]}/{splitPath[3]}/{splitPath[4]}/{splitPath[5]}";
            var key = splitPath[6];

            var xmlDistribuicaoFile = await _blobRepositoryS3.DownloadAsync(s3RootKeyAccess, key);
            var xmlDistribuicao = DecodeXmlDistribuicao(xmlDistribuicaoFile, xmlExportPath);

            return xmlDistribuicao;
        }

        public XmlExportPathHandler(IBlobRepository blobRepositoryS3)
        {
            _blobRepositoryS3 = blobRepositoryS3;
        }
    }
}
