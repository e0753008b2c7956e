/*
 * Builds the SAT's input XML with LINQ to XML, which skips null content, so each optional element
 * is a conditional yielding null when its value is absent, blank or not positive. MontaXmlVenda
 * builds dest, det, total and pgto apart, then wraps them with Ide and emit; MontaXmlCancelamento
 * reuses Ide. Icms and PisCofins build each item's taxes, every number passes through Valor, and
 * both builders return unindented XML.
 */
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Client.Common.External.Model;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;

namespace Client.BLL.Common
{
    /// <summary>
    /// The data the SAT receives: the sale (CFe/infCFe with ide, emit, dest, det, total, pgto and
    /// infAdic), which the SAT numbers, dates and completes into the CF-e, and the cancellation of
    /// a sale by its key (CFeCanc).
    /// </summary>
    public static class XmlSat
    {
        public static string MontaXmlVenda(DadosMontagemXmlAutorizacao dados)
        {
            var venda = dados.DadosPDV;
            // CPF for TIPOIDCONS 1, CNPJ for 2, neither otherwise; xNome needs a name and a
            // non-empty type, so type 3 with a name gives dest with only xNome.
            var dest = new XElement("dest",
                venda.TIPOIDCONS == "1" ? new XElement("CPF", venda.IDCONS) : null,
                venda.TIPOIDCONS == "2" ? new XElement("CNPJ", venda.IDCONS) : null,
                string.IsNullOrWhiteSpace(venda.xNome) || string.IsNullOrEmpty(venda.TIPOIDCONS) ? null : new XElement("xNome", venda.xNome));

            // nItem counts from 1 in list order; a null list yields no det. indRegra falls back to
            // A, and vDesc and vOutro appear only when positive.
            var det = (venda.ItemNFCeList ?? []).Select((item, i) => new XElement("det", new XAttribute("nItem", i + 1),
                new XElement("prod",
                    new XElement("cProd", item.cProd),
                    string.IsNullOrWhiteSpace(item.cEAN) ? null : new XElement("cEAN", item.cEAN),
                    new XElement("xProd", item.xProd),
                    string.IsNullOrWhiteSpace(item.NCM) ? null : new XElement("NCM", item.NCM),
                    new XElement("CFOP", item.CFOP),
                    new XElement("uCom", item.uCom),
                    new XElement("qCom", Valor(item.qCom, 4)),
                    new XElement("vUnCom", Valor(item.vUnCom, 2)),
                    new XElement("indRegra", string.IsNullOrWhiteSpace(item.indRegra) ? "A" : item.indRegra),
                    item.vDesc > 0 ? new XElement("vDesc", Valor(item.vDesc, 2)) : null,
                    item.vOutro > 0 ? new XElement("vOutro", Valor(item.vOutro, 2)) : null),
                new XElement("imposto", Icms(item),
                    PisCofins("PIS", item.CST_PIS, item.vBC_PIS, item.pPIS),
                    PisCofins("COFINS", item.CST_COF, item.vBC_COF, item.pCOFINS))));

            // The sale's subtotal fields win only when positive: vDescSubtot 0 with vDesc 1.5
            // writes vDescSubtot 1.50.
            var descSubtot = venda.vDescSubtot > 0 ? venda.vDescSubtot : venda.vDesc;
            var acresSubtot = venda.vAcresSubtot > 0 ? venda.vAcresSubtot : venda.vOutro;
            // With no discount, surcharge or vTotTrib above zero, total stays empty.
            var total = new XElement("total",
                descSubtot > 0 || acresSubtot > 0
                    ? new XElement("DescAcrEntr",
                        descSubtot > 0 ? new XElement("vDescSubtot", Valor(descSubtot, 2)) : null,
                        acresSubtot > 0 ? new XElement("vAcresSubtot", Valor(acresSubtot, 2)) : null)
                    : null,
                venda.vTotTrib > 0 ? new XElement("vCFeLei12741", Valor(venda.vTotTrib, 2)) : null);

            // cMP pads the code to two digits: TPag 3 gives 03.
            var pgto = new XElement("pgto", (venda.PagNFCeList ?? []).Select(mp => new XElement("MP",
                new XElement("cMP", mp.TPag.ToString().PadLeft(2, '0')),
                new XElement("vMP", Valor(mp.VPag, 2)))));

            // indRatISSQN is trimmed and falls back to N when blank.
            return new XElement("CFe", new XElement("infCFe", new XAttribute("versaoDadosEnt", dados.VersaoSchema),
                Ide(venda.CNPJ_Software_House, venda.SignAC, venda.NumeroCaixa),
                new XElement("emit",
                    new XElement("CNPJ", dados.DadosEmissor.CnpjCpf),
                    new XElement("IE", dados.DadosEmissor.InscrEstadual),
                    new XElement("indRatISSQN", string.IsNullOrWhiteSpace(venda.IndRatISSQN) ? "N" : venda.IndRatISSQN.Trim())),
                dest, det, total, pgto,
                string.IsNullOrWhiteSpace(venda.infCpl) ? null : new XElement("infAdic", new XElement("infCpl", venda.infCpl.Trim()))))
                .ToString(SaveOptions.DisableFormatting);
        }

        public static string MontaXmlCancelamento(DadosCancelamento dados, string cnpjSoftwareHouse)
        {
            // A blank CNPJDest leaves dest empty; 11 characters go under CPF, any other length
            // under CNPJ.
            var dest = string.IsNullOrWhiteSpace(dados.CNPJDest)
                ? new XElement("dest")
                : new XElement("dest", new XElement(dados.CNPJDest.Length == 11 ? "CPF" : "CNPJ", dados.CNPJDest));

            // chCanc prefixes the key with CFe; emit and total stay empty.
            return new XElement("CFeCanc", new XElement("infCFe", new XAttribute("chCanc", "CFe" + dados.ChNFe),
                Ide(cnpjSoftwareHouse, dados.SignAC, dados.NumeroCaixa),
                new XElement("emit"), dest, new XElement("total"))).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Padded to three digits: 7 gives 007, and a null box number prints empty and becomes 000.
        /// </summary>
        private static XElement Ide(string cnpjSoftwareHouse, string signAC, short? numeroCaixa) =>
            new XElement("ide",
                new XElement("CNPJ", cnpjSoftwareHouse),
                new XElement("signAC", signAC),
                new XElement("numeroCaixa", numeroCaixa.ToString().PadLeft(3, '0')));

        /// <summary>
        /// ICMS by the item's CST or CSOSN: 00, 20 and 90 taxed at the SAT rate (ICMS00), 40 to 61
        /// not taxed (ICMS40), 900 of the Simples at a rate (ICMSSN900), every other CSOSN as 102.
        /// </summary>
        private static XElement Icms(IItemNFCe item)
        {
            // A null or blank code becomes empty, pads to 00 below and is written as ICMS00.
            var cst = (item.CST_CSOSN ?? "").Trim();
            var orig = new XElement("Orig", item.orig);
            // pICMS_SAT wins when set; with both null the rate is 0.00.
            var aliquota = new XElement("pICMS", Valor(item.pICMS_SAT ?? item.pICMS, 2));
            // A three-character code is a CSOSN: only 900 keeps its code and rate, any other, such
            // as 500, becomes 102. Shorter codes are padded, 0 to 00, and any outside 00, 20 and
            // 90, such as 10, lands in ICMS40.
            var grupo = cst.Length == 3
                ? cst == "900"
                    ? new XElement("ICMSSN900", orig, new XElement("CSOSN", cst), aliquota)
                    : new XElement("ICMSSN102", orig, new XElement("CSOSN", "102"))
                : cst.PadLeft(2, '0') is "00" or "20" or "90"
                    ? new XElement("ICMS00", orig, new XElement("CST", cst.PadLeft(2, '0')), aliquota)
                    : new XElement("ICMS40", orig, new XElement("CST", cst.PadLeft(2, '0')));
            return new XElement("ICMS", grupo);
        }

        /// <summary>
        /// PIS or COFINS by CST: 01, 02 and 05 at a rate (Aliq), 04 to 09 not taxed (NT), 49 of the
        /// Simples (SN) and any other as Outr with base and rate.
        /// </summary>
        private static XElement PisCofins(string tributo, string cstItem, double? baseCalculo, double? aliquota)
        {
            // A blank CST is taken as 49; 1 is padded to 01.
            var cst = string.IsNullOrWhiteSpace(cstItem) ? "49" : cstItem.Trim().PadLeft(2, '0');
            var codigo = new XElement("CST", cst);
            // The rate is divided by 100 with four decimals, so 1.65 gives 0.0165; codes such as
            // 03 or 99 fall to Outr, and a missing base writes 0.00.
            var grupo = cst switch
            {
                "04" or "06" or "07" or "08" or "09" => new XElement(tributo + "NT", codigo),
                "49" => new XElement(tributo + "SN", codigo),
                _ => new XElement(tributo + (cst is "01" or "02" or "05" ? "Aliq" : "Outr"), codigo,
                    new XElement("vBC", Valor(baseCalculo, 2)), new XElement("p" + tributo, Valor((aliquota ?? 0) / 100, 4)))
            };
            return new XElement(tributo, grupo);
        }

        /// <summary>
        /// Null counts as zero; the invariant culture keeps a dot, so 2.5 with two places gives
        /// 2.50.
        /// </summary>
        private static string Valor(double? valor, int casas) =>
            (valor ?? 0).ToString("F" + casas, CultureInfo.InvariantCulture);
    }
}
