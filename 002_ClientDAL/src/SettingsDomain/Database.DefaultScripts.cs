/*
 * Builds the ordered list of SQL statements that create a new database from nothing, and opens the
 * context's connection on demand. The list starts with the base tables and one seed row each for
 * autenticacao and configuracoes. Each versioned script group then appends its statements to the
 * same list, in the order they are called. Column types that differ by database engine, the
 * auto-increment keyword and the large-text type, are filled in from reservedWord, so the same
 * text serves the engine in use. DatabaseSqlite.GerarDataBase runs the returned list one statement
 * at a time, in list order.
 */
using Client.BMD.Context;
using Client.DAL.Contracts;
using Client.DAL.DataBaseScripts.Sqlite;
using Client.DAL.Infrastructure;
using Client.Tools.Extensions;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;

namespace Client.DAL.SettingsDomain
{
    public abstract partial class Database : IDatabaseClient
    {
        /// <summary>
        /// Each call returns a new list. Its order is the order of execution, so a statement may
        /// rely only on tables and rows created by entries before it.
        /// </summary>
        public List<string> GetScriptsDatabaseDefault()
        {
            // emit takes its auto-increment keyword from reservedWord. The rest of the column text
            // is the same for every engine.
            var listaScripts = new List<string>
            {
                $@"CREATE TABLE emit (
                          Id_emit INTEGER PRIMARY KEY {reservedWord.AutoIncrement} NOT NULL,
                          CNPJ varchar(14) NULL,
                          xFant varchar(60) NULL,
                          xNome varchar(60) NULL,
                          dadosEmissor varchar(8000) NULL,
                          Indica_Usuario_Autenticacao tinyint NOT NULL,
                          Lx_Tipo_Filial tinyint NOT NULL,
                          Indica_Emissor tinyint NOT NULL,
                          xLgr varchar(60) NULL,
                          nro varchar(60) NULL,
                          xCpl varchar(60) NULL,
                          xBairro varchar(60) NULL,
                          xMun varchar(60) NULL,
                          CEP varchar(8) NULL,
                          IE varchar(12) NULL,
                          IM varchar(15) NULL,
                          cRegTrib decimal(1,0) NULL,
                          cRegTribISSQN decimal(1,0) NULL,
                          indRatISSQN varchar(1) NULL,
                          Id_emissorPrincipal INTEGER NULL
                        );"
            };

            // The single quotes are part of the value because it is pasted straight into a DEFAULT
            // clause as an SQL string literal. On Windows the column reads DEFAULT 'C:\Temp'.
            var defaultBackupPath = "'C:\\Temp'";
            // Only Linux replaces the value, and the Linux path goes through NormalizeToOSPlatform
            // first. Every other platform keeps the Windows path.
            if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Linux))
            {
                defaultBackupPath = @"'\tmp'".NormalizeToOSPlatform();
            }
            // configuracoes has no auto-increment key, so every insert must give Id_configuracoes
            // itself. The seed row below uses 1.
            listaScripts.Add(@$"CREATE TABLE configuracoes (
                          Id_configuracoes INTEGER NOT NULL,
                          chaveSAT varchar(1000) NULL,
                          tipoCertificadoSAT varchar(1000) NULL,
                          cnpjContribuinteSAT varchar(14) NULL,
                          codigoAtivacaoSAT varchar(1000) NULL,
                          cnpjSoftwareSAT varchar(14) NULL,
                          assinaturaSAT varchar(2000) NULL,
                          ufSAT varchar(10) NULL,
                          modoOfflineDesabilitado tinyint default 0 NOT NULL,
                          modoOffline tinyint NOT NULL,
                          versao varchar(10) NULL,
                          inativo tinyint DEFAULT 0 NOT NULL,
                          pathBackup varchar(150) DEFAULT { defaultBackupPath } NOT NULL,
                          tempoBackup int DEFAULT 1 NOT NULL,
                          utilizaSAT tinyint DEFAULT 0 NOT NULL,
                          LogSAT tinyint DEFAULT 0 NOT NULL,
                          PRIMARY KEY (Id_configuracoes)
                        );");

            // The \n inside these one-line scripts only breaks the SQL text across lines. It does
            // not change the statement.
            listaScripts.Add($"CREATE TABLE autorizacoesPendentes ( Id_autorizacao INTEGER PRIMARY KEY {reservedWord.AutoIncrement} NOT NULL, Id_produto INTEGER NOT NULL, xml varchar(8000) NULL, data datetime NOT NULL,\n                          dataLimite datetime NOT NULL, numeroNota varchar(50) NULL, serie varchar(10) NULL, retorno varchar(8000) NULL, Lx_status INTEGER NOT NULL, Id_emit INTEGER NULL )");

            listaScripts.Add($"CREATE TABLE autenticacao ( Id_autenticacao INTEGER PRIMARY KEY {reservedWord.AutoIncrement} NOT NULL, UserName varchar(60) NULL, Password varchar(200) NULL, applicationId varchar(60) NULL,\n                          Proxy_Utiliza tinyint NOT NULL, Proxy_Servidor varchar(100) NULL, Proxy_Porta INTEGER NULL, Proxy_Dominio_Usuario varchar(100) NULL, Proxy_Senha_Usuario varchar(100) NULL,\n                          Proxy_Usuario varchar(100) NULL )");

            listaScripts.Add($"CREATE TABLE comunicacoes ( Id_comunicacoes INTEGER PRIMARY KEY {reservedWord.AutoIncrement} NOT NULL, Sistema varchar(60) NULL, URL varchar(100) NULL )");

            listaScripts.Add($"CREATE TABLE comunicacoesHist ( Id_comunicacoesHist INTEGER PRIMARY KEY {reservedWord.AutoIncrement} NOT NULL, tipoComunicacao varchar(60) NULL, data datetime NOT NULL, dataRetorno datetime NULL,\n                          sucesso tinyint NOT NULL, qtdeNotas INTEGER NOT NULL, erro varchar(8000) NULL )");

            listaScripts.Add($"CREATE TABLE contingenciaOffHistSet ( Id_contingenciaOffHistSet INTEGER PRIMARY KEY {reservedWord.AutoIncrement} NOT NULL, xmlVenda varchar(8000) NULL, dataContingencia datetime NOT NULL,\n                          dataEnvio datetime NOT NULL, dataLimite datetime NOT NULL, xmlRetorno varchar(8000) NULL )");

            // emissorPrincipal also needs its key supplied explicitly. emit.Id_emissorPrincipal
            // holds that key, but no foreign key is declared.
            listaScripts.Add($"CREATE TABLE emissorPrincipal ( Id_emissorPrincipal INTEGER NOT NULL, CNPJ varchar(14) NULL, PRIMARY KEY (Id_emissorPrincipal) )");

            // Seeds exactly one autenticacao row with Proxy_Utiliza set to 0. The other proxy
            // columns are left NULL.
            listaScripts.Add($"insert into autenticacao (username, password, applicationid, Proxy_Utiliza) values ('', '', '00000000-0000-0000-0000-000000000000', 0 )");
            // Seeds configuracoes row 1 and stamps it with the running application version.
            // Columns left out of the insert take their defaults: modoOfflineDesabilitado 0,
            // inativo 0, and pathBackup the platform path chosen above.
            listaScripts.Add($"insert into configuracoes (Id_configuracoes, chaveSAT, tipoCertificadoSAT, cnpjContribuinteSAT, codigoAtivacaoSAT, cnpjSoftwareSAT, assinaturaSAT, ufSAT, modoOffline, versao, tempoBackup, utilizaSAT, LogSAT) values (1, null,1, '', '123456789', '', null, null, 0, '{VersionInfo.ClientApplicationVersion}', 1, 0, 0)");
            // json is created after the seed inserts. Its retornoSAT and xmlSAT columns use the
            // engine's large-text type from reservedWord.
            listaScripts.Add($"CREATE TABLE json (Id_json INTEGER PRIMARY KEY {reservedWord.AutoIncrement} NOT NULL, jsonRecebido varchar(8000) NOT NULL, data datetime NOT NULL, API varchar(50) NOT NULL, numeroNota varchar(50) NULL, serie varchar(10) NULL, Session int NULL, retornoSAT {reservedWord.NtextType}, status char(1), xmlSAT {reservedWord.NtextType})");

            // From here each versioned group appends to the same list in ascending version order.
            // Reordering these calls changes the order in which the statements run on a new
            // database.
            Scripts_1_0_4(listaScripts);
            Scripts_1_0_11(listaScripts);
            Scripts_1_0_12(listaScripts);
            Scripts_1_0_13(listaScripts);
            Scripts_1_0_14(listaScripts);
            Scripts_1_0_16(listaScripts);
            Scripts_1_0_17(listaScripts);
            Scripts_1_0_18(listaScripts);
            Scripts_1_0_19(listaScripts);
            Scripts_1_0_20(listaScripts);
            Scripts_1_0_21_00(listaScripts);
            Scripts_1_0_21_08(listaScripts);
            Scripts_1_0_21_10(listaScripts);
            Scripts_1_0_21_20(listaScripts);
            Scripts_1_0_22_00(listaScripts);
            Scripts_1_0_22_02(listaScripts);
            Scripts_1_0_22_03(listaScripts);
            Scripts_1_0_22_04(listaScripts);
            Scripts_1_0_22_11(listaScripts);
            Scripts_1_0_22_13(listaScripts);
            Scripts_1_0_23_04(listaScripts);
            Scripts_1_0_23_07(listaScripts);
            Scripts_1_0_24_03(listaScripts);
            Scripts_1_0_24_04(listaScripts);
            Scripts_1_0_25_00(listaScripts);
            Scripts_1_0_25_03(listaScripts);
            Scripts_1_0_26_00(listaScripts);
            Scripts_1_0_26_05(listaScripts);
            Scripts_1_0_27_00(listaScripts);
            Scripts_1_0_27_01(listaScripts);
            Scripts_1_0_27_02(listaScripts);
            Scripts_1_0_27_03(listaScripts);
            Scripts_1_0_28_00(listaScripts);
            Scripts_1_0_28_02(listaScripts);
            Scripts_1_0_29_02(listaScripts);
            Scripts_1_0_29_03(listaScripts);
            Scripts_1_0_29_04(listaScripts);
            Scripts_1_0_29_06(listaScripts);
            Scripts_1_0_29_08(listaScripts);
            Scripts_1_0_29_10(listaScripts);
            Scripts_1_0_30_01(listaScripts);
            Scripts_1_0_30_02(listaScripts);
            Scripts_1_0_30_03(listaScripts);
            Scripts_1_0_30_04(listaScripts);
            Scripts_1_0_31_01(listaScripts);
            Scripts_1_0_32_00(listaScripts);
            Scripts_1_0_32_02(listaScripts);
            Scripts_1_0_32_04(listaScripts);
            Scripts_1_0_32_05(listaScripts);
            Scripts_1_0_32_11(listaScripts);
            Scripts_1_0_33_00(listaScripts);
            Scripts_1_0_33_02(listaScripts);
            Scripts_1_0_34_00(listaScripts);
            Scripts_1_0_34_01(listaScripts);
            Scripts_1_0_34_03(listaScripts);
            Scripts_1_0_36_00(listaScripts);
            Scripts_1_0_36_01(listaScripts);
            Scripts_1_0_36_02(listaScripts);
            Scripts_1_0_36_05(listaScripts);
            Scripts_1_0_38_04(listaScripts);
            Scripts_1_0_38_05(listaScripts);
            Scripts_1_0_39_00(listaScripts);
            Scripts_1_0_39_01(listaScripts);
            Scripts_1_0_41_00(listaScripts);
            Scripts_1_0_41_01(listaScripts);
            Scripts_1_0_41_02(listaScripts);
            Scripts_1_0_43_03(listaScripts);
            Scripts_1_0_44_00(listaScripts);
            Scripts_1_0_44_01(listaScripts);
            // This group runs between 1_0_44_01 and 1_0_45_00. Moving the call moves its
            // statements with it.
            Scripts_1_0_44_01_OR_HIGHER(listaScripts);
            Scripts_1_0_45_00(listaScripts);
            Scripts_1_0_45_01(listaScripts);
            Scripts_1_0_46_01(listaScripts);
            Scripts_1_0_46_02(listaScripts);
            Scripts_1_0_47_01(listaScripts);
            Scripts_1_0_47_04(listaScripts);
            Scripts_1_0_49_00(listaScripts);
            Scripts_1_0_49_05(listaScripts);
            Scripts_1_0_49_06(listaScripts);
            Scripts_1_0_50_01(listaScripts);
            Scripts_1_0_53_00(listaScripts);
            Scripts_1_0_54_01(listaScripts);
            Scripts_2_0_00_00(listaScripts);
            Scripts_2_1_00_00(listaScripts);
            Scripts_2_2_00_00(listaScripts);
            Scripts_2_3_01_00(listaScripts);
            Scripts_2_4_02_00(listaScripts);
            Scripts_2_6_00_00(listaScripts);
            Scripts_2_6_02_00(listaScripts);
            Scripts_2_6_03_00(listaScripts);
            Scripts_2_8_00_00(listaScripts);
            Scripts_2_8_06_00(listaScripts);
            Scripts_2_8_10_00(listaScripts);
            Scripts_2_8_11_00(listaScripts);
            Scripts_2_9_04_02(listaScripts);
            Scripts_2_10_03_00(listaScripts);
            Scripts_2_11_00_00(listaScripts);
            Scripts_2_13_00_00(listaScripts);
            Scripts_2_13_01_00(listaScripts);
            Scripts_2_13_02_00(listaScripts);
            Scripts_2_13_03_00(listaScripts);
            Scripts_2_13_03_02(listaScripts);

            return listaScripts;
        }

        /// <summary>
        /// Opens the connection only when its state is Closed. Any other state is left as it is.
        /// ExecGetQueryBDCorrompido calls this before each count query.
        /// </summary>
        public void OpenDbConnection()
        {
            if (_db.Database.GetDbConnection().State == System.Data.ConnectionState.Closed)
            {
                // The open completes before this method returns.
                _db.Database.OpenConnection();
            }
        }

    }
}
