using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Serialized under the COFINSAliq element name of the parent. The XmlType name PisAliq only
/// applies when this type is the root or a type name is needed.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("PisAliq")]
public class COFINSAliq
{
    //
    // Comentários de Infraestrutura para a TAG PisAliq:
    // Código de Situação Tributária do COFINSOutr
    //
    //
    // Formato: N2
    // Identificador : ICMS90 																		
    // Descrição: 
    [XmlElement("CST")]
    public string CST { get; set; }

    // Formato: N10 - formato numérico (v-3) 
    // Identificador : ICMS90 																		
    // Descrição: BC do ICMS 
    [XmlElement("vBC")]
    public string vBC { get; set; }

    // Formato: N4 - formato numérico (p-2) 
    // Identificador : ICMS90 																		
    // Descrição: Aliquota ICMS 
    [XmlElement("pCOFINS")]
    public string pCOFINS { get; set; }

    // Formato: N13 - formato numérico (v-2) 
    // Identificador : ICMS90 																		
    // Descrição: Valor do ICMS 
    [XmlElement("vCOFINS")]
    public string vCOFINS { get; set; }
}
