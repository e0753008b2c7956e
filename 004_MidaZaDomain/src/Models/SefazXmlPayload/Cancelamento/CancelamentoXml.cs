/*
 * Defines an event payload for XmlSerializer: InfEvento is the infEvento root, and its detEvento
 * child is a DetEvento. All properties are nullable strings, so unset elements are left out when
 * serialized. Id is the exception, because its getter never returns null.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Cancelamento;

[ExcludeFromCodeCoverage]
public class DetEvento
{
    [XmlElement(ElementName = "descEvento")]
    public string? DescEvento { get; set; }

    [XmlElement(ElementName = "cOrgaoAutor")]
    public string? COrgaoAutor { get; set; }

    [XmlElement(ElementName = "tpAutor")] public string? TpAutor { get; set; }

    [XmlElement(ElementName = "verAplic")] public string? VerAplic { get; set; }

    [XmlElement(ElementName = "nProt")] public string? NProt { get; set; }

    [XmlElement(ElementName = "xJust")] public string? XJust { get; set; }

    [XmlElement(ElementName = "chNFeRef")] public string? ChNFeRef { get; set; }

    /// <summary>
    /// Written as a versao attribute on detEvento rather than as a child element.
    /// </summary>
    [XmlAttribute(AttributeName = "versao")]
    public string? Versao { get; set; }
}

[ExcludeFromCodeCoverage]
[XmlRoot(ElementName = "infEvento")]
public class InfEvento
{
    /// <summary>
    /// Holds the Id exactly as it was set, without the prefix.
    /// </summary>
    private string? _id;

    [XmlAttribute(AttributeName = "Id")]
    public string? Id
    {
        // Always prefixes ID: a set of 123 reads back as ID123, null reads back as ID, and a set
        // of ID123 reads back as IDID123.
        get => "ID" + _id;
        set => _id = value;
    }

    [XmlElement(ElementName = "cOrgao")] public string? COrgao { get; set; }

    [XmlElement(ElementName = "tpAmb")] public string? TpAmb { get; set; }

    [XmlElement(ElementName = "CNPJ")] public string? CNPJ { get; set; }

    [XmlElement(ElementName = "chNFe")] public string? ChNFe { get; set; }

    [XmlElement(ElementName = "dhEvento")] public string? DhEvento { get; set; }

    [XmlElement(ElementName = "tpEvento")] public string? TpEvento { get; set; }

    [XmlElement(ElementName = "nSeqEvento")]
    public string? nSeqEvento { get; set; }

    [XmlElement(ElementName = "verEvento")]
    public string? VerEvento { get; set; }

    [XmlElement(ElementName = "detEvento")]
    public DetEvento? DetEvento { get; set; }
}
