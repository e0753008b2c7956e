/*
 * XML shape of the gCompraGov element: three string fields that the serializer writes verbatim, so
 * callers must format values such as PRedutor before assigning them.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gCompraGov")]
public class GCompraGov
{

    /// <remarks/>
    [XmlElement("tpEnteGov")]
    public string TpEnteGov { get; set; }

    /// <remarks/>
    [XmlElement("pRedutor")]
    public string PRedutor { get; set; }

    /// <remarks/>
    [XmlElement("tpOperGov")]
    public string tpOperGov { get; set; }
}
