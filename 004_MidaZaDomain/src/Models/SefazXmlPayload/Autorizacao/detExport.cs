using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Export group; exportInd nested below is optional.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("detExport")]
public class detExport
{
    //
    // Comentários de Infraestrutura para a TAG detExport:
    // Grupo EXPORTAÇÃO.
    //
    //
    // Number Format: 											
    // Descrição: Identificação do ato concessório de Drawback.									
    // Tipo de Dado: C -										
    // Ocorrência: 0-1										
    // Formato:tamanho min/max 20             					
    [XmlElement("nDraw")]
    public string? nDraw { get; set; }

    /// <summary>
    /// Omitted from the XML when null.
    /// </summary>
    [XmlElement("exportInd")]
    public exportInd? exportInd { get; set; }
}
