using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Shares the emit XML type name with the emit class; avoid mixing both types in one serializer.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("emit")]
public class EmitCfe
{
    //
    // Comentários de Infraestrutura para a TAG Emit:
    // NFC-e - Identificação do emissor do CF-e NFC-e.
    //
    //
    // Descrição: CNPJ (apenas números)					
    // Tipo de Dado: C - tamanho 14							
    // Ocorrência: 0-1										
    // Formato: apenas número.
    [XmlElement("CNPJ")]
    public string? Cnpj { get; set; }


    // Descrição: CPF (apenas números)					
    // Tipo de Dado: C - tamanho 11							
    // Ocorrência: 0-1									
    // Formato: apenas número.
    [XmlElement("CPF")]
    public string? Cpf { get; set; }

    // Descrição.: Inscrição Estadual do Emitente					
    // Tipo de Dado: C - tamanho de 2 a 14					
    // Ocorrência: 0-1										
    // Formato: apenas número.
    [XmlElement("IE")]
    public string? IE { get; set; }

    // Descrição.: Inscrição Municipal							
    // Tipo de Dado: C - tamanho de 2 a 15					
    // Ocorrência: 0-1										
    // Formato: apenas número.
    [XmlElement("IM")]
    public string? IM { get; set; }

    // Descrição.: Código do Regime Tributário no Issqn		
    // do CF-e NFCe (Nota Técnica Outubro 2016)	
    // Ocorrência: CF-e: 0-1 / NFCe: 1-1					
    // Formato: 1 - Tamanho.
    [XmlElement("cRegTribISSQN")]
    public string? CodigoRegimeTributarioIssqn { get; set; }

    // Descrição.: Indicador de Rateio do Issqn no sat		
    // (Nota Técnica OUtubro 2016) 					
    // Ocorrência: CF-e: 0-1 / NFCe: 1-1					
    // Formato: 1 ou 2 Tamanho	.
    [XmlElement("indRatISSQN")]
    public string? IndicadorRateioIssqn { get; set; }
}
