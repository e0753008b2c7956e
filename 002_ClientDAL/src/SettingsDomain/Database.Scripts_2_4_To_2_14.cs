/*
 * Builds database upgrade scripts for each schema version, writing them as SQL Server or SQLite
 * statements. Each Scripts_* method adds its statements to the caller's lScripts list. Some
 * methods first query the live database through the shared context and add statements only when a
 * column or row is missing, so running them again does not repeat work. The constructor must
 * choose reservedWord first, because every builder reads it to fill in type names, auto-increment
 * keywords and ALTER syntax for the current engine.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Client.DAL.Contracts;
using Client.BMD.Context;
using Client.BMD.Constants;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace Client.DAL.SettingsDomain
{
    public abstract partial class Database : IDatabaseClient
    {
        /// <summary>
        /// Only an instance whose runtime type is exactly DatabaseSqlServer gets the SQL Server
        /// words; any other subclass falls back to the SQLite words.
        /// </summary>
        protected Database(ClientCoreDBContext db)
        {
            _db = db;

            if (GetType() == typeof(DatabaseSqlServer)) { reservedWord = new ReservedWordSqlServer(); }
            else { reservedWord = new ReservedWordSqlite(); }
            // Runs after reservedWord is assigned, so anything it reads from the dialect is
            // already set.
            FormatCurrentDateDatabaseType();
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this empty default is already in
        /// place when FormatCurrentDateDatabaseType is called.
        /// </summary>
        string dateTodayFormat = string.Empty;

        #region Scripts Atualização 213.03
        /// <summary>
        /// Replaces the Certificado table with a fresh one holding a single row, then clears the
        /// key pair on every emit row.
        /// </summary>
        void Scripts_2_13_03_00(List<string> lScripts)
        {
            lScripts.Add("DROP TABLE Certificado;");
            lScripts.Add($@"CREATE TABLE Certificado (IdCertificado INTEGER PRIMARY KEY {reservedWord.AutoIncrement} NOT NULL,
                                                  CnpjRaiz varchar(14) NOT NULL, NumeroSerie varchar(50) NOT NULL,
                                                  Conteudo {reservedWord.NtextType} NOT NULL,
                                                  Senha varchar(1000) NOT NULL,
                                                  Chave varchar(1000) NOT NULL,
                                                  Vetor varchar(1000) NOT NULL)");
            // Substring(0, 8) keeps only the first eight characters of the fourteen-character
            // literal, so CnpjRaiz receives "11222333".
            lScripts.Add($@"INSERT INTO Certificado (CnpjRaiz, NumeroSerie, Conteudo, Senha, Chave, Vetor) VALUES
            ('{"11222333000181".Substring(0,8)}', '{"6A470DBAC6BA2B1C"}',
            '{@"<CERTIFICATE_CONTENT>"}',
            '{@"<CERTIFICATE_PASSWORD>"}',
            '{@"<ENCRYPTION_KEY>"}',
            '{@"<ENCRYPTION_IV>"}')");

            // This has no WHERE clause, so every emit row loses both PublicKey and PrivateKey, not
            // only rows tied to the new certificate.
            lScripts.Add("UPDATE emit SET PublicKey=null, PrivateKey=null;");
        }
        #endregion

        #region Scripts Atualização 213.04
        /// <summary>
        /// Makes emit.IE a nullable nvarchar(14). SQL Server can change the column in place, but
        /// SQLite's ALTER TABLE cannot change a column definition, so the SQLite path rebuilds the
        /// whole table.
        /// </summary>
        void Scripts_2_13_03_02(List<string> lScripts)
        {
            if (GetType() == typeof(DatabaseSqlServer))
            {
                lScripts.Add("ALTER TABLE emit ALTER COLUMN IE nvarchar(14) NULL");
                return;
            }

            // The copy must keep every existing emit column with its default and nullability,
            // otherwise the rebuild would drop columns or change their rules; only IE is meant to
            // differ.
            lScripts.Add("CREATE TABLE emittmp (Id_emit INTEGER PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, CNPJ nvarchar(14) NULL, xFant nvarchar(60) NULL, xNome nvarchar(60) NULL, dadosEmissor " + reservedWord.NtextType + " NULL, Indica_Usuario_Autenticacao " + reservedWord.ByteType + " NOT NULL, Lx_Tipo_Filial " + reservedWord.ByteType + " NOT NULL, Indica_Emissor " + reservedWord.ByteType + " NOT NULL, xLgr nvarchar(60) NULL, nro nvarchar(60) NULL, xCpl nvarchar(60) NULL, xBairro nvarchar(60) NULL, xMun nvarchar(60) NULL, CEP nvarchar(8) NULL, IE nvarchar(14) NULL, IM nvarchar(15) NULL, cRegTrib decimal(1,0) NULL, cRegTribISSQN decimal(1,0) NULL, indRatISSQN nvarchar(1) NULL, Id_emissorPrincipal INTEGER NULL , UF VARCHAR(2), ValidadeCertificado datetime NULL, Permite_Contingencia " + reservedWord.ByteType + " DEFAULT 1 NOT NULL, Permite_CFe_SAT " + reservedWord.ByteType + " DEFAULT 0 NOT NULL, UtilizaNovaRegraNT " + reservedWord.ByteType + " DEFAULT 0 NOT NULL, dataAlteracao datetime NULL, Central_Contingencia " + reservedWord.ByteType + " DEFAULT 0 NOT NULL, Logo_Imagem " + reservedWord.VarbinaryType + ", NFCe int, NFe int, CFe int, NFe_Entrada int, Estado_Utiliza_CFe_SAT int, AssCFe int, Utiliza_Integrador_Sefaz " + reservedWord.ByteType + " DEFAULT 0 NOT NULL, ChaveAcessoValidador varchar(50) NULL, PublicKey " + reservedWord.NtextType + " NULL, PrivateKey " + reservedWord.NtextType + " NULL); ");
            // Identity insert is switched on only when the dialect defines a statement for it, so
            // the explicit Id_emit values can be written into the auto-increment column.
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOn)) { lScripts.Add(String.Format(reservedWord.IdentityInsertOn, "emittmp")); }
            // Copying Id_emit explicitly keeps existing ids, so rows elsewhere that refer to emit
            // by id still match after the swap.
            lScripts.Add("insert into emittmp (Id_emit, CNPJ, xFant, xNome, dadosEmissor, Indica_Usuario_Autenticacao, Lx_Tipo_Filial, Indica_Emissor, xLgr, nro, xCpl, xBairro, xMun, CEP, IE, IM, cRegTrib, cRegTribISSQN, indRatISSQN, Id_emissorPrincipal, UF, ValidadeCertificado, Permite_Contingencia, Permite_CFe_SAT, UtilizaNovaRegraNT, dataAlteracao, Central_Contingencia, Logo_Imagem, NFCe, NFe, CFe, NFe_Entrada, Estado_Utiliza_CFe_SAT, AssCFe, Utiliza_Integrador_Sefaz, ChaveAcessoValidador, PublicKey, PrivateKey) select Id_emit, CNPJ, xFant, xNome, dadosEmissor, Indica_Usuario_Autenticacao, Lx_Tipo_Filial, Indica_Emissor, xLgr, nro, xCpl, xBairro, xMun, CEP, IE, IM, cRegTrib, cRegTribISSQN, indRatISSQN, Id_emissorPrincipal, UF, ValidadeCertificado, Permite_Contingencia, Permite_CFe_SAT, UtilizaNovaRegraNT, dataAlteracao, Central_Contingencia, Logo_Imagem, NFCe, NFe, CFe, NFe_Entrada, Estado_Utiliza_CFe_SAT, AssCFe, Utiliza_Integrador_Sefaz, ChaveAcessoValidador, PublicKey, PrivateKey from emit;");
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOff)) { lScripts.Add(String.Format(reservedWord.IdentityInsertOff, "emittmp")); }
            // The old table is dropped only after the copy is queued, and the temporary table then
            // takes over the emit name.
            lScripts.Add("drop table emit;");
            lScripts.Add(String.Format(reservedWord.RenameTo, "emittmp", "emit"));
        }
        #endregion

        #region Scripts Atualização 214.07
        /// <summary>
        /// Queues a statement that sets Configuracoes.Indica_Zalvirel only when some comunicacoes
        /// URL contains the searched text; the check itself is run now, while this method builds
        /// the list.
        /// </summary>
        void Scripts_2_14_07_00(List<string> lScripts)
        {
            // SQL Server resolves the same choice with a single query, without the temporary table.
            if (GetType() == typeof(DatabaseSqlServer))
            {
                lScripts.Add(ExecGetQuery(@"select case when exists (select 1 from comunicacoes where url like '%zalvirel%')
                                                          then 'UPDATE Configuracoes SET Indica_Zalvirel=1;'
                                                          else 'SELECT ''VAZIO'';'
                                                           end as query;", ""));
                return;
            }
            // On SQLite the decision is staged in a temporary one-row table, through statements
            // passed to ExecNonQuery rather than added to lScripts.
            ExecNonQuery(@"create temporary table indicaZalvirel (name " + reservedWord.NtextType + ", value something);", "");
            ExecNonQuery(@"insert into indicaZalvirel (name, value) values ('alterar', 'false');", "");
            // count() is 0 when no URL matches, so the flag stays 'false'; with for example three
            // matches it becomes 'true'.
            ExecNonQuery(@"update indicaZalvirel set value =
                                            (
                                                select case when 0 =
                                                                 (select count()
                                                                    from comunicacoes
                                                                        where url like '%zalvirel%'
                                                                 )
                                                            then 'false'
                                                            else 'true'
                                                        end
                                                as teste
                                            )
                                            where name = 'alterar';", "");
            // The query's result is itself a SQL string, and that string is what gets queued. It
            // is the Indica_Zalvirel update when some comunicacoes URL matches, otherwise a harmless
            // SELECT that changes nothing.
            lScripts.Add(ExecGetQuery(@"select case when 'true' =
                                                               (select value
                                                                  from indicaZalvirel
                                                                 where name = 'alterar'
                                                                )
                                                          then 'UPDATE Configuracoes SET Indica_Zalvirel=1;'
                                                          else 'SELECT ''VAZIO'';'
                                                           end as query;", ""));
        }
        #endregion

        #region Scripts Atualização 2.4.02
        /// <summary>
        /// Rebuilds comunicacoes with an auto-increment Id_comunicacoes, in this order: copy the
        /// rows aside, drop the table, recreate it, add the later columns, copy the rows back, and
        /// drop the copy.
        /// </summary>
        void Scripts_2_4_02_00(List<string> lScripts)
        {
            // SQL Server makes the copy with SELECT INTO, while SQLite uses CREATE TABLE AS; both
            // make comunicacoestmp with the current rows.
            if (GetType() == typeof(DatabaseSqlServer))
            {
                lScripts.Add("SELECT * INTO comunicacoestmp FROM comunicacoes");
            }
            else
            {
                lScripts.Add("CREATE TABLE comunicacoestmp AS SELECT * FROM comunicacoes");
            }
            lScripts.Add("DROP TABLE comunicacoes");
            lScripts.Add(@"CREATE TABLE comunicacoes (
                                " + $@"Id_comunicacoes INTEGER PRIMARY KEY {reservedWord.AutoIncrement} NOT NULL,
                                URL varchar(100) NULL,
                                inativo {reservedWord.ByteType} not null, ordem int NOT NULL, Em_Uso {reservedWord.ByteType} not null);");
            lScripts.Add("ALTER TABLE comunicacoes " + reservedWord.AddColumn + @" Indica_PDE int NOT NULL DEFAULT 0;");
            lScripts.Add("ALTER TABLE comunicacoes " + reservedWord.AddColumn + @" dataoffline datetime NULL;");
            lScripts.Add("ALTER TABLE comunicacoes " + reservedWord.AddColumn + @" TipoServidor int NULL;");
            lScripts.Add("ALTER TABLE comunicacoes " + reservedWord.AddColumn + @" TipoProcessamento int NULL;");
            lScripts.Add("ALTER TABLE comunicacoes ADD token_autenticacao varchar(1000) NULL;");
            lScripts.Add("ALTER TABLE comunicacoes ADD DataSaidaBloqueio datetime NULL;");
            lScripts.Add("ALTER TABLE comunicacoes ADD DataUltimaAutenticacao DATETIME NULL;");
            // Id_comunicacoes is left out of the copy, so the new table gives every row a new id;
            // ordem, not the id, keeps the saved order.
            lScripts.Add(@"INSERT INTO comunicacoes (URL, inativo, ordem, Em_Uso, Indica_PDE, dataoffline, TipoServidor,
                                                     TipoProcessamento, token_autenticacao, DataSaidaBloqueio, DataUltimaAutenticacao)
                                              SELECT URL, inativo, ordem, Em_Uso, Indica_PDE, dataoffline, TipoServidor,
                                                     TipoProcessamento, token_autenticacao, DataSaidaBloqueio, DataUltimaAutenticacao
                                                     FROM comunicacoestmp");
            lScripts.Add("DROP TABLE comunicacoestmp");
        }
        #endregion

        #region Scripts Atualização 2.6.00

        /// <summary>
        /// SQLite gets no statement here; on SQL Server the queued SET DATEFORMAT ymd makes date
        /// strings read as year-month-day for the rest of the session.
        /// </summary>
        void Scripts_2_6_00_00(List<string> lScripts)
        {
            if (GetType() == typeof(DatabaseSqlServer))
            { lScripts.Add("SET DATEFORMAT ymd"); }
        }

        #endregion

        #region Scripts Atualização 2.6.02

        /// <summary>
        /// Adds configuracoes.IdentificacaoPdv only when the column does not exist yet, so the
        /// upgrade can run more than once.
        /// </summary>
        void Scripts_2_6_02_00(List<string> lScripts)
        {
            string definirScriptVerificacao = "SELECT COUNT(*) AS COLUMNEXISTS FROM pragma_table_info('configuracoes') WHERE name='IdentificacaoPdv'";

            if (GetType() == typeof(DatabaseSqlServer))
            { definirScriptVerificacao = "SELECT COL_LENGTH('configuracoes', 'IdentificacaoPdv')  AS COLUMNEXISTS"; }

            List<string> secundaryScripts = new List<string>
            {
                "ALTER TABLE configuracoes " + reservedWord.AddColumn + " IdentificacaoPdv varchar(50) NULL;"
            };

            UsingExecuteCommand(definirScriptVerificacao, lScripts, secundaryScripts, "COLUMNEXISTS");
        }
        #endregion

        #region Scripts Atualização 2.8.00
        /// <summary>
        /// Reactivates four manufacturers, adds SAT model 2 only if that id and manufacturer pair
        /// is absent, and adds autenticacao.PublicKey only if the column is missing.
        /// </summary>
        void Scripts_2_8_00_00(List<string> lScripts)
        {
            lScripts.Add(@"UPDATE fabricantes_autorizados set Inativo = 0 WHERE Id_fabricante in (1, 4, 9, 11)");
            // The NOT EXISTS guard keeps a second run from inserting a duplicate row with
            // Id_modeloSAT 2.
            lScripts.Add(@"INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo, Versao_layout ) SELECT 2, 2, 'SS1000', '0.07' WHERE NOT EXISTS(SELECT 1 FROM modeloSAT WHERE Id_modeloSAT = 2 AND Id_fabricante =2)");
            List<string> secundaryScripts = new List<string>
            {
                "ALTER TABLE autenticacao " + reservedWord.AddColumn + " PublicKey varchar(1000) NULL;"
            };
            string definirScriptVerificacao = "SELECT COUNT(*) AS COLUMNEXISTS FROM pragma_table_info('autenticacao') WHERE name='PublicKey'";
            if (GetType() == typeof(DatabaseSqlServer))
            { definirScriptVerificacao = "SELECT COL_LENGTH('autenticacao', 'PublicKey')  AS COLUMNEXISTS"; }
            UsingExecuteCommand(definirScriptVerificacao, lScripts, secundaryScripts, "COLUMNEXISTS");

        }
        #endregion

        #region Scripts Atualização 2.8.06
        /// <summary>
        /// maximoFilaSAT is set to 5 on every configuracoes row each time this runs, but
        /// CheckValidHost is added only when absent.
        /// </summary>
        void Scripts_2_8_06_00(List<string> lScripts)
        {
            lScripts.Add("UPDATE configuracoes set maximoFilaSAT=5;");
            string definirScriptVerificacao = "SELECT COUNT(*) AS COLUMNEXISTS FROM pragma_table_info('configuracoes') WHERE name='CheckValidHost'";
            if (GetType() == typeof(DatabaseSqlServer))
            { definirScriptVerificacao = "SELECT COL_LENGTH('configuracoes', 'CheckValidHost') AS COLUMNEXISTS"; }
            List<string> secundaryScripts = new List<string>
            {
                "ALTER TABLE configuracoes " + reservedWord.AddColumn + " CheckValidHost bit NOT NULL default 0;"
            };
            UsingExecuteCommand(definirScriptVerificacao, lScripts, secundaryScripts, "COLUMNEXISTS");
        }
        #endregion

        #region Scripts Atualização 2.8.10
        /// <summary>
        /// Queues three modeloSAT inserts in one of two cases: the Nome_Modelo column is missing,
        /// or no row named LinkerII exists yet.
        /// </summary>
        void Scripts_2_8_10_00(List<string> lScripts)
        {
            lScripts.Add(@"UPDATE modeloSAT set CNPJ_SH_Homol = '16716114000172' WHERE Id_modeloSAT = 12");
            lScripts.Add(@"UPDATE fabricantes_autorizados set Inativo = 0 WHERE Id_fabricante = 8");
            lScripts.Add(@"UPDATE fabricantes_autorizados set Inativo = 0 WHERE Id_fabricante = 6");
            List<string> secundaryScripts = new List<string>
            {
                "INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES ( 9, 3, 'RB-1000' );",
                "INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES ( 7, 5, 'Linker' );",
                "INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES ( 8, 5, 'LinkerII' );"
            };
            string definirScriptVerificacao = "SELECT COUNT(*) AS COLUMNEXISTS FROM pragma_table_info('modeloSAT') WHERE name='Nome_Modelo'";
            if (GetType() == typeof(DatabaseSqlServer))
            { definirScriptVerificacao = "SELECT COL_LENGTH('modeloSAT', 'Nome_Modelo')  AS COLUMNEXISTS"; }
            // This repeats the UsingExecuteCommand check inline so it can return as soon as the
            // inserts are queued; without that return, the second check could add the same three
            // inserts again.
            using (DbCommand command = _db.Database.GetDbConnection().CreateCommand())
            {
                command.CommandText = definirScriptVerificacao;
                command.CommandType = CommandType.Text;

                // The connection is opened only if closed and is left open afterward, so later
                // checks reuse it.
                if (_db.Database.GetDbConnection().State == ConnectionState.Closed) { _db.Database.OpenConnection(); }

                // Tying the command to the context's current transaction lets the check see
                // changes made earlier in that transaction; some providers reject commands that
                // are not tied to the open transaction.
                if (_db.Database.CurrentTransaction != null) { command.Transaction = _db.Database.CurrentTransaction?.GetDbTransaction(); }
                using (DbDataReader dataReader = command.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        string existsOrNot = dataReader.GetValue("COLUMNEXISTS").ToString();
                        if (dataReader.HasRows)
                        {
                            // "0" is what the SQLite count gives for a missing column; the empty
                            // string is what the DBNull from COL_LENGTH turns into.
                            if (existsOrNot == "0" || existsOrNot == string.Empty || existsOrNot == null)
                            {
                                foreach (string item in secundaryScripts)
                                {
                                    lScripts.Add(item);
                                }
                                return;
                            }
                        }
                    }
                }
            }

            // Esta 2º consulta valida se a tabela possui dados e se o modelo já este inserido. Se não, insira o modelo
            definirScriptVerificacao = "SELECT COUNT(*) AS MODELOEXISTS FROM modeloSAT WHERE Nome_Modelo = 'LinkerII'";
            UsingExecuteCommand(definirScriptVerificacao, lScripts, secundaryScripts, "MODELOEXISTS");
        }
        #endregion

        #region Scripts Atualização 2.8.11
        /// <summary>
        /// Adds autenticacao.AuthenticationPayload only when the column is missing, using the same
        /// existence check as the other column upgrades.
        /// </summary>
        void Scripts_2_8_11_00(List<string> lScripts)
        {
            List<string> secundaryScripts = new List<string>
            {
                "ALTER TABLE autenticacao " + reservedWord.AddColumn + " AuthenticationPayload varchar(1000) NULL;"
            };
            string definirScriptVerificacao = "SELECT COUNT(*) AS COLUMNEXISTS FROM pragma_table_info('autenticacao') WHERE name='AuthenticationPayload'";
            if (GetType() == typeof(DatabaseSqlServer))
            { definirScriptVerificacao = "SELECT COL_LENGTH('autenticacao', 'AuthenticationPayload')  AS COLUMNEXISTS"; }
            UsingExecuteCommand(definirScriptVerificacao, lScripts, secundaryScripts, "COLUMNEXISTS");

        }
        #endregion

        /// <summary>
        /// Runs an existence query now and adds every secondaryScripts entry to lScripts when the
        /// value in the alias column is "0" or empty. For example, a SQLite count of 1 adds
        /// nothing, while a DBNull from SQL Server COL_LENGTH adds them all.
        /// </summary>
        void UsingExecuteCommand(string sqlCommand, List<string> lScripts, List<string> secundaryScripts, string alias)
        {
            using (DbCommand command = _db.Database.GetDbConnection().CreateCommand())
            {
                command.CommandText = sqlCommand;
                command.CommandType = CommandType.Text;

                // The connection is opened on demand and not closed here, so the caller owns
                // closing it, for example through CloseDbConnection.
                if (_db.Database.GetDbConnection().State == ConnectionState.Closed) { _db.Database.OpenConnection(); }

                if (_db.Database.CurrentTransaction != null) { command.Transaction = _db.Database.CurrentTransaction?.GetDbTransaction(); }
                using (DbDataReader dataReader = command.ExecuteReader())
                {
                    // The secondary scripts are added once for each row read that reports missing,
                    // so the query should return a single row; all the queries in this file return
                    // one.
                    while (dataReader.Read())
                    {
                        string existsOrNot = dataReader.GetValue(alias).ToString();
                        if (dataReader.HasRows)
                        {
                            if (existsOrNot == "0" || existsOrNot == string.Empty || existsOrNot == null)
                            {
                                foreach (string item in secundaryScripts)
                                {
                                    lScripts.Add(item);
                                }
                            }
                        }
                    }
                }
            }
        }

        public void CleanDataBase()
        { }

        /// <summary>
        /// Fecha a conexão com o banco.
        /// </summary>
        public void CloseDbConnection()
        {
            // Closing is attempted only when the connection is open, so calling this on a closed
            // connection does nothing.
            if (_db.Database.GetDbConnection().State == ConnectionState.Open)
            { _db.Database.CloseConnectionAsync(); }
        }
    }
}
