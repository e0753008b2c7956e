using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Billing summary. All amounts are strings, so decimal formatting such as "100.00" must be done
/// before serialising. A null amount is not written.
/// </summary>
[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("fat")]
public class Fat
{
    /// <summary>
    /// Número da Fatura
    /// </summary>
    [XmlElement("nFat")]
    public string nFat { get; set; }

    /// <summary>
    /// Valor Original da Fatura
    /// </summary>
    [XmlElement("vOrig")]
    public string vOrig { get; set; }

    /// <summary>
    /// Valor do Desconto
    /// </summary>
    [XmlElement("vDesc")]
    public string vDesc { get; set; }

    /// <summary>
    /// Valor Líquido da Fatura
    /// </summary>
    [XmlElement("vLiq")]
    public string vLiq { get; set; }
}
