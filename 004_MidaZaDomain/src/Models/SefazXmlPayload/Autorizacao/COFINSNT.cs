using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// COFINS group holding only the situation code; no amounts are carried.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("COFINSNT")]
public class COFINSNT
{
    //
    // Comentários de Infraestrutura para a TAG COFINSOutr:
    // Código de Situação Tributária do COFINSOutr
    //
    //
    // Formato: N2
    // Identificador : ICMS90 																		
    // Descrição: 
    [XmlElement("CST")]
    public string CST { get; set; }
}
