/*
 * Totals counterpart of IBSCBS: a base value string plus gIBS, gCBS and gMono groups. Note that
 * gCBS here is typed gCBSTot, not the item-level gCBS class.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("IBSCBSTot")]
public class IBSCBSTot
{

    /// <remarks/>
    [XmlElement("vBCIBSCBS")]
    public string vBCIBSCBS { get; set; }

    /// <remarks/>
    [XmlElement("gIBS")]
    public gIBS gIBS { get; set; }

    /// <remarks/>
    [XmlElement("gCBS")]
    public gCBSTot gCBS { get; set; }

    /// <remarks/>
    [XmlElement("gMono")]
    public gMono gMono { get; set; }
}
