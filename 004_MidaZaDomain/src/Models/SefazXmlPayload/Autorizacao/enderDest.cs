using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Recipient address; all fields are optional strings, so a missing element simply means null.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("enderDest")]
public class enderDest
{
    //
    // Comentários de Infraestrutura para a TAG enderDest:
    // Endereço do Destinatário.
    //

    // Formato: tamanho 2 a 60				// *		
    [XmlElement("xLgr")]
    public string? xLgr { get; set; }

    // Formato: tamanho 2 a 60				// * 				
    [XmlElement("nro")]
    public string? nro { get; set; }

    // Formato: tamanho 2 a 60				// * 				
    [XmlElement("xCpl")]
    public string? xCpl { get; set; }

    // Formato: tamanho 2 a 60				// * 				
    [XmlElement("xBairro")]
    public string? xBairro { get; set; }

    // Formato: tamanho 7 					// *					
    [XmlElement("cMun")]
    public string? cMun { get; set; }

    // Formato: tamanho 2 a 60				// * 					
    [XmlElement("xMun")]
    public string? xMun { get; set; }

    // Formato: Sigla 2 letras					
    [XmlElement("UF")]
    public string? UF { get; set; }

    // Formato: CEP sem mascara 8 Digitos				// *
    [XmlElement("CEP")]
    public string? CEP { get; set; }

    // Formato: tamanho varia de 4 a 4 					
    [XmlElement("cPais")]
    public string? cPais { get; set; }

    // Formato: tamanho varia de 2 a 60 						
    [XmlElement("xPais")]
    public string? xPais { get; set; }

    // Formato: numero com ou sem mascara, 					
    // mas nao aceita letrar alem de (). Entre  6 e 14 digitos 
    [XmlElement("fone")]
    public string? fone { get; set; }
}
