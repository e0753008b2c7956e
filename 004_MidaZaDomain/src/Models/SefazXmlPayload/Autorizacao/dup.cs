using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// One installment; every field is nullable and left out when null.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("dup")]
public class Dup
{
    //
    // Comentários de Infraestrutura para a TAG dup:
    // Dados das Duplicatas											
    //
    //
    // qualquer caracter imprimivel, exceto &, <, >, œ, ˜, ", '.
    // Descrição: Número da Duplicata 									
    // Ocorrência: 0-1										
    // Formato tamanho min/max 			
    [XmlElement("nDup")]
    public string? nDup { get; set; }

    // Descrição: Data de vencimento 									
    // Ocorrência: 1-1										
    // Observação: Formato: AAAA-MM-DD 					
    [XmlElement("dVenc")]
    public string? dVenc { get; set; }

    // Descrição: Valor da duplicata 									
    // Ocorrência: 1-1
    [XmlElement("vDup")]
    public string? vDup { get; set; }
}
