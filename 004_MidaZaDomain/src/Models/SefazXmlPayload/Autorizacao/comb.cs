using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Fuel detail for an item. The constructor starts origComb as an empty list so that Add calls need
/// no null check.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("comb")]
public class Comb
{
    /// <summary>
    /// With an empty list the serializer writes no origComb elements at all.
    /// </summary>
    public Comb()
    {
        origComb = new List<origComb>();
    }

    // <summary>
    // Formato: N9										
    // Descrição: Código de produto da ANP. Utilizar tabela da ANP:
    // 		
    // http://www.anp.gov.br/?id=634
    // Tipo de Dado: N 9 										
    // Observação: 
    // 		
    // Campo com preenchimento obrigatório a partir de 01/01/2014	
    // 		
    // 		
    // 		
    // 		
    // 	
    // Ocorrência: 1-1										
    // </summary>
    [XmlElement("cProdANP")]
    public virtual string cProdANP { get; set; }

    // <summary>
    // Formato: N7(3v4)
    //  									
    // Descrição: Percentual do GLP derivado do petróleo no produto GLP (cProdANP=210203001)
    // Obs: usar esta tag para ($cProdANP==210203001) no formulário de Emissão de Notas.									
    // Tipo de Dado: N 3-4										
    // Ocorrência: 1-1										
    // </summary>
    [XmlElement("pMixGN")]
    public virtual string? pMixGN { get; set; }

    // <summary>
    // Formato: alfanumerico até 95 caracteres :
    // 		
    // http://www.anp.gov.br/?id=634
    // Tipo de Dado: N 9 										
    // Descrição: Descrição do Produto conforme ANP									
    // 		
    // Ocorrência: 1-1										
    // </summary>
    [XmlElement("descANP")]
    public virtual string? descANP { get; set; }

    // <summary>
    // Formato: N7(3v4)
    //  									
    // Descrição: Percentual do GLP derivado do petróleo no produto GLP (cProdANP=210203001)									
    // Tipo de Dado: N 3-4										
    // Ocorrência: 1-1										
    // </summary>
    [XmlElement("pGLP")]
    public virtual string pGLP { get; set; }

    // <summary>
    // Formato: N7(3v4)
    //  									
    // Descrição: Percentual de gás natural para o produto GLP (cProdANP=210203001)											
    // Tipo de Dado: N 3-4										
    // Ocorrência: 1-1										
    // </summary>
    [XmlElement("pGNn")]
    public virtual string? pGNn { get; set; }

    // <summary>
    // Formato: N7(3v4)
    //  									
    // Descrição: Percentual de gás natural importado para o produto GLP (cProdAN=21023001)									
    // Tipo de Dado: N 3-4										
    // Ocorrência: 1-1										
    // </summary>
    [XmlElement("pGNi")]
    public virtual string? pGNi { get; set; }

    // <summary>
    // Formato: N7(2v4)
    // 									
    // Descrição: valor de partida /valor de derivação									
    // Tipo de Dado: N 2-4										
    // Ocorrência:  										
    // </summary>
    [XmlElement("vPart")]
    public virtual string? vPart { get; set; }

    // <summary>
    //  									
    // Descrição: CODIF									
    // Ocorrência: 0-1										
    // </summary>
    [XmlElement("CODIF")]
    public virtual string? CODIF { get; set; }

    // <summary>
    // Formato: N8(3v4)
    // 									
    // Descrição: Quantidade de combustível faturada a temperatura ambiente									
    // Tipo de Dado: N 3-4		revisado em 207_321b								
    // Ocorrência: 0-1										
    // </summary>
    [XmlElement("qTemp")]
    public virtual string? qTemp { get; set; }

    // <summary>
    // Formato: 2
    // 									
    // Descrição: Sigla da UF de consumo ("EX" para export)									
    // Tipo de Dado: C 2										
    // Ocorrência: 1-1										
    // </summary>
    [XmlElement("UFCons")]
    public virtual string UFCons { get; set; }

    // <summary>
    // 									
    // Descrição: CIDE									
    // Ocorrência: 0-1										
    // </summary>
    [XmlElement("CIDE")]
    public virtual CIDE? CIDE { get; set; }

    // <summary>
    // Formato: n8									
    // Descrição: Encerrante									
    // Tipo de Dado: n 8										
    // Ocorrencia: 0-1										
    // </summary>
    [XmlElement("encerrante")]
    public virtual Encerrante? encerrante { get; set; }

    // <summary>
    // Formato: N7(3v4) De 0 a 100 									
    // Descrição: Percentual de Biodiesel									
    // Tipo de Dado: N 3-4										
    // Observação: Campo obrigatório para Regime-Especial 21.									
    // Ocorrencia: 0-1										
    // </summary>
    [XmlElement("pBio")]
    public virtual string? pBio { get; set; }

    // <summary>
    // 										
    // Formato: N 3										
    // Descrição: Informar o código Informar o código Origem do Combustível (cProdANP):
    // 1 – Nacional
    // 2 – Importado																						
    // 									
    // Tipo de Dado: N 1										
    // Observação: 
    // Campo com preenchimento obrigatório a partir de 01/01/2014
    // 									
    // Ocorrência: 0-900		
    // </summary>
    [XmlElement("origComb")]
    public virtual List<origComb> origComb { get; set; }
}
