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
        private const string Chave = "35240511222333000181650010000001231000000010";

        /// <summary>Key/value cache held in memory; only the reads and writes the XML jobs use.</summary>
        private sealed class MemoryCache : ICache
        {
            private readonly Dictionary<string, object> _values = new();

            public Task<T> GetAsAsync<T>(string key) => Task.FromResult(_values.TryGetValue(key, out var v) ? (T)v : default);
            public Task<T[]> GetAsAsync<T>(string[] keys) => Task.FromResult(keys.Select(k => _values.TryGetValue(k, out var v) ? (T)v : default).ToArray());
            public Task<bool> SetAsync<T>(string key, T value, TimeSpan? expiration = null) { _values[key] = value; return Task.FromResult(true); }
            public Task<bool> ExistsAsync(string key) => Task.FromResult(_values.ContainsKey(key));
            public Task<bool> RemoveAsync(string key) => Task.FromResult(_values.Remove(key));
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

        private static DataEmissor Emissor(params TipoProduto[] produtos) => new()
        {
            Pessoa = new Pessoa { CNPJCPF = Cnpj, InscricaoEstadual = "111222333444", RazaoSocialNome = "Loja Teste Ltda", IdSolucao = 7, Endereco = new Endereco { UF = "SP" } },
            Produtos = produtos.Select(p => new Produto { Id = (int)p, TipoAmbiente = (int)SefazEnvironment.Homologacao }).ToList()
        };

        /// <summary>A self-signed PFX whose password is stored the way the issuer's certificate is.</summary>
        private static Certificado NovoCertificado()
        {
            using var rsa = RSA.Create(2048);
            var request = new CertificateRequest("CN=Loja Teste Ltda:" + Cnpj, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            using var cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
            return new Certificado { Conteudo = cert.Export(X509ContentType.Pfx, "senha-pfx"), Senha = CryptographyHelper.Encrypt("senha-pfx") };
        }

        private static bool AssinaturaConfere(XDocument documento)
        {
            var xml = new XmlDocument();
            xml.LoadXml(documento.ToString());
            var signedXml = new SignedXml(xml);
            signedXml.LoadXml((XmlElement)xml.GetElementsByTagName("Signature")[0]);
            return signedXml.CheckSignature();
        }

        private static string Valor(XDocument documento, string tag) => documento.GetFirstElementByName(tag)?.Value;

        [Fact]
        public void AutorizacaoKeyGenerator_MontaChaveComDigitoModulo11()
        {
            var payload = new DadosNFCe { dhEmi = "2024-05-10T10:00:00-03:00", CNPJ = Cnpj, IdProduto = (int)TipoProduto.NFe, serie = 1, nNF = 123, tpEmis = 1 };

            var chave = new AutorizacaoKeyGenerator().GenerateKeyNF(payload, Emissor());

            Assert.Matches("^35" + "2405" + Cnpj + "55" + "001" + "000000123" + "1" + "[0-9]{9}$", chave);
            var soma = chave[..43].Reverse().Select((c, i) => (c - '0') * (2 + i % 8)).Sum();
            Assert.Equal(soma % 11 <= 1 ? 0 : 11 - soma % 11, chave[43] - '0');
        }

        [Fact]
        public async Task CancelamentoXmlSefazHandler_GeraEventoAssinado()
        {
            var handler = new CancelamentoXmlSefazHandler(_cache, new XmlSignatureGenerator(), new CancelamentoKeyGenerator(), _configuration);
            var payload = new DadosCancelamento { ChNFe = Chave, TpEvento = 110111, DhEvento = "2024-05-10T11:00:00-03:00", ProtocoloAutorizacao = "135240000000001", XJust = "Erro na digitacao do pedido\r\n" };

            var evento = await handler.SignAsync(await handler.TransformAsync(payload, Emissor(TipoProduto.NFCe)), NovoCertificado());

            Assert.Equal("ID110111" + Chave + "01", evento.GetFirstAttributeByName("Id").Value);
            Assert.Equal(("35", "2", Cnpj, "135240000000001", "Erro na digitacao do pedido"), (Valor(evento, "cOrgao"), Valor(evento, "tpAmb"), Valor(evento, "CNPJ"), Valor(evento, "nProt"), Valor(evento, "xJust")));
            Assert.True(AssinaturaConfere(evento));
            Assert.Equal("envEvento", handler.GenerateLote(evento, 42, false).Root.Name.LocalName);
        }

        [Fact]
        public async Task InutilizacaoXmlSefazHandler_GeraPedidoAssinado()
        {
            var handler = new InutilizacaoXmlSefazHandler(_cache, new XmlSignatureGenerator(), new InutilizacaoKeyGenerator(), _configuration);
            var payload = new DadosInutilizacao { Ano = 2024, Cnpj = Cnpj, Serie = 1, NNfIni = 10, NNfFin = 12, Versao = "4.00", XJust = "Falha na numeracao do sistema" };

            var pedido = await handler.SignAsync(await handler.TransformAsync(payload, Emissor(TipoProduto.NFCe)), NovoCertificado());

            Assert.Equal("ID3524" + Cnpj + "65001000000010000000012", pedido.GetFirstAttributeByName("Id").Value);
            Assert.Equal(("4.00", "35", "2", "INUTILIZAR"), (pedido.Root.Attribute("versao").Value, Valor(pedido, "cUF"), Valor(pedido, "tpAmb"), Valor(pedido, "xServ")));
            Assert.True(AssinaturaConfere(pedido));
        }

        [Fact]
        public async Task XmlSefazQrCodeBuilder_MontaUrlDaVersao2ComHashDoToken()
        {
            XNamespace ns = CommonConsts.NameSpaceSchemaNFCe;
            var nfe = new XElement(ns + "NFe", new XElement(ns + "infNFe", new XAttribute("versao", "4.00"), new XAttribute("Id", "NFe" + Chave),
                new XElement(ns + "ide", new XElement(ns + "mod", "65"), new XElement(ns + "dhEmi", "2024-05-10T10:00:00-03:00"), new XElement(ns + "tpAmb", "2")),
                new XElement(ns + "total", new XElement(ns + "vNF", "10.00"))));
            var wsSefaz = new WsSefazConfig { Produto = TipoProduto.NFCe, SefazActionType = SefazAction.QrCode, UF = "SP", Version = "4.00", Enviroment = SefazEnvironment.Homologacao };
            await _cache.SetAsync(CacheKeyNameBuilder.GenerateWsSefazKey(wsSefaz), new WsSefazCacheValue { UrlDanfe = "https://nfce.sefaz.sp.test/qrcode?", UrlDanfeVersao = "2", UrlDanfeConsulta = "https://nfce.sefaz.sp.test/consulta" });
            await _cache.SetAsync(CacheKeyNameBuilder.GenerateTokenKey(Cnpj, "SP"), new Token { IdGov = 1, Valor = "CSC-TESTE" });
            var builder = new XmlSefazQrCodeBuilder(_cache, new UrlDanfeGenerator(new BelvitiaTransform(), new XmlSignatureGenerator()));

            Assert.True(await builder.GenerateQrCodeAsync(nfe, Emissor(), null, new ConfigurationXml(_cache)));

            var parametros = Chave + "|2|2|1";
            var hash = Convert.ToHexString(SHA1.HashData(Encoding.ASCII.GetBytes(parametros + "CSC-TESTE"))).ToLowerInvariant();
            Assert.Equal("https://nfce.sefaz.sp.test/qrcode?p=" + parametros + "|" + hash, nfe.GetFirstElementByName("qrCode").Value);
            Assert.Equal("https://nfce.sefaz.sp.test/consulta", nfe.GetFirstElementByName("urlChave").Value);
        }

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
            Assert.Equal(("0.08", "007", Cnpj, "12345678909"), (infCFe.Attribute("versaoDadosEnt").Value, Valor(cfe, "numeroCaixa"), infCFe.Element("emit").Element("CNPJ").Value, infCFe.Element("dest").Element("CPF").Value));
            Assert.Equal(new[] { "ICMS00", "ICMSSN102" }, infCFe.Elements("det").Select(d => d.Element("imposto").Element("ICMS").Elements().Single().Name.LocalName));
            Assert.Equal(new[] { "0.0165", "0.0760" }, new[] { Valor(cfe, "pPIS"), Valor(cfe, "pCOFINS") });
            Assert.Equal(("01", "50.00", "3.10"), (Valor(cfe, "cMP"), Valor(cfe, "vMP"), Valor(cfe, "vCFeLei12741")));
        }

        [Fact]
        public async Task CancelamentoCfeXmlSefazHandler_MontaCFeCanc()
        {
            var handler = new CancelamentoCfeXmlSefazHandler(_cache, new XmlSignatureGenerator(), _configuration);
            var payload = new DadosCfeCancelamento { ChNFe = Chave, SignAC = "ASSINATURA-AC", NumeroCaixa = 3, CNPJDest = " 12345678909 " };

            var canc = await handler.TransformAsync(payload, Emissor(TipoProduto.CFe));

            Assert.Equal("CFe" + Chave, canc.Root.Element("infCFe").Attribute("chCanc").Value);
            Assert.Equal((Cnpj, "003", "12345678909"), (Valor(canc, "CNPJ"), Valor(canc, "numeroCaixa"), Valor(canc, "CPF")));
        }
    }
}
