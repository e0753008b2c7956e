/*
 * Four strings mapped to gIBSCredPres, matching gCBSCredPres field for field. gIBSCBS holds one of
 * each, so a change to one class is not reflected in the other.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gIBSCredPres")]
public class gIBSCredPres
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
