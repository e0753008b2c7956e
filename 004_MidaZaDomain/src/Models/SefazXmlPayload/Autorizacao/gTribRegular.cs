/*
 * Optional gTribRegular child of gIBSCBS: a CSTReg code and a cClassTribReg string, then a
 * pAliqEfetReg and vTribReg pair for each of IBSUF, IBSMun and CBS.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// All eight values are plain strings written as set, so formatting is left to the caller.
/// Properties left null produce no element, and the rest appear in declaration order.
/// </summary>
[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gTribRegular")]
public class gTribRegular
{

    /// <remarks/>
    [XmlElement("CSTReg")]
    public string CSTReg { get; set; }

    /// <remarks/>
    [XmlElement("cClassTribReg")]
    public string cClassTribReg { get; set; }

    /// <remarks/>
    [XmlElement("pAliqEfetRegIBSUF")]
    public string pAliqEfetRegIBSUF { get; set; }

    /// <remarks/>
    [XmlElement("vTribRegIBSUF")]
    public string vTribRegIBSUF { get; set; }

    /// <remarks/>
    [XmlElement("pAliqEfetRegIBSMun")]
    public string pAliqEfetRegIBSMun { get; set; }

    /// <remarks/>
    [XmlElement("vTribRegIBSMun")]
    public string vTribRegIBSMun { get; set; }

    /// <remarks/>
    [XmlElement("pAliqEfetRegCBS")]
    public string pAliqEfetRegCBS { get; set; }

    /// <remarks/>
    [XmlElement("vTribRegCBS")]
    public string vTribRegCBS { get; set; }
}
