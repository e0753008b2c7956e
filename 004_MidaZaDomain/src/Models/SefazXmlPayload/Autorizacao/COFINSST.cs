using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// COFINS substitution group. Non-nullable strings are still left out by the serializer when null,
/// so the caller must fill every required field.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("COFINSST")]
public class COFINSST
{
    // Formato: N12 2v(13,2)
    // Descrição: Valor da BC do COFINS ST									
    // Tipo de Dado: N 13-2										
    // Ocorrência: 0-1										
    [XmlElement("vBC")]
    public string vBC { get; set; }

    // Formato: N4 (p-4)											
    // Descrição: Alíquota COFINS ST										
    // Tipo de Dado: N 3-4										
    // Ocorrência: 0-1										
    [XmlElement("pCOFINS")]
    public string pCOFINS { get; set; }

    // Formato: N11(4v4)
    // Descrição: 										
    // Tipo de Dado: N 8-4										
    // Ocorrência: 0-1										
    [XmlElement("qBCProd")]
    public string qBCProd { get; set; }

    // Formato: N4(4v4)
    // Descrição: Valor da alíquota da COFINS (em reais)									
    // Tipo de Dado: N 8-4										
    // Ocorrência: 0-1										
    [XmlElement("vAliqProd")]
    public string vAliqProd { get; set; }

    // Formato: N15 (2-v15)											
    // Descrição: Valor da COFINS ST										
    // Tipo de Dado: N 13-2	revisado em 207_321b									
    // Ocorrência: 1-1										
    [XmlElement("vCOFINS")]
    public string vCOFINS { get; set; }

    // Formato: 3											
    // Descrição: Indica se valor do COFINS ST compõe o valor total da NF-e (v2.0)										
    // Tipo de Dado: N 1										
    // Ocorrência: 1-1										
    [XmlElement("indSomaCOFINSST")]
    public string indSomaCOFINSST { get; set; }
}
