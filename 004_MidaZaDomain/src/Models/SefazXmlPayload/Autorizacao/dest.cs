using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("dest")]
public class dest
{
    //
    // Comentários de Infraestrutura para a TAG dest:
    // Destinatário.
    //
    // Formato: CNPJ (apenas números)					
    [XmlElement("CNPJ")]
    public string? CNPJ { get; set; }

    // Formato: CPF (apenas números)					
    [XmlElement("CPF")]
    public string? CPF { get; set; }

    // Formato: tamanho varia de 5 a 20 					
    [XmlElement("idEstrangeiro")]
    public string? idEstrangeiro { get; set; }

    // Formato: tamanho varia de 2 a 60					
    [XmlElement("xNome")]
    public string xNome { get; set; }

    /// <summary>
    /// Nested recipient address; omitted when null.
    /// </summary>
    [XmlElement("enderDest")]
    public enderDest? enderDest { get; set; }

    // Formato: tamanho varia de 1 a 1 					
    [XmlElement("indIEDest")]
    public string indIEDest { get; set; }

    // Formato: apenas número, sua informaçõ agora é OBRIGATÓRIA
    // devido a alteração do P.L_008a
    [XmlElement("IE")]
    public string? IE { get; set; }

    // Formato: apenas número				
    [XmlElement("ISUF")]
    public string? ISUF { get; set; }

    // Atributo IM - Inscrição Municipal						
    [XmlElement("IM")]
    public string? IM { get; set; }

    // Atributo email - Informação Complementar						
    [XmlElement("email")]
    public string email { get; set; }
}
