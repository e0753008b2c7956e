/*
 * Holds version-named helpers that each append SQL statements, in execution order, to a list the
 * caller supplies; nothing here runs SQL itself. The static helpers emit fixed SQL text, while the
 * instance helpers build statements through the `reservedWord` field so that column additions,
 * auto-increment keys, large text types, identity-insert toggles and table renames come out in the
 * current engine's dialect. Several instance helpers rebuild a table in four steps: create a `tmp`
 * copy with the new schema, copy rows with explicit keys, drop the old table, then rename the
 * copy. `FormatCurrentDateDatabaseType` separately stores today's date as a SQL literal in
 * `dateTodayFormat`, chosen by the runtime database type.
 */
using System;
using System.Collections.Generic;
using Client.DAL.Contracts;

namespace Client.DAL.SettingsDomain
{
    public abstract partial class Database : IDatabaseClient
    {
        /// <summary>
        /// Adds four flag and date columns with fixed `ADD` syntax rather than
        /// `reservedWord.AddColumn`. Each `bit DEFAULT 0 NOT NULL` column is filled with 0 on rows
        /// that already exist, so older data never breaks the NOT NULL rule.
        /// </summary>
        private static void Scripts_1_0_41_01(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE notaProcessoIncompleto ADD StatusOcorrenciaClient bit DEFAULT 0 NOT NULL;");

            // `DataProximaConsulta` is nullable with no default, so rows that already exist get
            // NULL here.
            lScripts.Add("ALTER TABLE autorizacoesPendentes ADD DataProximaConsulta DATETIME NULL;");

            lScripts.Add("ALTER TABLE autorizacoesPendentes ADD StatusSincronizacaoSAP bit DEFAULT 0 NOT NULL;");

            lScripts.Add("ALTER TABLE autorizacoesPendentes ADD StatusOcorrenciaClient bit DEFAULT 0 NOT NULL;");
        }
        /// <summary>
        /// Adds a session-persistence flag and a `Session` counter to the manufacturer table, both
        /// defaulting to 0. Later inserts into `fabricantes_autorizados` list both columns
        /// explicitly, so those inserts depend on these columns existing first.
        /// </summary>
        private static void Scripts_1_0_41_02(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE fabricantes_autorizados ADD usa_persistencia_sessao bit DEFAULT 0 NOT NULL;");
            lScripts.Add("ALTER TABLE fabricantes_autorizados ADD Session int DEFAULT 0 NOT NULL;");
        }
        /// <summary>
        /// Inserts manufacturer 11 and then model 17, which points to it. The model row must come
        /// second because it references manufacturer id 11.
        /// </summary>
        private static void Scripts_1_0_43_03(List<string> lScripts)
        {
            lScripts.Add("INSERT INTO fabricantes_autorizados(Id_fabricante, Nome_Fabricante, Inativo, Ordem, usa_persistencia_sessao, Session) VALUES(11, 'S@t ID', 0, 13, 0, 0);");
            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo) VALUES (17, 11, 'ControlID');");
        }
        /// <summary>
        /// Adds the `UtilizaDllMFe` flag with default 1, so existing configuration rows start with
        /// the flag on.
        /// </summary>
        private static void Scripts_1_0_44_00(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE configuracoes ADD UtilizaDllMFe bit DEFAULT 1 NOT NULL;");
        }
        /// <summary>
        /// Unlike the other helpers, this one is not tied to one exact version. Its `UPDATE` has no
        /// WHERE clause, so it resets `UtilizaDllMFe` to 1 on every configuration row, overwriting
        /// any 0 stored since the column was added.
        /// </summary>
        private static void Scripts_1_0_44_01_OR_HIGHER(List<string> lScripts)
        {
            lScripts.Add("UPDATE configuracoes SET UtilizaDllMFe = 1;");
        }
        /// <summary>
        /// Adds a NOT NULL flag defaulting to 0, so existing rows read as false.
        /// </summary>
        private static void Scripts_1_0_45_00(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE configuracoes ADD UsuarioSenhaInvalidos bit DEFAULT 0 NOT NULL;");
        }
        private static void Scripts_1_0_49_05(List<string> lScripts)
        {
            // Shifts the display order of every manufacturer whose id is 4 through 89 up by one.
            // For example, a row with Ordem 6 and Id 5 becomes Ordem 7. Ids 1 to 3 and 90 and
            // above keep their order.
            lScripts.Add("update fabricantes_autorizados set ordem=ordem+1 where Id_fabricante>3 and id_fabricante<90;");
            // The new manufacturer 12 takes Ordem 6. This insert has to follow the shift above.
            lScripts.Add("INSERT INTO fabricantes_autorizados(Id_fabricante, Nome_Fabricante, Inativo, Ordem, usa_persistencia_sessao, Session) VALUES(12, 'Bematech GO', 0, 6, 0, 0);");
            // Moves the model matched by name over to manufacturer 12. The manufacturer row must
            // already be inserted, so this statement stays last.
            lScripts.Add("UPDATE modeloSAT SET Id_fabricante=12 WHERE Nome_Modelo = 'SAT GO';");

        }

        /// <summary>
        /// Marks eight manufacturer ids as inactive and deletes four model rows by id.
        /// Manufacturers 7 and 10 in this list are set back to active by `Scripts_2_3_01_00` and
        /// `Scripts_2_6_03_00`, so those later helpers depend on running after this one.
        /// </summary>
        private static void Scripts_2_0_00_00(List<string> lScripts)
        {
            // nova lógica de inatividade
            lScripts.Add("UPDATE fabricantes_autorizados set Inativo = 1 WHERE Id_fabricante in (1, 4, 6, 7, 8, 9, 10, 11)");

            // remove modelos inativados
            lScripts.Add("DELETE FROM modeloSAT WHERE Id_modeloSAT in (2, 7, 8, 9)");
        }

        /// <summary>
        /// Inserts manufacturer 12 at Ordem 14 and model 20 tied to it. The model row also fills
        /// `Versao_Layout` and `CNPJ_Fabricante_Homol`, columns the earlier model insert in
        /// `Scripts_1_0_43_03` does not set.
        /// </summary>
        private static void Scripts_2_1_00_00(List<string> lScripts)
        {
            lScripts.Add("INSERT INTO fabricantes_autorizados(Id_fabricante, Nome_Fabricante, Inativo, Ordem, usa_persistencia_sessao, Session) VALUES(12, 'CS Devices', 0, 14, 0, 0);");
            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo, Versao_Layout, CNPJ_Fabricante_Homol) VALUES (20, 12, 'SAT-CARE', '0.07', 30832338000170);");
        }

        /// <summary>
        /// Fills the homologation CNPJ and IE fields only for model 20, the row inserted by
        /// `Scripts_2_1_00_00`. If that row is missing, the UPDATE matches nothing and raises no
        /// error.
        /// </summary>
        private static void Scripts_2_2_00_00(List<string> lScripts)
        {
            lScripts.Add("UPDATE modeloSAT set CNPJ_SH_Homol = 16716114000172, IE_Homol = 111111111111 WHERE Id_modeloSAT = 20");
        }

        /// <summary>
        /// Sets homologation values on model 3 and sets manufacturer 7 back to active after the
        /// bulk deactivation in `Scripts_2_0_00_00`.
        /// </summary>
        private static void Scripts_2_3_01_00(List<string> lScripts)
        {
            lScripts.Add("UPDATE modeloSAT set CNPJ_SH_Homol = 16716114000172, IE_Homol = 149626224113 WHERE Id_modeloSAT = 3");
            lScripts.Add("UPDATE fabricantes_autorizados set Inativo = 0 WHERE Id_fabricante = 7");
        }

        /// <summary>
        /// Follows the same pattern as `Scripts_2_3_01_00`, this time for model 15 and manufacturer
        /// 10. The IE value is written as an unquoted numeric literal, as in the other homologation
        /// updates.
        /// </summary>
        private static void Scripts_2_6_03_00(List<string> lScripts)
        {
            lScripts.Add("UPDATE modeloSAT set CNPJ_SH_Homol = 16716114000172, IE_Homol = 000052619494 WHERE Id_modeloSAT = 15");
            lScripts.Add("UPDATE fabricantes_autorizados set Inativo = 0 WHERE Id_fabricante = 10");
        }

        /// <summary>
        /// Inserts ten error codes, each with its XML tag and description text. `codigo_erro` is
        /// the primary key in the `erros_SAT` schema built by `Scripts_1_0_11`, so each code can be
        /// inserted only once.
        /// </summary>
        private static void Scripts_2_9_04_02(List<string> lScripts)
        {
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1536, 'WA05', 'Rejeição: código da credenciadora de cartão de débito ou crédito não informado para meio de pagamento cartão de débito ou crédito')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1751, 'I19', 'Rejeição: não informado código do produto.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1752, 'I19', 'Rejeição: código de produto informado fora do padrão ANP.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1602, 'N03', 'Alerta: Código de regime tributário é incompatível com o grupo de ICMS40.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1603, 'N04', 'Alerta: Código de regime tributário é incompatível com o grupo de ICMSSN102.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1604, 'N05', 'Alerta: Código de regime tributário é incompatível com o grupo de ICMSSN900.')");
            // An empty `tag_xml` is used where a rejection is not tied to one XML tag. The column
            // is NOT NULL, so an empty string is stored instead of NULL.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1998, '', 'Rejeição: Não é possível gerar o cupom com os dados de entrada informados, pois resultam valores negativos.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1451, '', 'Rejeição: Houve uma quebra de vínculo entre o CNPJ do contribuinte e o CNPJ do desenvolvedor do AC. Esta restrição impede a vinculação com esses dados.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1540, '', 'Rejeição: CNPJ da Software House + CNPJ do emitente assinado no campo signAC difere do informado no campo CNPJvalue')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1111, '', 'Rejeição: Dados informados no processo de assinatura não são válidos conforme controles da retaguarda')");
            // This statement has no WHERE clause, so it sets `erro_permite_contingencia` to
            // 'false' on every row of `erros_SAT`, including rows added before this helper ran,
            // not only the ten inserted above.
            lScripts.Add("UPDATE erros_SAT SET erro_permite_contingencia='false'");
        }

        /// <summary>
        /// Stores today's local date in `dateTodayFormat` as a SQL literal that other statements
        /// can splice into their text.
        /// </summary>
        private void FormatCurrentDateDatabaseType()
        {
            // The exact type comparison means only an instance whose runtime type is exactly
            // `DatabaseSqlServer` takes the first branch. A subclass of it would fall to the
            // plain-string form.
            if (this.GetType() == typeof(DatabaseSqlServer))
            {
                // Style 121 is SQL Server's canonical `yyyy-mm-dd` format. For a day rendered as
                // `YYYY-MM-DD`, the stored text is `convert(date, 'YYYY-MM-DD', 121)`, which is
                // read the same way whatever the server's language or date settings.
                dateTodayFormat = $"convert(date, '{DateTime.Today:yyyy-MM-dd}', 121)"; //forçando para ficar sempre 2020-09-29
            }
            else
            {
                // Other engines get only the quoted `'YYYY-MM-DD'` string and must compare it with
                // their own date handling.
                dateTodayFormat = $"'{DateTime.Today:yyyy-MM-dd}'";
            }
        }
        /// <summary>
        /// Adds two columns to `autorizacoesPendentes`, then rebuilds nine tables under new
        /// schemas. All nine `tmp` tables are created first, rows are copied table by table, and
        /// only after every copy are the originals dropped. Because the originals stay in place
        /// until every copy has been written, a statement that fails during the copies leaves the
        /// old tables intact.
        /// </summary>
        private void Scripts_1_0_11(List<string> lScripts)
        {
            // Both columns are added before the rebuild because the later `insert ... select`
            // reads `json_canc_inut` and `Evento_XML` from the original table.
            lScripts.Add("ALTER TABLE autorizacoesPendentes " + reservedWord.AddColumn + " json_canc_inut varchar(8000) NULL;");
            lScripts.Add("ALTER TABLE autorizacoesPendentes " + reservedWord.AddColumn + " Evento_XML char(1) NULL;");
            // `reservedWord.AutoIncrement` supplies the engine's auto-number keyword. Rows are
            // still copied with their explicit ids, so existing keys keep their values after the
            // rebuild.
            lScripts.Add("CREATE TABLE autenticacaotmp (Id_autenticacao INTEGER PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, UserName nvarchar(60) NULL, Password nvarchar(200) NULL, applicationId nvarchar(60) NULL, Proxy_Utiliza tinyint NOT NULL default 0, Proxy_Servidor nvarchar(100) NULL, Proxy_Porta INTEGER NULL, Proxy_Dominio_Usuario nvarchar(100) NULL, Proxy_Senha_Usuario nvarchar(100) NULL, Proxy_Usuario nvarchar(100) NULL);");
            lScripts.Add("CREATE TABLE autorizacoesPendentestmp (Id_autorizacao INTEGER NOT NULL PRIMARY KEY " + reservedWord.AutoIncrement + ", Id_produto INTEGER NOT NULL, xml " + reservedWord.NtextType + ", data datetime NOT NULL, dataLimite datetime NOT NULL, numeroNota nvarchar(50), serie nvarchar(10), retorno " + reservedWord.NtextType + ", Lx_status INTEGER NOT NULL, Id_emit INTEGER, json_canc_inut " + reservedWord.NtextType + ", Evento_XML CHAR);");
            lScripts.Add("CREATE TABLE comunicacoestmp (Id_comunicacoes INTEGER PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, Sistema nvarchar(60) NULL, URL nvarchar(100) NULL);");
            lScripts.Add("CREATE TABLE comunicacoesHisttmp (Id_comunicacoesHist INTEGER PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, tipoComunicacao nvarchar(60) NULL, data datetime NOT NULL, dataRetorno datetime NULL, sucesso tinyint NOT NULL, qtdeNotas INTEGER NOT NULL, erro " + reservedWord.NtextType + " NULL);");
            // `configuracoestmp` has a plain primary key with no auto-increment, which is why its
            // copy below has no identity-insert toggles around it. The backslashes are C# escapes,
            // so the SQL default is a single-backslash path.
            lScripts.Add("CREATE TABLE configuracoestmp (Id_configuracoes INTEGER NOT NULL PRIMARY KEY, chaveSAT nvarchar(2), tipoCertificadoSAT varchar(3), cnpjContribuinteSAT nvarchar(14), codigoAtivacaoSAT nvarchar(32), cnpjSoftwareSAT nvarchar(14), assinaturaSAT nvarchar(344), ufSAT varchar(2), modoOfflineDesabilitado tinyint NOT NULL DEFAULT 0, modoOffline tinyint NOT NULL, versao nvarchar(10), inativo tinyint NOT NULL DEFAULT 0, pathBackup nvarchar(150) NOT NULL DEFAULT 'C:\\Temp\\', tempoBackup int NOT NULL DEFAULT 1, utilizaSAT tinyint NOT NULL DEFAULT 0, LogSAT tinyint NOT NULL DEFAULT 0);");
            lScripts.Add("CREATE TABLE contingenciaOffHistSettmp (Id_contingenciaOffHistSet INTEGER PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, xmlVenda " + reservedWord.NtextType + " NULL, dataContingencia datetime NOT NULL, dataEnvio datetime NOT NULL, dataLimite datetime NOT NULL, xmlRetorno " + reservedWord.NtextType + " NULL);");
            lScripts.Add("CREATE TABLE emittmp (Id_emit INTEGER PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, CNPJ nvarchar(14) NULL, xFant nvarchar(60) NULL, xNome nvarchar(60) NULL, dadosEmissor " + reservedWord.NtextType + " NULL, Indica_Usuario_Autenticacao tinyint NOT NULL, Lx_Tipo_Filial tinyint NOT NULL, Indica_Emissor tinyint NOT NULL, xLgr nvarchar(60) NULL, nro nvarchar(60) NULL, xCpl nvarchar(60) NULL, xBairro nvarchar(60) NULL, xMun nvarchar(60) NULL, CEP nvarchar(8) NULL, IE nvarchar(12) NULL, IM nvarchar(15) NULL, cRegTrib decimal(1,0) NULL, cRegTribISSQN decimal(1,0) NULL, indRatISSQN nvarchar(1) NULL, Id_emissorPrincipal INTEGER NULL);");
            // `erros_SATtmp` also has no auto-increment key, so it too is copied without identity
            // toggles.
            lScripts.Add("CREATE TABLE erros_SATtmp (codigo_erro INTEGER PRIMARY KEY NOT NULL, tag_xml nVARCHAR(10) NOT NULL, descricao nVARCHAR(300) NOT NULL);");
            lScripts.Add("CREATE TABLE jsontmp (Id_json INTEGER PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, jsonRecebido " + reservedWord.NtextType + " NOT NULL, data datetime NOT NULL, API nvarchar(50) NOT NULL, numeroNota nvarchar(50) NULL, serie nvarchar(10) NULL, Session int NULL, retornoSAT " + reservedWord.NtextType + ", status char(1), xmlSAT " + reservedWord.NtextType + ");");
            // `IdentityInsertOn` is a format string that takes the table name as `{0}`. When the
            // dialect leaves it blank, the toggle is skipped, because that engine accepts explicit
            // values in auto-number columns without a special statement. Each On must be matched
            // by the Off that follows the copy.
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOn))
            {
                lScripts.Add(string.Format(reservedWord.IdentityInsertOn, "autenticacaotmp"));
            }
            // Column lists are named on both sides of the copy, so it does not depend on column
            // order. Every listed column must exist in the source table, or the statement fails.
            lScripts.Add("insert into autenticacaotmp (Id_autenticacao, UserName, Password, applicationId, Proxy_Utiliza, Proxy_Servidor, Proxy_Porta, Proxy_Dominio_Usuario, Proxy_Senha_Usuario, Proxy_Usuario) select Id_autenticacao, UserName, Password, applicationId, Proxy_Utiliza, Proxy_Servidor, Proxy_Porta, Proxy_Dominio_Usuario, Proxy_Senha_Usuario, Proxy_Usuario from autenticacao;");
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOff))
            {
                lScripts.Add(string.Format(reservedWord.IdentityInsertOff, "autenticacaotmp"));
            }
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOn))
            {
                lScripts.Add(string.Format(reservedWord.IdentityInsertOn, "autorizacoesPendentestmp"));
            }
            lScripts.Add("insert into autorizacoesPendentestmp (Id_autorizacao, Id_produto, xml, data, dataLimite, numeroNota, serie, retorno, Lx_status, Id_emit, json_canc_inut, Evento_XML) select Id_autorizacao, Id_produto, xml, data, dataLimite, numeroNota, serie, retorno, Lx_status, Id_emit, json_canc_inut, Evento_XML from autorizacoesPendentes;");
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOff))
            {
                lScripts.Add(string.Format(reservedWord.IdentityInsertOff, "autorizacoesPendentestmp"));
            }
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOn))
            {
                lScripts.Add(string.Format(reservedWord.IdentityInsertOn, "comunicacoestmp"));
            }
            lScripts.Add("insert into comunicacoestmp (Id_comunicacoes, Sistema, URL) select Id_comunicacoes, Sistema, URL from comunicacoes;");
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOff))
            {
                lScripts.Add(string.Format(reservedWord.IdentityInsertOff, "comunicacoestmp"));
            }
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOn))
            {
                lScripts.Add(string.Format(reservedWord.IdentityInsertOn, "comunicacoesHisttmp"));
            }
            lScripts.Add("insert into comunicacoesHisttmp (Id_comunicacoesHist, tipoComunicacao, data, dataRetorno, sucesso, qtdeNotas, erro) select Id_comunicacoesHist, tipoComunicacao, data, dataRetorno, sucesso, qtdeNotas, erro from comunicacoesHist;");
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOff))
            {
                lScripts.Add(string.Format(reservedWord.IdentityInsertOff, "comunicacoesHisttmp"));
            }
            // This copy runs with no identity toggle because `configuracoestmp` has no
            // auto-increment key.
            lScripts.Add("insert into configuracoestmp (Id_configuracoes, chaveSAT, tipoCertificadoSAT, cnpjContribuinteSAT, codigoAtivacaoSAT, cnpjSoftwareSAT, assinaturaSAT, ufSAT, modoOfflineDesabilitado, modoOffline, versao, inativo, pathBackup, tempoBackup, utilizaSAT, LogSAT) select Id_configuracoes, chaveSAT, tipoCertificadoSAT, cnpjContribuinteSAT, codigoAtivacaoSAT, cnpjSoftwareSAT, assinaturaSAT, ufSAT, modoOfflineDesabilitado, modoOffline, versao, inativo, pathBackup, tempoBackup, utilizaSAT, LogSAT from configuracoes;");
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOn))
            {
                lScripts.Add(string.Format(reservedWord.IdentityInsertOn, "contingenciaOffHistSettmp"));
            }
            lScripts.Add("insert into contingenciaOffHistSettmp (Id_contingenciaOffHistSet, xmlVenda, dataContingencia, dataEnvio, dataLimite, xmlRetorno) select Id_contingenciaOffHistSet, xmlVenda, dataContingencia, dataEnvio, dataLimite, xmlRetorno from contingenciaOffHistSet;");
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOff))
            {
                lScripts.Add(string.Format(reservedWord.IdentityInsertOff, "contingenciaOffHistSettmp"));
            }
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOn))
            {
                lScripts.Add(string.Format(reservedWord.IdentityInsertOn, "emittmp"));
            }
            lScripts.Add("insert into emittmp (Id_emit, CNPJ, xFant, xNome, dadosEmissor, Indica_Usuario_Autenticacao, Lx_Tipo_Filial, Indica_Emissor, xLgr, nro, xCpl, xBairro, xMun, CEP, IE, IM, cRegTrib, cRegTribISSQN, indRatISSQN, Id_emissorPrincipal) select Id_emit, CNPJ, xFant, xNome, dadosEmissor, Indica_Usuario_Autenticacao, Lx_Tipo_Filial, Indica_Emissor, xLgr, nro, xCpl, xBairro, xMun, CEP, IE, IM, cRegTrib, cRegTribISSQN, indRatISSQN, Id_emissorPrincipal from emit;");
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOff))
            {
                lScripts.Add(string.Format(reservedWord.IdentityInsertOff, "emittmp"));
            }
            // This copy also runs with no identity toggle, since `erros_SATtmp` has a plain
            // integer key.
            lScripts.Add("insert into erros_SATtmp (codigo_erro, tag_xml, descricao) select codigo_erro, tag_xml, descricao from erros_SAT;");
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOn))
            {
                lScripts.Add(string.Format(reservedWord.IdentityInsertOn, "jsontmp"));
            }
            lScripts.Add("insert into jsontmp (Id_json, jsonRecebido, data, API, numeroNota, serie, Session, retornoSAT, status, xmlSAT) select Id_json, jsonRecebido, data, API, numeroNota, serie, Session, retornoSAT, status, xmlSAT from json;");
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOff))
            {
                lScripts.Add(string.Format(reservedWord.IdentityInsertOff, "jsontmp"));
            }
            // The drops come only after all nine copies have been appended. Dropping earlier would
            // lose the source rows for any table not yet copied.
            lScripts.Add("drop table autenticacao;");
            lScripts.Add("drop table autorizacoesPendentes;");
            lScripts.Add("drop table comunicacoes;");
            lScripts.Add("drop table comunicacoesHist;");
            lScripts.Add("drop table configuracoes;");
            lScripts.Add("drop table contingenciaOffHistSet;");
            lScripts.Add("drop table emit;");
            lScripts.Add("drop table erros_SAT;");
            lScripts.Add("drop table json;");
            // `RenameTo` takes the old name as `{0}` and the new name as `{1}`. Each rename has to
            // follow the drop of its target name, because the name must be free before it can be
            // reused.
            lScripts.Add(string.Format(reservedWord.RenameTo, "autenticacaotmp", "autenticacao"));
            lScripts.Add(string.Format(reservedWord.RenameTo, "autorizacoesPendentestmp", "autorizacoesPendentes"));
            lScripts.Add(string.Format(reservedWord.RenameTo, "comunicacoestmp", "comunicacoes"));
            lScripts.Add(string.Format(reservedWord.RenameTo, "comunicacoesHisttmp", "comunicacoesHist"));
            lScripts.Add(string.Format(reservedWord.RenameTo, "configuracoestmp", "configuracoes"));
            lScripts.Add(string.Format(reservedWord.RenameTo, "contingenciaOffHistSettmp", "contingenciaOffHistSet"));
            lScripts.Add(string.Format(reservedWord.RenameTo, "emittmp", "emit"));
            lScripts.Add(string.Format(reservedWord.RenameTo, "erros_SATtmp", "erros_SAT"));
            lScripts.Add(string.Format(reservedWord.RenameTo, "jsontmp", "json"));
        }
        /// <summary>
        /// Adds the `fabricante` column to `configuracoes` in place. It then rebuilds
        /// `autorizacoesPendentes` with the same create, copy, drop and rename steps as
        /// `Scripts_1_0_11`.
        /// </summary>
        private void Scripts_1_0_12(List<string> lScripts)
        {
            // Because this column is NOT NULL with default 0, existing configuration rows receive
            // 0.
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " fabricante tinyint default 0 NOT NULL;");
            // Uses the same column set as the `autorizacoesPendentestmp` definition in
            // `Scripts_1_0_11`, so every column named in the copy below exists on both sides.
            lScripts.Add("CREATE TABLE autorizacoesPendentestmp (Id_autorizacao INTEGER NOT NULL PRIMARY KEY " + reservedWord.AutoIncrement + ", Id_produto INTEGER NOT NULL, xml " + reservedWord.NtextType + ", data datetime NOT NULL, dataLimite datetime NOT NULL, numeroNota nvarchar(50), serie nvarchar(10), retorno " + reservedWord.NtextType + ", Lx_status INTEGER NOT NULL, Id_emit INTEGER, json_canc_inut " + reservedWord.NtextType + ", Evento_XML CHAR);");
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOn))
            {
                lScripts.Add(string.Format(reservedWord.IdentityInsertOn, "autorizacoesPendentestmp"));
            }
            lScripts.Add("insert into autorizacoesPendentestmp (Id_autorizacao, Id_produto, xml, data, dataLimite, numeroNota, serie, retorno, Lx_status, Id_emit, json_canc_inut, Evento_XML) select Id_autorizacao, Id_produto, xml, data, dataLimite, numeroNota, serie, retorno, Lx_status, Id_emit, json_canc_inut, Evento_XML from autorizacoesPendentes;");
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOff))
            {
                lScripts.Add(string.Format(reservedWord.IdentityInsertOff, "autorizacoesPendentestmp"));
            }
            lScripts.Add("drop table autorizacoesPendentes;");
            // The rename must follow the drop so that the name `autorizacoesPendentes` is free
            // again.
            lScripts.Add(string.Format(reservedWord.RenameTo, "autorizacoesPendentestmp", "autorizacoesPendentes"));
        }

        /// <summary>
        /// Rebuilds `emit` through a `tmp` copy, keeping every column and its `Id_emit` values.
        /// </summary>
        private void Scripts_1_0_13(List<string> lScripts)
        {
            // The only schema difference from the `emittmp` in `Scripts_1_0_11` is `IE`, which
            // widens from nvarchar(12) to nvarchar(14). Existing values of up to 12 characters
            // copy across unchanged.
            lScripts.Add("CREATE TABLE emittmp (Id_emit INTEGER PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, CNPJ nvarchar(14) NULL, xFant nvarchar(60) NULL, xNome nvarchar(60) NULL, dadosEmissor " + reservedWord.NtextType + " NULL, Indica_Usuario_Autenticacao tinyint NOT NULL, Lx_Tipo_Filial tinyint NOT NULL, Indica_Emissor tinyint NOT NULL, xLgr nvarchar(60) NULL, nro nvarchar(60) NULL, xCpl nvarchar(60) NULL, xBairro nvarchar(60) NULL, xMun nvarchar(60) NULL, CEP nvarchar(8) NULL, IE nvarchar(14) NULL, IM nvarchar(15) NULL, cRegTrib decimal(1,0) NULL, cRegTribISSQN decimal(1,0) NULL, indRatISSQN nvarchar(1) NULL, Id_emissorPrincipal INTEGER NULL);");
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOn))
            {
                lScripts.Add(string.Format(reservedWord.IdentityInsertOn, "emittmp"));
            }
            lScripts.Add("insert into emittmp (Id_emit, CNPJ, xFant, xNome, dadosEmissor, Indica_Usuario_Autenticacao, Lx_Tipo_Filial, Indica_Emissor, xLgr, nro, xCpl, xBairro, xMun, CEP, IE, IM, cRegTrib, cRegTribISSQN, indRatISSQN, Id_emissorPrincipal) select Id_emit, CNPJ, xFant, xNome, dadosEmissor, Indica_Usuario_Autenticacao, Lx_Tipo_Filial, Indica_Emissor, xLgr, nro, xCpl, xBairro, xMun, CEP, IE, IM, cRegTrib, cRegTribISSQN, indRatISSQN, Id_emissorPrincipal from emit;");
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOff))
            {
                lScripts.Add(string.Format(reservedWord.IdentityInsertOff, "emittmp"));
            }
            lScripts.Add("drop table emit;");
            lScripts.Add(string.Format(reservedWord.RenameTo,"emittmp", "emit"));
        }

        /// <summary>
        /// Adds a nullable two-character `UF` column to `emit`. Existing rows hold NULL until
        /// something writes a value.
        /// </summary>
        private void Scripts_1_0_14(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE emit " + reservedWord.AddColumn + " UF VARCHAR(2);");
        }
        /// <summary>
        /// Adds `Consulta_Status` with no default, so existing rows first get NULL. The UPDATE that
        /// follows then sets every row to 0.
        /// </summary>
        private void Scripts_1_0_16(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE autorizacoesPendentes " + reservedWord.AddColumn + " Consulta_Status tinyint;");
            // This UPDATE has no WHERE clause, so every existing authorization row gets status 0.
            // Rows inserted later get NULL unless the inserting code supplies a value.
            lScripts.Add("UPDATE autorizacoesPendentes SET Consulta_Status=0;");
        }
        private void Scripts_1_0_17(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE emit " + reservedWord.AddColumn + " ValidadeCertificado datetime NULL;");
        }
        /// <summary>
        /// Adds a nullable certificate-expiry column to `emit`. It carries no default, so existing
        /// rows read as NULL.
        /// </summary>
        private void Scripts_1_0_18(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " Prazo_Retencao_Logs int NULL;");
            // The new retention column has no default, so this UPDATE gives every existing
            // configuration row 180. Rows inserted afterwards get NULL unless a value is supplied.
            lScripts.Add("UPDATE configuracoes SET Prazo_Retencao_Logs=180;");
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " URL_Autenticacao varchar(200);");
            // Writes one fixed relative service path into `URL_Autenticacao` on every
            // configuration row, overwriting any value that is already there.
            lScripts.Add("UPDATE configuracoes SET URL_Autenticacao='Beltaro-TCS0101-BO-TcsAutorizacao-TcsAutorizacaoDomainService.svc/json/AuthenticateJson';");
        }

    }
}
