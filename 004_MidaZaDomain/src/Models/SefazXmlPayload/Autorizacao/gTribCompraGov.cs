/*
 * Optional child of gIBSCBS with three rate and amount string pairs, for the IBSUF, IBSMun and CBS
 * parts in that order. The class performs no arithmetic: each vTrib value is stored as given, not
 * computed from its pAliq.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gTribCompraGov")]
public class gTribCompraGov
{

    /// <remarks/>
    [XmlElement("pAliqIBSUF")]
    public string pAliqIBSUF { get; set; }

    /// <remarks/>
    [XmlElement("vTribIBSUF")]
    public string vTribIBSUF { get; set; }

    /// <remarks/>
    [XmlElement("pAliqIBSMun")]
    public string pAliqIBSMun { get; set; }

    /// <remarks/>
    [XmlElement("vTribIBSMun")]
    public string vTribIBSMun { get; set; }

    /// <remarks/>
    [XmlElement("pAliqCBS")]
    public string pAliqCBS { get; set; }

    /// <remarks/>
    [XmlElement("vTribCBS")]
    public string vTribCBS { get; set; }
}
