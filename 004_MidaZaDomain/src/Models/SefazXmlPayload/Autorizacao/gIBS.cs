/*
 * Totals-side gIBS group under IBSCBSTot, alongside amount strings. It nests gIBSUFTot and
 * gIBSMunTot, not the item classes gIBSUF and gIBSMun, though the property element names are still
 * gIBSUF and gIBSMun.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gIBS")]
public class gIBS
{

    /// <remarks/>
    [XmlElement("gIBSUF")]
    public gIBSUFTot gIBSUF { get; set; }

    /// <remarks/>
    [XmlElement("gIBSMun")]
    public gIBSMunTot gIBSMun { get; set; }

    /// <remarks/>
    [XmlElement("vIBS")]
    public string vIBS { get; set; }

    /// <remarks/>
    [XmlElement("vCredPres")]
    public string vCredPres { get; set; }

    /// <remarks/>
    [XmlElement("vCredPresCondSus")]
    public string vCredPresCondSus { get; set; }
}
