/*
 * Item-level IBSCBS element with two string codes and four optional child groups, each built from
 * its own class in this namespace and emitted only when the property is non-null.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Any mix of the four groups can be set here. Nothing in this class limits how many of them are
/// filled at once.
/// </summary>
[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("IBSCBS")]
public class IBSCBS
{

    /// <remarks/>
    [XmlElement("CST")]
    public string Cst { get; set; }

    /// <remarks/>
    [XmlElement("cClassTrib")]
    public string cClassTrib { get; set; }

    /// <remarks/>
    [XmlElement("gIBSCBS")]
    public gIBSCBS GIBSCBS { get; set; }

    /// <remarks/>
    [XmlElement("gIBSCBSMono")]
    public gIBSCBSMono GIBSCBSMono { get; set; }

    /// <remarks/>
    [XmlElement("gTransfCred")]
    public gTransfCred gTransfCred { get; set; }

    /// <remarks/>
    [XmlElement("gCredPresIBSZFM")]
    public gCredPresIBSZFM gCredPresIBSZFM { get; set; }
}
