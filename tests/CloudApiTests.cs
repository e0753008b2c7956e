/*
 * Runs the client's NFe, NFCe, NFEntrada, Mid and Servicos commands end to end against the cloud
 * API server of this solution. Each test gets a fresh database in its own folder, loaded with the
 * sample configuration whose port 5080 is replaced by a free port. A CloudApiServer starts on that
 * port with the sample's login and the issuer read back from the database. Executa turns non-text
 * arguments into JSON files, runs the client's start and deserializes what it prints; tests check
 * the returned codes and, where state matters, the database rows through the DAL classes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Client.BMD;
using Client.BMD.Context;
using Client.Common.External.Model;
using Client.Common.Models;
using Client.DAL;
using Client.Tools.IO;
using CloudApi;
using Microsoft.EntityFrameworkCore;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;
using MidaZa.Domain.Models.RequestPayload.Consulta;
using MidaZa.Domain.Models.RequestPayload.Inutilizacao;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The client's cloud jobs through its start (Client.Program.Executar) on the sample
    /// configuration, with the cloud API stand-in started on a free port with the sample's issuer
    /// and login.
    /// </summary>
    [Collection("ClientDatabase")]
    public class CloudApiTests : IDisposable
    {
        /// <summary>
        /// The issuer's CNPJ in the sample configuration; the note builders, queries and payloads
        /// use it, and received notes are rewritten to it.
        /// </summary>
        private const string Cnpj = "11222333000181";
        private readonly string _pasta = Path.Combine(Path.GetTempPath(), "cloudapi-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A free port is taken once per instance, and so per test; the login test reuses it when
        /// it restarts the server.
        /// </summary>
        private readonly int _porta = ClientBllTests.PortaLivre();
        private readonly DadosEmissor _emissor;
        /// <summary>
        /// Not readonly because the login test replaces the server with one expecting another
        /// password; Dispose stops whichever is current.
        /// </summary>
        private CloudApiServer _nuvem;

        public CloudApiTests()
        {
            AppDirectories.DataBase = Path.Combine(_pasta, "DataBase");
            AppDirectories.Log = Path.Combine(_pasta, "Log");
            Client.Program.Executar([], new StringWriter(), new StringWriter());
            using var db = new ClientCoreDBContext();
            var exemplo = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../011_Client/exemplo.sql"));
            db.Database.ExecuteSqlRaw(exemplo.Replace("5080", _porta.ToString()).Replace("{", "{{").Replace("}", "}}"));
            // The issuer is read back after the script runs, so the server starts with exactly the
            // issuer data the client holds.
            _emissor = JsonConvert.DeserializeObject<DadosEmissor>(new EmitDal(db).GetAll().Single().dadosEmissor);
            _nuvem = CloudApiServer.Start(_porta, "pdv", "senha-pdv", _emissor);
        }

        public void Dispose() => _nuvem.Dispose();

        /// <summary>Runs the start with the arguments (objects go in .json files) and reads its printed result.</summary>
        private T Executa<T>(params object[] argumentos)
        {
            // Strings pass through as command-line text; any other argument is written to a JSON
            // file by Arquivo and replaced by that file's path.
            var textos = argumentos.Select((a, i) => a as string ?? Arquivo(i, a)).ToArray();
            var saida = new StringWriter();
            var erro = new StringWriter();
            Assert.True(Client.Program.Executar(textos, saida, erro) == 0, erro.ToString());
            return JsonConvert.DeserializeObject<T>(saida.ToString());
        }

        private string Arquivo(int indice, object valor)
        {
            // A GUID in the name keeps repeated calls with the same index from overwriting each
            // other's file.
            var caminho = Path.Combine(_pasta, $"arg{indice}-{Guid.NewGuid():N}.json");
            File.WriteAllText(caminho, JsonConvert.SerializeObject(valor));
            return caminho;
        }

        /// <summary>
        /// Each item's amounts follow from quantity and price: for 2 × 15.5, vProd and the ICMS,
        /// PIS and COFINS bases are 31, and vICMS is 18% of that rounded to cents.
        /// </summary>
        private static ItemNFCe Item(string codigo, string nome, double quantidade, double preco) => new()
        {
            cProd = codigo, cEAN = "SEM GTIN", xProd = nome, NCM = "09012100", CFOP = 5102, uCom = "UN", qCom = quantidade, vUnCom = preco,
            vProd = quantidade * preco, orig = 0, CST_CSOSN = "00", pICMS = 18, vBC = quantidade * preco, vICMS = Math.Round(quantidade * preco * 0.18, 2),
            CST_PIS = "01", vBC_PIS = quantidade * preco, pPIS = 1.65, CST_COF = "01", vBC_COF = quantidade * preco, pCOFINS = 7.6, vTotTrib = 1
        };

        /// <summary>
        /// The two items add up to 31 + 4.25 = 35.25, the value given to vProd, vBC and vNF; the
        /// single payment of 50 is above that total, and dhEmi is the current time with its offset.
        /// </summary>
        private static DadosNFe NFe(long numero) => new()
        {
            CNPJ = Cnpj, serie = 1, nNF = numero, tpEmis = 1, natOp = "VENDA", dhEmi = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
            IDCONS = "98765432000198", xNome = "CLIENTE EXEMPLO SA", indIEDest = "9", GeraDanfe = true, DevolveXml = true,
            xLgr = "AV BRASIL", nro = "2000", xBairro = "JARDINS", cMun = 3509502, xMun = "CAMPINAS", UF = "SP", CEP = "13010000",
            ItemNFCeList = new List<IItemNFCe> { Item("001", "CAFE TORRADO 500G", 2, 15.5), Item("002", "ACUCAR CRISTAL 1KG", 1, 4.25) },
            vBC = 35.25, vICMS = 6.35, vProd = 35.25, vNF = 35.25, vTotTrib = 2,
            PagNFCeList = new List<PagNFCePayload> { new() { TPag = 1, VPag = 50 } }
        };

        [Fact]
        public void Login_RecusaCredenciaisQueANuvemNaoAceita()
        {
            // The server is replaced on the same port by one expecting another password, so the
            // client's stored login is refused.
            _nuvem.Dispose();
            _nuvem = CloudApiServer.Start(_porta, "pdv", "outra-senha", _emissor);

            var retorno = Executa<RetornoPadrao>("NFe", "Consulta", new DadosConsulta { Cnpj = Cnpj, NNF = 1, Serie = 1 }, "true");

            // The refusal surfaces as ERRAUT005 in xMotivo and is remembered in the configuration
            // as invalid credentials.
            Assert.Contains("ERRAUT005", retorno.xMotivo);
            using var db = new ClientCoreDBContext();
            Assert.True(new ConfiguracoesDal(db).GetConfiguracoes().UsuarioSenhaInvalidos);
        }

        [Fact]
        public void NFe_AutorizaJsonCorrigeCancelaConsultaEInutiliza()
        {
            // Note 7 is authorized from the JSON payload; the returned zipped XML holds one det
            // per item, the same protocol and a signature, and a DANFE comes back.
            var autorizada = Executa<RetornoPadrao>("NFe", "AutorizaJSON", NFe(7));
            Assert.Equal("100", autorizada.cStat);
            var proc = XDocument.Parse(autorizada.XmlCompactado.DecodeToZIP());
            Assert.Equal((2, autorizada.nProt), (proc.Descendants().Count(e => e.Name.LocalName == "det"), proc.GetFirstElementByName("nProt").Value));
            Assert.NotNull(proc.GetFirstElementByName("Signature"));
            Assert.NotEmpty(autorizada.Danfe);

            var evento = new DadosCancelamento { ChNFe = autorizada.chNFe, xCorrecao = "Endereco de entrega: Rua B, 20", XJust = "Venda desfeita pelo cliente" };
            // One event object serves both correction and cancellation: a correction letter is
            // accepted before the cancellation and answered 218 after it, and the consultation
            // then reports 101.
            Assert.Equal("135", Executa<RetornoPadrao>("NFe", "CartaCorrecao", evento).cStat);
            Assert.Equal("135", Executa<RetornoPadrao>("NFe", "Cancela", evento).cStat);
            Assert.Equal("218", Executa<RetornoPadrao>("NFe", "CartaCorrecao", evento).cStat);
            Assert.Equal("101", Executa<RetornoPadrao>("NFe", "Consulta", new DadosConsulta { Cnpj = Cnpj, NNF = 7, Serie = 1 }, "true").cStat);

            var inutilizacao = new DadosInutilizacao { Cnpj = Cnpj, Serie = 1, NNfIni = 8, NNfFin = 9, XJust = "Numeracao pulada no sistema", DevolveXml = true };
            // Numbers 8 to 9 were never used and are voided, and the zipped XML answered is model
            // 55.
            var inutilizada = Executa<RetornoPadrao>("NFe", "Inutiliza", inutilizacao);
            Assert.Equal("102", inutilizada.cStat);
            Assert.Equal("55", XDocument.Parse(inutilizada.XmlCompactado.DecodeToZIP()).GetFirstElementByName("mod").Value);
            // A range holding the already authorized number 7 is answered 241 instead.
            inutilizacao.NNfFin = 7;
            inutilizacao.NNfIni = 7;
            Assert.Equal("241", Executa<RetornoPadrao>("NFe", "Inutiliza", inutilizacao).cStat);

            // Of the notes 99 and 100 kept here, 100 is the last one, though "99" sorts after "100".
            using (var db = new ClientCoreDBContext())
            {
                var idEmit = (int)new EmitDal(db).GetAll().Single().Id_emit;
                foreach (var numero in new[] { "99", "100" })
                    new AutorizacoesPendentesDal(db).Save(new AutorizacoesPendentes
                    {
                        Id_produto = (int)TipoProduto.NFe, Id_emit = idEmit, xml = "<NFe/>", numeroNota = numero, serie = "1",
                        Lx_status = (int)StatusContingencia.Terminado, data = DateTime.Now, dataLimite = DateTime.Now
                    });
            }
            Assert.Equal("100", Executa<RetornoPadrao>("NFe", "GetUltimaNota", Cnpj, "1").UltimoDocumento);
        }
            /// <summary>
            /// Today's date in the yyyy-MM-dd form the period filters use.
            /// </summary>
            private static string Hoje => DateTime.Today.ToString("yyyy-MM-dd");

        /// <summary>
        /// Authorizes, through AutorizaXml, the XML that ClientBllTests.NFCeDoDia builds for the
        /// given number.
        /// </summary>
        private RetornoPadrao NFCe(long numero) => Executa<RetornoPadrao>("NFCe", "AutorizaXml", ClientBllTests.NFCeDoDia(numero));

        [Fact]
        public void Mid_RespondeDasNotasAutorizadasNaExecucao()
        {
            // Two NFC-e are issued in this run, 20 kept and 21 cancelled, and every Mid query
            // below must answer from those two.
            Assert.Equal("100", NFCe(20).cStat);
            var cancelada = NFCe(21);
            Assert.Equal("135", Executa<RetornoPadrao>("NFCe", "Cancela", new DadosCancelamento { ChNFe = cancelada.chNFe, XJust = "Venda cancelada no caixa" }).cStat);
            var periodo = new { CNPJ = Cnpj, DataInicial = Hoje, DataFinal = Hoje };

            // The last number is the cancelled 21, so cancelled notes still count for the
            // numbering.
            Assert.Equal("21", Executa<RetornoPadrao>("NFCe", "GetUltimaNota", Cnpj, "1").UltimoDocumento);
            var fechamento = Executa<List<DadosConsultaFechamento>>("Mid", "ConsultaFechamento", periodo).Single();
            Assert.Equal((1, 1), (fechamento.Autorizadas, fechamento.Canceladas));
            var sintetico = Executa<List<DadosConsultaNf>>("Mid", "ConsultaNfSintetico", new { CNPJ = Cnpj, Produto = 2, DataInicial = Hoje, DataFinal = Hoje }).Single();
            // The summary for product 2 covers the range 20 to 21 with two issued notes.
            Assert.Equal(("20", "21", 2), (sintetico.NfNumeroInicial, sintetico.NfNumeroFinal, sintetico.TotalEmitidas));
            var canceladas = Executa<RetornoNotasCanceladasInutilizadas>("Mid", "ConsultaNotasInutilizadasCanceladas", new { cnpj = Cnpj });
            Assert.Equal(cancelada.chNFe, (string)canceladas.Dados["Canceladas"][0]["chNFe"]);
            Assert.Equal(21, (int)Executa<RetornoNotasRangeStatus>("Mid", "ConsultaNotasRange", new { cnpj = Cnpj }).Dados["Faixas"][0]["nNFFin"]);
            Assert.Equal("2 nota(s) do emitente.", Executa<NotaDetalheCabecalho>("Mid", "GetNotaDetalhes", new { CNPJ = Cnpj }).Message);
            // The scheduling answer is a tuple whose first item's Mensagem counts the two
            // documents.
            Assert.Contains("2 documento(s)", Executa<Newtonsoft.Json.Linq.JObject>("Mid", "AgendarDownload",
                new { CNPJ = Cnpj, IdProduto = 2, DataInicial = Hoje, DataFinal = Hoje, Email = "fiscal@loja.test" })["Item1"]["Mensagem"].ToString());
            Assert.Equal("Os dados do PDV foram enviados para a Nuvem.", Executa<RetornoPadrao>("Mid", "EnviaDadosPdv", new { Nome = "CAIXA 1", Versao = "1.0", IdSolucao = 7 }).xMotivo);

            using var rsa = System.Security.Cryptography.RSA.Create(2048);
            var validade = DateTime.Today.AddMonths(6);
            // A self-signed certificate for the issuer, valid from yesterday until six months
            // ahead, is exported as a PFX and uploaded.
            var pfx = new System.Security.Cryptography.X509Certificates.CertificateRequest("CN=LOJA EXEMPLO LTDA:" + Cnpj, rsa, System.Security.Cryptography.HashAlgorithmName.SHA256,
                System.Security.Cryptography.RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTime.Today.AddDays(-1), validade).Export(System.Security.Cryptography.X509Certificates.X509ContentType.Pfx, "1234");
            Assert.Equal("M0000", Executa<RetornoPadrao>("Mid", "UploadCertificadoC", new { CNPJ = Cnpj, Certificado = Convert.ToBase64String(pfx), Senha = "1234" }).cStat);
            using (var db = new ClientCoreDBContext())
            {
                var emit = new EmitDal(db).GetAll().Single();
                // A date in the stored issuer data is moved back; the validity answered afterwards
                // must still start with the uploaded certificate's end date, so it does not come
                // from that edited text.
                emit.dadosEmissor = emit.dadosEmissor.Replace("2030-12-31T00:00:00", "2020-01-01T00:00:00");
                new EmitDal(db).Update(emit);
            }
            Assert.StartsWith(validade.ToString("yyyy-MM-dd"), Executa<RetornoPadrao>("NFCe", "GetValidadeCertificado", new DadosConsulta { Cnpj = Cnpj }).dhRetorno);
        }

        [Fact]
        public void NFEntrada_RecebeManifestaEListaAsNotasDoDestinatario()
        {
            // A sample processed NF-e is received with every occurrence of the other CNPJ replaced
            // by the issuer's.
            var recebida = new DadosXml { Xml = DanfeDocuments.NfeProc(false).Replace("98765432000198", Cnpj) };
            Assert.Equal("M0075", Executa<RetornoPadrao>("NFEntrada", "RecebeNF", recebida).cStat);

            // Event 210200 on the received key is accepted.
            var confirmacao = new DadosCancelamento { ChNFe = DanfeDocuments.NfeKey, CNPJDest = Cnpj, TpEvento = 210200 };
            Assert.Equal("135", Executa<RetornoPadrao>("NFEntrada", "Manifesta", confirmacao).cStat);
            // Changing the number inside the key gives a note the client never received: Manifesta
            // answers 217 for it, while ManifestaSemNFe accepts the manifestation without the
            // note.
            var semNFe = new DadosCancelamento { ChNFe = DanfeDocuments.NfeKey.Replace("0000004561", "0000004571"), CNPJDest = Cnpj, TpEvento = 210210 };
            Assert.Equal("217", Executa<RetornoPadrao>("NFEntrada", "Manifesta", semNFe).cStat);
            Assert.Equal("135", Executa<RetornoPadrao>("NFEntrada", "ManifestaSemNFe", semNFe).cStat);

            var lista = Executa<DadosNfEntradaRetorno>("NFEntrada", "ConsultaNFeEntradaLista", new { cnpjEmissor = Cnpj });
            // The list holds only the received note, reported with its confirmation.
            Assert.Equal((1, DanfeDocuments.NfeKey + ": Confirmacao da Operacao"), (lista.codigo, lista.mensagem));
        }

        [Fact]
        public void NFe_EnviaEfdReinfERecebeUmaRespostaPorEvento()
        {
            var periodo = DateTime.Today.AddMonths(-1).ToString("yyyy-MM");
            // Four events: R-1000, R-2010 with last month's period, R-2010 without a period and
            // S-1200; one answer comes back per event in the same order.
            var eventos = new object[] { new { Evento = "R-1000" }, new { Evento = "R-2010", PerApur = periodo }, new { Evento = "R-2010" }, new { Evento = "S-1200" } };

            var retorno = Executa<List<RetornoEfdReinf>>("NFe", "Envia_EFD_Reinf", new { CNPJ = Cnpj, Eventos = eventos });

            // The first two are accepted with code 0; the period-less R-2010 is refused for its
            // period, and S-1200 is refused as well.
            Assert.Equal(["0", "0", "1", "1"], retorno.Select(r => r.codigo));
            Assert.Contains($"R-2010 - Retencao previdenciaria - servicos tomados de {periodo}) recebido, recibo", retorno[1].descricao);
            Assert.Contains("período de apuração inválido", retorno[2].descricao);
        }

        [Fact]
        public void NFe_AutorizaERecebeANotaDeEntrada()
        {
            // Entrada turns a note of the day into an entry note by setting tpNF to 0.
            DadosXml Entrada(long numero) => new() { Xml = ClientBllTests.NotaDoDia(false, numero).Xml.Replace("<tpNF>1</tpNF>", "<tpNF>0</tpNF>") };
            Assert.Equal("100", Executa<RetornoPadrao>("NFe", "Autoriza", Entrada(31)).cStat);

            // Note 31 is only authorized; note 30 is sent with the extra "true" argument, and only
            // that one must appear in the entry list, still without manifestation.
            var recebida = Executa<RetornoPadrao>("NFe", "Autoriza", Entrada(30), "true");

            Assert.Equal("100", recebida.cStat);
            var lista = Executa<DadosNfEntradaRetorno>("NFEntrada", "ConsultaNFeEntradaLista", new { cnpjEmissor = Cnpj });
            Assert.Equal((1, recebida.chNFe + ": Sem manifestação"), (lista.codigo, lista.mensagem));
        }

        [Fact]
        public void Servicos_EnviaSoAsNotasPendentesDeContingencia()
        {
            using (var db = new ClientCoreDBContext())
            {
                var idEmit = (int)new EmitDal(db).GetAll().Single().Id_emit;
                // Note 50 waits in contingency and 51 is already finished, so only 50 may be sent.
                foreach (var (numero, status) in new[] { (50, StatusContingencia.Contingencia_Nota_Pendente), (51, StatusContingencia.Terminado) })
                    new AutorizacoesPendentesDal(db).Save(new AutorizacoesPendentes
                    {
                        Id_produto = (int)TipoProduto.NFe, Id_emit = idEmit, xml = ClientBllTests.NotaDoDia(false, numero).Xml, numeroNota = numero.ToString(),
                        serie = "1", Lx_status = (int)status, data = DateTime.Now, dataLimite = DateTime.Now
                    });
            }

            // The first run sends exactly one note and the second finds nothing left, so a sent
            // note leaves the pending state.
            Assert.Equal("100", Executa<List<RetornoPadrao>>("Servicos").Single().cStat);
            Assert.Empty(Executa<List<RetornoPadrao>>("Servicos"));

            using var banco = new ClientCoreDBContext();
            Assert.Equal([(int)StatusContingencia.Terminado, (int)StatusContingencia.Terminado],
                new AutorizacoesPendentesDal(banco).GetAll().OrderBy(p => p.numeroNota).Select(p => p.Lx_status));
            // The finished row is left untouched, with no return stored.
            Assert.Null(new AutorizacoesPendentesDal(banco).GetAll().Single(p => p.numeroNota == "51").retorno);
        }

        /// <summary>
        /// The background command sends an NFC-e issued offline, an incomplete process and a
        /// reconciliation that could not reach the cloud; each row changes state. With the cloud
        /// unreachable, a note gets the simulated M0020 with its key.
        /// </summary>
        [Fact]
        public void Servicos_EnviaOQueFicouPendente()
        {
            var autorizada = NFCe(40);
            // The reconciliation payload reuses note 40's key and protocol with one payment dated
            // today.
            var conciliacao = new { autorizada.chNFe, Protocolo = autorizada.nProt, DetPagList = new[] { new { tPag = 17, vPag = 35.25, dPag = Hoje } } };
            using (var db = new ClientCoreDBContext())
                db.Database.ExecuteSqlRaw("UPDATE configuracoes SET modoOffline = 1");
            // In offline mode the NFC-e is issued in contingency with M0034, a DANFE, and a key
            // whose nine-digit number field at index 25 carries 41.
            var offline = NFCe(41);
            Assert.Equal(("M0034", "000000041"), (offline.cStat, offline.chNFe.Substring(25, 9)));
            Assert.NotEmpty(offline.Danfe);
            using (var db = new ClientCoreDBContext())
            {
                var idEmit = (int)new EmitDal(db).GetAll().Single().Id_emit;
                // A pending incomplete process for number 42 is added for Servicos to resolve.
                new NotaProcessoIncompletoDal(db).Save(new NotaProcessoIncompleto
                {
                    id_produto = 2, id_emit = idEmit, numeroNota = "42", serie = "1", tpAmb = 2, data = DateTime.Now, lx_status_nota = (int)StatusNotaProcessoIncompleto.Pendente
                });
                db.Database.ExecuteSqlRaw("UPDATE configuracoes SET modoOffline = 0");
                // Leaving offline mode but pointing the cloud URL at a free port with no server
                // makes every cloud call fail to connect.
                db.Database.ExecuteSqlRaw("UPDATE comunicacoes SET URL = {0}", $"http://127.0.0.1:{ClientBllTests.PortaLivre()}/");
            }

            var semNuvem = NFCe(43);
            Assert.Equal(("M0020", "000000043"), (semNuvem.cStat, semNuvem.chNFe.Substring(25, 9)));
            // The reconciliation fails the same way and is answered C0005, leaving a pending
            // reconciliation for Servicos.
            Assert.Equal("C0005", Executa<RetornoPadrao>("NFCe", "GeraEventoConciliacaoFinanceiraAsync", conciliacao, "Emissao").cStat);
            using (var db = new ClientCoreDBContext())
                db.Database.ExecuteSqlRaw("UPDATE comunicacoes SET URL = {0}", $"http://127.0.0.1:{_porta}/");

            Executa<List<RetornoPadrao>>("Servicos");

            using var banco = new ClientCoreDBContext();
            // Afterwards the single pending authorization is marked sent, note 41 is stored with
            // status 100, the incomplete process moves to cancellation processing and the
            // reconciliation is marked ECONF.
            Assert.Equal((int)StatusContingencia.Contingencia_Nota_Enviado, new AutorizacoesPendentesDal(banco).GetAll().Single().Lx_status);
            Assert.Equal("100", new RetornoAutorizacoesDal(banco).GetQuery().Single(r => r.numeroNota == 41).CodStatus);
            Assert.Equal((int)StatusNotaProcessoIncompleto.ProcessandoCancelamento, new NotaProcessoIncompletoDal(banco).GetAll().Single().lx_status_nota);
            Assert.Equal((int)StatusSincronizacaoMid.ECONF, new ConciliacaoPendenteDal(banco).GetAll().Single().LxStatus);
        }
    }
}
