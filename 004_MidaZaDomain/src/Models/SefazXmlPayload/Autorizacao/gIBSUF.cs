/*
 * Item-level gIBSUF group used by gIBSCBS: a rate string PIBSUF, the shared gDif, gDevTrib and
 * gRed subgroups, then the amount vIBSUF, serialized in that order when set.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gIBSUF")]
public class gIBSUF
{

    /// <remarks/>
    [XmlElement("pIBSUF")]
    public string PIBSUF { get; set; }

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
    [XmlElement("vIBSUF")]
    public string vIBSUF { get; set; }
}
