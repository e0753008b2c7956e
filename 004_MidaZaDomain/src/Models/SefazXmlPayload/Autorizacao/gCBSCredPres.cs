/*
 * Same four fields and element names as gIBSCredPres, but a distinct class. gIBSCBS carries one of
 * each, so edits to one shape are not mirrored in the other.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gCBSCredPres")]
public class gCBSCredPres
{

    /// <remarks/>
    [XmlElement("cCredPres")]
    public string cCredPres { get; set; }

    /// <remarks/>
    [XmlElement("pCredPres")]
    public string pCredPres { get; set; }

    /// <remarks/>
    [XmlElement("vCredPres")]
    public string vCredPres { get; set; }

    /// <remarks/>
    [XmlElement("vCredPresCondSus")]
    public string vCredPresCondSus { get; set; }
}
