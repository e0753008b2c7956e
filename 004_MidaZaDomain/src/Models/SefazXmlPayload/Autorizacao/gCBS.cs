/*
 * Item-level gCBS group: rate and amount strings around three optional subgroups (gDif, gDevTrib,
 * gRed) that it shares with gIBSUF and gIBSMun, so changing those classes affects all three.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gCBS")]
public class gCBS
{
    /// <remarks/>
    [XmlElement("pCBS")]
    public string pCBS { get; set; }

    /// <remarks/>
    [XmlElement("gDif")]
    public gDif gDif { get; set; }

    /// <remarks/>
    [XmlElement("gDevTrib")]
    public gDevTrib gDevTrib { get; set; }

    /// <remarks/>
    [XmlElement("gRed")]
    public gRed gRed { get; set; }

    /// <remarks/>
    [XmlElement("vCBS")]
    public string vCBS { get; set; }
}
