/*
 * Generates the QR code for a batch element from issuer data, the certificate and the XML
 * configuration; the returned bool reports the outcome.
 */
using MidaZa.Domain.Models.Config;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace MidaZa.Domain.Interfaces.SefazXml
{
    public interface IXmlSefazQrCodeBuilder
    {
        Task<bool> GenerateQrCodeAsync(XElement xmlLote, DataEmissor dataEmissor, Certificado certificado, IConfigurationXml configurationXml);
    }
}
