using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Delivery place for the invoice, written as the "entrega" element. XmlSerializer writes the
/// properties in the order they are declared, so reordering them changes the element order in the
/// XML. A property left null is not written, which is how the optional tags are left out: leave IE
/// null for a recipient who is not an ICMS taxpayer, and set it to "ISENTO" for an exempt one. Fill
/// only one of Cnpj or Cpf. Every value is a string, including codes, CEP and country, so leading
/// zeros and formatting must be set by the caller. The XML carries exactly the text given.
/// </summary>
[Serializable()]
[ExcludeFromCodeCoverage]
[XmlType("entrega")]
public class Entrega
{
    /// <summary>
    /// Número do CNPJ do recebedor da mercadoria com 14 posições numéricas.
    /// </summary>
    [XmlElement("CNPJ")]
    public string Cnpj { get; set; }

    /// <summary>
    /// Número do CPF do recebedor da mercadoria
    /// </summary>
    [XmlElement("CPF")]
    public string Cpf { get; set; }

    /// <summary>
    /// Razão Social ou nome do recebedor da mercadoria.
    /// </summary>
    [XmlElement("xNome")]
    public string Nome { get; set; }

    /// <summary>
    /// Logradouro do endereço do recebedor.
    /// </summary>
    [XmlElement("xLgr")]
    public string Logradouro { get; set; }

    /// <summary>
    /// Número do endereço do recebedor.
    /// </summary>
    [XmlElement("nro")]
    public string Numero { get; set; }

    /// <summary>
    /// Complemento do endereço do recebedor.
    /// </summary>
    [XmlElement("xCpl")]
    public string Complemento { get; set; }

    /// <summary>
    /// Bairro do endereço do recebedor da mercadoria.
    /// </summary>
    [XmlElement("xBairro")]
    public string Bairro { get; set; }

    /// <summary>
    /// Código do município do endereço do recebedor.
    /// </summary>
    [XmlElement("cMun")]
    public string CodigoMunicipio { get; set; }

    /// <summary>
    /// Nome do município do endereço do recebedor.
    /// </summary>
    [XmlElement("xMun")]
    public string Municipio { get; set; }

    /// <summary>
    /// Sigla da UF do endereço do recebedor.
    /// </summary>
    [XmlElement("UF")]
    public string Uf { get; set; }

    /// <summary>
    /// Código do CEP do endereço do recebedor.
    /// </summary>
    [XmlElement("CEP")]
    public string Cep { get; set; }
    
    /// <summary>
    /// Preencher com o Código do País, utilizar a Tabela de Países do BACEN. Obs: Em caso de operação com o exterior, informar o código
    /// do Brasil (1058).
    /// </summary>
    [XmlElement("cPais")]
    public string CodigoPais { get; set; }

    /// <summary>
    /// Nome do País do endereço do recebedor. Em caso de operação com o exterior, preencher com NOME DO PAÍS (v4.0)
    /// </summary>
    [XmlElement("xPais")]
    public string Pais { get; set; }

    /// <summary>
    /// Telefone do endereço do recebedor
    /// </summary>
    [XmlElement("fone")]
    public string Fone { get; set; }

    /// <summary>
    /// Email do endereço do recebedor
    /// </summary>
    [XmlElement("email")]
    public string Email { get; set; }

    /// <summary>
    /// Inscrição Estadual do Tomador. Caso o recebedor não seja Contribuinte do ICMS não informar o conteúdo da tag. Informar
    /// 'ISENTO' caso o recebedor seja contribuinte do ICMS e esteja isento da inscrição estadual.
    /// </summary>
    [XmlElement("IE")]
    public string IE { get; set; }
}
