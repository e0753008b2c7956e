/*
 * Same five-field layout as gMonoRet but with Reten names, referenced by gIBSCBSMono.gMonoReten.
 * The flat Reten properties on gIBSCBSMono are distinct values, and the serializer writes
 * whichever of them are non-null.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gMonoReten")]
public class gMonoReten
{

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
}
