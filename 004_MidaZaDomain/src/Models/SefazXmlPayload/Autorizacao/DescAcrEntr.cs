using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("DescAcrEntr")]
public class DescAcrEntr
{
    //
    // Comentários de Infraestrutura para a TAG DescAcrEntr:
    // Valores monetários.
    //

    // Formato: N10 3v2 (13,2)
    // Descrição: Valor do Desconto sob o total dos Itens									
    // Tipo de Dado: N						
    // Tamanho: 1/15-2										
    // Ocorrência: 0-1
    [XmlElement("vDescSubtot")]
    public string? ValorDescSubtot { get; set; }

    // Formato: N10 3v2 (13,2)
    // Descrição: Valor do Acrésimo sob o total dos Itens									
    // Tipo de Dado: N						
    // Tamanho: 1/15-2										
    // Ocorrência: 0-1
    [XmlElement("vAcresSubtot")]
    public string? ValorAcresSubtot { get; set; }
}
