/*
 * Builds the ordered list of SQL statements that moves a client database from its stored version
 * up to the running application's version. GetScriptDatabaseUpdate first compares the two versions
 * through VersionInfo and returns an empty list when nothing should change. Otherwise it takes a
 * backup and walks a fixed ladder of version thresholds, oldest first. Each passing threshold
 * appends statements to one shared list, inline for the early versions and through a Scripts_
 * helper for the later ones. The list ends with statements that stamp the new version into
 * configuracoes. A few probing statements run at once, but the returned list itself is not
 * executed here.
 */
using Client.DAL.Contracts;
using Client.DAL.Helpers;
using Client.DAL.Infrastructure;
using System.Collections.Generic;
using System.Linq;

namespace Client.DAL.SettingsDomain
{
    public abstract partial class Database : IDatabaseClient
    {
        #region IDatabase  

        /// <summary>
        /// Returns the upgrade statements in the order they must run. The list is empty only when
        /// the stored version equals the application version or is newer than it. Past those checks
        /// the list always has at least the version stamp added near the end. Apart from the backup
        /// and the SQLite probes in the 1.0.2 and 1.0.3 blocks, nothing is written to the database
        /// here. The caller must run the entries in list order, because later entries use tables
        /// and columns that earlier ones create.
        /// </summary>
        public List<string> GetScriptDatabaseUpdate()
        {
            // Each entry is normally one statement. The 1.0.3 probe can return two ALTER
            // statements in a single entry, or a harmless SELECT placeholder.
            List<string> LstQuerysUpdate = new List<string>();

            // Returning before the backup means an up-to-date database is neither copied nor
            // logged.
            if (VersionInfo.AppAndDbVersionAreSame())
            {
                return LstQuerysUpdate;
            }

            // The version pair is logged only when an upgrade or a mismatch is about to be
            // handled, so an up-to-date start leaves no entry. The null-conditional ToString calls
            // keep the log line from throwing when either version is unknown.
            LogHelper.GravaLog("XXXX", "DAL.Database.GetScriptDatabaseUpdate", $"Versão Atual: {VersionInfo.ClientInDatabaseVersion?.ToString()} | Versão Nova : {VersionInfo.ClientApplicationVersion?.ToString()}", true);

            // A database newer than the application is only logged. The empty list means no
            // statements are applied and no backup is taken, so the newer schema is left
            // untouched.
            if (VersionInfo.DatabaseIsGreaterThanApp())
            {
                VersionInfo.LogVersion("Versão da aplicação é incompatível com a versão do banco de dados existente!");
                return LstQuerysUpdate;
            }

            // The backup comes before the first probe below. This matters because the 1.0.2 and
            // 1.0.3 blocks change the database right away through ExecNonQuery, not only through
            // the returned list.
            BackupAntesAtualizacao();

            if (VersionInfo.DatabaseVersionIsLessThan("1.0.2"))
            {
                // The temporary vars table carries a single flag from the SQLite schema probe to
                // the CASE query below. Dropping it first means any vars table left over from an
                // earlier probe on this connection is replaced, not reused with a stale row.
                ExecNonQuery(@"drop table vars;");
                // SQLite accepts an arbitrary declared type name such as the one on value. The
                // column only ever holds the text 'true' or 'false' here.
                ExecNonQuery(@"create temporary table vars (name " + reservedWord.NtextType + @", value something);");
                // The flag starts as 'false', so the update below has a row to overwrite.
                ExecNonQuery(@"insert into vars (name, value) values ('criar', 'false');");
                // The flag becomes 'true' only when no sqlite_master entry for configuracoes has
                // SQL text containing versao. LIKE matches the substring anywhere in the stored
                // definition. For example, a definition that already holds "versao varchar(10)"
                // counts 1 and leaves the flag at 'false'. The probe reads the schema as it stands
                // now, before any statement queued in the list has run.
                ExecNonQuery(@"update vars set value =
                                        (
                                            select case when 0 =
                                                             (select count()
                                                                from sqlite_master
                                                               where tbl_name = 'configuracoes'
                                                                 and sql like '%versao%'
                                                             )
                                                        then 'true'
                                                        else 'false'
                                                    end
                                            as teste
                                        )
                                        where name = 'criar';");

                // The string returned for this CASE select is appended. It is the ALTER that adds
                // versao when the flag is 'true', or a no-op SELECT placeholder otherwise. Either
                // way exactly one entry is added, which is what lets the next check read Last().
                LstQuerysUpdate.Add(ExecGetQuery(@"select case when 'true' =
                                                           (select value
                                                              from vars
                                                             where name = 'criar'
                                                            )
                                                      then 'ALTER TABLE configuracoes " + reservedWord.AddColumn + @" versao varchar(10) null;'
                                                      else 'SELECT ''VAZIO'';'
                                                       end as query;"));

                // Last() is the entry added just above. The four further configuracoes columns are
                // queued only together with versao, so a table that already mentions versao gets
                // none of them from this block.
                if (LstQuerysUpdate.Last().Contains("ALTER"))
                {
                    // These columns are NOT NULL with defaults, which lets ALTER TABLE add them to
                    // a table that already has rows.
                    LstQuerysUpdate.Add(@"ALTER TABLE configuracoes " + reservedWord.AddColumn + @" modoOfflineDesabilitado tinyint default 0 NOT NULL;");
                    LstQuerysUpdate.Add(@"ALTER TABLE configuracoes " + reservedWord.AddColumn + @" inativo tinyint DEFAULT 0 NOT NULL;");
                    LstQuerysUpdate.Add(@"ALTER TABLE configuracoes " + reservedWord.AddColumn + @" pathBackup varchar(150) DEFAULT 'C:\Temp\' NOT NULL;");
                    LstQuerysUpdate.Add(@"ALTER TABLE configuracoes " + reservedWord.AddColumn + @" tempoBackup int DEFAULT 1 NOT NULL;");
                }

                // The format string gets four values: the new table name, the column list "*", the
                // source table, and an empty fourth argument. The result copies every autenticacao
                // row into autenticacao_backup before the drop that follows.
                LstQuerysUpdate.Add(string.Format(reservedWord.CreateTableBySelect, "autenticacao_backup", "*", "autenticacao", ""));
                LstQuerysUpdate.Add(@"drop table autenticacao;");
                // The table is recreated with an auto-incrementing Id_autenticacao primary key.
                // Everything from the copy step to the final drop must stay in this order, or the
                // rows are lost.
                LstQuerysUpdate.Add(@"CREATE TABLE autenticacao ( Id_autenticacao INTEGER PRIMARY KEY " + reservedWord.AutoIncrement + @" NOT NULL, UserName varchar(60) NULL, Password varchar(200) NULL, applicationId varchar(60) NULL,
                                Proxy_Utiliza tinyint NOT NULL, Proxy_Servidor varchar(100) NULL, Proxy_Porta INTEGER NULL, Proxy_Dominio_Usuario varchar(100) NULL, Proxy_Senha_Usuario varchar(100) NULL,
                                Proxy_Usuario varchar(100) NULL);");
                // Id_autenticacao is left out of both column lists, so restored rows get fresh ids
                // from the auto-increment and not their old values.
                LstQuerysUpdate.Add(@"INSERT INTO autenticacao (UserName, Password, applicationId,
                                Proxy_Utiliza, Proxy_Servidor, Proxy_Porta, Proxy_Dominio_Usuario, Proxy_Senha_Usuario,
                                Proxy_Usuario)
                                        SELECT UserName, Password, applicationId,
                                Proxy_Utiliza, Proxy_Servidor, Proxy_Porta, Proxy_Dominio_Usuario, Proxy_Senha_Usuario,
                                Proxy_Usuario
                                          FROM  autenticacao_backup;");
                // The backup copy is dropped only after the INSERT above has read from it.
                LstQuerysUpdate.Add(@"drop table autenticacao_backup;");

                // enderemit is dropped before the new emit columns are added, and no statement in
                // this block copies rows from it.
                LstQuerysUpdate.Add(@"drop table enderemit;");
                // All twelve emit columns are nullable and have no default, so existing emit rows
                // read NULL in each of them until they are filled.
                LstQuerysUpdate.Add(@"ALTER TABLE emit " + reservedWord.AddColumn + @" xLgr varchar(60) NULL;");
                LstQuerysUpdate.Add(@"ALTER TABLE emit " + reservedWord.AddColumn + @" nro varchar(60) NULL;");
                LstQuerysUpdate.Add(@"ALTER TABLE emit " + reservedWord.AddColumn + @" xCpl varchar(60) NULL;");
                LstQuerysUpdate.Add(@"ALTER TABLE emit " + reservedWord.AddColumn + @" xBairro varchar(60) NULL;");
                LstQuerysUpdate.Add(@"ALTER TABLE emit " + reservedWord.AddColumn + @" xMun varchar(60) NULL;");
                LstQuerysUpdate.Add(@"ALTER TABLE emit " + reservedWord.AddColumn + @" CEP varchar(8) NULL;");
                LstQuerysUpdate.Add(@"ALTER TABLE emit " + reservedWord.AddColumn + @" IE varchar(12) NULL;");
                LstQuerysUpdate.Add(@"ALTER TABLE emit " + reservedWord.AddColumn + @" IM varchar(15) NULL;");
                LstQuerysUpdate.Add(@"ALTER TABLE emit " + reservedWord.AddColumn + @" cRegTrib decimal(1,0) NULL;");
                LstQuerysUpdate.Add(@"ALTER TABLE emit " + reservedWord.AddColumn + @" cRegTribISSQN decimal(1,0) NULL;");
                LstQuerysUpdate.Add(@"ALTER TABLE emit " + reservedWord.AddColumn + @" indRatISSQN varchar(1) NULL;");
                LstQuerysUpdate.Add(@"ALTER TABLE emit " + reservedWord.AddColumn + @" Id_emissorPrincipal INTEGER NULL;");
            }

            // This repeats the 1.0.2 probe pattern for pathBackup, so a database that reached
            // 1.0.2 without that column can still get it. Because the probe reads the live schema,
            // a pathBackup ALTER queued by the 1.0.2 block in the same run is not yet visible to
            // it.
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.3"))
            {
                ExecNonQuery(@"drop table vars;");
                ExecNonQuery(@"create temporary table vars (name " + reservedWord.NtextType + @", value something);");
                ExecNonQuery(@"insert into vars (name, value) values ('criar', 'false');");
                ExecNonQuery(@"update vars set value =
                                        (
                                            select case when 0 =
                                                             (select count()
                                                                from sqlite_master
                                                               where tbl_name = 'configuracoes'
                                                                 and sql like '%pathBackup%'
                                                             )
                                                        then 'true'
                                                        else 'false'
                                                    end
                                            as teste
                                        )
                                        where name = 'criar';");

                // Inside the SQL literal, each doubled quote becomes a single quote in the
                // produced statement, so the default path is emitted as a quoted string. When the
                // flag is 'true', both ALTER statements travel in one list entry separated by a
                // semicolon.
                LstQuerysUpdate.Add(ExecGetQuery(@"select case when 'true' =
                                                           (select value
                                                              from vars
                                                             where name = 'criar'
                                                            )
                                                      then 'ALTER TABLE configuracoes " + reservedWord.AddColumn + @" pathBackup varchar(150) DEFAULT ''C:\Temp\'' NOT NULL;
                                                            ALTER TABLE configuracoes " + reservedWord.AddColumn + @" tempoBackup int DEFAULT 1 NOT NULL;'
                                                      else 'SELECT ''VAZIO'';'
                                                       end as query;"));
            }

            if (VersionInfo.DatabaseVersionIsLessThan("1.0.4"))
            {
                // The large text columns use reservedWord.NtextType, the same placeholder used for
                // the vars name column. The other types here are written literally.
                LstQuerysUpdate.Add(@"CREATE TABLE json (Id_json INTEGER PRIMARY KEY " + reservedWord.AutoIncrement + @" NOT NULL, jsonRecebido varchar(8000) NOT NULL, data datetime NOT NULL,
                                          API varchar(50) NOT NULL, numeroNota varchar(50) NULL, serie varchar(10) NULL, Session int NULL, retornoSAT " + reservedWord.NtextType + @", status char(1), xmlSAT " + reservedWord.NtextType + ")");
                LstQuerysUpdate.Add(@"ALTER TABLE configuracoes " + reservedWord.AddColumn + @" utilizaSAT tinyint default 0 NOT NULL;");
                LstQuerysUpdate.Add(@"ALTER TABLE configuracoes " + reservedWord.AddColumn + @" LogSAT tinyint default 0 NOT NULL;");
                // This targets only the comunicacoes row whose id is 1. If that row is absent, the
                // statement changes nothing.
                LstQuerysUpdate.Add(@"update comunicacoes set url = 'http://portal.saas.example/' where id_comunicacoes = 1;");

                // The helper runs after the inline 1.0.4 statements, so anything it appends comes
                // after the json table and the new configuracoes columns.
                Scripts_1_0_4(LstQuerysUpdate);
            }

            // From here on, each version's statements come from a Scripts_ helper that appends to
            // the same list. A new version needs a block placed in ascending order before the
            // version stamp, because block order alone fixes statement order.
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.11"))
            {
                Scripts_1_0_11(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.12"))
            {
                Scripts_1_0_12(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.13"))
            {
                Scripts_1_0_13(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.14"))
            {
                Scripts_1_0_14(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.16"))
            {
                Scripts_1_0_16(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.17"))
            {
                Scripts_1_0_17(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.18"))
            {
                Scripts_1_0_18(LstQuerysUpdate);
            }

            if (VersionInfo.DatabaseVersionIsLessThan("1.0.19"))
            {
                Scripts_1_0_19(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.20"))
            {
                Scripts_1_0_20(LstQuerysUpdate);
            }

            if (VersionInfo.DatabaseVersionIsLessThan("1.0.21.00"))
            {
                Scripts_1_0_21_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.21.03"))
            {
                Scripts_1_0_21_03(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.21.08"))
            {
                Scripts_1_0_21_08(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.21.10"))
            {
                Scripts_1_0_21_10(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.21.12"))
            {
                Scripts_1_0_21_12(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.21.20"))
            {
                Scripts_1_0_21_20(LstQuerysUpdate);
            }

            if (VersionInfo.DatabaseVersionIsLessThan("1.0.22.00"))
            {
                Scripts_1_0_22_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.22.02"))
            {
                Scripts_1_0_22_02(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.22.03"))
            {
                Scripts_1_0_22_03(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.22.04"))
            {
                Scripts_1_0_22_04(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.22.11"))
            {
                Scripts_1_0_22_11(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.22.13"))
            {
                Scripts_1_0_22_13(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.23.04"))
            {
                Scripts_1_0_23_04(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.23.07"))
            {
                Scripts_1_0_23_07(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.24.03"))
            {
                Scripts_1_0_24_03(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.24.04"))
            {
                Scripts_1_0_24_04(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.25.00"))
            {
                Scripts_1_0_25_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.25.03"))
            {
                Scripts_1_0_25_03(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.26.00"))
            {
                Scripts_1_0_26_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.26.05"))
            {
                Scripts_1_0_26_05(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.27.00"))
            {
                Scripts_1_0_27_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.27.01"))
            {
                Scripts_1_0_27_01(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.27.02"))
            {
                Scripts_1_0_27_02(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.27.03"))
            {
                Scripts_1_0_27_03(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.28.00"))
            {
                Scripts_1_0_28_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.28.02"))
            {
                Scripts_1_0_28_02(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.29.02"))
            {
                Scripts_1_0_29_02(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.29.03"))
            {
                Scripts_1_0_29_03(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.29.04"))
            {
                Scripts_1_0_29_04(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.29.06"))
            {
                Scripts_1_0_29_06(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.29.08"))
            {
                Scripts_1_0_29_08(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.29.10"))
            {
                Scripts_1_0_29_10(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.30.01"))
            {
                Scripts_1_0_30_01(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.30.02"))
            {
                Scripts_1_0_30_02(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.30.03"))
            {
                Scripts_1_0_30_03(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.30.04"))
            {
                Scripts_1_0_30_04(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.31.01"))
            {
                Scripts_1_0_31_01(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.32.00"))
            {
                Scripts_1_0_32_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.32.02"))
            {
                Scripts_1_0_32_02(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.32.04"))
            {
                Scripts_1_0_32_04(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.32.05"))
            {
                Scripts_1_0_32_05(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.32.11"))
            {
                Scripts_1_0_32_11(LstQuerysUpdate);
            }

            if (VersionInfo.DatabaseVersionIsLessThan("1.0.33.00"))
            {
                Scripts_1_0_33_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.33.02"))
            {
                Scripts_1_0_33_02(LstQuerysUpdate);
            }

            if (VersionInfo.DatabaseVersionIsLessThan("1.0.34.00"))
            {
                Scripts_1_0_34_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.34.01"))
            {
                Scripts_1_0_34_01(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.34.03"))
            {
                Scripts_1_0_34_03(LstQuerysUpdate);
            }

            if (VersionInfo.DatabaseVersionIsLessThan("1.0.36.00"))
            {
                Scripts_1_0_36_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.36.01"))
            {
                Scripts_1_0_36_01(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.36.02"))
            {
                Scripts_1_0_36_02(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.36.05"))
            {
                Scripts_1_0_36_05(LstQuerysUpdate);
            }

            if (VersionInfo.DatabaseVersionIsLessThan("1.0.38.04"))
            {
                Scripts_1_0_38_04(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.38.05"))
            {
                Scripts_1_0_38_05(LstQuerysUpdate);
            }

            if (VersionInfo.DatabaseVersionIsLessThan("1.0.39.00"))
            {
                Scripts_1_0_39_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.39.01"))
            {
                Scripts_1_0_39_01(LstQuerysUpdate);
            }

            if (VersionInfo.DatabaseVersionIsLessThan("1.0.41.00"))
            {
                Scripts_1_0_41_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.41.01"))
            {
                Scripts_1_0_41_01(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.41.02"))
            {
                Scripts_1_0_41_02(LstQuerysUpdate);
            }

            if (VersionInfo.DatabaseVersionIsLessThan("1.0.43.03"))
            {
                Scripts_1_0_43_03(LstQuerysUpdate);
            }

            if (VersionInfo.DatabaseVersionIsLessThan("1.0.44.00"))
            {
                Scripts_1_0_44_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.44.01"))
            {
                Scripts_1_0_44_01(LstQuerysUpdate);
            }
            if (VersionInfo.AppVersionIsGreaterThan("1.0.44.01") || VersionInfo.AppVersionIsEquals("1.0.44.01"))
            {
                Scripts_1_0_44_01_OR_HIGHER(LstQuerysUpdate);
            }

            if (VersionInfo.DatabaseVersionIsLessThan("1.0.45.00"))
            {
                Scripts_1_0_45_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.45.01"))
            {
                Scripts_1_0_45_01(LstQuerysUpdate);
            }

            if (VersionInfo.DatabaseVersionIsLessThan("1.0.46.01"))
            {
                Scripts_1_0_46_01(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.46.02"))
            {
                Scripts_1_0_46_02(LstQuerysUpdate);
            }

            if (VersionInfo.DatabaseVersionIsLessThan("1.0.47.01"))
            {
                Scripts_1_0_47_01(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.47.04"))
            {
                Scripts_1_0_47_04(LstQuerysUpdate);
            }

            if (VersionInfo.DatabaseVersionIsLessThan("1.0.49.00"))
            {
                Scripts_1_0_49_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.49.05"))
            {
                Scripts_1_0_49_05(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.49.06"))
            {
                Scripts_1_0_49_06(LstQuerysUpdate);
            }

            if (VersionInfo.DatabaseVersionIsLessThan("1.0.50.01"))
            {
                Scripts_1_0_50_01(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.53.00"))
            {
                Scripts_1_0_53_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("1.0.54.01"))
            {
                Scripts_1_0_54_01(LstQuerysUpdate);
            }

            if (VersionInfo.DatabaseVersionIsLessThan("2.0.00.00"))
            {
                Scripts_2_0_00_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("2.1.00.00"))
            {
                Scripts_2_1_00_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("2.2.00.00"))
            {
                Scripts_2_2_00_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("2.3.01.00"))
            {
                Scripts_2_3_01_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("2.4.02.00"))
            {
                Scripts_2_4_02_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("2.6.00.00"))
            {
                Scripts_2_6_00_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("2.6.02.00"))
            {
                Scripts_2_6_02_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("2.6.03.00"))
            {
                Scripts_2_6_03_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("2.8.00.00"))
            {
                Scripts_2_8_00_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("2.8.06.00"))
            {
                Scripts_2_8_06_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("2.8.10.00"))
            {
                Scripts_2_8_10_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("2.8.11.00"))
            {
                Scripts_2_8_11_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("2.9.04.02"))
            {
                Scripts_2_9_04_02(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("2.10.03.00"))
            {
                Scripts_2_10_03_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("2.11.00.00"))
            {
                Scripts_2_11_00_00(LstQuerysUpdate);
            }



            if (VersionInfo.DatabaseVersionIsLessThan("2.13.00.00"))
            {
                Scripts_2_13_00_00(LstQuerysUpdate);
            }



            if (VersionInfo.DatabaseVersionIsLessThan("2.13.01.00"))
            {
                Scripts_2_13_01_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("2.13.02.00"))
            {
                Scripts_2_13_02_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("2.13.03.00"))
            {
                Scripts_2_13_03_00(LstQuerysUpdate);
            }
            if (VersionInfo.DatabaseVersionIsLessThan("2.13.03.02"))
            {
                Scripts_2_13_03_02(LstQuerysUpdate);
            }

            if (VersionInfo.DatabaseVersionIsLessThan("2.14.07.00"))
            {
                Scripts_2_14_07_00(LstQuerysUpdate);
            }

            // The version stamp is added after every block, so that when the list runs in order it
            // follows all the schema changes. It writes the application version, not the highest
            // threshold that fired.
            LstQuerysUpdate.Add(@"update configuracoes set versao = '" + VersionInfo.ClientApplicationVersion?.ToString() + @"';");

            if (VersionInfo.AppVersionIsGreaterThan("1.0.22.11"))
            {
                LstQuerysUpdate.Add(@"update configuracoes set Data_Ultima_Carga_Status_Sefaz=null;");
            }
            if (VersionInfo.AppVersionIsGreaterThan("1.0.24.03"))
            {
                // Only rows whose situacao is 1 or 5 and whose CodStatus is in the listed set are
                // moved to 6. Rows with any other situacao keep their value even when their code
                // matches.
                LstQuerysUpdate.Add(@"update RetornoAutorizacoes set situacao=6 where CodStatus IN('M0009', 'M0013', 'M0014', 'M0015', 'M0019', 'M0034') AND situacao IN(1, 5);");
            }

            // A run that reaches this point returns at least the version stamp. This holds even
            // when no threshold block fired.
            return LstQuerysUpdate;
        }

        #endregion
    }
}
