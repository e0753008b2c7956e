/*
 * Holds static lookup tables that turn codes and enum values into the labels and lookup pages the
 * DANFE prints. Payment names are keyed by two-digit strings, so a lookup must pass the code with
 * its leading zero: "1" finds nothing where "01" does. Both state-keyed page tables use the same
 * seven UF keys, and the default string comparer makes every key case-sensitive. The readonly
 * fields fix only the references; all callers share the same dictionary instances.
 */
using System.Collections.Generic;

namespace DanfeGenerator.Models
{
    /// <summary>
    /// Static fields are built once, before the class is first used. A missing key makes the
    /// indexer throw KeyNotFoundException, so callers that can meet codes or states outside these
    /// tables should use TryGetValue.
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// Payment method names by the two-digit code of NF-e tPag and CF-e cMP.
        /// </summary>
        public static readonly Dictionary<string, string> MethodsOfPayment = new Dictionary<string, string>
        {
            { "01", "Dinheiro" },
            { "02", "Cheque" },
            { "03", "Cartão de Crédito" },
            { "04", "Cartão de Débito" },
            { "05", "Crédito Loja" },
            { "10", "Vale Alimentação" },
            { "11", "Vale Refeição" },
            { "12", "Vale Presente" },
            { "13", "Vale Combustível" },
            { "14", "Duplicata Mercantil" },
            { "15", "Boleto Bancário" },
            { "16", "Depósito Bancário" },
            { "17", "Pagamento Instantâneo (PIX) - Dinâmico" },
            { "18", "Transferência bancária, Carteira Digital" },
            { "19", "Programa de fidelidade, Cashback, Crédito Virtual" },
            { "20", "Pagamento Instantâneo (PIX) - Estático" },
            { "21", "Crédito em Loja" },
            { "22", "Pagamento Eletrônico não Informado" },
            { "90", "Sem pagamento" },
            { "99", "Outros" },
        };

        /// <summary>
        /// Keyed by the Via enum, with entries for Consumidor and Estabelecimento only; any other
        /// Via value, including an integer cast to Via, has no label here.
        /// </summary>
        public static readonly Dictionary<Via, string> DocumentCopyTypes = new Dictionary<Via, string>
        {
            { Via.Consumidor, "Via Consumidor" },
            { Via.Estabelecimento, "Via Estabelecimento" },
        };

        /// <summary>
        /// NFC-e lookup pages by issuer UF in the homologation environment; other states use the
        /// QR code address.
        /// </summary>
        public static readonly Dictionary<string, string> HomologationQueryUrls = new Dictionary<string, string>
        {
            { "AM", "http://homnfce.sefaz.am.gov.br/nfceweb/formConsulta.do" },
            { "SP", "https://www.homologacao.nfce.fazenda.sp.gov.br/NFCeConsultaPublica/Paginas/ConsultaPublica.aspx" },
            { "RR", "http://200.174.88.103:8080/nfce/servlet/wp_consulta_nfce" },
            { "RJ", "http://nfce.fazenda.rj.gov.br/consulta" },
            { "PB", "https://www5.receita.pb.gov.br/atf/seg/SEGf_AcessarFuncao.jsp?cdFuncao=FIS_1410" },
            { "AC", "http://sefaznet.ac.gov.br/nfce/consulta.xhtml" },
            { "AL", "http://nfce.sefaz.al.gov.br/consultaNFCe.htm" },
        };

        /// <summary>
        /// NFC-e lookup pages by issuer UF in production.
        /// </summary>
        public static readonly Dictionary<string, string> ProductionQueryUrls = new Dictionary<string, string>
        {
            { "AM", "http://sistemas.sefaz.am.gov.br/nfceweb/formConsulta.do" },
            { "SP", "https://www.nfce.fazenda.sp.gov.br/NFCeConsultaPublica/Paginas/ConsultaPublica.aspx" },
            { "RR", "https://www.sefaz.rr.gov.br/nfce/servlet/wp_consulta_nfce" },
            { "RJ", "http://nfce.fazenda.rj.gov.br/consulta" },
            { "PB", "https://www5.receita.pb.gov.br/atf/seg/SEGf_AcessarFuncao.jsp?cdFuncao=FIS_1410" },
            { "AC", "http://sefaznet.ac.gov.br/nfce/consulta.xhtml" },
            { "AL", "http://nfce.sefaz.al.gov.br/consultaNFCe.htm" },
        };
    }
}
