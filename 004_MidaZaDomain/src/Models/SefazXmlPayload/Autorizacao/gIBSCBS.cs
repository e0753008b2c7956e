/*
 * Item-level gIBSCBS group referenced by IBSCBS: a vBC string, a vIBS string and seven optional
 * child groups, each serialized only when set. vIBS sits between gIBSMun and gCBS, and element
 * order in the output follows this declaration order.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gIBSCBS")]
public class gIBSCBS
{

    /// <remarks/>
    [XmlElement("vBC")]
    public string VBC { get; set; }

    /// <remarks/>
    [XmlElement("gIBSUF")]
    public gIBSUF GIBSUF { get; set; }

    /// <remarks/>
    [XmlElement("gIBSMun")]
    public gIBSMun GIBSMun { get; set; }

    /// <remarks/>
    [XmlElement("vIBS")]
    public string vIBS { get; set; }

    /// <remarks/>
    [XmlElement("gCBS")]
    public gCBS GCBS { get; set; }

    /// <remarks/>
    [XmlElement("gTribRegular")]
    public gTribRegular GTribRegular { get; set; }

    /// <remarks/>
    [XmlElement("gIBSCredPres")]
    public gIBSCredPres GIBSCredPres { get; set; }

    /// <remarks/>
    [XmlElement("gCBSCredPres")]
    public gCBSCredPres GCBSCredPres { get; set; }

    /// <remarks/>
    [XmlElement("gTribCompraGov")]
    public gTribCompraGov gTribCompraGov { get; set; }
}
