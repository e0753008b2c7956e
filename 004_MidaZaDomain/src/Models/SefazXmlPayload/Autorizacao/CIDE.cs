using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// CIDE fuel tax group nested in comb. Virtual members allow overriding in derived types.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("CIDE")]
public class CIDE
{
    //
    // Comentários de Infraestrutura para a TAG CIDE:
    // CIDE Combustíveis											
    //
    //
    // Formato: N11(4v2)
    // Descrição: BC da CIDE									
    // Tipo de Dado: N 11-4										
    // Ocorrência: 0-1										
    [XmlElement("qBCProd")]
    public virtual string? qBCProd { get; set; }

    // Formato: N4(4v2)
    // Descrição: Valor da alíquota da CIDE (em reais)									
    // Tipo de Dado: N 4-2										
    // Ocorrência: 0-1										
    [XmlElement("vAliqProd")]
    public virtual string vAliqProd { get; set; }

    // Formato: N13(2v2)
    // Descrição: Valor da CIDE (em reais)									
    // Tipo de Dado: N 13-2										
    // Ocorrência: 0-1										
    [XmlElement("vCIDE")]
    public virtual string vCIDE { get; set; }
}
