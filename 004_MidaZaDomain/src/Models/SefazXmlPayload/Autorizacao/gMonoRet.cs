/*
 * Subgroup referenced by gIBSCBSMono.gMonoRet with five strings: qBCMonoRet, then an adRem string
 * and an amount string for IBS and then for CBS. gIBSCBSMono also declares these five names as
 * flat properties, held separately.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gMonoRet")]
public class gMonoRet
{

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
}
