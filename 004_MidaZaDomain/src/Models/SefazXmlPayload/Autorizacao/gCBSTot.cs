/*
 * Totals version of the CBS group, referenced by IBSCBSTot.gCBS. It holds only amount strings,
 * with vDif and vDevTrib as flat fields rather than the gDif and gDevTrib subgroups used by gCBS.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gCBS")]
public class gCBSTot
{

    /// <remarks/>
    [XmlElement("vDif")]
    public string vDif { get; set; }

    /// <remarks/>
    [XmlElement("vDevTrib")]
    public string vDevTrib { get; set; }

    /// <remarks/>
    [XmlElement("vCBS")]
    public string vCBS { get; set; }

    /// <remarks/>
    [XmlElement("vCredPres")]
    public string vCredPres { get; set; }

    /// <remarks/>
    [XmlElement("vCredPresCondSus")]
    public string vCredPresCondSus { get; set; }
}
