/*
 * Totals version of gIBSUF, reached through gIBS in IBSCBSTot. It holds only the vDif, vDevTrib
 * and vIBSUF amount strings, with no subgroups.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gIBSUF")]
public class gIBSUFTot
{

    /// <remarks/>
    [XmlElement("vDif")]
    public string vDif { get; set; }

    /// <remarks/>
    [XmlElement("vDevTrib")]
    public string vDevTrib { get; set; }

    /// <remarks/>
    [XmlElement("vIBSUF")]
    public string vIBSUF { get; set; }
}
