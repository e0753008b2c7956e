/*
 * Subgroup referenced by gIBSCBSMono.gMonoPadrao: a quantity string qBCMono, two adRem strings,
 * then the vIBSMono and vCBSMono amounts. gIBSCBSMono repeats these five names as its own flat
 * properties, which hold separate values.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gMonoPadrao")]
public class gMonoPadrao
{

    /// <remarks/>
    [XmlElement("qBCMono")]
    public string qBCMono { get; set; }

    /// <remarks/>
    [XmlElement("adRemIBS")]
    public string adRemIBS { get; set; }

    /// <remarks/>
    [XmlElement("adRemCBS")]
    public string adRemCBS { get; set; }

    /// <remarks/>
    [XmlElement("vIBSMono")]
    public string vIBSMono { get; set; }

    /// <remarks/>
    [XmlElement("vCBSMono")]
    public string vCBSMono { get; set; }
}
