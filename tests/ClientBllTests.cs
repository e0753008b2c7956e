using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using CloudApi;
using Client.BLL.Produtos;
using Client.BMD;
using Client.BMD.Context;
using Client.Common.Helpers;
using Client.Common.Logs;
using Client.Common.Models;
using Client.DAL;
using Client.DAL.SettingsDomain;
using Client.Tools.IO;
using DanfeGenerator.FastReport;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;
using MidaZa.Domain.Models.RequestPayload.Consulta;
using MidaZa.Domain.Models.RequestPayload.Inutilizacao;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The client's products on a SQLite database of their own, talking to the cloud API stand-in
    /// started on a free port with the issuer and the login of the database.
    /// </summary>
    [Collection("ClientDatabase")]
    public class ClientBllTests : IDisposable
    {
        private const string Cnpj = "11222333000181";
        private readonly ClientCoreDBContext _db;
        private readonly LoggerAdapter _logger;
        private readonly CloudApiServer _nuvem;

        public ClientBllTests()
        {
            // xUnit creates a new instance for each test, and the Guid makes this folder unique,
            // so each test gets its own database and log folder.
            var pasta = Path.Combine(Path.GetTempPath(), "clientbll-" + Guid.NewGuid().ToString("N"));
            AppDirectories.DataBase = Path.Combine(pasta, "DataBase");
            AppDirectories.Log = Path.Combine(pasta, "Log");
            _logger = new LoggerAdapter(AppDirectories.Log);
            _db = new ClientCoreDBContext();
            var database = new DatabaseSqlite(_db);
            // Creates the schema only when the check finds no database yet.
            if (!database.VerificaSeExisteBancoDeDados()) database.GerarDataBase();

            // A token the cloud never gave: the first call is refused and the client logs in again.
            var headers = Enumerable.Range(0, 5).Select(i => new Dictionary<string, string> { ["H" + i] = "v" + i });
            // The port is chosen before the server starts, so the URL saved here and the server
            // started at the end of the constructor agree.
            var porta = PortaLivre();
            new ComunicacoesDal(_db).Save(new Comunicacoes { URL = $"http://127.0.0.1:{porta}/", ordem = 1, token_autenticacao = JsonSerializerHelper.Serialize(headers) });
            var autenticacao = new AutenticacaoDal(_db).Get();
            (autenticacao.UserName, autenticacao.Password, autenticacao.applicationId) = ("pdv", "senha", "pdv-app");
            new AutenticacaoDal(_db).Update(autenticacao);
            var config = new ConfiguracoesDal(_db).GetConfiguracoes();
            // Both folders are created under the test folder so the configuration points at
            // directories that exist.
            config.IntegradorInput = Directory.CreateDirectory(Path.Combine(pasta, "Input")).FullName;
            config.IntegradorOutput = Directory.CreateDirectory(Path.Combine(pasta, "Output")).FullName;
            new ConfiguracoesDal(_db).Update(config);
            _nuvem = CloudApiServer.Start(porta, "pdv", "senha", Emissor(e => { }));
        }

        /// <summary>
        /// Binding port 0 lets the operating system pick a free loopback port, which is read and
        /// then released for the caller to use.
        /// </summary>
        public static int PortaLivre()
        {
            var porta = new TcpListener(IPAddress.Loopback, 0);
            porta.Start();
            var numero = ((IPEndPoint)porta.LocalEndpoint).Port;
            porta.Stop();
            return numero;
        }

        public void Dispose()
        {
            _nuvem.Dispose();
            _db.Dispose();
        }

        /// <summary>
        /// Builds the default issuer: SP, ambiente 2, five days of back-dating, SAT not used, and
        /// products 1 and 2 active. The adjustment is applied before the data is serialized into
        /// the Emit row. Each call starts again from these defaults, so changes do not pile up
        /// between calls.
        /// </summary>
        private DadosEmissor Emissor(Action<DadosEmissor> ajuste)
        {
            var dados = new DadosEmissor
            {
                CnpjCpf = Cnpj, UF = "SP", Ambiente = 2, Dias_Retroacao_Emissao_NFe = 5, Estado_Utiliza_CFe_SAT = 0,
                Emissor_Situacao_ProdutosList = new() { new() { Produto = 1, Ativo = 1 }, new() { Produto = 2, Ativo = 1 } }
            };
            ajuste(dados);
            // Updates the first Emit row when one exists, since Id_emit 0 marks one not yet saved;
            // otherwise it saves a new row for Cnpj.
            var emit = new EmitDal(_db).GetAll().FirstOrDefault() ?? new Emit { CNPJ = Cnpj };
            emit.dadosEmissor = dados.Serialize();
            if (emit.Id_emit == 0) new EmitDal(_db).Save(emit); else new EmitDal(_db).Update(emit);
            return dados;
        }

        private Contexto NFCe() => new(NFCe2());

        /// <summary>
        /// A new client object is built on every call, so each operation reads the issuer and
        /// configuration as they are stored at that moment.
        /// </summary>
        private NFCe NFCe2() => new(_db, "127.0.0.1", _logger, new HttpClientEvo("pdv-app"), new DanfeGeneratorFactory());

        /// <summary>
        /// A minimal unsigned note whose model appears both in ide/mod and inside the Id, with the
        /// given emission date and the test issuer in emit.
        /// </summary>
        private static DadosXml Nota(string modelo, DateTime emissao) => new()
        {
            Xml = $"<NFe><infNFe Id=\"NFe35240111222333000181{modelo}0010000000101000000108\" versao=\"4.00\"><ide><mod>{modelo}</mod>" +
                  $"<serie>1</serie><nNF>10</nNF><dhEmi>{emissao:yyyy-MM-ddTHH:mm:sszzz}</dhEmi><tpEmis>1</tpEmis><tpAmb>2</tpAmb>" +
                  $"</ide><emit><CNPJ>{Cnpj}</CNPJ></emit></infNFe></NFe>"
        };

        /// <summary>
        /// The three refusals come from three separate issuer states. First the issuer is inactive,
        /// giving M0002 with its reason. Then product 2 is missing, giving M0010. Then product 2 is
        /// present but inactive, giving M0011. The final Assert.Empty shows none of these was
        /// stored as an authorization.
        /// </summary>
        [Fact]
        public void Autoriza_RecusaEmissorInativoEProdutoNaoHabilitado()
        {
            Emissor(e => { e.Inativo = 1; e.MotivoInativacao = "Emissor bloqueado"; });
            var inativo = NFCe().Autoriza(Nota("65", DateTime.Now));
            Assert.Equal(("M0002", "Emissor bloqueado"), (inativo.cStat, inativo.xMotivo));

            Emissor(e => e.Emissor_Situacao_ProdutosList.RemoveAll(p => p.Produto == 2));
            Assert.Equal("M0010", NFCe().Autoriza(Nota("65", DateTime.Now)).cStat);

            // Index 1 is product 2, because the defaults list product 1 first. Inativo is back to
            // 0 here, since Emissor starts from the defaults.
            Emissor(e => e.Emissor_Situacao_ProdutosList[1].Ativo = 0);
            Assert.Equal("M0011", NFCe().Autoriza(Nota("65", DateTime.Now)).cStat);
            Assert.Empty(new RetornoAutorizacoesDal(_db).GetQuery());
        }

        [Fact]
        public void Autoriza_NFeRecusaEmissaoAlemDosDiasDeRetroacao()
        {
            var nfe = new Contexto(new NFe(_db, _logger, new DanfeGeneratorFactory(), new HttpClientEvo("app")));
            // The default issuer allows five days of back-dating, so a note from six days ago is
            // one day too old.
            var retorno = nfe.Autoriza(Nota("55", DateTime.Today.AddDays(-6)));

            Assert.Equal(new Erros().RetornaCodErro(CodigosErro.EMIT_NAOHABILITADO_DATA_RETRO), retorno.cStat);
            // The refusal text carries the rejected date formatted as dd/MM/yyyy.
            Assert.Contains(DateTime.Today.AddDays(-6).ToString("dd/MM/yyyy"), retorno.xMotivo);
        }

        /// <summary>An NFC-e of today with two items and its QR code, numbered as asked.</summary>
        public static DadosXml NFCeDoDia(long numero) => NotaDoDia(true, numero);

        /// <summary>The sample NFC-e or NF-e of the DANFE tests, issued today by the client's issuer with the number given.</summary>
        public static DadosXml NotaDoDia(bool nfce, long numero) => new()
        {
            GeraDanfe = true,
            Xml = Regex.Match(DanfeDocuments.NfeProc(nfce), "<NFe>.*</NFe>").Value.Replace("12345678000195", Cnpj)
                .Replace("<NFe>", "<NFe xmlns=\"http://www.portalfiscal.inf.br/nfe\">")
                .Replace("2024-01-15T10:30:00-03:00", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"))
                .Replace($"<nNF>{(nfce ? 123 : 456)}</nNF>", $"<nNF>{numero}</nNF>").Replace(nfce ? "000000123" : "000000456", numero.ToString("D9"))
        };

        /// <summary>
        /// One NFC-e goes through the whole cycle. Number 10 is authorized with a 15-character
        /// protocol and a PDF DANFE, since GeraDanfe is set. The query by number and series gives
        /// back the same protocol. Cancelling gives 135, and voiding number 11 gives 102.
        /// </summary>
        [Fact]
        public void NFCe_AutorizaConsultaCancelaEInutilizaPelaNuvem()
        {
            var autorizada = NFCe().Autoriza(NFCeDoDia(10));
            Assert.Equal(("100", 15), (autorizada.cStat, autorizada.nProt?.Length));
            Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(autorizada.Danfe));
            var chave = autorizada.chNFe;

            var consulta = NFCe().Consulta(new DadosConsulta { Cnpj = Cnpj, NNF = 10, Serie = 1 }, true, true);
            Assert.Equal(("100", autorizada.nProt), (consulta.cStat, consulta.nProt));

            var cancela = NFCe().Cancela(new DadosCancelamento { ChNFe = chave, XJust = "Cancelamento de teste" });
            Assert.Equal("135", cancela.cStat);
            // Single() holds because only the authorized note has a row at this point, and its
            // situation must now be Cancelada.
            Assert.Equal((int)SituacaoNota.Cancelada, new RetornoAutorizacoesDal(_db).GetQuery().Single().situacao);

            var inutiliza = NFCe().Inutiliza(new DadosInutilizacao { Cnpj = Cnpj, Serie = 1, NNfIni = 11, NNfFin = 11, XJust = "Numeracao pulada" });
            Assert.Equal("102", inutiliza.cStat);
            // Voiding adds a row of its own for number 11.
            Assert.Equal((int)SituacaoNota.Inutilizada, new RetornoAutorizacoesDal(_db).GetQuery().Single(r => r.numeroNota == 11).situacao);
        }

        /// <summary>
        /// The note is authorized and cancelled first. Then the issuer's SAP endpoint is pointed at
        /// a local HttpListener, and TipoIntegracao is set to 2 before IntegrarCupom sends both
        /// documents.
        /// </summary>
        [Fact]
        public void Mid_IntegrarCupomEnviaAoSapAAutorizacaoEOCancelamentoComoXmlEmBase64()
        {
            var chave = NFCe().Autoriza(NFCeDoDia(10)).chNFe;
            Assert.Equal("135", NFCe().Cancela(new DadosCancelamento { ChNFe = chave, XJust = "Cancelamento de teste" }).cStat);
            var porta = PortaLivre();
            Emissor(e => (e.Endereco_API_SAP, e.Usuario_API_SAP) = ($"http://127.0.0.1:{porta}/", "sap|senha"));
            var config = new ConfiguracoesDal(_db).GetConfiguracoes();
            config.TipoIntegracao = 2;
            new ConfiguracoesDal(_db).Update(config);
            // The ERP's SAP API: keeps each body, base64-decoded, and accepts the authorization
            // with a list and the cancellation with one object.
            using var sap = new HttpListener();
            sap.Prefixes.Add($"http://127.0.0.1:{porta}/");
            sap.Start();
            var corpos = new System.Collections.Concurrent.ConcurrentQueue<string>();
            // The listener loop runs on a background task so IntegrarCupom can block the test
            // thread. A concurrent queue carries the decoded bodies from that task to the asserts.
            System.Threading.Tasks.Task.Run(() =>
            {
                while (sap.IsListening)
                {
                    var pedido = sap.GetContext();
                    // Each body is queued before the answer is written, so once the client has its
                    // answer the body is already in the queue.
                    corpos.Enqueue(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(new StreamReader(pedido.Request.InputStream).ReadToEnd())));
                    using var resposta = new StreamWriter(pedido.Response.OutputStream);
                    // The count is read after the queue grows, so the first request, the
                    // authorization, sees 1 and gets a list; later requests get a single object.
                    resposta.Write(corpos.Count == 1 ? "[{\"StatusProcessamento\":\"S\"}]" : "{\"StatusProcessamento\":\"S\"}");
                }
            });

            new Mid(_db, "127.0.0.1", _logger).IntegrarCupom(new DadosConsulta { Cnpj = Cnpj, Serie = 1, NNF = 10 });

            // Two bodies are expected, and the second is the cancellation event 110111.
            Assert.Equal(2, corpos.Count);
            Assert.Contains("<tpEvento>110111</tpEvento>", corpos.Last());
        }

        /// <summary>
        /// Another issuer gets 101 pending notes from yesterday and the client's issuer gets one
        /// from now, numbered 500. Filtering by Cnpj must return that note alone, even though more
        /// than a hundred rows of the other issuer come before it by date.
        /// </summary>
        [Fact]
        public void Contingencia_FiltroPorCnpjVaiAlemDasCemNotasDosOutrosEmissores()
        {
            var outro = new Emit { CNPJ = "99888777000166", dadosEmissor = "{}" };
            new EmitDal(_db).Save(outro);
            var dal = new AutorizacoesPendentesDal(_db);
            var ontem = DateTime.Now.AddDays(-1);
            for (var i = 0; i < 101; i++)
                dal.Save(new AutorizacoesPendentes { Id_produto = 2, xml = "<NFe/>", data = ontem, dataLimite = ontem, numeroNota = i.ToString(), serie = "1", Lx_status = 1, Id_emit = outro.Id_emit });
            dal.Save(new AutorizacoesPendentes { Id_produto = 2, xml = "<NFe/>", data = DateTime.Now, dataLimite = DateTime.Now, numeroNota = "500", serie = "1", Lx_status = 1, Id_emit = new EmitDal(_db).GetByCnpj(Cnpj).Id_emit });

            var lista = new Client.BLL.AutorizacoesPendentesBll(_db).GetContigenciaOffFiltros(new Client.BLL.Models.Filtros { Cnpj = Cnpj });

            Assert.Equal("500", Assert.Single(lista).numeroNota);
        }

        /// <summary>
        /// After one host is saved, saving an empty list returns an empty string, leaves no hosts
        /// and sets ultimaAlteracaoHostSAT.
        /// </summary>
        [Fact]
        public void HostsSat_ListaVaziaApagaOsHostsEMarcaAAlteracao()
        {
            var hosts = new Client.BLL.HostComunicacaoSatBll(_db);
            hosts.Salvar(new HostComunicacaoSat { url = "http://127.0.0.1:1/", prioridade = 1, tempoEstabilizacao = 5 });

            Assert.Equal("", hosts.Salvar(new List<HostComunicacaoSat>()));
            Assert.Empty(hosts.GetHostComunicacaoSat());
            Assert.NotNull(new ConfiguracoesDal(_db).GetConfiguracoes().ultimaAlteracaoHostSAT);
        }

        [Fact]
        public void NFCe_CancelaRecusaNotaQueOClientNaoTem()
        {
            // This key was never authorized in this test's database.
            var retorno = NFCe().Cancela(new DadosCancelamento { ChNFe = "35240111222333000181650010000000991000000995", XJust = "Cancelamento de teste" });

            Assert.Equal(new Erros().RetornaCodErro(CodigosErro.NAO_ENCONTRADO_REGISTRO), retorno.cStat);
        }
    }
}
