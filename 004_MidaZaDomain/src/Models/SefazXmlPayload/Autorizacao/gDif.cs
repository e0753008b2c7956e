/*
 * Pairs a percentage string pDif with an amount vDif. It is reused as the gDif subgroup of gCBS,
 * gIBSUF and gIBSMun.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gDif")]
public class gDif
{

    /// <remarks/>
    [XmlElement("pDif")]
    public string pDif { get; set; }

    /// <remarks/>
    [XmlElement("vDif")]
    public string vDif { get; set; }
}
