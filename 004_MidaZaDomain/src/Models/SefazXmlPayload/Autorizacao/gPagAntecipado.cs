/*
 * Each string in refNFe becomes its own refNFe element with no wrapper element, and a null or
 * empty list writes none.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gPagAntecipado")]
public class gPagAntecipado
{

    /// <remarks/>
    [XmlElement("refNFe")]
    public List<string> refNFe { get; set; }
}
