/*
 * Four strings under the exportInd element. Each is serialized exactly as given and omitted when
 * null, so any formatting is left to the caller.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("exportInd")]
public class exportInd
{

    /// <remarks/>
    [XmlElement("nDraw")]
    public string nDraw { get; set; }

    /// <remarks/>
    [XmlElement("nRE")]
    public string nRE { get; set; }

    /// <remarks/>
    [XmlElement("chNFe")]
    public string chNFe { get; set; }

    /// <remarks/>
    [XmlElement("qExport")]
    public string qExport { get; set; }
}
