/*
 * Sends NFC-e authorization, cancellation, status query and number-voiding requests to a
 * file-based fiscal integrator, and then forwards the resulting documents to a central web API.
 * Each request method assigns a fresh identifier and builds an IntegradorFiscal XML for the "NFCE"
 * component. EnviaParaIntegrador writes that XML through the base class's file exchange, reads the
 * reply and turns it into a RetornoIntegrador. Two batch routines share the RetornoAutorizacoes
 * table through StatusSincronizacaoMID. CorrecaoCancelamentos turns lots with a pending
 * cancellation into distribution records marked 3, and GuardaNFCeIntegrador posts records marked 3
 * and sets them to 4 once the API accepts every XML.
 */
using Client.BLL.Classes.IntegradorFiscal;
using Client.BLL.Common;
using Client.BLL.Infrastructure;
using Client.BLL.Interfaces;
using Client.BMD;
using Client.BMD.Context;
using Client.Common;
using Client.Common.Extensions;
using Client.Common.External;
using Client.Common.Helpers;
using Client.Common.Interfaces;
using Client.Common.Models;
using DanfeGenerator.Interfaces;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.RequestPayload;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models.RequestPayload.Consulta;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Client.BLL.Produtos
{
    /// <summary>
    /// Builds on AbstractIntegradorFiscal, which provides the file exchange (GravaArquivo,
    /// LerArquivo, ExcluirArquivo), the logger, the db context and the central-communication fields
    /// used below.
    /// </summary>
    public class NFCeIntegrador : AbstractIntegradorFiscal, INFCeIntegrador
    {
        /// <summary>
        /// Reads and updates Lote rows whose CancelamentoPendente flag drives
        /// CorrecaoCancelamentos; it is built over the same context passed to the base.
        /// </summary>
        private readonly LoteBll _loteBLL;
        /// <summary>
        /// Handed to every NFCe instance that CorrecaoCancelamentos creates for its status queries.
        /// </summary>
        private readonly string _ipAdress;

        /// <summary>
        /// Component name written into every request XML built here.
        /// </summary>
        private const string _COMPONENTE = "NFCE";
        /// <summary>
        /// StatusSincronizacaoMID value for a record that is waiting to be sent to the central API;
        /// GuardaNFCeIntegrador selects only rows with this value.
        /// </summary>
        private const int MOVEDOR_EM_ANALISE = 3;
        /// <summary>
        /// StatusSincronizacaoMID value set after every XML of a record has been accepted by the
        /// central API.
        /// </summary>
        private const int MOVEDOR_FINALIZADO = 4;
        /// <summary>
        /// Each operation has a production method name and a homologation name, which is the same
        /// name with an "H" prefix; the GetMetodo helpers choose between them from
        /// IndicaHomologacao.
        /// </summary>
        private const string _METODO_AUTORIZA_NFC = "NfeAutorizacaoLote12";
        private const string _METODO_AUTORIZA_NFC_HML = "HNfeAutorizacaoLote12";
        private const string _METODO_CANCELA_NFC = "RecepcaoEvento";
        private const string _METODO_CANCELA_NFC_HML = "HRecepcaoEvento";
        private const string _METODO_CONSULTA_NFC = "NfeConsulta2Soap12";
        private const string _METODO_CONSULTA_NFC_HML = "HNfeConsulta2Soap12";
        private const string _METODO_INUTILIZA_NFC = "NfeInutilizacao2Soap12";
        private const string _METODO_INUTILIZA_NFC_HML = "HNfeInutilizacao2Soap12";

        /// <summary>
        /// Builds the voiding request, which differs from the others: the XML Identificador is
        /// NumeroSessao rather than the generated Identificador, no Construtor is attached, and
        /// ValorNFCe is always sent as "0". Inutilizar uses NumeroSessao as the file identifier as
        /// well, so the written file and the XML carry the same value.
        /// </summary>
        private static string GeraXMLInutilizacao(InutilizaNFCeIntegrador inutilizaNFCeIntegrador)
        {
            IntegradorFiscal integradorFiscal = new IntegradorFiscal
            {
                Identificador = new Identificador { Valor = inutilizaNFCeIntegrador.NumeroSessao },
                Componente = new ComponenteIntegrador
                {
                    Nome = _COMPONENTE,
                    Metodo = new MetodoIntegrador
                    {
                        Nome = GetMetodoInutilizacao(inutilizaNFCeIntegrador.IndicaHomologacao),
                        Parametros = new ParametrosIntegrador
                        {
                            Parametros = new List<ParametroIntegrador>
                            {
                                new ParametroIntegrador
                                {
                                    // Dados goes through ToBase64Decode before it is placed in the
                                    // XML; the other parameters are copied as given.
                                    Nome = "numeroSessao",
                                    Valor = inutilizaNFCeIntegrador.NumeroSessao
                                },
                                new ParametroIntegrador
                                {
                                    Nome = "versaoDados",
                                    Valor = inutilizaNFCeIntegrador.versaoDados
                                },
                                new ParametroIntegrador
                                {
                                    Nome = "cUF",
                                    Valor = inutilizaNFCeIntegrador.UF
                                },
                                new ParametroIntegrador
                                {
                                    Nome = "dados",
                                    Valor = inutilizaNFCeIntegrador.Dados.ToBase64Decode()
                                },
                                new ParametroIntegrador
                                {
                                    Nome = "NumeroNFCe",
                                    Valor = inutilizaNFCeIntegrador.NumeroNFCe
                                },
                                 new ParametroIntegrador
                                {
                                    Nome = "ValorNFCe",
                                    Valor = "0"
                                }
                            }
                        }
                    }
                }
            };

            // Serializes the object graph into the XML text that EnviaParaIntegrador writes out.
            return UtilCommon.ObjectToStringXML(integradorFiscal);
        }

        /// <summary>
        /// Chooses the authorization method name: false gives "NfeAutorizacaoLote12", true gives
        /// "HNfeAutorizacaoLote12".
        /// </summary>
        private static string GetMetodoAutoriza(bool indicaHomologacao)
        {
            return !indicaHomologacao ? _METODO_AUTORIZA_NFC : _METODO_AUTORIZA_NFC_HML;
        }

        private static string GetMetodoCancela(bool indicaHomologacao)
        {
            return !indicaHomologacao ? _METODO_CANCELA_NFC : _METODO_CANCELA_NFC_HML;
        }

        private static string GetMetodoConsulta(bool indicaHomologacao)
        {
            return !indicaHomologacao ? _METODO_CONSULTA_NFC : _METODO_CONSULTA_NFC_HML;
        }

        private static string GetMetodoInutilizacao(bool indicaHomologacao)
        {
            return !indicaHomologacao ? _METODO_INUTILIZA_NFC : _METODO_INUTILIZA_NFC_HML;
        }

        /// <summary>
        /// Writes the request to the integrator and reads its reply under the same identificador,
        /// so the caller must pass the identificador that is embedded in the XML. A non-blank reply
        /// without "&lt;InnerException&gt;" is parsed by GeraRetornoIntegrador. Otherwise the
        /// method either throws or returns a RetornoIntegrador with CodigoResposta "EE".
        /// </summary>
        private RetornoIntegrador EnviaParaIntegrador(string identificador, string xml, DateTime dtInicio, string sMetodo)
        {
            // The write must happen before the read because LerArquivo looks up the reply that
            // matches this identificador.
            GravaArquivo(identificador, xml);

            string retorno = LerArquivo(identificador);

            // A blank reply is treated as a communication failure. A reply containing
            // "<InnerException>" is treated as a malformed-XML error.
            if (string.IsNullOrWhiteSpace(retorno) || retorno.Contains("<InnerException>"))
            {
                if (!string.IsNullOrWhiteSpace(retorno) && retorno.Contains("<InnerException>"))
                    _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio) + "Xml retornou com erro de formatação! Veja o log do client para visualizar o xml.",
                        nameof(EnviaParaIntegrador));
                else
                    _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio) + FALHA_COMUNICACAO_INTEGRADOR,
                        nameof(EnviaParaIntegrador));

                // The pending request file is removed from the input folder in both failure cases,
                // before any exception is thrown.
                bool excluiu = ExcluirArquivo(IntegradorInput, identificador);

                // sMetodo is the caller's nameof, so only the Consulta path passes "Consulta".
                // Every other operation throws when the input file could not be removed. This
                // check runs before the formatting check, so in that situation the generic message
                // wins.
                if (sMetodo != "Consulta" && !excluiu)
                    throw new Exception("O Integrador não gerou uma resposta para a requisição.");

                // When the input file was removed, or for Consulta, a formatting error still ends
                // in an exception.
                if (!string.IsNullOrWhiteSpace(retorno) && retorno.Contains("<InnerException>"))
                    throw new Exception("Xml retornou com erro de formatação! Veja o log do client para visualizar o xml.");

                // Reached only for a blank reply when the input file was removed, or when the
                // method is Consulta. The caller receives code "EE" with the unknown-error text
                // instead of an exception.
                RetornoPadrao retornoPadrao = msgErros.RetornaErro(CodigosErro.ErroDesconhecido, "");

                RetornoIntegrador retornoIntegrador1 = new RetornoIntegrador()
                {
                    CodigoResposta = "EE",
                    ValorReposta = retornoPadrao.xMotivo
                };

                return retornoIntegrador1;
            }
            else
            {
                // The reply is parsed before its output file is removed. If parsing throws, the
                // output file stays where it is.
                RetornoIntegrador retornoIntegrador2 = GeraRetornoIntegrador(retorno);

                ExcluirArquivo(IntegradorOutput, identificador);

                return retornoIntegrador2;
            }
        }

        /// <summary>
        /// Builds the authorization request. Unlike voiding, it uses the freshly generated
        /// Identificador and attaches a Construtor built from ChaveAcessoValidador.
        /// </summary>
        private string GeraXMLAutorizacao(AutorizaNFCeIntegrador autorizaNFCeIntegrador)
        {
            IntegradorFiscal integradorFiscal = new IntegradorFiscal
            {
                Identificador = new Identificador { Valor = autorizaNFCeIntegrador.Identificador },
                Componente = new ComponenteIntegrador
                {
                    Nome = _COMPONENTE,
                    Metodo = new MetodoIntegrador
                    {
                        Nome = GetMetodoAutoriza(autorizaNFCeIntegrador.IndicaHomologacao),
                        Construtor = CriaConstrutorIntegrador(autorizaNFCeIntegrador.ChaveAcessoValidador),
                        Parametros = new ParametrosIntegrador
                        {
                            Parametros = new List<ParametroIntegrador>
                            {
                                new ParametroIntegrador
                                {
                                    // DataHoraNFCeGerado is sent as yyyyMMddHHmmss, so a time of
                                    // 14:05:09 ends in "140509". ValorNFCe has any comma replaced
                                    // by a dot, so a decimal that formats as "12,50" under a comma
                                    // culture is sent as "12.50".
                                    Nome = "numeroSessao",
                                    Valor = autorizaNFCeIntegrador.NumeroSessao
                                },
                                new ParametroIntegrador
                                {
                                    Nome = "versaoDados",
                                    Valor = autorizaNFCeIntegrador.VersaoDados
                                },
                                new ParametroIntegrador
                                {
                                    Nome = "cUF",
                                    Valor = autorizaNFCeIntegrador.UF
                                },
                                new ParametroIntegrador
                                {
                                    Nome = "dados",
                                    Valor = autorizaNFCeIntegrador.Dados.ToBase64Decode()
                                },
                                new ParametroIntegrador
                                {
                                    Nome = "NumeroNFCe",
                                    Valor = autorizaNFCeIntegrador.NumeroNFCe
                                },
                                new ParametroIntegrador
                                {
                                    Nome = "DataHoraNFCeGerado",
                                    Valor = autorizaNFCeIntegrador.DataHoraNFCeGerado.ToString("yyyyMMddHHmmss")
                                },
                                new ParametroIntegrador
                                {
                                    Nome = "ValorNFCe",
                                    Valor = autorizaNFCeIntegrador.ValorNFCe.ToString().Replace(",",".")
                                }
                            }
                        }
                    }
                }
            };

            return UtilCommon.ObjectToStringXML(integradorFiscal);
        }

        /// <summary>
        /// Builds the cancellation request, which carries only the session number, UF code and
        /// decoded Dados alongside the Construtor.
        /// </summary>
        private string GeraXMLCancelamento(CancelaNFCeIntegrador cancelaNFCeIntegrador)
        {
            IntegradorFiscal integradorFiscal = new IntegradorFiscal
            {
                Identificador = new Identificador { Valor = cancelaNFCeIntegrador.Identificador },
                Componente = new ComponenteIntegrador
                {
                    Nome = _COMPONENTE,
                    Metodo = new MetodoIntegrador
                    {
                        Nome = GetMetodoCancela(cancelaNFCeIntegrador.IndicaHomologacao),
                        Construtor = CriaConstrutorIntegrador(cancelaNFCeIntegrador.ChaveAcessoValidador),
                        Parametros = new ParametrosIntegrador
                        {
                            Parametros = new List<ParametroIntegrador>
                            {
                                new ParametroIntegrador
                                {
                                    Nome = "numeroSessao",
                                    Valor = cancelaNFCeIntegrador.NumeroSessao
                                },
                                new ParametroIntegrador
                                {
                                    Nome = "cUF",
                                    Valor = cancelaNFCeIntegrador.UF
                                },
                                new ParametroIntegrador
                                {
                                    Nome = "dados",
                                    Valor = cancelaNFCeIntegrador.Dados.ToBase64Decode()
                                }
                            }
                        }
                    }
                }
            };

            return UtilCommon.ObjectToStringXML(integradorFiscal);
        }

        /// <summary>
        /// Builds the status-query request, which has the same parameter set as cancellation and
        /// differs only in the method name.
        /// </summary>
        private string GeraXMLConsulta(ConsultaNFCeIntegrador consultaNFCeIntegrador)
        {
            IntegradorFiscal integradorFiscal = new IntegradorFiscal
            {
                Identificador = new Identificador { Valor = consultaNFCeIntegrador.Identificador },
                Componente = new ComponenteIntegrador
                {
                    Nome = _COMPONENTE,
                    Metodo = new MetodoIntegrador
                    {
                        Nome = GetMetodoConsulta(consultaNFCeIntegrador.IndicaHomologacao),
                        Construtor = CriaConstrutorIntegrador(consultaNFCeIntegrador.ChaveAcessoValidador),
                        Parametros = new ParametrosIntegrador
                        {
                            Parametros = new List<ParametroIntegrador>
                            {
                                new ParametroIntegrador
                                {
                                    Nome = "numeroSessao",
                                    Valor = consultaNFCeIntegrador.NumeroSessao
                                },
                                new ParametroIntegrador
                                {
                                    Nome = "cUF",
                                    Valor = consultaNFCeIntegrador.UF
                                },
                                new ParametroIntegrador
                                {
                                    Nome = "dados",
                                    Valor = consultaNFCeIntegrador.Dados.ToBase64Decode()
                                }
                            }
                        }
                    }
                }
            };

            return UtilCommon.ObjectToStringXML(integradorFiscal);
        }

        /// <summary>
        /// GetIdentificador must run before the XML is built: the new value is written into the
        /// request object, embedded in the XML and then used as the file key in
        /// EnviaParaIntegrador.
        /// </summary>
        public RetornoIntegrador Autoriza(AutorizaNFCeIntegrador autorizaNFCeIntegrador)
        {
            DateTime dtInicio = DateTime.Now;

            autorizaNFCeIntegrador.Identificador = GetIdentificador();

            string xml = GeraXMLAutorizacao(autorizaNFCeIntegrador);

            return EnviaParaIntegrador(autorizaNFCeIntegrador.Identificador, xml, dtInicio, nameof(Autoriza));
        }

        /// <summary>
        /// Same sequence as Autoriza. Because the name passed is "Cancelar", a reply-less failure
        /// where the input file could not be removed throws.
        /// </summary>
        public RetornoIntegrador Cancelar(CancelaNFCeIntegrador cancelaNFCeIntegrador)
        {
            DateTime dtInicio = DateTime.Now;

            cancelaNFCeIntegrador.Identificador = GetIdentificador();

            string xml = GeraXMLCancelamento(cancelaNFCeIntegrador);

            return EnviaParaIntegrador(cancelaNFCeIntegrador.Identificador, xml, dtInicio, nameof(Cancelar));
        }

        /// <summary>
        /// Passing nameof(Consulta) = "Consulta" is what lets EnviaParaIntegrador skip the
        /// undeleted-file exception for queries.
        /// </summary>
        public RetornoIntegrador Consulta(ConsultaNFCeIntegrador consultaNFCeIntegrador)
        {
            DateTime dtInicio = DateTime.Now;

            consultaNFCeIntegrador.Identificador = GetIdentificador();

            string xml = GeraXMLConsulta(consultaNFCeIntegrador);

            return EnviaParaIntegrador(consultaNFCeIntegrador.Identificador, xml, dtInicio, nameof(Consulta));
        }

        /// <summary>
        /// Turns lots flagged CancelamentoPendente into cancellation distribution records that
        /// GuardaNFCeIntegrador later sends. A lot's flag is cleared when it needs no work or after
        /// its record is saved. A lot that is skipped or throws keeps its flag and is retried on a
        /// later run. The method returns false if Executar_Servicos stops the loop; otherwise it
        /// returns true whenever any pending lot was found, even if none was cleared.
        /// </summary>
        public bool CorrecaoCancelamentos()
        {
            UtilCommon utilCommon = new UtilCommon(_db, _logger);

            bool bExisteCorrecaoCancela = false;
            DateTime dtInicio = DateTime.Now;

            _logger.LogAsDebug("Início da execução de Correção de Cancelamentos.", nameof(CorrecaoCancelamentos));

            // Batch size is 100 normally and 1 when ValidaPastaBDCorrompido returns true.
            int count = utilCommon.ValidaPastaBDCorrompido() == false ? 100 : 1;

            List<Lote> notasCanceladas = _loteBLL.GetLote().Where(n => n.CancelamentoPendente == true).Take(count).ToList();

            if (notasCanceladas.Count > 0)
            {
                bExisteCorrecaoCancela = true;
                foreach (var notaCancelada in notasCanceladas)
                {
                    // Checked before each lot. When it returns false, the run ends at once and the
                    // remaining lots keep their flag.
                    if (!utilCommon.Executar_Servicos(DateTime.Now))
                        return false;

                    try
                    {
                        _logger.LogAsInformation("Nota Cancelada", notaCancelada, false, nameof(CorrecaoCancelamentos));

                        // A lot with no stored return XML cannot be corrected, so its flag is
                        // simply cleared.
                        if (string.IsNullOrEmpty(notaCancelada.xmlRetorno))
                        {
                            notaCancelada.CancelamentoPendente = false;
                            _loteBLL.AtualizarLote(notaCancelada);
                            continue;
                        }

                        string xmlCancelamento = notaCancelada.xmlRetorno.DecodeToZIP();
                        // The last cStat in the decompressed cancellation return decides the case.
                        // Only 135 and 155 go on; a blank or any other status just clears the
                        // flag.
                        string status = UtilTransformadores.GetConteudoTagToList(xmlCancelamento, "cStat").LastOrDefault();

                        if (string.IsNullOrEmpty(status) || (status != "135" && status != "155"))
                        {
                            notaCancelada.CancelamentoPendente = false;
                            _loteBLL.AtualizarLote(notaCancelada);
                            continue;
                        }

                        // Looks for an existing distribution record for the same id_nota. If none
                        // exists, a new one is created further down.
                        RetornoAutorizacoes retornoAutorizacoes = RetornoAutorizacoesBLL.GetRetornoAutorizacoes()
                            .Where(o =>
                                o.id_nota == notaCancelada.id_nota
                            ).FirstOrDefault();

                        bool bJaDistribuido = false;
                        string sXmlDistribuido = string.Empty;

                        if (!string.IsNullOrEmpty(retornoAutorizacoes?.xml_enviado))
                        {
                            // A record that already has xml_enviado is left alone while it is
                            // recent and not finalized. For example, one requested 20 minutes ago
                            // with status 3 is skipped and keeps the flag. One requested 90
                            // minutes ago, or one with status 4, is processed.
                            if (!(retornoAutorizacoes.data_solicitacao < DateTime.Now.AddMinutes(-60)) && retornoAutorizacoes.StatusSincronizacaoMID != MOVEDOR_FINALIZADO)
                            {
                                continue;
                            }

                            sXmlDistribuido = retornoAutorizacoes.xml_enviado.DecodeToZIP();

                            // The stored distribution XML counts as already done only when its own
                            // last cStat is 135 or 155 and an event XML is present. In any other
                            // case, sXmlDistribuido keeps this decompressed XML and it is rebuilt
                            // below together with the cancellation.
                            status = UtilTransformadores.GetConteudoTagToList(sXmlDistribuido, "cStat").LastOrDefault();

                            if (!string.IsNullOrEmpty(status))
                            {
                                if (status == "135" || status == "155")
                                {
                                    if (!string.IsNullOrEmpty(retornoAutorizacoes.XmlEventoDistribuicao))
                                    {
                                        bJaDistribuido = true;
                                    }
                                }
                            }
                        }

                        if (bJaDistribuido)
                        {
                            notaCancelada.CancelamentoPendente = false;
                            _loteBLL.AtualizarLote(notaCancelada);
                            continue;
                        }

                        // The access key from the original request XML supplies CNPJ, number and
                        // series. A key that does not parse makes long.Parse or int.Parse throw,
                        // which is logged by the catch and leaves the lot pending.
                        string chaveNFe = UtilTransformadores.GetConteudoTag(StringExtensions.DecodeToZIP(notaCancelada.xmlEnvio), "chNFe");

                        NFCe nfce = new NFCe(_db, _ipAdress, _logger);

                        string sCnpj = UtilCommon.GetCNPJByChave(chaveNFe);
                        long nNumNota = long.Parse(UtilCommon.GetnfNumeroByChave(chaveNFe));
                        int serie = int.Parse(UtilCommon.GetSerieByChave(chaveNFe));

                        // With no stored distribution XML, the authorized document is fetched with
                        // a query that returns the XML and skips the DANFE.
                        if (string.IsNullOrEmpty(retornoAutorizacoes?.xml_enviado))
                        {
                            DadosConsulta dadosConsulta = new DadosConsulta
                            {
                                Cnpj = sCnpj,
                                NNF = nNumNota,
                                Serie = serie,
                                GeraDanfe = false,
                                DevolveXml = true
                            };

                            RetornoPadrao retorno = nfce.Consulta(dadosConsulta, false, true, true, false,false);

                            // No status, or a status other than 100 or 150, means the authorized
                            // XML cannot be obtained yet, so the lot stays pending. A 135 or 155
                            // answer clears it, as the query then reports the note as cancelled.
                            if(string.IsNullOrEmpty(retorno?.cStat))
                                continue;

                            if (retorno.cStat == "135" || retorno.cStat == "155")
                            {
                                notaCancelada.CancelamentoPendente = false;
                                _loteBLL.AtualizarLote(notaCancelada);
                                continue;
                            }

                            if(retorno.cStat != "100" && retorno.cStat != "150")
                                continue;

                            if (string.IsNullOrEmpty(retorno.XmlCompactado))
                                continue;

                            sXmlDistribuido = retorno.XmlCompactado.DecodeToZIP();
                        }

                        // Combines the authorized XML with the cancellation return, using the
                        // versao attribute of the authorized XML, and separately builds the event
                        // distribution XML from the original request and the return.
                        string xmlDistribuicao = XmlSefaz.TransformarXmlDistribuicaoAutorizacaoECancelamento(sXmlDistribuido, xmlCancelamento, UtilTransformadores.GetConteudoAtributoRecursivo(sXmlDistribuido, "versao"), null);
                        string xmlEvento = XmlSefaz.TransformarXmlDistribuicaoEvento(notaCancelada.xmlEnvio.DecodeToZIP(), xmlCancelamento);

                        // Captured before the null branch replaces retornoAutorizacoes, so it can
                        // decide between insert and update afterwards.
                        bool bIdNull = retornoAutorizacoes == null;

                        if (retornoAutorizacoes == null)
                            retornoAutorizacoes = new RetornoAutorizacoes()
                            {
                                id_produto = (int)TipoProduto.NFCe,
                                cnpj = sCnpj,
                                numeroNota = nNumNota,
                                serie = serie,
                                data_solicitacao = DateTime.Now,
                                AutorizadaIntegrador = true
                            };

                        // Setting status 3 and a current data_alteracao puts the record in the
                        // queue for GuardaNFCeIntegrador; both XMLs are stored compressed.
                        retornoAutorizacoes.StatusSincronizacaoMID = MOVEDOR_EM_ANALISE;
                        retornoAutorizacoes.xml_enviado = xmlDistribuicao.EncodeToZIP();
                        retornoAutorizacoes.XmlEventoDistribuicao = xmlEvento.EncodeToZIP();
                        retornoAutorizacoes.situacao = (int)SituacaoNota.Cancelada;
                        retornoAutorizacoes.situacao = (int)SituacaoNota.Cancelada;
                        retornoAutorizacoes.data_alteracao = DateTime.Now;

                        if (bIdNull)
                            RetornoAutorizacoesBLL.Salvar(retornoAutorizacoes);
                        else
                            RetornoAutorizacoesBLL.AtualizarRetornoAutorizacoes(retornoAutorizacoes);

                        // The flag is cleared only after the record has been saved. An exception
                        // in the save leaves the lot pending for the next run.
                        notaCancelada.CancelamentoPendente = false;
                        _loteBLL.AtualizarLote(notaCancelada);
                    }
                    catch (Exception exception)
                    {
                        _logger.LogAsError(exception, InfrastructureUtil.TempoRetornoProcessamento(dtInicio), notaCancelada, false, nameof(CorrecaoCancelamentos));
                    }
                }

            }

            return bExisteCorrecaoCancela;
        }

        /// <summary>
        /// Selects up to 100 records (1 when ValidaPastaBDCorrompido is true) that were authorized
        /// through the integrator, have status 3 and have a data_alteracao before now, and passes
        /// them to the overload below. Exceptions from the overload, including its
        /// ApplicationException, are logged here. The method returns true when any record was
        /// selected, whatever the send outcome.
        /// </summary>
        public bool GuardaNFCeIntegrador()
        {
            bool bExisteGuarda = false;
            DateTime dtInicio = DateTime.Now;

            _logger.LogAsDebug("Início da execução de guarda de NFCe com a Nuvem.", nameof(GuardaNFCeIntegrador));

            try
            {
                int count = _utilRetorno.ValidaPastaBDCorrompido() == false ? 100 : 1;

                DateTime dtBase = DateTime.Now;

                List<RetornoAutorizacoes> notasParaGuarda = RetornoAutorizacoesBLL.GetRetornoAutorizacoes()
                                                                    .Where(o =>
                                                                           o.AutorizadaIntegrador &&
                                                                           o.StatusSincronizacaoMID == MOVEDOR_EM_ANALISE)
                                                                    .Where(o => o.data_alteracao < dtBase)
                                                                    .Take(count)
                                                                    .ToList();

                if (notasParaGuarda.Count > 0)
                {
                    bExisteGuarda = true;

                    GuardaNFCeIntegrador(dtInicio, notasParaGuarda);
                }
            }
            catch (Exception exception)
            {
                _logger.LogAsError(exception, InfrastructureUtil.TempoRetornoProcessamento(dtInicio), nameof(GuardaNFCeIntegrador));
            }

            return bExisteGuarda;
        }
         
        /// <summary>
        /// Posts the stored XMLs of each record to the central API. When bIntegracaoPDV is false,
        /// the outcome is written back to the record; when it is true, records are neither logged,
        /// gated by Executar_Servicos nor updated. The method returns the response of the last POST
        /// made, or null when nothing was posted or the service gate stopped the loop.
        /// </summary>
        public RetornoPadrao GuardaNFCeIntegrador(DateTime dtInicio, List<RetornoAutorizacoes> notasParaGuarda, bool bIntegracaoPDV = false)
        {
            UtilCommon utilCommon = new UtilCommon(_db, _logger);

            RetornoPadrao retornoPadrao = null;

            if (notasParaGuarda.Count > 0)
            {
                // Set before the communication data is loaded. It is an inherited field that the
                // base communication setup reads.
                SomenteUrlCentral = true;

                // A previously recorded communication is required; without one, the call fails
                // with ErroSequenciaDeExecucao before any record is touched.
                if (_comunicacoesBLL.GetLastComunicacao() == null)
                    throw new ApplicationException(new Erros().RetornaDescErro(CodigosErro.ErroSequenciaDeExecucao));
                else
                {
                    comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
                    // Fills the inherited comunicacao and retorno fields and refreshes
                    // _dadosAutorizacao by ref, so the HTTP calls below use the current connection
                    // data.
                    retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
                }

                foreach (RetornoAutorizacoes fila in notasParaGuarda)
                {
                    if (!bIntegracaoPDV && !utilCommon.Executar_Servicos(DateTime.Now))
                        return null;

                    try
                    {
                        // Records with neither XML have nothing to send. They are skipped without
                        // being updated and so stay at status 3.
                        if (string.IsNullOrEmpty(fila.xml_enviado) && string.IsNullOrEmpty(fila.XmlEventoDistribuicao))
                            continue;

                        dtInicio = DateTime.Now;               

                        if (!bIntegracaoPDV)
                        {
                            _logger.LogAsInformation("Nota", fila, false, nameof(GuardaNFCeIntegrador));
                        }

                        // The authorization or distribution XML is sent before the event XML. Both
                        // are still in their compressed stored form.
                        List<string> xmlsDistribuicao = new List<string>();

                        if (!string.IsNullOrEmpty(fila.xml_enviado))
                        {
                            xmlsDistribuicao.Add(fila.xml_enviado);
                        }

                        if (!string.IsNullOrEmpty(fila.XmlEventoDistribuicao))
                        {
                            xmlsDistribuicao.Add(fila.XmlEventoDistribuicao);
                        }

                        bool bFinalizou = true;

                        foreach (string xmlDistribuicao in xmlsDistribuicao)
                        {
                            // The body is "=" followed by the URL-encoded XML, sent as a form post
                            // with an empty field name.
                            retornoPadrao = JsonSerializerHelper.Deserialize<RetornoPadrao>(
                                                    comunicacao.ExecutaHttp(TipoHttp.POST,
                                                                            "api/NFCWebApi/GuardaNFCeIntegrador",
                                                                            "=" + HttpUtility.UrlEncode(xmlDistribuicao),
                                                                            "application/x-www-form-urlencoded"));

                            // M0075 is the only cStat accepted as success. Any other stops the
                            // remaining XMLs of this record and marks it unfinished.
                            if (!retornoPadrao.cStat.Equals("M0075"))
                            {
                                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio), retornoPadrao, false, nameof(GuardaNFCeIntegrador));
                                bFinalizou = false;
                                break;
                            }
                        }

                        // Keeps the serialized last response on the record, whether it succeeded
                        // or failed.
                        fila.retorno = JsonSerializerHelper.Serialize(retornoPadrao);

                        if (!bIntegracaoPDV)
                        {
                            if (bFinalizou)
                            {
                                fila.StatusSincronizacaoMID = MOVEDOR_FINALIZADO;
                            }
                            else
                            {
                                // Moving data_alteracao 20 minutes ahead keeps the record out of
                                // the parameterless run's data_alteracao < now filter until that
                                // time passes; the status stays 3.
                                fila.data_alteracao = DateTime.Now.AddMinutes(20);
                            }

                            RetornoAutorizacoesBLL.AtualizarRetornoAutorizacoes(fila);
                        }
                    }
                    catch (Exception exception)
                    {
                        _logger.LogAsError(exception, InfrastructureUtil.TempoRetornoProcessamento(dtInicio), fila, false, nameof(GuardaNFCeIntegrador));
                    }
                }
            }

            return retornoPadrao;
        }

        /// <summary>
        /// Takes the db context and logger that the base also receives; _loteBLL is built over that
        /// same context.
        /// </summary>
        public NFCeIntegrador(Configuracoes configuracoes, IRequisicaoIntegradorBll requisicaoIntegradorBLL, IRetornoAutorizacoesBll retornoAutorizacoesBLL,
            ClientCoreDBContext db, string ipAdress, ILoggerAdapter loggerDelegate)
                : base(configuracoes, requisicaoIntegradorBLL, retornoAutorizacoesBLL, db, loggerDelegate)
        {
            _loteBLL = new LoteBll(_db);
            _ipAdress = ipAdress;
            _logger = loggerDelegate;
        }

        /// <summary>
        /// GetIdentificador is still assigned to the request object, but the XML and the file key
        /// both use NumeroSessao, as described for GeraXMLInutilizacao.
        /// </summary>
        public RetornoIntegrador Inutilizar(InutilizaNFCeIntegrador inutilizaNFCeIntegrador)
        {
            DateTime dtInicio = DateTime.Now;

            inutilizaNFCeIntegrador.Identificador = GetIdentificador();

            string xml = GeraXMLInutilizacao(inutilizaNFCeIntegrador);

            return EnviaParaIntegrador(inutilizaNFCeIntegrador.NumeroSessao, xml, dtInicio, nameof(Inutilizar));
        }
    }
}
