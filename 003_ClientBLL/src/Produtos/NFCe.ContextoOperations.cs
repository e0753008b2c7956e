/*
 * NFC-e side of the product operations that Contexto dispatches. Cancela, Inutiliza and
 * GetUltimaNota stamp dtInicio_Autorizacao, validate the request and the issuer, then build the
 * answer. retorno, config, dadosAutorizacao and comunicacao are fields that a call sets and its
 * later steps read, so the order of steps within a call matters. Cancela and Inutiliza turn a
 * RetornoPadraoException into the answer and, in finally, complete it and log it with the cloud
 * call's timings. GetUltimaNota merges local and cloud numbers and logs without that completion
 * step. Consulta defers to ConsultaGeral, and the manifestation and receipt operations throw
 * NotSupportedException.
 */
using System;
using System.Linq;
using Client.BLL.Common;
using Client.BLL.Infrastructure;
using Client.BLL.Models;
using Client.BMD.Context;
using Client.Common.Exceptions;
using Client.Common.Helpers;
using Client.Common.Interfaces;
using Client.Common.Models;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.RequestPayload.Agendamento;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;
using MidaZa.Domain.Models.RequestPayload.Consulta;
using MidaZa.Domain.Models.RequestPayload.Inutilizacao;

namespace Client.BLL.Produtos;

/// <summary>
/// The operations of Contexto for NFC-e. Cancellations and inutilizations go to the cloud as
/// requests of the incomplete-process route (Envia_Solicitacao_Servidor), as the contingency
/// sends do; a note still waiting in contingency answers M0034 until it is sent.
/// </summary>
public partial class NFCe
{
    /// <summary>
    /// Overload for callers without the fourth dependency, which passes null in its place.
    /// </summary>
    public NFCe(ClientCoreDBContext db, string ipAdress, ILoggerAdapter logger) : this(db, ipAdress, logger, null)
    {
    }

    /// <summary>
    /// Only a note this client holds, authorized or in contingency, is cancelled; a cancellation
    /// already answered is given back as stored.
    /// </summary>
    public RetornoPadrao Cancela(DadosCancelamento dadosCancelamento)
    {
        // Stamped first so that the elapsed time logged in finally covers validation as well as
        // the cloud call.
        dtInicio_Autorizacao = DateTime.Now;
        // The payload is logged before any validation, so rejected requests are on record too.
        _logger.LogAsInformation(IP_Origem("DadosCancelamento"), dadosCancelamento, false);

        try
        {
            // Set before the checks because finally passes config to
            // Complementa_Informacoes_Retorno.
            config = _configuracoesBLL.GetConfiguracoes();
            // A fresh DataAutorizacaoBll for each call. The validation receives both it and the
            // payload by ref and may replace either one.
            dadosAutorizacao = new DataAutorizacaoBll();
            ValidateEmitDataBeforeCanceling(dtInicio_Autorizacao, ref dadosCancelamento, ref dadosAutorizacao);
            // These checks report a problem by throwing RetornoPadraoException, which the catch
            // below turns into the answer.
            CheckIfIssuerIsActive(dtInicio_Autorizacao, TipoProduto.NFCe);
            CheckIfUserIsInvalid(config);

            // Must come before the key is parsed, so an empty key gets its own error code instead
            // of a parse failure.
            if (string.IsNullOrEmpty(dadosCancelamento.ChNFe))
                throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ERRO_CHAVENFE_VAZIO));

            // CNPJ, series and number are cut from the access key itself. If the series or number
            // part is not numeric, int.Parse or long.Parse throws FormatException. That is not a
            // RetornoPadraoException, so it leaves the method after finally runs.
            var cnpj = UtilCommon.GetCNPJByChave(dadosCancelamento.ChNFe);
            var serie = int.Parse(UtilCommon.GetSerieByChave(dadosCancelamento.ChNFe));
            var nNF = long.Parse(UtilCommon.GetnfNumeroByChave(dadosCancelamento.ChNFe));

            // A cancellation already answered for this number, series and CNPJ is marked Cache and
            // returned without a new request. Because the return is inside try, finally still
            // completes and logs it.
            retorno = Verifica_Nota_Ja_Autorizada(TipoProcessamento.Cancelamento, nNF, serie, cnpj);
            if (retorno != null)
            {
                retorno.Cache = true;
                return retorno;
            }

            // If the key is found neither in contingency nor among this product's authorizations,
            // matched on number, series and CNPJ, the note is unknown here and
            // NAO_ENCONTRADO_REGISTRO is the answer.
            var notaContingencia = RetornaContingencia_Nota(dadosCancelamento.ChNFe);
            if (notaContingencia == null && !_retornoBLL.GetRetornoAutorizacoes().Any(f =>
                    f.numeroNota == nNF && f.serie == serie && f.cnpj == cnpj && f.id_produto == idProdutoC))
                throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.NAO_ENCONTRADO_REGISTRO,
                    dadosCancelamento.ChNFe));

            // A note found in contingency is refused at this point, so only a note with an
            // authorization on file goes on to the request.
            if (notaContingencia != null)
                throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ERRO_CONTINGENCIA_34));

            // The request covers a single number, with nNF_Fim equal to nNF, in the same shape an
            // inutilization range uses.
            retorno = Envia_Solicitacao_Servidor(new DadosAgendamentoCancelamento
            {
                ChNFe = dadosCancelamento.ChNFe,
                nNF = nNF,
                nNF_Fim = nNF,
                Cnpj = cnpj,
                Serie = serie,
                XJust = dadosCancelamento.XJust,
                IdProduto = idProdutoC
            });

            // The answer is stored as a Cancelamento under the same number, series and CNPJ that
            // Verifica_Nota_Ja_Autorizada is asked about above.
            _utilRetorno.Salva_Retorno_Autorizacao(TipoProduto.NFCe, TipoProcessamento.Cancelamento, nNF, serie, cnpj, "",
                retorno, _dadosAutorizacao.UrlAutorizacao);
        }
        catch (RetornoPadraoException e)
        {
            // Refusals carry their ready-made answer. Exceptions of other types are not caught and
            // leave the method after finally.
            retorno = e.RetornoPadrao;
        }
        finally
        {
            // Runs on every exit, including the early return of a cached answer, so every answer
            // passes through Complementa_Informacoes_Retorno with config and emissor.
            _utilRetorno.Complementa_Informacoes_Retorno(retorno, config, emissor);
            // comunicacao may be null, and null or blank timings are left out of the logged text.
            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao,
                comunicacao?.Tempo_Autenticacao, comunicacao?.Tempo_Autorizacao), retorno);
        }

        return retorno;
    }

    public RetornoPadrao Consulta(DadosConsulta dadosConsulta, bool bConsulta_PDV, bool bSomente_Consulta = false,
        bool verificaProcessoIncompleto = true, bool consultaExterna = false, bool consultaGeral = false)
    {
        // Only stamps the start time. The URL that ConsultaGeral fills through ref is discarded.
        dtInicio_Autorizacao = DateTime.Now;
        var sURLConsultaEspecifica = "";
        return ConsultaGeral(dadosConsulta, ref sURLConsultaEspecifica, bConsulta_PDV, bSomente_Consulta,
            verificaProcessoIncompleto, consultaExterna, consultaGeral);
    }

    /// <summary>
    /// The range starting at a note still waiting in contingency answers M0034. A single number is
    /// recorded against that note.
    /// </summary>
    public RetornoPadrao Inutiliza(DadosInutilizacao dadosInutilizacao)
    {
        dtInicio_Autorizacao = DateTime.Now;
        _logger.LogAsInformation(IP_Origem("DadosInutilizacao"), dadosInutilizacao, false);

        try
        {
            config = _configuracoesBLL.GetConfiguracoes();
            dadosAutorizacao = new DataAutorizacaoBll();
            // Unlike in Cancela, this validation returns its answer instead of throwing. A
            // non-null answer leaves through CreateRetornoValidation, and finally still runs on
            // it.
            retorno = ValidateDataBeforeSending(dadosInutilizacao, ref dadosAutorizacao);
            if (retorno != null)
                return CreateRetornoValidation(retorno, config, emissor, dtInicio_Autorizacao, erroValidacao);

            CheckIfIssuerIsActive(dtInicio_Autorizacao, TipoProduto.NFCe);
            CheckIfUserIsInvalid(config);

            // Only NNfIni is looked up, passed as text: for the range 10 to 15, the check is made
            // on number 10 alone.
            if (RetornaContingencia_Nota_Nao_Enviada(dadosInutilizacao.Cnpj, dadosInutilizacao.Serie.ToString(),
                    dadosInutilizacao.NNfIni.ToString()) != null)
                throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ERRO_CONTINGENCIA_34));

            // The range goes as nNF to nNF_Fim with no ChNFe, unlike a cancellation.
            retorno = Envia_Solicitacao_Servidor(new DadosAgendamentoCancelamento
            {
                nNF = dadosInutilizacao.NNfIni,
                nNF_Fim = dadosInutilizacao.NNfFin,
                Cnpj = dadosInutilizacao.Cnpj,
                Serie = dadosInutilizacao.Serie,
                XJust = dadosInutilizacao.XJust,
                IdProduto = idProdutoC
            });

            // Only when HasRange is false is the answer stored, under NNfIni as an inutilization.
            if (!dadosInutilizacao.HasRange)
                _utilRetorno.Salva_Retorno_Autorizacao(TipoProduto.NFCe, TipoProcessamento.Inutilizacao,
                    dadosInutilizacao.NNfIni, dadosInutilizacao.Serie, dadosInutilizacao.Cnpj, "", retorno,
                    _dadosAutorizacao.UrlAutorizacao);
        }
        catch (RetornoPadraoException e)
        {
            retorno = e.RetornoPadrao;
        }
        finally
        {
            _utilRetorno.Complementa_Informacoes_Retorno(retorno, config, emissor);
            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao,
                comunicacao?.Tempo_Autenticacao, comunicacao?.Tempo_Autorizacao), retorno);
        }

        return retorno;
    }

    /// <summary>
    /// The highest number of the series known here (contingency and incomplete process) or in the
    /// cloud; DOCUMENTO_SEM_REGISTRO when none was issued.
    /// </summary>
    public RetornoPadrao GetUltimaNota(string CNPJ, string serie)
    {
        dtInicio_Autorizacao = DateTime.Now;
        _logger.LogAsInformation("CNPJ=" + CNPJ + " Serie=" + serie, "GetUltimaNota");

        dadosAutorizacao = new DataAutorizacaoBll();
        // Only the CNPJ is validated, given both inside a DadosConsulta and as its own argument. A
        // null answer lets the method go on to read emitente.
        retorno = ValidateDataBeforeSending(new DadosConsulta { Cnpj = CNPJ }, ref dadosAutorizacao, CNPJ);
        if (retorno != null)
            return CreateRetornoValidation(retorno, config, emissor, dtInicio_Autorizacao, erroValidacao);

        var idEmit = emitente.Id_emit;
        // Local numbers come from contingency notes of this issuer and series and from incomplete
        // processes of this issuer, product and series. Both keep the number as text.
        var numeros = _autorizacoesBLL.QueryContingenciaOff(idProdutoC)
            .Where(w => w.Id_emit == idEmit && w.serie == serie).Select(w => w.numeroNota).ToList();
        numeros.AddRange(_processoIncompletoBLL.GetQuery()
            .Where(w => w.id_emit == idEmit && w.id_produto == idProdutoC && w.serie == serie)
            .Select(w => w.numeroNota).ToList());
        // Text that does not parse counts as 0, and an empty list gives 0. For example, "15",
        // "abc" and "22" give 22.
        var ultimo = numeros.Select(n => long.TryParse(n, out var numero) ? numero : 0).DefaultIfEmpty(0).Max();

        // Set up after the local scan. A non-null answer from RetornaDadosComunicacao is returned
        // as it is, with no timing log.
        comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
        retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
        if (retorno != null) return retorno;

        try
        {
            // A GET with product id, CNPJ and series in the query returns the cloud's last number
            // as a long. The timeout is the issuer's own when set, else GetTimeOutDefault.
            var nuvem = comunicacao.ExecutaHttp(TipoHttp.GET, "api/MIDWebApi/GetUltimaNota",
                    "?idProduto=" + idProdutoC + "&CNPJ=" + CNPJ + "&serie=" + serie, "",
                    emissor.TimeOut_Comunicacao ?? GetTimeOutDefault())
                .DeserializeFromJson<long>();
            // The higher value wins. Local 22 and cloud 18 give 22 with OPERACAO_SUCESSO, while
            // both at 0 give DOCUMENTO_SEM_REGISTRO with UltimoDocumento "0".
            ultimo = Math.Max(ultimo, nuvem);
            retorno = msgErros.RetornaErro(ultimo == 0 ? CodigosErro.DOCUMENTO_SEM_REGISTRO : CodigosErro.OPERACAO_SUCESSO);
            retorno.UltimoDocumento = ultimo.ToString();
        }
        catch (Exception ex)
        {
            // A failure of the HTTP call or of reading its JSON becomes ERRO_INESPERADO carrying
            // the exception message, and the local maximum is then not reported.
            _logger.LogAsError(ex, "Erro inesperado");
            retorno = msgErros.RetornaErro(CodigosErro.ERRO_INESPERADO, ex.Message);
        }

        // Reached only after the cloud step, and with no Complementa_Informacoes_Retorno call,
        // unlike Cancela and Inutiliza.
        _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio_Autorizacao,
            comunicacao.Tempo_Autenticacao, comunicacao.Tempo_Autorizacao), retorno);
        return retorno;
    }

    /// <summary>
    /// NFC-e offers neither recipient manifestation nor receipt, so this method and the four below
    /// throw NotSupportedException.
    /// </summary>
    public RetornoPadrao Manifesta(DadosCancelamento dadosManifestacao)
    {
        throw new NotSupportedException();
    }

    public RetornoPadrao ManifestaSemNFe(DadosCancelamento dadosManifestacao)
    {
        throw new NotSupportedException();
    }

    public RetornoPadrao ManifestaXml(DadosXml dadosXml)
    {
        throw new NotSupportedException();
    }

    public RetornoPadrao ManifestaXmlSemNFe(DadosXml dadosXml)
    {
        throw new NotSupportedException();
    }

    public RetornoPadrao RecebeNF(DadosXml dadosXML)
    {
        throw new NotSupportedException();
    }
}
