using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("defensivo")]
public class Defensivo
{
    // Formato: ALFANUMÉRICO DE ATÉ 20 									
    // Descrição: Número do Receituário Agronômico							
    [XmlElement("nReceituario")]
    public string? Receituario { get; set; }

    // Formato: N11								
    // Descrição: CPF do responsável técnico da venda							
    [XmlElement("CPFRespTec")]
    public string? CpfResponsavelTecnico { get; set; }
}
