/*
 * Part of an abstract partial database client class that declares the core operations subclasses
 * must provide: updating, backing up, creating and checking the database, running queries and
 * statements, and vacuuming. It also holds a set of private static methods named by version
 * number. Each one only appends SQL statement strings to a list the caller passes in and executes
 * nothing itself. Several steps depend on earlier ones: a later version's script reactivates a
 * manufacturer row inserted as inactive by an earlier one, and inside a single method some
 * statements must run in the order they are added.
 */
using Client.DAL.Contracts;
using Client.DAL.SettingsDomain.Query;
using Client.BMD.Context;
using Client.BMD.Context.Migrations;
using Client.BMD.Context.Migrations.Scripts;
using Client.BMD.Enums;
using Client.BMD.ObjectValues.Aplicacao;
using Client.BMD.ObjectValues.Commands;
using Client.BMD.ObjectValues.DTO;
using MidaZa.Domain.Diagnostico;
using MidaZa.Domain.Execoes;
using MidaZa.Domain.Interfaces;
using Client.Tools.Extensions;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using MidaZa.Domain.Interfaces.Mensagem;
using MidaZa.Domain.Interfaces.Threading;
using MidaZa.Domain.Log;
using MidaZa.Domain.ObjectValues.Aplicacao;
using MidaZa.Domain.ObjectValues.Comandos;
using Client.BMD.ObjectValues.Extensions;
using Client.BMD.ObjectValues.SettingsDomain;
using Client.BMD.ObjectValues.SqlServer;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using MidaZa.Domain.Integradores.Entidades;
using System;
using System.Collections.Generic;
using MidaZa.Domain.Diagnostico.Interfaces;
using Client.DAL.Service.Diagnostico;
using System.Data.Common;
using Client.DAL.SettingsDomain.Script;
using static Microsoft.EntityFrameworkCore.DbLoggerCategory;
using Client.BMD.Context.Sinc;
using Client.Tools.Models;
namespace Client.DAL.SettingsDomain
{
    public abstract partial class Database : IDatabaseClient
    {
        private readonly IReservedWord reservedWord;

        /// <summary>
        /// Context shared with subclasses; being readonly, it is set once at construction and never
        /// swapped afterwards.
        /// </summary>
        protected readonly ClientCoreDBContext _db;

        /// <summary>
        /// The bool result reports the outcome of an update; what true means is up to each
        /// implementation.
        /// </summary>
        public abstract bool AtualizaDataBase();

        /// <summary>
        /// GeraArquivoNome defaults to false, so callers that omit it keep the implementation's
        /// default backup naming.
        /// </summary>
        public abstract void BackupAntesAtualizacao(bool GeraArquivoNome = false);

        public abstract string ExecGetQuery(string query, string sThread = "");

        /// <summary>
        /// sTabela is passed by ref, so an implementation can write a new value back into the
        /// caller's variable.
        /// </summary>
        public abstract void ExecGetQueryBDCorrompido(ref string sTabela, string sThread);

        public abstract int ExecNonQuery(string sql, string sThread = "");

        public abstract void ExecutaVacum();

        public abstract void GerarDataBase();

        public abstract bool VerificaSeExisteBancoDeDados();

        /// <summary>
        /// Cutoffs are built from DateTime.Today as 'yyyy-MM-dd 00:00:00' literals, so they fall at
        /// midnight relative to the run day, not the current time.
        /// </summary>
        private static void Scripts_1_0_21_03(List<string> lScripts)
        {
            lScripts.Add(" DELETE FROM comunicacoesHist WHERE data<'" + DateTime.Today.ToString("yyyy-MM-dd") + " 00:00:00'");
            lScripts.Add(" DELETE FROM autorizacoesPendentes WHERE data<'" + (DateTime.Today.AddDays(-1)).ToString("yyyy-MM-dd") + " 00:00:00' AND lx_status IN(3, 4, 13, 14, 23, 24)");
            // With AddDays(-4), a json row from three days ago is kept and one from five days ago
            // is deleted.
            lScripts.Add(" DELETE FROM json WHERE data<'" + (DateTime.Today.AddDays(-4)).ToString("yyyy-MM-dd") + " 00:00:00'");
            lScripts.Add(" DELETE FROM json WHERE status IS NULL AND data<'" + (DateTime.Today.AddDays(-1)).ToString("yyyy-MM-dd") + " 00:00:00'");
            lScripts.Add(" DELETE FROM json WHERE status='E' AND data<'" + (DateTime.Today.AddDays(-1)).ToString("yyyy-MM-dd") + " 00:00:00'");
            // Builds SERIE from 'S' plus five characters of URL_Autorizacao starting at position
            // 30, counted from 1; the || operator concatenates strings.
            lScripts.Add(" UPDATE json SET SERIE='S' || SUBSTR(URL_Autorizacao, 30, 5) WHERE URL_Autorizacao IS NOT NULL");
            // Clears the authorization payload only for rows with status 'C' older than
            // yesterday's midnight; the rows themselves are kept.
            lScripts.Add(" UPDATE json SET retornoSAT='', xmlSAT='', URL_Autorizacao='', chave_autorizacao='' WHERE data<'" +
                DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + " 00:00:00' AND status='C'");
        }
            
        private static void Scripts_1_0_22_00(List<string> lScripts)
        {
            lScripts.Add("INSERT INTO fabricantes_autorizados(Id_fabricante, Nome_Fabricante, Inativo, Ordem) VALUES(4, 'Gertec', 0, 6);");
        }

        private static void Scripts_1_0_23_07(List<string> lScripts)
        {
            lScripts.Add("INSERT INTO fabricantes_autorizados(Id_fabricante, Nome_Fabricante, Inativo, Ordem) VALUES(6, 'Kryptus', 0, 8);");
        }

        private static void Scripts_1_0_28_02(List<string> lScripts)
        {
            lScripts.Add("UPDATE configuracoes SET Contingencia_apos_M0020=1;");
        }

        private static void Scripts_1_0_29_06(List<string> lScripts)
        {
            lScripts.Add("UPDATE configuracoes SET CodigoAtivacao = NULL, ChavePublica = NULL;");
        }

        private static void Scripts_1_0_29_08(List<string> lScripts)
        {
            // Rows already moved to situacao 6 no longer match situacao=1, so running this
            // statement a second time changes nothing.
            lScripts.Add("update RetornoAutorizacoes set situacao=6 where CodStatus IN('M0014', 'M0015', 'M0019', 'M0034') AND situacao=1;");
        }

        private static void Scripts_1_0_29_10(List<string> lScripts)
        {
            lScripts.Add("update RetornoAutorizacoes set situacao=6 where CodStatus IN('M0014', 'M0015', 'M0019', 'M0034') AND situacao=1;");
        }

        private static void Scripts_1_0_31_01(List<string> lScripts)
        {
            lScripts.Add("INSERT INTO fabricantes_autorizados(Id_fabricante, Nome_Fabricante, Inativo, Ordem) VALUES(8, 'Nitere', 0, 10);");

            lScripts.Add("UPDATE configuracoes SET tamanhopacote = 500000;");
        }

        private static void Scripts_1_0_32_04(List<string> lScripts)
        {
            // Sets ModeloSAT to the lowest Id_ModeloSAT whose manufacturer appears in
            // configuracoes.Fabricante; if there is no match, MIN yields NULL.
            lScripts.Add("update configuracoes set ModeloSAT = (SELECT MIN(Id_ModeloSAT) AS Id_ModeloSAT FROM ModeloSAT WHERE Id_Fabricante IN(SELECT Fabricante FROM configuracoes));");
        }

        private static void Scripts_1_0_33_00(List<string> lScripts)
        {
            lScripts.Add("update json set retornoSAT='1|06098||Cupom Rejeidado.||', status='E' WHERE (status IS NULL OR retornoSAT IS NULL) AND API IN('Autoriza_NFCe', 'Cancela_NFCe');");
            lScripts.Add("update historicojson set retornoSAT='1|06098||Cupom Rejeitado.||', status='E' WHERE (status IS NULL OR retornoSAT IS NULL) AND API IN('Autoriza_NFCe', 'Cancela_NFCe');");
        }

        private static void Scripts_1_0_33_02(List<string> lScripts)
        {
            // Manufacturer 10 is inserted with Inativo set to 1; Scripts_1_0_34_03 later sets it
            // back to 0.
            lScripts.Add("INSERT INTO fabricantes_autorizados(Id_fabricante, Nome_Fabricante, Inativo, Ordem) VALUES(10, 'Epson', 1, 12);");

            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES ( 15, 10, 'SAT-A10' );");
        }

        private static void Scripts_1_0_34_03(List<string> lScripts)
        {
            lScripts.Add("UPDATE fabricantes_autorizados SET Inativo = 0 WHERE Id_fabricante = 10;");

            lScripts.Add("ALTER TABLE comunicacoes ADD token_autenticacao varchar(1000) NULL;");
        }

        private static void Scripts_1_0_36_00(List<string> lScripts)
        {
            // DEFAULT 0 NOT NULL gives every existing row a value of 0 when the column is added.
            lScripts.Add("ALTER TABLE configuracoes ADD UtilizaIntegradorHomol bit DEFAULT 0 NOT NULL;");
            // Must run before the next statement: once utilizaSAT=2 has been rewritten to 1, this
            // WHERE would match no rows and the flag would never be set.
            lScripts.Add("UPDATE configuracoes SET UtilizaIntegradorHomol = 1 WHERE utilizaSAT = 2;");
            lScripts.Add("UPDATE configuracoes SET utilizaSAT = 1 WHERE utilizaSAT = 2;");

            lScripts.Add("ALTER TABLE RetornoAutorizacoes ADD AutorizadaIntegrador bit DEFAULT 0 NOT NULL;");
        }
        private static void Scripts_1_0_36_01(List<string> lScripts)
        {
            // The quotes are part of the strings because the values are concatenated straight into
            // the SQL as literals.
            string inputCaminhoIntegrador = @"'c:\integrador\input'";
            string outputCaminhoIntegrador = @"'c:\integrador\output'";
            // On Linux the drive letter is dropped and each quoted literal is passed through
            // NormalizeToOSPlatform.
            if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Linux))
            {
                inputCaminhoIntegrador = @"'\integrador\input'".NormalizeToOSPlatform();
                outputCaminhoIntegrador = @"'\integrador\output'".NormalizeToOSPlatform();
            }

            lScripts.Add("ALTER TABLE requisicaoIntegrador ADD Id_nota int NULL;");
            // Fills the path only when it is NULL or empty, so a path already configured is left
            // unchanged.
            lScripts.Add("UPDATE configuracoes SET IntegradorInput = "+ inputCaminhoIntegrador + " WHERE IntegradorInput IS NULL OR IntegradorInput = '';");
            lScripts.Add("UPDATE configuracoes SET IntegradorOutput = "+ outputCaminhoIntegrador + " WHERE IntegradorOutput IS NULL OR IntegradorOutput = '';");
        }
        private static void Scripts_1_0_36_02(List<string> lScripts)
        {
            // Lowercases the stored URLs in every table that holds them, so later comparisons
            // against these columns see a single casing.
            lScripts.Add("UPDATE autorizacoesPendentes SET URL_Autorizacao = LOWER(URL_Autorizacao);");
            lScripts.Add("UPDATE historicoJson SET URL_Autorizacao = LOWER(URL_Autorizacao);");
            lScripts.Add("UPDATE json SET URL_Autorizacao = LOWER(URL_Autorizacao);");
            lScripts.Add("UPDATE notaProcessoIncompleto SET URL_Autorizacao = LOWER(URL_Autorizacao);");
            lScripts.Add("UPDATE RetornoAutorizacoes SET URL_Autorizacao = LOWER(URL_Autorizacao);");
            lScripts.Add("UPDATE hostComunicacaoSAT SET url = LOWER(url);");
            lScripts.Add("UPDATE comunicacoes SET URL = LOWER(URL);");
            // Added with DEFAULT 0 NOT NULL, so existing RetornoAutorizacoes rows start at 0.
            lScripts.Add("ALTER TABLE RetornoAutorizacoes ADD StatusSincronizacaoMID int DEFAULT 0 NOT NULL;");
        }

        private static void Scripts_1_0_38_04(List<string> lScripts)
        {
            // Unlike the other added flags, this column defaults to 1, so existing rows are
            // switched on.
            lScripts.Add("ALTER TABLE configuracoes ADD UtilizaRepostaFiscal bit DEFAULT 1 NOT NULL;");
        }

        private static void Scripts_1_0_39_01(List<string> lScripts)
        {
            // Nullable with no default, so existing comunicacoes rows get NULL.
            lScripts.Add("ALTER TABLE comunicacoes ADD DataSaidaBloqueio datetime NULL;");
        }
    }
}
