using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Card data for one payment entry in detPag. The nullable members are left out of the XML when
/// null.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("card")]
public class Card
{
    // Formato: "1. Pagamento integrado com o sistema de automação da empresa 
    //      2. Pagamento não integrado com o sistema de automação da empresa"						
    [XmlElement("tpIntegra")]
    public string? tpIntegra { get; set; }

    // Formato: Informar o CNPJ da Credenciadora de cartão de débito/crédito						
    [XmlElement("CNPJ")]
    public string? CNPJ { get; set; }

    // Formato: "Atributo sempre deve ser informado, 
    //Informar a Bandeira da operadora de cartão de crédito e/ou débito
    //	01=Visa
    //	02=Mastercard
    //	03=American Express
    //	04=Sorocred
    //	05=Diners Club
    //	06=Elo
    //	07=Hipercard
    //	08=Aura
    //	09=Cabal
    //	99=Outros"						
    [XmlElement("tBand")]
    public string tBand { get; set; }

    // Formato: Informar o número de autorização da operação cartão de crédito e/ou débito						
    [XmlElement("cAut")]
    public string? cAut { get; set; }

    // Formato: Informar o CNPJ do beneficiário do pagamento						
    [XmlElement("CNPJReceb")]
    public string? CNPJReceb { get; set; }

    // Formato: Informar o ID do terminal de pagamento						
    [XmlElement("idTermPag")]
    public string? idTermPag { get; set; }

    // No caso de pagamento em espécie, informar o valor do troco						
    [XmlElement("vTroco")]
    public string? vTroco { get; set; }
}
