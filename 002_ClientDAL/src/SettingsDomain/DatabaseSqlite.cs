/*
 * Implements the database operations on a local SQLite file: creating it, upgrading its schema,
 * backing it up, compacting it and running raw SQL through the shared EF context _db.
 * GerarDataBase creates the file and runs the default script list. AtualizaDataBase compacts the
 * file and then applies pending update scripts inside one transaction, rolling all of them back on
 * the first failure. The folder from AppDirectories.DataBase must exist before GerarDataBase runs.
 * Only VerificaSeExisteBancoDeDados and BackupAntesAtualizacao create it. When VACUUM reports a
 * malformed image, a dated marker file is written, and ExecGetQuery looks for that same marker
 * name before it logs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Client.BMD.Context;
using Client.DAL.Contracts;
using Client.DAL.DataBaseScripts.Sqlite;
using Client.DAL.Helpers;
using Client.DAL.Infrastructure;
using Client.DAL.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Data.SqlClient;
using System.Data.Common;
using System.Linq;
using Client.Tools.IO;
using Client.Tools.Extensions;

namespace Client.DAL.SettingsDomain
{
    public class DatabaseSqlite : Database
    {
        /// <summary>
        /// The context is handed to the base class, which holds it as _db for every method here.
        /// </summary>
        public DatabaseSqlite(ClientCoreDBContext db) : base(db)
        {

        }

        /// <summary>
        /// Failures are logged and swallowed, so callers go on even if the journal mode stays
        /// unchanged. WAL mode is stored in the SQLite file itself, so it stays in force on later
        /// connections.
        /// </summary>
        private void ExecuteJournalModeCommand()
        {
            try
            {
                LogHelper.GravaLog("XXXX", "DatabaseSqlite.journal_mode", " Executando", true);
                //Permite que a consulta (leitura) e a operação de atualização ocorram simultaneamente sem bloqueios.
                _ = _db.Database.ExecuteSqlRaw("PRAGMA journal_mode=WAL");
            }
            catch (Exception ex)
            {
                LogHelper.GravaLog("XXXX", "DatabaseSqlite.journal_mode", $" Erro{ex}", true);
            }
        }

        /// <summary>
        /// This runs before AtualizaDataBase opens its transaction, because SQLite refuses VACUUM
        /// inside an open transaction.
        /// </summary>
        private void ExecuteVacuumCommand()
        {
            try
            {
                LogHelper.GravaLog("XXXX", "DatabaseSqlite.Vacuum", " Executando", true);
                //somente quando executado separadamente
                _ = _db.Database.ExecuteSqlRaw("VACUUM");
            }
            catch (Exception ex)
            {
                LogHelper.GravaLog("XXXX", "DatabaseSqlite.Vacuum", $" Erro{ex}", true);
                // The exception text is matched, not the error type. Only the malformed-image
                // message writes the marker.
                if (ex.ToString().Contains("The database disk image is malformed"))
                {
                    var sNomeArquivo = string.Format(DataBaseConstants.BDCorrompidoName, DateTime.Today.Year.ToString()
                                                                                        + DateTime.Today.Month.ToString().PadLeft(2, '0') 
                                                                                        + DateTime.Today.Day.ToString().PadLeft(2, '0'));
                    // The marker goes under the log folder, in a subfolder named after the
                    // machine, and contains the text "Banco".
                    File.WriteAllText(PathExtensions.CombineOSPlatform(AppDirectories.Log, Environment.MachineName, sNomeArquivo), "Banco");
                }
            }
            // This is logged whether VACUUM succeeded or failed.
            LogHelper.GravaLog("XXXX", "DatabaseSqlite.Vacuum", " Finalizado", true);
        }

        /// <summary>
        /// Steps, in order: WAL mode, VACUUM, then every update script in one transaction. The
        /// first failing script rolls back all scripts run so far and returns false. An empty
        /// script list still opens and commits a transaction and returns true, but skips both
        /// version log entries.
        /// </summary>
        public override bool AtualizaDataBase()
        {
            ExecuteJournalModeCommand();

            ExecuteVacuumCommand();

            var updateScripts = GetScriptDatabaseUpdate();

            var PrecisaExecutarUpdate = updateScripts.Count > 0;

            _ = _db.Database.BeginTransaction();

            if (PrecisaExecutarUpdate)
                VersionInfo.LogVersion("Informações da versão antes da atualização:", _db);

            foreach (var update in updateScripts)
            {
                try
                {
                    LogHelper.GravaLog("XXXX", "DatabaseSqlite.AtualizaDataBase", $" SQL={update}", true);
                    _ = _db.Database.ExecuteSqlRaw(update);
                }
                catch (Exception ex)
                {
                    LogHelper.GravaLog("XXXX", "DatabaseSqlite.AtualizaDataBase", $"Erro: {ex} sqlUtilizado{update}", true);
                    // The rollback also undoes earlier scripts in this loop, so the schema is left
                    // as it was before the call. The "after" version log is not written.
                    _db.Database.RollbackTransaction();
                    return false;
                }
            }

            // Commits only if a transaction is still open on the context.
            if (_db.Database.CurrentTransaction != null)
                _db.Database.CommitTransaction();

            if (PrecisaExecutarUpdate)
                VersionInfo.LogVersion("Informações da versão após atualização:", _db);

            return true;
        }

        /// <summary>
        /// Copies the database file to ClientDB_ plus a yyyyMMddHHmmss timestamp, with the
        /// extension .sqlite. When GeraArquivoNome is true the copy ends in .tst instead, and the
        /// name without its extension is written to ARQUIVO_BACKUP.txt.
        /// </summary>
        public override void BackupAntesAtualizacao(bool GeraArquivoNome = false)
        {
            string AppDatabasePath = AppDirectories.DataBase;
            if (!Directory.Exists(AppDatabasePath))
            {
                _ = Directory.CreateDirectory(AppDatabasePath);
            }
            var nomeArquivoBackup = DataBaseConstants.DataBaseNameSQLite.Replace(".sqlite", "_") + DateTime.Now.ToString("yyyyMMddHHmmss");
            var nomeArquivo = nomeArquivoBackup + (GeraArquivoNome ? ".tst" : ".sqlite");

            // Moves changes still held in the WAL file into the main file before it is copied.
            _ = _db.Database.ExecuteSqlRaw("PRAGMA wal_checkpoint(TRUNCATE)");
            // Overwrite is allowed, so a second backup within the same second replaces the first.
            File.Copy(PathExtensions.CombineOSPlatform(AppDatabasePath, DataBaseConstants.DataBaseNameSQLite), PathExtensions.CombineOSPlatform(AppDatabasePath, nomeArquivo), true);
            if (GeraArquivoNome)
            {
                File.WriteAllText(PathExtensions.CombineOSPlatform(AppDatabasePath, DataBaseConstants.BackupFileName), nomeArquivoBackup);
            }
        }
        
        /// <summary>
        /// Returns the first column of the first row as text, or "" when there are no rows. A NULL
        /// value also gives "". The connection is closed afterwards, even if it was already open
        /// before the call.
        /// </summary>
        public override string ExecGetQuery(string query, string sThread = "")
        {
            var AppDatabasePath = AppDirectories.DataBase;
            var NomeArquivoOriginal = string.Format(DataBaseConstants.BDCorrompidoName, DateTime.Today.Year.ToString()
                                                                                        + DateTime.Today.Month.ToString().PadLeft(2, '0') 
                                                                                        + DateTime.Today.Day.ToString().PadLeft(2, '0'));
            var sQueryPath = "";
            if (File.Exists(PathExtensions.CombineOSPlatform(AppDatabasePath, NomeArquivoOriginal)))
            {
                // Reached only when today's marker file exists in the database folder. The first
                // line of ARQUIVO_BACKUP.txt is then added to the log entry, and reading it throws
                // if that file is missing or empty.
                sQueryPath = File.ReadAllLines(PathExtensions.CombineOSPlatform(AppDatabasePath, DataBaseConstants.BackupFileName))[0];
            }

            LogHelper.GravaLog((sThread == "") ? "XXXX" : sThread, "DatabaseSqlite.ExecGetQuery", $"SQL={query + (sQueryPath == "" ? "" : " SQLite=" + sQueryPath)}", true);

            var sSaida = "";
            DbConnection conn = _db.Database.GetDbConnection();

            if (conn.State == System.Data.ConnectionState.Closed)
            {
                conn.Open();
            }

            DbCommand cmd = conn.CreateCommand();
            cmd.CommandText = query;
            var reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                sSaida = reader[0].ToString();
            }
            if (conn.State == ConnectionState.Open)
            {
                conn.Close();
            }

            return sSaida;
        }

        /// <summary>
        /// Runs SELECT COUNT(*) on each entry and logs the count. Entries are pasted straight after
        /// FROM, so some carry WHERE filters. sTabela is set before each query, so if a query
        /// throws, the caller's variable still names the entry that failed.
        /// </summary>
        public override void ExecGetQueryBDCorrompido(ref string sTabela, string sThread)
        {
            var rotinasCriticas = new List<string>()
                {
                    "autorizacoesPendentes",
                    "autorizacoesPendentes where lx_status IS NOT NULL",
                    "notaProcessoIncompleto",
                    "notaProcessoIncompleto WHERE LX_STATUS_NOTA IS NOT NULL",
                    "notassolicitadas",
                    "notassolicitadas WHERE ERRO IS NOT NULL",
                    "RetornoAutorizacoes",
                    "RetornoAutorizacoes WHERE SITUACAO IS NOT NULL",
                    "RetornoAutorizacoes WHERE CodStatus IN('M0009', 'M0013', 'M0014', 'M0015', 'M0019', 'M0034') AND situacao IN(1, 5)",
                    "json",
                    "json WHERE NUMERONOTA IS NOT NULL",
                    "administradoras",
                    "autenticacao",
                    "comunicacoes",
                    "comunicacoesHist",
                    "configuracoes",
                    "contingenciaOffHistSet",
                    "dadosPagamentoCartao",
                    "emissorPrincipal",
                    "emit",
                    "emit where CNPJ IS NOT NULL",
                    "erros_SAT",
                    "Excesso",
                    "fabricantes_autorizados",
                    "fabricantes_autorizados WHERE NOME_FABRICANTE IS NOT NULL",
                    "historicoJson",
                    "hostComunicacaoSAT",
                    "IntegracaoSAP",
                    "Lote",
                    "Lote WHERE ID_NOTA IS NOT NULL",
                    "modeloSAT",
                    "requisicaoIntegrador",
                    "requisicaoIntegrador WHERE CNPJ IS NOT NULL",
                    "requisicaoSAT",
                    "requisicaoSAT WHERE NROSERIESAT IS NOT NULL",
                    "RetornoTempoMedio",
                    "status_sefaz",
                    "RetornoConsulta"
                };
            foreach (var rotina in rotinasCriticas)
            {
                // Each entry opens and closes the connection, so every count runs on a fresh open.
                OpenDbConnection();
                sTabela = rotina;
                var sSqlCount = "SELECT COUNT(*) FROM " + rotina;
                var cmd = _db.Database.GetDbConnection().CreateCommand();
                cmd.CommandText = sSqlCount;
                var reader_cmdCount = cmd.ExecuteReader();
                if (reader_cmdCount.Read())
                {
                    var Qtde = reader_cmdCount[0].ToString();
                    LogHelper.GravaLog((sThread == "") ? "XXXX" : sThread, "DatabaseSqlite.ExecGetQuery",
                        " SQL=" + sSqlCount + " Qtde=" + Qtde, false);
                }

                CloseDbConnection();
            }


        }

        /// <summary>
        /// Logs the SQL, then returns the row count reported by ExecuteSqlRaw. It opens no
        /// transaction of its own.
        /// </summary>
        public override int ExecNonQuery(string sql, string sThread = "")
        {
            LogHelper.GravaLog((sThread == "") ? "XXXX" : sThread, "DatabaseSqlite.ExecNonQuery", "SQL=" + sql, true);
            return _db.Database.ExecuteSqlRaw(sql);
        }

        /// <summary>
        /// Same VACUUM and marker-file handling as ExecuteVacuumCommand. Here the error log keeps
        /// only the exception message.
        /// </summary>
        public override void ExecutaVacum()
        {
            LogHelper.GravaLog("XXXX", "DatabaseSqlite.ExecutaVacum", " Executando", true);
            try
            {
                _db.Database.ExecuteSqlRaw("VACUUM");
            }
            catch (Exception ex)
            {
                LogHelper.GravaLog("XXXX", "DatabaseSqlite.ExecutaVacum", $" Erro {ex.Message}", true);
                if (ex.ToString().Contains("The database disk image is malformed"))
                {
                    var sNomeArquivo = string.Format(DataBaseConstants.BDCorrompidoName, DateTime.Today.Year.ToString()
                                                                                       + DateTime.Today.Month.ToString().PadLeft(2, '0')
                                                                                       + DateTime.Today.Day.ToString().PadLeft(2, '0'));

                    // Criar no diretorio correto o txt para identificar o erro no comando Vacuum
                    string CaminhoLog = PathExtensions.CombineOSPlatform(AppDirectories.Log, Environment.MachineName, sNomeArquivo);
                    File.WriteAllText(CaminhoLog, "Banco");
                }
            }
            LogHelper.GravaLog("XXXX", "DatabaseSqlite.ExecutaVacum", " Finalizado", true);
        }

        /// <summary>
        /// File.Create makes an empty file, truncating any file already there, and Close releases
        /// the handle so SQLite can open it. The scripts run one by one without a transaction, so a
        /// failure logs, rethrows and leaves a partly built database.
        /// </summary>
        public override void GerarDataBase()
        {
            string AppDatabasePath = AppDirectories.DataBase;
            string AppDatabaseFilePath = PathExtensions.CombineOSPlatform(AppDatabasePath, DataBaseConstants.DataBaseNameSQLite);

            try
            {
                File.Create(AppDatabaseFilePath).Close();

                ExecuteJournalModeCommand();

                var listaScripts = GetScriptsDatabaseDefault();

                foreach (var sql in listaScripts)
                {
                    LogHelper.GravaLog("XXXX", "DatabaseSqlite.GerarDataBase", "SQL=" + sql, true);
                    _ = _db.Database.ExecuteSqlRaw(sql);
                }

                VersionInfo.LogVersion("Informações da versão instalada:", _db);
            }
            catch (Exception ex)
            {
                LogHelper.GravaLog("XXXX", "DatabaseSqlite.GerarDataBase", $" Mensagem={ex.Message} Erro={ex}", true);
                throw;
            }
        }

        /// <summary>
        /// Creates the database folder as a side effect. The result only says whether the file
        /// exists, not whether its contents are usable.
        /// </summary>
        public override bool VerificaSeExisteBancoDeDados()
        {
            string AppDatabasePath = AppDirectories.DataBase;
            if (!Directory.Exists(AppDatabasePath))
            {
                _ = Directory.CreateDirectory(AppDatabasePath);
            }
            return File.Exists(PathExtensions.CombineOSPlatform(AppDatabasePath, DataBaseConstants.DataBaseNameSQLite));
        }
    }
}
