/*
 * Builds fixed fiscal XML documents as strings for DANFE rendering tests, and reads the text back
 * out of the produced PDF. NfeProc assembles either variant from the shared Emit block and two
 * NfeItem rows, while the nfce flag switches the model, recipient and tail blocks. Cfe and CfeCanc
 * share CfeIde and CfeEmit and differ in document number and body. Tests search the PdfText
 * output, often passed through Compact, for the public constants.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace Tests
{
    /// <summary>
    /// Small fiscal documents for the DANFE tests: an NF-e / NFC-e (nfeProc) and a CF-e sale and
    /// cancellation, each with two items, and a reader for the texts of a PDF.
    /// </summary>
    public static class DanfeDocuments
    {
        /// <summary>
        /// Values tests look for in the rendered output; each key also feeds an Id attribute, and
        /// in nfeProc the chNFe and the QR code as well.
        /// </summary>
        public const string Issuer = "ACME COMERCIO LTDA";
        public const string Item1 = "CAFE TORRADO 500G";
        public const string Item2 = "ACUCAR CRISTAL 1KG";
        public const string NfceKey = "35240112345678000195650010000001231000001230";
        public const string NfeKey = "35240112345678000195550010000004561000004560";
        public const string CfeKey = "35240112345678000195590001234560001231234567";
        public const string CfeCancKey = "35240112345678000195590001234560001241234568";

        /// <summary>
        /// Issuer block shared by both nfeProc variants, with the issuer name spliced in from the
        /// public constant.
        /// </summary>
        private const string Emit =
            "<emit><CNPJ>12345678000195</CNPJ><xNome>" + Issuer + "</xNome><xFant>ACME</xFant>" +
            "<enderEmit><xLgr>RUA DAS FLORES</xLgr><nro>100</nro><xBairro>CENTRO</xBairro><xMun>SAO PAULO</xMun>" +
            "<UF>SP</UF><CEP>01001000</CEP><xPais>BRASIL</xPais><fone>1133334444</fone></enderEmit><IE>111222333444</IE></emit>";

        /// <summary>
        /// The same total fills vProd and the ICMS base. Each item carries fixed tax values of
        /// 1.00, so the two items give the 2.00 vICMS and vTotTrib of the totals.
        /// </summary>
        private static string NfeItem(int n, string code, string name, string qty, string price, string total) =>
            $"<det nItem=\"{n}\"><prod><cProd>{code}</cProd><xProd>{name}</xProd><NCM>09012100</NCM><CFOP>5102</CFOP>" +
            $"<uCom>UN</uCom><qCom>{qty}</qCom><vUnCom>{price}</vUnCom><vProd>{total}</vProd><uTrib>UN</uTrib><qTrib>{qty}</qTrib>" +
            $"<vUnTrib>{price}</vUnTrib><vDesc>0.00</vDesc><vOutro>0.00</vOutro></prod><imposto><vTotTrib>1.00</vTotTrib>" +
            $"<ICMS><ICMS00><orig>0</orig><CST>00</CST><vBC>{total}</vBC><pICMS>18.00</pICMS><vICMS>1.00</vICMS></ICMS00></ICMS></imposto></det>";

        /// <summary>An authorized NFC-e (model 65, layout 4.00) or NF-e (model 55, layout 3.10) in nfeProc.</summary>
        public static string NfeProc(bool nfce, string tpEmis = "1")
        {
            // The flag picks key, model 65 or 55, note number 123 or 456, the root versao
            // attribute, and the recipient: CPF only, or CNPJ with address and IE.
            var key = nfce ? NfceKey : NfeKey;
            var dest = nfce
                ? "<dest><CPF>12345678909</CPF><xNome>JOAO DA SILVA</xNome></dest>"
                : "<dest><CNPJ>98765432000198</CNPJ><xNome>CLIENTE EXEMPLO SA</xNome><enderDest><xLgr>AV BRASIL</xLgr><nro>2000</nro>" +
                  "<xBairro>JARDINS</xBairro><xMun>CAMPINAS</xMun><UF>SP</UF><CEP>13010000</CEP><fone>1932221111</fone></enderDest><IE>999888777666</IE></dest>";
            // NFC-e pays 50.00 with 14.75 change (50.00 − 35.25); NF-e adds a carrier, volumes and
            // a single 35.25 installment instead.
            var tail = nfce
                ? "<transp><modFrete>9</modFrete></transp><pag><detPag><tPag>01</tPag><vPag>50.00</vPag></detPag><vTroco>14.75</vTroco></pag>"
                : "<transp><modFrete>0</modFrete><transporta><CNPJ>11222333000181</CNPJ><xNome>TRANSPORTES RAPIDOS</xNome><UF>SP</UF></transporta>" +
                  "<vol><qVol>2</qVol><esp>CAIXA</esp><pesoL>3.000</pesoL><pesoB>3.500</pesoB></vol></transp>" +
                  "<cobr><fat><nFat>456</nFat><vOrig>35.25</vOrig><vDesc>0.00</vDesc><vLiq>35.25</vLiq></fat>" +
                  "<dup><nDup>001</nDup><dVenc>2024-02-15</dVenc><vDup>35.25</vDup></dup></cobr>";
            // Items 2 × 15.50 = 31.00 and 1 × 4.25 = 4.25 make the 35.25 used for vProd and vNF.
            // The default namespace on nfeProc applies to every element below it, so readers must
            // query namespaced names. The tpEmis argument lets tests render other emission types.
            return $"<nfeProc versao=\"{(nfce ? "4.00" : "3.10")}\" xmlns=\"http://www.portalfiscal.inf.br/nfe\"><NFe><infNFe Id=\"NFe{key}\" versao=\"4.00\">" +
                $"<ide><cUF>35</cUF><natOp>VENDA DE MERCADORIA</natOp><mod>{(nfce ? 65 : 55)}</mod><serie>1</serie><nNF>{(nfce ? 123 : 456)}</nNF>" +
                $"<dhEmi>2024-01-15T10:30:00-03:00</dhEmi><tpNF>1</tpNF><tpEmis>{tpEmis}</tpEmis><tpAmb>2</tpAmb></ide>" + Emit + dest +
                NfeItem(1, "001", Item1, "2.0000", "15.50", "31.00") + NfeItem(2, "002", Item2, "1.0000", "4.25", "4.25") +
                "<total><ICMSTot><vBC>35.25</vBC><vICMS>2.00</vICMS><vBCST>0.00</vBCST><vST>0.00</vST><vProd>35.25</vProd><vFrete>0.00</vFrete>" +
                "<vSeg>0.00</vSeg><vDesc>0.00</vDesc><vII>0.00</vII><vIPI>0.00</vIPI><vPIS>0.00</vPIS><vCOFINS>0.00</vCOFINS><vOutro>0.00</vOutro>" +
                "<vNF>35.25</vNF><vTotTrib>2.00</vTotTrib></ICMSTot></total>" + tail +
                "<infAdic><infCpl>OBRIGADO PELA PREFERENCIA</infCpl></infAdic></infNFe>" +
                "<infNFeSupl><qrCode>https://www.homologacao.nfce.fazenda.sp.gov.br/qrcode?p=" + key + "</qrCode></infNFeSupl></NFe>" +
                $"<protNFe versao=\"4.00\"><infProt><tpAmb>2</tpAmb><chNFe>{key}</chNFe><dhRecbto>2024-01-15T10:30:05-03:00</dhRecbto>" +
                "<nProt>135240000012345</nProt><cStat>100</cStat><xMotivo>Autorizado o uso</xMotivo></infProt></protNFe></nfeProc>";
        }

        /// <summary>
        /// Identical for sale and cancellation except for nCFe, 000123 versus 000124.
        /// </summary>
        private static string CfeIde(string nCFe) =>
            $"<ide><cUF>35</cUF><cNF>123456</cNF><mod>59</mod><nserieSAT>000123456</nserieSAT><nCFe>{nCFe}</nCFe><dEmi>20240115</dEmi>" +
            "<hEmi>103000</hEmi><cDV>7</cDV><tpAmb>2</tpAmb><CNPJ>16716114000172</CNPJ><signAC>ASSINATURA</signAC><numeroCaixa>001</numeroCaixa></ide>";

        /// <summary>
        /// Unlike Emit, the address has no UF, country or phone, and a cRegTrib element is added.
        /// </summary>
        private const string CfeEmit =
            "<emit><CNPJ>12345678000195</CNPJ><xNome>" + Issuer + "</xNome><xFant>ACME</xFant><enderEmit><xLgr>RUA DAS FLORES</xLgr>" +
            "<nro>100</nro><xBairro>CENTRO</xBairro><xMun>SAO PAULO</xMun><CEP>01001000</CEP></enderEmit><IE>111222333444</IE><cRegTrib>3</cRegTrib></emit>";

        /// <summary>
        /// vItem repeats the product total; each item's vItem12741 of 1.00 sums to the 2.00
        /// vCFeLei12741 in Cfe.
        /// </summary>
        private static string CfeItem(int n, string code, string name, string qty, string price, string total) =>
            $"<det nItem=\"{n}\"><prod><cProd>{code}</cProd><xProd>{name}</xProd><NCM>09012100</NCM><CFOP>5102</CFOP><uCom>UN</uCom>" +
            $"<qCom>{qty}</qCom><vUnCom>{price}</vUnCom><vProd>{total}</vProd><indRegra>A</indRegra><vItem>{total}</vItem></prod>" +
            $"<imposto><vItem12741>1.00</vItem12741><ICMS><ICMS00><Orig>0</Orig><CST>00</CST><pICMS>18.00</pICMS><vICMS>1.00</vICMS></ICMS00></ICMS></imposto></det>";

        /// <summary>A CF-e sale as the SAT returns it.</summary>
        public static string Cfe() =>
            $"<CFe><infCFe Id=\"CFe{CfeKey}\" versao=\"0.07\">" + CfeIde("000123") + CfeEmit +
            "<dest><CPF>12345678909</CPF><xNome>JOAO DA SILVA</xNome></dest>" +
            CfeItem(1, "001", Item1, "2.0000", "15.50", "31.00") + CfeItem(2, "002", Item2, "1.0000", "4.25", "4.25") +
            "<total><ICMSTot><vICMS>2.00</vICMS><vProd>35.25</vProd><vDesc>0.00</vDesc><vPIS>0.00</vPIS><vCOFINS>0.00</vCOFINS>" +
            "<vPISST>0.00</vPISST><vCOFINSST>0.00</vCOFINSST><vOutro>0.00</vOutro></ICMSTot><vCFe>35.25</vCFe><vCFeLei12741>2.00</vCFeLei12741></total>" +
            "<pgto><MP><cMP>01</cMP><vMP>50.00</vMP></MP><vTroco>14.75</vTroco></pgto>" +
            "<infAdic><infCpl>OBRIGADO PELA PREFERENCIA</infCpl></infAdic></infCFe></CFe>";

        /// <summary>The cancellation of <see cref="Cfe"/>.</summary>
        public static string CfeCanc() =>
            $"<CFeCanc><infCFe Id=\"CFe{CfeCancKey}\" chCanc=\"CFe{CfeKey}\" versao=\"0.07\"><dEmi>20240115</dEmi><hEmi>110000</hEmi>" +
            CfeIde("000124") + CfeEmit + "<dest><CPF>12345678909</CPF></dest><total><vCFe>35.25</vCFe></total></infCFe></CFeCanc>";

        /// <summary>The texts a PDF shows, in drawing order, joined by spaces.</summary>
        public static string PdfText(byte[] pdf)
        {
            // Latin-1 maps every byte to one character, so any PDF byte stream becomes a string
            // without decoding errors. Text is found only in content streams stored uncompressed.
            var content = Encoding.Latin1.GetString(pdf);
            // Captures literal strings drawn with the Tj operator, allowing escaped characters
            // such as \( inside them, then drops each escaping backslash: "(R$ \(35\)) Tj" yields
            // "R$ (35)". Strings shown through TJ arrays or in hex form are not matched.
            var texts = Regex.Matches(content, @"\(((?:[^()\\]|\\.)*)\) Tj").Select(m => Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1"));
            // Separate drawing calls end up space-joined, so a value drawn in pieces needs Compact
            // before matching.
            return string.Join(" ", texts);
        }

        /// <summary>The text without any blank, so values split over lines or spaced out still match.</summary>
        public static string Compact(string text) => Regex.Replace(text, @"\s+", "");
    }
}
