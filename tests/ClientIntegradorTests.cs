/*
 * Runs the client's MF-e, NFC-e and VFP-e commands end to end against the Integrador program of
 * this solution, started in-process on the Input and Output folders of a fresh client database.
 * The constructor creates the database through the client's start with no arguments. It points the
 * stored configuration at two temporary folders and starts the Integrador there, so every request
 * the client writes is answered in Output. Each test calls Executa, which fails on a nonzero exit
 * code, and reads the printed JSON; Dispose stops the Integrador.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Client.BLL;
using Client.BLL.Classes.IntegradorFiscal;
using Client.BMD;
using Client.BMD.Context;
using Client.Common.Helpers;
using Client.Common.Models;
using Client.DAL;
using Client.Tools.IO;
using Microsoft.EntityFrameworkCore;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    /// <summary>
    /// MF-e, NFC-e and VFP-e through the client's start, talking to the Integrador stand-in through
    /// the Input and Output folders of a temporary client database.
    /// </summary>
    [Collection("ClientDatabase")]
    public class ClientIntegradorTests : IDisposable
    {
        /// <summary>
        /// Sample requests and scripts live in 011_Client/integrador under the folder
        /// RepositoryRoot finds; Exemplo resolves names against it, so "../exemplo.sql" reaches
        /// 011_Client itself.
        /// </summary>
        private static readonly string Exemplos = Path.Combine(ClientStartTests.RepositoryRoot(), "011_Client", "integrador");
        private readonly string _entrada;
        private readonly IDisposable _integrador;

        public ClientIntegradorTests()
        {
            // xUnit builds a new instance for each test, so every test gets its own GUID-named
            // folder and with it its own database, logs and Integrador folders.
            var pasta = Path.Combine(Path.GetTempPath(), "clientintegrador-" + Guid.NewGuid().ToString("N"));
            AppDirectories.DataBase = Path.Combine(pasta, "DataBase");
            AppDirectories.Log = Path.Combine(pasta, "Log");
            // With no arguments the start only creates the database and returns 2, as
            // ClientStartTests checks; the result is ignored here.
            Client.Program.Executar([], new StringWriter(), new StringWriter());

            using var db = new ClientCoreDBContext();
            var config = new ConfiguracoesDal(db).GetConfiguracoes();
            (config.IntegradorInput, config.IntegradorOutput, config.tempoTimeOutMFE) = (Path.Combine(pasta, "Input"), Path.Combine(pasta, "Output"), 2);
            new ConfiguracoesDal(db).Update(config);
            _entrada = config.IntegradorInput;
            // Inicia creates both folders when missing and answers requests on a background task
            // until the returned object is disposed.
            _integrador = Integrador.Programa.Inicia(config.IntegradorInput, config.IntegradorOutput);
        }

        /// <summary>
        /// The MF-e test disposes the Integrador itself; this second Dispose only cancels an
        /// already cancelled token and waits on a finished task.
        /// </summary>
        public void Dispose() => _integrador.Dispose();

        private static string Executa(params string[] args)
        {
            var (saida, erro) = (new StringWriter(), new StringWriter());
            // The error text becomes the assertion message, so a failing command shows its reason.
            Assert.True(Client.Program.Executar(args, saida, erro) == 0, erro.ToString());
            return saida.ToString();
        }

        private static string Exemplo(string arquivo) => File.ReadAllText(Path.Combine(Exemplos, arquivo));

        [Fact]
        public void MFe_VendaDevolveOCFeEPedidoSemRespostaTerminaNoTimeout()
        {
            // The printed JSON is a string of fields separated by '|': index 1 carries the code
            // checked here, index 6 the CF-e XML in Base64 and index 8 the identifier that must
            // equal infCFe's Id and is then passed to CancelarUltimaVenda.
            var venda = JsonConvert.DeserializeObject<string>(Executa("MFe", "EnviarDadosVenda", "1", "123456789", Exemplo("venda.xml"), "1")).Split('|');
            Assert.Equal("06000", venda[1]);
            var cfe = XElement.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(venda[6])));
            Assert.Equal(venda[8], (string)cfe.Element("infCFe")!.Attribute("Id"));

            var cancelamento = Executa("MFe", "CancelarUltimaVenda", "2", "123456789", venda[8], Exemplo("cancelamento.xml"));
            Assert.Equal("07000", JsonConvert.DeserializeObject<string>(cancelamento).Split('|')[1]);

            // Stopping the Integrador leaves the ConsultarSAT request unanswered, so the client
            // must give up after the configured timeout and print its timeout message with exit
            // code 0.
            _integrador.Dispose();
            Assert.Equal("O integrador fiscal não respondeu dentro do prazo de timeout definido pelo sistema",
                JsonConvert.DeserializeObject<string>(Executa("MFe", "ConsultarSAT", "3")));
            // Nothing takes files from Input any more, so an empty folder shows the client removed
            // its own unanswered request.
            Assert.Empty(Directory.GetFiles(_entrada));
        }

        [Fact]
        public void NFCeIntegrador_AutorizaConsultaCancelaEInutiliza()
        {
            // Pede sends one NFC-e service as a JSON argument: NumeroSessao reuses the method
            // name, and Dados is the Base64 of a sample whose NPROT marker is replaced by nProt,
            // empty except for the cancellation.
            RetornoIntegrador Pede(string metodo, string exemplo, string nProt = "") => JsonConvert.DeserializeObject<RetornoIntegrador>(Executa(
                "NFCeIntegrador", metodo, JsonConvert.SerializeObject(new
                {
                    NumeroSessao = metodo, ChaveAcessoValidador = "25CFE38D-3B92-46C0-91CA-CFF751A82D3D", UF = "35", ValorNFCe = "28.90", IndicaHomologacao = true,
                    Dados = Exemplo(exemplo).Replace("NPROT", nProt).ToBase64Encode()
                })));

            var autorizacao = Pede("Autoriza", "nfce.xml");
            Assert.Equal(("AP", "100"), (autorizacao.CodigoResposta, autorizacao.ValorReposta));
            Assert.Equal("100", Pede("Consulta", "consulta.xml").ValorReposta);
            // The protocol is found by local name, so the answer's namespace does not matter, and
            // Single fails unless there is exactly one nProt.
            var nProt = XElement.Parse(autorizacao.Retorno).Descendants().Single(e => e.Name.LocalName == "nProt").Value;
            Assert.Equal("135", Pede("Cancelar", "cancelamento-nfce.xml", nProt).ValorReposta);
            // The same consulta sample is answered 100 before the cancellation and 101 after it,
            // so the Integrador keeps the note's state between requests.
            Assert.Equal("101", Pede("Consulta", "consulta.xml").ValorReposta);
            Assert.Equal("102", Pede("Inutilizar", "inutilizacao.xml").ValorReposta);
        }

        [Fact]
        public void NFCeIntegrador_CorrecaoCancelamentosAtualizaANotaGuardadaParaADistribuicao()
        {
            using (var db = new ClientCoreDBContext())
            {
                // The note is stored as authorized through the Integrador two hours ago, with the
                // sample NFC-e zipped as the sent XML.
                var nota = new RetornoAutorizacoesBll(db).Salvar(new RetornoAutorizacoes
                {
                    id_produto = (int)TipoProduto.NFCe, cnpj = "11222333000181", numeroNota = 10, serie = 1, AutorizadaIntegrador = true,
                    data_solicitacao = DateTime.Now.AddHours(-2), data_alteracao = DateTime.Now.AddHours(-2), xml_enviado = Exemplo("nfce.xml").EncodeToZIP()
                });
                // The lot marks a cancellation still pending whose stored return already carries
                // cStat 135, the accepted event Servicos must apply to the note.
                new LoteBll(db).Salvar(new Lote
                {
                    id_nota = nota.id_nota, data_inicio = DateTime.Now, CancelamentoPendente = true, xmlEnvio = Exemplo("cancelamento-nfce.xml").EncodeToZIP(),
                    xmlRetorno = "<retEvento><infEvento><cStat>135</cStat></infEvento></retEvento>".EncodeToZIP()
                });
            }

            // Servicos runs the client's background jobs once.
            Executa("Servicos");

            using (var db = new ClientCoreDBContext())
            {
                var nota = db.RetornoAutorizacoes.Single();
                // After the run the note must be cancelled with sync status 3 and hold a
                // procEventoNFe for distribution, and the lot must no longer be pending.
                Assert.Equal(((int)SituacaoNota.Cancelada, 3), (nota.situacao, nota.StatusSincronizacaoMID));
                Assert.Contains("<procEventoNFe", nota.XmlEventoDistribuicao.DecodeToZIP());
                Assert.False(db.Lote.Single().CancelamentoPendente);
            }
        }

        [Fact]
        public void VFPe_PagamentoComCartaoRecebeARespostaFiscalEConciliaComANuvem()
        {
            const string chave = "23261211222333000181599000043210000016578871";
            var porta = ClientBllTests.PortaLivre();
            DadosEmissor emissor;
            using (var db = new ClientCoreDBContext())
            {
                // The sample configuration is loaded with its cloud port 5080 replaced by a free
                // one; braces are doubled because ExecuteSqlRaw formats the text as a placeholder
                // string.
                db.Database.ExecuteSqlRaw(Exemplo("../exemplo.sql").Replace("5080", porta.ToString()).Replace("{", "{{").Replace("}", "}}"));
                emissor = JsonConvert.DeserializeObject<DadosEmissor>(db.emit.Single().dadosEmissor);
            }
            // The cloud server gets the sample's login and the issuer the client holds, so the
            // client's synchronization is accepted.
            using var nuvem = CloudApi.CloudApiServer.Start(porta, "pdv", "senha-pdv", emissor);

            // The card payment is started first; the rows of validador.sql are added only
            // afterwards, before Servicos runs.
            var pagamento = JsonConvert.DeserializeObject<RetornoPadrao>(Executa("VFPe", "IniciarVenda", Path.Combine(Exemplos, "pagamento.json")));
            using (var db = new ClientCoreDBContext())
                db.Database.ExecuteSqlRaw(Exemplo("validador.sql").Replace("{", "{{").Replace("}", "}}"));
            Executa("Servicos");

            using (var db = new ClientCoreDBContext())
                Assert.Equal(1, db.requisicaoIntegrador.Single(r => r.Etapa == 4).SincronizadoMID);
            // Once synchronized, the reconciliation is answered by the cloud from what the client sent.
            var conciliacao = JsonConvert.DeserializeObject<RetornoPadrao>(Executa("VFPe", "GetRetornoConciliacaoByChaveNota", chave)).RetornoIntegradorList.Single();
            // The cloud's answer must repeat the queue and payment ids, the client reference
            // returned when the payment started, and retorno "1", the first registration number
            // the Integrador's RespostaFiscal hands out in a fresh run.
            Assert.Equal((7001L, 7001L, pagamento.RetornoIntegradorList.Single().IdReferenciaClient, "1"),
                (conciliacao.IdFila, conciliacao.IdPagamento, conciliacao.IdReferenciaClient, conciliacao.Retorno));
        }
    }
}
