using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// One payment entry. tPag and vPag are required; amounts are strings, so decimal formatting is up
/// to the caller.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("detPag")]
public class DetPag
{
    //
    // Comentários de Infraestrutura para a TAG detPag:
    // Grupo de Pagamento.
    //
    //
    // Formato: N1							
    // Descrição: Indicador de Forma de Pagamento			
    // Tipo de Dado: n - tamanho 1				
    // Ocorrência: 0-1						
    [XmlElement("indPag")]
    public string? indPag { get; set; }

    // Formato: N2							
    // Descrição: Indique a forma de Pagamento:
    // 01=Dinheiro
    // 02=Cheque
    // 03=Cartão de Crédito
    // 04=Cartão de Débito
    // 05=Crédito Loja
    // 10=Vale Alimentação
    // 11=Vale Refeição
    // 12=Vale Presente
    // 13=Vale Combustível
    // 99=Outros			
    // Tipo de Dado: n - tamanho 2			
    // Ocorrência: 1						
    [XmlElement("tPag")]
    public string tPag { get; set; }

    // Formato: CString 60 					
    [XmlElement("xPag")]
    public string? xPag { get; set; }

    // Formato: N15 (13v2)					
    // Descrição: Valor do Pagamento		
    // Tipo de Dado: F						
    // Ocorrência: 1						
    [XmlElement("vPag")]
    public string vPag { get; set; }

    // Formato: N10 (AAAA-MM-DD).							
    // Descrição: Data de Pagamento (v1.1)																	
    // Ocorrência: 0-1														
    [XmlElement("dPag")]
    public string? dPag { get; set; }

    // Formato: N14										
    // Descrição: CNPJ da instituição de pagamento 
    // (v1.1)																	
    // Ocorrência: 0-1														
    // Observação: 
    // Campo de Preenchimento Opcional										
    [XmlElement("CNPJPag")]
    public string? CNPJPag { get; set; }

    // Formato: A2										
    // Descrição: UF da instituição de pagamento (v1.1)										
    // Tipo de Dado: A									
    // Ocorrência: 0-1										
    // Observação: 
    // Campo de Preenchimento Opcional
    [XmlElement("UFPag")]
    public string? UFPag { get; set; }

    /// <summary>
    /// Each Card becomes a repeated card element directly inside detPag.
    /// </summary>
    [XmlElement("card")]
    public List<Card>? card { get; set; }
}
