using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Client.BLL;
using Client.BLL.Common;
using Client.BLL.Produtos;
using Client.BMD.Context;
using Client.Common.External.Model;
using Client.Common.Helpers;
using Client.Common.Interfaces;
using Client.Common.Logs;
using Client.Common.Models;
using Client.DAL.SettingsDomain;
using Client.Tools.ApplicationSettings;
using Client.Tools.IO;
using DanfeGenerator.FastReport;
using MidaZa.Domain.Models;
using Newtonsoft.Json;

namespace Client
{
    /// <summary>
    /// The point-of-sale client's start: opens the client database (creating or updating it),
    /// builds the product named on the command line as the BLL expects it and runs one of its
    /// public operations, or runs the background services once.
    /// <code>Client &lt;Product&gt; &lt;Operation&gt; [arg ...]</code>
    /// <code>Client Servicos</code>
    /// An argument naming a .json file is read into the parameter's type; any other is converted.
    /// </summary>
    public static class Program
    {
        public const string Servicos = nameof(Servicos);
        private const string IpLocal = "127.0.0.1";
        private static readonly JsonSerializerSettings SemNulos = new() { NullValueHandling = NullValueHandling.Ignore };

        public static readonly string[] Produtos =
            { "NFCe", "NFe", "NFEntrada", "Sat", "MFe", "VFPe", "NFCeIntegrador", "Mid" };

        public static int Main(string[] args) => Executar(args, Console.Out, Console.Error);

        public static int Executar(string[] args, TextWriter saida, TextWriter erro)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("pt-BR");

            using var db = AbreBancoDeDados();
            if (args.Length == 0 || (args[0] != Servicos && !Produtos.Contains(args[0])))
            {
                erro.WriteLine("Uso: Client <Produto> <Operacao> [argumento ...] | Client " + Servicos);
                erro.WriteLine("Produtos: " + string.Join(", ", Produtos));
                return 2;
            }

            var logger = new LoggerAdapter(AppDirectories.Log);
            var danfe = new DanfeGeneratorFactory();
            var httpClientEvo = CriaHttpClientEvo(db, logger);

            try
            {
                if (args[0] == Servicos)
                {
                    ExecutaServicos(db, logger, danfe, httpClientEvo, saida);
                    return 0;
                }

                if (args.Length < 2)
                    return Operacoes(args[0], erro);

                var produto = CriaProduto(args[0], args[1], args.Skip(2).ToArray(), db, logger, danfe, httpClientEvo);
                // Contexto's operation when it takes the arguments given, else the product's own
                // (NFe.Autoriza(DadosXml, recebeNFeEntrada) is the product's: Contexto.Autoriza takes one).
                var metodo = produto is IOperacoes ? EscolheMetodo(typeof(Contexto), args[1], args.Length - 2) : null;
                object alvo = metodo != null ? new Contexto((IOperacoes)produto) : produto;
                metodo ??= EscolheMetodo(produto.GetType(), args[1], args.Length - 2);
                if (metodo == null)
                    return Operacoes(args[0], erro);

                var resultado = metodo.Invoke(alvo, Argumentos(metodo, args.Skip(2).ToArray()));
                if (resultado is Task tarefa)
                {
                    tarefa.GetAwaiter().GetResult();
                    resultado = metodo.ReturnType.IsGenericType ? ((dynamic)tarefa).Result : null;
                }

                if (metodo.ReturnType != typeof(void))
                    saida.WriteLine(JsonConvert.SerializeObject(resultado, Formatting.Indented, SemNulos));
                return 0;
            }
            catch (TargetInvocationException e)
            {
                erro.WriteLine(e.InnerException);
                return 1;
            }
        }

        /// <summary>
        /// The client database, created on the first run and brought up to the application's
        /// version by the DAL's scripts afterwards: SQL Server when the configuration has its
        /// connection string (Connection.UseSqlServer, as ClientCoreDBContext), else the SQLite
        /// file under AppDirectories.DataBase.
        /// </summary>
        private static ClientCoreDBContext AbreBancoDeDados()
        {
            Directory.CreateDirectory(AppDirectories.DataBase);
            var db = new ClientCoreDBContext();
            Database database = Connection.UseSqlServer() ? new DatabaseSqlServer(db) : new DatabaseSqlite(db);
            if (database.VerificaSeExisteBancoDeDados())
                database.AtualizaDataBase();
            else
                database.GerarDataBase();
            return db;
        }

        /// <summary>
        /// The cloud API's client, logged in with the stored credentials when an address is
        /// configured; the products that call it answer their own error when it cannot log in.
        /// </summary>
        private static IHttpClientEvo CriaHttpClientEvo(ClientCoreDBContext db, ILoggerAdapter logger)
        {
            var autenticacao = new AutenticacaoBll(db).GetAutenticacao();
            ConfigurationAppSettings.CommunicationOptions.ApplicationId = autenticacao?.applicationId;
            var httpClientEvo = new HttpClientEvo(autenticacao?.applicationId);

            var url = new ComunicacoesBll(db).GetLastComunicacao()?.URL;
            if (string.IsNullOrWhiteSpace(url) || string.IsNullOrWhiteSpace(autenticacao?.UserName))
                return httpClientEvo;

            try
            {
                new UtilCommon(db, logger, httpClientEvo).SearchAuthenticationDataAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                logger.LogAsError(e, "Autenticação na nuvem");
            }

            return httpClientEvo;
        }

        private static object CriaProduto(string nome, string operacao, string[] argumentos, ClientCoreDBContext db,
            ILoggerAdapter logger, DanfeGeneratorFactory danfe, IHttpClientEvo httpClientEvo)
        {
            switch (nome)
            {
                case "NFCe":
                    return new NFCe(db, IpLocal, logger, httpClientEvo, danfe);
                case "NFe":
                    return new NFe(db, logger, danfe, httpClientEvo);
                case "NFEntrada":
                    return new NFEntrada(db, logger);
                case "Mid":
                    return new Mid(db, IpLocal, logger);
                case "Sat":
                    var dados = argumentos.Select(Texto).FirstOrDefault() ?? string.Empty;
                    return new Sat(logger, operacao, dados, db);
            }

            var config = new ConfiguracoesBll(db).GetConfiguracoes();
            var requisicoes = new RequisicaoIntegradorBll(db);
            var retornos = new RetornoAutorizacoesBll(db);
            return nome switch
            {
                "MFe" => new MFe(config, requisicoes, retornos, logger, db),
                "VFPe" => new VFPe(config, requisicoes, new DadosPagamentoCartaoBll(db), new JsonBll(db), new Erros(),
                    retornos, db, logger),
                _ => new NFCeIntegrador(config, requisicoes, retornos, db, IpLocal, logger)
            };
        }

        /// <summary>
        /// The overload that takes as many arguments as were given, else the shortest that takes
        /// more; parameters left over keep their defaults.
        /// </summary>
        private static MethodInfo EscolheMetodo(Type tipo, string nome, int quantidade)
        {
            var metodos = tipo.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == nome && !m.IsSpecialName && m.DeclaringType != typeof(object))
                .OrderBy(m => m.GetParameters().Length)
                .ToList();
            return metodos.FirstOrDefault(m => m.GetParameters().Count(p => !p.IsOptional) <= quantidade
                                               && m.GetParameters().Length >= quantidade)
                   ?? metodos.FirstOrDefault(m => m.GetParameters().Length >= quantidade);
        }

        private static object[] Argumentos(MethodInfo metodo, string[] argumentos)
        {
            return metodo.GetParameters().Select((p, i) =>
                i < argumentos.Length ? Converte(argumentos[i], p.ParameterType)
                : p.IsOptional ? p.DefaultValue
                : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
        }

        private static object Converte(string argumento, Type tipo)
        {
            if (EhArquivoJson(argumento))
                return JsonConvert.DeserializeObject(File.ReadAllText(argumento), tipo);

            var basico = Nullable.GetUnderlyingType(tipo) ?? tipo;
            if (basico == typeof(string))
                return argumento;
            if (basico.IsEnum)
                return Enum.Parse(basico, argumento, true);
            if (basico.IsPrimitive || basico == typeof(decimal) || basico == typeof(DateTime))
                return Convert.ChangeType(argumento, basico, CultureInfo.InvariantCulture);
            return JsonConvert.DeserializeObject(argumento, tipo);
        }

        private static bool EhArquivoJson(string argumento) =>
            argumento.EndsWith(".json", StringComparison.OrdinalIgnoreCase) && File.Exists(argumento);

        private static string Texto(string argumento) =>
            EhArquivoJson(argumento) ? File.ReadAllText(argumento) : argumento;

        private static int Operacoes(string produto, TextWriter erro)
        {
            var tipo = typeof(Contexto).Assembly.GetTypes().First(t => t.Name == produto && t.Namespace == typeof(Contexto).Namespace);
            var nomes = tipo.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => !m.IsSpecialName && m.DeclaringType != typeof(object))
                .Select(m => m.Name);
            if (typeof(IOperacoes).IsAssignableFrom(tipo))
                nomes = nomes.Concat(typeof(Contexto).GetMethods().Where(m => m.DeclaringType == typeof(Contexto)).Select(m => m.Name));

            erro.WriteLine($"Operações de {produto}: " + string.Join(", ", nomes.Distinct().OrderBy(n => n)));
            return 2;
        }

        /// <summary>
        /// A contingency row still waiting to be sent: the note (NF-e's AutorizaDpec sends only
        /// notes) and, for NFC-e, its cancellation or inutilization, the statuses NFC-e's
        /// AutorizaContingencia takes. Rows already sent or finished are not sent again.
        /// </summary>
        private static bool EnviaEmContingencia(TipoProduto produto, int status) =>
            status == (int)StatusContingencia.Contingencia_Nota_Pendente
            || (produto == TipoProduto.NFCe && status is (int)StatusContingencia.Contingencia_Cancelamento_Pendente
                or (int)StatusContingencia.Contingencia_Inutilizacao_Pendente);

        /// <summary>
        /// One pass of the client's background work, when UtilCommon.Executar_Servicos allows it:
        /// notes issued in contingency and incomplete processes are sent to the cloud, pending
        /// financial reconciliations are sent again, and, where the Integrador is configured, its
        /// cancellations, storage and reconciliations are brought up to date.
        /// </summary>
        private static void ExecutaServicos(ClientCoreDBContext db, ILoggerAdapter logger, DanfeGeneratorFactory danfe,
            IHttpClientEvo httpClientEvo, TextWriter saida)
        {
            if (!new UtilCommon(db, logger, danfe).Executar_Servicos(DateTime.MinValue))
                return;

            var resultados = new List<object>();
            var nfce = new NFCe(db, IpLocal, logger, httpClientEvo, danfe);
            var nfe = new NFe(db, logger, danfe, httpClientEvo);
            var pendentes = new AutorizacoesPendentesBll(db);
            foreach (var (produto, id) in new[] { ((IOperacoes)nfce, TipoProduto.NFCe), (nfe, TipoProduto.NFe) })
                foreach (var pendente in pendentes.QueryContingenciaOff((int)id).AsEnumerable().Where(p => EnviaEmContingencia(id, p.Lx_status)).ToList())
                    resultados.Add(new Contexto(produto).AutorizaContingencia(pendente.Id_autorizacao));

            foreach (var nota in new NotaProcessoIncompletoBll(db).GetNotaProcessoIncompletoPendente())
                resultados.Add(nfce.AutorizaProcessoIncompleto(nota.id_nota));

            var url = new ComunicacoesBll(db).GetLastComunicacao()?.URL;
            foreach (var conciliacao in new ConciliacaoPendenteBll(db).GetConciliacoesStatusPendentes())
                resultados.Add(new UtilCommon(db, logger, httpClientEvo).AutorizaECONFAsync(
                    JsonSerializerHelper.Deserialize<DadosConciliacaoFinanceira>(conciliacao.DadosConciliacaoFinanceira),
                    (TipoConciliacaoFinanceira)conciliacao.TipoConciliacao, url).GetAwaiter().GetResult());

            var config = new ConfiguracoesBll(db).GetConfiguracoes();
            if (!string.IsNullOrWhiteSpace(config.IntegradorInput) && !string.IsNullOrWhiteSpace(config.IntegradorOutput))
            {
                var integrador = (NFCeIntegrador)CriaProduto("NFCeIntegrador", Servicos, [], db, logger, danfe, httpClientEvo);
                integrador.CorrecaoCancelamentos();
                integrador.GuardaNFCeIntegrador();
                var vfpe = (VFPe)CriaProduto("VFPe", Servicos, [], db, logger, danfe, httpClientEvo);
                vfpe.FinalizaProcessosIntegrador();
                vfpe.SincronizaConciliacoesIntegradorComCentral();
            }

            saida.WriteLine(JsonConvert.SerializeObject(resultados, Formatting.Indented, SemNulos));
        }
    }
}
