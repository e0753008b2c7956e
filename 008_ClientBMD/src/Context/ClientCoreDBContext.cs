using System.Configuration;
using Client.Tools.Extensions;
using Client.Tools.IO;
using Microsoft.EntityFrameworkCore;

namespace Client.BMD.Context
{
    /// <summary>
    /// The client database. It opens the SQLite file under AppDirectories.DataBase, or SQL Server
    /// when the ClientDBSqlServer connection string is set in the application configuration.
    /// </summary>
    public class ClientCoreDBContext : DbContext
    {
        public const string SqlServerConnectionName = "ClientDBSqlServer";
        public const string DataBaseFileName = "ClientDB.sqlite";

        public DbSet<Administradoras> administradoras { get; set; }
        public DbSet<Autenticacao> autenticacao { get; set; }
        public DbSet<AutorizacoesPendentes> autorizacoesPendentes { get; set; }
        public DbSet<Certificado> certificado { get; set; }
        public DbSet<Comunicacoes> comunicacoes { get; set; }
        public DbSet<ComunicacoesHist> comunicacoesHist { get; set; }
        public DbSet<ConciliacaoPendente> ConciliacaoPendente { get; set; }
        public DbSet<Configuracoes> configuracoes { get; set; }
        public DbSet<DadosPagamentoCartao> dadosPagamentoCartao { get; set; }
        public DbSet<EmissorPrincipal> emissorPrincipal { get; set; }
        public DbSet<Emit> emit { get; set; }
        public DbSet<Erros_Sat> erros_SAT { get; set; }
        public DbSet<Excesso> Excesso { get; set; }
        public DbSet<Fabricantes_Autorizados> fabricantes_autorizados { get; set; }
        public DbSet<HistoricoJson> historicoJson { get; set; }
        public DbSet<HostComunicacaoSat> hostComunicacaoSAT { get; set; }
        public DbSet<IntegracaoSap> IntegracaoSAP { get; set; }
        public DbSet<JsonTable> json { get; set; }
        public DbSet<Lote> Lote { get; set; }
        public DbSet<ModeloSat> modeloSAT { get; set; }
        public DbSet<NotaProcessoIncompleto> notaProcessoIncompleto { get; set; }
        public DbSet<NotasSolicitadas> notassolicitadas { get; set; }
        public DbSet<RequisicaoIntegrador> requisicaoIntegrador { get; set; }
        public DbSet<RequisicaoSat> requisicaoSAT { get; set; }
        public DbSet<RetornoAutorizacoes> RetornoAutorizacoes { get; set; }
        public DbSet<RetornoConsulta> RetornoConsulta { get; set; }
        public DbSet<RetornoTempoMedio> RetornoTempoMedio { get; set; }
        public DbSet<Status_Sefaz> status_sefaz { get; set; }

        /// <summary>
        /// The SQL Server connection string from the configuration, or null when none is set; an
        /// empty one counts as none.
        /// </summary>
        public static string SqlServerConnectionString
        {
            get
            {
                var cs = ConfigurationManager.ConnectionStrings[SqlServerConnectionName]?.ConnectionString;
                return string.IsNullOrEmpty(cs) ? null : cs;
            }
        }

        public static string SqliteDataBasePath => PathExtensions.CombineOSPlatform(AppDirectories.DataBase, DataBaseFileName);

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            if (optionsBuilder.IsConfigured)
                return;

            var sqlServer = SqlServerConnectionString;
            if (sqlServer != null)
                optionsBuilder.UseSqlServer(sqlServer);
            else
                optionsBuilder.UseSqlite("Data Source=" + SqliteDataBasePath);
        }
    }
}
