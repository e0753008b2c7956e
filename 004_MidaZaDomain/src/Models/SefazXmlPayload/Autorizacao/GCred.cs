/*
 * Maps the gCred element to three strings. A property left null is omitted from the serialized
 * XML, so unset credit fields do not appear at all.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gCred")]
public class GCred
{

    /// <remarks/>
    [XmlElement("cCredPresumido")]
    public string cCredPresumido { get; set; }

    /// <remarks/>
    [XmlElement("pCredPresumido")]
    public string pCredPresumido { get; set; }

    /// <remarks/>
    [XmlElement("vCredPresumido")]
    public string vCredPresumido { get; set; }
}
