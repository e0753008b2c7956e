using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Issuer. CRT is a byte, so it is always serialized and defaults to 0 when unset.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("emit")]
public class emit
{
    //
    // Comentários de Infraestrutura para a TAG emit:
    // Emitente.
    //
    //
    // Descrição: CNPJ (apenas número)	
    // Tipo de Dado: N - tamanho 14										
    // Ocorrência: 0-1										
    // Formato: apenas número					
    [XmlElement("CNPJ")]
    public string? CNPJ { get; set; }

    //
    // Formato: apenas número			
    [XmlElement("CPF")]
    public string? CPF { get; set; }

    // Formato: tamanho varia de 2 a 60		
    [XmlElement("xNome")]
    public string? xNome { get; set; }

    // Size/Format: min/max 2-60 						
    // Format: string				
    [XmlElement("xFant")]
    public string? xFant { get; set; }

    // text/xml Size/Format: Preenchimento obrigatório, por isso não pode ser despresado					
    [XmlElement("enderEmit")]
    public enderEmit enderEmit { get; set; }

    // Size/Format: min/max 2-14 						
    // Format: string 			// (só números)		
    [XmlElement("IE")]
    public string? IE { get; set; }

    // Size/Format: min/max 2-14 						
    // Format: string 			// (só números)		
    [XmlElement("IEST")]
    public string? IEST { get; set; }

    // Size/Format: min/max 2-15 						
    // Format: string 			// (só números)		
    [XmlElement("IM")]
    public string? IM { get; set; }

    // Size/Format: 0-9 		// (só números)		
    [XmlElement("CNAE")] 
    public string? CNAE { get; set; }

    // Format: CRT				
    [XmlElement("CRT")]
    public byte CRT { get; set; }
}
