/*
 * Totals-side gMono group under IBSCBSTot with six amount strings: one IBS and one CBS value for
 * each of the Mono, MonoReten and MonoRet cases that gIBSCBSMono carries per item. Nothing here
 * computes them; callers fill each string.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gMono")]
public class gMono
{

    /// <remarks/>
    [XmlElement("vIBSMono")]
    public string vIBSMono { get; set; }

    /// <remarks/>
    [XmlElement("vCBSMono")]
    public string vCBSMono { get; set; }

    /// <remarks/>
    [XmlElement("vIBSMonoReten")]
    public string vIBSMonoReten { get; set; }

    /// <remarks/>
    [XmlElement("vCBSMonoReten")]
    public string vCBSMonoReten { get; set; }

    /// <remarks/>
    [XmlElement("vIBSMonoRet")]
    public string vIBSMonoRet { get; set; }

    /// <remarks/>
    [XmlElement("vCBSMonoRet")]
    public string vCBSMonoRet { get; set; }
}
