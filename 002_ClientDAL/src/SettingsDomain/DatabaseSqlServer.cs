using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Client.BMD.Context;
using Client.DAL.Helpers;
using Client.DAL.Infrastructure;
using Client.Tools.Extensions;
using Client.Tools.IO;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage;

namespace Client.DAL.SettingsDomain
{
    /// <summary>
    /// SQL Server implementation of the database client, working on the database named by the
    /// context's connection string.
    /// </summary>
    public class DatabaseSqlServer : Database
    {
        public DatabaseSqlServer(ClientCoreDBContext db) : base(db)
        {

        }

        /// <summary>
        /// Applies every pending update script in one transaction. Returns false and rolls back
        /// everything if any script fails.
        /// </summary>
        public override bool AtualizaDataBase()
        {
            var updateScripts = GetScriptDatabaseUpdate();

            var PrecisaExecutarUpdate = updateScripts.Count > 0;

            _ = _db.Database.BeginTransaction();

            if (PrecisaExecutarUpdate)
                VersionInfo.LogVersion("Informações da versão antes da atualização:", _db);

            foreach (var update in updateScripts)
            {
                try
                {
                    LogHelper.GravaLog("XXXX", "DatabaseSqlServer.AtualizaDataBase", $" SQL={update}", true);
                    _ = _db.Database.ExecuteSqlRaw(update);
                }
                catch (Exception ex)
                {
                    LogHelper.GravaLog("XXXX", "DatabaseSqlServer.AtualizaDataBase", $"Erro: {ex} sqlUtilizado{update}", true);
                    _db.Database.RollbackTransaction();
                    return false;
                }
            }

            if (_db.Database.CurrentTransaction != null)
                _db.Database.CommitTransaction();

            if (PrecisaExecutarUpdate)
                VersionInfo.LogVersion("Informações da versão após atualização:", _db);

            return true;
        }

        /// <summary>
        /// Backs the database up to a timestamped file in the database folder. With
        /// GeraArquivoNome the copy takes a .tst extension, and its base name is written to the
        /// backup marker file.
        /// </summary>
        public override void BackupAntesAtualizacao(bool GeraArquivoNome = false)
        {
            string AppDatabasePath = AppDirectories.DataBase;
            if (!Directory.Exists(AppDatabasePath))
            {
                _ = Directory.CreateDirectory(AppDatabasePath);
            }
            var nomeArquivoBackup = DataBaseConstants.DataBaseNameSQLServer + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
            var nomeArquivo = nomeArquivoBackup + (GeraArquivoNome ? ".tst" : ".bak");

            _ = _db.Database.ExecuteSqlRaw("BACKUP DATABASE {0} TO DISK = {1}", _db.Database.GetDbConnection().Database,
                                           PathExtensions.CombineOSPlatform(AppDatabasePath, nomeArquivo));
            if (GeraArquivoNome)
            {
                File.WriteAllText(PathExtensions.CombineOSPlatform(AppDatabasePath, DataBaseConstants.BackupFileName), nomeArquivoBackup);
            }
        }

        /// <summary>
        /// Returns the first column of the first row as text, or an empty string if there are no
        /// rows. Closes the connection afterwards.
        /// </summary>
        public override string ExecGetQuery(string query, string sThread = "")
        {
            LogHelper.GravaLog((sThread == "") ? "XXXX" : sThread, "DatabaseSqlServer.ExecGetQuery", $"SQL={query}", true);

            var sSaida = "";
            DbConnection conn = _db.Database.GetDbConnection();

            if (conn.State == ConnectionState.Closed)
            {
                conn.Open();
            }

            using (DbCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = query;
                cmd.Transaction = _db.Database.CurrentTransaction?.GetDbTransaction();
                using var reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    sSaida = reader[0].ToString();
                }
            }
            if (conn.State == ConnectionState.Open && _db.Database.CurrentTransaction == null)
            {
                conn.Close();
            }

            return sSaida;
        }

        /// <summary>
        /// Logs the row count of every table of the context. sTabela holds the current table, so
        /// if an exception is thrown the caller can tell which table failed.
        /// </summary>
        public override void ExecGetQueryBDCorrompido(ref string sTabela, string sThread)
        {
            foreach (var tabela in _db.Model.GetEntityTypes().Select(e => e.GetTableName()).Distinct())
            {
                sTabela = tabela;
                var Qtde = ExecGetQuery("SELECT COUNT(*) FROM [" + tabela + "]", sThread);
                LogHelper.GravaLog((sThread == "") ? "XXXX" : sThread, "DatabaseSqlServer.ExecGetQueryBDCorrompido", " Tabela=" + tabela + " Qtde=" + Qtde, false);
            }
        }

        public override int ExecNonQuery(string sql, string sThread = "")
        {
            LogHelper.GravaLog((sThread == "") ? "XXXX" : sThread, "DatabaseSqlServer.ExecNonQuery", "SQL=" + sql, true);
            return _db.Database.ExecuteSqlRaw(sql);
        }

        /// <summary>
        /// Compacts the database, as VACUUM does for SQLite. Failures are only logged.
        /// </summary>
        public override void ExecutaVacum()
        {
            LogHelper.GravaLog("XXXX", "DatabaseSqlServer.ExecutaVacum", " Executando", true);
            try
            {
                _db.Database.ExecuteSqlRaw("DBCC SHRINKDATABASE (0)");
            }
            catch (Exception ex)
            {
                LogHelper.GravaLog("XXXX", "DatabaseSqlServer.ExecutaVacum", $" Erro {ex.Message}", true);
            }
            LogHelper.GravaLog("XXXX", "DatabaseSqlServer.ExecutaVacum", " Finalizado", true);
        }

        /// <summary>
        /// Creates the empty database named in the connection string, then runs every default
        /// script. A failure is logged and rethrown.
        /// </summary>
        public override void GerarDataBase()
        {
            try
            {
                _db.GetService<IRelationalDatabaseCreator>().Create();

                var listaScripts = GetScriptsDatabaseDefault();

                foreach (var sql in listaScripts)
                {
                    LogHelper.GravaLog("XXXX", "DatabaseSqlServer.GerarDataBase", "SQL=" + sql, true);
                    _ = _db.Database.ExecuteSqlRaw(sql);
                }

                VersionInfo.LogVersion("Informações da versão instalada:", _db);
            }
            catch (Exception ex)
            {
                LogHelper.GravaLog("XXXX", "DatabaseSqlServer.GerarDataBase", $" Mensagem={ex.Message} Erro={ex}", true);
                throw;
            }
        }

        public override bool VerificaSeExisteBancoDeDados()
        {
            return _db.GetService<IRelationalDatabaseCreator>().Exists();
        }
    }
}
