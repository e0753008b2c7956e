/*
 * Wraps one amount string, vDevTrib. gCBS, gIBSUF and gIBSMun all reference this same class.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gDevTrib")]
public class gDevTrib
{

    /// <remarks/>
    [XmlElement("vDevTrib")]
    public string vDevTrib { get; set; }
}
