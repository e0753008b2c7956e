/*
 * Builds the SQL upgrade steps for the settings database, with one private method per schema
 * version. Each method appends statements, in order, to the shared lScripts list instead of
 * running them. Dialect-specific pieces come from reservedWord: the add-column keyword, the byte,
 * ntext, 64-bit and numeric types, auto-increment, create-by-select, identity-insert toggles and
 * rename. Where the text must differ, a method branches on the exact runtime type. Several methods
 * rebuild a table through a temporary copy, so statement order inside a method matters and every
 * column they list must already exist. Later methods rely on tables and columns created by earlier
 * ones, and Scripts_2_10_03_00 hands its column add to UsingExecuteCommand instead of appending
 * it.
 */
using Client.BMD;
using Client.DAL.Contracts;
using MidaZa.Domain;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using System.Collections.Generic;

namespace Client.DAL.SettingsDomain
{
    public abstract partial class Database : IDatabaseClient
    {
        ///
        /// Create Tables SAT Fiscal
        /// 
        private void Scripts_1_0_32_00(List<string> lScripts)
        {
            // Because the column is NOT NULL with a default, rows already in configuracoes receive
            // 0 instead of failing the add.
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " SimulaComunicacaoSEFAZ tinyint not null default 0;");

            // This configuracoes column shares its name with the modeloSAT table created further
            // down, so each use must be read by its SQL context. The rebuild in Scripts_1_0_32_05
            // redeclares the column without NOT NULL.
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " modeloSAT tinyint default 0 not null;");

            // Criar tabela correta
            lScripts.Add(string.Format(reservedWord.CreateTableBySelect, "fabricantes_autorizados_tmp", "Id_fabricante, Nome_Fabricante, Inativo, Ordem, Versao_SAT, versao_layout", "fabricantes_autorizados", ""));

            // Remover a tabela
            lScripts.Add("drop table fabricantes_autorizados;");

            // Criar tabela
            lScripts.Add("CREATE TABLE fabricantes_autorizados (Id_fabricante " + reservedWord.ByteType + " NOT NULL PRIMARY KEY, Nome_Fabricante varchar(50), Inativo " + reservedWord.ByteType + ", Ordem " + reservedWord.ByteType + ");");

            // Inserir dados da tabela sem a versao_sat e versao_layout
            lScripts.Add("insert into fabricantes_autorizados select Id_fabricante, Nome_Fabricante, Inativo, Ordem from fabricantes_autorizados_tmp;");

            // Excluir a tabela
            lScripts.Add("drop table fabricantes_autorizados_tmp;");

            ///
            /// Correções acima feitas ao invés de inseir na versão a seguir
            /// 
            lScripts.Add("INSERT INTO fabricantes_autorizados(Id_fabricante, Nome_Fabricante, Inativo, Ordem) VALUES(9, 'Daruma', 0, 11);");

            //Criação da tabela mostrada em versão 1.0.33.06
            lScripts.Add("CREATE TABLE modeloSAT ( Id_modeloSAT " + reservedWord.ByteType + " NOT NULL PRIMARY KEY, Id_fabricante " + reservedWord.ByteType + " NOT NULL, Nome_Modelo varchar(50) NOT NULL, Versao_SAT varchar(20) NOT NULL default '', Versao_layout varchar(6) NOT NULL default '0.06' );");

            //Nova inclusão da tabela SAT da Versão 1.0.33.04, está correção foi feita antes da está versão pois pulou.
            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES ( 1, 0, 'D-SAT' );");
            // Each insert names only three columns, so Versao_SAT takes the '' default and
            // Versao_layout takes '0.06'. Every row added here therefore starts at layout '0.06'
            // until Scripts_1_0_46_01 moves rows still at '0.06' to '0.07'.
            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES ( 2, 2, 'SS1000' );");
            // Id_modeloSAT is the primary key, so running this list a second time against the same
            // table would fail on the first duplicate id.
            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES ( 3, 7, 'TS-1000' );");
            // Id_fabricante is not declared as a foreign key, so nothing in this table checks the
            // value against fabricantes_autorizados.
            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES ( 4, 4, 'GerSat' );");
            // Two models can share one Id_fabricante, as ids 5 and 6 do here, so later updates
            // keyed only on Id_fabricante change every model of that manufacturer.
            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES ( 5, 1, 'SAT UR' );");
            // Same manufacturer id as the row above. Updates that must reach only one of the two,
            // as in Scripts_1_0_34_01, also filter on Nome_Modelo.
            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES ( 6, 1, 'U-S@T' );");
            // Ids 7 and 8 share Id_fabricante 5, which Scripts_1_0_49_00 later extends with id 19.
            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES ( 7, 5, 'Linker' );");
            // The UPDATE in Scripts_1_0_34_01 finds this row by Id_fabricante 5 plus its
            // Nome_Modelo, not by Id_modeloSAT.
            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES ( 8, 5, 'LinkerII' );");
            // Ids 9 and 10 share Id_fabricante 3, the manufacturer that Scripts_1_0_49_06 later
            // folds id 12 into.
            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES ( 9, 3, 'RB-1000' );");
            // Second model under Id_fabricante 3.
            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES ( 10, 3, 'RB-2000' );");
            // Only model row with Id_fabricante 6.
            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES ( 11, 6, 'EASYS@T' );");
            // Only model row with Id_fabricante 8.
            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES ( 12, 8, 'NSAT4200' );");
            // Id_fabricante 9 matches the manufacturer row inserted into fabricantes_autorizados
            // earlier in this method.
            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES ( 13, 9, 'DS-100i' );");

            // Inclusão do emulador da GetNet que foi feita na versão 1.0.56.09
            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES ( 14, 99, 'Emulador' );");
        }

        /// 
        /// 1.0.32.02
        /// 
        private void Scripts_1_0_32_02(List<string> lScripts)
        {
            //Integrador Sefaz
            lScripts.Add("ALTER TABLE emit " + reservedWord.AddColumn + " Utiliza_Integrador_Sefaz tinyint DEFAULT 0 NOT NULL;");

            // Creates the request log table with an auto-increment key taken from reservedWord.
            // Only Identificador, XmlEnvio, Metodo, Componente, DataEnvio, Etapa and Status must
            // be supplied on insert; SincronizadoMID defaults to 0.
            lScripts.Add("CREATE TABLE requisicaoIntegrador (Id_requisicaoIntegrador INTEGER NOT NULL PRIMARY KEY " + reservedWord.AutoIncrement + ", Identificador varchar(50) NOT NULL, Cnpj varchar(14), NSU INTEGER, XmlEnvio " + reservedWord.NtextType + " NOT NULL, XmlRecebido " + reservedWord.NtextType + ", Metodo varchar(100) NOT NULL, Componente varchar(50) NOT NULL, DataEnvio datetime NOT NULL, DataRecebimento datetime, Etapa int NOT NULL, Status int NOT NULL, SincronizadoMID " + reservedWord.ByteType + " NOT NULL default 0, ID_Parent INTEGER, Id_json INTEGER);");
            // Card payment rows point to a request through Id_requisicaoIntegrador, but no foreign
            // key is declared, so the link is kept only by the code that inserts them.
            lScripts.Add("CREATE TABLE dadosPagamentoCartao (Id_dadosPagamentoCartao INTEGER NOT NULL PRIMARY KEY " + reservedWord.AutoIncrement + ", Id_requisicaoIntegrador INTEGER NOT NULL, DataRequisicao datetime NOT NULL, CodigoAutorizacao varchar(50), InstituicaoFinanceira varchar(50), CodigoPagamento varchar(50), Tipo varchar(20), ChaveAcessoValidador varchar(50));");
            // Added as nullable with no default, so existing configuracoes rows hold NULL here
            // until something writes a value.
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " IntegradorInput varchar(200);");
            // Also nullable with no default, like IntegradorInput.
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " IntegradorOutput varchar(200);");
            // Nullable path column. Scripts_1_0_32_05 rebuilds configuracoes and carries this
            // column through its positional insert.
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " PathIntegrador varchar(150);");
            // Needs the modeloSAT table created in Scripts_1_0_32_00 to already be in the list
            // ahead of this method. With only three columns given, the row gets the '' and '0.06'
            // defaults.
            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES ( 98, 98, 'Integrador' );");
        }

        /// 
        /// 1.0.32.05
        /// 
        private void Scripts_1_0_32_05(List<string> lScripts)
        {
            //ChaveAcessoValidador em Emit
            lScripts.Add("ALTER TABLE emit " + reservedWord.AddColumn + " ChaveAcessoValidador varchar(50) NULL;");

            // Criar tabela correta
            lScripts.Add(string.Format(reservedWord.CreateTableBySelect, "configuracoes_tmp", "Id_configuracoes, chaveSAT, tipoCertificadoSAT, cnpjContribuinteSAT, codigoAtivacaoSAT, cnpjSoftwareSAT, assinaturaSAT, ufSAT, modoOfflineDesabilitado, modoOffline, versao, inativo, pathBackup, tempoBackup, utilizaSAT, LogSAT, fabricante, Prazo_Retencao_Logs, URL_Autenticacao, tempoTimeOut, ultimaAlteracaoHostSAT, tempoTimeOutSAT, maximoFilaSAT, PathDanfe, PathXML, tamanhopacote, Ciclo_Threads, Permite_Salvar_XML_Danfe, Ciclo_Thread_Contingencia, Configuracao_Rede, Executar_Configuracoes_SAT, Retorno_Configuracao_SAT, Data_Ultima_Carga_Status_Sefaz, Ciclo_Thread_Comunica_Central, Contingencia_apos_M0020, Qtde_Contingencia_Emitida, Indica_Zalvirel, Iniciar_Contingencia, Tentativas_Autenticacao, Agendar_Cancelamento_M0020, CodigoAtivacao, ChavePublica, Ciclo_Thread_Tempo_Medio_Autorizacao, TempoMaximoAutorizacao, ConsultarTempoMedio, Ciclo_Thread_Envio_Tempo_Medio, Qtde_Registros_Envio_Tempo_Medio, SimulaComunicacaoSEFAZ, modeloSAT, IntegradorInput, IntegradorOutput, PathIntegrador", "configuracoes", ""));

            // Remover a tabela
            lScripts.Add("drop table configuracoes;");

            // Criar tabela
            lScripts.Add("CREATE TABLE configuracoes (Id_configuracoes INTEGER NOT NULL PRIMARY KEY, chaveSAT nvarchar(2), tipoCertificadoSAT varchar(3), cnpjContribuinteSAT nvarchar(14), codigoAtivacaoSAT nvarchar(32), cnpjSoftwareSAT nvarchar(14), assinaturaSAT nvarchar(344), ufSAT varchar(2), modoOfflineDesabilitado tinyint NOT NULL DEFAULT 0, modoOffline tinyint NOT NULL, versao nvarchar(10), inativo tinyint NOT NULL DEFAULT 0, pathBackup nvarchar(150) NOT NULL DEFAULT 'C:\\Temp\\', tempoBackup int NOT NULL DEFAULT 1, utilizaSAT tinyint NOT NULL DEFAULT 0, LogSAT tinyint NOT NULL DEFAULT 0, fabricante tinyint default 0 NOT NULL, Prazo_Retencao_Logs int NULL, URL_Autenticacao varchar(200), tempoTimeOut int DEFAULT 0 NOT NULL, ultimaAlteracaoHostSAT datetime NULL, tempoTimeOutSAT INTEGER NULL, maximoFilaSAT INTEGER NULL, PathDanfe varchar(150), PathXML varchar(150), tamanhopacote int default 50000 NOT NULL, Ciclo_Threads int default 10 NOT NULL, Permite_Salvar_XML_Danfe int default 1, Ciclo_Thread_Contingencia int default 10 NOT NULL, Configuracao_Rede " + reservedWord.NtextType + " default NULL, Executar_Configuracoes_SAT " + reservedWord.ByteType + " default 0 NOT NULL, Retorno_Configuracao_SAT " + reservedWord.NtextType + " default NULL, Data_Ultima_Carga_Status_Sefaz datetime default NULL, Ciclo_Thread_Comunica_Central int default 720 NOT NULL, Contingencia_apos_M0020 int default 2 NOT NULL, Qtde_Contingencia_Emitida int default 0 NOT NULL, Indica_Zalvirel " + reservedWord.ByteType + " default 0 NOT NULL, Iniciar_Contingencia " + reservedWord.ByteType + " default 0 NOT NULL, Tentativas_Autenticacao " + reservedWord.ByteType + " default 1 NOT NULL, Agendar_Cancelamento_M0020 int default 1, CodigoAtivacao varchar(100), ChavePublica varchar(1024), Ciclo_Thread_Tempo_Medio_Autorizacao int null, TempoMaximoAutorizacao " + reservedWord.NumericType + " null, ConsultarTempoMedio tinyint null, Ciclo_Thread_Envio_Tempo_Medio int null, Qtde_Registros_Envio_Tempo_Medio int null, SimulaComunicacaoSEFAZ tinyint not null default 0, modeloSAT tinyint default 0, IntegradorInput varchar(200), IntegradorOutput varchar(200), PathIntegrador varchar(150));");

            // Inserir dados da tabela para manter as propriedades além de modeloSAT, IntegradorInput, IntegradorOutput, PathIntegrador
            lScripts.Add("insert into configuracoes select Id_configuracoes, chaveSAT, tipoCertificadoSAT, cnpjContribuinteSAT, codigoAtivacaoSAT, cnpjSoftwareSAT, assinaturaSAT, ufSAT, modoOfflineDesabilitado, modoOffline, versao, inativo, pathBackup, tempoBackup, utilizaSAT, LogSAT, fabricante, Prazo_Retencao_Logs, URL_Autenticacao, tempoTimeOut, ultimaAlteracaoHostSAT, tempoTimeOutSAT, maximoFilaSAT, PathDanfe, PathXML, tamanhopacote, Ciclo_Threads, Permite_Salvar_XML_Danfe, Ciclo_Thread_Contingencia, Configuracao_Rede, Executar_Configuracoes_SAT, Retorno_Configuracao_SAT, Data_Ultima_Carga_Status_Sefaz, Ciclo_Thread_Comunica_Central, Contingencia_apos_M0020, Qtde_Contingencia_Emitida, Indica_Zalvirel, Iniciar_Contingencia, Tentativas_Autenticacao, Agendar_Cancelamento_M0020, CodigoAtivacao, ChavePublica, Ciclo_Thread_Tempo_Medio_Autorizacao, TempoMaximoAutorizacao, ConsultarTempoMedio, Ciclo_Thread_Envio_Tempo_Medio, Qtde_Registros_Envio_Tempo_Medio, SimulaComunicacaoSEFAZ, modeloSAT, IntegradorInput, IntegradorOutput, PathIntegrador from configuracoes_tmp;");

            //<INFORMAÇÃO>Durante o processamento o campo Permite_Salvar_XML_Danfe ficava null</INFORMAÇÃO>
            lScripts.Add("update configuracoes set Permite_Salvar_XML_Danfe = 1;");

            // Excluir a tabela
            lScripts.Add("drop table configuracoes_tmp;");
        }

        /// 
        /// 1.0.32.11
        /// 
        private void Scripts_1_0_32_11(List<string> lScripts)
        {
            // The column is added with default 0, so every existing row first receives 0.
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " tempoTimeOutMFE int DEFAULT 0 NOT NULL;");
            // The update then sets every row present now to 40. Rows inserted later still get the
            // column default of 0 unless they supply a value.
            lScripts.Add("update configuracoes set tempoTimeOutMFE = 40;");
        }

        ///
        /// 06/07/2016
        ///
        private void Scripts_1_0_34_00(List<string> lScripts)
        {
            // NOT NULL with default 0, so existing configuracoes rows receive 0 when the column is
            // added.
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " QtdeAcessoM0053 int DEFAULT 0 NOT NULL;");
        }

        ///
        /// 1.0.34.01
        ///
        private void Scripts_1_0_34_01(List<string> lScripts)
        {
            // Id 16 must not already exist in modeloSAT, or the primary key rejects the insert.
            // Only three columns are given, so the other columns take their defaults.
            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES ( 16, 2, 'SS-2000W' );"); // ADICIONADO SS-2000W DA SWEDA BALANÇAS

            //Parâmetro para criação com valor default igual ao anterior foi feito na função AddColumn (na parte de SqlServer) como forma de poder adicionar o campo
            lScripts.Add("ALTER TABLE modeloSAT " + reservedWord.AddColumn + " CNPJ_SH_Homol varchar(14) NULL;");

            //Novo update feito na versão 1.0.30.12
            lScripts.Add("UPDATE modeloSAT SET CNPJ_SH_Homol = '16716114000172' WHERE Id_fabricante = 5 AND Nome_Modelo = 'LinkerII';"); // USANDO 16716114000172 PARA LINKER II
        }

        ///
        /// 02/06/2017
        ///
        private void Scripts_1_0_36_05(List<string> lScripts)
        {
            // Lote gets its own auto-increment key. id_nota is required but not declared as a
            // foreign key, and CancelamentoPendente defaults to 0.
            lScripts.Add("CREATE TABLE Lote" +
                        "(id_lote INTEGER PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, " +
                        "id_nota INTEGER NOT NULL, " +
                        "data_inicio DATETIME NOT NULL, " +
                        "data_fim DATETIME NULL, " +
                        "xmlEnvio " + reservedWord.NtextType + " NOT NULL, " +
                        "xmlRetorno " + reservedWord.NtextType + " NULL, " +
                        "CancelamentoPendente bit DEFAULT 0 NOT NULL)");

            // Uses the literal ADD rather than reservedWord.AddColumn, so this text is the same
            // for every dialect.
            lScripts.Add("ALTER TABLE RetornoAutorizacoes ADD XmlEventoDistribuicao " + reservedWord.NtextType + " NULL;");
        }

        ///
        /// 20/01/2017
        ///
        private void Scripts_1_0_38_05(List<string> lScripts)
        {
            // Nullable ntext column written with the literal ADD, so existing RetornoAutorizacoes
            // rows hold NULL.
            lScripts.Add("ALTER TABLE RetornoAutorizacoes ADD retorno " + reservedWord.NtextType + " NULL;");
        }

        ///
        /// 2023-02-16
        ///
        private void Scripts_1_0_39_00(List<string> lScripts)
        {
            // Step one of a rebuild: a new table with an auto-increment key and the full column
            // set. The data is copied in next, then the original is dropped and this table is
            // renamed.
            lScripts.Add("CREATE TABLE historicoJsontmp (ID_historicoJson INTEGER PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, " +
                                                "Id_json INTEGER NOT NULL, " +
                                                "jsonRecebido " + reservedWord.NtextType + " NOT NULL, " +
                                                "data datetime NOT NULL, " +
                            // Inclusão por nota
                                                "API nvarchar(50) NOT NULL, " +
                                                "numeroNota nvarchar(50) NULL, " +
                                                "serie nvarchar(10) NULL, " +
                                                "Session int NULL, " +

                                                "retornoSAT " + reservedWord.NtextType + ", " + // Pode ter valor inicialmente
                                                "status char(1), " + // Pode ter valor inicialmente
                                                "xmlSAT " + reservedWord.NtextType + ", " + // Pode ter valor inicialmente
                                                "protocolo varchar(50), " + // Pode ter valor inicialmente
                                                "nCFe_SAT varchar(10), " + // Pode ter valor inicialmente
                                                "URL_Autorizacao " + reservedWord.NtextType + ", " + // Pode ter valor inicialmente
                                                "chave_Autorizacao varchar(44));"); // Pode ter valor inicialmente;

            // Identity-insert is added only when the dialect defines it, because the copy below
            // writes explicit ID_historicoJson values into an auto-increment column. Dialects that
            // leave the string blank or whitespace add nothing.
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOn))
            {
                // The format fills {0} with the target table name.
                lScripts.Add(string.Format(reservedWord.IdentityInsertOn, "historicoJsontmp"));
            }

            // Copies the existing ids, so the rebuilt table keeps every row's key unchanged. The
            // source must already have every listed column, or the select fails.
            lScripts.Add("insert into historicoJsontmp (ID_historicoJson, Id_json, jsonRecebido, data, API, numeroNota, serie, Session, retornoSAT, status, xmlSAT, protocolo, nCFe_SAT, URL_Autorizacao, chave_Autorizacao) " +
                                                "select ID_historicoJson, Id_json, jsonRecebido, data, API, numeroNota, serie, Session, retornoSAT, status, xmlSAT, protocolo, nCFe_SAT, URL_Autorizacao, chave_Autorizacao " +
                                                "from historicoJson;");

            // The matching Off must follow the copy, since SQL Server lets only one table per
            // session have IDENTITY_INSERT on. Later identity copies in this list depend on that.
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOff))
            {
                // Switches explicit id insertion off again for the same temporary table.
                lScripts.Add(string.Format(reservedWord.IdentityInsertOff, "historicoJsontmp"));
            }

            // Remover a tabela
            lScripts.Add("drop table historicoJson;");

            // Runs after the drop so the original name is free. reservedWord.RenameTo takes the
            // old name as {0} and the new name as {1}.
            lScripts.Add(string.Format(reservedWord.RenameTo, "historicoJsontmp", "historicoJson"));
        }

        /// <summary>
        /// Adds the integration type setting, creates the IntegracaoSAP table and extends two
        /// existing tables with sync and scheduling columns.
        /// </summary>
        private void Scripts_1_0_41_00(List<string> lScripts)
        {
            // NOT NULL with default 1, so existing configuracoes rows receive 1.
            lScripts.Add("ALTER TABLE configuracoes ADD TipoIntegracao int DEFAULT 1 NOT NULL;");

            // NumeroNota uses the dialect's 64-bit integer type, and both sync flags default to 0.
            // Cod_Status_Sefaz is required on every insert.
            lScripts.Add("CREATE TABLE IntegracaoSAP" +
                        "(id_SAP INTEGER PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, " +
                        "CNPJ varchar(14) NOT NULL, " +
                        "Id_produto INTEGER NOT NULL, " +
                        "NumeroNota " + reservedWord.Int64Type + " NOT NULL, " +
                        "Serie INTEGER NOT NULL, " +
                        "Tipo_Processamento INTEGER NOT NULL, " +
                        "data_inicio DATETIME NOT NULL, " +
                        "data_fim DATETIME NULL, " +
                        "xml " + reservedWord.NtextType + " NOT NULL, " +
                        "Retorno " + reservedWord.NtextType + " NULL, " +
                        "StatusSincronizacaoSAP bit DEFAULT 0 NOT NULL, " +
                        "xmlEvento " + reservedWord.NtextType + " NULL, " +
                        "RetornoEvento " + reservedWord.NtextType + " NULL, " +
                        "StatusSincronizacaoSAPEv bit DEFAULT 0 NOT NULL, " +
                        "Cod_Status_Sefaz varchar(10) NOT NULL)");

            // Incluído aqui para a versão de Integração SAP para evitar novas versões
            lScripts.Add("ALTER TABLE notaProcessoIncompleto ADD StatusSincronizacaoSAP bit DEFAULT 0 NOT NULL;");
            // Scripts_1_0_47_04 later copies this column by name, so it must exist by then. The
            // StatusSincronizacaoSAP flag added just above is copied into an INT column there.
            lScripts.Add("ALTER TABLE notaProcessoIncompleto ADD DataProximaConsulta DATETIME NULL;");
            // Nullable, so existing comunicacoes rows hold NULL until an authentication writes a
            // value.
            lScripts.Add("ALTER TABLE comunicacoes ADD DataUltimaAutenticacao DATETIME NULL;");
        }

        ///
        /// 2021-12-29 ( 1.0.44.01 )
        ///
        private void Scripts_1_0_44_01(List<string> lScripts)
        {
            // Scripts_1_0_47_04 also selects this column when it rebuilds notaProcessoIncompleto,
            // so this method must come earlier in the list.
            lScripts.Add("ALTER TABLE notaProcessoIncompleto ADD xmlEnviado " + reservedWord.NtextType + " NULL;");
            // Also copied by name in the Scripts_1_0_47_04 rebuild.
            lScripts.Add("ALTER TABLE notaProcessoIncompleto ADD serieSubs varchar(10) NULL;");
            // Also copied by name in the Scripts_1_0_47_04 rebuild.
            lScripts.Add("ALTER TABLE notaProcessoIncompleto ADD numeroNotaSubs varchar(50) NULL;");
        }

        ///
        /// 2022-05-30 ( 1.0.45.01 )
        ///
        private void Scripts_1_0_45_01(List<string> lScripts)
        {
            // Every column besides the auto-increment key is nullable, so a single seed row can be
            // created by supplying just one value.
            lScripts.Add("CREATE TABLE Excesso" +
                        "(id_Excesso INTEGER PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, " +
                        "Contingecia INTEGER NULL, " +
                        "DataContingencia DateTime NULL, " +
                        "Guarda INTEGER NULL, " +
                        "DataGuarda DateTime NULL, " +
                        "ProcessoIncompleto INTEGER NULL, " +
                        "DataProcessoIncompleto DateTime NULL, " +
                        "IntegracaoSAP INTEGER NULL, " +
                        "DataIntegracaoSAP DateTime NULL)");

            // This is an exact type match, so a class derived from DatabaseSqlServer takes the
            // else branch.
            if (GetType() == typeof(DatabaseSqlServer))
            {
                // The SQL Server branch gives a value only for Contingecia and lets the identity
                // column generate id_Excesso. An explicit id would need IDENTITY_INSERT.
                lScripts.Add($"INSERT INTO Excesso(Contingecia) VALUES(0)");
            }
            else
            {
                // Other dialects create the same single seed row by naming the key directly. The
                // id is 1, and every other column stays NULL.
                lScripts.Add($"INSERT INTO Excesso(id_Excesso) VALUES(1)");
            }
        }

        ///
        /// 2023-12-12 ( 1.0.46.01 )
        ///
        private void Scripts_1_0_46_01(List<string> lScripts)
        {
            // Added nullable, then filled for every existing row by the updates below.
            lScripts.Add("ALTER TABLE configuracoes ADD UltimaAutenticacao DATETIME NULL;");
            // Also added nullable and filled for every existing row below.
            lScripts.Add("ALTER TABLE configuracoes ADD DataCompactacao DATETIME NULL;");
            // dateTodayFormat is spliced in as-is, so it must already be a valid SQL date
            // expression or quoted literal for the active dialect.
            lScripts.Add("UPDATE configuracoes SET UltimaAutenticacao=" + dateTodayFormat + ";");
            // Same date expression, applied to the compaction date of every existing row.
            lScripts.Add("UPDATE configuracoes SET DataCompactacao=" + dateTodayFormat + ";");
            // Moves every model still at the '0.06' default to '0.07'. Rows that already hold
            // another value are left alone.
            lScripts.Add("UPDATE modeloSAT SET versao_layout='0.07' WHERE versao_layout='0.06';");
        }

        ///
        /// 2024-04-01 ( 1.0.46.02 )
        ///
        private void Scripts_1_0_46_02(List<string> lScripts)
        {
            //Criando a tabela RetornoConsulta
            lScripts.Add("CREATE TABLE RetornoConsulta (id_nota integer PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, id_produto int NOT NULL, data_solicitacao datetime NOT NULL, data_alteracao datetime NOT NULL, CNPJ varchar(14) NOT NULL, numeroNota " + reservedWord.Int64Type + " NOT NULL, serie int NOT NULL,  jsonretornoConsulta " + reservedWord.NtextType + " NULL)");
        }

        ///
        /// 2024-10-09 ( 1.0.47.01 )
        ///
        private void Scripts_1_0_47_01(List<string> lScripts)
        {
            // Implementada a tabela como auto incremento
            lScripts.Add("CREATE TABLE autorizacoesPendentestmp (Id_autorizacao INTEGER NOT NULL PRIMARY KEY " + reservedWord.AutoIncrement + ", Id_produto INTEGER NOT NULL, xml " + reservedWord.NtextType + ", data datetime NOT NULL, dataLimite datetime NOT NULL, numeroNota nvarchar(50), serie nvarchar(10), retorno " + reservedWord.NtextType + ", Lx_status INTEGER NOT NULL, Id_emit INTEGER, json_canc_inut " + reservedWord.NtextType + ", Evento_XML CHAR, Consulta_Status tinyint, retorno_SAT " + reservedWord.NtextType + ", email_SAT varchar(100) NULL, Permite_Inutilizar_Contingencia " + reservedWord.ByteType + ", URL_Autorizacao varchar(100), DataProximaConsulta DATETIME NULL, StatusSincronizacaoSAP int DEFAULT 0 NOT NULL, StatusOcorrenciaClient bit DEFAULT 0 NOT NULL);");

            // Identity-insert is needed only on dialects that define it, because the copy writes
            // explicit Id_autorizacao values into the new auto-increment key.
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOn))
            {
                // The format fills {0} with the temporary table name.
                lScripts.Add(string.Format(reservedWord.IdentityInsertOn, "autorizacoesPendentestmp"));
            }

            // The copy selects every column by name, so autorizacoesPendentes must already have
            // all of them, including DataProximaConsulta and StatusOcorrenciaClient.
            lScripts.Add("insert into autorizacoesPendentestmp (Id_autorizacao, Id_produto, xml, data, dataLimite, numeroNota, serie, retorno, Lx_status, Id_emit, json_canc_inut, Evento_XML, Consulta_Status, retorno_SAT, email_SAT, Permite_Inutilizar_Contingencia, URL_Autorizacao, DataProximaConsulta, StatusSincronizacaoSAP, StatusOcorrenciaClient) " +
                         "select Id_autorizacao, Id_produto, xml, data, dataLimite, numeroNota, serie, retorno, Lx_status, Id_emit, json_canc_inut, Evento_XML, Consulta_Status, retorno_SAT, email_SAT, Permite_Inutilizar_Contingencia, URL_Autorizacao, DataProximaConsulta, StatusSincronizacaoSAP, StatusOcorrenciaClient " +
                         "from autorizacoesPendentes;");

            // Off is issued before the drop and rename, which frees the session's identity-insert
            // slot for the next table rebuild.
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOff))
            {
                // Switches explicit id insertion off again for the same temporary table.
                lScripts.Add(string.Format(reservedWord.IdentityInsertOff, "autorizacoesPendentestmp"));
            }

            // Remover a tabela
            lScripts.Add("drop table autorizacoesPendentes;");

            // Renaming after the drop gives the auto-increment table the original name, so later
            // statements refer to it unchanged.
            lScripts.Add(string.Format(reservedWord.RenameTo, "autorizacoesPendentestmp", "autorizacoesPendentes"));
        }

        ///
        /// 12/01/2022
        ///
        private void Scripts_1_0_47_04(List<string> lScripts)
        {
            // Implementada a tabela como auto incremento
            lScripts.Add("CREATE TABLE notaProcessoIncompletotmp (id_nota INTEGER PRIMARY KEY " + reservedWord.AutoIncrement + " NOT NULL, id_produto INTEGER NOT NULL, data datetime NOT NULL, numeroNota varchar(50) NULL, serie varchar(10) NULL, lx_status_nota INTEGER NOT NULL, id_emit INTEGER NULL, tpAmb INTEGER NULL, Controle_Retorno_PDV int, URL_Autorizacao varchar(100), StatusSincronizacaoSAP INT DEFAULT 0 NOT NULL, DataProximaConsulta DATETIME NULL, StatusOcorrenciaClient BIT DEFAULT 0 NOT NULL, xmlEnviado " + reservedWord.NtextType + " NULL, serieSubs varchar(10) NULL, numeroNotaSubs varchar(50) NULL);");

            // Guarded for the same reason as the other rebuilds: the explicit id_nota values below
            // need identity-insert only where the dialect defines it.
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOn))
            {
                // The format fills {0} with the temporary table name.
                lScripts.Add(string.Format(reservedWord.IdentityInsertOn, "notaProcessoIncompletotmp"));
            }

            // Keeps every id_nota. The source must already have xmlEnviado, serieSubs and
            // numeroNotaSubs from Scripts_1_0_44_01 and DataProximaConsulta from
            // Scripts_1_0_41_00.
            lScripts.Add("insert into notaProcessoIncompletotmp (id_nota, id_produto, data, numeroNota, serie, lx_status_nota, id_emit, tpAmb, Controle_Retorno_PDV, URL_Autorizacao, StatusSincronizacaoSAP, DataProximaConsulta, StatusOcorrenciaClient, xmlEnviado, serieSubs, numeroNotaSubs) " +
                         "select id_nota, id_produto, data, numeroNota, serie, lx_status_nota, id_emit, tpAmb, Controle_Retorno_PDV, URL_Autorizacao, StatusSincronizacaoSAP, DataProximaConsulta, StatusOcorrenciaClient, xmlEnviado, serieSubs, numeroNotaSubs " +
                         "from notaProcessoIncompleto;");

            // Identity-insert is turned off before the drop and rename that follow.
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOff))
            {
                // Switches explicit id insertion off again for the same temporary table.
                lScripts.Add(string.Format(reservedWord.IdentityInsertOff, "notaProcessoIncompletotmp"));
            }

            // Remover a tabela
            lScripts.Add("drop table notaProcessoIncompleto;");

            // After the rename, notaProcessoIncompleto carries its auto-increment key.
            // Scripts_1_0_50_01 adds further columns to the renamed table.
            lScripts.Add(string.Format(reservedWord.RenameTo, "notaProcessoIncompletotmp", "notaProcessoIncompleto"));
        }

        /// <summary>
        /// Adds two models, adds a nullable state-registration column, and sets homologation values
        /// and the layout for the two new rows.
        /// </summary>
        private void Scripts_1_0_49_00(List<string> lScripts)
        {
            // The row gets the '0.06' layout default here, which the update a few lines below
            // raises to '0.07'.
            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES (18, 3, 'SAT GO' );"); // ADICIONADO SAT-GO da Bematech

            // Like the row above, it starts at the '0.06' default and is updated below.
            lScripts.Add("INSERT INTO modeloSAT ( Id_modeloSAT, Id_fabricante, Nome_Modelo ) VALUES (19, 5, 'Smart' );"); // ADICIONADO SAT Smart da Tanca

            // Must be added before the two updates below, which write into this column.
            lScripts.Add("ALTER TABLE modeloSAT " + reservedWord.AddColumn + " IE_Homol varchar(12) NULL;");
            // Picks the row by manufacturer and model name, so only the model inserted above
            // changes.
            lScripts.Add("UPDATE modeloSAT SET CNPJ_SH_Homol = '16716114000172', IE_Homol='111111111111', versao_layout='0.07' WHERE Id_fabricante = 3 AND Nome_Modelo = 'SAT GO';"); // USANDO 16716114000172 PARA SAT-GO
            // Same pattern as above: one row chosen by manufacturer id and name gets its
            // homologation values and layout '0.07'.
            lScripts.Add("UPDATE modeloSAT SET CNPJ_SH_Homol = '14200166000166', IE_Homol='111111111111', versao_layout='0.07' WHERE Id_fabricante = 5 AND Nome_Modelo = 'Smart';"); // USANDO 14200166000166 PARA Smart
        }

        /// <summary>
        /// Adds the manufacturer homologation column, fills it by manufacturer id, and then folds
        /// manufacturer 12 into 3.
        /// </summary>
        private void Scripts_1_0_49_06(List<string> lScripts)
        {
            //Cnpj do fabricante no modelo
            lScripts.Add("ALTER TABLE modeloSAT " + reservedWord.AddColumn + " CNPJ_Fabricante_Homol varchar(14) NULL;");
            // Each update is keyed only on Id_fabricante, so every model of that manufacturer gets
            // the same value.
            lScripts.Add("UPDATE modeloSAT SET CNPJ_Fabricante_Homol='61099008000141' WHERE Id_fabricante=0;");// Dimep
            // Reaches both models with Id_fabricante 1.
            lScripts.Add("UPDATE modeloSAT SET CNPJ_Fabricante_Homol='88979042000167' WHERE Id_fabricante=1;");// Diebold
            // Reaches every model with Id_fabricante 2, including id 16 added in
            // Scripts_1_0_34_01.
            lScripts.Add("UPDATE modeloSAT SET CNPJ_Fabricante_Homol='53485215000106' WHERE Id_fabricante=2;");// SweSat
            // Runs before the 12-to-3 move below, so rows moved from 12 keep the value set for 12,
            // not this one.
            lScripts.Add("UPDATE modeloSAT SET CNPJ_Fabricante_Homol='82373077000171' WHERE Id_fabricante=3;");// Bematech
            // Ids with no model rows in modeloSAT change nothing; an UPDATE that matches zero rows
            // does not fail.
            lScripts.Add("UPDATE modeloSAT SET CNPJ_Fabricante_Homol='03654119000176' WHERE Id_fabricante=4;");// Gertec
            // Reaches every model with Id_fabricante 5, including ids 7, 8 and 19.
            lScripts.Add("UPDATE modeloSAT SET CNPJ_Fabricante_Homol='14200166000166' WHERE Id_fabricante=5;");// Tanca
            // Reaches every model with Id_fabricante 6.
            lScripts.Add("UPDATE modeloSAT SET CNPJ_Fabricante_Homol='05761098000113' WHERE Id_fabricante=6;");// Equal
            // Reaches every model with Id_fabricante 7.
            lScripts.Add("UPDATE modeloSAT SET CNPJ_Fabricante_Homol='08723218000186' WHERE Id_fabricante=7;");// MFE
            // Reaches every model with Id_fabricante 8.
            lScripts.Add("UPDATE modeloSAT SET CNPJ_Fabricante_Homol='10261693000120' WHERE Id_fabricante=8;");// Giga
            // Reaches every model with Id_fabricante 9.
            lScripts.Add("UPDATE modeloSAT SET CNPJ_Fabricante_Homol='45170289000125' WHERE Id_fabricante=9;");// Daruma
            // Matches only if some model row carries Id_fabricante 10.
            lScripts.Add("UPDATE modeloSAT SET CNPJ_Fabricante_Homol='03654119000176' WHERE Id_fabricante=10;");// NaturalTech
            // Matches only if some model row carries Id_fabricante 11.
            lScripts.Add("UPDATE modeloSAT SET CNPJ_Fabricante_Homol='08238299000129' WHERE Id_fabricante=11;");// AllTec.
            // Sets the value on rows with id 12 just before they are moved to 3 below.
            lScripts.Add("UPDATE modeloSAT SET CNPJ_Fabricante_Homol='27101611000182' WHERE Id_fabricante=12;");// Beltaro
            // Id 99 covers the emulator row added in Scripts_1_0_32_00.
            lScripts.Add("UPDATE modeloSAT SET CNPJ_Fabricante_Homol='11111111111111' WHERE Id_fabricante=99;");// Validador

            //Convertendo o fabricante Beltaro para Bematech
            lScripts.Add("UPDATE modeloSAT SET Id_fabricante=3 WHERE Id_fabricante=12;");
            // Repoints any configuracoes row that still selects manufacturer 12, so nothing refers
            // to the id deleted next.
            lScripts.Add("UPDATE configuracoes SET fabricante=3 WHERE fabricante=12;");
            // The delete comes last, after both tables that hold the id have been repointed.
            lScripts.Add("DELETE FROM fabricantes_autorizados WHERE Id_fabricante=12;");
        }

        /// <summary>
        /// Adds an inclusion date to notaProcessoIncompleto and backfills it from the existing data
        /// column.
        /// </summary>
        private void Scripts_1_0_50_01(List<string> lScripts)
        {
            // Added nullable so the add works on a table that already has rows.
            lScripts.Add("ALTER TABLE notaProcessoIncompleto " + reservedWord.AddColumn + " DataInclusao datetime NULL;");
            // Copies each row's own Data value, so existing rows get their original date rather
            // than the current one.
            lScripts.Add("UPDATE notaProcessoIncompleto SET DataInclusao=Data;");
        }

        /// <summary>
        /// Adds a next-query date to RetornoAutorizacoes and resets the homologation values of the
        /// manufacturer 99 models.
        /// </summary>
        private void Scripts_1_0_53_00(List<string> lScripts)
        {
            // Nullable, so existing RetornoAutorizacoes rows hold NULL until a next query is
            // scheduled.
            lScripts.Add("ALTER TABLE RetornoAutorizacoes " + reservedWord.AddColumn + " ProximaConsulta datetime NULL;");
            // Keyed on Id_fabricante 99 alone, so every model of that manufacturer gets both
            // values.
            lScripts.Add("UPDATE modeloSAT SET CNPJ_SH_Homol='11111111111111', IE_Homol='111111111111' WHERE Id_fabricante=99;"); // Corrigido Env. E Ret. Homolog. do validador com parâmetros errados
        }

        /// <summary>
        /// Adds one nullable date column to configuracoes.
        /// </summary>
        private void Scripts_1_0_54_01(List<string> lScripts)
        {
            // Nullable with no default, so existing rows hold NULL.
            lScripts.Add("ALTER TABLE configuracoes " + reservedWord.AddColumn + " BloqueioConsumoIndevido datetime NULL;"); // Controla o bloqueio de consumo indevido do ValidadorSAT em 30 min.
        }

        /// <summary>
        /// Adds email_nfce to autorizacoesPendentes only through a conditional path, because this
        /// method passes its column add to UsingExecuteCommand.
        /// </summary>
        private void Scripts_2_10_03_00(List<string> lScripts)
        {
            // This one-statement list is passed to UsingExecuteCommand instead of going into
            // lScripts directly.
            List<string> lScriptSQLite = new List<string>() { "ALTER TABLE autorizacoesPendentes " + reservedWord.AddColumn + " email_nfce varchar(100) NULL;" };
            string sScriptSQLite = "SELECT COUNT(*) AS COLUMNEXISTS FROM pragma_table_info('autorizacoesPendentes') WHERE name='email_nfce'";

            // Exact type match, so only DatabaseSqlServer itself swaps in the SQL Server probe.
            if (GetType() == typeof(DatabaseSqlServer))
            {
                // COL_LENGTH returns NULL when the column is missing and its byte length when it
                // exists, so the result means something different from the SQLite count.
                sScriptSQLite = "SELECT COL_LENGTH('autorizacoesPendentes', 'email_nfce')  AS COLUMNEXISTS";
            }

            // Passes the probe, the shared list, the conditional ALTER and the result alias
            // COLUMNEXISTS. The alias must match the AS name in both probe texts.
            UsingExecuteCommand(sScriptSQLite, lScripts, lScriptSQLite, "COLUMNEXISTS");
        }

		/// <summary>
		/// Creates the pending-reconciliation table, whose only nullable column is Retorno.
		/// </summary>
		private void Scripts_2_11_00_00(List<string> lScripts)
		{
			// A verbatim string keeps its line breaks and indentation inside the SQL, which the
			// database treats as whitespace. Key and ntext types come from reservedWord.
			lScripts.Add(@"CREATE TABLE ConciliacaoPendente (
                            IdConciliacaoPendente INTEGER PRIMARY KEY " + reservedWord.AutoIncrement + @" NOT NULL,
                            Cnpj varchar(14) NOT NULL,
                            Protocolo varchar(50) NOT NULL,
                            DadosConciliacaoFinanceira " + reservedWord.NtextType + @" NOT NULL,
                            LxStatus INTEGER NOT NULL,
                            Data datetime NOT NULL,
                            DataLimite datetime NOT NULL,
                            TipoConciliacao INTEGER NOT NULL,
                            Retorno  " + reservedWord.NtextType + " NULL )");
		}
	}
}
