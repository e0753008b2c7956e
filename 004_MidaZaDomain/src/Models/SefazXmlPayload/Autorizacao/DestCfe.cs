using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Shares the dest XML type name with the dest class; do not register both types in one serializer.
/// </summary>
[ExcludeFromCodeCoverage]
[XmlType("dest")]
public class DestCfe
{
    //
    // Comentários de Infraestrutura para a TAG Dest:
    // NFC-e - Identificação do Destinatário.
    //
    // Formato: apenas número.
    // Descrição.: CNPJ do Destinatário.					
    [XmlElement("CNPJ")]
    public string? Cnpj { get; set; }

    // Formato: apenas número.
    // Descrição.: CPF do Destinatário.					
    [XmlElement("CPF")]
    public string? Cpf { get; set; }

    // Formato: tamanho de 2 a 60.
    // Descrição.: Nome do Destinatário.				
    [XmlElement("xNome")]
    public string? Nome { get; set; }
}
