using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// One addition of an import declaration; DI holds these in its adi list.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("adi")]
public class adi
{
    //
    // Comentários de Infraestrutura para a TAG adi:
    // Adições de DI em NF-e.
    //
    // Formato: inteiro de 3 posições
    [XmlElement("nAdicao")]
    public string nAdicao { get; set; }

    // Formato: inteiro de 5 posições					
    [XmlElement("nSeqAdic")]
    public string nSeqAdic { get; set; }

    // Formato: inteiro					
    [XmlElement("cFabricante")]
    public string cFabricante { get; set; }

    // Formato: decimal 15v2					
    [XmlElement("vDescDI")]
    public string vDescDI { get; set; }

    // Atributos de agrupamento das declarações de Drawback (Guia n°)
    //Formato: inteiro de 11 posições
    [XmlElement("nDraw")]
    public string? nDraw { get; set; }
}
