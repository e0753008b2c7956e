using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Import declaration. Which buyer fields are required depends on tpIntermedio; the checks are not
/// made here.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("DI")]
public class DI
{
    //
    // Comentários de Infraestrutura para a TAG DI:												
    // 
    // Declaração de Importação
    //

    // DOCUMENTO DE IMPORTAÇÃO (DI, DSI)
    // Ocorrência:  	1-1	
    // Formato: 	alfanumérico de 10 (DSI) ou 12 posições (DI).						
    [XmlElement("nDI")]
    public string nDI { get; set; }

    // Data de Registro do documento
    // Ocorrência: 	1-1										
    // Formato: 	AAAA-MM-DD
    [XmlElement("dDI")]
    public string dDI { get; set; }

    // Descrição: Local de desembaraço aduaneiro									
    // Ocorrência: 1-1										
    // Formato: alfanumérico até 60 caracteres
    [XmlElement("xLocDesemb")]
    public string xLocDesemb { get; set; }

    // Descrição: UF onde ocorreu o desembaraço aduaneiro
    // Ocorrência: 1-1										
    // Formato: 2 posições numéricas
    [XmlElement("UFDesemb")]
    public string UFDesemb { get; set; }

    // Descrição: Data do Desembaraço Aduaneiro
    // Ocorrência: 1-1										
    // Formato: AAAA-MM-DD											
    [XmlElement("dDesemb")]
    public string dDesemb { get; set; }

    // Descrição: Via de transporte internacional informada na Declaração de Importação (DI)
    // Preenchimento obrigatório para informar hidroviário.
    // Formato: via de transporte DI (60-Fluvial, 70-Lacustre)
    // Ocorrência: 1-1					 PL_008c
    [XmlElement("tpViaTransp")]
    public string tpViaTransp { get; set; }

    // Descrição: Valor da AFRMM		
    // Formato: decimal 15v2			// 						
    [XmlElement("vAFRMM")]
    public string vAFRMM { get; set; }

    //  Descrição: Forma de importação: n-Importação por conta ... 								
    //    Obrigatório informar quando tpViaTransp= 1-Marítima,
    //    Land Bridge e 2-Fluvial (cais flutuante)
    // Ocorrência: 0-1							
    [XmlElement("tpIntermedio")]
    public string? tpIntermedio { get; set; }

    // Descrição: CNPJ do adquirente ou do encomendante									
    // Ocorrência: 0-1										
    // Pode ser informado CPF em caso de pessoa física.
    [XmlElement("CNPJ")]
    public string? CNPJ { get; set; }

    // Obrigatório informar o CPF quando tpIntermedio= 4 (Conta Prórpia)
    // tamanho 11
    [XmlElement("CPF")]
    public string? CPF { get; set; }

    // UF	Sigla da UF do adquirente ou do encomendante									
    // Ocorrência: 0-1										
    // Formato: 2 posições. Obrigatório informar UF quando $tpIntermedio= 2 (por Encomenda) ou 3 (Conta Própria)
    [XmlElement("UFTerceiro")]
    public string? UFTerceiro { get; set; }

    // Descrição: Código do Exportador									
    // Ocorrência: 1-1	Formato: até 60 caracteres					
    [XmlElement("cExportador")]
    public string cExportador { get; set; }

    /// <summary>
    /// Written as repeated adi elements with no wrapper; a null list writes none.
    /// </summary>
    [XmlElement("adi")]
    public List<adi> adi { get; set; }
}
