/*
 * Maps the autXML element to a class with optional CNPJ and CPF string elements for XmlSerializer.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Both properties are nullable, so either may be left unset.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("autXML")]
public class AutXML
{
    // Formato: CNPJ - 14 POSIÇÕES						
    [XmlElement("CNPJ")]
    public string? CNPJ { get; set; }

    // Formato: CPF - 11 POSIÇÕES						
    [XmlElement("CPF")]
    public string? CPF { get; set; }
}
