using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// COFINS group. Exactly one of the five subgroups should be set; any non-null one is serialized,
/// so setting two yields invalid XML.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("COFINS")]
public class COFINS
{
    //
    // Comentários de Infraestrutura para a TAG COFINS:
    // Grupo de Tributcaco do COFINS do ICMS
    //
    //
    // Descrição: id 
    // Ocorrência: 1(min/máx)
    [XmlElement("COFINSAliq")]
    public COFINSAliq COFINSAliq { get; set; }

    // Descrição: id 
    // Ocorrência: 1(min/máx)
    [XmlElement("COFINSQtde")]
    public COFINSQtde COFINSQtde { get; set; }

    // Descrição: id 
    // Ocorrência: 1(min/máx)
    [XmlElement("COFINSNT")]
    public COFINSNT COFINSNT { get; set; }

    // Descrição: id 
    // Ocorrência: 1(min/máx)
    [XmlElement("COFINSSN")]
    public COFINSSN COFINSSN { get; set; }

    // Descrição: id 
    // Ocorrência: 1(min/máx)
    [XmlElement("COFINSOutr")]
    public COFINSOutr COFINSOutr { get; set; }
}
