using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Pump meter readings for a fuel sale; vEncFin is expected to be at least vEncIni, but no check is
/// made here.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("encerrante")]
public class Encerrante
{
    // <summary>
    // Formato: TAMANHO 3									
    // Descrição: Numeraçao do Bico utilizado no abastecimento
    // Obs: Numerar sequêncialmente por cada máquina de bomba, ou por cada bomba
    // Tipo de Dado: n 3										
    // Ocorrência: 1-1										
    // </summary>
    [XmlElement("nBico")]
    public virtual string nBico { get; set; }

    // <summary>
    // Formato: TAMANHO 3									
    // Descrição: Número da Bomba ao qual o bico está interligado
    // Obs: Caso o equipamento possuir 2 bicos por bomba ("de 2 em 2 bicos"), as numerações poderão ser diferenciadas : Bomba 1 => Bicos 1 e 2 Bomba 2 => Bicos 3 e 4 e assim por diante.
    // Tipo de Dado: n 3										
    // Ocorrência: 1-1										
    // </summary>
    [XmlElement("nBomba")]
    public virtual string? nBomba { get; set; }

    // <summary>
    // Formato: TAMANHO 3									
    // Descrição: Número do Tanque ao qual o bico atua
    // Tipo de Dado: n 3										
    // Ocorrência: 1-1										
    // </summary>
    [XmlElement("nTanque")]
    public virtual string? nTanque { get; set; }

    // <summary>
    // Formato: N15 3v2
    // Descrição: Valor do Encerrante no Início do Abastecimento
    // Tipo de Dado: N 15										
    // Ocorrência: 1-1										
    // </summary>
    [XmlElement("vEncIni")]
    public virtual string vEncIni { get; set; }

    // <summary>
    // Format: N15 3v2									
    // Descrição: Valor do Encerrante no Final do Abastecimento
    // Tipo de Dado: N 15										
    // Ocorrência: 1-1										
    // </summary>
    [XmlElement("vEncFin")]
    public virtual string? vEncFin { get; set; }
}
