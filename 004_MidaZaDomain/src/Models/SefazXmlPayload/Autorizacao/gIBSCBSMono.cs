/*
 * Item-level gIBSCBSMono group with four subgroups (gMonoPadrao, gMonoReten, gMonoRet, gMonoDif).
 * Next to each subgroup are flat string properties whose element names repeat that subgroup's own
 * fields, and two item totals close the list. Each flat property is a separate value from the
 * matching field inside its subgroup: setting one does not fill the other, and both are written if
 * both are non-null.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Declaration order interleaves each subgroup with its flat copies, for example gMonoRet followed
/// by qBCMonoRet through vCBSMonoRet. The serializer emits elements in that order, so moving a
/// property moves its element in the XML. Every value is a string, so callers must format the
/// numbers.
/// </summary>
[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gIBSCBSMono")]
public class gIBSCBSMono
{

    /// <remarks/>
    [XmlElement("gMonoPadrao")]
    public gMonoPadrao gMonoPadrao { get; set; }

    /// <remarks/>
    [XmlElement("qBCMono")]
    public string qBCMono { get; set; }

    /// <remarks/>
    [XmlElement("adRemIBS")]
    public string adRemIBS { get; set; }

    /// <remarks/>
    [XmlElement("adRemCBS")]
    public string adRemCBS { get; set; }

    /// <remarks/>
    [XmlElement("vIBSMono")]
    public string vIBSMono { get; set; }

    /// <remarks/>
    [XmlElement("vCBSMono")]
    public string vCBSMono { get; set; }

    /// <remarks/>
    [XmlElement("gMonoReten")]
    public gMonoReten gMonoReten { get; set; }

    /// <remarks/>
    [XmlElement("qBCMonoReten")]
    public string qBCMonoReten { get; set; }

    /// <remarks/>
    [XmlElement("adRemIBSReten")]
    public string adRemIBSReten { get; set; }

    /// <remarks/>
    [XmlElement("vIBSMonoReten")]
    public string vIBSMonoReten { get; set; }

    /// <remarks/>
    [XmlElement("adRemCBSReten")]
    public string adRemCBSReten { get; set; }

    /// <remarks/>
    [XmlElement("vCBSMonoReten")]
    public string vCBSMonoReten { get; set; }

    /// <remarks/>
    [XmlElement("gMonoRet")]
    public gMonoRet gMonoRet { get; set; }

    /// <remarks/>
    [XmlElement("qBCMonoRet")]
    public string qBCMonoRet { get; set; }

    /// <remarks/>
    [XmlElement("adRemIBSRet")]
    public string adRemIBSRet { get; set; }

    /// <remarks/>
    [XmlElement("vIBSMonoRet")]
    public string vIBSMonoRet { get; set; }

    /// <remarks/>
    [XmlElement("adRemCBSRet")]
    public string adRemCBSRet { get; set; }

    /// <remarks/>
    [XmlElement("vCBSMonoRet")]
    public string vCBSMonoRet { get; set; }

    /// <remarks/>
    [XmlElement("gMonoDif")]
    public gMonoDif gMonoDif { get; set; }

    /// <remarks/>
    [XmlElement("pDifIBS")]
    public string pDifIBS { get; set; }

    /// <remarks/>
    [XmlElement("vIBSMonoDif")]
    public string vIBSMonoDif { get; set; }

    /// <remarks/>
    [XmlElement("pDifCBS")]
    public string pDifCBS { get; set; }

    /// <remarks/>
    [XmlElement("vCBSMonoDif")]
    public string vCBSMonoDif { get; set; }

    /// <remarks/>
    [XmlElement("vTotIBSMonoItem")]
    public string vTotIBSMonoItem { get; set; }

    /// <remarks/>
    [XmlElement("vTotCBSMonoItem")]
    public string vTotCBSMonoItem { get; set; }
}
