/*
 * Tests the XML builders for fiscal documents without a network or shared cache. A
 * dictionary-backed ICache, an in-memory configuration and a self-signed certificate feed the
 * handlers. Each handler is used in call order: TransformAsync builds the XDocument from a payload
 * and the issuer's data, SignAsync signs it, and GenerateLote wraps it for sending. The tests then
 * check element order, derived keys and hashes, and whether the signature verifies.
 * PreparaCacheAsync loads what the handlers look up: the state's QR-code addresses, the CSC token
 * and, when asked, the technical responsible. xUnit makes a new instance per test, so each test
 * starts with an empty cache.
 */
using Microsoft.Extensions.Configuration;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;
using MidaZa.Domain.Models.RequestPayload.Inutilizacao;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using XmlFactory;
using XmlFactory.Handlers;
using Xunit;

namespace Tests
{
    public class XmlFactoryTests
    {
        private const string Cnpj = "11222333000181";
        /// <summary>
        /// A 44-digit access key with state 35, the test CNPJ, model 65, series 001 and number 123;
        /// it serves as the key being cancelled, referenced or put in the QR code.
        /// </summary>
        private const string Chave = "35240511222333000181650010000001231000000010";

        /// <summary>Key/value cache held in memory; only the reads and writes the XML jobs use.</summary>
        private sealed class MemoryCache : ICache
        {
            private readonly Dictionary<string, object> _values = new();

            /// <summary>
            /// A missing key yields default(T); a stored value of another type makes the cast
            /// throw.
            /// </summary>
            public Task<T> GetAsAsync<T>(string key) => Task.FromResult(_values.TryGetValue(key, out var v) ? (T)v : default);
            public Task<T[]> GetAsAsync<T>(string[] keys) => Task.FromResult(keys.Select(k => _values.TryGetValue(k, out var v) ? (T)v : default).ToArray());
            /// <summary>
            /// The expiration is ignored, an earlier value under the same key is overwritten, and
            /// every write reports success.
            /// </summary>
            public Task<bool> SetAsync<T>(string key, T value, TimeSpan? expiration = null) { _values[key] = value; return Task.FromResult(true); }
            public Task<bool> ExistsAsync(string key) => Task.FromResult(_values.ContainsKey(key));
            public Task<bool> RemoveAsync(string key) => Task.FromResult(_values.Remove(key));
            /// <summary>
            /// These jobs never call the hash operations, so they throw if reached.
            /// </summary>
            public Task<string> GetHashFieldAsync(string hashKey, string field) => throw new NotSupportedException();
            public Task<T> GetHashFieldAsync<T>(string hashKey, string field) => throw new NotSupportedException();
            public Task<IDictionary<string, string>> GetHashEntriesValuesAsync(string hashKey) => throw new NotSupportedException();
            public Task<IDictionary<string, long>> GetHashEntriesAsync(string hashKey) => throw new NotSupportedException();
            public Task<bool> SetHashFieldAsync(string hashKey, string field, string value) => throw new NotSupportedException();
            public Task<long> IncrementHashEntryAsync(string hashKey, string field, long value) => throw new NotSupportedException();
        }

        private readonly MemoryCache _cache = new();
        private readonly IConfiguration _configuration = new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string> { ["MinimalSchemaVersionToUse"] = "4.00" }).Build();

        /// <summary>
        /// IdSolucao 7 is the key under which PreparaCacheAsync stores the technical responsible.
        /// Every listed product is set to homologation, which is where tpAmb 2 in the outputs comes
        /// from. Called with no products, the issuer has an empty product list.
        /// </summary>
        private static DataEmissor Emissor(params TipoProduto[] produtos) => new()
        {
            Pessoa = new Pessoa
            {
                CNPJCPF = Cnpj, InscricaoEstadual = "111222333444", RazaoSocialNome = "Loja Teste Ltda", IdSolucao = 7, CodigoRegimeTributario = 3,
                Endereco = new Endereco { UF = "SP", Logradouro = "Rua das Flores", Numero = "10", Bairro = "Centro", CodigoMunicipio = 3550308, Municipio = "Sao Paulo", Cep = "01001-000" }
            },
            Produtos = produtos.Select(p => new Produto { Id = (int)p, TipoAmbiente = (int)SefazEnvironment.Homologacao }).ToList()
        };

        /// <summary>A self-signed PFX whose password is stored the way the issuer's certificate is.</summary>
        private static Certificado NovoCertificado()
        {
            using var rsa = RSA.Create(2048);
            var request = new CertificateRequest("CN=Loja Teste Ltda:" + Cnpj, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            // The certificate starts a day in the past so it is already valid when the tests sign
            // with it.
            using var cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
            // Senha holds the encrypted password, so the signer must decrypt it before it can open
            // the PFX.
            return new Certificado { Conteudo = cert.Export(X509ContentType.Pfx, "senha-pfx"), Senha = CryptographyHelper.Encrypt("senha-pfx") };
        }

        private static bool AssinaturaConfere(XDocument documento)
        {
            var xml = new XmlDocument();
            xml.LoadXml(documento.ToString());
            var signedXml = new SignedXml(xml);
            // CheckSignature with no arguments verifies against the key carried in the signature's
            // KeyInfo; only the first Signature element in the document is checked.
            signedXml.LoadXml((XmlElement)xml.GetElementsByTagName("Signature")[0]);
            return signedXml.CheckSignature();
        }

        /// <summary>The state's QR-code address and CSC token, and the software's technical responsible.</summary>
        private async Task PreparaCacheAsync(bool comSolucao)
        {
            // Only NFCe gets a QR address; the NFe entry is stored with an empty one.
            foreach (var (produto, url) in new[] { (TipoProduto.NFCe, "https://nfce.sefaz.sp.test/qrcode?"), (TipoProduto.NFe, "") })
            {
                var wsSefaz = new WsSefazConfig { Produto = produto, SefazActionType = SefazAction.QrCode, UF = "SP", Version = "4.00", Enviroment = SefazEnvironment.Homologacao };
                await _cache.SetAsync(CacheKeyNameBuilder.GenerateWsSefazKey(wsSefaz), new WsSefazCacheValue { UrlDanfe = url, UrlDanfeVersao = "2", UrlDanfeConsulta = "https://nfce.sefaz.sp.test/consulta" });
            }

            await _cache.SetAsync(CacheKeyNameBuilder.GenerateTokenKey(Cnpj, "SP"), new Token { IdGov = 1, Valor = "CSC-TESTE" });
            // With comSolucao false a null is stored, so the handler's lookup finds no technical
            // responsible.
            await _cache.SetAsync(CacheKeyNameBuilder.GenerateSolucaoKey(7), comSolucao ? Solucao : null);
        }

        private static readonly SolucaoCacheValue Solucao = new()
        {
            ResponsavelTecnico = new DadosResponsavelTecnico { CNPJ = "16.716.114/0001-72", Contato = "Suporte", Email = "suporte@softwarehouse.test", Fone = "(11) 4000-1000" },
            CsrtList = new List<DadosCsrt> { new() { UF = "SP", IdCsrt = 1, Csrt = "G8063VRTNDMO886SFNK5LDUDEI24XJ22YIPO" } }
        };

        /// <summary>
        /// Returns null when the tag is absent, so a missing element fails the equality checks
        /// instead of throwing.
        /// </summary>
        private static string Valor(XDocument documento, string tag) => documento.GetFirstElementByName(tag)?.Value;

        [Fact]
        public void AutorizacaoKeyGenerator_MontaChaveComDigitoModulo11()
        {
            var payload = new DadosNFCe { dhEmi = "2024-05-10T10:00:00-03:00", CNPJ = Cnpj, IdProduto = (int)TipoProduto.NFe, serie = 1, nNF = 123, tpEmis = 1 };

            var chave = new AutorizacaoKeyGenerator().GenerateKeyNF(payload, Emissor());

            // The expected layout is state 35, year and month 2405 from dhEmi, the CNPJ, and model
            // 55 from IdProduto. Then come series 001, number 000000123 and tpEmis 1, followed by
            // nine digits: eight free digits and the check digit.
            Assert.Matches("^35" + "2405" + Cnpj + "55" + "001" + "000000123" + "1" + "[0-9]{9}$", chave);
            // Weights run from 2 to 9 starting at the rightmost of the first 43 digits and then
            // start over. For a sum of 250, 250 % 11 = 8 gives check digit 3; remainders 0 and 1
            // give 0.
            var soma = chave[..43].Reverse().Select((c, i) => (c - '0') * (2 + i % 8)).Sum();
            Assert.Equal(soma % 11 <= 1 ? 0 : 11 - soma % 11, chave[43] - '0');
        }

        [Fact]
        public async Task CancelamentoXmlSefazHandler_GeraEventoAssinado()
        {
            var handler = new CancelamentoXmlSefazHandler(_cache, new XmlSignatureGenerator(), new CancelamentoKeyGenerator(), _configuration);
            var payload = new DadosCancelamento { ChNFe = Chave, TpEvento = 110111, DhEvento = "2024-05-10T11:00:00-03:00", ProtocoloAutorizacao = "135240000000001", XJust = "Erro na digitacao do pedido\r\n" };

            var evento = await handler.SignAsync(await handler.TransformAsync(payload, Emissor(TipoProduto.NFCe)), NovoCertificado());

            // The event Id is "ID", then event type 110111, the key, and sequence 01.
            Assert.Equal("ID110111" + Chave + "01", evento.GetFirstAttributeByName("Id").Value);
            // XJust arrives with a trailing CRLF and comes out without it; cOrgao 35 follows from
            // the SP address.
            Assert.Equal(("35", "2", Cnpj, "135240000000001", "Erro na digitacao do pedido"), (Valor(evento, "cOrgao"), Valor(evento, "tpAmb"), Valor(evento, "CNPJ"), Valor(evento, "nProt"), Valor(evento, "xJust")));
            Assert.True(AssinaturaConfere(evento));
            // The signed event is wrapped under an envEvento root, with 42 passed as the lot
            // number.
            Assert.Equal("envEvento", handler.GenerateLote(evento, 42, false).Root.Name.LocalName);
        }

        [Fact]
        public async Task InutilizacaoXmlSefazHandler_GeraPedidoAssinado()
        {
            var handler = new InutilizacaoXmlSefazHandler(_cache, new XmlSignatureGenerator(), new InutilizacaoKeyGenerator(), _configuration);
            var payload = new DadosInutilizacao { Ano = 2024, Cnpj = Cnpj, Serie = 1, NNfIni = 10, NNfFin = 12, Versao = "4.00", XJust = "Falha na numeracao do sistema" };

            var pedido = await handler.SignAsync(await handler.TransformAsync(payload, Emissor(TipoProduto.NFCe)), NovoCertificado());

            // The Id is "ID", state 35, year 24, the CNPJ, model 65, series 001, and the range 10
            // to 12, each end padded to nine digits.
            Assert.Equal("ID3524" + Cnpj + "65001000000010000000012", pedido.GetFirstAttributeByName("Id").Value);
            Assert.Equal(("4.00", "35", "2", "INUTILIZAR"), (pedido.Root.Attribute("versao").Value, Valor(pedido, "cUF"), Valor(pedido, "tpAmb"), Valor(pedido, "xServ")));
            Assert.True(AssinaturaConfere(pedido));
        }

        [Fact]
        public async Task XmlSefazQrCodeBuilder_MontaUrlDaVersao2ComHashDoToken()
        {
            XNamespace ns = CommonConsts.NameSpaceSchemaNFCe;
            // Only the fields the QR code reads are built: the key inside Id, the model, the issue
            // time, the environment and vNF.
            var nfe = new XElement(ns + "NFe", new XElement(ns + "infNFe", new XAttribute("versao", "4.00"), new XAttribute("Id", "NFe" + Chave),
                new XElement(ns + "ide", new XElement(ns + "mod", "65"), new XElement(ns + "dhEmi", "2024-05-10T10:00:00-03:00"), new XElement(ns + "tpAmb", "2")),
                new XElement(ns + "total", new XElement(ns + "vNF", "10.00"))));
            await PreparaCacheAsync(comSolucao: false);
            var builder = new XmlSefazQrCodeBuilder(_cache, new UrlDanfeGenerator(new BelvitiaTransform(), new XmlSignatureGenerator()));

            Assert.True(await builder.GenerateQrCodeAsync(nfe, Emissor(), null, new ConfigurationXml(_cache)));

            var parametros = Chave + "|2|2|1";
            // The parameters are the key, QR version 2, environment 2 and CSC id 1 from the token.
            // The hash is SHA-1 over the parameters followed by the CSC value, written as
            // lowercase hex.
            var hash = Convert.ToHexString(SHA1.HashData(Encoding.ASCII.GetBytes(parametros + "CSC-TESTE"))).ToLowerInvariant();
            Assert.Equal("https://nfce.sefaz.sp.test/qrcode?p=" + parametros + "|" + hash, nfe.GetFirstElementByName("qrCode").Value);
            // urlChave comes from the UrlDanfeConsulta value stored for NFCe.
            Assert.Equal("https://nfce.sefaz.sp.test/consulta", nfe.GetFirstElementByName("urlChave").Value);
        }

        /// <summary>
        /// The item amounts agree with each other: vProd 25 = 2 × 12.50, and vICMS 4.50 is 18% of
        /// 25. vCOFINS 1.90 is 7.6% of 25, and vPIS 0.41 is 1.65% of 25 (0.4125) rounded.
        /// </summary>
        private static ItemNFCe Item(string cst, string cListServ = null) => new()
        {
            cProd = "001", cEAN = "7891234567895", xProd = "Cafe torrado 500g", NCM = "09012100", CFOP = 5102, uCom = "UN", qCom = 2, vUnCom = 12.5, vProd = 25,
            orig = 0, CST_CSOSN = cst, cListServ = cListServ, pICMS = 18, vBC = 25, vICMS = 4.5, CST_PIS = "01", vBC_PIS = 25, pPIS = 1.65, vPIS = 0.41, CST_COF = "01", vBC_COF = 25, pCOFINS = 7.6, vCOFINS = 1.9
        };

        [Fact]
        public async Task AutorizacaoCfeXmlSefazHandler_MontaCFe()
        {
            var handler = new AutorizacaoCfeXmlSefazHandler(_cache, new XmlSignatureGenerator(), _configuration);
            var payload = new DadosCfe { VersaoLayout = "0.08", CNPJ_Software_House = "16716114000172", SignAC = "SGR-SAT SISTEMA DE GESTAO E RETAGUARDA DO SAT", NumeroCaixa = 7, TIPOIDCONS = "1", IDCONS = "12345678909", xNome = "Jose", vTotTrib = 3.1 };
            payload.ItemNFCeList = new List<IItemNFCe> { Item("00"), Item("500") };
            payload.PagNFCeList = new List<PagNFCePayload> { new() { TPag = 1, VPag = 50 } };

            var cfe = await handler.TransformAsync(payload, Emissor(TipoProduto.CFe));

            var infCFe = cfe.Root.Element("infCFe");
            // NumeroCaixa 7 is padded to 007, and the 11-digit consumer id lands in dest/CPF.
            Assert.Equal(("0.08", "007", Cnpj, "12345678909"), (infCFe.Attribute("versaoDadosEnt").Value, Valor(cfe, "numeroCaixa"), infCFe.Element("emit").Element("CNPJ").Value, infCFe.Element("dest").Element("CPF").Value));
            // CST 00 gives ICMS00, while CSOSN 500 comes out as ICMSSN102 in the CF-e.
            Assert.Equal(new[] { "ICMS00", "ICMSSN102" }, infCFe.Elements("det").Select(d => d.Element("imposto").Element("ICMS").Elements().Single().Name.LocalName));
            // Rates are written as fractions with four decimals: 1.65 becomes 0.0165 and 7.6
            // becomes 0.0760.
            Assert.Equal(new[] { "0.0165", "0.0760" }, new[] { Valor(cfe, "pPIS"), Valor(cfe, "pCOFINS") });
            // Payment type 1 is padded to 01, and amounts are written with two decimals.
            Assert.Equal(("01", "50.00", "3.10"), (Valor(cfe, "cMP"), Valor(cfe, "vMP"), Valor(cfe, "vCFeLei12741")));
        }

        [Fact]
        public async Task CancelamentoCfeXmlSefazHandler_MontaCFeCanc()
        {
            var handler = new CancelamentoCfeXmlSefazHandler(_cache, new XmlSignatureGenerator(), _configuration);
            // CNPJDest has spaces around it; the check below shows they are trimmed and the 11
            // digits are written as CPF.
            var payload = new DadosCfeCancelamento { ChNFe = Chave, SignAC = "ASSINATURA-AC", NumeroCaixa = 3, CNPJDest = " 12345678909 " };

            var canc = await handler.TransformAsync(payload, Emissor(TipoProduto.CFe));

            // chCanc is "CFe" followed by the key being cancelled.
            Assert.Equal("CFe" + Chave, canc.Root.Element("infCFe").Attribute("chCanc").Value);
            Assert.Equal((Cnpj, "003", "12345678909"), (Valor(canc, "CNPJ"), Valor(canc, "numeroCaixa"), Valor(canc, "CPF")));
        }

        /// <summary>
        /// Fills the shared fields in place and returns the same object, so one helper serves both
        /// DadosNFCe and DadosNFe.
        /// </summary>
        private static T Nota<T>(T nota) where T : DadosNFCe
        {
            nota.dhEmi = "2024-05-10T10:00:00-03:00";
            nota.CNPJ = Cnpj;
            nota.serie = 1;
            nota.nNF = 123;
            nota.tpEmis = 1;
            nota.natOp = "VENDA";
            nota.IDCONS = "12345678909";
            nota.xNome = "Jose da Silva";
            nota.ItemNFCeList = new List<IItemNFCe> { Item("00"), Item("102") };
            // The totals match the two items: vProd 50 is two items of 25, and vPIS 0.82 and
            // vCOFINS 3.80 are twice the item values. Payment 60 against vNF 50 leaves vTroco 10.
            nota.PagNFCeList = new List<PagNFCePayload> { new() { TPag = 1, VPag = 60 } };
            (nota.vBC, nota.vICMS, nota.vProd, nota.vPIS, nota.vCOFINS, nota.vNF, nota.vTroco) = (25, 4.5, 50, 0.82, 3.8, 50, 10);
            nota.infCpl = "Volte sempre";
            return nota;
        }

        /// <summary>Checks the layout order of infNFe, the key, the items and the totals, then signs and verifies.</summary>
        private static async Task<XDocument> ConfereEAssinaAsync<T>(AutorizacaoXmlSefazHandlerBase<T> handler, XDocument nfe, string mod) where T : DadosNFCe
        {
            var infNFe = nfe.GetFirstElementByName("infNFe");
            // The check expects one det per item, with infRespTec last.
            Assert.Equal(new[] { "ide", "emit", "dest", "det", "det", "total", "transp", "pag", "infAdic", "infRespTec" }, infNFe.Elements().Select(e => e.Name.LocalName));
            // The Id attribute is "NFe" followed by the key, so the first three characters are
            // dropped.
            var chave = infNFe.Attribute("Id").Value[3..];
            Assert.Matches("^35240511222333000181" + mod + "001000000123" + "1[0-9]{9}$", chave);
            // 35 digits precede cNF (2+4+14+2+3+9+1), so Substring(35, 8) is cNF and the final
            // digit is cDV.
            Assert.Equal((chave.Substring(35, 8), chave[43..]), (Valor(nfe, "cNF"), Valor(nfe, "cDV")));
            var dets = infNFe.Elements().Where(e => e.Name.LocalName == "det").ToList();
            Assert.Equal(new[] { "1", "2" }, dets.Select(d => d.Attribute("nItem").Value));
            Assert.Equal(new[] { "ICMS00", "ICMSSN102" }, dets.Select(d => d.GetFirstElementByName("ICMS").Elements().Single().Name.LocalName));
            // In homologation the first item's description is replaced by the fixed notice, while
            // the second keeps its own text.
            Assert.Equal(("NOTA FISCAL EMITIDA EM AMBIENTE DE HOMOLOGACAO - SEM VALOR FISCAL", "Cafe torrado 500g"), (dets[0].GetFirstElementByName("xProd").Value, dets[1].GetFirstElementByName("xProd").Value));
            Assert.Equal(("12345678909", "50.00", "10.00"), (Valor(nfe, "CPF"), Valor(nfe, "vNF"), Valor(nfe, "vTroco")));
            var respTec = infNFe.Elements().Last();
            // hashCSRT is Base64 of SHA-1 over the CSRT followed by the key. The CNPJ is the
            // digits of the formatted one, and IdCsrt 1 becomes 01.
            var hashCsrt = Convert.ToBase64String(SHA1.HashData(Encoding.UTF8.GetBytes("G8063VRTNDMO886SFNK5LDUDEI24XJ22YIPO" + chave)));
            Assert.Equal(("16716114000172", "01", hashCsrt), (respTec.GetFirstElementByName("CNPJ").Value, respTec.GetFirstElementByName("idCSRT").Value, respTec.GetFirstElementByName("hashCSRT").Value));

            var assinada = await handler.SignAsync(nfe, NovoCertificado());
            Assert.True(AssinaturaConfere(assinada));
            var lote = handler.GenerateLote(assinada, 7, false);
            // Lot 7 is padded to 15 digits, indSinc is 1 when false is passed, and the signed NFe
            // is the lot's last child.
            Assert.Equal(("000000000000007", "1", "NFe"), (Valor(lote, "idLote"), Valor(lote, "indSinc"), lote.Root.Elements().Last().Name.LocalName));
            return assinada;
        }

        [Fact]
        public async Task AutorizacaoXmlSefazHandler_GeraNFCeAssinadaComQrCode()
        {
            await PreparaCacheAsync(comSolucao: true);
            var handler = new AutorizacaoXmlSefazHandler(_cache, new XmlSignatureGenerator(), new AutorizacaoKeyGenerator(), _configuration);

            var nfce = await handler.TransformAsync(Nota(new DadosNFCe()), Emissor(TipoProduto.NFCe));

            var assinada = await ConfereEAssinaAsync(handler, nfce, "65");
            // The QR parameters match the version 2 layout, and the hash follows the last bar.
            Assert.StartsWith("https://nfce.sefaz.sp.test/qrcode?p=" + assinada.GetChaveNotaFromIdAttribute() + "|2|2|1|", Valor(assinada, "qrCode"));
            // infNFeSupl with the QR code is placed after infNFe and before Signature.
            Assert.Equal(new[] { "infNFe", "infNFeSupl", "Signature" }, assinada.Root.Elements().Select(e => e.Name.LocalName));
        }

        [Fact]
        public async Task AutorizacaoNFeXmlSefazHandler_GeraNFeAssinada()
        {
            await PreparaCacheAsync(comSolucao: true);
            var handler = new AutorizacaoNFeXmlSefazHandler(_cache, new XmlSignatureGenerator(), new AutorizacaoKeyGenerator(), _configuration);

            var nota = Nota(new DadosNFe());
            nota.NFrefList = new List<NFrefPayload> { new() { RefNFe = Chave } };

            var nfe = await handler.TransformAsync(nota, Emissor(TipoProduto.NFe));

            var assinada = await ConfereEAssinaAsync(handler, nfe, "55");
            Assert.Equal(("55", "1", "3550308", "3", "Rua das Flores"), (Valor(assinada, "mod"), Valor(assinada, "tpImp"), Valor(assinada, "cMunFG"), Valor(assinada, "CRT"), Valor(assinada, "xLgr")));
            Assert.Equal(Chave, assinada.GetFirstElementByName("ide").GetFirstElementByName("refNFe").Value);
            // A model 55 note gets no QR supplement.
            Assert.Null(assinada.GetFirstElementByName("infNFeSupl"));

            // CST 90 with both reliefs: the deduction indicator closes the ICMS relief group.
            await _cache.SetAsync(CacheKeyNameBuilder.GenerateParametroKey(ParametroConfig.UtilizaNT2023_004("SP")), new ParametroCacheValue { Valor = "true" });
            var item = Item("90");
            (item.vICMSDeson, item.motDesICMS, item.indDeduzDeson, item.vICMSSTDeson, item.motDesICMSST) = (2.5, 9, 1, 1.2, 9);
            nota.ItemNFCeList = new List<IItemNFCe> { item };
            // The same note is built again with only the CST 90 item. SkipWhile drops the ICMS90
            // elements before vICMSDeson, so only the order of the relief tail is compared.
            var icms90 = (await handler.TransformAsync(nota, Emissor(TipoProduto.NFe))).GetFirstElementByName("ICMS90").Elements().Select(e => e.Name.LocalName);
            Assert.Equal(new[] { "vICMSDeson", "motDesICMS", "indDeduzDeson", "vICMSSTDeson", "motDesICMSST" }, icms90.SkipWhile(n => n != "vICMSDeson"));
        }

        [Fact]
        public async Task ContingenciaXmlSefazHandler_CompletaNotaEmitidaSemResponsavelTecnico()
        {
            await PreparaCacheAsync(comSolucao: false);
            var offline = await new AutorizacaoXmlSefazHandler(_cache, new XmlSignatureGenerator(), new AutorizacaoKeyGenerator(), _configuration)
                .TransformAsync(Nota(new DadosNFCe()), Emissor(TipoProduto.NFCe));
            // This note is built while the cache holds a null technical responsible, so it has no
            // infRespTec.
            Assert.Null(offline.GetFirstElementByName("infRespTec"));
            // Refilling with comSolucao true overwrites the null entry before the contingency
            // handler runs.
            await PreparaCacheAsync(comSolucao: true);
            var handler = new ContingenciaXmlSefazHandler(_cache, new XmlSignatureGenerator(), _configuration);

            // The contingency handler takes the earlier note as XML text rather than as a payload.
            var nfce = await handler.SignAsync(await handler.TransformAsync(new DadosXml { Xml = offline.ToString() }, Emissor(TipoProduto.NFCe)), NovoCertificado());

            Assert.Equal("16716114000172", nfce.GetFirstElementByName("infRespTec").GetFirstElementByName("CNPJ").Value);
            // The finished note holds exactly one qrCode element.
            Assert.Single(nfce.Root.Descendants(), e => e.Name.LocalName == "qrCode");
            Assert.True(AssinaturaConfere(nfce));
            // With true as the third argument, the lot root is enviNFe.
            Assert.Equal("enviNFe", handler.GenerateLote(nfce, 1, true).Root.Name.LocalName);
        }
    }
}
