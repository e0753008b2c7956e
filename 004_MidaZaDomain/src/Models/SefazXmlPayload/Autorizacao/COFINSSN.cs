using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// COFINS group for the simplified regime, holding only the situation code.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("COFINSSN")]
public class COFINSSN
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
