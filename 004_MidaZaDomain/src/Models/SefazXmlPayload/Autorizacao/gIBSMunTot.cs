/*
 * Totals version of gIBSMun, used by gIBS under IBSCBSTot. It keeps only three amount strings,
 * with no rate and no subgroups.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gIBSMun")]
public class gIBSMunTot
{

    /// <remarks/>
    [XmlElement("vDif")]
    public string vDif { get; set; }

    /// <remarks/>
    [XmlElement("vDevTrib")]
    public string vDevTrib { get; set; }

    /// <remarks/>
    [XmlElement("vIBSMun")]
    public string vIBSMun { get; set; }
}
