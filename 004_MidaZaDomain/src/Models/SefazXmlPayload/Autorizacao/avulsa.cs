using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Group for an invoice issued by a tax authority office. Dates and amounts are plain strings, so
/// the caller formats them.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("avulsa")]
public class avulsa
{
    // Formato: CNPJ - 14 POSIÇÕES						
    [XmlElement("CNPJ")]
    public string CNPJ { get; set; }

    // Formato: ALFANUMÉRICO DE ATÉ 60 CARACTERES						
    [XmlElement("xOrgao")]
    public string xOrgao { get; set; }

    // Formato: ALFANUMÉRICO DE ATÉ 60 CARACTERES						
    [XmlElement("matr")]
    public string matr { get; set; }

    // Formato: ALFANUMÉRICO DE ATÉ 60 CARACTERES						
    [XmlElement("xAgente")]
    public string xAgente { get; set; }

    // Formato: ALFANUMÉRICO 12 POSIÇÕES						
    [XmlElement("fone")]
    public string fone { get; set; }

    // Formato: 2 POSIÇÕES						
    [XmlElement("UF")]
    public string UF { get; set; }

    // Formato: ALFANUMÉRICO ATÉ 20 POSIÇÕES. Preencher com o número do Documento de Arrecadação Estadual – DAE 						
    [XmlElement("nDAR")]
    public string? nDAR { get; set; }

    // Formato: DATA - AAAA-MM-DD						
    [XmlElement("dEmi")]
    public string? dEmi { get; set; }

    // Formato: N13(2v2). Valor Total constante no DAE						
    [XmlElement("vDAR")]
    public string? vDAR { get; set; }

    // Formato: ALFANUMÉRICO DE ATÉ 60 POSIÇÕES: Nome do Órgão, Autarquia, Fundação ou Empresa de Utilidade Pública emitente do Documento de Arrecadação Estadual						
    [XmlElement("repEmi")]
    public string? repEmi { get; set; }

    // Formato: DATA - AAAA-MM-DD						
    [XmlElement("dPag")]
    public string? dPag { get; set; }
}
