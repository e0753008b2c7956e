using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Transit guide data. Type, UF, series and number are written in that order. A property left null
/// is not written.
/// </summary>
[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("guiaTransito")]
public class GuiaTransito
{
    /// <summary>
    /// Tipo da guia
    /// </summary>
    [XmlElement("tpGuia")]
    public string TipoGuia { get; set; }

    /// <summary>
    /// Sigla da UF da guia
    /// </summary>
    [XmlElement("UFGuia")]
    public string UfGuia { get; set; }

    /// <summary>
    /// Serie da guia
    /// </summary>
    [XmlElement("serieGuia")]
    public string SerieGuia { get; set; }

    /// <summary>
    /// Número da guia
    /// </summary>
    [XmlElement("nGuia")]
    public string NumeroGuia { get; set; }
}
