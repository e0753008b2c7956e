/*
 * Two strings, a type code and an amount, mapped to the gCredPresIBSZFM element that IBSCBS may
 * carry. Either one left null is omitted.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gCredPresIBSZFM")]
public class gCredPresIBSZFM
{
    /// <remarks/>
    [XmlElement("tpCredPresIBSZFM")]
    public string tpCredPresIBSZFM { get; set; }

    /// <remarks/>
    [XmlElement("vCredPresIBSZFM")]
    public string vCredPresIBSZFM { get; set; }
}
