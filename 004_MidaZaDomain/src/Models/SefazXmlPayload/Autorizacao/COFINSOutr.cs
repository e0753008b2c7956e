using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Catch-all COFINS group. Fill either vBC with pCOFINS, or qBCProd with vAliqProd; the nullable
/// ones are left out when null.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("COFINSOutr")]
public class COFINSOutr
{
    //
    // Comentários de Infraestrutura para a TAG COFINSOutr:
    // Código de Situação Tributária do COFINSOutr
    //
    //
    // Formato: N2
    // Identificador : ICMS90 																		
    // Descrição: 
    [XmlElement("CST")] public string CST { get; set; }

    // <summary>
    // Formato: N10
    // Identificador : ICMS90 																		
    // Descrição: BC do ICMS 
    // </summary>
    [XmlElement("vBC")] public string? vBC { get; set; }

    // <summary>
    // Formato: N4
    // Identificador : ICMS90 																		
    // Descrição: Aliquota ICMS 
    // </summary>
    [XmlElement("pCOFINS")]
    public string? pCOFINS { get; set; }

    // <summary>
    // Formato: N11
    // Identificador : ICMS90 																		
    // Descrição: Aliquota ICMS 
    // </summary>
    [XmlElement("qBCProd")]
    public string? qBCProd { get; set; }

    // <summary>
    // Formato: N4 - formato numérico (p-2) 
    // Identificador : ICMS90 																		
    // Descrição: Aliquota ICMS 
    // </summary>
    [XmlElement("vAliqProd")]
    public string? vAliqProd { get; set; }

    // <summary>
    // Formato: N13 - formato numérico (v-2) 
    // Identificador : ICMS90 																		
    // Descrição: Valor do ICMS 
    // </summary>
    [XmlElement("vCOFINS")]
    public string vCOFINS { get; set; }
}
