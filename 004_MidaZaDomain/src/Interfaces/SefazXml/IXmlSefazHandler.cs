/*
 * Transforms a payload into a fiscal XML document and signs a document with a certificate. It also
 * wraps XML into a batch numbered by loteId, with an isAsync flag. The dataEmissor and certificado
 * arguments may be omitted.
 */
using MidaZa.Domain.Interfaces.RequestPayload;
using MidaZa.Domain.Models.Config;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace MidaZa.Domain.Interfaces.SefazXml
{
    public interface IXmlSefazHandler<TPayload> where TPayload : ICustomData
    {
        XDocument GenerateLote(XDocument xml, long loteId, bool isAsync);
        Task<XDocument> SignAsync(XDocument nota, Certificado certificado, DataEmissor dataEmissor = null);
        Task<XDocument> TransformAsync(TPayload payload, DataEmissor dataEmissor, Certificado certificado = null);
    }
}
