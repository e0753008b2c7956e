/*
 * Runs SAT commands through Client.Program.Executar, the program's command-line entry, and reads
 * each answer as the JSON it writes to standard output. xUnit builds a new instance for each test,
 * so the constructor gives every test its own database folder. It lets a first run create the
 * database, loads the sample data, and switches the station to selling through the SAT with an
 * empty service address. It then wipes the device's files and activates the device with Codigo.
 * Tests that need the cloud start a local server through Nuvem and point the address at it.
 */
using System;
using System.IO;
using System.Linq;
using Client.BMD.Context;
using Client.Tools.IO;
using Microsoft.EntityFrameworkCore;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Models.Config;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The SAT jobs through the start, on the sample configuration with the station selling
    /// through the SAT, against a new SAT stand-in (stubs/SatDevice) activated for the issuer.
    /// </summary>
    [Collection("ClientDatabase")]
    public class ClientSatTests
    {
        /// <summary>
        /// The activation code used in the constructor and in most administration commands below.
        /// </summary>
        private const string Codigo = "12345678";

        public ClientSatTests()
        {
            var pasta = Path.Combine(Path.GetTempPath(), "clientsat-" + Guid.NewGuid().ToString("N"));
            AppDirectories.DataBase = Path.Combine(pasta, "DataBase");
            AppDirectories.Log = Path.Combine(pasta, "Log");
            // The output of this run is thrown away; after it the database exists in the new
            // folder, so the SQL below can run against it.
            Client.Program.Executar([], new StringWriter(), new StringWriter());
            using (var db = new ClientCoreDBContext())
            {
                // ExecuteSqlRaw treats its text as a format string, so the script's literal braces
                // are doubled to keep them from being read as placeholders.
                db.Database.ExecuteSqlRaw(File.ReadAllText(Path.Combine(ClientStartTests.RepositoryRoot(), "011_Client", "exemplo.sql")).Replace("{", "{{").Replace("}", "}}"));
                // The SAT jobs need no cloud login.
                db.Database.ExecuteSqlRaw("UPDATE configuracoes SET utilizaSAT = 1; UPDATE comunicacoes SET URL = ''");
            }

            var aparelho = Path.Combine(AppContext.BaseDirectory, "Libs", "SAT", "Elgin_Linker");
            // File.Delete does nothing when a file is missing; clearing both files before
            // activation keeps device state from an earlier test out of this one.
            File.Delete(Path.Combine(aparelho, "memoria.txt"));
            File.Delete(Path.Combine(aparelho, "sessoes.txt"));
            // Activation must answer 04000 before any test body runs, so a failure here fails
            // every test in the class.
            Assert.Equal("04000", (string)Executa("Sat", "AtivarSAT", "1", "11222333000181", "35", Codigo)["EEEEE"]);
        }

        [Fact]
        public void Sat_SaleReturnsTheCFeWithItsKey_ItsDanfePrints_AndTheLastSaleIsCancelledOnce()
        {
            var venda = Executa("Sat", "EnviarDadosVenda", Path.Combine(ClientStartTests.RepositoryRoot(), "011_Client", "venda-sat.json"))["ret_padrao"];
            Assert.Equal("06000", (string)venda["cStat"]);
            var chave = (string)venda["chNFe"];
            // After 35, four digits and the issuer's CNPJ come model 59, then the serial 900004019
            // that the status query reports, then 000001, and seven more digits.
            Assert.Matches("^35\\d{4}1122233300018159900004019000001\\d{7}$", chave);
            // XmlCompactado is compressed text; DecodeToZIP turns it back into the CF-e XML.
            var cfe = ((string)venda["XmlCompactado"]).DecodeToZIP();
            Assert.Contains("<vCFe>35.25</vCFe>", cfe);
            Assert.Contains("<vTroco>14.75</vTroco>", cfe);

            var consulta = Executa("NFCe", "Consulta", "{\"Cnpj\":\"11222333000181\",\"Protocolo\":\"SAT-0001\",\"GeraDanfe\":true}");
            Assert.Equal(chave, (string)consulta["chNFe"]);
            // The first four decoded bytes of Danfe must be the PDF header.
            Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(Convert.FromBase64String((string)consulta["Danfe"])[..4]));

            var cancelamento = "{\"ChNFe\":\"" + chave + "\",\"NumeroCaixa\":1,\"Protocolo\":\"SAT-0001-C\"}";
            var cancelada = Executa("Sat", "CancelarUltimaVenda", cancelamento)["ret_padrao"];
            Assert.Equal("07000", (string)cancelada["cStat"]);
            Assert.Contains("chCanc=\"CFe" + chave + "\"", ((string)cancelada["XmlCompactado"]).DecodeToZIP());
            // Repeating the same cancellation is answered 07002, so the last sale can be cancelled
            // only once.
            Assert.Equal("07002", (string)Executa("Sat", "CancelarUltimaVenda", cancelamento)["ret_padrao"]["cStat"]);
        }

        [Fact]
        public void Sat_QueriesAnswer_AndASessionIsAnsweredAgainByItsNumber()
        {
            var consulta = Executa("Sat", "ConsultarSAT");
            Assert.Equal("08000", (string)consulta["EEEEE"]);

            var status = Executa("Sat", "ConsultarStatusOperacional", Codigo);
            Assert.Equal("10000", (string)status["EEEEE"]);
            Assert.Equal("900004019", (string)status["NSERIE"]);
            Assert.Equal("Desbloqueado", (string)status["ESTADO_OPERACAO"]);

            var sessao = Executa("Sat", "ConsultarNumeroSessao", (string)consulta["numeroSessao"]);
            // Asking for the earlier session by its number returns that number together with the
            // code it was answered with then.
            Assert.Equal(((string)consulta["numeroSessao"], "08000"), ((string)sessao["numeroSessao"], (string)sessao["EEEEE"]));
        }

        [Fact]
        public void Sat_AdministrationCommandsAnswer_AndAWrongActivationCodeIsRefused()
        {
            // Each row holds the expected code, then the command and its arguments, and the order
            // matters. After the code changes to 87654321, blocking with the old code is refused
            // with 16001. The last row changes the code back, so TesteFimAFim can still use
            // Codigo.
            string[][] comandos =
            [
                ["04003", "AtivarSAT", "1", "11222333000181", "35", Codigo],
                ["05000", "ComunicarCertificadoICPBRASIL", "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8A", Codigo],
                ["12000", "ConfigurarInterfaceDeRede", "<config><tipoLan>DHCP</tipoLan></config>", Codigo],
                ["14000", "AtualizarSoftwareSAT", Codigo],
                ["15000", "ExtrairLogs", Codigo],
                ["16000", "BloquearSAT", Codigo],
                ["17000", "DesbloquearSAT", Codigo],
                ["18000", "TrocarCodigoDeAtivacao", "1", "87654321", "87654321", Codigo],
                ["16001", "BloquearSAT", Codigo],
                ["18000", "TrocarCodigoDeAtivacao", "1", Codigo, Codigo, "87654321"]
            ];
            foreach (var comando in comandos)
                Assert.Equal(comando[0], (string)Executa(["Sat", .. comando.Skip(1)])["EEEEE"]);

            var teste = Executa("Sat", "TesteFimAFim", Codigo);
            Assert.Equal("09000", (string)teste["cStat"]);
            Assert.Contains("<mod>59</mod>", ((string)teste["XmlCompactado"]).DecodeToZIP());
        }

        [Fact]
        public void Sat_TheACSignatureTheCloudMakesIsAssociatedToTheDevice()
        {
            using var nuvem = Nuvem();

            // Before the cloud has made a signature, association is refused with 13003.
            Assert.Equal("13003", (string)Executa("Sat", "AssociarAssinatura", "11222333000181")["EEEEE"]);
            Assert.NotEmpty((string)Executa("Mid", "GerarAssinaturaSAT")["SignAC"]);
            Assert.Equal("13000", (string)Executa("Sat", "AssociarAssinatura", "11222333000181")["EEEEE"]);

            // In homologation with the SAT model's test issuer, the signature made for it is kept
            // on that issuer, and the main issuer keeps its own data.
            using (var db = new ClientCoreDBContext())
            {
                db.Database.ExecuteSqlRaw("UPDATE modeloSAT SET CNPJ_Fabricante_Homol = '14200166000166' WHERE Id_modeloSAT = 7");
                // {0} is bound as a parameter here, so the JSON's braces need no doubling.
                db.Database.ExecuteSqlRaw("INSERT INTO emit (CNPJ, xNome, UF, Indica_Usuario_Autenticacao, Lx_Tipo_Filial, Indica_Emissor, dadosEmissor) VALUES ('14200166000166', 'FABRICANTE', 'SP', 0, 0, 0, {0})",
                    "{\"CnpjCpf\":\"14200166000166\",\"CNPJ_Software_House\":\"16716114000172\"}");
            }
            Executa("Mid", "GerarAssinaturaSAT");
            using (var db = new ClientCoreDBContext())
            {
                // ToDictionary throws if two emit rows share a CNPJ, so the lookup below relies on
                // the two inserted issuers being distinct.
                var emissores = db.emit.ToDictionary(e => e.CNPJ, e => JsonConvert.DeserializeObject<DadosEmissor>(e.dadosEmissor));
                Assert.Equal("11222333000181", emissores["11222333000181"].CnpjCpf);
                Assert.NotEmpty(emissores["14200166000166"].SignAC);
            }
        }

        [Fact]
        public void Mid_SendsTheStatusOfTheConfiguredSatToTheCloud()
        {
            using var nuvem = Nuvem();
            Assert.Equal("06000", (string)Executa("Sat", "EnviarDadosVenda", Path.Combine(ClientStartTests.RepositoryRoot(), "011_Client", "venda-sat.json"))["ret_padrao"]["cStat"]);
            // A sale of the last 5 seconds counts as the SAT still working.
            using (var db = new ClientCoreDBContext())
                db.Database.ExecuteSqlRaw("UPDATE json SET data = {0}", DateTime.Now.AddMinutes(-1));

            var status = Executa("Mid", "Comunica_BelviTia_Central");
            // The configured device's serial and the number of the single sale made above.
            Assert.Equal(("900004019", 1L), ((string)status["Serie_SAT"], (long)status["Ultimo_CFe"]));
            Assert.Contains("atualizado", (string)status["Mensagem_Retorno"]);
        }

        /// <summary>The cloud stand-in on a free port with the database's issuer, as the client's address.</summary>
        private static CloudApi.CloudApiServer Nuvem()
        {
            var porta = ClientBllTests.PortaLivre();
            using var db = new ClientCoreDBContext();
            db.Database.ExecuteSqlRaw("UPDATE comunicacoes SET URL = {0}", $"http://127.0.0.1:{porta}/");
            // Single throws unless emit holds exactly one row, so Nuvem must run before a test
            // adds a second issuer, as the signature test does.
            return CloudApi.CloudApiServer.Start(porta, "pdv", "senha-pdv", JsonConvert.DeserializeObject<DadosEmissor>(db.emit.Single().dadosEmissor));
        }

        private static JObject Executa(params string[] argumentos)
        {
            var saida = new StringWriter();
            // A nonzero exit code fails the test here; standard error is discarded, and standard
            // output must parse as one JSON object.
            Assert.Equal(0, Client.Program.Executar(argumentos, saida, new StringWriter()));
            return JObject.Parse(saida.ToString());
        }
    }
}
