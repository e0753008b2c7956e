/*
 * Builds a DANFE URL string from the note XML, token, cached web-service data, environment and
 * certificate. The isQrCodeV3 flag and the optional tagToSign, null by default, adjust the build.
 */
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using System.Xml.Linq;

namespace MidaZa.Domain.Interfaces.SefazXml
{
    public interface IUrlDanfeGenerator
    {
        string GetUrlDanfe(XDocument xml,
                           Token token,
                           WsSefazCacheValue wsSefaz,
                           SefazEnvironment sefazEnvironment,
                           Certificado certificado,
                           bool isQrCodeV3,
                           string tagToSign = null);
    }
}
