/*
 * Defines the infInut root for XmlSerializer, with the Id attribute built by prefixing ID to the
 * stored key. Its constructor presets mod and xServ, which callers may still overwrite.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Inutilizacao;

[ExcludeFromCodeCoverage]
[XmlRoot(ElementName = "infInut")]
public class InfInut
{
    private string? _chave;

    [XmlAttribute(AttributeName = "Id")]
    public string Chave
    {
        // A set of 123 reads as ID123, and an unset key reads as just ID.
        get => "ID" + _chave;
        set => _chave = value;
    }

    [XmlElement(ElementName = "tpAmb")] public string? TpAmb { get; set; }

    [XmlElement(ElementName = "xServ")] public string XServ { get; set; }

    [XmlElement(ElementName = "cUF")] public string? CUf { get; set; }

    [XmlElement(ElementName = "ano")] public string? Ano { get; set; }

    [XmlElement(ElementName = "CNPJ")] public string? Cnpj { get; set; }

    [XmlElement(ElementName = "mod")] public string Mod { get; set; }

    [XmlElement(ElementName = "serie")] public string Serie { get; set; }

    [XmlElement(ElementName = "nNFIni")] public string NNfIni { get; set; }

    [XmlElement(ElementName = "nNFFin")] public string NNfFin { get; set; }

    [XmlElement(ElementName = "xJust")] public string XJust { get; set; }

    /// <summary>
    /// Deserialization keeps these defaults unless the XML carries mod or xServ.
    /// </summary>
    public InfInut()
    {
        Mod = "65";
        XServ = "INUTILIZAR";
    }
}
