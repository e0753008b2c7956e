/*
 * Subgroup nested in gIBSCBSMono, holding a percentage and an amount string for IBS and for CBS.
 * gIBSCBSMono also declares four flat properties with these same element names.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gMonoDif")]
public class gMonoDif
{

    /// <remarks/>
    [XmlElement("pDifIBS")]
    public string pDifIBS { get; set; }

    /// <remarks/>
    [XmlElement("vIBSMonoDif")]
    public string vIBSMonoDif { get; set; }

    /// <remarks/>
    [XmlElement("pDifCBS")]
    public string pDifCBS { get; set; }

    /// <remarks/>
    [XmlElement("vCBSMonoDif")]
    public string vCBSMonoDif { get; set; }
}
