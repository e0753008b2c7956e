/*
 * Maps the exporta element to three strings. Each one left null is dropped from the output, and
 * set values are written unchanged as element text.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("exporta")]
public class exporta
{

    /// <remarks/>
    [XmlElement("UFSaidaPais")]
    public string UFSaidaPais { get; set; }

    /// <remarks/>
    [XmlElement("xLocExporta")]
    public string xLocExporta { get; set; }

    /// <remarks/>
    [XmlElement("xLocDespacho")]
    public string xLocDespacho { get; set; }
}
