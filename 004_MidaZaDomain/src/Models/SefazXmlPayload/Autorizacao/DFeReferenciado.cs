using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Reference to another document by its 44-digit access key.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("DFeReferenciado")]
public class DFeReferenciado
{
    // <summary>
    // Formato: N 44									
    // Descrição: Chave de acesso da NF-e emitida pela empresa onde o produtor é um fornecedor.
    // Obs: A NF-e referenciada, modelo 1, 1A e 55, deve ser o último evento na cadeia de NF-e; ou seja, deve haver autorização de uso da NF-e.	
    // Tipo de Dado: N 44										
    // Ocorrência: 1-1										
    // </summary>
    [XmlElement("chaveAcesso")]
    public string chaveAcesso { get; set; }

    // <summary>
    // Formato: N 3									
    // Descrição: Indicação do número do item da NF-e referenciada.
    // Obs: Informar quando da referenciação de um produtor com item único, se não será erro de schema.
    // Tipo de Dado: N 4										
    // Ocorrência: 0-1										
    // </summary>
    [XmlElement("nItem")]
    public string? nItem { get; set; }
}
