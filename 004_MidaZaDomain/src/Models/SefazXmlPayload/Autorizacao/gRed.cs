/*
 * Two strings, pRedAliq and pAliqEfet, forming the gRed subgroup reused by gCBS, gIBSUF and
 * gIBSMun. Nothing here derives one from the other.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gRed")]
public class gRed
{

    /// <remarks/>
    [XmlElement("pRedAliq")]
    public string pRedAliq { get; set; }

    /// <remarks/>
    [XmlElement("pAliqEfet")]
    public string pAliqEfet { get; set; }
}
