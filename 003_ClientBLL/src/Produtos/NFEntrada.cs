/*
 * Sends inbound invoice (NF de Entrada) operations to a remote web API. Each supported operation
 * logs its input and validates it against authorization data for a CNPJ. It then builds a
 * Comunicacao from _dadosAutorizacao, obtains communication data, POSTs the input serialized as
 * JSON to an NFEntradaWebApi or NFWebApi route, and deserializes the reply. A non-null
 * RetornoPadrao from validation or from RetornaDadosComunicacao ends the call early. The methods
 * overwrite the shared instance state retorno and comunicacao, and the enderecoManifestaNFeEntrada
 * flag routes Manifesta and ManifestaXml to their SemNFe endpoints.
 */
using System;
using Client.BLL.Infrastructure;
using Client.BLL.interfaces;
using Client.BLL.Models;
using Client.BMD.Context;
using Client.BMD.DataBase;
using Client.Common.Entity;
using Client.Common.External.Model;
using Client.Common.External;
using Client.Common.Helpers;
using Client.Common.Models;
using Client.Common.Tools;
using Client.Common.Tools.NFEntrada;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;
using MidaZa.Domain.Models.RequestPayload.Consulta;
using MidaZa.Domain.Models.RequestPayload.Entrada;
using MidaZa.Domain.Models.RequestPayload.Inutilizacao;
using Newtonsoft.Json;
using Client.Common.Interfaces;


namespace Client.BLL.Produtos;

/// <summary>
/// Classe referente a Nota Fiscal de Entrada (ou Nota Fiscal Eletronica de Entrada).
/// </summary>
public class NFEntrada : AbstractProduto, IOperacoes, ICancela, IConsulta, IInutiliza, IManifesta, IManifestaXml, IRecebeNF
{
    /// <summary>
    /// Only ManifestaSemNFe and ManifestaXmlSemNFe set this, and both clear it again when their call ends.
    /// Manifesta and ManifestaXml only test that it is non-empty, not its content, so any non-empty
    /// value sends them to the "SemNFe" endpoint.
    /// </summary>
    private string enderecoManifestaNFeEntrada = "";

    /// <summary>
    /// Construtor da classe NFEntrada.
    /// </summary>
    /// <param name="db">Referencia externa ao contexto do banco de dados (Client).</param>
    /// <param name="logger">Logger</param>
    public NFEntrada(ClientCoreDBContext db, ILoggerAdapter logger) : base(db, logger, null)
    {
        _logger = logger;
    }

    /// <summary>
    /// Altera status de envio para fiscal dos dados das NF´s de Entrada.
    /// </summary>
    /// <param name="dadosNfEntradaStatusHubFiscal">Dados a serem devolvidos</param>
    /// <returns>Dados alterados.</returns>
    public DadosNfEntradaStatusHubFiscal AlteraNFeEntradaStatusHubFiscal(DadosNfEntradaStatusHubFiscal dadosNfEntradaStatusHubFiscal)
    {
        // Start time for the elapsed-time text written by each LogAsInformation below; early exits
        // pass only this value, so their log line carries no authentication or authorization
        // times.
        var iniTempoExecucao = DateTime.Now;

        // Returned untouched when validation or communication fails, so the caller receives a
        // blank object while the RetornoPadrao describing the failure is only logged.
        DadosNfEntradaStatusHubFiscal dadosNfEntradaStatusHubFiscalNf = new DadosNfEntradaStatusHubFiscal();

        // Input is logged before validation, so rejected requests still appear in the log.
        _logger.LogAsInformation(nameof(DadosNfEntradaStatusHubFiscal), dadosNfEntradaStatusHubFiscal, false, nameof(AlteraNFeEntradaStatusHubFiscal));

        DataAutorizacaoBll dataAutorizacao = new DataAutorizacaoBll();
        EmissorPrincipalBll emissorPrincipalBll = new EmissorPrincipalBll(_db);
        // Validation is keyed on the principal emitter's CNPJ read from the database, not on a
        // CNPJ carried in the request as in the other operations.
        string cnpj = emissorPrincipalBll.GetEmissorPrincipal().CNPJ;
        // The result is stored in the shared retorno field; a non-null value means validation
        // rejected the request.
        retorno = ValidateDataBeforeSending(dadosNfEntradaStatusHubFiscal, ref dataAutorizacao, cnpj);

        if (retorno != null)
        {
            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(iniTempoExecucao) + erroValidacao, retorno, false, nameof(AlteraNFeEntradaStatusHubFiscal));

            return dadosNfEntradaStatusHubFiscalNf;
        }

        // Comunicacao is built from _dadosAutorizacao before RetornaDadosComunicacao receives that
        // same field by ref; every operation keeps this order of constructor first, then
        // RetornaDadosComunicacao.
        comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
        try
        {

            retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(iniTempoExecucao), retorno, false, nameof(AlteraNFeEntradaStatusHubFiscal));

                return dadosNfEntradaStatusHubFiscalNf;
            }

            // The input object is serialized to JSON as the request body, and the reply is
            // deserialized into the same type and returned.
            dadosNfEntradaStatusHubFiscalNf = JsonSerializerHelper.Deserialize<DadosNfEntradaStatusHubFiscal>(comunicacao.ExecutaHttp(TipoHttp.POST, "api/NFEntradaWebApi/AlteraNFeEntradaStatusHubFiscal", 
                                                                                                                JsonSerializerHelper.Serialize(dadosNfEntradaStatusHubFiscal), "application/json; charset=utf-8"));
        }
        catch (Exception ex)
        {

            _logger.LogAsError(ex, "Erro inesperado", nameof(AlteraNFeEntradaStatusHubFiscal));

            // Exceptions here are logged and then propagate to the caller, whereas
            // AtorInteressado, Manifesta, ManifestaXml and RecebeNF convert them into a
            // NAOESPERADO RetornoPadrao.
            throw ex;
        }

        // The success log adds the authentication and authorization times measured by comunicacao
        // to the total elapsed time.
        _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(iniTempoExecucao, comunicacao.Tempo_Autenticacao, comunicacao.Tempo_Autorizacao), dadosNfEntradaStatusHubFiscalNf, false, nameof(AlteraNFeEntradaStatusHubFiscal));

        return dadosNfEntradaStatusHubFiscalNf;
    }

    /// <summary>
    /// Envia Ator Interessado.
    /// </summary>
    /// <param name="dadosEvento">Dados do evento para ser usado na validação dos dados e envio.</param>
    public RetornoPadrao AtorInteressado(DadosCancelamento dadosEvento)
    {
        var iniTempoExecucao = DateTime.Now;
        _logger.LogAsInformation(nameof(DadosCancelamento), dadosEvento, false, nameof(AtorInteressado));

        DataAutorizacaoBll dataAutorizacao = new DataAutorizacaoBll();
        // Validation uses the destination CNPJ carried in the event data.
        RetornoPadrao retornoValidacao = ValidateDataBeforeSending(dadosEvento, ref dataAutorizacao, dadosEvento.CNPJDest);
        if (retornoValidacao != null)
        {
            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(iniTempoExecucao) + erroValidacao, retornoValidacao, false, nameof(AtorInteressado));

            return retornoValidacao;
        }

        // Comunicacao construction and RetornaDadosComunicacao run outside the try block, so their
        // exceptions reach the caller; only the POST and its deserialization are caught.
        comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
        retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
        if (retorno != null)
        {
            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(iniTempoExecucao), retorno, false, nameof(AtorInteressado));

            return retorno;
        }

        try
        {
            retorno = JsonSerializerHelper.Deserialize<RetornoPadrao>(comunicacao.ExecutaHttp(TipoHttp.POST, "api/NFWebApi/AtorInteressado", 
                                                                                               JsonSerializerHelper.Serialize(dadosEvento), "application/json; charset=utf-8"));
        }
        catch (Exception exception)
        {
            // The exception message becomes the single argument of a NAOESPERADO error, so a
            // failed POST still yields a RetornoPadrao instead of an exception.
            retorno = msgErros.RetornaErro(CodigosErro.NAOESPERADO, new string[] { exception.Message.ToString() });
        }
        _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(iniTempoExecucao, comunicacao.Tempo_Autenticacao, comunicacao.Tempo_Autorizacao), retorno, false, nameof(AtorInteressado));
        return retorno;
    }

    /// <summary>
    /// Inbound invoices offer no cancellation, so this interface member only throws
    /// NotSupportedException.
    /// </summary>
    public RetornoPadrao Cancela(DadosCancelamento dadosCancelamento)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Single-invoice query is not offered here; ConsultaNFeEntradaLista is the supported lookup.
    /// </summary>
    public RetornoPadrao Consulta(DadosConsulta dadosConsulta, bool bConsulta_PDV, bool bSomente_Consulta = false, bool verificaProcessoIncompleto = true, bool consultaExterna = false, bool consultaGeral = false)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Lists inbound invoices by POSTing the query to ConsultaNFeEntradaLista, with validation
    /// keyed on the query's cnpjEmissor.
    /// </summary>
    public DadosNfEntradaRetorno ConsultaNFeEntradaLista(DadosNfEntradaConsulta dadosNfEntradaConsulta)
    {
        var iniTempoExecucao = DateTime.Now;

        var dadosNfEntradaRetorno = new DadosNfEntradaRetorno();

        _logger.LogAsInformation(nameof(DadosNfEntradaConsulta), dadosNfEntradaConsulta, false, nameof(ConsultaNFeEntradaLista));

        DataAutorizacaoBll dataAutorizacao = new DataAutorizacaoBll();
        retorno = ValidateDataBeforeSending(dadosNfEntradaConsulta, ref dataAutorizacao, dadosNfEntradaConsulta.cnpjEmissor);

        if (retorno != null)
        {
            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(iniTempoExecucao) + erroValidacao, retorno, false, nameof(ConsultaNFeEntradaLista));

            // Validation failure is reported inside the result type: codigo 0 and a mensagem made
            // of the elapsed-time text plus erroValidacao, while the RetornoPadrao details go only
            // to the log.
            dadosNfEntradaRetorno.codigo = 0;
            dadosNfEntradaRetorno.mensagem = InfrastructureUtil.TempoRetornoProcessamento(iniTempoExecucao) + erroValidacao;

            return dadosNfEntradaRetorno;
        }

        comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
        try
        {

            retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(iniTempoExecucao), retorno, false, nameof(ConsultaNFeEntradaLista));

                // A communication failure is reported the same way, but the mensagem holds only
                // the elapsed-time text.
                dadosNfEntradaRetorno.codigo = 0;
                dadosNfEntradaRetorno.mensagem = InfrastructureUtil.TempoRetornoProcessamento(iniTempoExecucao);

                return dadosNfEntradaRetorno;
            }
            dadosNfEntradaRetorno = JsonSerializerHelper.Deserialize<DadosNfEntradaRetorno>(comunicacao.ExecutaHttp(TipoHttp.POST, "api/NFEntradaWebApi/ConsultaNFeEntradaLista", JsonSerializerHelper.Serialize(dadosNfEntradaConsulta),
                                                                                            "application/json; charset=utf-8"));
        }
        catch (Exception ex)
        {

            _logger.LogAsError(ex, "Erro inesperado", nameof(ConsultaNFeEntradaLista));

            // The bare throw rethrows after logging and keeps the original stack trace.
            throw;
        }

        _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(iniTempoExecucao, comunicacao.Tempo_Autenticacao, comunicacao.Tempo_Autorizacao), dadosNfEntradaRetorno, false, nameof(ConsultaNFeEntradaLista));

        return dadosNfEntradaRetorno;
    }

    /// <summary>
    /// This member only throws NotSupportedException for inbound invoices.
    /// </summary>
    public RetornoPadrao GetUltimaNota(string CNPJ, string serie)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// This member only throws NotSupportedException for inbound invoices.
    /// </summary>
    public RetornoPadrao GetValidadeCertificado(DadosConsulta dadosConsulta)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Number voiding is not offered for inbound invoices, so this member only throws
    /// NotSupportedException.
    /// </summary>
    public RetornoPadrao Inutiliza(DadosInutilizacao dadosInutilizacao)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Envia Manifestação da Nf de Entrada.
    /// </summary>
    /// <param name="dadosManifestacao">Dados da manifestação para ser usado na validação dos dados e envio.</param>
    public RetornoPadrao Manifesta(DadosCancelamento dadosManifestacao)
    {
        var iniTempoExecucao = DateTime.Now;
        _logger.LogAsInformation(nameof(DadosCancelamento), dadosManifestacao, false, nameof(Manifesta));

        DataAutorizacaoBll dataAutorizacao = new DataAutorizacaoBll();
        // The manifestation is validated against the CNPJDest of the DadosCancelamento passed in.
        RetornoPadrao retornoValidacao = ValidateDataBeforeSending(dadosManifestacao, ref dataAutorizacao, dadosManifestacao.CNPJDest);
        if (retornoValidacao != null)
        {
            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(iniTempoExecucao) + erroValidacao, retornoValidacao, false, nameof(Manifesta));

            return retornoValidacao;
        }

        // Example: a call made through ManifestaSemNFe posts to enviamanifestacaonfeentradaSemNFe,
        // while a direct call posts to enviamanifestacaonfeentrada.
        string url = "api/nfentradawebapi/enviamanifestacaonfeentrada";
        if (!string.IsNullOrEmpty(enderecoManifestaNFeEntrada))
        {
            url = "api/nfentradawebapi/enviamanifestacaonfeentradaSemNFe";
        }

        comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);

        // RetornaDadosComunicacao runs outside the try block, so its exceptions propagate instead
        // of becoming NAOESPERADO results.
        retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
        if (retorno != null)
        {
            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(iniTempoExecucao), retorno, false, nameof(Manifesta));

            return retorno;
        }

        try
        {
            retorno = JsonSerializerHelper.Deserialize<RetornoPadrao>(comunicacao.ExecutaHttp(TipoHttp.POST, url, JsonSerializerHelper.Serialize(dadosManifestacao), "application/json; charset=utf-8"));
        }
        catch (Exception exception)
        {

            // Unexpected errors are logged with the exception before being converted into a
            // NAOESPERADO result.
            _logger.LogAsError(exception, "Erro inesperado", nameof(Manifesta));

            retorno = msgErros.RetornaErro(CodigosErro.NAOESPERADO, new string[] { exception.Message.ToString() });
        }

        _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(iniTempoExecucao, comunicacao.Tempo_Autenticacao, comunicacao.Tempo_Autorizacao), retorno, false, nameof(Manifesta));

        return retorno;
    }

    public RetornoPadrao ManifestaSemNFe(DadosCancelamento dadosManifestacao)
    {
        // The flag is set before delegating so that Manifesta picks the SemNFe route, and the
        // finally block clears it even when Manifesta throws, so later direct calls return to the
        // default route. Because the flag is instance state, a Manifesta call running at the same
        // time on the same instance would also see it.
        enderecoManifestaNFeEntrada = "EnviaManifestacaoNFeEntradaSemNFe";
        try
        {
            return Manifesta(dadosManifestacao);
        }
        finally
        {
            enderecoManifestaNFeEntrada = "";
        }
    }

    /// <summary>
    /// Envia Manifestação da Nf de Entrada a partir de um XML.
    /// </summary>
    /// <param name="dadosXml">Dados de manifestação para ser usado na validação dos dados e envio.</param>
    public RetornoPadrao ManifestaXml(DadosXml dadosXml)
    {
        var iniTempoExecucao = DateTime.Now;
        _logger.LogAsInformation(nameof(DadosXml), dadosXml, false, nameof(ManifestaXml));

        DataAutorizacaoBll dataAutorizacao = new DataAutorizacaoBll();
        // Without XML the CNPJ stays empty and is still passed to validation; with XML it is
        // whatever GetConteudoTag returns for a CNPJ tag, read at document level rather than
        // inside dest as RecebeNF does.
        string cnpjDestino = "";
        if (!string.IsNullOrEmpty(dadosXml.Xml))
        {
            cnpjDestino = Client.Common.External.UtilTransformadores.GetConteudoTag(dadosXml.Xml, "CNPJ");
        }
        retorno = ValidateDataBeforeSending(dadosXml, ref dataAutorizacao, cnpjDestino);
        if (retorno != null)
        {
            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(iniTempoExecucao) + erroValidacao, retorno, false, nameof(ManifestaXml));

            return retorno;
        }
        try
        {
            // Default XML endpoint; the SemNFe variant is chosen only while ManifestaXmlSemNFe has
            // set the flag.
            var urlModelo = "api/nfentradawebapi/enviamanifestacaonfeentradaxml";
            if (!string.IsNullOrEmpty(enderecoManifestaNFeEntrada))
            {
                urlModelo = "api/nfentradawebapi/EnviaManifestacaoNFeEntradaXmlSemNFe";
            }
            // Here Comunicacao construction sits inside the try block, so its exceptions also end
            // as NAOESPERADO results.
            comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
            retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(iniTempoExecucao), retorno, false, nameof(ManifestaXml));

                return retorno;
            }
            retorno = JsonSerializerHelper.Deserialize<RetornoPadrao>(comunicacao.ExecutaHttp(TipoHttp.POST, urlModelo,
                                                                                               JsonSerializerHelper.Serialize(dadosXml), "application/json; charset=utf-8"));
            // Compressed XML is kept only when DevolveXml is explicitly true; null and false both
            // clear XmlCompactado before returning.
            if (dadosXml.DevolveXml == null || dadosXml.DevolveXml == false)
                retorno.XmlCompactado = null;
        }

        catch (Exception exception)
        {

            _logger.LogAsError(exception, "Erro inesperado", nameof(ManifestaXml));

            retorno = msgErros.RetornaErro(CodigosErro.NAOESPERADO, new string[] { exception.Message.ToString() });
        }
        // Null-conditional access lets this final log run even when comunicacao is null, in which
        // case null times are passed.
        _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(iniTempoExecucao, comunicacao?.Tempo_Autenticacao, comunicacao?.Tempo_Autorizacao), retorno, false, nameof(ManifestaXml));

        return retorno;
    }

    public RetornoPadrao ManifestaXmlSemNFe(DadosXml dadosXml)
    {
        // Same pattern as ManifestaSemNFe: set the flag, call ManifestaXml, and clear the flag in
        // finally whatever the outcome.
        enderecoManifestaNFeEntrada = "EnviaManifestacaoNFeEntradaXmlSemNFe";
        try
        {
            return ManifestaXml(dadosXml);
        }
        finally
        {
            enderecoManifestaNFeEntrada = "";
        }
    }

    /// <summary>
    /// Recebe Nf de Entrada a partir de um XML.
    /// </summary>
    /// <param name="dadosXML">Dados para ser usado na validação dos dados e envio.</param>
    public RetornoPadrao RecebeNF(DadosXml dadosXML)
    {
        var iniTempoExecucao = DateTime.Now;
        _logger.LogAsInformation(nameof(DadosXml), dadosXML, false, nameof(RecebeNF));

        DataAutorizacaoBll dataAutorizacao = new DataAutorizacaoBll();
        string cnpjDestino = "";
        if (!string.IsNullOrEmpty(dadosXML.Xml))
        {
            // The outer GetConteudoTag extracts the content of dest and the inner call reads the
            // CNPJ from that content, so validation uses the recipient's CNPJ.
            cnpjDestino = Client.Common.External.UtilTransformadores.GetConteudoTag(Client.Common.External.UtilTransformadores.GetConteudoTag(dadosXML.Xml, "dest"), "CNPJ");
        }
        retorno = ValidateDataBeforeSending(dadosXML, ref dataAutorizacao, cnpjDestino);
        if (retorno != null)
        {
            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(iniTempoExecucao) + erroValidacao, retorno, false, nameof(RecebeNF));

            return retorno;
        }
        try
        {
            // Comunicacao construction, RetornaDadosComunicacao and the POST share one try block,
            // so an exception at any of these steps ends as a NAOESPERADO RetornoPadrao.
            comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
            retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(iniTempoExecucao), retorno, false, nameof(RecebeNF));

                return retorno;
            }
            // The DadosXml object is serialized as the body of the POST to recebenfeentrada.
            retorno = JsonSerializerHelper.Deserialize<RetornoPadrao>(comunicacao.ExecutaHttp(TipoHttp.POST, "api/nfentradawebapi/recebenfeentrada", JsonSerializerHelper.Serialize(dadosXML), "application/json; charset=utf-8"));
            // As in ManifestaXml, XmlCompactado stays in the reply only when DevolveXml is true.
            if (dadosXML.DevolveXml == null || dadosXML.DevolveXml == false)
                retorno.XmlCompactado = null;
        }

        catch (Exception exception)
        {

            _logger.LogAsError(exception, "Erro inesperado", nameof(RecebeNF));

            retorno = msgErros.RetornaErro(CodigosErro.NAOESPERADO, new string[] { exception.Message.ToString() });
        }
        // Authentication and authorization times are read with null-conditional access, as in
        // ManifestaXml, so this log cannot fail on a null comunicacao.
        _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(iniTempoExecucao, comunicacao?.Tempo_Autenticacao, comunicacao?.Tempo_Autorizacao), retorno, false, nameof(RecebeNF));

        return retorno;
    }
}
