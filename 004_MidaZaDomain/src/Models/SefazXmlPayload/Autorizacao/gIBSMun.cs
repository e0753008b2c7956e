/*
 * Item-level gIBSMun group with the same layout as gIBSUF apart from its rate and amount names:
 * pIBSMun, the shared gDif, gDevTrib and gRed subgroups, then vIBSMun, emitted in that order.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gIBSMun")]
public class gIBSMun
{

    /// <remarks/>
    [XmlElement("pIBSMun")]
    public string pIBSMun { get; set; }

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
    [XmlElement("vIBSMun")]
    public string vIBSMun { get; set; }
}
