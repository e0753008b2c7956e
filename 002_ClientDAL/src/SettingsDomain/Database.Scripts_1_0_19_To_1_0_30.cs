using Client.DAL.Contracts;
using Client.DAL.Infrastructure;
using Client.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using Client.BMD;
using System.Net.NetworkInformation;

namespace Client.DAL.SettingsDomain
{
    public abstract partial class Database : IDatabaseClient
    {
        #region Scripts

        /// <summary>
        /// Adds Permite_Contingencia and Permite_CFe_SAT to emit with defaults 1 and 0, so existing
        /// rows satisfy NOT NULL. It also adds receipt fields to json and autorizacoesPendentes,
        /// resets tempoBackup, and creates and seeds the administradoras lookup table.
        /// </summary>
        private void Scripts_1_0_19(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE emit " + reservedWord.AddColumn + " Permite_Contingencia tinyint DEFAULT 1 NOT NULL;");
            lScripts.Add("ALTER TABLE emit " + reservedWord.AddColumn + " Permite_CFe_SAT tinyint DEFAULT 0 NOT NULL;");
            lScripts.Add("ALTER TABLE json " + reservedWord.AddColumn + " protocolo varchar(50);");
            lScripts.Add("ALTER TABLE json " + reservedWord.AddColumn + " nCFe_SAT varchar(10);");
            // The UPDATE has no WHERE clause, so every configuracoes row gets tempoBackup 20.
            lScripts.Add("UPDATE configuracoes SET tempoBackup=20;");
            lScripts.Add("ALTER TABLE autorizacoesPendentes " + reservedWord.AddColumn + " retorno_SAT " + reservedWord.NtextType + ";");

            #region Insert's administradoras

            // Id_Administradora is a plain primary key without auto-increment, so each INSERT
            // below supplies its id explicitly, followed by CNPJ and Nome in column order. The
            // literals 001 to 034 are numeric, so the stored ids are 1 to 34. Running this step a
            // second time would fail on the existing table and on the duplicate keys.
            lScripts.Add("CREATE TABLE administradoras (Id_Administradora INTEGER PRIMARY KEY NOT NULL, CNPJ varchar(14) NULL, Nome varchar(60) NULL);");
            lScripts.Add("INSERT INTO Administradoras VALUES(001, '03106213000190', 'Administradora de Cartões Sicredi Ltda.');");
            lScripts.Add("INSERT INTO Administradoras VALUES(002, '03106213000271', 'Administradora de Cartões Sicredi Ltda.(filial RS)');");
            lScripts.Add("INSERT INTO Administradoras VALUES(003, '60419645000195', 'Banco American Express S/A - AMEX');");
            lScripts.Add("INSERT INTO Administradoras VALUES(004, '62421979000129', 'BANCO GE - CAPITAL');");
            lScripts.Add("INSERT INTO Administradoras VALUES(005, '58160789000128', 'BANCO SAFRA S/A');");
            lScripts.Add("INSERT INTO Administradoras VALUES(006, '07679404000100', 'BANCO TOPÁZIO S/A');");
            lScripts.Add("INSERT INTO Administradoras VALUES(007, '17351180000159', 'BANCO TRIANGULO S/A');");
            lScripts.Add("INSERT INTO Administradoras VALUES(008, '04627085000193', 'BIGCARD Adm. de Convenios e Serv.');");
            lScripts.Add("INSERT INTO Administradoras VALUES(009, '01418852000166', 'BOURBON Adm. de Cartões de Crédito');");
            lScripts.Add("INSERT INTO Administradoras VALUES(010, '03766873000106', 'CABAL Brasil Ltda.');");
            lScripts.Add("INSERT INTO Administradoras VALUES(011, '03722919000187', 'CETELEM Brasil S/A - CFI');");
            lScripts.Add("INSERT INTO Administradoras VALUES(012, '01027058000191', 'CIELO S/A');");
            lScripts.Add("INSERT INTO Administradoras VALUES(013, '03529067000106', 'CREDI 21 Participações Ltda.');");
            lScripts.Add("INSERT INTO Administradoras VALUES(014, '71225700000122', 'ECX CARD Adm. e Processadora de Cartões S/A');");
            lScripts.Add("INSERT INTO Administradoras VALUES(015, '03506307000157', 'Empresa Bras. Tec. Adm. Conv. Hom. Ltda. - EMBRATEC');");
            lScripts.Add("INSERT INTO Administradoras VALUES(016, '04432048000120', 'EMPÓRIO CARD LTDA');");
            lScripts.Add("INSERT INTO Administradoras VALUES(017, '07953674000150', 'FREEDDOM e Tecnologia e Serviços S/A');");
            lScripts.Add("INSERT INTO Administradoras VALUES(018, '03322366000175', 'FUNCIONAL CARD LTDA.');");
            lScripts.Add("INSERT INTO Administradoras VALUES(019, '03012230000169', 'HIPERCARD Banco Multiplo S/A');");
            lScripts.Add("INSERT INTO Administradoras VALUES(020, '03966317000175', 'MAPA Admin. Conv. e Cartões Ltda.');");
            lScripts.Add("INSERT INTO Administradoras VALUES(021, '00163051000134', 'Novo Pag Adm. e Proc. de Meios Eletrônicos de Pagto. Ltda.');");
            lScripts.Add("INSERT INTO Administradoras VALUES(022, '43180355000112', 'PERNAMBUCANAS Financiadora S/A Crédito, Fin. e Invest.');");
            lScripts.Add("INSERT INTO Administradoras VALUES(023, '00904951000195', 'POLICARD Systems e Serviços Ltda.');");
            lScripts.Add("INSERT INTO Administradoras VALUES(024, '33098658000137', 'PROVAR Negócios de Varejo Ltda.');");
            lScripts.Add("INSERT INTO Administradoras VALUES(025, '01425787000101', 'REDECARD S/A');");
            lScripts.Add("INSERT INTO Administradoras VALUES(026, '90055609000150', 'RENNER Adm. Cartões de Crédito Ltda.');");
            lScripts.Add("INSERT INTO Administradoras VALUES(027, '03007699000100', 'RP Administração de Convênios Ltda.');");
            lScripts.Add("INSERT INTO Administradoras VALUES(028, '00122327000136', 'SANTINVEST S/A Crédito, Financiamento e Investimentos');");
            lScripts.Add("INSERT INTO Administradoras VALUES(029, '69034668000156', 'SODEXHO Pass do Brasil Serviços e Comércio S/A');");
            lScripts.Add("INSERT INTO Administradoras VALUES(030, '60114865000100', 'SOROCRED Meios de Pagamentos Ltda.');");
            lScripts.Add("INSERT INTO Administradoras VALUES(031, '51427102000471', 'Tecnologia Bancária S/A - TECBAN');");
            lScripts.Add("INSERT INTO Administradoras VALUES(032, '47866934000174', 'TICKET Serviços S/A');");
            lScripts.Add("INSERT INTO Administradoras VALUES(033, '00604122000197', 'TRIVALE Administração Ltda.');");
            lScripts.Add("INSERT INTO Administradoras VALUES(034, '61071387000161', 'Unicard Banco Múltiplo S/A - TRICARD');");
            #endregion
        }

        /// <summary>
        /// Adds tempoTimeOut to configuracoes with default 0, so existing rows satisfy NOT NULL. It
        /// also adds two nullable authorization columns to json; chave_Autorizacao has the same
        /// 44-character width used for chaveNFCe and chave_Autorizacao elsewhere in this file.
        /// </summary>
        private void Scripts_1_0_20(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " tempoTimeOut int DEFAULT 0 NOT NULL;");
            lScripts.Add("ALTER TABLE json " + reservedWord.AddColumn + " URL_Autorizacao " + reservedWord.NtextType + ";");
            lScripts.Add("ALTER TABLE json " + reservedWord.AddColumn + " chave_Autorizacao varchar(44);");
        }

        /// <summary>
        /// Creates the requisicaoSAT and hostComunicacaoSAT tables with auto-increment keys, and
        /// adds SAT timing, queue, path and packet-size settings to configuracoes.
        /// </summary>
        private void Scripts_1_0_21_00(List<string> lScripts)
        {
            lScripts.Add("CREATE TABLE requisicaoSAT (ID_requisicaoSAT INTEGER PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, chaveNFe varchar(150) NOT NULL, nroSerieSAT varchar(50) NULL, dataHoraRequisicao datetime NOT NULL, valorTotalCFe varchar(30), nroSessao varchar(30));");
            lScripts.Add("CREATE TABLE hostComunicacaoSAT (ID_hostComunicacaoSAT INTEGER PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, prioridade INTEGER NOT NULL, nroSerieSAT varchar(50) NULL, url varchar(50), tempoEstabilizacao INTEGER);");
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " ultimaAlteracaoHostSAT datetime NULL;");
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " tempoTimeOutSAT INTEGER NULL;");
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " maximoFilaSAT INTEGER NULL;");
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " PathDanfe varchar(150);");
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " PathXML varchar(150);");
            // tamanhopacote is NOT NULL, so the default of 50000 is what existing rows receive
            // when the column is added.
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " tamanhopacote int default 50000 NOT NULL;");
            // The new column is created nullable and then set to the string 'false' on every
            // existing row. The UPDATE must come after the ALTER in the list because it names the
            // column being added.
            lScripts.Add("ALTER TABLE erros_SAT " + reservedWord.AddColumn + " erro_permite_contingencia " + reservedWord.BooleanType + " NULL;");
            lScripts.Add("UPDATE erros_SAT SET erro_permite_contingencia='false';");
        }

        /// <summary>
        /// Creates historicoJson, whose trailing columns repeat the json fields added in 1.0.19 and
        /// 1.0.20, and creates notaProcessoIncompleto with an auto-increment id_nota.
        /// </summary>
        private void Scripts_1_0_21_08(List<string> lScripts)
        {
            lScripts.Add("CREATE TABLE historicoJson (ID_historicoJson INTEGER PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, Id_json INTEGER NOT NULL, jsonRecebido " + reservedWord.NtextType + " NOT NULL, data datetime NOT NULL, API nvarchar(50) NOT NULL, numeroNota nvarchar(50) NULL, serie nvarchar(10) NULL, Session int NULL, retornoSAT " + reservedWord.NtextType + ", status char(1), xmlSAT " + reservedWord.NtextType + ", protocolo varchar(50), nCFe_SAT varchar(10), URL_Autorizacao nvarchar(100), chave_Autorizacao varchar(44))");
            lScripts.Add("CREATE TABLE notaProcessoIncompleto (id_nota INTEGER PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, id_produto INTEGER NOT NULL, data datetime NOT NULL, numeroNota varchar(50) NULL, serie varchar(10) NULL, lx_status_nota INTEGER NOT NULL, id_emit INTEGER NULL, tpAmb INTEGER NULL)");
        }

        private void Scripts_1_0_21_10(List<string> lScripts)
        {
            // Seeds hostComunicacaoSAT with one host row at prioridade 0, tempoEstabilizacao 10
            // and an empty nroSerieSAT. The ID column is omitted, so the auto-increment key
            // assigns it.
            lScripts.Add("INSERT INTO hostComunicacaoSAT (url, tempoEstabilizacao, prioridade, nroSerieSAT) VALUES('http://localhost:8089/', 10, 0, '');");
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " Ciclo_Threads int default 10 NOT NULL;");
        }

        /// <summary>
        /// Queues an insert of the default host row only if hostComunicacaoSAT is empty. It then
        /// sets PRAZO_RETENCAO_LOGS to 180 on every configuracoes row.
        /// </summary>
        private void Scripts_1_0_21_12(List<string> lScripts)
        {
            #region Monta script para insert caso a tabela esteja vazia
            if (VersionInfo.DatabaseVersionIsGreaterThan("1.0.21.10"))
            {
                // A temporary vars table carries the flag between the separate statements. It
                // holds a single row named criar that starts at 'false'.
                ExecNonQuery("create temporary table vars (name " + reservedWord.NtextType + ", value something);");
                ExecNonQuery("insert into vars (name, value) values ('criar', 'false');");


                // Sets criar to 'true' only when hostComunicacaoSAT has zero rows. For example, a
                // table holding two host rows leaves criar at 'false'.
                ExecNonQuery(@"update vars set value =
                                            (
                                                select case when 0 =
                                                                 (select count()
                                                                    from hostComunicacaoSAT
                                                                 )
                                                            then 'true'
                                                            else 'false'
                                                        end
                                                as teste
                                            )
                                            where name = 'criar';");

                // The selected value is itself a statement: the default-host INSERT when criar is
                // 'true', or otherwise a SELECT of the constant 'VAZIO', which changes nothing.
                // The doubled quotes inside the literal come out as single quotes in that text,
                // and the result of ExecGetQuery is what gets queued.
                lScripts.Add(ExecGetQuery(@"select case when 'true' =
                                                               (select value
                                                                  from vars
                                                                 where name = 'criar'
                                                                )
                                                          then 'INSERT INTO hostComunicacaoSAT (url, tempoEstabilizacao, prioridade, nroSerieSAT) VALUES(''http://localhost:8089/'', 10, 0, '''');'
                                                          else 'SELECT ''VAZIO'';'
                                                           end as query;"));
            }
            #endregion Monta script para insert caso a tabela esteja vazia

            lScripts.Add("UPDATE configuracoes SET PRAZO_RETENCAO_LOGS=180;");
        }

        /// <summary>
        /// Adds Permite_Salvar_XML_Danfe with default 1 and creates fabricantes_autorizados with
        /// explicit ids. Id_fabricante and Ordem are independent: the row with id 90 takes Ordem 1,
        /// while ids 0 to 3 take Ordem 2 to 5.
        /// </summary>
        private void Scripts_1_0_21_20(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " Permite_Salvar_XML_Danfe int default 1 not null;");
            lScripts.Add("CREATE TABLE fabricantes_autorizados (Id_fabricante " + reservedWord.ByteType + " NOT NULL PRIMARY KEY, Nome_Fabricante varchar(50), Inativo " + reservedWord.ByteType + ", Ordem " + reservedWord.ByteType + ");");
            lScripts.Add("INSERT INTO fabricantes_autorizados(Id_fabricante, Nome_Fabricante, Inativo, Ordem) VALUES(0, 'Dimep', 0, 2);");
            lScripts.Add("INSERT INTO fabricantes_autorizados(Id_fabricante, Nome_Fabricante, Inativo, Ordem) VALUES(1, 'Urano', 0, 3);");
            lScripts.Add("INSERT INTO fabricantes_autorizados(Id_fabricante, Nome_Fabricante, Inativo, Ordem) VALUES(2, 'Sweda', 0, 4);");
            lScripts.Add("INSERT INTO fabricantes_autorizados(Id_fabricante, Nome_Fabricante, Inativo, Ordem) VALUES(3, 'Bematech', 0, 5);");
            lScripts.Add("INSERT INTO fabricantes_autorizados(Id_fabricante, Nome_Fabricante, Inativo, Ordem) VALUES(90, 'Desabilitado', 0, 1);");
        }

        /// <summary>
        /// UtilizaNovaRegraNT defaults to 0, so existing emit rows satisfy NOT NULL.
        /// </summary>
        private void Scripts_1_0_22_02(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE emit " + reservedWord.AddColumn + " UtilizaNovaRegraNT tinyint DEFAULT 0 NOT NULL");
        }

        /// <summary>
        /// Ciclo_Thread_Contingencia defaults to 10, the same default as Ciclo_Threads added in
        /// 1.0.21.10.
        /// </summary>
        private void Scripts_1_0_22_03(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " Ciclo_Thread_Contingencia int default 10 NOT NULL;");
        }

        /// <summary>
        /// Adds network and SAT-configuration columns to configuracoes and two more
        /// fabricantes_autorizados rows. The row with id 99 is the only one in this file inserted
        /// with Inativo 1.
        /// </summary>
        private void Scripts_1_0_22_04(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " Configuracao_Rede " + reservedWord.NtextType + " default NULL;");
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " Executar_Configuracoes_SAT " + reservedWord.ByteType + " default 0 not null;");
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " Retorno_Configuracao_SAT " + reservedWord.NtextType + " default NULL;");
            lScripts.Add("INSERT INTO fabricantes_autorizados(Id_fabricante, Nome_Fabricante, Inativo, Ordem) VALUES(99, 'Emulador', 1, 255);");
            lScripts.Add("INSERT INTO fabricantes_autorizados(Id_fabricante, Nome_Fabricante, Inativo, Ordem) VALUES(5, 'Elgin', 0, 7);");
        }

        /// <summary>
        /// Creates status_sefaz, keyed by its text code and with no rows.
        /// Data_Ultima_Carga_Status_Sefaz starts NULL on every configuracoes row.
        /// </summary>
        private void Scripts_1_0_22_11(List<string> lScripts)
        {
            lScripts.Add("CREATE TABLE status_sefaz (cod_status_sefaz varchar(10)PRIMARY KEY NOT NULL, descr_status_sefaz varchar(250) NOT NULL, autorizacao varchar(5) NOT NULL, canc_inut varchar(5) NOT NULL, consulta varchar(5) NOT NULL)");
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " Data_Ultima_Carga_Status_Sefaz datetime default NULL;");
        }

        /// <summary>
        /// Ciclo_Thread_Comunica_Central defaults to 720 for both existing and new rows.
        /// </summary>
        private void Scripts_1_0_22_13(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " Ciclo_Thread_Comunica_Central int default 720 NOT NULL;");
        }

        private void Scripts_1_0_23_04(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE autorizacoespendentes " + reservedWord.AddColumn + " email_SAT varchar(100) NULL;");
        }

        /// <summary>
        /// Adds counters and flags to configuracoes, creates notassolicitadas and
        /// RetornoAutorizacoes, and adds Permite_Inutilizar_Contingencia to autorizacoesPendentes.
        /// Every new configuracoes column is NOT NULL with a default, so existing rows receive 2,
        /// 0, 0, 0 and 1 in the order listed.
        /// </summary>
        private void Scripts_1_0_24_03(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " Contingencia_apos_M0020 int default 2 NOT NULL;");
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " Qtde_Contingencia_Emitida int default 0 NOT NULL;");
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " Indica_Zalvirel " + reservedWord.ByteType + " default 0 NOT NULL;");
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " Iniciar_Contingencia " + reservedWord.ByteType + " default 0 NOT NULL;");
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " Tentativas_Autenticacao " + reservedWord.ByteType + " default 1 NOT NULL;");

            lScripts.Add("CREATE TABLE notassolicitadas (id_nota integer PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, id_produto int NOT NULL, data_solicitacao datetime NOT NULL, data_finalizacao datetime NULL, erro varchar(200) NULL, cnpj varchar(14) NOT NULL, numeroNota " + reservedWord.Int64Type + " NOT NULL, serie int NOT NULL, chaveNFCe varchar(44) NULL)");
            lScripts.Add("ALTER TABLE autorizacoesPendentes " + reservedWord.AddColumn + " Permite_Inutilizar_Contingencia " + reservedWord.ByteType + " default 0 NOT NULL;");

            lScripts.Add("CREATE TABLE RetornoAutorizacoes (id_nota integer PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, id_produto int NOT NULL, data_solicitacao datetime NOT NULL, situacao INT NOT NULL, cnpj varchar(14) NOT NULL, numeroNota " + reservedWord.Int64Type + " NOT NULL, serie int NOT NULL, xml_enviado " + reservedWord.NtextType + " NULL, jsonretornoAutorizacao " + reservedWord.NtextType + " NULL, jsonretornoCancelamento " + reservedWord.NtextType + " NULL, jsonretornoInutilizacao " + reservedWord.NtextType + " NULL, jsonretornoConsulta " + reservedWord.NtextType + " NULL)");
        }

        /// <summary>
        /// Adds dataAlteracao to emit, rebuilds comunicacoes with a numeric key, and rebuilds
        /// notassolicitadas with Tempo_Processamento. Both rebuilds depend on statement order: the
        /// copy table must exist before the drop, and the new table before the insert.
        /// </summary>
        private void Scripts_1_0_24_04(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE emit " + reservedWord.AddColumn + " dataAlteracao datetime NULL;");

            #region Recria tabela comunicacoes, para tirar pk de URL e criar pk de Id_comunicacoes
            // Only rows with Sistema = 'BelviTia' survive. The rebuilt table numbers the copied
            // rows from 1 by URL order, so each surviving URL gets its own Id_comunicacoes.
            lScripts.Add("delete from comunicacoes where Sistema <> 'BelviTia';");

            // Copies only the url column of the remaining rows into comunicacoestmp through the
            // dialect's create-from-select template. Every other column of the old table is
            // discarded and refilled with constants below.
            lScripts.Add(string.Format(reservedWord.CreateTableBySelect, "comunicacoestmp", "url", "comunicacoes", ""));

            lScripts.Add("drop table comunicacoes;");

            lScripts.Add("CREATE TABLE comunicacoes ( Id_comunicacoes INTEGER PRIMARY KEY NOT NULL, URL varchar(100) NULL, inativo " + reservedWord.ByteType + " not null, ordem int NOT NULL, Em_Uso " + reservedWord.ByteType + " not null);");

            // Each copied row gets a sequential id by URL order, inativo 0, ordem 0 and Em_Uso 1,
            // matching the new column order.
            lScripts.Add("insert into comunicacoes select (select count(*) from comunicacoestmp t2 where t2.url < t1.url) + 1, t1.url, 0, 0, 1 from comunicacoestmp t1;");

            lScripts.Add("drop table comunicacoestmp;");
            #endregion

            #region Recria tabela notassolicitadas, criando o campo Tempo_Processamento
            lScripts.Add("drop table notassolicitadas;");

            lScripts.Add("CREATE TABLE notassolicitadas (id_nota integer PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, id_produto int NOT NULL, data_solicitacao datetime NOT NULL, data_finalizacao datetime NULL, erro varchar(200) NULL, cnpj varchar(14) NOT NULL, numeroNota " + reservedWord.Int64Type + " NOT NULL, serie int NOT NULL, chaveNFCe varchar(44) NULL, Tempo_Processamento varchar(20) NOT NULL default '')");
            #endregion

            // Agendar_Cancelamento_M0020 defaults to 1 for existing configuracoes rows.
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " Agendar_Cancelamento_M0020 int default 1 not null;");
        }

        /// <summary>
        /// Adds Identificacaodigital to autenticacao and fills it on every row with the value
        /// Util.Valor returns when this method runs. That value is placed between single quotes in
        /// the statement text, so all rows receive the same value.
        /// </summary>
        private void Scripts_1_0_25_00(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE autenticacao " + reservedWord.AddColumn + " Identificacaodigital varchar(10) null;");
            lScripts.Add("UPDATE autenticacao SET Identificacaodigital='" + Util.Valor() + "';");
        }

        /// <summary>
        /// Versao_SAT is NOT NULL with an empty-string default, so rows inserted earlier hold ''
        /// until they are set otherwise.
        /// </summary>
        private void Scripts_1_0_25_03(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE fabricantes_autorizados " + reservedWord.AddColumn + " Versao_SAT varchar(20) default '' not null;");
        }

        private void Scripts_1_0_26_00(List<string> lScripts)
        {
            // Central_Contingencia defaults to 0 on existing emit rows.
            lScripts.Add("ALTER TABLE emit " + reservedWord.AddColumn + " Central_Contingencia tinyint DEFAULT 0 NOT NULL;");
        }

        /// <summary>
        /// Adds a Logo_Imagem column to emit using the dialect's varbinary type, and a
        /// Controle_Retorno_PDV column to notaProcessoIncompleto. Neither has a default, so both
        /// start NULL.
        /// </summary>
        private void Scripts_1_0_26_05(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE emit " + reservedWord.AddColumn + " Logo_Imagem " + reservedWord.VarbinaryType + ";");
            lScripts.Add("ALTER TABLE notaProcessoIncompleto " + reservedWord.AddColumn + " Controle_Retorno_PDV int;");
        }

        /// <summary>
        /// Adds URL and status fields to RetornoAutorizacoes, authorization URL columns to
        /// notaProcessoIncompleto and autorizacoesPendentes, Indica_PDE to comunicacoes, and a
        /// fabricantes_autorizados row with id 7. CodStatus and Indica_PDE are NOT NULL with
        /// defaults, so existing rows get '' and 0.
        /// </summary>
        private void Scripts_1_0_27_00(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE RetornoAutorizacoes " + reservedWord.AddColumn + " URL_Autorizacao varchar(100);");
            lScripts.Add("ALTER TABLE RetornoAutorizacoes " + reservedWord.AddColumn + " CodStatus varchar(5) DEFAULT '' not null;");
            lScripts.Add("ALTER TABLE comunicacoes " + reservedWord.AddColumn + " Indica_PDE int NOT NULL DEFAULT 0;");
            lScripts.Add("ALTER TABLE notaProcessoIncompleto " + reservedWord.AddColumn + " URL_Autorizacao varchar(100);");
            lScripts.Add("ALTER TABLE autorizacoesPendentes " + reservedWord.AddColumn + " URL_Autorizacao varchar(100);");
            lScripts.Add("INSERT INTO fabricantes_autorizados(Id_fabricante, Nome_Fabricante, Inativo, Ordem) VALUES(7, 'Tanca', 0, 9);");
        }

        /// <summary>
        /// CodigoAtivacao starts NULL and is cleared again on every row by 1.0.30.02.
        /// </summary>
        private void Scripts_1_0_27_01(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE Configuracoes " + reservedWord.AddColumn + " CodigoAtivacao varchar(100);");
        }

        /// <summary>
        /// Adds five nullable int columns to emit, then sets the first four to 1 and
        /// Estado_Utiliza_CFe_SAT to NULL on every existing row. With no defaults, rows inserted
        /// after this step start with all five NULL unless the insert sets them.
        /// </summary>
        private void Scripts_1_0_27_02(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE emit " + reservedWord.AddColumn + " NFCe int;");
            lScripts.Add("ALTER TABLE emit " + reservedWord.AddColumn + " NFe int;");
            lScripts.Add("ALTER TABLE emit " + reservedWord.AddColumn + " CFe int;");
            lScripts.Add("ALTER TABLE emit " + reservedWord.AddColumn + " NFe_Entrada int;");
            lScripts.Add("ALTER TABLE emit " + reservedWord.AddColumn + " Estado_Utiliza_CFe_SAT int;");

            lScripts.Add("UPDATE emit SET NFCe=1, NFe=1, CFe=1, NFe_Entrada=1, Estado_Utiliza_CFe_SAT=NULL;");
        }

        /// <summary>
        /// ChavePublica is also cleared on every row by 1.0.30.02.
        /// </summary>
        private void Scripts_1_0_27_03(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE Configuracoes " + reservedWord.AddColumn + " ChavePublica varchar(1024);");
        }

        /// <summary>
        /// Sets versao_layout to the same string on every fabricantes_autorizados row present at
        /// that point. Rows inserted later start NULL because the column has no default.
        /// </summary>
        private void Scripts_1_0_28_00(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE fabricantes_autorizados " + reservedWord.AddColumn + " versao_layout varchar(6);");
            lScripts.Add("UPDATE fabricantes_autorizados SET versao_layout='0.07';");
        }

        /// <summary>
        /// Indica_Acesso_Servidor defaults to 0 on existing emissorPrincipal rows.
        /// </summary>
        private void Scripts_1_0_29_02(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE emissorPrincipal " + reservedWord.AddColumn + " Indica_Acesso_Servidor tinyint NOT NULL DEFAULT 0;");
        }

        private void Scripts_1_0_29_03(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE RetornoAutorizacoes " + reservedWord.AddColumn + " ConsultaExterna datetime NULL;");
            lScripts.Add("ALTER TABLE RetornoAutorizacoes " + reservedWord.AddColumn + " ConsultaExternaSincronizada " + reservedWord.ByteType + " default 0 not null;");
        }

        private void Scripts_1_0_29_04(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE comunicacoes " + reservedWord.AddColumn + " dataoffline datetime NULL;");
        }

        /// <summary>
        /// Overwrites dataLimite on every autorizacoespendentes row with one fixed literal. It also
        /// adds TipoServidor and TipoProcessamento as nullable columns, which the following UPDATE
        /// sets to 0 on existing rows only.
        /// </summary>
        private void Scripts_1_0_30_01(List<string> lScripts)
        {
            lScripts.Add("UPDATE autorizacoespendentes SET dataLimite='20160101';");
            lScripts.Add("ALTER TABLE comunicacoes " + reservedWord.AddColumn + " TipoServidor int NULL;");
            lScripts.Add("ALTER TABLE comunicacoes " + reservedWord.AddColumn + " TipoProcessamento int NULL;");
            lScripts.Add("UPDATE comunicacoes SET TipoServidor=0, TipoProcessamento=0;");
        }

        private void Scripts_1_0_30_02(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE Configuracoes " + reservedWord.AddColumn + " Ciclo_Thread_Tempo_Medio_Autorizacao int null;");
            lScripts.Add("UPDATE configuracoes SET CodigoAtivacao = NULL, ChavePublica = NULL;");
            lScripts.Add("ALTER TABLE Configuracoes " + reservedWord.AddColumn + " TempoMaximoAutorizacao " + reservedWord.NumericType + " null;");
            lScripts.Add("ALTER TABLE Configuracoes " + reservedWord.AddColumn + " ConsultarTempoMedio tinyint null;");
        }

        private void Scripts_1_0_30_03(List<string> lScripts)
        {
            lScripts.Add("ALTER TABLE emit " + reservedWord.AddColumn + " AssCFe int;");
        }

        /// <summary>
        /// Creates RetornoTempoMedio, adds two envio settings, and rebuilds RetornoAutorizacoes so
        /// that data_alteracao becomes NOT NULL. The column is first added as nullable and filled
        /// with dateTodayFormat on every row, which lets the copy into the NOT NULL column of the
        /// new table succeed; without the UPDATE, each existing row would carry NULL there.
        /// </summary>
        private void Scripts_1_0_30_04(List<string> lScripts)
        {
            lScripts.Add("CREATE TABLE RetornoTempoMedio (id_nota integer PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, id_produto int NOT NULL, data datetime NOT NULL, situacao int NOT NULL, cnpj varchar(14) NOT NULL, numero_nota " + reservedWord.Int64Type + " NOT NULL, serie int NOT NULL, data_inicio datetime NULL, data_fim datetime NULL)");
            lScripts.Add("ALTER TABLE Configuracoes " + reservedWord.AddColumn + " Ciclo_Thread_Envio_Tempo_Medio int null;");
            lScripts.Add("ALTER TABLE Configuracoes " + reservedWord.AddColumn + " Qtde_Registros_Envio_Tempo_Medio int null;");
            lScripts.Add("ALTER TABLE RetornoAutorizacoes " + reservedWord.AddColumn + " data_alteracao datetime;");
            lScripts.Add("UPDATE RetornoAutorizacoes SET data_alteracao=" + dateTodayFormat + ";");

            lScripts.Add("CREATE TABLE RetornoAutorizacoestmp (id_nota integer PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, id_produto int NOT NULL, data_solicitacao datetime NOT NULL, situacao INT NOT NULL, cnpj varchar(14) NOT NULL, numeroNota " + reservedWord.Int64Type + " NOT NULL, serie int NOT NULL, xml_enviado " + reservedWord.NtextType + " NULL, jsonretornoAutorizacao " + reservedWord.NtextType + " NULL, jsonretornoCancelamento " + reservedWord.NtextType + " NULL, jsonretornoInutilizacao " + reservedWord.NtextType + " NULL, jsonretornoConsulta " + reservedWord.NtextType + " NULL, URL_Autorizacao varchar(100), CodStatus varchar(5) DEFAULT '' not null, ConsultaExterna datetime NULL, ConsultaExternaSincronizada " + reservedWord.ByteType + " default 0 not null, data_alteracao datetime NOT NULL);");

            // Identity-insert toggles are queued only when the dialect defines them. They let the
            // explicit id_nota values be copied into the auto-increment key, so existing ids are
            // kept.
            if (!String.IsNullOrWhiteSpace(reservedWord.IdentityInsertOn))
            {
                lScripts.Add(String.Format(reservedWord.IdentityInsertOn, "RetornoAutorizacoestmp"));
            }

            // Both column lists name all seventeen columns explicitly, so the copy does not depend
            // on the physical column order of the old table.
            lScripts.Add("insert into RetornoAutorizacoestmp (id_nota, id_produto, data_solicitacao, situacao, cnpj, numeroNota, serie, xml_enviado, jsonretornoAutorizacao, jsonretornoCancelamento, jsonretornoInutilizacao, jsonretornoConsulta, URL_Autorizacao, CodStatus, ConsultaExterna, ConsultaExternaSincronizada, data_alteracao) select id_nota, id_produto, data_solicitacao, situacao, cnpj, numeroNota, serie, xml_enviado, jsonretornoAutorizacao, jsonretornoCancelamento, jsonretornoInutilizacao, jsonretornoConsulta, URL_Autorizacao, CodStatus, ConsultaExterna, ConsultaExternaSincronizada, data_alteracao from RetornoAutorizacoes;");

            // The toggle is switched off again before the drop and rename, so later statements run
            // without it.
            if (!String.IsNullOrWhiteSpace(reservedWord.IdentityInsertOff))
            {
                lScripts.Add(String.Format(reservedWord.IdentityInsertOff, "RetornoAutorizacoestmp"));
            }

            lScripts.Add("drop table RetornoAutorizacoes;");
            // RenameTo is formatted with the temporary name first and the final name second, so
            // the rebuilt table takes over the original name once the original has been dropped.
            lScripts.Add(String.Format(reservedWord.RenameTo, "RetornoAutorizacoestmp", "RetornoAutorizacoes"));
        }
        #endregion
    }
}
