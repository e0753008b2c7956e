using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Weapon details for an item; all values are text, so length limits are not checked here.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("arma")]
public class arma
{
    // Formato: UMA POSIÇÃO NUMÉRICA. Usar Tabela de Tipos de Arma de Fogo						
    [XmlElement("tpArma")]
    public string? tpArma { get; set; }

    // Formato: ALFANUMÉRICO DE ATÉ 15 POSIÇÕES						
    [XmlElement("nSerie")]
    public string? nSerie { get; set; }

    // Formato: ALFANUMÉRICO DE ATÉ 15 POSIÇÕES						
    [XmlElement("nCano")]
    public string? nCano { get; set; }

    // Formato: ALFANUMÉRICO DE ATÉ 256 POSIÇÕES						
    [XmlElement("descr")]
    public string descr { get; set; }
}
