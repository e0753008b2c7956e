/*
 * Reads a compressed fiscal-document XML carried by a DataNota and sends it to an SAP HTTP
 * endpoint, keeping an IntegracaoSap tracking row in the database in step with each attempt.
 * TryTransferXmlToSAPRepository drives the flow: it unpacks the XML, extracts CNPJ, model, number,
 * series and emission date, and looks up the emitter. It then asks
 * CheckWhetherIntegrationShouldBePerformed and its two helpers whether to proceed and which
 * tracking row to use. Next it builds the body with StrIntegracao, calls SAP through Comunicacao
 * and writes the outcome back to the row. A refusal or error comes back as a serialized
 * RetornoPadrao holding the reason, and null is returned when no reason was set.
 */
using Client.BLL.Common;
using Client.BLL.Infrastructure;
using Client.BLL.Models;
using Client.BMD;
using Client.BMD.Context;
using Client.Common.External;
using Client.Common.Helpers;
using Client.Common.Interfaces;
using Client.Common.Models;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using Newtonsoft.Json;
using System.Diagnostics;

namespace Client.BLL.Produtos;

public class TransferDataToRepositoryResolve
{
    /// <summary>
    /// Shared with the two BLL objects built in the constructor, so all their reads and writes go
    /// through one context.
    /// </summary>
    private readonly ClientCoreDBContext _db;
    private readonly EmitBll _emitBLL;
    private readonly IntegracaoSapBll _integracaoSAPBLL;
    private readonly ILoggerAdapter _logger;

    /// <summary>
    /// Fills the identifying fields from a cancellation event XML, overwriting values
    /// ExtractDataFromXml set from the generic tags.
    /// </summary>
    private static void ExtractDataCancelamentoFromXml(Models.DataNota dataNota, InformacoesNotaFiscal informacoesNotaFiscal)
    {
        var chave = "";
        try
        {
            if (informacoesNotaFiscal.IndicaSat)
            {
                informacoesNotaFiscal.DataEmissao = UtilTransformadores.GetConteudoTag(informacoesNotaFiscal.Xml, "dEmi");

                // SAT branch: the key comes from the chCanc attribute with its "CFe" prefix
                // removed, and the number is cut from that key.
                chave = UtilTransformadores.GetConteudoAtributoRecursivo(informacoesNotaFiscal.Xml, "chCanc").Replace("CFe", "");
                informacoesNotaFiscal.NfNumero = long.Parse(UtilCommon.GetnfNumeroSATByChave(chave));
                informacoesNotaFiscal.NfSerie = int.Parse(UtilTransformadores.GetConteudoTag(informacoesNotaFiscal.Xml, "nserieSAT"));
                return;
            }

            // Replaces the mod value read earlier: "65" when the product is NFCe, otherwise "55".
            informacoesNotaFiscal.Modelo = dataNota.IdProduto == TipoProduto.NFCe.GetHashCode() ? "65" : "55";
            chave = UtilTransformadores.GetConteudoTag(informacoesNotaFiscal.Xml, "chNFe");
            informacoesNotaFiscal.NfNumero = long.Parse(UtilCommon.GetnfNumeroByChave(chave));
            informacoesNotaFiscal.NfSerie = int.Parse(UtilCommon.GetSerieByChave(chave));
            // For NF-e and NFC-e cancellations the event timestamp dhEvento becomes the emission
            // date.
            informacoesNotaFiscal.DataEmissao = UtilTransformadores.GetConteudoTag(informacoesNotaFiscal.Xml, "dhEvento");
        }
        finally
        {
            // Runs even when a parse above throws, so Cnpj is taken from whatever key was read. It
            // is taken from "" if the key lookup itself failed, and the exception still propagates
            // to the caller.
            informacoesNotaFiscal.Cnpj = UtilCommon.GetCNPJByChave(chave);
        }
    }

    /// <summary>
    /// Builds the identifying data for any processing type, and parse failures here throw into the
    /// caller's catch. A mod of "59" marks a SAT coupon and switches to SAT tag names.
    /// </summary>
    private static InformacoesNotaFiscal ExtractDataFromXml(Models.DataNota dataNota, string xml)
    {
        var mod = UtilTransformadores.GetConteudoTag(xml, "mod");
        var informacoesNotaFiscal = new InformacoesNotaFiscal
        {
            Xml = UtilTransformadores.GetXmlSemEspaco(xml),
            IndicaSat = mod == "59",
            DataEmissao = UtilTransformadores.GetConteudoTag(xml, "dhEmi"),
            Modelo = mod,
            IdProduto = dataNota.IdProduto,
        };

        // Cancellations read a different XML shape, so they are handled entirely by
        // ExtractDataCancelamentoFromXml.
        if (dataNota.TipoProcessamento == TipoProcessamento.Cancelamento.GetHashCode())
        {
            ExtractDataCancelamentoFromXml(dataNota, informacoesNotaFiscal);
            return informacoesNotaFiscal;
        }

        if (informacoesNotaFiscal.IndicaSat)
        {
            informacoesNotaFiscal.DataEmissao = UtilTransformadores.GetConteudoTag(xml, "dEmi");
            // SAT CNPJ is read inside the emit element only.
            informacoesNotaFiscal.Cnpj = UtilTransformadores.GetConteudoTag(UtilTransformadores.GetConteudoTag(xml, "emit"), "CNPJ");
            informacoesNotaFiscal.NfNumero = long.Parse(UtilTransformadores.GetConteudoTag(xml, "nCFe"));
            informacoesNotaFiscal.NfSerie = int.Parse(UtilTransformadores.GetConteudoTag(xml, "nserieSAT"));
            return informacoesNotaFiscal;
        }

        // Falls back to the receipt timestamp when the document carries no dhEmi.
        if (string.IsNullOrEmpty(informacoesNotaFiscal.DataEmissao))
            informacoesNotaFiscal.DataEmissao = UtilTransformadores.GetConteudoTag(xml, "dhRecbto");

        // Unlike the SAT branch this is not scoped to emit; it takes whatever CNPJ tag
        // GetConteudoTag finds.
        informacoesNotaFiscal.Cnpj = UtilTransformadores.GetConteudoTag(xml, "CNPJ");
        var novaNF = UtilTransformadores.GetConteudoTag(xml, "nNF");
        // A voiding XML has no nNF, only the start of its number range in nNFIni.
        if (string.IsNullOrEmpty(novaNF))
            novaNF = UtilTransformadores.GetConteudoTag(xml, "nNFIni");

        informacoesNotaFiscal.NfNumero = long.Parse(novaNF);
        informacoesNotaFiscal.NfSerie = int.Parse(UtilTransformadores.GetConteudoTag(xml, "serie"));

        // For a result submission the payload is rebuilt as an nfeProc envelope (version 4.00,
        // portalfiscal namespace) holding the NFe and protNFe pieces of the space-stripped XML.
        if (dataNota.TipoProcessamento == TipoProcessamento.Resultado.GetHashCode())
        {
            var xmlNfe = UtilTransformadores.GetConteudoTag(informacoesNotaFiscal.Xml, "NFe");
            var _xmlProtNFe = UtilTransformadores.GetConteudoTag(informacoesNotaFiscal.Xml, "protNFe");
            informacoesNotaFiscal.Xml = "<nfeProc versao=\"4.00\" xmlns=\"http://www.portalfiscal.inf.br/nfe\">" + xmlNfe + _xmlProtNFe + "</nfeProc>";
        }

        return informacoesNotaFiscal;
    }

    /// <summary>
    /// Any exception inside the first try is caught, so the method reports failures only through
    /// its return value and the tracking row.
    /// </summary>
    public string TryTransferXmlToSAPRepository(Models.DataNota dataNota)
    {
        var comunicacao = new Comunicacao(new DadosAutorizacaoBll(), _db, _logger);
        // Stays Pendente unless a SAP reply is parsed; it is what the helpers store on the row
        // before the call.
        var statusSincronizacaoSap = StatusSincronizacaoSap.Pendente;

        var indicaError = false;
        string? retornoIntegraSap = null;
        IntegracaoSap? notaIntegracao = null;

        try
        {
            var indicaCancelamento = dataNota.TipoProcessamento == TipoProcessamento.Cancelamento.GetHashCode();
            var indicaInutilizacao = dataNota.TipoProcessamento == TipoProcessamento.Inutilizacao.GetHashCode();

            var xml = UnpackXmlProcessing(dataNota, indicaCancelamento);
            if (string.IsNullOrEmpty(xml))
            {
                var retornoPadrao = new RetornoPadrao { xMotivo = "Falta XML para Integração" };
                _logger.LogAsInformation("", retornoPadrao);
                return JsonSerializerHelper.Serialize(retornoPadrao);
            }

            var informacoesNotaFiscal = ExtractDataFromXml(dataNota, xml);

            // An empty CNPJ is the only validity check on the extracted data.
            if (string.IsNullOrEmpty(informacoesNotaFiscal.Cnpj))
            {
                var retornoPadrao = new RetornoPadrao { xMotivo = "XML não é válido para Integração." };
                _logger.LogAsInformation("", retornoPadrao);
                return JsonSerializerHelper.Serialize(retornoPadrao);
            }

            if (string.IsNullOrEmpty(informacoesNotaFiscal.DataEmissao))
                informacoesNotaFiscal.DataEmissao = DateTime.Now.ToString("yyyy-MM-dd");

            // Reduces any ISO-style value to yyyyMMdd: dashes removed, first 8 characters kept, so
            // a time part is dropped. A value shorter than 8 characters after removal throws and
            // is reported through the catch.
            informacoesNotaFiscal.DataEmissao = informacoesNotaFiscal.DataEmissao.Replace("-", "").Substring(0, 8);

            var emit = _emitBLL.GetEmitByCNPJ(informacoesNotaFiscal.Cnpj);
            if (emit is null)
            {
                var retornoPadrao = new RetornoPadrao { xMotivo = "Emissor não cadastro no BD" };
                _logger.LogAsInformation("", retornoPadrao);
                return JsonSerializerHelper.Serialize(retornoPadrao);
            }

            // Provides Usuario_API_SAP, passed to the HTTP call.
            var dadosEmissor = JsonSerializerHelper.Deserialize<DadosEmissor>(emit.dadosEmissor);

            (retornoIntegraSap, notaIntegracao) = CheckWhetherIntegrationShouldBePerformed(informacoesNotaFiscal, dataNota, statusSincronizacaoSap);
            // A reason from the check means no SAP call. The helpers always pair a reason with a
            // null row, so the write-back below is skipped too.
            if (!string.IsNullOrEmpty(retornoIntegraSap))
            {
                var retornoPadrao = new RetornoPadrao { xMotivo = retornoIntegraSap };
                _logger.LogAsInformation("", retornoPadrao);
                return JsonSerializerHelper.Serialize(retornoPadrao);
            }

            var clsIntegracao = new ListaIntegracaoSap();

            // Cancellation and voiding send one cupomfiscal with the XML in xmlProc; other types
            // send a one-entry cuponsfiscais list with it in xmlNfe. StrIntegracao relies on only
            // one of the two being set.
            if (indicaCancelamento || indicaInutilizacao)
            {
                clsIntegracao.cupomfiscal = new Cupomfiscal
                {
                    cnpjEmitente = informacoesNotaFiscal.Cnpj,
                    modeloDocFiscal = informacoesNotaFiscal.Modelo,
                    numCupomFiscal = $"{informacoesNotaFiscal.NfNumero}",
                    numSerie = $"{informacoesNotaFiscal.NfSerie}",
                    dataEmissao = informacoesNotaFiscal.DataEmissao,
                    xmlProc = informacoesNotaFiscal.Xml.ToBase64Encode(),
                };
            }
            else
            {
                clsIntegracao.cuponsfiscais = new List<Cuponsfiscais>
                {
                    new()
                    {
                        cnpjEmitente = informacoesNotaFiscal.Cnpj,
                        modeloDocFiscal = informacoesNotaFiscal.Modelo,
                        numCupomFiscal = $"{informacoesNotaFiscal.NfNumero}",
                        numSerie = $"{informacoesNotaFiscal.NfSerie}",
                        dataEmissao = informacoesNotaFiscal.DataEmissao,
                        xmlNfe = informacoesNotaFiscal.Xml.ToBase64Encode(),
                    },
                };
            }

            var bodySap = StrIntegracao(clsIntegracao, dataNota.TipoIntegracao);

            // Path relative to EnderecoApiSap. For CNPJ C, number 123 and series 1: a cancellation
            // gives "1/C/123/1", a voiding "2/C/123/1", anything else just "C".
            var uri = "";
            if (indicaCancelamento || indicaInutilizacao)
                uri += (indicaCancelamento ? "1" : "2") + "/";

            uri += informacoesNotaFiscal.Cnpj;
            if (indicaCancelamento || indicaInutilizacao)
                uri += $"/{informacoesNotaFiscal.NfNumero}/{informacoesNotaFiscal.NfSerie}";

            // Makes sure the base address ends with '/' before the path is appended; this changes
            // dataNota itself. An empty address throws here and is reported through the catch.
            if (dataNota.EnderecoApiSap[dataNota.EnderecoApiSap.Length - 1] != '/')
                dataNota.EnderecoApiSap += "/";

            // Times only the HTTP call; the elapsed time is logged with the reply.
            var stopwatch = new Stopwatch();
            stopwatch.Start();

            // PUT for cancellation and voiding, POST for everything else.
            var jsonRetorno = comunicacao.ExecutaHttpSAP((indicaCancelamento || indicaInutilizacao) ? TipoHttp.PUT : TipoHttp.POST, dataNota.EnderecoApiSap, uri, bodySap, "application/json", dadosEmissor.Usuario_API_SAP);
            jsonRetorno = jsonRetorno.Replace("\r", "");
            jsonRetorno = jsonRetorno.Replace("\n", "");
            _logger.LogAsInformation($"TimeIntegration {stopwatch.Elapsed.Duration()} {jsonRetorno}", dataNota);

            string? statusProcessamento;
            // Cancellation and voiding replies are a single object; others are a list whose first
            // entry decides.
            if (indicaCancelamento || indicaInutilizacao)
            {
                statusProcessamento = JsonSerializerHelper.Deserialize<RetornoSap>(jsonRetorno)!.StatusProcessamento;
            }
            else
            {
                var arrRetorno = JsonSerializerHelper.Deserialize<IList<RetornoSap>>(jsonRetorno);
                statusProcessamento = arrRetorno?.FirstOrDefault()?.StatusProcessamento;
            }
            // Only "E" keeps the row pending. Any other value, including a missing or unparsable
            // status, marks it Enviado.
            if (statusProcessamento == "E")
                statusSincronizacaoSap = StatusSincronizacaoSap.Pendente;
            else
                statusSincronizacaoSap = StatusSincronizacaoSap.Enviado;

            // Reached only when no exception occurred before this point.
            dataNota.ProcessoFinalizado = true;
        }
        catch (Exception ex)
        {
            // The exception message becomes the returned reason and is stored on the row below.
            indicaError = true;
            retornoIntegraSap = ex.Message;
            _logger.LogAsError(ex, "Erro inesperado");
        }
        // Separate try so a failure saving the outcome is logged without changing the return
        // value.
        try
        {
            if (notaIntegracao is not null)
            {
                // On success the window ends now; after an error it is pushed 60 minutes ahead.
                notaIntegracao.data_fim = !indicaError ? DateTime.Now : DateTime.Now.AddMinutes(60);

                // Cancellations record their result in the event columns so the authorization
                // columns keep their own status.
                if (dataNota.TipoProcessamento == TipoProcessamento.Cancelamento.GetHashCode())
                {
                    notaIntegracao.RetornoEvento = retornoIntegraSap;
                    notaIntegracao.StatusSincronizacaoSAPEv = statusSincronizacaoSap.GetHashCode();
                }
                else
                {
                    notaIntegracao.Retorno = retornoIntegraSap;
                    notaIntegracao.StatusSincronizacaoSAP = statusSincronizacaoSap.GetHashCode();
                }
                _integracaoSAPBLL.Atualizar(notaIntegracao);
            }
        }
        catch (Exception ex)
        {
            _logger.LogAsError(ex, "Erro inesperado");
        }

        return !string.IsNullOrEmpty(retornoIntegraSap) ? JsonSerializerHelper.Serialize<RetornoPadrao>(new RetornoPadrao { xMotivo = retornoIntegraSap }) : null;
    }

    /// <summary>
    /// Finds the tracking row by CNPJ, product, number and series. Missing rows and cancellations
    /// go to dedicated helpers; otherwise the rules below decide. A non-null reason means stop, and
    /// a row means proceed and update it later.
    /// </summary>
    private (string?, IntegracaoSap?) CheckWhetherIntegrationShouldBePerformed(InformacoesNotaFiscal informacoesNotaFiscal, Models.DataNota dataNota, StatusSincronizacaoSap statusSincronizacaoSap)
    {
        var nota = _integracaoSAPBLL.GetIntegracaoSAP()
            .Where(f => f.CNPJ == informacoesNotaFiscal.Cnpj && f.Id_produto == informacoesNotaFiscal.IdProduto &&
                        f.NumeroNota == informacoesNotaFiscal.NfNumero && f.Serie == informacoesNotaFiscal.NfSerie).FirstOrDefault();

        if (nota is null)
        {
            return NoteIntegrationDoesNotExist(informacoesNotaFiscal, dataNota, statusSincronizacaoSap);
        }

        if (dataNota.TipoProcessamento == TipoProcessamento.Cancelamento.GetHashCode())
        {
            return NoteIntegrationIsCancellation(nota, dataNota, statusSincronizacaoSap);
        }

        // Set only on the two paths that return the row, so the finally block refreshes the row
        // just when the integration will go ahead.
        bool bUpdated = false;
        try
        {
            // When no new record is wanted, the existing row is reused without the status checks
            // below.
            if (!dataNota.GravarNovoRegistro)
            {
                bUpdated = true;
                return (null, nota);
            }

            // Rows whose SEFAZ status is already final for authorization or voiding are not sent
            // again.
            if (ConstsCommon.CodStatusFinalAutorizacao.Contains(nota.Cod_Status_Sefaz))
                return ("Status atual da Nota já esta em processo final de Autorização", null);

            if (ConstsCommon.CodStatusFinalInutilizacao.Contains(nota.Cod_Status_Sefaz))
                return ("Status atual da Nota já esta em processo final de Inutilização", null);

            // A repeat of the same SEFAZ status is refused unless ForcarAtualizacao is set.
            if (!dataNota.ForcarAtualizacao && nota.Cod_Status_Sefaz == dataNota.CodStatusSefaz)
            {
                return ("XML Rejeitado igual ao último enviado", null);
            }

            bUpdated = true;
            return (null, nota);
        }
        finally
        {
            // Saves before the SAP call: new start time, end 2 minutes ahead, incoming status and
            // XML, and the sync status passed in by the caller.
            if (bUpdated)
            {
                nota.data_inicio = DateTime.Now;
                nota.data_fim = DateTime.Now.AddMinutes(2);
                nota.Cod_Status_Sefaz = dataNota.CodStatusSefaz;
                nota.xml = dataNota.Xml;
                nota.StatusSincronizacaoSAP = statusSincronizacaoSap.GetHashCode();
                _integracaoSAPBLL.Atualizar(nota);
            }
        }
    }

    /// <summary>
    /// Without a row, integration only starts when GravarNovoRegistro allows creating one.
    /// </summary>
    private (string?, IntegracaoSap?) NoteIntegrationDoesNotExist(InformacoesNotaFiscal informacoesNotaFiscal, Models.DataNota dataNota, StatusSincronizacaoSap StatusSincronizacaoSap)
    {
        if (!dataNota.GravarNovoRegistro)
        {
            return ("Não existe registro para Integração", null);
        }

        var notaIntegracao = new IntegracaoSap
        {
            CNPJ = informacoesNotaFiscal.Cnpj,
            Id_produto = informacoesNotaFiscal.IdProduto,
            NumeroNota = informacoesNotaFiscal.NfNumero,
            Serie = informacoesNotaFiscal.NfSerie,
            Tipo_Processamento = dataNota.TipoProcessamento,
            data_inicio = DateTime.Now,
            data_fim = DateTime.Now.AddMinutes(2),
            Cod_Status_Sefaz = dataNota.CodStatusSefaz,
            xml = dataNota.Xml,
            StatusSincronizacaoSAP = StatusSincronizacaoSap.GetHashCode()
        };

        // A cancellation arriving first stores its event XML and event status on the new row.
        if (dataNota.TipoProcessamento == TipoProcessamento.Cancelamento.GetHashCode())
        {
            notaIntegracao.xmlEvento = dataNota.XmlEvento;
            notaIntegracao.StatusSincronizacaoSAPEv = StatusSincronizacaoSap.GetHashCode();
        }
        // The saved instance returned by Salvar is what the caller updates afterwards.
        notaIntegracao = _integracaoSAPBLL.Salvar(notaIntegracao);

        // The row is kept, but a cancellation cannot be sent before its authorization, so a wait
        // reason is returned.
        if (dataNota.TipoProcessamento == TipoProcessamento.Cancelamento.GetHashCode())
        {
            return ("Aguardar Integração da Autorização", null);
        }
        return (null, notaIntegracao);
    }

    /// <summary>
    /// Handles a cancellation for an existing row: refuses if the event was already sent, otherwise
    /// stores the event data and saves.
    /// </summary>
    private (string?, IntegracaoSap?) NoteIntegrationIsCancellation(IntegracaoSap notaIntegracao, Models.DataNota dataNota, StatusSincronizacaoSap statusSincronizacaoSap)
    {
        if (notaIntegracao.StatusSincronizacaoSAPEv == StatusSincronizacaoSap.Enviado.GetHashCode())
        {
            return ("XML de Cancelamento já integrado", null);
        }

        notaIntegracao.data_fim = DateTime.Now.AddMinutes(2);
        notaIntegracao.Cod_Status_Sefaz = dataNota.CodStatusSefaz;
        notaIntegracao.xml = dataNota.Xml;
        notaIntegracao.xmlEvento = dataNota.XmlEvento;
        notaIntegracao.StatusSincronizacaoSAPEv = statusSincronizacaoSap.GetHashCode();
        _integracaoSAPBLL.Atualizar(notaIntegracao);

        // The event is sent only once the authorization is no longer pending; until then the
        // caller gets a wait reason.
        if (notaIntegracao.StatusSincronizacaoSAP == StatusSincronizacaoSap.Pendente.GetHashCode())
        {
            return ("Aguardar Integração da Autorização", null);
        }

        return (null, notaIntegracao);
    }

    /// <summary>
    /// Integration types 0 and 1 send the object as JSON, with null members omitted so that only
    /// one of cupomfiscal or cuponsfiscais appears. Other types send the base64 XML as the raw
    /// body: the first list entry's, or the single cupomfiscal's for a cancellation or voiding.
    /// </summary>
    private static string StrIntegracao(ListaIntegracaoSap clsIntegracao, int tipoIntegracao)
    {
        var settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
        };

        if (tipoIntegracao == 0 || tipoIntegracao == 1)
            return JsonConvert.SerializeObject(clsIntegracao, settings);

        return clsIntegracao.cuponsfiscais?[0].xmlNfe ?? clsIntegracao.cupomfiscal.xmlProc;
    }

    /// <summary>
    /// Cancellations carry their XML in XmlEvento, other types in Xml. An empty result makes the
    /// caller answer "Falta XML para Integração".
    /// </summary>
    private static string? UnpackXmlProcessing(Models.DataNota dataNota, bool indicaCancelamento)
    {
        string? xml;
        if (indicaCancelamento)
            xml = dataNota.XmlEvento!.DecodeToZIP();
        else
            xml = dataNota.Xml!.DecodeToZIP();

        return xml;
    }

    /// <summary>
    /// Both BLL objects are built on the same context passed in here.
    /// </summary>
    public TransferDataToRepositoryResolve(ClientCoreDBContext db, ILoggerAdapter logger)
    {
        _db = db;
        _logger = logger;

        _integracaoSAPBLL = new IntegracaoSapBll(_db);
        _emitBLL = new EmitBll(_db);
    }
}
