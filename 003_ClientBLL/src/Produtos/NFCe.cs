using DanfeGenerator.Interfaces;
using DanfeGenerator.Models;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload;
using MidaZa.Domain.Models.RequestPayload.Agendamento;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;
using MidaZa.Domain.Models.RequestPayload.Consulta;
using MidaZa.Domain.Models.RequestPayload.Inutilizacao;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq.Expressions;
using System.Web;
using Client.BLL.Classes;
using Client.BLL.Common;
using Client.BLL.Infrastructure;
using Client.BLL.Models;
using Client.BMD;
using Client.BMD.Context;
using Client.Common;
using Client.Common.Exceptions;
using Client.Common.External;
using Client.Common.External.Model;
using Client.Common.Helpers;
using Client.Common.Interfaces;
using Client.Common.Models;
using Client.DAL.Infrastructure;
using Client.Tools.Extensions;
using Client.Tools.IO;
using System.IO;

namespace Client.BLL.Produtos;

public partial class NFCe : AbstractProduto, IOperacoes, ICancela, IConsulta, IInutiliza, IManifesta, IManifestaXml, IRecebeNF
{
    /// <summary>
    /// Closing tag used as the end marker when Verifica_Nota_Ja_Autorizada compares everything from
    /// "&lt;emit&gt;" to the end of infNFe in the received XML against the stored one.
    /// </summary>
    private const string FinallyInfNFe = "</infNFe>";
    /// <summary>
    /// Message for ERRO_GENERICO_73 whenever a GuardaXml payload or a cancellation key carries a
    /// model other than 65.
    /// </summary>
    private const string XmlPayloadInvalido = "Xml não é Nfce";

    /// <summary>
    /// Static cache of the environment, shared by all instances; it stays at None until
    /// DefineEnvironment finds an emit row, and only ChangeCnpjEmissorCfeHml reads it.
    /// </summary>
    private static SefazEnvironment environment;
    /// <summary>
    /// Passed on to UtilCommon in GeraEventoConciliacaoFinanceiraAsync; the other remote calls go
    /// through Comunicacao instead.
    /// </summary>
    private readonly IHttpClientEvo _httpClientEvo;

    /// <summary>
    /// Codes delimited by '#', with a '#' both before the first code and after the last, so each
    /// code sits between two separators.
    /// </summary>
    public const String sCodigos_Contingencia = "#MC005#MC009#MC034#M0003#M0004#M0005#M0007#M0014#M0016#M0019#" +
                                                "M0020#M0022#M0032#M0034#M0036#M0037#M0038#M0045#M9999#" +
                                                "108#109#202#213#" +
                                                "280#281#282#283#284#285#286#290#291#292#293#294#295#296#297#298#299#999#";

    /// <summary>
    /// Static lock, so the lookup in Verifica_Nota_Ja_Autorizada and the data_alteracao update made
    /// through ComplementoRetorno run for one caller at a time across every NFCe instance in the
    /// process.
    /// </summary>
    private static readonly object oLock = new();
    /// <summary>
    /// Static counter shared by all instances; CheckIfItIsAnExceptionTest reads it to make every
    /// other call throw.
    /// </summary>
    private static int iTeste_MC020 = 0;
    private AutorizacoesPendentesBll _autorizacoesBLL;
    private string _ipAdress;
    private NFCeIntegrador _NFCeIntegrador;
    private NotassolicitadasBll _notasBLL;
    private NotaProcessoIncompletoBll _processoIncompletoBLL;
    /// <summary>
    /// The enum's hash code is its underlying integer value, so this is the NFC-e product id stored
    /// in Id_produto and id_produto columns and passed to QueryContingenciaOff.
    /// </summary>
    private readonly int idProdutoC = TipoProduto.NFCe.GetHashCode();
    private RequisicaoIntegradorBll _requisicaoBLL;
    private RetornoAutorizacoesBll _retornoBLL;
    private Configuracoes config;
    /// <summary>
    /// Set at construction and reset only by CancelaCFe, EnviaCFe, AutorizaContingencia and
    /// AutorizaContingenciaSAT; the elapsed times logged by the other entry points are measured
    /// from construction or from the last of those resets.
    /// </summary>
    private DateTime dtInicio_Autorizacao = DateTime.Now;
    /// <summary>
    /// Replaced with a new DataAutorizacaoBll before each ValidateDataBeforeSending call, which
    /// receives it by ref.
    /// </summary>
    private DataAutorizacaoBll dadosAutorizacao;

    /// <summary>
    /// Latest notassolicitadas row found by AutorizaXmlGeral or ConsultaGeral; Simula_M0020 takes
    /// its chaveNFCe and finalizes it through Libera_Nota_Solicitada, so its value depends on which
    /// of those ran last.
    /// </summary>
    private NotasSolicitadas notaProcessamento;

    /// <summary>
    /// Constructor for requests that carry the caller's IP, which IP_Origem adds to the request log
    /// lines.
    /// </summary>
    public NFCe(ClientCoreDBContext db, string ipAdress, ILoggerAdapter logger, IHttpClientEvo httpClientEvo,
        IDanfeFactory danfeGeneratorFactory = null) : base(db, logger, danfeGeneratorFactory)
    {
        _httpClientEvo = httpClientEvo;
        // Runs after the base constructor, because SetNFCe builds its BLL objects from the _db
        // already stored there.
        SetNFCe(ipAdress, logger);
    }

    public NFCe(ClientCoreDBContext db, ILoggerAdapter logger, IHttpClientEvo httpClientEvo,
        IDanfeFactory danfeGeneratorFactory = null) : base(db, logger, danfeGeneratorFactory)
    {
        _httpClientEvo = httpClientEvo;
        // An empty IP makes IP_Origem return only the label, so log lines carry no origin.
        SetNFCe(string.Empty, logger);
    }

    /// <summary>
    /// Serializes a copy holding only key, status, timestamp, protocol, reason and Danfe URL; Danfe
    /// and XmlCompactado are nulled so the JSON stored in a contingency row never carries the
    /// rendered Danfe or the compressed XML.
    /// </summary>
    private static string GetRetornoPadraoParaContingencia(RetornoPadrao ret)
    {
        return new RetornoPadrao
        {
            chNFe = ret.chNFe,
            cStat = ret.cStat,
            dhRetorno = ret.dhRetorno,
            nProt = ret.nProt,
            xMotivo = ret.xMotivo,
            xUrlDanfe = ret.xUrlDanfe,
            Danfe = null,
            XmlCompactado = null
        }.SerializeToJson();
    }

    /// <summary>
    /// Copies the substitution series and number into the request only when both strings are
    /// non-empty and both parse; for example "1" and "123" set SerieSubs 1 and nNFSubs 123, while
    /// "A" and "123" leave the object as it came. The same instance is changed and returned.
    /// </summary>
    private static DadosAgendamentoCancelamento PreencheObjetoDadosAgendamentoProcessoIncompletoSerieNumeroNotaSubs(
        string serieSubs, string numeroNotaSubs, DadosAgendamentoCancelamento dadosAgendamento)
    {
        if (string.IsNullOrEmpty(serieSubs)) return dadosAgendamento;
        if (string.IsNullOrEmpty(numeroNotaSubs)) return dadosAgendamento;

        if (int.TryParse(serieSubs, out var serie) && long.TryParse(numeroNotaSubs, out var numeroNota))
        {
            dadosAgendamento.SerieSubs = serie;
            dadosAgendamento.nNFSubs = numeroNota;
        }

        return dadosAgendamento;
    }

    /// <summary>
    /// Core authorization pipeline: validation, emitter and product checks, emission-age check,
    /// local duplicate and contingency checks (skipped when blnForcaEnvio is true), then either an
    /// online POST or a new pending contingency row, followed by contingency flags, Danfe, file
    /// saving and an optional repository transfer. sURLAutorizacao is only written on the online
    /// branch.
    /// </summary>
    private RetornoPadrao AutorizaXmlGeral(DadosXml dadosXml, ref string sURLAutorizacao, bool blnForcaEnvio = false)
    {
        try
        {
            // From here on DevolveXml is true for every step of this method that reads it.
            dadosXml.DevolveXml = true;
            _logger.LogAsInformation(IP_Origem("dadosXml"), dadosXml);

            // Loaded fresh on each call; later steps read it and several of them write it back
            // through UpdateConfiguracoes.
            config = _configuracoesBLL.GetConfiguracoes();

            // Throws RetornoPadraoException carrying the validation result whenever
            // ValidateDataBeforeSending reports one, so nothing below runs for an invalid request.
            CheckDadosAutorizacao(dadosXml);

            // An inactive emitter stops the request with cStat M0002 and the emitter's own
            // inactivation reason as xMotivo.
            if (emissor.Inativo == 1)
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_GENERICO);
                retorno.cStat = "M0002";
                retorno.xMotivo = emissor.MotivoInativacao;
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao),
                    retorno);
                throw new RetornoPadraoException(retorno);
            }

            // The emitter must have an NFC-e product link (otherwise M0010) and that link must be
            // active (otherwise M0011 with its reason).
            var produto = emissor.Emissor_Situacao_ProdutosList.AsEnumerable()
                .FirstOrDefault(f => f.Produto == TipoProduto.NFCe.GetHashCode());

            if (produto == null)
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_GENERICO);
                retorno.cStat = "M0010";
                retorno.xMotivo = "O produto não está vinculado para este CNPJ.";
                throw new RetornoPadraoException(retorno);
            }

            if (produto.Ativo == 0)
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_GENERICO);
                retorno.cStat = "M0011";
                retorno.xMotivo = produto.MotivoInativacao;
                throw new RetornoPadraoException(retorno);
            }

            // A configuration already flagged with invalid credentials stops the flow before any
            // remote call.
            CheckIfUserIsInvalid(config);
            // When the emitter does not allow contingency, a stored offline mode is switched back
            // to online and persisted, so the branch below sends online; the log's second argument
            // is simply !blnForcaEnvio.
            if (emissor.Permite_Contingencia == 0 && config.modoOffline == 1)
            {
                config.modoOffline = 0;
                _configuracoesBLL.UpdateConfiguracoes(config);
                _logger.LogAsInformation("Estado não permite Contingência", !blnForcaEnvio);
            }

            // Snapshot taken after that correction; of its fields this method later reads only
            // ModoOffLine, and it sets ForcadoOffLine on the offline branch.
            InfoContingencia oInfoContingencia = new()
            {
                ModoOffLine = Convert.ToBoolean(config.modoOffline),
                ModoOffLineDesabilitado = Convert.ToBoolean(config.modoOfflineDesabilitado),
                Contingencia_apos_M0020 = config.Contingencia_apos_M0020,
                Qtde_Contingencia_Emitida = config.Qtde_Contingencia_Emitida,
                Iniciar_Contingencia = config.Iniciar_Contingencia == 1
            };

            _logger.LogAsInformation("blnForcaEnvio=" + blnForcaEnvio, oInfoContingencia);

            // Kept as text because the failure handler compares it with "9" to decide whether a
            // communication error may start contingency.
            var sTipoEmissao = dadosXml.Xml.GetConteudoTag("tpEmis");
            var sSerie = dadosXml.Xml.GetConteudoTag("serie");
            // DateTimeOffset.DateTime keeps the clock time written in dhEmi and drops the offset,
            // so the age check compares that wall-clock time with the local date.
            var dtDataEmissao = DateTimeOffset.Parse(dadosXml.Xml.GetConteudoTag("dhEmi")).DateTime;
            // Retroaction window in days, negated for AddDays; a configured 0 means 365. Example:
            // Dias_Retroacao_Emissao_NFCe 10 gives -10, and a note issued eleven days ago fails
            // with ERRO_DANFE_2704 naming its date as dd/MM/yyyy.
            var dias = emissor.Dias_Retroacao_Emissao_NFCe * -1;
            if (dias == 0) dias = -365;

            if (dtDataEmissao < DateTime.Today.AddDays(dias))
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_DANFE_2704, [dtDataEmissao.ToString("dd/MM/yyyy")]);

                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao),
                    retorno);
                throw new RetornoPadraoException(retorno);
            }

            // Access key from the infNFe Id attribute with every "NFe" removed; an empty result
            // stops the flow with ERRO_GENERICO_7.
            var sChave =
                dadosXml.Xml.GetConteudoTag("infNFe").GetConteudoAtributoRecursivo("Id").Replace("NFe", "");

            if (string.IsNullOrEmpty(sChave))
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_7);

                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao),
                    retorno);

                throw new RetornoPadraoException(retorno);
            }

            // The Parse calls throw FormatException on non-numeric tags; only
            // RetornoPadraoException is caught below, so such an error leaves the method after the
            // finally block runs.
            var sCNPJ = dadosXml.Xml.GetConteudoTag("CNPJ");
            var iSerie = int.Parse(dadosXml.Xml.GetConteudoTag("serie"));
            var iNF = long.Parse(dadosXml.Xml.GetConteudoTag("nNF"));
            var iTpAmb = int.Parse(dadosXml.Xml.GetConteudoTag("tpAmb"));
            var itpEmis = int.Parse(dadosXml.Xml.GetConteudoTag("tpEmis"));

            // Newest request row (highest id_nota) for the same NFC-e number, series and CNPJ that
            // recorded an error; Simula_M0020 uses it. A forced send keeps whatever
            // notaProcessamento already held.
            if (!blnForcaEnvio)
                notaProcessamento = _notasBLL.Getnotassolicitadas()
                    .Where(f => f.id_produto == TipoProduto.NFCe.GetHashCode() &&
                                f.numeroNota == iNF &&
                                f.serie == iSerie && f.cnpj == sCNPJ && f.erro != null).OrderByDescending(f => f.id_nota)
                    .FirstOrDefault();

            if (!blnForcaEnvio)
            {
                // A note in the incomplete-process table answers with NOTA_PROCESSO_INCOMPLETO;
                // when Indica_Zalvirel is not 1 that answer is replaced by a simulated not-found
                // response whose key comes from the Id attribute and whose cStat loses the
                // "Simula" text.
                retorno = RetornaNotaProcessoIncompleto(sCNPJ, iNF.ToString(), iSerie.ToString());
                if (retorno != null)
                {
                    if (config.Indica_Zalvirel != 1)
                    {
                        retorno = Simula_M0020(dadosXml.Xml.GetConteudoTag("dhEmi"), iNF, iSerie, itpEmis, iTpAmb, "");
                        retorno.chNFe = dadosXml.Xml.GetConteudoTag("infNFe").GetConteudoAtributo("Id")
                            .Replace("NFe", "");
                        retorno.cStat = retorno.cStat.Replace("Simula", "");
                    }

                    _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao),
                        retorno);
                    throw new RetornoPadraoException(retorno);
                }


                // A note already queued in contingency (pending or sending) gets its stored return
                // with M0034 and its Danfe instead of being sent again.
                retorno = RetornaDadosContingenciaSeEstiverPendente(sChave,
                    dadosXml.GeraDanfe, dadosXml.DevolveXml, dadosXml.TpDanfe,
                    dadosXml.GeraDanfe56mm, dadosXml.ImpDestConsumidor, dadosXml.ExtensaoDanfe);

                if (retorno != null)
                {
                    _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao),
                        retorno);
                    throw new RetornoPadraoException(retorno);
                }

                // A scheduled cancellation of the same number in Pendente or Enviando is moved to
                // Nao_Enviado, which takes it out of the states that the contingency lookups and
                // AutorizaContingencia select.
                var xAutorizacao_Pendente = RetornaContingencia_Cancelamento_Nao_Enviado(sCNPJ, iSerie.ToString(),
                    iNF.ToString());

                if (xAutorizacao_Pendente != null)
                {
                    xAutorizacao_Pendente.Lx_status =
                        StatusContingencia.Contingencia_Cancelamento_Nao_Enviado.GetHashCode();
                    _autorizacoesBLL.AtualizarAutorizacao(xAutorizacao_Pendente);
                    _logger.LogAsInformation("Existe Cancelamento Agendado. Foi Cancelado");
                }

                // The same treatment for a scheduled inutilização covering this number.
                var xInutilizacao_Pendente = RetornaContingencia_Inutilizacao_Nao_Enviada(sCNPJ,
                    iSerie.ToString(),
                    iNF.ToString());

                if (xInutilizacao_Pendente != null)
                {
                    xInutilizacao_Pendente.Lx_status =
                        StatusContingencia.Contingencia_Inutilizacao_Nao_Enviada.GetHashCode();
                    _autorizacoesBLL.AtualizarAutorizacao(xInutilizacao_Pendente);
                    _logger.LogAsInformation("Existe Inutilização Agendada. Foi Cancelada");
                }
            }

            // Whitespace is removed before the XML is compared with stored copies and sent; the
            // next line's result is not kept.
            dadosXml.Xml = dadosXml.Xml.GetXmlSemEspaco();
            dadosXml.Xml.GetConteudoTag("NFe");

            if (!blnForcaEnvio)
            {
                // A stored result for the same number, series and CNPJ is returned as a cache hit,
                // with Danfe generated and files saved, through the exception path so the finally
                // block still completes it.
                retorno = Verifica_Nota_Ja_Autorizada(TipoProcessamento.Autorizacao, iNF, iSerie, sCNPJ, dadosXml.Xml);

                if (retorno != null)
                {
                    retorno.Cache = true;
                    _utilRetorno.Gera_Danfe(retorno, dadosXml.GeraDanfe,
                        dadosXml.GeraDanfe56mm, dadosXml.TpDanfe, dadosXml.ImpDestConsumidor, dadosXml.ExtensaoDanfe);
                    _utilRetorno.Salva_Danfe_XML(retorno, dadosXml.DevolveXml, config.Permite_Salvar_XML_Danfe == 1
                        ? config.PathDanfe
                        : "", config.Permite_Salvar_XML_Danfe == 1 ? config.PathXML : "", dadosXml.ExtensaoDanfe);
                    if (dadosXml.DevolveXml == false) retorno.XmlCompactado = null;

                    _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao),
                        retorno);

                    throw new RetornoPadraoException(retorno);
                }
            }

            // bAtualiza_Retorno_Autorizacoes is set only when a non-forced online send gets a
            // cStat other than M0020, M9999 or 999; bContingencia_Emissor marks that contingency
            // must be started once the send is over.
            var bAtualiza_Retorno_Autorizacoes = false;
            var bContingencia_Emissor = false;
            // Holds the DevolveXml value to put back after the Endereco_API_SAP override below.
            var devolveXmlAux = dadosXml.DevolveXml;

            // With an API address configured the response must include the XML, because the
            // transfer step further down sends retorno.XmlCompactado.
            if (!string.IsNullOrWhiteSpace(emissor.Endereco_API_SAP))
            {
                dadosXml.DevolveXml = true;
            }

            // Goes online when offline mode is off, when the send is forced, or when the emitter
            // allows no contingency; otherwise the note is queued locally.
            if (!oInfoContingencia.ModoOffLine || blnForcaEnvio ||
                emissor.Permite_Contingencia == 0)
            {
                // A non-null result means the communication data could not be resolved, and the
                // flow stops with that result.
                comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
                retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
                if (retorno != null)
                {
                    _logger.LogAsInformation(
                        InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao) + erroValidacao,
                        retorno);
                    throw new RetornoPadraoException(retorno);
                }

                try
                {
                    // In homologation with the MC020.txt file present, this may throw before the
                    // POST and the call after it throws after the POST, sending the flow into the
                    // failure handler.
                    CheckIfItIsAnExceptionTest(true);
                    // The body is "=" followed by the URL-encoded zipped JSON of dadosXml, posted
                    // as form data.
                    retorno = comunicacao.ExecutaHttp(TipoHttp.POST,
                            "api/NFCWebApi/EnviaNFCeXmlCompactado",
                            $"={HttpUtility.UrlEncode(dadosXml.SerializeToJsonZip())}", "application/x-www-form-urlencoded")
                        .DeserializeFromJson<RetornoPadrao>();
                    CheckIfItIsAnExceptionTest(false);

                    // Forced sends set neither flag, so for them no Danfe or file saving happens
                    // at the end and contingency is never started from here.
                    if (!blnForcaEnvio)
                        if (retorno.cStat == "M0020" || retorno.cStat == "M9999")
                        {
                            bContingencia_Emissor = true;
                        }
                        else if (retorno.cStat == "999")
                        {
                            bContingencia_Emissor = true;
                        }
                        else
                        {
                            bAtualiza_Retorno_Autorizacoes = true;
                        }

                    // Both timestamps are written as 14-digit yyyyMMddHHmmss numbers, so numeric
                    // order equals time order to the second; when either is missing
                    // AtualizaEmissores keeps its earlier value.
                    if (retorno.DataAlteracao != null)
                        if (DataAlteracao != null)
                            AtualizaEmissores =
                                long.Parse(DataAlteracao.Value.ToString("yyyyMMddHHmmss")) <
                                long.Parse(retorno.DataAlteracao.Value.ToString("yyyyMMddHHmmss"));

                    // Asks for this emitter's data to be reloaded whenever AtualizaEmissores is
                    // true, including a true value left from an earlier comparison.
                    if (AtualizaEmissores) RecarregarCnpj = emissor.CnpjCpf;

                    // Only emitters that allow contingency change mode: M9999 always switches
                    // offline, while M0020 and every other status follow Central_Contingencia when
                    // the server sends it.
                    if (retorno.cStat == "M0020" || retorno.cStat == "M9999")
                    {
                        if (emissor.Permite_Contingencia == 1)
                        {
                            if (retorno.cStat == "M9999")
                            {
                                Client_Online_Offline(true);
                            }
                            else
                            {
                                if (retorno.Central_Contingencia != null)
                                    Client_Online_Offline(retorno.Central_Contingencia.Value);
                            }
                        }
                    }
                    else
                    {
                        if (emissor.Permite_Contingencia == 1)
                            if (retorno.Central_Contingencia != null)
                                Client_Online_Offline(retorno.Central_Contingencia.Value);
                    }

                    // Stores the result and the authorization URL so Verifica_Nota_Ja_Autorizada
                    // can answer later requests for this note locally.
                    _utilRetorno.Salva_Retorno_Autorizacao(TipoProduto.NFCe, TipoProcessamento.Autorizacao, iNF, iSerie, sCNPJ,
                        dadosXml.Xml, retorno, _dadosAutorizacao.UrlAutorizacao);
                }
                catch (Exception e)
                {
                    // For non-forced sends the error code depends on the credential flag loaded at
                    // the top; config is then reloaded, and only with credentials still valid and
                    // tpEmis other than "9" is contingency started. Messages containing the
                    // connection, URI or ERRAUT fragments keep the generic SEFAZ error; any other
                    // message becomes ERRO_CONEXAO when Indica_Zalvirel is 1 or a simulated
                    // not-found response otherwise.
                    _logger.LogAsError(e, e.Message);
                    if (!blnForcaEnvio)
                    {
                        if (config.UsuarioSenhaInvalidos)
                            retorno = msgErros.RetornaErro(CodigosErro.ERRO_USUARIO_SENHA_INVALIDOS, e.Message);
                        else
                            retorno = msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_SEFAZ, e.Message);
                        // Reloaded so the credential check reads the stored value and not the copy
                        // loaded at the start of the method.
                        config = _configuracoesBLL.GetConfiguracoes();
                        if (!config.UsuarioSenhaInvalidos && sTipoEmissao != "9")
                        {
                            bContingencia_Emissor = true;

                            if (!(e.Message.Contains("Impossível conectar-se ao servidor remoto") ||
                                  e.Message.Contains("URI inválido:") ||
                                  e.Message.Contains("ERRAUT")))
                            {
                                if (config.Indica_Zalvirel == 1)
                                {
                                    retorno = msgErros.RetornaErro(CodigosErro.ERRO_CONEXAO);
                                }
                                else
                                {
                                    retorno = Simula_M0020(dadosXml.Xml.GetConteudoTag("dhEmi"), iNF, iSerie, itpEmis,
                                        iTpAmb, e.Message);
                                    retorno.chNFe = dadosXml.Xml.GetConteudoTag("infNFe").GetConteudoAtributo("Id")
                                        .Replace("NFe",
                                            "");
                                    retorno.cStat = retorno.cStat.Replace("Simula", "");
                                }
                            }
                        }
                    }
                    else
                    {
                        // Forced sends never start contingency or simulate a response; the failure
                        // is reported as is.
                        retorno = msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_SEFAZ, e.Message.ToString());
                    }
                }

                // Handed back through the ref parameter; AutorizaContingencia stores it on the
                // contingency row.
                sURLAutorizacao = _dadosAutorizacao.UrlAutorizacao;
            }
            else
            {
                // Offline path: the note is saved as a pending contingency row whose stored return
                // holds only the key and the qrCode as Danfe URL, and the lookup just after finds
                // that row and answers M0034 with the Danfe.
                if (!blnForcaEnvio) oInfoContingencia.ForcadoOffLine = true;
                new Client.DAL.AutorizacoesPendentesDal(_db).Save(new AutorizacoesPendentes
                {
                    Id_produto = idProdutoC, Id_emit = emitente.Id_emit, numeroNota = iNF.ToString(), serie = iSerie.ToString(),
                    xml = dadosXml.Xml, Lx_status = StatusContingencia.Contingencia_Nota_Pendente.GetHashCode(),
                    data = DateTime.Now, dataLimite = DateTime.Now,
                    retorno = GetRetornoPadraoParaContingencia(new RetornoPadrao { chNFe = sChave, xUrlDanfe = dadosXml.Xml.GetConteudoTag("qrCode") })
                });
                retorno = RetornaDadosContingenciaSeEstiverPendente(sChave, dadosXml.GeraDanfe, dadosXml.DevolveXml,
                    dadosXml.TpDanfe, dadosXml.GeraDanfe56mm, dadosXml.ImpDestConsumidor, dadosXml.ExtensaoDanfe);
            }

            // Starting contingency reloads config, sets Iniciar_Contingencia to 1 and resets
            // Qtde_Contingencia_Emitida to 0 before persisting.
            if (bContingencia_Emissor)
            {
                config = _configuracoesBLL.GetConfiguracoes();
                if (bContingencia_Emissor)
                {
                    config.Iniciar_Contingencia = 1;
                    config.Qtde_Contingencia_Emitida = 0;
                }

                _configuracoesBLL.UpdateConfiguracoes(config);
            }

            // The Danfe is generated only for results classified as a real server answer.
            if (bAtualiza_Retorno_Autorizacoes)
                _utilRetorno.Gera_Danfe(retorno, dadosXml.GeraDanfe,
                    dadosXml.GeraDanfe56mm, dadosXml.TpDanfe, dadosXml.ImpDestConsumidor, dadosXml.ExtensaoDanfe);

            // Transfers the XML only when an API address is set and cStat is one of the final
            // authorization codes.
            if (!string.IsNullOrEmpty(emissor.Endereco_API_SAP) && ConstsCommon.CodStatusFinalAutorizacao.Contains(retorno.cStat))
            {
                DataNota dadosNota = new()
                {
                    GravarNovoRegistro = true,
                    ForcarAtualizacao = true,
                    Xml = retorno.XmlCompactado,
                    TipoIntegracao = config.TipoIntegracao,
                    TipoProcessamento = TipoProcessamento.Autorizacao.GetHashCode(),
                    EnderecoApiSap = emissor.Endereco_API_SAP,
                    IdProduto = idProdutoC,
                    CodStatusSefaz = retorno.cStat
                };
                var resolve = new TransferDataToRepositoryResolve(_db, _logger);
                resolve.TryTransferXmlToSAPRepository(dadosNota);
            }

            // Puts back the value captured before the API-address override.
            dadosXml.DevolveXml = devolveXmlAux;

            if (bAtualiza_Retorno_Autorizacoes)
                _utilRetorno.Salva_Danfe_XML(retorno, dadosXml.DevolveXml,
                    config.Permite_Salvar_XML_Danfe == 1 ? config.PathDanfe : "",
                    config.Permite_Salvar_XML_Danfe == 1 ? config.PathXML : "", dadosXml.ExtensaoDanfe);

            // Logs the total time together with the authentication and authorization times when a
            // Comunicacao was used.
            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao,
                comunicacao?.Tempo_Autenticacao,
                comunicacao?.Tempo_Autorizacao), retorno);

            // Maps M9999 and 999 to M0020 only for the caller; the stored result above keeps the
            // original code.
            if (retorno.cStat == "M9999" || retorno.cStat == "999") retorno.cStat = "M0020";

            return retorno;
        }
        catch (RetornoPadraoException ex)
        {
            // Every early exit above ends here, and the caught result is returned after the
            // finally block.
            retorno = ex.RetornoPadrao;
        }
        finally
        {
            // Runs for normal returns, caught early exits and uncaught exceptions alike,
            // completing whatever retorno holds at that moment with config and emitter data.
            _utilRetorno.Complementa_Informacoes_Retorno(retorno, config, emissor);
        }

        return retorno;
    }

    /// <summary>
    /// Sends a SAT cancellation, already processed by the device, to the remote API;
    /// AutorizaContingenciaSAT uses it, and a failed call becomes ERRO_GENERICO_SEFAZ instead of an
    /// exception.
    /// </summary>
    private RetornoPadrao CancelaCFe(DadosXml dadosXml)
    {
        dtInicio_Autorizacao = DateTime.Now;
        _logger.LogAsInformation($"DadosXml {dadosXml}");

        // The XML is dropped before serialization, so only the SAT fields filled in by the caller
        // go in the zipped payload.
        dadosXml.Xml = null;
        comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
        retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
        if (retorno != null)
        {
            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao), retorno);
            return retorno;
        }

        try
        {
            retorno = comunicacao.ExecutaHttp(TipoHttp.POST,
                    "api/NFCWebApi/CancelaCFeCompactado",
                    "=" + HttpUtility.UrlEncode(dadosXml.SerializeToJsonZip()), "application/x-www-form-urlencoded")
                .DeserializeFromJson<RetornoPadrao>();
        }
        catch (Exception e1)
        {
            retorno = msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_SEFAZ, e1.Message.ToString());
        }

        _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao,
            comunicacao.Tempo_Autenticacao, comunicacao.Tempo_Autorizacao), retorno);
        return retorno;
    }

    /// <summary>
    /// Gives the CNPJ to use for a SAT query: NFC-e and production keep the given CNPJ; in
    /// homologation the SAT model's manufacturer homologation CNPJ is used when configured. It
    /// reads config.modeloSAT, so config must already be loaded.
    /// </summary>
    private string ChangeCnpjEmissorCfeHml(string cnpj, TipoProduto produto)
    {
        // Fills the static cache on first use; when no emit row exists it stays None and is looked
        // up again next time.
        if (environment == SefazEnvironment.None) DefineEnvironment();
        if (produto == TipoProduto.NFCe) return cnpj;
        if (environment == SefazEnvironment.Prod) return cnpj;

        var modeloSAT = new ModeloSatBll(_db).Get(config.modeloSAT);
        var cnpjHml = modeloSAT.CNPJ_Fabricante_Homol;
        return string.IsNullOrEmpty(cnpjHml) ? cnpj : cnpjHml;
    }

    /// <summary>
    /// Builds a new DataAutorizacaoBll, runs the shared validation into it and throws
    /// RetornoPadraoException with the validation result when one is returned.
    /// </summary>
    private void CheckDadosAutorizacao(object objeto)
    {
        dadosAutorizacao = new DataAutorizacaoBll();

        retorno = ValidateDataBeforeSending(objeto, ref dadosAutorizacao);
        if (retorno != null)
        {
            _logger.LogAsInformation(
                InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao) + " Erro na Validação",
                retorno);
            throw new RetornoPadraoException(retorno);
        }
    }

    /// <summary>
    /// Test hook that runs only in homologation when MC020.txt exists in the working directory.
    /// With checkIteracoes false it always throws; with true it throws when the static counter is
    /// even and then increments it, so with the counter at 0 the first call throws and the second
    /// passes.
    /// </summary>
    private void CheckIfItIsAnExceptionTest(bool checkIteracoes)
    {
        if (!emissor.Ambiente_Homologacao.IsHmlEnvironment()) return;

        if (!File.Exists(PathExtensions.CombineOSPlatform(AppDirectories.WorkingDirectoryFullPath, "MC020.txt"))) return;

        if (!checkIteracoes) throw new InvalidOperationException("A conexão subjacente estava fechada");

        if (iTeste_MC020 % 2 == 0)
        {
            iTeste_MC020++;
            throw new InvalidOperationException("A conexão subjacente estava fechada");
        }
    }

    /// <summary>
    /// Stops the flow with ERRO_USUARIO_SENHA_INVALIDOS when the configuration is flagged with
    /// invalid credentials.
    /// </summary>
    private void CheckIfUserIsInvalid(Configuracoes config)
    {
        if (!config.UsuarioSenhaInvalidos) return;

        retorno = msgErros.RetornaErro(CodigosErro.ERRO_USUARIO_SENHA_INVALIDOS);
        _logger.LogAsInformation(
            InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao), retorno);
        throw new RetornoPadraoException(retorno);
    }

    /// <summary>
    /// Reloads config before changing it so the write keeps any stored fields changed since this
    /// call loaded its own copy; it also replaces the config field used by the rest of the call.
    /// </summary>
    private void Client_Online_Offline(bool bOffline)
    {
        config = _configuracoesBLL.GetConfiguracoes();
        config.modoOffline = (byte)(bOffline ? 1 : 0);

        _configuracoesBLL.UpdateConfiguracoes(config);
    }

    /// <summary>
    /// Marks the stored row as touched now and persists it; the given return, which may be null, is
    /// passed through unchanged.
    /// </summary>
    private RetornoPadrao ComplementoRetorno(RetornoPadrao oretorno, RetornoAutorizacoes notaAutorizada)
    {
        notaAutorizada.data_alteracao = DateTime.Now;
        _retornoBLL.AtualizarRetornoAutorizacoes(notaAutorizada);
        return oretorno;
    }

    /// <summary>
    /// Status query used by the PDV and by ConsultaSAP. It tries, in order, a SAT protocol query, a
    /// local SAT row or the central CF-e query, a recent unfinished request, the incomplete-process
    /// and scheduled-operation checks, a pending contingency row and a stored result, and only then
    /// queries the remote API, finishing with cStat mappings and GravaRetornoConsulta.
    /// </summary>
    private RetornoPadrao ConsultaGeral(DadosConsulta dadosConsulta, ref string sURLConsultaEspecifica,
        bool bConsulta_PDV,
        bool bSomente_Consulta = true, bool verificaProcessoIncompleto = true, bool consultaExterna = false,
        bool consultaGeral = false, bool bConsultaSAP = false)
    {

        // Only PDV queries log the incoming request with its origin IP.
        if (bConsulta_PDV)
            _logger.LogAsInformation(IP_Origem("DadosConsulta"), dadosConsulta);
        
            config = _configuracoesBLL.GetConfiguracoes();

            // With SAT in use and a protocol given, the protocol query answers directly when it
            // returns something; a null result falls through to the normal path.
            if (config.utilizaSAT == TipoSolicitacaoVenda.SAT.GetHashCode() &&
                !string.IsNullOrWhiteSpace(dadosConsulta.Protocolo))
            {
                var result = ConsultaGeralSat(dadosConsulta);
                if (result != null)
                    return result;
            }

            dadosAutorizacao = new DataAutorizacaoBll();
            retorno = ValidateDataBeforeSending(dadosConsulta, ref dadosAutorizacao);
            // A validation error is completed, logged and returned without further lookups.
            if (retorno != null) return CreateRetornoValidation(retorno, config, emissor, dtInicio_Autorizacao, erroValidacao);

            // A SAT series switches to the CF-e path: a local SAT row answers first; without one,
            // the central ConsultaCFe is asked, and the Danfe step runs only when its answer is
            // 06000 or 07000.
            if (dadosConsulta.SerieSat != 0)
            {
                var continua_consulta = true;
                retorno = RetornaDadosNotaSAT(dadosConsulta.Cnpj, dadosConsulta.NNF.ToString(),
                    dadosConsulta.SerieSat.ToString(),
                    dadosConsulta.GeraDanfe, dadosConsulta.DevolveXml);

                if (retorno == null)
                {
                    continua_consulta = false;
                    SomenteUrlCentral = true;
                    comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
                    retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
                    if (retorno != null)
                    {
                        _utilRetorno.Complementa_Informacoes_Retorno(retorno, config, emissor);
                        _logger.LogAsInformation(
                            InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao),
                            retorno);
                        return retorno;
                    }

                    try
                    {
                        retorno = comunicacao
                            .ExecutaHttp(TipoHttp.POST, "api/NFCWebApi/ConsultaCFe",
                                dadosConsulta.SerializeToJson()).DeserializeFromJson<RetornoPadrao>();
                        // Any other central answer, and any exception, keep continua_consulta
                        // false, so the result is returned without Danfe or saved files.
                        if (retorno.cStat == "06000" || retorno.cStat == "07000")
                        {
                            continua_consulta = true;
                        }
                    }
                    catch (Exception e)
                    {
                        config = _configuracoesBLL.GetConfiguracoes();
                        if (config.UsuarioSenhaInvalidos)
                            retorno = msgErros.RetornaErro(CodigosErro.ERRO_USUARIO_SENHA_INVALIDOS, e.Message);
                        else
                            retorno = msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_SEFAZ, e.Message);

                        _utilRetorno.Complementa_Informacoes_Retorno(retorno, config, emissor);
                        _logger.LogAsInformation(
                            InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao),
                            retorno);
                    }
                }

                if (continua_consulta)
                {
                    // 06000 produces the sale Danfe; 07000 with XML inspects the decompressed XML
                    // and produces the sale Danfe when it contains "<CFe>", or the cancellation
                    // Danfe otherwise.
                    if (retorno.cStat == "06000")
                    {
                        _utilRetorno.Gera_Danfe(retorno, dadosConsulta.GeraDanfe,
                            dadosConsulta.GeraDanfe56mm, dadosConsulta.TpDanfe, dadosConsulta.ImpDestConsumidor, dadosConsulta.ExtensaoDanfe);
                    }
                    else if (retorno.cStat == "07000" && !string.IsNullOrEmpty(retorno.XmlCompactado))
                    {
                        if (retorno.XmlCompactado.DecodeToZIP().Contains("<CFe>"))
                            _utilRetorno.Gera_Danfe(retorno, dadosConsulta.GeraDanfe,
                                dadosConsulta.GeraDanfe56mm, dadosConsulta.TpDanfe, dadosConsulta.ImpDestConsumidor, dadosConsulta.ExtensaoDanfe);
                        else
                            _utilRetorno.Gera_Danfe_Cancelamento(retorno, dadosConsulta.GeraDanfe,
                                dadosConsulta.GeraDanfe56mm, dadosConsulta.ExtensaoDanfe);
                    }

                    _utilRetorno.Salva_Danfe_XML(retorno, dadosConsulta.DevolveXml,
                        config.Permite_Salvar_XML_Danfe == 1 ? config.PathDanfe : "",
                        config.Permite_Salvar_XML_Danfe == 1 ? config.PathXML : "", dadosConsulta.ExtensaoDanfe);
                }

                // Reloaded so the completion step uses the stored configuration after the steps
                // above.
                config = _configuracoesBLL.GetConfiguracoes();
                _utilRetorno.Complementa_Informacoes_Retorno(retorno, config, emissor);
                _logger.LogAsInformation(
                    InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao,
                        comunicacao?.Tempo_Autenticacao,
                        comunicacao?.Tempo_Autorizacao), retorno);
                return retorno;
            }

            // When no specific URL is given, a request for the same note made within the last 120
            // seconds and not yet finalized stops the query with ERRO_47 and the request time.
            if (string.IsNullOrEmpty(sURLConsultaEspecifica))
            {
                // Example: a request started 90 seconds ago and still open blocks this query; one
                // started 130 seconds ago falls outside the window and is ignored.
                var dtAtual = DateTime.Now.AddSeconds(-120);
                notaProcessamento = _notasBLL.Getnotassolicitadas()
                    .Where(f => f.id_produto == TipoProduto.NFCe.GetHashCode() &&
                                f.numeroNota == dadosConsulta.NNF && f.serie == dadosConsulta.Serie &&
                                f.data_solicitacao > dtAtual && f.cnpj == dadosConsulta.Cnpj)
                    .OrderByDescending(f => f.id_nota)
                    .FirstOrDefault();

                if (notaProcessamento != null)
                    if (notaProcessamento.data_finalizacao == null)
                    {
                        retorno = msgErros.RetornaErro(CodigosErro.ERRO_47,
                            notaProcessamento.data_solicitacao.ToString("HH:mm:ss"));

                        _utilRetorno.Complementa_Informacoes_Retorno(retorno, config, emissor);
                        _logger.LogAsInformation(
                            InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao),
                            retorno);
                        return retorno;
                    }
            }

            // Remembers whether the note is in the incomplete-process table; the M0018 and MC005
            // mappings near the end depend on it.
            RetornoPadrao xNota_Processo_Incompleto = null;

            if (verificaProcessoIncompleto)
            {
                // regerarErro becomes false only when Indica_Zalvirel is not 1 and no request row
                // exists; the incomplete-process answer is then not returned here and is
                // overwritten by the steps below.
                var regerarErro = true;
                retorno = RetornaNotaProcessoIncompleto(dadosConsulta.Cnpj, dadosConsulta.NNF.ToString(),
                    dadosConsulta.Serie.ToString());
                
                xNota_Processo_Incompleto = retorno;
                
                if (retorno != null)
                {
                    if (config.Indica_Zalvirel != 1)
                    {
                        notaProcessamento = _notasBLL.Getnotassolicitadas()
                            .Where(f => f.id_produto == TipoProduto.NFCe.GetHashCode() &&
                                        f.numeroNota == dadosConsulta.NNF && f.serie == dadosConsulta.Serie && f.cnpj == dadosConsulta.Cnpj).OrderByDescending(f => f.id_nota)
                            .FirstOrDefault();

                        if (notaProcessamento == null)
                        {
                            regerarErro = false;
                        }
                        else
                        {
                            // Builds a not-found response stamped with the current time; since
                            // notaProcessamento is set here, Simula_M0020 also finalizes that
                            // request row.
                            retorno = Simula_M0020("", dadosConsulta.NNF,
                                dadosConsulta.Serie, 0,
                                0, "");
                            retorno.cStat = retorno.cStat.Replace("Simula", "");
                            retorno.xMotivo =
                                GenerateRetornoPadraoHelper.DefineDescrStatus(CodigosErro.NAO_ENCONTRADO_REGISTRO);
                            retorno.dhRetorno = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");
                        }
                    }

                    if (regerarErro)
                    {
                        // An early return happens only when a pending incomplete-process row, a
                        // scheduled cancellation or a scheduled inutilização exists; otherwise the
                        // flow continues and retorno is replaced below.
                        if (RetornaNotaProcessoIncompletoPendente(dadosConsulta.Cnpj,
                                dadosConsulta.NNF.ToString(),
                                dadosConsulta.Serie.ToString()) != null)
                        {
                            _utilRetorno.Complementa_Informacoes_Retorno(retorno, config, emissor);
                            _logger.LogAsInformation(
                                InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao) +
                                "Nota em processo incompleto", "ConsultaGeral");
                            return retorno;
                        }

                        if (RetornaContingencia_Cancelamento_Nao_Enviado(dadosConsulta.Cnpj,
                                dadosConsulta.Serie.ToString(),
                                dadosConsulta.NNF.ToString()) != null)
                        {
                            _utilRetorno.Complementa_Informacoes_Retorno(retorno, config, emissor);
                            _logger.LogAsInformation(
                                InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao) +
                                "Existe Cancelamento Agendado",
                                "ConsultaGeral");
                            return retorno;
                        }

                        if (RetornaContingencia_Inutilizacao_Nao_Enviada(dadosConsulta.Cnpj,
                                dadosConsulta.Serie.ToString(),
                                dadosConsulta.NNF.ToString()) != null)
                        {
                            _utilRetorno.Complementa_Informacoes_Retorno(retorno, config, emissor);
                            _logger.LogAsInformation(
                                InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao) +
                                "Existe Inutilização Agendada",
                                "ConsultaGeral");

                            return retorno;
                        }
                    }
                }
            }

            // A note still queued in contingency answers M0034 with its stored return when no
            // specific URL is given.
            if (string.IsNullOrEmpty(sURLConsultaEspecifica))
            {
                retorno = RetornaDadosContingenciaSeEstiverPendente(dadosConsulta.Cnpj,
                    dadosConsulta.NNF.ToString(),
                    dadosConsulta.Serie.ToString(),
                    dadosConsulta.GeraDanfe, dadosConsulta.DevolveXml, dadosConsulta.TpDanfe, dadosConsulta.GeraDanfe56mm,
                    dadosConsulta.ImpDestConsumidor, dadosConsulta.ExtensaoDanfe);
                if (retorno != null)
                {
                    _utilRetorno.Complementa_Informacoes_Retorno(retorno, config, emissor);
                    _logger.LogAsInformation(
                        InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao),
                        retorno);
                    return retorno;
                }
            }


            // A stored result flagged as cache avoids the remote call; only when none applies is
            // the server queried.
            retorno = Verifica_Nota_Ja_Autorizada(TipoProcessamento.Consulta, dadosConsulta.NNF, dadosConsulta.Serie,
                dadosConsulta.Cnpj);
            if (retorno != null)
            {
                retorno.Cache = true;
            }

            if (retorno == null)
            {
                if (bConsulta_PDV) RetornaUlitmaContingencia_Gerada(dadosConsulta.Cnpj, dadosConsulta.Serie.ToString(),
                    dadosConsulta.NNF.ToString());

                var sDadosConsulta = dadosConsulta.SerializeToJson();
                DateTime? dtLimite = null;

                comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
                comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);

                try
                {
                    // Endpoint choice: ConsultaNFCeNumero by default, ConsultaNFCe when
                    // bSomente_Consulta is false, with "Geral" appended when consultaGeral is
                    // true; for example false and true give "api/NFCWebApi/ConsultaNFCeGeral".
                    var complementaUrl = consultaGeral ? "Geral" : "";
                    var urlMetodo = "api/NFCWebApi/ConsultaNFCeNumero";
                    if (!bSomente_Consulta) urlMetodo = "api/NFCWebApi/ConsultaNFCe";
                    urlMetodo += complementaUrl;

                    retorno = comunicacao.ExecutaHttp(TipoHttp.POST,
                            urlMetodo,
                            sDadosConsulta, "application/json; charset=utf-8", returnWebHeaders: true)
                        .DeserializeFromJson<RetornoPadrao>();

                    // The EXPIRES response header sets when the note may be queried again; a value
                    // shorter than 26 characters is ignored and replaced by the emitter's
                    // Tempo_Nova_Consulta minutes from now.
                    var wh = comunicacao.MyWebHeaderCollection;
                    if (wh != null)
                    {
                        var sDataProximaConsulta = "";
                        try
                        {
                            for (var i = 0; i < wh.Count; i++)
                                if (wh.GetKey(i).Equals("EXPIRES", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    sDataProximaConsulta = wh.Get(i);
                                    if (sDataProximaConsulta.Length < 26)
                                    {
                                        sDataProximaConsulta = null;
                                    }

                                    break;
                                }

                            if (!string.IsNullOrEmpty(sDataProximaConsulta))
                            {
                                // The header is read by position as MM/dd/yyyy HH:mm:ss with a
                                // signed hour offset at positions 20 to 22; the server offset is
                                // taken from position 19 of the local time formatted with zzz.
                                var fusoAlvo = int.Parse(sDataProximaConsulta.Substring(20, 3));
                                var fusoServidor = int.Parse(DateTime.Now.ToString("dd/MM/yyyy HH:mm:sszzz").Substring(19, 3));

                                // Changes the culture of the whole current thread, not only this
                                // parse, to pt-BR, so the date below is read day first.
                                Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR", false);

                                // Rebuilds the date day-first for pt-BR by swapping the first two
                                // fields of the header.
                                dtLimite = DateTime.Parse(sDataProximaConsulta.Substring(3, 2) + "/"
                                                                                               + sDataProximaConsulta.Substring(0, 2) + "/"
                                                                                               + sDataProximaConsulta.Substring(6, 4) + " "
                                                                                               + sDataProximaConsulta.Substring(11, 8));
                                // Shifts the header time into server time. Example: header offset
                                // +00 and server offset -03 give (0 - (-3)) * -1 = -3 hours, so
                                // 180 minutes are subtracted.
                                var minutos = (fusoAlvo - fusoServidor) * -1;
                                minutos *= 60;
                                dtLimite = dtLimite.Value.AddMinutes(minutos);
                            }
                            else
                            {
                                // Also used when the header exists but lacks EXPIRES or is too
                                // short; a parse error only logs, leaving dtLimite null.
                                dtLimite = DateTime.Now.AddMinutes(emissor.Tempo_Nova_Consulta);
                            }
                        }
                        catch (Exception ex2)
                        {
                            _logger.LogAsError(ex2, "DataProximaConsulta=" + sDataProximaConsulta +
                                                       " Exception=" + ex2.Message, wh);
                        }
                    }

                    // Only PDV queries refresh the emitter-update flags and follow
                    // Central_Contingencia, and an M9999 answer leaves the mode unchanged.
                    if (bConsulta_PDV)
                    {
                        if (retorno.DataAlteracao != null)
                            if (DataAlteracao != null)
                                AtualizaEmissores = long.Parse(DataAlteracao.Value.ToString("yyyyMMddHHmmss")) <
                                                    long.Parse(retorno.DataAlteracao.Value.ToString("yyyyMMddHHmmss"));

                        if (AtualizaEmissores)
                            RecarregarCnpj = emissor.CnpjCpf;

                        if (retorno.cStat != "M9999")
                        {
                            if (emissor.Permite_Contingencia == 1)
                            {
                                if (retorno.Central_Contingencia.HasValue)
                                {
                                    Client_Online_Offline(retorno.Central_Contingencia.Value);
                                }
                            }
                        }
                    }

                    // An M0018 answer is stored only when a next-query time was obtained; every
                    // other answer is always stored.
                    if (retorno.cStat != "M0018" || dtLimite != null)
                    {
                        _utilRetorno.Salva_Retorno_Autorizacao(TipoProduto.NFCe, TipoProcessamento.Consulta, dadosConsulta.NNF,
                            dadosConsulta.Serie, dadosConsulta.Cnpj, "",
                            retorno, _dadosAutorizacao.UrlAutorizacao, dtProximaConsulta: dtLimite);
                    }
                }
                catch (Exception e)
                {
                    // ERRAUT008 in the message marks invalid credentials and also sets
                    // Usuario_Senha_Invalido on the response.
                    retorno = new RetornoPadrao();
                    _logger.LogAsError(e, e.Message);
                    if (e.Message.Contains("ERRAUT008"))
                        retorno = msgErros.RetornaErro(CodigosErro.ERRO_USUARIO_SENHA_INVALIDOS, e.Message);
                    else
                        retorno = msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_SEFAZ, e.Message);
                    retorno.Usuario_Senha_Invalido = e.Message.Contains("ERRAUT008");
                }
            }

            // SAP queries skip Danfe generation and file saving.
            if (!bConsultaSAP)
            {
                // The Danfe is generated for final authorization codes and for M0015.
                if (ConstsCommon.CodStatusFinalAutorizacao.Contains(retorno?.cStat) || retorno?.cStat == "M0015")
                {
                    _utilRetorno.Gera_Danfe(retorno, dadosConsulta.GeraDanfe, dadosConsulta.GeraDanfe56mm, dadosConsulta.TpDanfe,
                        dadosConsulta.ImpDestConsumidor, dadosConsulta.ExtensaoDanfe);
                }

                _utilRetorno.Salva_Danfe_XML(retorno, dadosConsulta.DevolveXml,
                    config.Permite_Salvar_XML_Danfe == 1 ? config.PathDanfe : "",
                    config.Permite_Salvar_XML_Danfe == 1 ? config.PathXML : "", dadosConsulta.ExtensaoDanfe);
            }

            // For an M0018 answer about a note in the incomplete-process table, a cached answer or
            // an incomplete-process row touched in the last 30 minutes replaces cStat and xMotivo
            // with the ERRO_CONEXAO values.
            if (retorno?.cStat == "M0018" && xNota_Processo_Incompleto != null)
            {
                var IsCache = false;
                if (retorno.Cache != null)
                    if (retorno.Cache.Value)
                    {
                        IsCache = true;
                    }

                if (!IsCache)
                {
                    FiltrosNota Filtros = new()
                    {
                        Cnpj = dadosConsulta.Cnpj,
                        Serie = dadosConsulta.Serie.ToString(),
                        Nota = dadosConsulta.NNF.ToString()
                    };

                    var GetNota = _processoIncompletoBLL.GetNotaProcessoIncompletoFiltros(Filtros, TipoProduto.NFCe.GetHashCode(), false).AsEnumerable()
                        .FirstOrDefault();


                    // Example: a row dated 20 minutes ago counts as recent; one dated 40 minutes
                    // ago does not.
                    if (GetNota?.data > DateTime.Now.AddMinutes(-30)) IsCache = true;
                }

                if (IsCache)
                {
                    RetornoPadrao xRetorno_Cache = msgErros.RetornaErro(CodigosErro.ERRO_CONEXAO);
                    retorno.cStat = xRetorno_Cache.cStat;
                    retorno.xMotivo = xRetorno_Cache.xMotivo;
                }
            }

            // Final mappings: M0053 and M9999 become M0020, and MC005 becomes M0020 only when the
            // note is in the incomplete-process table.
            if (retorno.cStat == "M0053")
            {
                retorno.cStat = "M0020";
                retorno.xMotivo = Erros.MensagemConsultaM0020;
                _logger.LogAsInformation(Erros.MensagemConsultaM0020 + " " + retorno.xMotivo);
            }

            if (retorno.cStat == "M9999")
                retorno.cStat = "M0020";

            if (retorno.cStat == "MC005" && xNota_Processo_Incompleto != null)
                retorno.cStat = "M0020";


            config = _configuracoesBLL.GetConfiguracoes();
            _utilRetorno.Complementa_Informacoes_Retorno(retorno, config, emissor);
            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao,
                comunicacao?.Tempo_Autenticacao, comunicacao?.Tempo_Autorizacao), retorno);

            // Creates the RetornoConsulta row that ConsultaNFCeCancelada later reads, when the
            // answer calls for it.
            GravaRetornoConsulta(TipoProduto.NFCe, dadosConsulta.NNF, dadosConsulta.Serie, dadosConsulta.Cnpj, retorno);

            return retorno;
    }

    /// <summary>
    /// SAT protocol query: swaps the CNPJ for the homologation one where applicable, validates,
    /// then asks Consulta_Protocolo; a non-null answer is completed and logged before being
    /// returned.
    /// </summary>
    private RetornoPadrao ConsultaGeralSat(DadosConsulta dadosConsulta)
    {
        dadosConsulta.Cnpj = ChangeCnpjEmissorCfeHml(dadosConsulta.Cnpj, TipoProduto.CFe);
        retorno = ValidateDataBeforeSending(dadosConsulta, ref dadosAutorizacao);
        if (retorno != null)
            return CreateRetornoValidation(retorno, config, emissor, dtInicio_Autorizacao, erroValidacao);

        retorno = _utilRetorno.Consulta_Protocolo(config, dadosConsulta, true, 0, emissor,
            true);

        if (retorno != null)
        {
            _utilRetorno.Complementa_Informacoes_Retorno(retorno, config, emissor);
            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao),
                retorno);
            return retorno;
        }

        return retorno;
    }

    /// <summary>
    /// Completes the validation result with config and emitter data and logs it with the elapsed
    /// time and the given message.
    /// </summary>
    private RetornoPadrao CreateRetornoValidation(RetornoPadrao retorno, Configuracoes config,
        DadosEmissor emissor, DateTime dtInicioAutorizacao,
        string message)
    {
        _utilRetorno.Complementa_Informacoes_Retorno(retorno, config, emissor);
        _logger.LogAsInformation(
            InfrastructureUtil.TempoRetornoProcessamento(dtInicioAutorizacao) + " " + message,
            retorno);
        return retorno;
    }

    /// <summary>
    /// Reads the environment from the first emit row's stored emitter data; without any row the
    /// cache keeps its current value.
    /// </summary>
    private void DefineEnvironment()
    {
        var emit = _emitBLL.GetQuery().FirstOrDefault();
        if (emit == null) return;
        SetEnvironment(emit.dadosEmissor.DeserializeFromJson<DadosEmissor>().Ambiente_Homologacao
            .IsHmlEnvironment()
            ? SefazEnvironment.Hml
            : SefazEnvironment.Prod);
    }

    private static void SetEnvironment(SefazEnvironment environment)
    {
        NFCe.environment = environment;
    }

    /// <summary>
    /// Posts a cancellation or inutilização request to RecebeNotasProcessoIncompleto. Failing to
    /// resolve communication data and any exception both yield cStat M0073, which
    /// AutorizaContingencia and AutorizaProcessoIncompleto treat as "keep pending and retry".
    /// </summary>
    private RetornoPadrao Envia_Solicitacao_Servidor(DadosAgendamentoCancelamento dadosAgendamento)
    {
        RetornoPadrao xretorno = null;

        try
        {
            // Stamps the client version into the request before it is logged and sent.
            dadosAgendamento.VersaoClient = VersionInfo.LegacyVersionNumberDb;
            _logger.LogAsInformation("DadosAgendamento", dadosAgendamento);

            comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
            // Also overwrites the shared retorno field, which the callers replace with this
            // method's result.
            retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
            if (retorno != null)
            {
                xretorno = retorno;
                xretorno.cStat = "M0073";
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao),
                    xretorno);
            }
            else
            {
                xretorno = comunicacao
                    .ExecutaHttp(TipoHttp.POST, "api/MIDWebApi/RecebeNotasProcessoIncompleto",
                        dadosAgendamento.SerializeToJson())
                    .DeserializeFromJson<RetornoPadrao>();
            }
        }
        catch (Exception ex)
        {
            xretorno = msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_3,
                "Mensagem=" + ex.Message + " Erro=" + ex);
            xretorno.cStat = "M0073";
        }

        if (xretorno != null)
            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao,
                comunicacao?.Tempo_Autenticacao, comunicacao?.Tempo_Autorizacao), xretorno);

        return xretorno;
    }

    /// <summary>
    /// Sends a CF-e already processed by the SAT device to the remote API after validation; it
    /// refreshes the emitter-update flags and converts a failed call into ERRO_GENERICO_SEFAZ.
    /// </summary>
    private RetornoPadrao EnviaCFe(DadosXml dadosXml)
    {
        dtInicio_Autorizacao = DateTime.Now;
        _logger.LogAsInformation("DadosXml", dadosXml);
        dadosAutorizacao = new DataAutorizacaoBll();
        retorno = ValidateDataBeforeSending(dadosXml, ref dadosAutorizacao);
        if (retorno != null)
        {
            _logger.LogAsInformation(
                InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao) + erroValidacao, retorno);
            return retorno;
        }

        // Only the SAT fields filled in by AutorizaContingenciaSAT travel in the payload; the XML
        // is dropped.
        dadosXml.Xml = null;
        comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
        retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
        if (retorno != null)
        {
            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao), retorno);
            return retorno;
        }

        try
        {
            retorno = comunicacao.ExecutaHttp(TipoHttp.POST,
                    "api/NFCWebApi/EnviaCFeCompactado",
                    "=" + HttpUtility.UrlEncode(dadosXml.SerializeToJsonZip()), "application/x-www-form-urlencoded")
                .DeserializeFromJson<RetornoPadrao>();

            if (retorno.DataAlteracao != null)
                if (DataAlteracao != null)
                    AtualizaEmissores = long.Parse(DataAlteracao.Value.ToString("yyyyMMddHHmmss")) <
                                        long.Parse(retorno.DataAlteracao.Value.ToString("yyyyMMddHHmmss"));
            if (AtualizaEmissores)
                RecarregarCnpj = emissor.CnpjCpf;
        }
        catch (Exception e1)
        {
            retorno = msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_SEFAZ, e1.Message.ToString());
        }

        _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao,
            comunicacao.Tempo_Autenticacao, comunicacao.Tempo_Autorizacao), retorno);
        return retorno;
    }

    /// <summary>
    /// Creates the integrator once per instance and reuses it; the configuration it receives is the
    /// one loaded at creation.
    /// </summary>
    private NFCeIntegrador GetNFCeIntegrador(string ipAdress)
    {
        return _NFCeIntegrador ??= new NFCeIntegrador(_configuracoesBLL.GetConfiguracoes(), _requisicaoBLL,
            _retornoBLL,
            _db, ipAdress, _logger);
    }

    /// <summary>
    /// Creates an empty RetornoConsulta row for CNPJ, number and series when the answer carries
    /// ExisteAgendamentoCancelamento and is not a final cancellation or inutilização code; an
    /// existing row is left untouched, and any error is only logged.
    /// </summary>
    private void GravaRetornoConsulta(TipoProduto id_produto, long iNF, int iserie, string sCNPJ,
        RetornoPadrao oretorno)
    {
        if (oretorno == null) return;
        if (oretorno.ExisteAgendamentoCancelamento == null) return;

        try
        {
            if (!ConstsCommon.CodStatusFinalCancelamento.Contains(oretorno.cStat) &&
                !ConstsCommon.CodStatusFinalInutilizacao.Contains(oretorno.cStat))
            {
                var retorno_Consulta = new RetornoConsultaBll(_db);

                var registro =
                    retorno_Consulta.GetRetornoConsulta()
                        .Where(f => f.CNPJ == sCNPJ && f.numeroNota == iNF && f.serie == iserie)
                        .FirstOrDefault();

                if (registro == null)
                {
                    registro = new RetornoConsulta();

                    registro.CNPJ = sCNPJ;
                    registro.id_produto = id_produto.GetHashCode();
                    registro.data_alteracao = DateTime.Now;
                    registro.data_solicitacao = DateTime.Now;
                    registro.numeroNota = iNF;
                    registro.serie = iserie;

                    retorno_Consulta.Salvar(registro);
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogAsError(ex, "Erro inesperado");
        }
    }

    /// <summary>
    /// Prefixes the label with the caller's IP when one was given at construction.
    /// </summary>
    private string IP_Origem(string api)
    {
        var xIP_Origem = _ipAdress;

        if (!string.IsNullOrEmpty(xIP_Origem)) return "IP de Origem=" + xIP_Origem + " " + api;

        return api;
    }

    /// <summary>
    /// Finalizes the current request row: the finish time is set only if still empty, the key only
    /// if non-blank, and the error is cut to 200 characters. Example: a 250-character message keeps
    /// its first 200; "Falha" stays "Falha" because the padding is trimmed. notaProcessamento must
    /// be set.
    /// </summary>
    private void Libera_Nota_Solicitada(string chaveNFCe, string sMensagem_Erro)
    {
        if (notaProcessamento.data_finalizacao == null) notaProcessamento.data_finalizacao = DateTime.Now;

        if (!string.IsNullOrWhiteSpace(chaveNFCe)) notaProcessamento.chaveNFCe = chaveNFCe;

        if (!string.IsNullOrWhiteSpace(sMensagem_Erro))
            notaProcessamento.erro = sMensagem_Erro.PadRight(200, ' ').Substring(0, 200).Trim();

        _notasBLL.Atualizarnotassolicitadas(notaProcessamento);
    }

    /// <summary>
    /// Lists CF-e contingency rows of the same emitter and series created after the given id that
    /// are in any cancellation state; RetornaDadosNotaSAT searches them for a cancellation of the
    /// found sale.
    /// </summary>
    private List<AutorizacoesPendentes> ListaAutorizacaoSAT(string cnpj, string serie, int Id_autorizacao)
    {
        var BLL = new AutorizacoesPendentesBll(_db);
        long Id_emit = 0;
        // Any exception while reading emitente.Id_emit, such as emitente being null, leaves
        // Id_emit at 0, which triggers the lookup by CNPJ.
        try
        {
            Id_emit = emitente.Id_emit;
        }
        catch
        {
        }

        if (Id_emit == 0)
        {
            emitente = new EmitBll(_db).GetEmitByCNPJ(cnpj);
            Id_emit = emitente.Id_emit;
        }

        var idProdutoSAT = TipoProduto.CFe.GetHashCode();
        var oStatus = new List<int> { StatusContingencia.Contingencia_Cancelamento_Enviado.GetHashCode(),
                                            StatusContingencia.Contingencia_Cancelamento_Enviando.GetHashCode(),
                                            StatusContingencia.Contingencia_Cancelamento_Pendente.GetHashCode(),
                                            StatusContingencia.Contingencia_Cancelamento_Nao_Enviado.GetHashCode() };


        var xAutorizacao_Pendente =
            BLL.QueryContingenciaOff(idProdutoSAT)
            .Where(w => w.Id_emit == Id_emit &&
                        w.Id_autorizacao > Id_autorizacao &&
                        w.Id_produto == idProdutoSAT &&
                        w.serie == serie && oStatus.Contains(w.Lx_status))
                .ToList();
        return xAutorizacao_Pendente;
    }

    /// <summary>
    /// Updates the emitter-refresh flags from the response timestamp and, when the server reports
    /// DesvioConsumoIndevido, records the block time in the configuration.
    /// </summary>
    private void ProcessaRetorno(RetornoPadrao retorno)
    {
        if (retorno.DataAlteracao != null)
            if (DataAlteracao != null)
                AtualizaEmissores = long.Parse(DataAlteracao.Value.ToString("yyyyMMddHHmmss")) <
                                    long.Parse(retorno.DataAlteracao.Value.ToString("yyyyMMddHHmmss"));

        if (AtualizaEmissores)
            RecarregarCnpj = emissor.CnpjCpf;

        var config = _configuracoesBLL.GetConfiguracoes();
        if (retorno.DesvioConsumoIndevido)
        {
            config.BloqueioConsumoIndevido = DateTime.Now;
            _configuracoesBLL.UpdateConfiguracoes(config);
        }
    }

    /// <summary>
    /// Finds the CF-e contingency row for the note in any status; the number goes through int.Parse
    /// so "000123" matches a stored "123".
    /// </summary>
    private AutorizacoesPendentes RetornaAutorizacaoSAT(string cnpj, string serie, string nfnumero)
    {
        long Id_emit = 0;
        try
        {
            Id_emit = emitente.Id_emit;
        }
        catch
        {
        }

        if (Id_emit == 0)
        {
            emitente = _emitBLL.GetEmitByCNPJ(cnpj);
            Id_emit = emitente.Id_emit;
        }

        var idProdutoSAT = TipoProduto.CFe.GetHashCode();
        var iNumeroNota = int.Parse(nfnumero).ToString();

        var xAutorizacao_Pendente =
            _autorizacoesBLL.QueryContingenciaOff(idProdutoSAT)
                .Where(w => w.Id_emit == Id_emit &&
                            w.numeroNota == iNumeroNota &&
                            w.Id_produto == idProdutoSAT &&
                            w.serie == serie).FirstOrDefault();

        return xAutorizacao_Pendente;
    }

   /// <summary>
   /// Finds a scheduled NFC-e cancellation for the note that is still Pendente or Enviando; number
   /// and series are normalized the same way, so "0045" and "045" both become "45".
   /// </summary>
   private AutorizacoesPendentes RetornaContingencia_Cancelamento_Nao_Enviado(string cnpj, string serie,
    string nfnumero)
   {
       long Id_emit = 0;
       try
       {
           Id_emit = emitente.Id_emit;
       }
       catch
       {
       }

       if (Id_emit == 0)
       {
           emitente = _emitBLL.GetEmitByCNPJ(cnpj);
           Id_emit = emitente.Id_emit;
       }

       var iPendente = StatusContingencia.Contingencia_Cancelamento_Pendente.GetHashCode();
       var iEnviando = StatusContingencia.Contingencia_Cancelamento_Enviando.GetHashCode();
       var iNumeroNota = long.Parse(nfnumero).ToString();
       var iSerieNota = int.Parse(serie).ToString();

       var xAutorizacao_Pendente =
           _autorizacoesBLL.QueryContingenciaOff(idProdutoC).Where(w => w.Id_emit == Id_emit &&
                                                              w.numeroNota == iNumeroNota &&
                                                              w.serie == iSerieNota &&
                                                              (w.Lx_status == iPendente ||
                                                               w.Lx_status == iEnviando))
               .FirstOrDefault();
       return xAutorizacao_Pendente;
   }

    /// <summary>
    /// Same lookup for a scheduled inutilização still Pendente or Enviando, matched on the given
    /// number.
    /// </summary>
    private AutorizacoesPendentes RetornaContingencia_Inutilizacao_Nao_Enviada(string cnpj, string serie,
        string nfnumero)
    {
        long Id_emit = 0;
        try
        {
            Id_emit = emitente.Id_emit;
        }
        catch
        {
        }

        if (Id_emit == 0)
        {
            emitente = _emitBLL.GetEmitByCNPJ(cnpj);
            Id_emit = emitente.Id_emit;
        }

        var iPendente = StatusContingencia.Contingencia_Inutilizacao_Pendente.GetHashCode();
        var iEnviando = StatusContingencia.Contingencia_Inutilizacao_Enviando.GetHashCode();
        var iNumeroNota = long.Parse(nfnumero).ToString();
        var iSerieNota = int.Parse(serie).ToString();

        var xAutorizacao_Pendente =
            _autorizacoesBLL.QueryContingenciaOff(idProdutoC).Where(w => w.Id_emit == Id_emit &&
                                                               w.numeroNota == iNumeroNota &&
                                                               w.serie == iSerieNota &&
                                                               (w.Lx_status == iPendente ||
                                                                w.Lx_status == iEnviando))
                .FirstOrDefault();
        return xAutorizacao_Pendente;
    }

    /// <summary>
    /// Splits an access key into CNPJ, series and number and looks for a queued contingency note
    /// with them.
    /// </summary>
    private AutorizacoesPendentes RetornaContingencia_Nota(string chave)
    {
        var cnpj = UtilCommon.GetCNPJByChave(chave);
        var serie = int.Parse(UtilCommon.GetSerieByChave(chave)).ToString();
        var nfnumero = long.Parse(UtilCommon.GetnfNumeroByChave(chave)).ToString();

        return RetornaContingencia_Nota_Nao_Enviada(cnpj, serie, nfnumero);
    }

    /// <summary>
    /// Finds the note itself queued in contingency while still Pendente or Enviando; Enviado rows
    /// are not returned.
    /// </summary>
    private AutorizacoesPendentes RetornaContingencia_Nota_Nao_Enviada(string cnpj, string serie, string nfnumero)
    {
        long Id_emit = 0;
        try
        {
            Id_emit = emitente.Id_emit;
        }
        catch
        {
        }

        if (Id_emit == 0)
        {
            emitente = _emitBLL.GetEmitByCNPJ(cnpj);
            Id_emit = emitente.Id_emit;
        }

        var iPendente = StatusContingencia.Contingencia_Nota_Pendente.GetHashCode();
        var iEnviando = StatusContingencia.Contingencia_Nota_Enviando.GetHashCode();

        var iNumeroNota = long.Parse(nfnumero).ToString();
        var iSerieNota = int.Parse(serie).ToString();

        var xAutorizacao_Pendente =
            _autorizacoesBLL.QueryContingenciaOff(idProdutoC).Where(w => w.Id_emit == Id_emit &&
                                                               w.numeroNota == iNumeroNota &&
                                                               w.serie == iSerieNota &&
                                                               (w.Lx_status == iPendente ||
                                                                w.Lx_status == iEnviando))
                .FirstOrDefault();
        return xAutorizacao_Pendente;
    }

    /// <summary>
    /// Returns the stored contingency answer as M0034, attaching the stored XML compressed when a
    /// Danfe or the XML is asked for, then generates the Danfe and saves files; null when nothing
    /// is queued.
    /// </summary>
    private RetornoPadrao RetornaDadosContingenciaSeEstiverPendente(string cnpj, string nfnumero, string serie,
        bool? geraDanfe,
        bool? devolveXml, int tpDanfe, bool? GeraDanfe56mm, string impDestConsumidor, int ExtensaoDanfe)
    {
        var xAutorizacao_Pendente = RetornaContingencia_Nota_Nao_Enviada(cnpj, serie, nfnumero);
        if (xAutorizacao_Pendente != null)
        {
            retorno = xAutorizacao_Pendente.retorno.DeserializeFromJson<RetornoPadrao>();

            retorno.cStat = "M0034";
            retorno.xMotivo = msgErros.RetornaDescErro(CodigosErro.ERRO_CONTINGENCIA_34);

            if (geraDanfe == true || devolveXml == true) retorno.XmlCompactado = xAutorizacao_Pendente.xml.EncodeToZIP();
            config = _configuracoesBLL.GetConfiguracoes();
            _utilRetorno.Gera_Danfe(retorno, geraDanfe, GeraDanfe56mm, tpDanfe, impDestConsumidor, ExtensaoDanfe);
            _utilRetorno.Salva_Danfe_XML(retorno, devolveXml, config.Permite_Salvar_XML_Danfe == 1 ? config.PathDanfe : "", config.Permite_Salvar_XML_Danfe == 1 ? config.PathXML : "", ExtensaoDanfe);

            return retorno;
        }

        return null;
    }

    /// <summary>
    /// Key-based overload: splits the access key and delegates to the overload above.
    /// </summary>
    private RetornoPadrao RetornaDadosContingenciaSeEstiverPendente(string chave, bool? geraDanfe, bool? devolveXml,
        int tpDanfe, bool? GeraDanfe56mm, string impDestConsumidor, int ExtensaoDanfe)
    {
        var cnpj = UtilCommon.GetCNPJByChave(chave);
        var serie = int.Parse(UtilCommon.GetSerieByChave(chave)).ToString();
        var nfnumero = long.Parse(UtilCommon.GetnfNumeroByChave(chave)).ToString();

        return RetornaDadosContingenciaSeEstiverPendente(cnpj, nfnumero, serie, geraDanfe, devolveXml, tpDanfe, GeraDanfe56mm, impDestConsumidor, ExtensaoDanfe);
    }

    /// <summary>
    /// Rebuilds a CF-e answer from the stored SAT device response, which is split on '|'. Rows in a
    /// cancellation state are parsed as CancelarUltimaVenda; others as EnviarDadosVenda, and a
    /// 06000 sale is checked against later cancellation rows whose chCanc, without "CFe", equals
    /// the sale key.
    /// </summary>
    private RetornoPadrao RetornaDadosNotaSAT(string cnpj, string nfnumero, string serie, bool? geraDanfe,
        bool? devolveXml)
    {
        var xAutorizacao_Pendente = RetornaAutorizacaoSAT(cnpj, serie, nfnumero);
        if (xAutorizacao_Pendente != null)
        {
            var dados = xAutorizacao_Pendente.retorno_SAT.DecodeToZIP().Split('|');
            var Sat = new Sat(_logger, "Consulta_Protocolo", "", _db);
            var consultar = true;
            if (xAutorizacao_Pendente.Lx_status == StatusContingencia.Contingencia_Cancelamento_Nao_Enviado.GetHashCode()
                || xAutorizacao_Pendente.Lx_status == StatusContingencia.Contingencia_Cancelamento_Enviando.GetHashCode()
                || xAutorizacao_Pendente.Lx_status == StatusContingencia.Contingencia_Cancelamento_Pendente.GetHashCode()
                || xAutorizacao_Pendente.Lx_status == StatusContingencia.Contingencia_Cancelamento_Enviado.GetHashCode())
            {
                consultar = false;
            }

            RetornoSat retornoAutorizacao;

            if (consultar)
            {
                // Parses the stored device response as a sale and derives number and series from
                // it before building the authorization answer.
                retornoAutorizacao = Sat.Parse("EnviarDadosVenda", dados);
                var Numero_e_Serie =
                    UtilCommon.GetNumberAndSerial(retornoAutorizacao);

                var siNumeroNota = Numero_e_Serie.numero;
                var siSerieNota = Numero_e_Serie.serie;

                retorno = Sat.Retorno_Autorizacao("1", 
                    retornoAutorizacao, siNumeroNota, siSerieNota);

                if (retorno.cStat == "06000")
                {
                    var listaAutorizacao = ListaAutorizacaoSAT(cnpj, serie, xAutorizacao_Pendente.Id_autorizacao);
                    foreach (var xautorizacao in listaAutorizacao)
                    {
                        var chaveCancelar = xautorizacao.xml.GetConteudoAtributoRecursivo("chCanc");
                        if (!string.IsNullOrEmpty(chaveCancelar) && chaveCancelar.Replace("CFe", "") == retorno.chNFe)
                        {
                            dados = xautorizacao.retorno_SAT.DecodeToZIP().Split('|');
                            retornoAutorizacao = Sat.Parse("CancelarUltimaVenda", dados);
                            var ide = retornoAutorizacao.arquivoCFeBase64.GetConteudoTag("ide");
                            var retornoCanc = Sat.Retorno_Cancelamento("1",
                                retornoAutorizacao, ide);

                            // The sale keeps its own data but takes the cancellation's status and
                            // reason, and the search stops at the first match.
                            retorno.cStat = retornoCanc.cStat;
                            retorno.xMotivo = retornoCanc.xMotivo;

                            break;
                        }
                    }
                }
            }
            else
            {
                retornoAutorizacao = Sat.Parse("CancelarUltimaVenda", dados);
                var ide = retornoAutorizacao.arquivoCFeBase64.GetConteudoTag("ide");
                retorno = Sat.Retorno_Cancelamento("1",
                    retornoAutorizacao, ide);

                //Busca Cupom Fiscal a ser cancelado
                if (geraDanfe == true)
                {
                    // When a Danfe is asked for, the cancelled coupon is located from the chCanc
                    // attribute of the returned XML so its Danfe URL can be attached.
                    var cnumeroCFe = UtilCommon.GetnfNumeroSATByChave(retorno.XmlCompactado.DecodeToZIP()
                        .GetConteudoAtributoRecursivo("chCanc").Replace("CFe", ""));

                    var xAutorizacao_Pendente_Cancelar =
                        RetornaAutorizacaoSAT(cnpj, serie, cnumeroCFe);
                    if (xAutorizacao_Pendente_Cancelar != null)
                    {
                        dados = xAutorizacao_Pendente_Cancelar.retorno_SAT.DecodeToZIP().Split('|');
                        retornoAutorizacao = Sat.Parse("EnviarDadosVenda", dados);
                        var Numero_e_Serie =
                           UtilCommon.GetNumberAndSerial(retornoAutorizacao);

                        var siNumeroNota = Numero_e_Serie.numero;
                        var siSerieNota = Numero_e_Serie.serie;

                        var retornoAutorizacao_Pendente = Sat.Retorno_Autorizacao("1", retornoAutorizacao,
                            siNumeroNota,
                            siSerieNota);

                        retorno.xURLDanfeAutorizacao = retornoAutorizacao_Pendente.xUrlDanfe;
                    }
                }
            }

            // The XML is kept only when a Danfe or the XML itself was asked for.
            if (geraDanfe != true && devolveXml != true) retorno.XmlCompactado = null;

            return retorno;
        }

        return null;
    }

    /// <summary>
    /// Any incomplete-process row for the note, whatever its status.
    /// </summary>
    private RetornoPadrao RetornaNotaProcessoIncompleto(string cnpj, string nfnumero, string serie)
    {
        return RetornoPadraoNotaProcessoIncompleto(cnpj, nfnumero, serie, false);
    }

    /// <summary>
    /// Only incomplete-process rows still pending.
    /// </summary>
    private RetornoPadrao RetornaNotaProcessoIncompletoPendente(string cnpj, string nfnumero, string serie)
    {
        return RetornoPadraoNotaProcessoIncompleto(cnpj, nfnumero, serie, true);
    }

    /// <summary>
    /// Like the pending-note lookup but also accepts rows already Enviado.
    /// </summary>
    private AutorizacoesPendentes RetornaUlitmaContingencia_Gerada(string cnpj, string serie, string nfnumero)
    {
        long Id_emit = 0;
        try
        {
            Id_emit = emitente.Id_emit;
        }
        catch
        {
        }

        if (Id_emit == 0)
        {
            emitente = _emitBLL.GetEmitByCNPJ(cnpj);
            Id_emit = emitente.Id_emit;
        }

        var iPendente = StatusContingencia.Contingencia_Nota_Pendente.GetHashCode();
        var iEnviando = StatusContingencia.Contingencia_Nota_Enviando.GetHashCode();
        var iEnviado = StatusContingencia.Contingencia_Nota_Enviado.GetHashCode();

        var iNumeroNota = long.Parse(nfnumero).ToString();
        var iSerieNota = int.Parse(serie).ToString();

        var xAutorizacao_Pendente =
            _autorizacoesBLL.QueryContingenciaOff(idProdutoC).Where(w => w.Id_emit == Id_emit &&
                                                               w.numeroNota == iNumeroNota &&
                                                               w.serie == iSerieNota &&
                                                               (w.Lx_status == iPendente ||
                                                                w.Lx_status == iEnviando ||
                                                                w.Lx_status == iEnviado))
                .FirstOrDefault();
        return xAutorizacao_Pendente;
    }

    /// <summary>
    /// Answers NOTA_PROCESSO_INCOMPLETO when the filter finds at least one NFC-e row, and null
    /// otherwise.
    /// </summary>
    private RetornoPadrao RetornoPadraoNotaProcessoIncompleto(string cnpj, string nfnumero, string serie,
        bool somentePendentes)
    {
        FiltrosNota filtros = new()
        {
            Cnpj = cnpj,
            Serie = serie,
            Nota = nfnumero
        };

        var notas = _processoIncompletoBLL.GetNotaProcessoIncompletoFiltros(filtros, TipoProduto.NFCe.GetHashCode(),
            somentePendentes);
        if (notas != null && notas.Any())
            return msgErros.RetornaErro(CodigosErro.NOTA_PROCESSO_INCOMPLETO);

        return null;
    }

    /// <summary>
    /// Builds all BLL objects over the same _db, stores the IP, replaces the logger and creates the
    /// integrator; _NFCeIntegrador is still null here, so a new integrator is always built.
    /// </summary>
    private void SetNFCe(string ipAdress, ILoggerAdapter loggerDelegate)
    {
        _configuracoesBLL = new ConfiguracoesBll(_db);
        _requisicaoBLL = new RequisicaoIntegradorBll(_db);
        _retornoBLL = new RetornoAutorizacoesBll(_db);
        _notasBLL = new NotassolicitadasBll(_db);
        _autorizacoesBLL = new AutorizacoesPendentesBll(_db);
        _processoIncompletoBLL = new NotaProcessoIncompletoBll(_db);

        _ipAdress = ipAdress;
        _logger = loggerDelegate;
        _NFCeIntegrador = GetNFCeIntegrador(_ipAdress);
    }


    /// <summary>
    /// Builds a not-found answer that stands in for an M0020 response. The key comes from the
    /// current request row when it has one, or is generated from the given fields with the
    /// emitter's UF ("AN" without an emitter); xMotivo is cut to 200 characters; with a request
    /// row, the row is finalized and its finish time becomes dhRetorno.
    /// </summary>
    private RetornoPadrao Simula_M0020(string dhEmi, long iNF, int iSerie, int itpEmis, int itpAmb,
        string sMensagem_Erro, string CNPJ = "")
    {
        XmlSefaz xmlSefaz = new();

        var xretorno = GenerateRetornoPadraoHelper.DefaultResponse(CodigosErro.NAO_ENCONTRADO_REGISTRO);

        if (string.IsNullOrWhiteSpace(CNPJ)) CNPJ = emissor?.CnpjCpf;

        var uf = "AN";
        if (emissor != null)
            uf = emissor.UF;

        if (!string.IsNullOrEmpty(notaProcessamento?.chaveNFCe))
            xretorno.chNFe = notaProcessamento.chaveNFCe;
        else
            xretorno.chNFe =
                xmlSefaz.GetChaveNFe(dhEmi, iSerie.ToString(), iNF.ToString(), itpEmis.ToString(),
                    uf, CNPJ);

        _logger.LogAsInformation(xretorno.xMotivo + " " + sMensagem_Erro, "Simula_M0020");

        if (xretorno.xMotivo.Length > 200) xretorno.xMotivo = xretorno.xMotivo.Substring(0, 200);

        if (notaProcessamento != null)
            Libera_Nota_Solicitada(xretorno.chNFe, xretorno.xMotivo);

        // data_finalizacao has a value here because Libera_Nota_Solicitada sets it when empty just
        // before.
        if (notaProcessamento != null)
            xretorno.dhRetorno = notaProcessamento.data_finalizacao.Value.ToString("yyyy-MM-ddTHH:mm:sszzz");
        else
            xretorno.dhRetorno = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");

        return xretorno;
    }

    /// <summary>
    /// Rejects any XML without a non-blank Signature element.
    /// </summary>
    private void ValidateAssinatura(string xml)
    {
        if (string.IsNullOrWhiteSpace(xml.GetConteudoTag("Signature")))
            throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_73,
                "Falta tag Signature no xml"));
    }

    /// <summary>
    /// Picks the validator by the first tag found, checked in this order: NFe for authorization,
    /// ProcInutNFe for inutilização, evento for cancellation; anything else is rejected.
    /// </summary>
    private DataGuardaXml ValidateGuardaXml(GuardaXml guardaXml)
    {
        if (guardaXml == null)
            throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ERRO_GENERICO));

        if (string.IsNullOrWhiteSpace(guardaXml.Xml))
            throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_73,
                "Não foi informado o xml"));

        if (!string.IsNullOrWhiteSpace(guardaXml.Xml.GetConteudoTag("NFe")))
            return ValidateGuardaXmlAutorizacao(guardaXml);

        if (!string.IsNullOrWhiteSpace(guardaXml.Xml.GetConteudoTag("ProcInutNFe")))
            return ValidateGuardaXmlInutilizacao(guardaXml);

        if (!string.IsNullOrWhiteSpace(guardaXml.Xml.GetConteudoTag("evento")))
            return ValidateGuardaXmlCancelamento(guardaXml);

        throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_73,
            "Xml não é válido"));
    }

    /// <summary>
    /// Requires nfeProc, model 65, protNFe with a final authorization cStat and a signature, then
    /// builds the distribution XML with the XML's versao attribute.
    /// </summary>
    private DataGuardaXml ValidateGuardaXmlAutorizacao(GuardaXml guardaXml)
    {
        if (string.IsNullOrWhiteSpace(guardaXml.Xml.GetConteudoTag("nfeProc")))
            throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_73,
                "Falta tag nfeProc no xml"));
        if (guardaXml.Xml.GetConteudoTag("mod") != "65")
            throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_73,
                XmlPayloadInvalido));

        var conteudoProt = guardaXml.Xml.GetConteudoTag("protNFe");
        if (string.IsNullOrWhiteSpace(conteudoProt))
            throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_73,
                "Falta tag protNFe no xml"));
        var csStat = conteudoProt.GetConteudoTag("cStat");
        if (!ConstsCommon.CodStatusFinalAutorizacao.Contains(csStat))
            throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_73,
                "Tag cStat no xml inválida ou inexistente"));

        ValidateAssinatura(guardaXml.Xml);

        var versao = guardaXml.Xml.GetConteudoAtributoRecursivo("versao");
        var conteudoXml = XmlSefaz.TransformarXmlDistribuicaoAutorizacaoECancelamento(guardaXml.Xml, conteudoProt,
            versao);

        return new DataGuardaXml
        {
            Cnpj = guardaXml.Xml.GetConteudoTag("CNPJ"), XmlDistribuicao = conteudoXml
        };
    }

    /// <summary>
    /// Checks the signature on the event, requires a retEvento with a final cancellation cStat in
    /// XmlRetornoCancelamento, matches its chNFe with the event's key and model 65, and takes the
    /// CNPJ from the key.
    /// </summary>
    private DataGuardaXml ValidateGuardaXmlCancelamento(GuardaXml guardaXml)
    {
        ValidateAssinatura(guardaXml.Xml);
        var conteudoXml = guardaXml.XmlRetornoCancelamento.GetConteudoTag("retEvento");

        if (string.IsNullOrWhiteSpace(conteudoXml))
            throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_73,
                "Falta tag retEvento no xml"));

        var csStat = conteudoXml.GetConteudoTag("cStat");
        if (!ConstsCommon.CodStatusFinalCancelamento.Contains(csStat))
            throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_73,
                "Tag cStat no xml inválida ou inexistente"));

        var csChave = conteudoXml.GetConteudoTag("chNFe");
        VerifyKeyAndModel(guardaXml.Xml, csChave);

        var xmlProcEvento = XmlSefaz.TransformarXmlDistribuicaoEvento(guardaXml.Xml, guardaXml.XmlRetornoCancelamento);

        return new DataGuardaXml
        {
            Cnpj = UtilCommon.GetCNPJByChave(csChave), XmlDistribuicao = xmlProcEvento
        };
    }

    /// <summary>
    /// Requires retInutNFe with a final inutilização cStat, model 65, a signature and inutNFe, and
    /// refuses a XmlRetornoCancelamento.
    /// </summary>
    private DataGuardaXml ValidateGuardaXmlInutilizacao(GuardaXml guardaXml)
    {
        var conteudoXml = guardaXml.Xml.GetConteudoTag("retInutNFe");

        if (string.IsNullOrWhiteSpace(conteudoXml))
            throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_73,
                "Falta tag retInutNFe no xml"));

        if (guardaXml.Xml.GetConteudoTag("mod") != "65")
            throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_73,
                XmlPayloadInvalido));

        var csStat = conteudoXml.GetConteudoTag("cStat");
        if (!ConstsCommon.CodStatusFinalInutilizacao.Contains(csStat))
            throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_73,
                "Tag cStat no xml inválida ou inexistente"));

        ValidateAssinatura(guardaXml.Xml);

        if (string.IsNullOrWhiteSpace(guardaXml.Xml.GetConteudoTag("inutNFe")))
            throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_73,
                "Falta tag inutNFe no xml"));

        if (!string.IsNullOrWhiteSpace(guardaXml.XmlRetornoCancelamento))
            throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_73,
                "XmlRetornoCancelamento não pode ser informado"));

        // Despite the variable name this is the CNPJ tag value, not an access key; the XML is
        // stored as received.
        var csChave = guardaXml.Xml.GetConteudoTag("CNPJ");
        return new DataGuardaXml
        {
            Cnpj = csChave, XmlDistribuicao = guardaXml.Xml
        };
    }

    /// <summary>
    ///     Verifica se nota já esta autorizada ou se o status é 15(Autorizado o uso da Nota, porém duplicada).
    /// </summary>
    /// <param name="inNF"></param>
    /// <param name="iserie"></param>
    /// <param name="sCNPJ"></param>
    /// <param name="xml_gerado"></param>
    private RetornoPadrao Verifica_Nota_Ja_Autorizada(TipoProcessamento iTipo_Processamento, long inNF, int iserie,
        string sCNPJ, string xml_gerado = "")
    {
        // Returns a stored answer for the note or null, which callers read as "ask the server".
        // The result depends on the stored situacao and the kind of request, and every path that
        // finds a row and returns through ComplementoRetorno also touches its data_alteracao, even
        // when the answer is null.
        RetornoAutorizacoes NotaAutorizada = null;
        RetornoPadrao oretorno = null;
        // Verifica se registro foi gravado por outra instancia
        lock (oLock)
        {
            // A missing row or one without ProximaConsulta always means no stored answer.
            NotaAutorizada =
                _retornoBLL.GetRetornoAutorizacoes().Where(f =>
                    f.numeroNota == inNF && f.serie == iserie && f.id_produto == idProdutoC && f.cnpj == sCNPJ).FirstOrDefault();
            if (NotaAutorizada == null) return null;
            if (NotaAutorizada.ProximaConsulta == null) return null;

            // An authorized note answers from its stored query JSON for every kind of request.
            if (NotaAutorizada.situacao == SituacaoNota.Autorizada.GetHashCode())
            {
                if (!string.IsNullOrEmpty(NotaAutorizada.jsonretornoConsulta))
                    oretorno = NotaAutorizada.jsonretornoConsulta.DecodeToZIP()
                        .DeserializeFromJson<RetornoPadrao>();
                // Se status de Autorizado entao retorna a consulta
                return ComplementoRetorno(oretorno, NotaAutorizada);
            }

            // For authorization, a note still Autorizando reuses its stored authorization answer
            // only when the XML from "<emit>" to the end of infNFe equals the stored copy; a
            // cancelled or inutilized note returns its last non-empty stored JSON with M0026 or
            // M0025; any other situation gives null.
            if (iTipo_Processamento == TipoProcessamento.Autorizacao)
            {
                if (NotaAutorizada.situacao == SituacaoNota.Autorizando.GetHashCode() &&
                    !string.IsNullOrEmpty(NotaAutorizada.jsonretornoAutorizacao) &&
                    !string.IsNullOrEmpty(NotaAutorizada.xml_enviado))
                {
                    var sTAG_Emit_Recebido =
                        UtilTransformadores.RetornarConteudoEntre(xml_gerado, "<emit>", FinallyInfNFe);
                    var sTAG_Emit_Gravado =
                        UtilTransformadores.RetornarConteudoEntre(NotaAutorizada.xml_enviado.DecodeToZIP(), "<emit>",
                            FinallyInfNFe);

                    if (sTAG_Emit_Recebido == sTAG_Emit_Gravado)
                        oretorno = NotaAutorizada.jsonretornoAutorizacao.DecodeToZIP()
                            .DeserializeFromJson<RetornoPadrao>();
                }

                // Each later non-empty JSON overwrites the earlier one, so the query JSON wins
                // when present.
                if (NotaAutorizada.situacao == SituacaoNota.Cancelada.GetHashCode())
                {
                    oretorno = null;
                    if (!string.IsNullOrEmpty(NotaAutorizada.jsonretornoAutorizacao))
                        oretorno = NotaAutorizada.jsonretornoAutorizacao.DecodeToZIP()
                            .DeserializeFromJson<RetornoPadrao>();

                    if (!string.IsNullOrEmpty(NotaAutorizada.jsonretornoCancelamento))
                        oretorno = NotaAutorizada.jsonretornoCancelamento.DecodeToZIP()
                            .DeserializeFromJson<RetornoPadrao>();

                    if (!string.IsNullOrEmpty(NotaAutorizada.jsonretornoConsulta))
                        oretorno = NotaAutorizada.jsonretornoConsulta.DecodeToZIP()
                            .DeserializeFromJson<RetornoPadrao>();

                    if (oretorno != null)
                    {
                        oretorno.cStat = "M0026";
                        oretorno.xMotivo = "Nota Cancelada.";
                    }
                }

                if (NotaAutorizada.situacao == SituacaoNota.Inutilizada.GetHashCode())
                {
                    oretorno = null;
                    if (!string.IsNullOrEmpty(NotaAutorizada.jsonretornoAutorizacao))
                        oretorno = NotaAutorizada.jsonretornoAutorizacao.DecodeToZIP()
                            .DeserializeFromJson<RetornoPadrao>();
                    if (!string.IsNullOrEmpty(NotaAutorizada.jsonretornoCancelamento))
                        oretorno = NotaAutorizada.jsonretornoCancelamento.DecodeToZIP()
                            .DeserializeFromJson<RetornoPadrao>();
                    if (!string.IsNullOrEmpty(NotaAutorizada.jsonretornoInutilizacao))
                        oretorno = NotaAutorizada.jsonretornoInutilizacao.DecodeToZIP()
                            .DeserializeFromJson<RetornoPadrao>();
                    if (!string.IsNullOrEmpty(NotaAutorizada.jsonretornoConsulta))
                        oretorno = NotaAutorizada.jsonretornoConsulta.DecodeToZIP()
                            .DeserializeFromJson<RetornoPadrao>();
                    if (oretorno != null)
                    {
                        oretorno.cStat = "M0025";
                        oretorno.xMotivo = "Nota Inutilizada.";
                    }
                }

                return ComplementoRetorno(oretorno, NotaAutorizada);
            }

            // For cancellation, the stored query JSON is preferred for cancelled or inutilized
            // notes, falling back to the cancellation or inutilização JSON.
            if (iTipo_Processamento == TipoProcessamento.Cancelamento)
            {
                if ((NotaAutorizada.situacao == SituacaoNota.Cancelada.GetHashCode() ||
                     NotaAutorizada.situacao == SituacaoNota.Inutilizada.GetHashCode()) &&
                    !string.IsNullOrEmpty(NotaAutorizada.jsonretornoConsulta))
                {
                    oretorno = NotaAutorizada.jsonretornoConsulta.DecodeToZIP()
                        .DeserializeFromJson<RetornoPadrao>();
                }
                else
                {
                    if (NotaAutorizada.situacao == SituacaoNota.Cancelada.GetHashCode() &&
                        !string.IsNullOrEmpty(NotaAutorizada.jsonretornoCancelamento))
                        oretorno = NotaAutorizada.jsonretornoCancelamento.DecodeToZIP()
                            .DeserializeFromJson<RetornoPadrao>();
                    else if (NotaAutorizada.situacao == SituacaoNota.Inutilizada.GetHashCode() &&
                             !string.IsNullOrEmpty(NotaAutorizada.jsonretornoInutilizacao))
                        oretorno = NotaAutorizada.jsonretornoInutilizacao.DecodeToZIP()
                            .DeserializeFromJson<RetornoPadrao>();
                }

                return ComplementoRetorno(oretorno, NotaAutorizada);
            }

            if (iTipo_Processamento == TipoProcessamento.Todos)
            {
                if ((NotaAutorizada.situacao == SituacaoNota.Autorizando.GetHashCode() ||
                     NotaAutorizada.situacao == SituacaoNota.Cancelada.GetHashCode() ||
                     NotaAutorizada.situacao == SituacaoNota.Inutilizada.GetHashCode()) &&
                    !string.IsNullOrEmpty(NotaAutorizada.jsonretornoConsulta))
                {
                    oretorno = NotaAutorizada.jsonretornoConsulta.DecodeToZIP()
                        .DeserializeFromJson<RetornoPadrao>();
                }
                else
                {
                    if (NotaAutorizada.situacao == SituacaoNota.Inutilizada.GetHashCode() &&
                        !string.IsNullOrEmpty(NotaAutorizada.jsonretornoInutilizacao))
                        oretorno = NotaAutorizada.jsonretornoInutilizacao.DecodeToZIP()
                            .DeserializeFromJson<RetornoPadrao>();
                    else if (NotaAutorizada.situacao == SituacaoNota.Autorizando.GetHashCode() &&
                             !string.IsNullOrEmpty(NotaAutorizada.jsonretornoAutorizacao))
                        oretorno = NotaAutorizada.jsonretornoAutorizacao.DecodeToZIP()
                            .DeserializeFromJson<RetornoPadrao>();
                    else if (NotaAutorizada.situacao == SituacaoNota.Cancelada.GetHashCode() &&
                             !string.IsNullOrEmpty(NotaAutorizada.jsonretornoCancelamento))
                        oretorno = NotaAutorizada.jsonretornoCancelamento.DecodeToZIP()
                            .DeserializeFromJson<RetornoPadrao>();
                }

                return ComplementoRetorno(oretorno, NotaAutorizada);
            }

            // Verica outros tipos de processamento 
            if (string.IsNullOrEmpty(NotaAutorizada.jsonretornoConsulta))
                return null;

            // Remaining kinds, such as Consulta, need the query JSON: cancelled or inutilized
            // notes answer from it, as does any note whose next-query time is still in the future.
            oretorno = NotaAutorizada.jsonretornoConsulta.DecodeToZIP()
                .DeserializeFromJson<RetornoPadrao>();

            if (NotaAutorizada.situacao == SituacaoNota.Cancelada.GetHashCode() ||
                NotaAutorizada.situacao == SituacaoNota.Inutilizada.GetHashCode())
                return ComplementoRetorno(oretorno, NotaAutorizada);

            if (NotaAutorizada.ProximaConsulta != null)
                if (NotaAutorizada.ProximaConsulta > DateTime.Now)
                    return ComplementoRetorno(oretorno, NotaAutorizada);

            if (NotaAutorizada.situacao == SituacaoNota.Autorizando.GetHashCode())
            {
                // 2160 minutes is 36 hours; a note still Autorizando that was requested more than
                // 36 hours ago and already touched today also answers from the stored JSON.
                var DataRestrita = DateTime.Now.AddMinutes(-2160);

                if (NotaAutorizada.data_solicitacao < DataRestrita)
                    if (NotaAutorizada.data_alteracao.ToString("yyyyMMdd") ==
                        DateTime.Today.ToString("yyyyMMdd"))
                        return ComplementoRetorno(oretorno, NotaAutorizada);
            }
        }

        return null;
    }

    /// <summary>
    /// The event's chNFe must equal the key from the response, and the key's model must be 65.
    /// </summary>
    private void VerifyKeyAndModel(string xmlCancelamento, string keyNfeCancelamento)
    {
        var cancelamentoKey = xmlCancelamento.GetConteudoTag("chNFe");
        if (cancelamentoKey != keyNfeCancelamento)
            throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_73,
                "Chave de Cancelamento e resposta devem ser iguais"));

        var modelo = UtilCommon.GetModeloByChave(keyNfeCancelamento);
        if (modelo != "65")
            throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_73,
                XmlPayloadInvalido));
    }

    /// <summary>
    /// Virtual so a subclass can change the timeout; the base returns the argument, 30 by default.
    /// </summary>
    protected virtual int GetTimeOutDefault(int timeOutdefault = 30)
    {
        return timeOutdefault;
    }

    /// <summary>
    /// Replays one queued NFC-e row by id, only while it is Pendente (note, cancellation or
    /// inutilização). Each branch marks the row Enviando before sending and then stores Enviado or
    /// Pendente with the answer; the note branch ends in a note status, so the cancellation and
    /// inutilização branches never run after it in the same call.
    /// </summary>
    public RetornoPadrao AutorizaContingencia(long idContingencia)
    {
        dtInicio_Autorizacao = DateTime.Now;

        var iPendente = StatusContingencia.Contingencia_Nota_Pendente.GetHashCode();
        var iPendente_Cancelamento = StatusContingencia.Contingencia_Cancelamento_Pendente.GetHashCode();
        var iPendente_Inutilizacao = StatusContingencia.Contingencia_Inutilizacao_Pendente.GetHashCode();

        var contingencia =
            _autorizacoesBLL.QueryContingenciaOff(idProdutoC).Where(w => w.Id_autorizacao == idContingencia &&
                (
                    w.Lx_status == iPendente ||
                    w.Lx_status == iPendente_Cancelamento ||
                    w.Lx_status == iPendente_Inutilizacao
                )).FirstOrDefault();

        if (contingencia == null)
        {
            retorno = msgErros.RetornaErro(CodigosErro.ERRO_CONTINGENCIA_6,
                " ID do Serviço=" + idContingencia);

            return retorno;
        }

        // This local emitente is separate from the field, so the field is not changed here.
        var emitente = _emitBLL.GetQuery().FirstOrDefault(w => w.Id_emit == contingencia.Id_emit);
        if (emitente == null)
        {
            // Without an emitter row, the CNPJ is read from the stored payload for the row's
            // status and kept only if an emit row with that CNPJ exists.
            var cnpj = "";

            if (contingencia.Lx_status == StatusContingencia.Contingencia_Nota_Pendente.GetHashCode())
                cnpj = contingencia.xml.GetConteudoTag("CNPJ");
            if (contingencia.Lx_status == StatusContingencia.Contingencia_Cancelamento_Pendente.GetHashCode())
                if (contingencia.Evento_XML == "S")
                {
                    var dadosXml = contingencia.json_canc_inut.DeserializeFromJson<DadosXml>();
                    cnpj = dadosXml.Xml.GetConteudoTag("CNPJ");
                }
                else
                {
                    var dadosCancelamento = contingencia.json_canc_inut.DeserializeFromJson<DadosCancelamento>();
                    cnpj = UtilCommon.GetCNPJByChave(dadosCancelamento.ChNFe);
                }
            if (contingencia.Lx_status == StatusContingencia.Contingencia_Inutilizacao_Pendente.GetHashCode())
                if (contingencia.Evento_XML == "S")
                {
                    var dadosXml = contingencia.json_canc_inut.DeserializeFromJson<DadosXml>();
                    cnpj = dadosXml.Xml.GetConteudoTag("CNPJ");
                }
                else
                {
                    var dadosInutilizacao = contingencia.json_canc_inut.DeserializeFromJson<DadosInutilizacao>();
                    cnpj = dadosInutilizacao.Cnpj;
                }

            contingencia.Cnpj = _emitBLL.GetQuery().FirstOrDefault(w => w.CNPJ == cnpj)?.CNPJ;
        }
        else
        {
            contingencia.Cnpj = emitente.CNPJ;
        }

        dadosAutorizacao = new DataAutorizacaoBll();

        // With no CNPJ the row leaves the queue in the Nao_Enviado state matching its kind and
        // stores the error as its answer.
        if (string.IsNullOrWhiteSpace(contingencia.Cnpj))
        {
            retorno = msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_3,
                "ID do Serviço=" + idContingencia);
            if (contingencia.Lx_status == StatusContingencia.Contingencia_Nota_Pendente.GetHashCode())
                contingencia.Lx_status = StatusContingencia.Contingencia_Nota_Nao_Enviada.GetHashCode();
            if (contingencia.Lx_status == StatusContingencia.Contingencia_Cancelamento_Pendente.GetHashCode())
                contingencia.Lx_status = StatusContingencia.Contingencia_Cancelamento_Nao_Enviado.GetHashCode();
            if (contingencia.Lx_status == StatusContingencia.Contingencia_Inutilizacao_Pendente.GetHashCode())
                contingencia.Lx_status = StatusContingencia.Contingencia_Inutilizacao_Nao_Enviada.GetHashCode();

            contingencia.dataLimite = DateTime.Now;
            contingencia.retorno = retorno.SerializeToJson();

            _autorizacoesBLL.AtualizarAutorizacao(contingencia);
            _logger.LogAsInformation(
                InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao), retorno);
            return retorno;
        }

        if (contingencia.Lx_status == StatusContingencia.Contingencia_Nota_Pendente.GetHashCode())
        {
            // Before sending, the incomplete-process table is updated with the substitution data
            // found in the note's XML; the outcome is only logged.
            if (contingencia.Id_emit != null)
            {
                var reference = new
                {
                    Id_emit = contingencia.Id_emit.Value,
                    contingencia.serie,
                    contingencia.numeroNota
                };

                var resolve = new CancelamentoPorSubstituicao(contingencia.xml, _db);
                if (resolve.AtualizaNotaProcessoIncompletoComInformacoesDaSubstituicao(contingencia.Id_emit.Value))
                    _logger.LogAsDebug($"Nota em processo incompleto atualizada com sucesso ({reference.SerializeToJson()})", contingencia);
                else
                    _logger.LogAsDebug($"Nota em processo incompleto não atualizada ({reference.SerializeToJson()})", contingencia);
            }

            // Enviando before the send means another pass, which selects only Pendente rows, will
            // not send the same note at the same time.
            contingencia.Lx_status = StatusContingencia.Contingencia_Nota_Enviando.GetHashCode();
            contingencia.dataLimite = DateTime.Now;
            _autorizacoesBLL.AtualizarAutorizacao(contingencia);

            var sURL = string.IsNullOrEmpty(contingencia.URL_Autorizacao) ? "" : contingencia.URL_Autorizacao;

            retorno = AutorizaXmlGeral(new DadosXml
            {
                Xml = contingencia.xml, EmailNfce = contingencia.EmailNfce
            }, ref sURL, true);

            // cStat codes starting with "M" that are not in this list send the row back to
            // Pendente with dataLimite three minutes ahead; codes outside the "M" range and the
            // listed ones mark it Enviado. Example: M0020 goes back to Pendente, M0015 is Enviado.
            if (retorno.cStat.Substring(0, 1) == "M" && retorno.cStat != "M0013" && retorno.cStat != "M0015" &&
                retorno.cStat != "M0025" && retorno.cStat != "M0026" && retorno.cStat != "M0049" &&
                retorno.cStat != "M0066" && retorno.cStat != "M0027" && retorno.cStat != "M0009" &&
                retorno.cStat != "M0065" && retorno.cStat != "M0704" && retorno.cStat != "M0031" &&
                retorno.cStat != "M0034")
            {
                contingencia.dataLimite = DateTime.Now.AddMinutes(3);
                contingencia.Lx_status = StatusContingencia.Contingencia_Nota_Pendente.GetHashCode();
            }
            else
            {
                contingencia.Lx_status = StatusContingencia.Contingencia_Nota_Enviado.GetHashCode();
            }

            if (!string.IsNullOrEmpty(sURL)) contingencia.URL_Autorizacao = sURL;
            contingencia.retorno = GetRetornoPadraoParaContingencia(retorno);

            _autorizacoesBLL.AtualizarAutorizacao(contingencia);
        }

        // Becomes true when the note affected by a cancellation or inutilização is itself still
        // queued in contingency.
        var notaAutorizada = false;

        if (contingencia.Lx_status == StatusContingencia.Contingencia_Cancelamento_Pendente.GetHashCode())
        {
            contingencia.Lx_status = StatusContingencia.Contingencia_Cancelamento_Enviando.GetHashCode();
            contingencia.dataLimite = DateTime.Now;
            _autorizacoesBLL.AtualizarAutorizacao(contingencia);

            var sChave = string.Empty;
            var xJust = string.Empty;

            // Evento_XML "S" means the payload is a DadosXml with the event XML; otherwise it is a
            // DadosCancelamento JSON.
            if (contingencia.Evento_XML == "S")
            {
                var dadosXml = contingencia.json_canc_inut.DeserializeFromJson<DadosXml>();
                sChave = dadosXml.Xml.GetConteudoTag("chNFe");
                xJust = dadosXml.Xml.GetConteudoTag("xJust");
            }
            else
            {
                var dadosCancelamento = contingencia.json_canc_inut.DeserializeFromJson<DadosCancelamento>();
                sChave = dadosCancelamento.ChNFe;
                xJust = dadosCancelamento.XJust;
            }

            // A cancellation of a note still queued in contingency is not sent: M0034 is stored
            // with dataLimite five minutes ahead, and Lx_status keeps the Enviando value set
            // above.
            if (RetornaContingencia_Nota(sChave) != null)
            {
                notaAutorizada = true;
                retorno = new RetornoPadrao
                {
                    cStat = "M0034",
                    xMotivo = msgErros.RetornaDescErro(CodigosErro.ERRO_CONTINGENCIA_34)
                };
                contingencia.dataLimite = DateTime.Now.AddMinutes(5);
                contingencia.retorno = GetRetornoPadraoParaContingencia(retorno);
                _autorizacoesBLL.AtualizarAutorizacao(contingencia);
            }

            if (!notaAutorizada)
            {
                // A single note is cancelled by sending the same number as start and end of the
                // range.
                var dadosAgendamento = new DadosAgendamentoCancelamento
                {
                    nNF = Convert.ToInt64(contingencia.numeroNota),
                    nNF_Fim = Convert.ToInt64(contingencia.numeroNota),
                    Cnpj = contingencia.Cnpj,
                    Serie = Convert.ToInt16(contingencia.serie),
                    XJust = xJust,
                    IdProduto = idProdutoC
                };
                ValidateDataBeforeSending(dadosAgendamento, ref dadosAutorizacao);
                retorno = Envia_Solicitacao_Servidor(dadosAgendamento);
                // M0073 means the request did not reach the server, so the row goes back to
                // Pendente; any other answer marks it Enviado.
                if (retorno.cStat == "M0073")
                    contingencia.Lx_status =
                        StatusContingencia.Contingencia_Cancelamento_Pendente.GetHashCode();
                else
                    contingencia.Lx_status = StatusContingencia.Contingencia_Cancelamento_Enviado.GetHashCode();

                contingencia.dataLimite = DateTime.Now;
                contingencia.retorno = GetRetornoPadraoParaContingencia(retorno);
                _autorizacoesBLL.AtualizarAutorizacao(contingencia);
            }
        }

        if (contingencia.Lx_status == StatusContingencia.Contingencia_Inutilizacao_Pendente.GetHashCode())
        {
            contingencia.Lx_status = StatusContingencia.Contingencia_Inutilizacao_Enviando.GetHashCode();
            contingencia.dataLimite = DateTime.Now;
            _autorizacoesBLL.AtualizarAutorizacao(contingencia);

            // The inutilização range comes from nNFIni and nNFFin in the event XML or from the
            // stored DadosInutilizacao.
            var sXJust = "";
            long iNota_Inicio = 0;
            long iNota_Fim = 0;

            if (contingencia.Evento_XML == "S")
            {
                var dadosXml = contingencia.json_canc_inut.DeserializeFromJson<DadosXml>();
                sXJust = dadosXml.Xml.GetConteudoTag("xJust");
                iNota_Inicio = long.Parse(dadosXml.Xml.GetConteudoTag("nNFIni"));
                iNota_Fim = long.Parse(dadosXml.Xml.GetConteudoTag("nNFFin"));
            }
            else
            {
                var dadosInutilizacao = contingencia.json_canc_inut.DeserializeFromJson<DadosInutilizacao>();
                sXJust = dadosInutilizacao.XJust;
                iNota_Inicio = dadosInutilizacao.NNfIni;
                iNota_Fim = dadosInutilizacao.NNfFin;
            }

            // Only the first number of the range is checked against the contingency queue.
            if (RetornaContingencia_Nota_Nao_Enviada(contingencia.Cnpj, contingencia.serie,
                    iNota_Inicio.ToString()) != null)
            {
                notaAutorizada = true;
                retorno = new RetornoPadrao
                {
                    cStat = "M0034",
                    xMotivo = msgErros.RetornaDescErro(CodigosErro.ERRO_CONTINGENCIA_34)
                };
                contingencia.dataLimite = DateTime.Now.AddMinutes(5);
                contingencia.retorno = GetRetornoPadraoParaContingencia(retorno);
                _autorizacoesBLL.AtualizarAutorizacao(contingencia);
            }

            if (!notaAutorizada)
            {
                var dadosAgendamento = new DadosAgendamentoCancelamento
                {
                    nNF = iNota_Inicio,
                    nNF_Fim = iNota_Fim,
                    Cnpj = contingencia.Cnpj,
                    Serie = Convert.ToInt16(contingencia.serie),
                    XJust = sXJust,
                    IdProduto = idProdutoC
                };
                ValidateDataBeforeSending(dadosAgendamento, ref dadosAutorizacao);

                retorno = Envia_Solicitacao_Servidor(dadosAgendamento);
                // As with cancellation, M0073 keeps the row Pendente and any other answer marks it
                // Enviada.
                if (retorno.cStat == "M0073")
                    contingencia.Lx_status =
                        StatusContingencia.Contingencia_Inutilizacao_Pendente.GetHashCode();
                else
                    contingencia.Lx_status = StatusContingencia.Contingencia_Inutilizacao_Enviada.GetHashCode();

                contingencia.data = DateTime.Now;
                contingencia.retorno = GetRetornoPadraoParaContingencia(retorno);
                _autorizacoesBLL.AtualizarAutorizacao(contingencia);
            }
        }

        return retorno;
    }

    /// <summary>
    /// Replays one CF-e contingency row, loaded by id or passed in with id 0; with id 0 the row's
    /// new status is not persisted. Sales and cancellations are rebuilt from the stored SAT
    /// response and sent through EnviaCFe or CancelaCFe.
    /// </summary>
    public RetornoPadrao AutorizaContingenciaSAT(long idContingencia, AutorizacoesPendentes contingencia = null)
    {
        dtInicio_Autorizacao = DateTime.Now;

        if (idContingencia != 0)
        {
            var iPendente = StatusContingencia.Contingencia_Nota_Pendente.GetHashCode();
            var iPendente_Cancelamento = StatusContingencia.Contingencia_Cancelamento_Pendente.GetHashCode();

            contingencia =
                _autorizacoesBLL.QueryContingenciaOff(TipoProduto.CFe.GetHashCode())
                .Where(w => w.Id_autorizacao == idContingencia && (w.Lx_status == iPendente || w.Lx_status == iPendente_Cancelamento))
                .FirstOrDefault();
        }

        if (contingencia == null)
            return msgErros.RetornaErro(CodigosErro.ERRO_CONTINGENCIA_6, " ID do Serviço=" + idContingencia);

        var emitente = _emitBLL.GetEmissorById(contingencia.Id_emit.Value);
        if (emitente == null)
        {
            // A missing emitter answers M0057 for a sale or M0058 for a cancellation and takes the
            // row out of the queue as Nota_Cancelado.
            retorno.cStat = contingencia.Lx_status == StatusContingencia.Contingencia_Nota_Pendente.GetHashCode()
                ? "M0057"
                : "M0058";
            retorno.xMotivo = "Emissor não está cadastrado no BD";
            contingencia.Lx_status = StatusContingencia.Contingencia_Nota_Cancelado.GetHashCode();
            contingencia.retorno = GetRetornoPadraoParaContingencia(retorno);
            _autorizacoesBLL.AtualizarAutorizacao(contingencia);
            return retorno;
        }

        var xDadosNota = new DadosXml
        {
            Xml = contingencia.xml, numeroCaixa = contingencia.serie, Email_SAT = contingencia.email_SAT
        };

        RetornoSat retornoAutorizacao = null;

        // The stored SAT device response is compressed text whose fields are separated by '|'.
        var dados = contingencia.retorno_SAT.DecodeToZIP().Split('|');
        var Sat = new Sat(_logger, "Consulta_Protocolo", string.Empty, _db);
        if (contingencia.Lx_status == StatusContingencia.Contingencia_Nota_Pendente.GetHashCode())
        {
            retornoAutorizacao = Sat.Parse("EnviarDadosVenda", dados);
            // A non-empty result means the XML from the device does not match the emitter's CNPJ
            // or key; the row is then taken out of the queue with M0057 and that text.
            var consultar = UtilCommon.CheckXmlIsValid(null, retornoAutorizacao.arquivoCFeBase64, emitente.CNPJ, retornoAutorizacao.chaveConsulta);

            if (!string.IsNullOrWhiteSpace(consultar))
            {
                retorno.cStat = "M0057";
                retorno.xMotivo = "Cnpj do Xml retornado pelo aparelho Sat é inválido " + consultar;

                contingencia.Lx_status = StatusContingencia.Contingencia_Nota_Cancelado.GetHashCode();
                contingencia.retorno = GetRetornoPadraoParaContingencia(retorno);
                _autorizacoesBLL.AtualizarAutorizacao(contingencia);
                return retorno;
            }

            var Numero_e_Serie = UtilCommon.GetNumberAndSerial(retornoAutorizacao);
            var siNumeroNota = Numero_e_Serie.numero;
            var siSerieNota = Numero_e_Serie.serie;

            retorno = Sat.Retorno_Autorizacao("1", retornoAutorizacao, siNumeroNota,
                siSerieNota);
            // The answer derived from the device data fills the SAT fields that EnviaCFe sends.
            xDadosNota.DataHoraAutorizacao_SAT = retorno.dhRetorno;
            xDadosNota.Descricao_Status_SAT = retorno.xMotivo;
            xDadosNota.Status_SAT = retorno.cStat;
            xDadosNota.XmlDistribuicao_SAT = retorno.XmlCompactado;
            xDadosNota.XURLDanfe_SAT = retorno.xUrlDanfe;

            retorno = EnviaCFe(xDadosNota);
            // M0057 from the server marks the sale Enviado; any other answer leaves it Pendente
            // for another try in five minutes.
            if (retorno.cStat == "M0057")
                contingencia.Lx_status = StatusContingencia.Contingencia_Nota_Enviado.GetHashCode();
            else
            {
                contingencia.dataLimite = DateTime.Now.AddMinutes(5);
                contingencia.Lx_status = StatusContingencia.Contingencia_Nota_Pendente.GetHashCode();
            }

            contingencia.retorno = GetRetornoPadraoParaContingencia(retorno);
            if (idContingencia > 0) _autorizacoesBLL.AtualizarAutorizacao(contingencia);

            return retorno;
        }

        // Cancellation path: the stored response is parsed as CancelarUltimaVenda and sent with
        // CancelaCFe; M0058 marks it Enviado, any other answer retries in five minutes.
        retornoAutorizacao = Sat.Parse("CancelarUltimaVenda", dados);
        var ide = retornoAutorizacao.arquivoCFeBase64.GetConteudoTag("ide");
        retorno = Sat.Retorno_Cancelamento("1", retornoAutorizacao, ide);
        xDadosNota.DataHoraAutorizacao_SAT = retorno.dhRetorno;
        xDadosNota.Descricao_Status_SAT = retorno.xMotivo;
        xDadosNota.Status_SAT = retorno.cStat;
        xDadosNota.XmlDistribuicao_SAT = retorno.XmlCompactado;
        xDadosNota.XURLDanfe_SAT = retorno.xUrlDanfe;

        retorno = CancelaCFe(xDadosNota);

        if (retorno.cStat == "M0058")
            contingencia.Lx_status = StatusContingencia.Contingencia_Cancelamento_Enviado.GetHashCode();
        else
        {
            contingencia.dataLimite = DateTime.Now.AddMinutes(5);
            contingencia.Lx_status = StatusContingencia.Contingencia_Cancelamento_Pendente.GetHashCode();
        }

        contingencia.retorno = GetRetornoPadraoParaContingencia(retorno);
        if (idContingencia > 0) _autorizacoesBLL.AtualizarAutorizacao(contingencia);

        return retorno;
    }

    /// <summary>
    /// Turns one pending incomplete-process row into a cancellation request. Rows not Pendente
    /// return null; a missing emitter or Controle_Retorno_PDV equal to 1 moves the row to
    /// Status_Erro and returns null; otherwise the row goes to ProcessandoConsulta, then to
    /// ProcessandoCancelamento, or back to Pendente on M0073.
    /// </summary>
    public RetornoPadrao AutorizaProcessoIncompleto(long idNota)
    {
        var xEnvia = _processoIncompletoBLL.GetQuery()
            .Where(w => w.id_nota == idNota).FirstOrDefault();
        if (xEnvia == null)
            return msgErros.RetornaErro(CodigosErro.ERRO_CONTINGENCIA_6, " ID do Serviço=" + idNota);

        var status = xEnvia.lx_status_nota;
        if (status != StatusNotaProcessoIncompleto.Pendente.GetHashCode()) return null;

        var emitente = _emitBLL.GetQuery().FirstOrDefault(f => f.Id_emit == xEnvia.id_emit);
        if (emitente == null)
        {
            _logger.LogAsInformation("Código de Emissor não cadastrado", xEnvia);
            xEnvia.lx_status_nota = StatusNotaProcessoIncompleto.Status_Erro.GetHashCode();
            xEnvia.data = DateTime.Now;
            _processoIncompletoBLL.AtualizarNotaProcessoIncompleto(xEnvia);
            return null;
        }

        if (xEnvia.Controle_Retorno_PDV != null)
            if (xEnvia.Controle_Retorno_PDV == 1)
            {
                xEnvia.lx_status_nota = StatusNotaProcessoIncompleto.Status_Erro.GetHashCode();
                xEnvia.data = DateTime.Now;
                _processoIncompletoBLL.AtualizarNotaProcessoIncompleto(xEnvia);
                return null;
            }

        xEnvia.data = DateTime.Now;
        xEnvia.lx_status_nota = StatusNotaProcessoIncompleto.ProcessandoConsulta.GetHashCode();
        _processoIncompletoBLL.AtualizarNotaProcessoIncompleto(xEnvia);

        var oConsulta = new DadosConsulta
        {
            Cnpj = emitente.CNPJ,
            NNF = Convert.ToInt64(xEnvia.numeroNota),
            Serie = Convert.ToInt16(xEnvia.serie),
            TpAmb = Convert.ToByte(xEnvia.tpAmb)
        };


        // The newest request row for the note supplies the error text appended to the
        // justification.
        var xnotasolicitadas = _notasBLL.Getnotassolicitadas().Where(f => f.id_produto == TipoProduto.NFCe.GetHashCode() &&
                                                                          f.numeroNota == oConsulta.NNF &&
                                                                          f.serie == oConsulta.Serie &&
                                                                          f.cnpj == xEnvia.Cnpj).OrderByDescending(f => f.data_solicitacao).FirstOrDefault();

        // Example: an error "Timeout" gives " Timeout", so XJust is "Cancelamento de NFC-e
        // Timeout"; a null or blank error leaves XJust as "Cancelamento de NFC-e".
        var Motivo_Consulta = " ";
        if (xnotasolicitadas != null) Motivo_Consulta += xnotasolicitadas.erro;
        Motivo_Consulta = Motivo_Consulta.Trim();
        if (Motivo_Consulta != "") Motivo_Consulta = " " + Motivo_Consulta;

        dadosAutorizacao = new DataAutorizacaoBll();

        ValidateDataBeforeSending(oConsulta, ref dadosAutorizacao);

        config = _configuracoesBLL.GetConfiguracoes();

        var dadosAgendamento = new DadosAgendamentoCancelamento
        {
            nNF = Convert.ToInt64(xEnvia.numeroNota),
            nNF_Fim = Convert.ToInt64(xEnvia.numeroNota),
            Cnpj = emitente.CNPJ,
            Serie = Convert.ToInt16(xEnvia.serie),
            XJust = "Cancelamento de NFC-e" + Motivo_Consulta,
            IdProduto = idProdutoC
        };

        // Adds the substitution series and number when the row carries both as valid numbers.
        dadosAgendamento =
            PreencheObjetoDadosAgendamentoProcessoIncompletoSerieNumeroNotaSubs(xEnvia.serieSubs, xEnvia.numeroNotaSubs,
                dadosAgendamento);

        retorno = Envia_Solicitacao_Servidor(dadosAgendamento);

        if (retorno != null)
        {
            if (retorno.cStat == "M0073")
                xEnvia.lx_status_nota = StatusNotaProcessoIncompleto.Pendente.GetHashCode();
            else
                xEnvia.lx_status_nota = StatusNotaProcessoIncompleto.ProcessandoCancelamento.GetHashCode();

            xEnvia.data = DateTime.Now;
            _processoIncompletoBLL.AtualizarNotaProcessoIncompleto(xEnvia);
        }

        return retorno;
    }

    /// <summary>
    /// Public authorization entry; the authorization URL is not returned to the caller.
    /// </summary>
    public RetornoPadrao AutorizaXml(DadosXml dadosXml, bool blnForcaEnvio = false)
    {
        var sURLAutorizacao = "";
        return AutorizaXmlGeral(dadosXml, ref sURLAutorizacao, blnForcaEnvio);
    }

    /// <summary>
    /// Returns the server's cancellation data for a note, cached in its RetornoConsulta row.
    /// Without a row an empty object is returned and the server is not asked; a cached JSON younger
    /// than 24 hours is returned as is; otherwise the server is asked and the row updated. Any
    /// error returns the empty object.
    /// </summary>
    public DadosAgendamentoCancelamento ConsultaNFCeCancelada(DadosConsulta dadosConsulta)
    {
        DadosAgendamentoCancelamento xretorno = new();

        _logger.LogAsInformation(IP_Origem("DadosConsulta"), dadosConsulta);
        try
        {
            var retorno_Consulta = new RetornoConsultaBll(_db);

            var registro =
                retorno_Consulta.GetRetornoConsulta()
                    .Where(f => f.CNPJ == dadosConsulta.Cnpj && f.numeroNota == dadosConsulta.NNF &&
                                f.serie == dadosConsulta.Serie)
                    .FirstOrDefault();

            if (registro == null) return xretorno;
            // Example: a row updated 23 hours ago answers from the cache; one updated 25 hours ago
            // is refreshed from the server.
            if (!string.IsNullOrEmpty(registro.jsonretornoConsulta))
                if (registro.data_alteracao > DateTime.Now.AddHours(-24))
                    return registro.jsonretornoConsulta.DecodeToZIP()
                        .DeserializeFromJson<DadosAgendamentoCancelamento>();

            var sDadosConsulta = dadosConsulta.SerializeToJson();

            comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
            comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);

            var xretorno_Consulta_Cancelada =
                comunicacao.ExecutaHttp(TipoHttp.POST,
                    "api/NFCWebApi/ConsultaNFCeCancelada",
                    sDadosConsulta, "application/json; charset=utf-8").DeserializeFromJson<DadosAgendamentoCancelamento>();


            registro.data_alteracao = DateTime.Now;
            registro.jsonretornoConsulta = xretorno_Consulta_Cancelada.SerializeToJson().EncodeToZIP();
            retorno_Consulta.AtualizarRetornoConsulta(registro);

            xretorno = xretorno_Consulta_Cancelada;
        }
        catch (Exception ex)
        {
            _logger.LogAsError(ex, ex.Message);
            return xretorno;
        }

        _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao,
            comunicacao?.Tempo_Autenticacao, comunicacao?.Tempo_Autorizacao), xretorno);

        return xretorno;
    }

    /// <summary>
    /// Runs the general query as a non-PDV, number-only query with incomplete-process checks and
    /// without Danfe generation or file saving.
    /// </summary>
    public RetornoPadrao ConsultaSAP(DadosConsulta dadosConsulta, string sURLConsultaEspecifica)
    {
        return ConsultaGeral(dadosConsulta, ref sURLConsultaEspecifica, false, true, true,
            bConsultaSAP: true);
    }

    /// <summary>
    ///     Gera Evento de Conciliação Financeira de NFCe, exemplo Transação Pix.
    /// </summary>
    /// <param name="dadosEconf"></param>
    /// <param name="tipo"></param>
    /// <returns></returns>
    public async Task<RetornoPadrao> GeraEventoConciliacaoFinanceiraAsync(DadosConciliacaoFinanceira dadosEconf,
        TipoConciliacaoFinanceira tipo)
    {
        // Measures the whole operation so TimeProcessing covers validation, the remote call and
        // post-processing.
        var totalTime = new Stopwatch();
        totalTime.Start();
        _logger.LogAsInformation(IP_Origem("DadosConciliacaoFinanceira"), dadosEconf);

        try
        {
            InitialValidations(dadosEconf);

            // The homologation test hook can throw before and after the remote call, sending the
            // flow to the general exception handler.
            CheckIfItIsAnExceptionTest(true);

            var bll = new UtilCommon(_db, _logger, _httpClientEvo);
            var result =
                await bll.AutorizaECONFAsync(dadosEconf, tipo, _dadosAutorizacao.UrlAutorizacao);
            retorno = result;

            CheckIfItIsAnExceptionTest(false);

            // Updates the emitter-refresh flags and records a consumption block when the response
            // flags DesvioConsumoIndevido.
            ProcessaRetorno(retorno);
            return retorno;
        }
        catch (RetornoPadraoException e)
        {
            retorno = e.RetornoPadrao;
            return retorno;
        }
        catch (Exception ex)
        {
            _logger.LogAsError(ex, "Erro inesperado");
            // retorno keeps any value it already holds, including one left from an earlier call on
            // this instance; only a null retorno is replaced with ERRO_GENERICO_SEFAZ.
            if (retorno == null)
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_SEFAZ, ex.Message.ToString());
            return retorno;
        }
        finally
        {
            // Runs for every outcome and stamps the elapsed time on the returned object.
            retorno.TimeProcessing = totalTime.Elapsed.Duration().ToString();

            _logger.LogAsInformation("Finalizando conciliação", retorno);
        }
    }

    /// <summary>
    /// Lists notes whose status changed, from the remote API; a validation error, a missing
    /// communication row or any exception returns null instead of a list.
    /// </summary>
    public IEnumerable<NotaDetalheRetorno> GetByStatusAlteracao(DadosConsulta dadosConsulta)
    {
        _logger.LogAsInformation("DadosConsulta", dadosConsulta);

        dadosAutorizacao = new DataAutorizacaoBll();
        var retornoValidacao = ValidateDataBeforeSending(dadosConsulta, ref dadosAutorizacao);
        if (retornoValidacao != null)
        {
            _logger.LogAsInformation("Erro de Validação", retornoValidacao);
            return null;
        }

        if (_comunicacoesBLL.GetQuery().FirstOrDefault() == null)
        {
            retornoValidacao = msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_4);
            _logger.LogAsInformation("Erro de validação de URL", retornoValidacao);
            return null;
        }

        var xnotasconsulta = new List<NotaDetalheRetorno>();

        var sErro = "";
        try
        {
            comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
            comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);

            xnotasconsulta = comunicacao
                .ExecutaHttp(TipoHttp.POST, "api/NFCWebApi/GetByStatusAlterado",
                    dadosConsulta.SerializeToJson())
                .DeserializeFromJson<List<NotaDetalheRetorno>>();
            sErro = "";
        }
        catch (Exception e)
        {
            sErro = e.Message;
            _logger.LogAsError(e, e.Message);
        }

        if (sErro != "") return null;

        _logger.LogAsInformation(
            InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao), xnotasconsulta);

        return xnotasconsulta;
    }

    public RetornoPadrao GetValidadeCertificado(DadosConsulta dadosConsulta)
    {
        _logger.LogAsInformation("DadosConsulta", dadosConsulta);
        dadosAutorizacao = new DataAutorizacaoBll();
        retorno = ValidateDataBeforeSending(dadosConsulta, ref dadosAutorizacao);
        if (retorno != null)
        {
            _logger.LogAsInformation("Erro de validação", retorno);
            return retorno;
        }

        try
        {
            // A certificate still valid for at least one more day is answered locally with its
            // expiry; example: expiry three days ahead returns at once, expiry twelve hours ahead
            // asks the server.
            if (emissor.ValidadeCertificado >= DateTime.Now.AddDays(1))
            {
                retorno = new RetornoPadrao
                {
                    dhRetorno = emissor.ValidadeCertificado.ToString("yyyy-MM-ddTHH:mm:ss")
                };

                return retorno;
            }

            if (_comunicacoesBLL.GetLastComunicacao() == null)
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_4);
            
            comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
            comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);

            try
            {
                // Remote check with an explicit extra argument of 10; a failure becomes
                // ERRO_GENERICO_SEFAZ.
                retorno = comunicacao.ExecutaHttp(TipoHttp.POST,
                        "api/MIDWebApi/ValidadeCertificado",
                        dadosConsulta.SerializeToJson(), "application/json; charset=utf-8", 10)
                    .DeserializeFromJson<RetornoPadrao>();
            }
            catch (Exception e1)
            {
                _logger.LogAsError(e1, e1.Message);
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_SEFAZ, e1.Message.ToString());
            }

            return retorno;
        }
        finally
        {
            _logger.LogAsInformation(
                InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao), retorno);
        }
    }

    /// <summary>
    /// Stores an XML issued elsewhere: validates it and extracts the CNPJ and distribution XML,
    /// checks the emitter, then sends a single compressed RetornoAutorizacoes to the integrator.
    /// Only M0075 from the integrator counts as success and becomes OPERACAO_SUCESSO; any other
    /// answer becomes ERRO_GENERICO_73 with the integrator's reason.
    /// </summary>
    public RetornoPadrao GuardaNFCe(GuardaXml guardaXml)
    {
        _logger.LogAsInformation(IP_Origem("GuardaXML"), guardaXml);
        try
        {
            var data = ValidateGuardaXml(guardaXml);

            // Also replaces the emitente and emissor fields that Complementa_Informacoes_Retorno
            // and other helpers read.
            emitente = _emitBLL.GetEmitByCNPJ(data.Cnpj);

            if (emitente == null)
                return msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_3, "");

            emissor = emitente.dadosEmissor.DeserializeFromJson<DadosEmissor>();
            if (emissor.Inativo == 1)
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_GENERICO);
                retorno.cStat = "M0002";
                retorno.xMotivo = emissor.MotivoInativacao;
                return retorno;
            }

            var listaNota = new List<RetornoAutorizacoes>();
            var retornoAux = new RetornoAutorizacoes
            {
                xml_enviado = data.XmlDistribuicao.EncodeToZIP()
            };
            listaNota.Add(retornoAux);
            retorno = _NFCeIntegrador.GuardaNFCeIntegrador(DateTime.Now, listaNota, true);

            if (retorno?.cStat != "M0075")
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_GENERICO_73, retorno?.xMotivo);
                return retorno;
            }

            retorno = msgErros.RetornaErro(CodigosErro.OPERACAO_SUCESSO);
            return retorno;
        }
        catch (RetornoPadraoException e)
        {
            retorno = e.RetornoPadrao;
            return retorno;
        }
        finally
        {
            _logger.LogAsInformation(
                InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao), retorno);
        }
    }

    /// <summary>
    /// Hands one stored result to the integrator, with the flag GuardaNFCe sets to true passed here
    /// as false.
    /// </summary>
    public RetornoPadrao GuardaNFCeIntegrador(RetornoAutorizacoes nota)
    {
        return _NFCeIntegrador.GuardaNFCeIntegrador(DateTime.Now, new List<RetornoAutorizacoes> { nota }, false);
    }
}
