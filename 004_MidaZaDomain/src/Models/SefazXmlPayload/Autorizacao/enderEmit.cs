using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Issuer address. cMun and cPais are ints, so they are always written and leading zeros are lost.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("enderEmit")]
public class enderEmit
{
    //
    // Comentários de Infraestrutura para a TAG enderEmit:
    // Endereço do Emitente.
    //

    // Descrição: 		Logradouro								
    // Tipo de Dado: 	A - Tamanho Mínimo 1 e Máximo 60 								
    // Ocorrência: 		1-1										
    // Formato: 		Este campo deve ser formatado como: STRING					
    [XmlElement("xLgr")]
    public string? xLgr { get; set; }

    // Formato: tamanho 2 a 60(2).							
    [XmlElement("nro")]
    public string? nro { get; set; }

    // Formato: tamanho 2 a 60(3).							
    [XmlElement("xCpl")] 
    public string? xCpl { get; set; }

    // Formato: tamanho 2 a 60							
    [XmlElement("xBairro")]
    public string? xBairro { get; set; }

    // Formato: tamanho 7							
    [XmlElement("cMun")]
    public int cMun { get; set; }

    // Formato: tamanho 2 a 60							
    [XmlElement("xMun")]
    public string? xMun { get; set; }

    // Formato: Sigla 2 letras						
    [XmlElement("UF")]
    public string? UF { get; set; }

    // Formato: CEP sem mascara 8 Digitos					
    [XmlElement("CEP")]
    public string? CEP { get; set; }

    // Formato: tamanho 4 						
    [XmlElement("cPais")]
    public int cPais { get; set; }

    // Size/Format: min/max 2-60 string						
    [XmlElement("xPais")]
    public string? xPais { get; set; }

    // Formato: numero com ou sem mascara, 						
    [XmlElement("fone")]
    public string? fone { get; set; }
}
