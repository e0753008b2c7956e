using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Client.BMD.Context;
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
        private const string Cnpj = "11222333000181";
        private readonly string _pasta = Path.Combine(Path.GetTempPath(), "cloudapi-" + Guid.NewGuid().ToString("N"));
        private readonly int _porta = ClientBllTests.PortaLivre();
        private readonly DadosEmissor _emissor;
        private CloudApiServer _nuvem;

        public CloudApiTests()
        {
            AppDirectories.DataBase = Path.Combine(_pasta, "DataBase");
            AppDirectories.Log = Path.Combine(_pasta, "Log");
            Client.Program.Executar([], new StringWriter(), new StringWriter());
            using var db = new ClientCoreDBContext();
            var exemplo = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../011_Client/exemplo.sql"));
            db.Database.ExecuteSqlRaw(exemplo.Replace("5080", _porta.ToString()).Replace("{", "{{").Replace("}", "}}"));
            _emissor = JsonConvert.DeserializeObject<DadosEmissor>(new EmitDal(db).GetAll().Single().dadosEmissor);
            _nuvem = CloudApiServer.Start(_porta, "pdv", "senha-pdv", _emissor);
        }

        public void Dispose() => _nuvem.Dispose();

        /// <summary>Runs the start with the arguments (objects go in .json files) and reads its printed result.</summary>
        private T Executa<T>(params object[] argumentos)
        {
            var textos = argumentos.Select((a, i) => a as string ?? Arquivo(i, a)).ToArray();
            var saida = new StringWriter();
            var erro = new StringWriter();
            Assert.True(Client.Program.Executar(textos, saida, erro) == 0, erro.ToString());
            return JsonConvert.DeserializeObject<T>(saida.ToString());
        }

        private string Arquivo(int indice, object valor)
        {
            var caminho = Path.Combine(_pasta, $"arg{indice}-{Guid.NewGuid():N}.json");
            File.WriteAllText(caminho, JsonConvert.SerializeObject(valor));
            return caminho;
        }

        private static ItemNFCe Item(string codigo, string nome, double quantidade, double preco) => new()
        {
            cProd = codigo, cEAN = "SEM GTIN", xProd = nome, NCM = "09012100", CFOP = 5102, uCom = "UN", qCom = quantidade, vUnCom = preco,
            vProd = quantidade * preco, orig = 0, CST_CSOSN = "00", pICMS = 18, vBC = quantidade * preco, vICMS = Math.Round(quantidade * preco * 0.18, 2),
            CST_PIS = "01", vBC_PIS = quantidade * preco, pPIS = 1.65, CST_COF = "01", vBC_COF = quantidade * preco, pCOFINS = 7.6, vTotTrib = 1
        };

        private static DadosNFe NFe(long numero) => new()
        {
            CNPJ = Cnpj, serie = 1, nNF = numero, tpEmis = 1, natOp = "VENDA", dhEmi = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
            IDCONS = "98765432000198", xNome = "CLIENTE EXEMPLO SA", indIEDest = "9", GeraDanfe = true, DevolveXml = true,
            xLgr = "AV BRASIL", nro = "2000", xBairro = "JARDINS", cMun = 3509502, xMun = "CAMPINAS", UF = "SP", CEP = "13010000",
            ItemNFCeList = new List<IItemNFCe> { Item("001", "CAFE TORRADO 500G", 2, 15.5), Item("002", "ACUCAR CRISTAL 1KG", 1, 4.25) },
            vBC = 35.25, vICMS = 6.35, vProd = 35.25, vNF = 35.25, vTotTrib = 2
        };

        [Fact]
        public void Login_RecusaCredenciaisQueANuvemNaoAceita()
        {
            _nuvem.Dispose();
            _nuvem = CloudApiServer.Start(_porta, "pdv", "outra-senha", _emissor);

            var retorno = Executa<RetornoPadrao>("NFe", "Consulta", new DadosConsulta { Cnpj = Cnpj, NNF = 1, Serie = 1 }, "true");

            Assert.Contains("ERRAUT005", retorno.xMotivo);
            using var db = new ClientCoreDBContext();
            Assert.True(new ConfiguracoesDal(db).GetConfiguracoes().UsuarioSenhaInvalidos);
        }

        [Fact]
        public void NFe_AutorizaJsonCorrigeCancelaConsultaEInutiliza()
        {
            var autorizada = Executa<RetornoPadrao>("NFe", "AutorizaJSON", NFe(7));
            Assert.Equal("100", autorizada.cStat);
            var proc = XDocument.Parse(autorizada.XmlCompactado.DecodeToZIP());
            Assert.Equal((2, autorizada.nProt), (proc.Descendants().Count(e => e.Name.LocalName == "det"), proc.GetFirstElementByName("nProt").Value));
            Assert.NotNull(proc.GetFirstElementByName("Signature"));
            Assert.NotEmpty(autorizada.Danfe);

            var evento = new DadosCancelamento { ChNFe = autorizada.chNFe, xCorrecao = "Endereco de entrega: Rua B, 20", XJust = "Venda desfeita pelo cliente" };
            Assert.Equal("135", Executa<RetornoPadrao>("NFe", "CartaCorrecao", evento).cStat);
            Assert.Equal("135", Executa<RetornoPadrao>("NFe", "Cancela", evento).cStat);
            Assert.Equal("218", Executa<RetornoPadrao>("NFe", "CartaCorrecao", evento).cStat);
            Assert.Equal("101", Executa<RetornoPadrao>("NFe", "Consulta", new DadosConsulta { Cnpj = Cnpj, NNF = 7, Serie = 1 }, "true").cStat);

            var inutilizacao = new DadosInutilizacao { Cnpj = Cnpj, Serie = 1, NNfIni = 8, NNfFin = 9, XJust = "Numeracao pulada no sistema", DevolveXml = true };
            var inutilizada = Executa<RetornoPadrao>("NFe", "Inutiliza", inutilizacao);
            Assert.Equal("102", inutilizada.cStat);
            Assert.Equal("55", XDocument.Parse(inutilizada.XmlCompactado.DecodeToZIP()).GetFirstElementByName("mod").Value);
            inutilizacao.NNfFin = 7;
            inutilizacao.NNfIni = 7;
            Assert.Equal("241", Executa<RetornoPadrao>("NFe", "Inutiliza", inutilizacao).cStat);
        }
    }
}
