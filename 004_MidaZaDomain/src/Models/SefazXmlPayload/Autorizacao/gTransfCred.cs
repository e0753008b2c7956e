/*
 * Holds one IBS and one CBS amount string for the gTransfCred element, an optional child of
 * IBSCBS. Null values are omitted.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("gTransfCred")]
public class gTransfCred
{

    /// <remarks/>
    [XmlElement("vIBS")]
    public string vIBS { get; set; }

    /// <remarks/>
    [XmlElement("vCBS")]
    public string vCBS { get; set; }
}
