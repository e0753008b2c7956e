using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Quantity-based COFINS: the tax is the quantity in qBCProd times the unit rate in vAliqProd.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("COFINSQtde")]
public class COFINSQtde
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

    // Formato: N10 - formato numérico (p-3) 
    // Identificador : ICMS90 																		
    // Descrição: BC do ICMS 
    [XmlElement("qBCProd")]
    public string qBCProd { get; set; }

    // Formato: N10 - formato numérico (p-3) 
    // Identificador : ICMS90 																		
    // Descrição: BC do ICMS 
    [XmlElement("vAliqProd")]
    public string vAliqProd { get; set; }

    // Formato: N13 - formato numérico (v-2) 
    // Identificador : ICMS90 																		
    // Descrição: Valor do ICMS 
    [XmlElement("vCOFINS")]
    public string vCOFINS { get; set; }
}
