/*
 * Carries out NF-e operations by validating each request, opening a Comunicacao and posting JSON,
 * or a zipped URL-encoded JSON form field, to NFWebApi or MIDWebApi routes, then deserializing the
 * reply. Most public methods follow the same order: ValidateDataBeforeSending, then a new
 * Comunicacao with RetornaDadosComunicacao, then ExecutaHttp. A non-null result from either of the
 * first two steps is returned as the error, and exceptions are mapped to ERRO_INESPERADO. State
 * lives in instance members such as retorno, comunicacao, _dadosAutorizacao, emissor and
 * UrlEspecifica, so each call overwrites what the previous one left. Depending on the operation,
 * the reply may then flag an emitter reload, be recorded through Salva_Retorno_Autorizacao, be
 * rendered by GetDanfe and be written to disk by Salva_Danfe_XML.
 */
using Client.BLL.Common;
using Client.BLL.Infrastructure;
using Client.BLL.Models;
using Client.BLL.Validacao;
using Client.BMD;
using Client.BMD.Context;
using Client.Common;
using Client.Common.Exceptions;
using Client.Common.External;
using Client.Common.External.Model;
using Client.Common.Helpers;
using Client.Common.Interfaces;
using Client.Common.Models;
using Client.DAL;
using Client.Tools.Extensions;
using Client.Tools.IO;
using DanfeGenerator.Interfaces;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;
using MidaZa.Domain.Models.RequestPayload.Consulta;
using MidaZa.Domain.Models.RequestPayload.Inutilizacao;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Web;

namespace Client.BLL.Produtos
{
    /// <summary>
    /// Product implementation for NF-e. The Manifesta, ManifestaSemNFe, ManifestaXml,
    /// ManifestaXmlSemNFe, RecebeNF and GetValidadeCertificado members only throw
    /// NotSupportedException, so a caller reaching this type through those interfaces gets an
    /// exception rather than a result.
    /// </summary>
    public class NFe : AbstractProduto, IOperacoes, ICancela, IConsulta, IInutiliza, IManifesta, IManifestaXml, IRecebeNF
    {
        /// <summary>
        /// Canhoto layout passed to the DANFE generator when the request's Personalizacao gives no
        /// positive Canhoto value.
        /// </summary>
        private const int danfePadrao = 0;
        /// <summary>
        /// Product id used to filter stored results, contingency records and numbering queries to
        /// NF-e. GetHashCode on an enum value yields its underlying integer, so this is the numeric
        /// value of TipoProduto.NFe.
        /// </summary>
        private readonly int idProdutoC = TipoProduto.NFe.GetHashCode();
        /// <summary>
        /// Used by AutorizaDpec to load and update contingency records. It is a separate instance
        /// from _autorizacoesPendentesBLL, although both are built on the same context.
        /// </summary>
        private readonly AutorizacoesPendentesBll _autorizacoesPendentes;
        /// <summary>
        /// Queried by GetUltimaNota for the highest locally recorded note number per emitter,
        /// product and series.
        /// </summary>
        private readonly AutorizacoesPendentesBll _autorizacoesPendentesBLL;
        /// <summary>
        /// Creates the report generator for whichever DANFE type GetDanfe selects.
        /// </summary>
        private readonly IDanfeFactory _danfeGeneratorFactory;
        /// <summary>
        /// Passed only to the UtilCommon built in GeraEventoConciliacaoFinanceiraAsync.
        /// </summary>
        private readonly IHttpClientEvo _httpClientEvo;
        /// <summary>
        /// Queried by GetUltimaNota together with pending authorizations, so numbers from
        /// interrupted processes also count toward the last number.
        /// </summary>
        private readonly NotaProcessoIncompletoBll _notaProcessoIncompletoBLL;
        /// <summary>
        /// Source of stored results from earlier operations. The authorize, cancel, correction and
        /// single-number Inutiliza paths look up the matching row here to reuse its
        /// URL_Autorizacao.
        /// </summary>
        private readonly RetornoAutorizacoesBll _retornoAutorizacoesBLL;
        /// <summary>
        /// Authorization URL taken from a stored result. It is only ever overwritten with a
        /// non-empty value, so it keeps its last value across later calls on the same instance, and
        /// Verifica_Servidor_URL_Utilizada keeps applying it.
        /// </summary>
        private string sURL_Ultima_Consulta = "";

        /// <summary>
        /// Builds every helper BLL on the same database context that is handed to the base
        /// constructor, so all reads and writes made by this class share one context. _logger and
        /// _configuracoesBLL are also set here, before any operation uses them.
        /// </summary>
        public NFe(ClientCoreDBContext db, ILoggerAdapter logger, IDanfeFactory danfeGeneratorFactory, IHttpClientEvo httpClientEvo) : base(db, logger, danfeGeneratorFactory)
        {
            this._logger = logger;
            this._configuracoesBLL = new ConfiguracoesBll(this._db);
            this._retornoAutorizacoesBLL = new RetornoAutorizacoesBll(this._db);
            this._autorizacoesPendentes = new AutorizacoesPendentesBll(this._db);
            _autorizacoesPendentesBLL = new AutorizacoesPendentesBll(_db);
            _notaProcessoIncompletoBLL = new NotaProcessoIncompletoBll(_db);
            _danfeGeneratorFactory = danfeGeneratorFactory;
            _httpClientEvo = httpClientEvo;
        }

        /// <summary>
        /// Copies values from DanfeParams onto same-named public instance properties of the request
        /// object. A null parameter set leaves the request unchanged. Only values that are non-null
        /// and differ from their type's default are copied, so a zero number or a false flag in
        /// DanfeParams never overrides what the request already holds.
        /// </summary>
        private static void AtualizarDadosComDanfeParams<T>(DanfeParams parametros, T classe)
        {
            if (parametros == null)
                return;

            // Uses the static type T, so a property that exists only on a derived runtime type of
            // classe is not found.
            var tipoClasse = typeof(T);
            var propriedadesParametros = typeof(DanfeParams).GetProperties();

            foreach (PropertyInfo parametro in propriedadesParametros)
            {
                var valorParametro = parametro.GetValue(parametros);
                // IgnoreCase lets a parameter property match a request property whose name differs
                // only in letter case.
                var propriedadeClasse = tipoClasse.GetProperty(parametro.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);

                // Se a propriedade existir na classe e o valor não for null, verifica o valor
                if (propriedadeClasse != null && valorParametro != null)
                {
                    // Se o valor não é o padrão do tipo, atualiza
                    if (!EqualityComparer<object>.Default.Equals(valorParametro, GetDefault(parametro.PropertyType)))
                    {
                        // For example, if DanfeParams carried TpDanfe set to 2 and the request had
                        // a TpDanfe property, the request's value would become 2. Had the
                        // parameter been 0, the request would keep its own value.
                        propriedadeClasse.SetValue(classe, valorParametro);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the value a property of the given type holds when unset. For value types this is
        /// a zeroed instance (0, false or a default struct); for other types it is null. For a
        /// Nullable type, Activator.CreateInstance yields null, so any non-null nullable value
        /// counts as set and is copied.
        /// </summary>
        private static object GetDefault(Type type)
        {
            if (type.IsValueType)
                return Activator.CreateInstance(type);
            return null;
        }

        /// <summary>
        /// Metodo responsavel por gerar a danfe
        /// </summary>
        private void GetDanfe(string sXML, int tpDanfe, int extensaoDanfe, bool imprimirMarcaDagua = false, Personalizacao personalizacaoDanfe = null)
        {
            // Renders the DANFE for an XML and stores the bytes in retorno.Danfe, so retorno must
            // already hold the reply the XML came from. An empty XML returns at once and leaves
            // retorno.Danfe untouched. The report type follows tpDanfe, the format follows
            // extensaoDanfe, and emitter settings decide item values, footer and message.
            if (string.IsNullOrEmpty(sXML))
                return;

            // Start time for the duration that is logged once rendering succeeds.
            DateTime TempoInicioDanfe = DateTime.Now;
            try
            {
                // The emitter is found by the CNPJ inside the emit tag. Its stored dadosEmissor
                // JSON supplies the print settings, and its Logo_Imagem becomes the DANFE logo.
                // Any failure in these lookups ends in the catch below, and no DANFE is produced.
                string emit = sXML.GetConteudoTag("emit");
                var emitente = _emitBLL.GetEmitByCNPJ(emit.GetConteudoTag("CNPJ"));
                var dadosEmissor = JsonSerializerHelper.Deserialize<DadosEmissor>(emitente.dadosEmissor);

                // Item values are printed only when the emitter's MensagemImpressao asks for them;
                // a missing setting counts as no. The footer is printed whenever RodapeDanfe
                // exists, regardless of its content.
                var imprimirValoresItens = dadosEmissor?.MensagemImpressao?.GerarValoresItens ?? false;
                var imprimirRodape = dadosEmissor?.RodapeDanfe != null;

                try
                {
                    // Signature nodes are stripped before rendering. If stripping fails, rendering
                    // continues with the XML as received.
                    sXML = sXML.RemoveNodeAssinaturaResposta();
                }
                catch { }

                // PDF is the default. Only an extensaoDanfe equal to the PNG value switches to
                // PNG, so any other number still renders a PDF.
                var format = RenderReportFormat.PDF.ToString();

                if (extensaoDanfe == ExtensaoDanfe.PNG.GetHashCode())
                    format = RenderReportFormat.PNG.ToString();

                // Canhoto takes the request's value only when it is greater than zero. With
                // Canhoto 2 the generator gets 2, while 0, a negative value or a missing
                // Personalizacao falls back to danfePadrao (0). OcultarValorTotal defaults to
                // false, and ImprimeVlrNfe is always on.
                var dadosDanfe = new DanfeGenerator.Models.DadosDanfe
                {
                    Xml = sXML,
                    LogoBinary = emitente.Logo_Imagem,
                    Mensagem = "",
                    GerarValoresItens = imprimirValoresItens,
                    RenderReportFormat = format,
                    ImprimeRodape = imprimirRodape,
                    ImprimeMarcaDagua = imprimirMarcaDagua,
                    ImprimeVlrNfe = true,
                    Customizacao = new DanfeGenerator.Models.CustomizacaoDanfe
                    {
                        Canhoto = personalizacaoDanfe?.Canhoto > 0 ? personalizacaoDanfe.Canhoto : danfePadrao,
                        OcultarValorTotal = personalizacaoDanfe?.OcultarValorTotal ?? false,
                    }
                };

                // The printed message comes from the reply's MensagemInteresse only when the
                // emitter enables printing and both codes match. Otherwise it stays empty.
                if (dadosEmissor?.MensagemImpressao is not null
                    && dadosEmissor.MensagemImpressao.ImprimeMensagem
                    && retorno.MensagemInteresse is not null
                    && retorno.MensagemInteresse.Codigo == dadosEmissor.MensagemImpressao.Codigo)
                {
                    dadosDanfe.Mensagem = retorno.MensagemInteresse.Descricao;
                }

                // tpDanfe picks the layout. NFCE, NFCESIMPLIFICADA, CUPOM_TERMICO_NFCE and NFES
                // each map to their own DanfeType, and every other value gets the standard
                // NFeDanfe.
                if (tpDanfe == TipoEmissaoDanfe.NFCE.GetHashCode())
                {
                    retorno.Danfe = _danfeGeneratorFactory.Create(DanfeGenerator.Models.DanfeType.NFePaisagem).GetReportBytes(dadosDanfe);
                }
                else if (tpDanfe == TipoEmissaoDanfe.NFCESIMPLIFICADA.GetHashCode())
                {
                    retorno.Danfe = _danfeGeneratorFactory.Create(DanfeGenerator.Models.DanfeType.NFeDanfeSimplificado).GetReportBytes(dadosDanfe);
                }
                else if (tpDanfe == TipoEmissaoDanfe.CUPOM_TERMICO_NFCE.GetHashCode())
                {
                    retorno.Danfe = _danfeGeneratorFactory.Create(DanfeGenerator.Models.DanfeType.NFeEtiqueta).GetReportBytes(dadosDanfe);
                }
                else if (tpDanfe == TipoEmissaoDanfe.NFES.GetHashCode())
                {
                    retorno.Danfe = _danfeGeneratorFactory.Create(DanfeGenerator.Models.DanfeType.NFeEtiquetaSC).GetReportBytes(dadosDanfe);
                }
                else
                {
                    retorno.Danfe = _danfeGeneratorFactory.Create(DanfeGenerator.Models.DanfeType.NFeDanfe).GetReportBytes(dadosDanfe);
                }

                // Logged only on success, after the bytes are already in retorno.
                _logger.LogAsInformation("Tempo Gerar Danfe " + InfrastructureUtil.Tempo_Processamento(TempoInicioDanfe), "GetDanfe");
            }
            catch (Exception ex)
            {
                // Rendering errors are logged and swallowed, so the calling operation still
                // returns its reply; retorno.Danfe is not set by this call, and Salva_Danfe_XML
                // gets no new DANFE to write.
                _logger.LogAsError(ex, "Erro ao gerar danfe", ex, true);
            }
        }

        /// <summary>
        /// Método para tratar o retorno do SEFAZ
        /// </summary>
        /// <param name="retorno">Recebe o retorno para ser tratado</param>
        private void ProcessaRetorno(RetornoPadrao retorno)
        {
            // Post-processing used by the conciliation path. It flags an emitter reload when the
            // reply carries a newer DataAlteracao, and it records a consumption block.
            // AtualizaEmissores is reassigned only when both stamps exist; otherwise it keeps
            // whatever value it already had.
            if (retorno.DataAlteracao != null)
            {
                if (this.DataAlteracao != null)
                {
                    // Both stamps are formatted as yyyyMMddHHmmss and parsed to long, so numeric
                    // order equals time order to the second. Equal stamps give false; a later
                    // reply stamp gives true.
                    AtualizaEmissores = ((long.Parse(this.DataAlteracao?.ToString("yyyyMMddHHmmss"))) <
                    (long.Parse(retorno.DataAlteracao?.ToString("yyyyMMddHHmmss"))));
                }
            }

            // While AtualizaEmissores is true, every processed reply sets RecarregarCnpj to the
            // current emitter's CnpjCpf.
            if (AtualizaEmissores)
            {
                this.RecarregarCnpj = emissor.CnpjCpf;
            }

            var configuracao = _configuracoesBLL.GetConfiguracoes();

            // When the service reports DesvioConsumoIndevido, the current time is stored as
            // BloqueioConsumoIndevido and persisted through UpdateConfiguracoes.
            if (retorno.DesvioConsumoIndevido)
            {
                configuracao.BloqueioConsumoIndevido = DateTime.Now;
                _configuracoesBLL.UpdateConfiguracoes(configuracao);
            }
        }

        /// <summary>
        /// Salva danfe e xml em disco
        /// </summary>
        private void Salva_Danfe_XML(bool? DevolveXml, string sDiretorio_Danfe, string sDiretorio_XML, string xmlDescompactado, int extensaoDanfe)
        {
            // Writes the DANFE bytes and the XML to the configured folders and trims the reply.
            // Callers pass empty paths when Permite_Salvar_XML_Danfe is not 1, which disables
            // writing but not trimming. An empty xmlDescompactado skips everything, including the
            // trimming, so the reply's XmlCompactado is then left as it is.
            DateTime inicioTempoDanfe = DateTime.Now;
            bool SalvouDanfe = false;

            if (!string.IsNullOrEmpty(xmlDescompactado))
            {
                bool boolSalvar_XML = false;
                String Caminho;
                string nomeArq = "";

                try
                {
                    // Missing folders are created first so that the existence checks below
                    // succeed. If creation fails, control jumps to the catch before boolSalvar_XML
                    // is set, so the XML is not written either.
                    if ((!string.IsNullOrEmpty(sDiretorio_Danfe)) && (!Directory.Exists(sDiretorio_Danfe)))
                        Directory.CreateDirectory(sDiretorio_Danfe);

                    if ((!string.IsNullOrEmpty(sDiretorio_XML)) && (!Directory.Exists(sDiretorio_XML)))
                        Directory.CreateDirectory(sDiretorio_XML);

                    // The DANFE is written whenever its folder is usable; the XML also needs
                    // DevolveXml to be true.
                    bool boolSalvar_Danfe = ((!string.IsNullOrEmpty(sDiretorio_Danfe)) && (Directory.Exists(sDiretorio_Danfe)));
                    boolSalvar_XML = ((!string.IsNullOrEmpty(sDiretorio_XML)) && (Directory.Exists(sDiretorio_XML)) && (DevolveXml.GetValueOrDefault()));

                    // When the caller did not ask for the XML, the compressed copy is dropped from
                    // the reply.
                    if (DevolveXml == null || DevolveXml == false)
                    {
                        retorno.XmlCompactado = null;
                    }

                    // Both files share the name NFe-<chNFe>, with the key taken from the reply,
                    // and get .pdf/.png or .xml appended.
                    nomeArq = "NFe-" + retorno.chNFe;

                    // Salvamos a Danfe como PDF             
                    if (boolSalvar_Danfe)
                    {
                        Caminho = PathExtensions.PathCombineOSPlatform(new[] { sDiretorio_Danfe, nomeArq });
                        if (retorno.Danfe != null)
                        {
                            SalvouDanfe = true;
                            var extensaoArquivo = ".pdf";

                            if (extensaoDanfe == ExtensaoDanfe.PNG.GetHashCode())
                                extensaoArquivo = ".png";

                            // FileMode.Create overwrites any file of the same name, so a repeated
                            // operation on the same key replaces the earlier DANFE.
                            using (FileStream fs = new FileStream(Caminho + extensaoArquivo, FileMode.Create))
                            {
                                fs.Write(retorno.Danfe, 0, retorno.Danfe.Length);
                            }
                            // Only the file name, not the full path, goes into Arquivo_Danfe. The
                            // bytes are cleared from the reply once they are on disk.
                            retorno.Arquivo_Danfe = nomeArq + extensaoArquivo;
                            retorno.Danfe = null;
                        }
                    }
                }
                catch (Exception exDanfe)
                {
                    // A DANFE write error is only logged. The XML step below runs in its own try,
                    // so it is still attempted.
                    _logger.LogAsError(exDanfe, "Erro inesperado");
                }

                //Salvamos o XML
                try
                {
                    if (boolSalvar_XML)
                    {
                        // SalvouDanfe also turns true for the XML, so the timing log covers either
                        // file.
                        SalvouDanfe = true;

                        // The file is overwritten (append false), and the XML is written followed
                        // by a line break.
                        StreamWriter sw = new StreamWriter(PathExtensions.PathCombineOSPlatform(new[] { sDiretorio_XML, nomeArq }) + ".xml", false);
                        sw.WriteLine(xmlDescompactado);
                        sw.Flush();
                        sw.Close();
                        sw.Dispose();
                        retorno.Arquivo_XML = nomeArq + ".xml";
                        // Once the XML is on disk, the reply carries only its file name in
                        // Arquivo_XML, even when DevolveXml was true.
                        retorno.XmlCompactado = null;
                    }
                }
                catch (Exception exXML)
                {
                    _logger.LogAsError(exXML, "Erro inesperado");
                }
            }

            // Timing is logged at trace level only when a file was actually written.
            if (SalvouDanfe)
            {
                _logger.LogAsTrace("Tempo Salvar Danfe/XML " + InfrastructureUtil.Tempo_Processamento(inicioTempoDanfe));
            }
        }

        /// <summary>
        /// Verifica Qual o servidor a ser utilizado
        /// </summary>
        private void Verifica_Servidor_URL_Utilizada()
        {
            // Copies the stored authorization URL into UrlEspecifica. Callers run this before
            // creating Comunicacao, so the URL is already in place at that point. An empty stored
            // URL leaves UrlEspecifica as it was.
            if (!String.IsNullOrEmpty(sURL_Ultima_Consulta))
            {
                this.UrlEspecifica = sURL_Ultima_Consulta;
            }
        }

        /// <summary>
        /// Método para verificar se na pasta raiz tem indicação de teste fim a fim e retornar qual o código a ser usado
        /// </summary>
        /// <returns>Nulo ou o valor verificado para consulta do parâmetro</returns>
        protected override string UtilizaTesteFimAFim(bool ambienteHomologacao)
        {
            // Marker files are checked only in homologation. The working directory is searched for
            // M0020.txt and then 136.txt, and the first one found returns its name without the
            // extension; with both present, M0020 wins. Outside homologation the result is always
            // null.
            if (ambienteHomologacao)
            {
                List<String> lista = new List<string>
                {
                    "M0020",
                     "136"
                };

                foreach (string nomeArquivo in lista)
                {
                    if (File.Exists(PathExtensions.CombineOSPlatform(new[] { AppDirectories.WorkingDirectoryFullPath, nomeArquivo + ".txt" })))
                    {
                        return nomeArquivo;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Metodo responsavel por buscar informações de MAC ADDRESS da maquina
        /// </summary>
        public static string GetMacAddress()
        {
            // Delegates directly to DAL.Util.GetMacAddress.
            return DAL.Util.GetMacAddress();
        }
        #region Interface IOperadoes
        /// <summary>
        /// Método responsável por assinar o xml na sefaz
        /// </summary>
        /// <param name="dadosXml">Xml a ser enviado para assinar</param>
        /// <returns></returns>
        public RetornoPadrao AssinarXML(DadosXml dadosXml)
        {
            // Signing goes through the service. After validation against dadosXml.Cnpj and
            // communication setup, the request is posted as JSON to api/NFWebApi/AssinarXML and
            // the reply is returned as deserialized. Nothing is recorded or written locally.
            DateTime TempoInicio = DateTime.Now;

            _logger.LogAsInformation("DadosXml", dadosXml, false);

            var DadosAutorizacao = new DataAutorizacaoBll();

            // This declares a local retorno, so unlike most operations here, this method does not
            // update the instance retorno.
            RetornoPadrao retorno = base.ValidateDataBeforeSending(dadosXml, ref DadosAutorizacao, dadosXml.Cnpj);
            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio) + this.erroValidacao, retorno);
                return retorno;
            }

            // A new Comunicacao is built per call from _dadosAutorizacao. A non-null
            // RetornaDadosComunicacao result is returned unchanged as the error.
            this.comunicacao = new Comunicacao(this._dadosAutorizacao, this._db, _logger);
            retorno = this.comunicacao.RetornaDadosComunicacao(ref this._dadosAutorizacao);

            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio), retorno);
                return retorno;
            }
            #region Envia para sefaz

            try
            {
                // Any exception from the request or from deserialization becomes ERRO_INESPERADO,
                // carrying the exception message.
                retorno = JsonSerializerHelper.Deserialize<RetornoPadrao>(this.comunicacao.ExecutaHttp(TipoHttp.POST, "api/NFWebApi/AssinarXML", JsonSerializerHelper.Serialize(dadosXml)));
            }
            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro inesperado");
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_INESPERADO, ex.Message);
            }

            // The log includes the total time plus the authentication and authorization times
            // measured by comunicacao.
            _logger.LogAsInformation(
                    InfrastructureUtil.TempoRetornoProcessamento(TempoInicio
                        , comunicacao.Tempo_Autenticacao
                        , comunicacao.Tempo_Autorizacao
                    ), retorno);
            #endregion Envia para sefaz

            return retorno;
        }

        /// <summary>
        /// Envia requisição de ator interessado
        /// </summary>
        /// <param name="dadosEvento">Dados para ator interessado</param>
        /// <returns>Retorno da Sefaz</returns>
        public RetornoPadrao AtorInteressado(DadosCancelamento dadosEvento)
        {
            // Posts the AtorInteressado request as JSON to api/NFWebApi/AtorInteressado and
            // returns the deserialized reply. No key check, result recording or DataAlteracao
            // handling is done for this event.
            DateTime TempoInicio = DateTime.Now;

            _logger.LogAsInformation("DadosCancelamento", dadosEvento, false);

            var DadosAutorizacao = new DataAutorizacaoBll();

            // Validation runs without an explicit CNPJ argument, unlike AssinarXML.
            retorno = base.ValidateDataBeforeSending(dadosEvento, ref DadosAutorizacao);
            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio) + this.erroValidacao, retorno);
                return retorno;
            }

            this.comunicacao = new Comunicacao(this._dadosAutorizacao, this._db, _logger);
            retorno = this.comunicacao.RetornaDadosComunicacao(ref this._dadosAutorizacao);

            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio), retorno);
                return retorno;
            }
            #region Envia para sefaz
            
            try
            {
                retorno = JsonSerializerHelper.Deserialize<RetornoPadrao>(this.comunicacao.ExecutaHttp(TipoHttp.POST, "api/NFWebApi/AtorInteressado", JsonSerializerHelper.Serialize(dadosEvento)));
            }
            catch (Exception ex)
            {
                // Errors here become ERRO_INESPERADO without an error log entry; only the final
                // information log shows them.
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_INESPERADO, ex.Message);
            }

            _logger.LogAsInformation(
                    InfrastructureUtil.TempoRetornoProcessamento(TempoInicio
                        , comunicacao.Tempo_Autenticacao
                        , comunicacao.Tempo_Autorizacao), retorno);
            #endregion Envia para sefaz

            return retorno;
        }

        /// <summary>
        /// Método principar para autorizar uma NFE
        /// </summary>
        /// <param name="dadosXml">Xml a ser enviado para autorizar</param>
        public RetornoPadrao Autoriza(DadosXml dadosXml, bool recebeNFeEntrada = false)
        {
            // Authorizes an NF-e sent as XML. It checks the emission date and key, reuses the URL
            // of any earlier result for the same note, and posts the zipped JSON request. It then
            // records the reply, optionally renders the DANFE, updates the emitter-reload flags
            // and writes files. recebeNFeEntrada only changes the route called.
            DateTime TempoInicio = DateTime.Now;

            _logger.LogAsInformation("DadosXml", dadosXml, false);

            var DadosAutorizacao = new DataAutorizacaoBll();

            // A non-null validation result stops the operation; it is returned with the validation
            // message added to the log line.
            retorno = base.ValidateDataBeforeSending(dadosXml, ref DadosAutorizacao);
            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio) + erroValidacao, retorno);
                return retorno;
            }

            // dhEmi is parsed with its offset and then reduced to its clock time, so the
            // comparison below uses the time exactly as written in the XML.
            var dhEmissao = DateTimeOffset.Parse(dadosXml.Xml.GetConteudoTag("dhEmi")).DateTime;

            int Dias_Retroacao_Emissao_NFe = 0;
            // The emitter's allowed backdating days are negated to build the cutoff. If reading
            // them fails, 0 is used, and only notes dated today or later pass.
            try { Dias_Retroacao_Emissao_NFe = emissor.Dias_Retroacao_Emissao_NFe * -1; } catch { }

            // With Dias_Retroacao_Emissao_NFe at 5, the cutoff is midnight today minus 5 days. A
            // dhEmi six days back is rejected with EMIT_NAOHABILITADO_DATA_RETRO, while one five
            // days back passes at any hour.
            if (dhEmissao < DateTime.Today.AddDays(Dias_Retroacao_Emissao_NFe))
            {
                retorno = msgErros.RetornaErro(CodigosErro.EMIT_NAOHABILITADO_DATA_RETRO, dhEmissao.ToString("dd/MM/yyyy"));
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio), retorno);
                return retorno;
            }

            // The key is read from infNFe's Id attribute with the text NFe removed. An empty
            // result is rejected before any network call.
            if (String.IsNullOrEmpty(dadosXml.Xml.GetConteudoTag("infNFe").GetConteudoAtributoRecursivo("Id").Replace("NFe", "")))
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_CHAVENFE_VAZIO);
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio), retorno);
                return retorno;
            }

            var configuracao = _configuracoesBLL.GetConfiguracoes();

            // DevolveXml is copied before AtualizarDadosComDanfeParams can overwrite request
            // fields. It is put back before files are written, so the caller's own choice governs
            // Salva_Danfe_XML.
            var DevolveXmlTemp = dadosXml.DevolveXml;
            string xmlDescompactado = string.Empty;

            AtualizarDadosComDanfeParams(dadosXml.DanfeParams, dadosXml);

            #region Envia para sefaz
            try
            {
                // The note identity used for the stored-result lookup and recording comes from the
                // CNPJ, serie and nNF tags. A non-numeric serie or nNF throws and ends as
                // ERRO_INESPERADO.
                var sCNPJ = dadosXml.Xml.GetConteudoTag("CNPJ");
                var iSerie = int.Parse(dadosXml.Xml.GetConteudoTag("serie"));
                var iNF = long.Parse(dadosXml.Xml.GetConteudoTag("nNF"));

                // If an earlier result for the same number, series, CNPJ and product has a URL,
                // that URL is carried through sURL_Ultima_Consulta into UrlEspecifica for this
                // call.
                var Autorizacoes = _retornoAutorizacoesBLL.GetRetornoAutorizacoes()
                    .Where(f => f.numeroNota == iNF && f.serie == iSerie && f.cnpj == sCNPJ && f.id_produto == idProdutoC).FirstOrDefault();

                // Se a autorização existe e tem a URL preenchida armazenamos na variável para usarmos na comunicação com a Central
                if (!String.IsNullOrEmpty(Autorizacoes?.URL_Autorizacao))
                {
                    sURL_Ultima_Consulta = Autorizacoes.URL_Autorizacao;
                }

                Verifica_Servidor_URL_Utilizada();

                // comunicacao is created only after UrlEspecifica has been set. Right after,
                // SomenteUrlCentral is turned on whenever RELACAO_CNPJ.txt exists in the working
                // directory, and this is checked again on each call.
                comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);

                //2.0 ativamos o somente URL para a comunicação com a central
                SomenteUrlCentral =
                File.Exists(PathExtensions.CombineOSPlatform(new[] { AppDirectories.WorkingDirectoryFullPath, "RELACAO_CNPJ.txt" }));

                // A non-null result skips the send. retorno then holds that error and flows
                // through the common tail, which writes no files because xmlDescompactado is still
                // empty.
                retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);

                if (retorno == null)
                {
                    // With recebeNFeEntrada, the route becomes
                    // api/NFWebApi/EnviaNFeXmlCompactadoeRecebeNFeEntrada.
                    var action = "api/NFWebApi/EnviaNFeXmlCompactado";
                    if (recebeNFeEntrada)
                    {
                        action += "eRecebeNFeEntrada";
                    }

                    // The whole request is serialized to JSON, zip-encoded with EncodeToZIP and
                    // URL-encoded. It is then sent as a form body with an empty field name, that
                    // is, a body of the form =<encoded>.
                    var requestParams = $"={HttpUtility.UrlEncode(JsonSerializerHelper.Serialize(dadosXml).EncodeToZIP())}";
                    retorno = JsonSerializerHelper.Deserialize<RetornoPadrao>(comunicacao.ExecutaHttp(TipoHttp.POST, action, requestParams, "application/x-www-form-urlencoded"));

                    // The reply is recorded with the XML that was sent and the URL used. This
                    // happens before any DANFE work, so a rendering failure does not change what
                    // is stored.
                    _utilRetorno.Salva_Retorno_Autorizacao(TipoProduto.NFe, TipoProcessamento.AUTORIZACAO, iNF, iSerie, sCNPJ, dadosXml.Xml, retorno, _dadosAutorizacao.UrlAutorizacao, "");

                    // A DANFE is made only when it was requested, the reply carries compressed XML
                    // and cStat is a final authorization code. Only then is the XML decoded. On
                    // every other path xmlDescompactado stays empty, so Salva_Danfe_XML writes no
                    // files and leaves XmlCompactado in the reply.
                    if (dadosXml.GeraDanfe != null && dadosXml.GeraDanfe.Value && !String.IsNullOrEmpty(retorno.XmlCompactado))
                    {
                        if (ConstsCommon.CodStatusFinalAutorizacao.Contains(retorno.cStat))
                        {
                            xmlDescompactado = retorno.XmlCompactado.DecodeToZIP();
                            GetDanfe(xmlDescompactado, dadosXml.TpDanfe, dadosXml.ExtensaoDanfe, personalizacaoDanfe: dadosXml.DanfeParams?.Personalizacao);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in lookup, parsing, sending or recording replaces retorno with
                // ERRO_INESPERADO, so the tail below has a reply to work on.
                _logger.LogAsError(ex, "Erro inesperado");
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_INESPERADO, ex.Message.ToString());
            }

            // This is the same DataAlteracao comparison as in ProcessaRetorno, repeated inline
            // without the consumption-block step.
            if (retorno.DataAlteracao != null)
            {
                if (this.DataAlteracao != null)
                {
                    AtualizaEmissores = ((long.Parse(this.DataAlteracao?.ToString("yyyyMMddHHmmss"))) <
                    (long.Parse(retorno.DataAlteracao?.ToString("yyyyMMddHHmmss"))));
                }
            }

            if (AtualizaEmissores)
            {
                this.RecarregarCnpj = emissor.CnpjCpf;
            }

            dadosXml.DevolveXml = DevolveXmlTemp;
            // Folder paths are passed only when Permite_Salvar_XML_Danfe is 1. Otherwise the empty
            // paths make Salva_Danfe_XML skip the disk while still trimming the reply.
            Salva_Danfe_XML(dadosXml.DevolveXml, configuracao.Permite_Salvar_XML_Danfe == 1 ? configuracao.PathDanfe : "", configuracao.Permite_Salvar_XML_Danfe == 1 ? configuracao.PathXML : "", xmlDescompactado, dadosXml.ExtensaoDanfe);
            _logger.LogAsInformation(
                    InfrastructureUtil.TempoRetornoProcessamento(TempoInicio
                        , comunicacao?.Tempo_Autenticacao
                        , comunicacao?.Tempo_Autorizacao), retorno);
            return retorno;
            #endregion Envia para sefaz
        }

        /// <summary>
        /// Método para reenviar pendentes de contigência de NFC-e Offline
        /// </summary>
        /// <param name="idContingencia">Recebe o ID de contigência que será reenviado</param>
        public RetornoPadrao AutorizaDpec(long idContingencia)
        {
            // Resends a stored offline-contingency note through Autoriza and writes the outcome
            // back to its record. Records are searched only among this product's contingency
            // entries, and an unknown id returns NAO_MAPEADO with the id in the message.
            DateTime TempoInicio = DateTime.Now;

            //Carregando na variável local para que caso ocorra algum erro na consulta coloque o retorno no registro como processado.
            var Contingencia = _autorizacoesPendentes.GetContingenciaOff(this.idProdutoC).Where(w => w.Id_autorizacao == idContingencia).FirstOrDefault();

            //Caso não exista autorização pendente retorna erro não mapeado
            if (Contingencia == null)
            {
                retorno = msgErros.RetornaErro(CodigosErro.NAO_MAPEADO, " ID do Serviço=" + idContingencia.ToString());
                _logger.LogAsInformation(InfrastructureUtil.Tempo_Processamento(TempoInicio), retorno);
                return retorno;
            }

            // A record with empty XML gets ERRO_XML_INVALIDO, and its status is left unchanged.
            if (!string.IsNullOrEmpty(Contingencia.xml))
            {
                // The record is marked Processando and saved before the send, so that status is
                // stored while Autoriza runs. Afterwards it is set to Terminado together with the
                // serialized reply.
                Contingencia.Lx_status = (int)StatusContingencia.Processando;
                _autorizacoesPendentes.AtualizarAutorizacao(Contingencia);

                // Only Xml is filled, so no DANFE is requested and DanfeParams is null. Because
                // xmlDescompactado then stays empty inside Autoriza, no files are written either.
                DadosXml pdv = new DadosXml()
                {
                    Xml = Contingencia.xml
                };

                // Autoriza replaces the instance retorno, and that reply is what gets stored in
                // the record.
                retorno = this.Autoriza(pdv);

                Contingencia.Lx_status = (int)StatusContingencia.Terminado;
                Contingencia.retorno = JsonSerializerHelper.Serialize(retorno);
                _autorizacoesPendentes.AtualizarAutorizacao(Contingencia);
            }
            else
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_XML_INVALIDO);
            }

            _logger.LogAsInformation(InfrastructureUtil.Tempo_Processamento(TempoInicio), retorno);
            return retorno;
        }

        /// <summary>
        /// Método principal para autorizar uma NFE no formato JSON em vez de XML
        /// </summary>
        /// <param name="dadosPdv">Dados da nota a ser enviada para autorizar</param>
        public RetornoPadrao AutorizaJSON(DadosNFe dadosPdv)
        {
            // Authorizes an NF-e given as structured data. It validates the date, number and
            // series, fills defaults and reuses any stored URL. It then posts the zipped JSON to
            // api/NFWebApi/EnviaNFeJsonCompactado and handles the DANFE, result recording and
            // files much as Autoriza does.
            DateTime TempoInicio = DateTime.Now;

            _logger.LogAsInformation("DadosNFe", dadosPdv, false);

            var DadosAutorizacao = new DataAutorizacaoBll();

            retorno = base.ValidateDataBeforeSending(dadosPdv, ref DadosAutorizacao);
            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio) + erroValidacao, retorno);
                return retorno;
            }

            // dhEmi must parse as a DateTimeOffset. A bad value returns MENSAGEM_INVALIDA_XML002,
            // naming the field and the value given.
            if (!DateTimeOffset.TryParse(dadosPdv.dhEmi, out var dhEmissaoData))
            {
                retorno = msgErros.RetornaErro(CodigosErro.MENSAGEM_INVALIDA_XML002, $"Data de Emissão({dadosPdv.dhEmi})");
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio), retorno);
                return retorno;
            }

            // nNF is accepted from 1 to 999999999, so 0 and 1000000000 are both rejected.
            if (dadosPdv.nNF <= 0 || dadosPdv.nNF > 999999999)
            {
                retorno = msgErros.RetornaErro(CodigosErro.MENSAGEM_INVALIDA_XML002, $"Número da Nota({dadosPdv.nNF})");
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio), retorno);
                return retorno;
            }

            // serie is accepted from 0 to 999, so series 0 passes while -1 and 1000 do not.
            if (dadosPdv.serie < 0 || dadosPdv.serie > 999)
            {
                retorno = msgErros.RetornaErro(CodigosErro.MENSAGEM_INVALIDA_XML002, $"Série da Nota({dadosPdv.serie})");
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio), retorno);
                return retorno;
            }

            var dataEmissao = dhEmissaoData.DateTime;

            int Dias_Retroacao_Emissao_NFe = 0;
            // Same backdating cutoff as in Autoriza: the emitter's days are negated, and 0 is used
            // if they cannot be read.
            try { Dias_Retroacao_Emissao_NFe = emissor.Dias_Retroacao_Emissao_NFe * -1; } catch { }

            if (dataEmissao < DateTime.Today.AddDays(Dias_Retroacao_Emissao_NFe))
            {
                retorno = msgErros.RetornaErro(CodigosErro.EMIT_NAOHABILITADO_DATA_RETRO, dataEmissao.ToString("dd/MM/yyyy"));
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio), retorno);
                return retorno;
            }

            // The e-mail field is replaced by whatever ValidateEmail returns, before the payload
            // is serialized.
            dadosPdv.email = ValidateEmail(dadosPdv.email);

            // A TpAmb of 0 is replaced by the emitter's Ambiente.
            if (dadosPdv.TpAmb == 0)
            {
                dadosPdv.TpAmb = emissor.Ambiente;
            }

            var configuracao = _configuracoesBLL.GetConfiguracoes();
            var DevolveXmlTemp = dadosPdv.DevolveXml;
            string xmlDescompactado = string.Empty;

            AtualizarDadosComDanfeParams(dadosPdv.DanfeParams, dadosPdv);

            #region Envia para sefaz
            try
            {
                var sCNPJ = dadosPdv.CNPJ;
                var iSerie = dadosPdv.serie;
                var iNF = dadosPdv.nNF;
                // Here the lookup key comes straight from the request fields rather than from XML
                // tags.
                var autorizacoes = _retornoAutorizacoesBLL.GetRetornoAutorizacoes()
                    .Where(f => f.numeroNota == iNF && f.serie == iSerie && f.cnpj == sCNPJ && f.id_produto == idProdutoC).FirstOrDefault();

                // Se a autorização existe e tem a URL preenchida armazenamos na variável para usarmos na comunicação com a Central
                if (!String.IsNullOrEmpty(autorizacoes?.URL_Autorizacao))
                {
                    sURL_Ultima_Consulta = autorizacoes.URL_Autorizacao;
                }

                Verifica_Servidor_URL_Utilizada();

                comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
                retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);

                if (retorno == null)
                {
                    var payloadJson = JsonSerializerHelper.Serialize(dadosPdv);
                    var requestParams = $"={HttpUtility.UrlEncode(payloadJson.EncodeToZIP())}";
                    var httpResponde = comunicacao.ExecutaHttp(TipoHttp.POST, "api/NFWebApi/EnviaNFeJsonCompactado", requestParams, "application/x-www-form-urlencoded");

                    retorno = JsonSerializerHelper.Deserialize<RetornoPadrao>(httpResponde);

                    // Unlike Autoriza, the compressed XML is decoded whenever a DANFE was
                    // requested and XML came back, even for non-final statuses, so that XML can
                    // still reach the disk. The DANFE itself still needs a final authorization
                    // code.
                    if (dadosPdv.GeraDanfe != null && dadosPdv.GeraDanfe.Value)
                    {
                        if (!String.IsNullOrEmpty(retorno.XmlCompactado))
                        {
                            xmlDescompactado = retorno.XmlCompactado.DecodeToZIP();
                            if (ConstsCommon.CodStatusFinalAutorizacao.Contains(retorno.cStat))
                            {
                                GetDanfe(xmlDescompactado, dadosPdv.TpDanfe, dadosPdv.ExtensaoDanfe, personalizacaoDanfe: dadosPdv.DanfeParams?.Personalizacao);
                            }
                        }
                    }

                    // The result is recorded after the DANFE step and with the decoded reply XML.
                    // That XML is empty when no DANFE was requested or no XML was returned.
                    _utilRetorno.Salva_Retorno_Autorizacao(TipoProduto.NFe, TipoProcessamento.AUTORIZACAO, iNF, iSerie, sCNPJ, xmlDescompactado, retorno, _dadosAutorizacao.UrlAutorizacao, "");
                }
            }
            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro inesperado");
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_INESPERADO, ex.Message.ToString());
            }

            if (retorno.DataAlteracao != null)
            {
                if (this.DataAlteracao != null)
                {
                    AtualizaEmissores = ((long.Parse(this.DataAlteracao?.ToString("yyyyMMddHHmmss"))) <
                    (long.Parse(retorno.DataAlteracao?.ToString("yyyyMMddHHmmss"))));
                }
            }

            if (AtualizaEmissores)
            {
                this.RecarregarCnpj = emissor.CnpjCpf;
            }

            dadosPdv.DevolveXml = DevolveXmlTemp;
            Salva_Danfe_XML(dadosPdv.DevolveXml, configuracao.Permite_Salvar_XML_Danfe == 1 ? configuracao.PathDanfe : "", configuracao.Permite_Salvar_XML_Danfe == 1 ? configuracao.PathXML : "", xmlDescompactado, dadosPdv.ExtensaoDanfe);
            _logger.LogAsInformation(
                    InfrastructureUtil.TempoRetornoProcessamento(TempoInicio
                        , comunicacao?.Tempo_Autenticacao
                        , comunicacao?.Tempo_Autorizacao), retorno);
            return retorno;
            #endregion Envia para sefaz
        }

        /// <summary>
        /// Cancels an NF-e by key and records the result. It renders a watermarked DANFE for final
        /// cancellation codes and writes files. The compressed XMLs are removed from the reply
        /// unless DevolveXml is true.
        /// </summary>
        public RetornoPadrao Cancela(DadosCancelamento dadosCancelamento)
        {
            DateTime TempoInicio = DateTime.Now;

            _logger.LogAsInformation("DadosCancelamento", dadosCancelamento, false);
            
            var DadosAutorizacao = new DataAutorizacaoBll();
            
            retorno = ValidateDataBeforeSending(dadosCancelamento, ref DadosAutorizacao);
            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio) + erroValidacao, retorno);
                return retorno;
            }

            // An empty key is rejected before the key is split into CNPJ, number and series.
            if (String.IsNullOrEmpty(dadosCancelamento.ChNFe))
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_CHAVENFE_VAZIO);
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio), retorno);
                return retorno;
            }

            var configuracao = _configuracoesBLL.GetConfiguracoes();
            // CNPJ, number and series are cut out of the access key by UtilCommon. These parses
            // run outside the try, so a key that yields non-numeric parts throws to the caller
            // instead of producing ERRO_INESPERADO.
            string cnpj = UtilCommon.GetCNPJByChave(dadosCancelamento.ChNFe);
            long nfnumero = long.Parse(UtilCommon.GetnfNumeroByChave(dadosCancelamento.ChNFe));
            int serie = int.Parse(UtilCommon.GetSerieByChave(dadosCancelamento.ChNFe));
            var DevolveXmlTemp = dadosCancelamento.DevolveXml;
            string xmlDescompactado = string.Empty;
            AtualizarDadosComDanfeParams(dadosCancelamento.DanfeParams, dadosCancelamento);

            #region Envia para sefaz
            try
            {
                var Autorizacoes = _retornoAutorizacoesBLL.GetRetornoAutorizacoes()
                    .Where(f => f.numeroNota == nfnumero && f.serie == serie && f.cnpj == cnpj && f.id_produto == idProdutoC).FirstOrDefault();

                // Se a autorização existe e tem a URL preenchida armazenamos na variável para usarmos na comunicação com a Central
                if (!String.IsNullOrEmpty(Autorizacoes?.URL_Autorizacao))
                {
                    sURL_Ultima_Consulta = Autorizacoes.URL_Autorizacao;
                }

                Verifica_Servidor_URL_Utilizada();

                comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
                retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);

                // On a communication error, the caller's DevolveXml is restored before the early
                // return, as the normal tail does.
                if (retorno != null)
                {
                    _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio), retorno);
                    dadosCancelamento.DevolveXml = DevolveXmlTemp;
                    return retorno;
                }

                // Repetir allows exactly one resend. The first reply with cStat 577, 578 or 579
                // copies dhRetorno into DhEvento and loops; the second reply always leaves the
                // loop, so at most two requests are sent.
                bool Repetir = true;

                while (true)
                {
                    retorno = JsonSerializerHelper.Deserialize<RetornoPadrao>(comunicacao.ExecutaHttp(TipoHttp.POST, "api/NFWebApi/CancelaNFe", JsonSerializerHelper.Serialize(dadosCancelamento)));

                    // Example: a first reply of 578 with Repetir true does not break, so the
                    // request is resent; if the second reply is 578 again, Repetir is false, the
                    // loop breaks and that reply is kept.
                    if (!(((retorno.cStat == "577") || (retorno.cStat == "578") || (retorno.cStat == "579")) & Repetir))
                        break;

                    dadosCancelamento.DhEvento = retorno.dhRetorno;
                    Repetir = false;
                    _logger.LogAsInformation("Erros de Cancelamento Tratados", retorno, false);
                }

                // xmlDescompactado is still empty here, so the cancellation result is recorded
                // without XML.
                _utilRetorno.Salva_Retorno_Autorizacao(TipoProduto.NFe, TipoProcessamento.CANCELAMENTO, nfnumero, serie, cnpj, xmlDescompactado, retorno, _dadosAutorizacao.UrlAutorizacao, "");

                // The XML is decoded whenever a DANFE was requested and XML came back. The DANFE
                // is rendered as NORMAL with a watermark, and only for final cancellation codes.
                if (dadosCancelamento.GeraDanfe != null && dadosCancelamento.GeraDanfe.Value && !String.IsNullOrEmpty(retorno.XmlCompactado))
                {
                    xmlDescompactado = retorno.XmlCompactado.DecodeToZIP();

                    if (ConstsCommon.CodStatusFinalCancelamento.Contains(retorno.cStat))
                    {
                        GetDanfe(xmlDescompactado, ((int)TipoEmissaoDanfe.NORMAL), dadosCancelamento.ExtensaoDanfe, true, dadosCancelamento.DanfeParams?.Personalizacao);
                    }
                }
            }
            catch (Exception ex)
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_INESPERADO, ex.Message.ToString());
            }

            if (retorno.DataAlteracao != null)
            {
                if (this.DataAlteracao != null)
                {
                    AtualizaEmissores = ((long.Parse(this.DataAlteracao?.ToString("yyyyMMddHHmmss"))) <
                    (long.Parse(retorno.DataAlteracao?.ToString("yyyyMMddHHmmss"))));
                }
            }

            if (AtualizaEmissores)
            {
                this.RecarregarCnpj = emissor.CnpjCpf;
            }

            dadosCancelamento.DevolveXml = DevolveXmlTemp;

            try
            {
                // Files are written whenever compressed XML came back, and the XML is decoded here
                // if the DANFE step did not already do it. Failures are swallowed so that the
                // reply is still returned.
                if (!String.IsNullOrEmpty(retorno.XmlCompactado))
                {
                    if (String.IsNullOrEmpty(xmlDescompactado))
                    {
                        xmlDescompactado = retorno.XmlCompactado.DecodeToZIP();
                    }
                    Salva_Danfe_XML(dadosCancelamento.DevolveXml, configuracao.Permite_Salvar_XML_Danfe == 1 ? configuracao.PathDanfe : "", configuracao.Permite_Salvar_XML_Danfe == 1 ? configuracao.PathXML : "", xmlDescompactado, dadosCancelamento.ExtensaoDanfe);
                }
            }
            catch { }

            //Caso não seja solicitado o xml limpamos os campos deixando nulo para que não ocupe espaço no retorno
            if (dadosCancelamento.DevolveXml == null || dadosCancelamento.DevolveXml == false)
            {
                retorno.XmlCompactado = null;
                retorno.XmlEventoCompactado = null;
            }

            _logger.LogAsInformation(
                InfrastructureUtil.TempoRetornoProcessamento(TempoInicio
                        , comunicacao?.Tempo_Autenticacao
                        , comunicacao?.Tempo_Autorizacao), retorno);

            return retorno;
            #endregion Envia para sefaz
        }

        /// <summary>
        /// Sends a correction letter for the note identified by ChNFe, with the same single retry
        /// on cStat 577, 578 or 579 as Cancela. Nothing is recorded, rendered or written to disk.
        /// </summary>
        public RetornoPadrao CartaCorrecao(DadosCancelamento dadosEvento)
        {
            DateTime TempoInicio = DateTime.Now;

            _logger.LogAsInformation("DadosCancelamento", dadosEvento, false);

            var DadosAutorizacao = new DataAutorizacaoBll();

            retorno = base.ValidateDataBeforeSending(dadosEvento, ref DadosAutorizacao);
            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio) + this.erroValidacao, retorno);
                return retorno;
            }

            // CNPJ, number and series come from the key and are used only for the stored-URL
            // lookup below.
            string cnpj = UtilCommon.GetCNPJByChave(dadosEvento.ChNFe);
            long nfnumero = long.Parse(UtilCommon.GetnfNumeroByChave(dadosEvento.ChNFe));
            int serie = int.Parse(UtilCommon.GetSerieByChave(dadosEvento.ChNFe));

            #region Envia para sefaz
            try
            {
                var Autorizacoes = _retornoAutorizacoesBLL.GetRetornoAutorizacoes()
                    .Where(f => f.numeroNota == nfnumero && f.serie == serie && f.cnpj == cnpj && f.id_produto == idProdutoC).FirstOrDefault();

                // Se a autorização existe e tem a URL preenchida armazenamos na variável para usarmos na comunicação com a Central
                if (!String.IsNullOrEmpty(Autorizacoes?.URL_Autorizacao))
                {
                    sURL_Ultima_Consulta = Autorizacoes.URL_Autorizacao;
                }

                Verifica_Servidor_URL_Utilizada();

                comunicacao = new Comunicacao(this._dadosAutorizacao, this._db, _logger);
                retorno = this.comunicacao.RetornaDadosComunicacao(ref this._dadosAutorizacao);

                if (retorno != null)
                {
                    _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio), retorno);
                    return retorno;
                }

                // TentarNovamente drives the loop, Repetir limits it to one resend, and
                // Foi_Repetido enables logging once a resend has happened. After a retry, both the
                // rejected reply and the new one are logged.
                bool Repetir = true;
                bool TentarNovamente = false;
                bool Foi_Repetido = false;

                do
                {
                    TentarNovamente = false;
                    retorno = JsonSerializerHelper.Deserialize<RetornoPadrao>(comunicacao.ExecutaHttp(TipoHttp.POST, "api/NFWebApi/CartaCorrecaoNFe", JsonSerializerHelper.Serialize(dadosEvento)));

                    if (((retorno.cStat == "577") || (retorno.cStat == "578") || (retorno.cStat == "579")) & Repetir)
                    {
                        Foi_Repetido = true;
                        Repetir = false;
                        dadosEvento.DhEvento = retorno.dhRetorno;
                        TentarNovamente = true;
                    }

                    if (Foi_Repetido)
                    {
                        _logger.LogAsInformation("Erros de Carta de Correção Tratados", retorno, false);
                    }
                    
                } while (TentarNovamente);
            }
            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro inesperado");
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_INESPERADO, ex.Message.ToString());
            }

            if (retorno.DataAlteracao != null)
            {
                if (this.DataAlteracao != null)
                {
                    AtualizaEmissores = ((long.Parse(this.DataAlteracao?.ToString("yyyyMMddHHmmss"))) <
                    (long.Parse(retorno.DataAlteracao?.ToString("yyyyMMddHHmmss"))));
                }
            }

            if (AtualizaEmissores)
            {
                RecarregarCnpj = emissor.CnpjCpf;
            }

            _logger.LogAsInformation(
                    InfrastructureUtil.TempoRetornoProcessamento(TempoInicio
                        , comunicacao?.Tempo_Autenticacao
                        , comunicacao?.Tempo_Autorizacao), retorno);

            return retorno;
            #endregion Envia para sefaz
        }

        /// <summary>
        /// Queries a note's status through api/NFWebApi/ConsultaNFe. When the reply has XML, it can
        /// render an authorized or cancelled DANFE and write files. The result is recorded unless
        /// cStat is M0018.
        /// </summary>
        public RetornoPadrao Consulta(DadosConsulta dadosConsulta, bool bConsulta_PDV, bool bSomente_Consulta = false, bool verificaProcessoIncompleto = true, bool consultaExterna = false, bool consultaGeral = false)
        {
            DateTime TempoInicio = DateTime.Now;

            _logger.LogAsInformation("DadosConsulta", dadosConsulta, false);

            var DadosAutorizacao = new DataAutorizacaoBll();

            retorno = base.ValidateDataBeforeSending(dadosConsulta, ref DadosAutorizacao);
            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio) + this.erroValidacao, retorno);
                return retorno;
            }

            var configuracao = _configuracoesBLL.GetConfiguracoes();
            // No copy of DevolveXml is taken here, so any value AtualizarDadosComDanfeParams
            // writes into it is the one Salva_Danfe_XML sees below.
            AtualizarDadosComDanfeParams(dadosConsulta.DanfeParams, dadosConsulta);

            #region Envia para sefaz            
            try
            {
                var payloadJson = JsonSerializerHelper.Serialize(dadosConsulta);

                comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
                comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);

                try
                {
                    var httpResponse = comunicacao.ExecutaHttp(TipoHttp.POST, "api/NFWebApi/ConsultaNFe", payloadJson);
                    retorno = JsonSerializerHelper.Deserialize<RetornoPadrao>(httpResponse);
                    if (!String.IsNullOrEmpty(retorno.XmlCompactado))
                    {
                        var xmlDescompactado = "";

                        // A decode failure leaves an empty string, which makes both GetDanfe and
                        // Salva_Danfe_XML do nothing.
                        try { xmlDescompactado = retorno.XmlCompactado.DecodeToZIP(); } catch { }

                        if (dadosConsulta.GeraDanfe != null)
                        {
                            if (dadosConsulta.GeraDanfe.Value)
                            {
                                // Final authorization codes render the requested DANFE type, and
                                // final cancellation codes render a watermarked NORMAL DANFE. Any
                                // other status renders none.
                                if (ConstsCommon.CodStatusFinalAutorizacao.Contains(retorno.cStat))
                                {
                                    GetDanfe(xmlDescompactado, dadosConsulta.TpDanfe, dadosConsulta.ExtensaoDanfe, personalizacaoDanfe: dadosConsulta.DanfeParams?.Personalizacao);
                                }
                                else if (ConstsCommon.CodStatusFinalCancelamento.Contains(retorno.cStat))
                                {
                                    GetDanfe(xmlDescompactado, ((int)TipoEmissaoDanfe.NORMAL), dadosConsulta.ExtensaoDanfe, true, personalizacaoDanfe: dadosConsulta.DanfeParams?.Personalizacao);
                                }
                            }
                        }

                        Salva_Danfe_XML(dadosConsulta.DevolveXml, configuracao.Permite_Salvar_XML_Danfe == 1 ? configuracao.PathDanfe : "", configuracao.Permite_Salvar_XML_Danfe == 1 ? configuracao.PathXML : "", xmlDescompactado, dadosConsulta.ExtensaoDanfe);
                    }

                    // Evitar salvar na tabela Retorno de autorizações erros de duplicidade ou inválido. Assim nunca vamos sobrescrever um status de autorizado durante o processo de consulta de recibo.
                    if (retorno.cStat != "M0018")
                    {
                        // The record is keyed by NNF, Serie and Cnpj from the request and stored
                        // without XML or URL.
                        _utilRetorno.Salva_Retorno_Autorizacao(TipoProduto.NFe, TipoProcessamento.CONSULTA, dadosConsulta.NNF, dadosConsulta.Serie, dadosConsulta.Cnpj, "", retorno, "", "");
                    }
                }
                catch (Exception ex)
                {
                    // The inner catch covers the request, decoding, DANFE and recording; the outer
                    // one covers serialization and communication setup. Both produce
                    // ERRO_INESPERADO.
                    _logger.LogAsError(ex, "Erro inesperado");
                    retorno = msgErros.RetornaErro(CodigosErro.ERRO_INESPERADO, ex.Message);
                }
            }
            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro inesperado");
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_INESPERADO, ex.Message.ToString());
            }

            if (retorno.DataAlteracao != null)
            {
                if (this.DataAlteracao != null)
                {
                    AtualizaEmissores = ((long.Parse(this.DataAlteracao?.ToString("yyyyMMddHHmmss"))) <
                    (long.Parse(retorno.DataAlteracao?.ToString("yyyyMMddHHmmss"))));
                }
            }

            if (AtualizaEmissores)
            {
                this.RecarregarCnpj = emissor.CnpjCpf;
            }

            _logger.LogAsInformation(
                    InfrastructureUtil.TempoRetornoProcessamento(TempoInicio
                        , comunicacao?.Tempo_Autenticacao
                        , comunicacao?.Tempo_Autorizacao), retorno);

            return retorno;
            #endregion Envia para sefaz
        }

        /// <summary>
        /// Fetches registration data through api/MIDWebApi/ConsultaDadosCadastrais. Errors come
        /// back inside the RetornoPadrao of an otherwise empty RetornoConsultaCadastral, while
        /// success replaces the whole object with the service's reply.
        /// </summary>
        public RetornoConsultaCadastral ConsultaCadastro(DadosConsultaCadastral dadosConsulta)
        {
            DateTime TempoInicio = DateTime.Now;

            _logger.LogAsInformation("DadosConsultaCadastral", dadosConsulta, false);

            var DadosAutorizacao = new DataAutorizacaoBll();
            var chaveDFe = new RetornoConsultaCadastral();

            // Validation is done against CNPJSolicitante.
            retorno = base.ValidateDataBeforeSending(dadosConsulta, ref DadosAutorizacao, dadosConsulta.CNPJSolicitante);
            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio) + this.erroValidacao, retorno);
                chaveDFe.RetornoPadrao = retorno;
                return chaveDFe;
            }

            #region Envia para sefaz
            try
            {
                comunicacao = new Comunicacao(this._dadosAutorizacao, this._db, _logger);
                retorno = this.comunicacao.RetornaDadosComunicacao(ref this._dadosAutorizacao);

                if (retorno != null)
                {
                    chaveDFe.RetornoPadrao = retorno;
                }
                else
                {
                    // The deserialized reply replaces chaveDFe entirely, so its RetornoPadrao is
                    // whatever the service sent.
                    chaveDFe = JsonSerializerHelper.Deserialize<RetornoConsultaCadastral>(comunicacao.ExecutaHttp(TipoHttp.POST, "api/MIDWebApi/ConsultaDadosCadastrais", JsonSerializerHelper.Serialize(dadosConsulta)));
                }
            }
            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro inesperado");
                chaveDFe.RetornoPadrao = msgErros.RetornaErro(CodigosErro.ERRO_INESPERADO, ex.Message.ToString());
            }

            _logger.LogAsInformation(
                    InfrastructureUtil.TempoRetornoProcessamento(TempoInicio
                        , comunicacao?.Tempo_Autenticacao
                        , comunicacao?.Tempo_Autorizacao), chaveDFe);

            return chaveDFe;
            #endregion Envia para sefaz
        }

        /// <summary>
        /// Queries delivery events by key via api/NFWebApi/ConsultaEventoEntrega. Each error path
        /// returns a one-item list whose entry copies cStat and xMotivo and has IndicaErro set to
        /// true, so callers tell errors from data by that flag.
        /// </summary>
        public IEnumerable<DadosConsultaEventoInsucesso> ConsultaEventoEntrega(DadosCancelamento eventoEntrega)
        {
            var listaRetornoConsultaInsucesso = new List<DadosConsultaEventoInsucesso>();
            var errorDeTratativaDaConsulta = new DadosConsultaEventoInsucesso();

            DateTime TempoInicio = DateTime.Now;

            _logger.LogAsInformation("DadosConsultaEventoEntrega", eventoEntrega, false);

            var DadosAutorizacao = new DataAutorizacaoBll();

            retorno = base.ValidateDataBeforeSending(eventoEntrega, ref DadosAutorizacao);
            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio) + this.erroValidacao, retorno);

                errorDeTratativaDaConsulta.CodStatus = retorno.cStat;
                errorDeTratativaDaConsulta.DescrStatus = retorno.xMotivo;
                errorDeTratativaDaConsulta.IndicaErro = true;

                listaRetornoConsultaInsucesso.Add(errorDeTratativaDaConsulta);

                return listaRetornoConsultaInsucesso;
            }

            if (String.IsNullOrEmpty(eventoEntrega.ChNFe))
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_CHAVENFE_VAZIO);
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio), retorno);

                errorDeTratativaDaConsulta.CodStatus = retorno.cStat;
                errorDeTratativaDaConsulta.DescrStatus = retorno.xMotivo;
                errorDeTratativaDaConsulta.IndicaErro = true;

                listaRetornoConsultaInsucesso.Add(errorDeTratativaDaConsulta);

                return listaRetornoConsultaInsucesso;
            }

            #region Envia para sefaz
            try
            {
                comunicacao = new Comunicacao(this._dadosAutorizacao, this._db, _logger);
                retorno = this.comunicacao.RetornaDadosComunicacao(ref this._dadosAutorizacao);

                if (retorno != null)
                {
                    _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio), retorno);

                    errorDeTratativaDaConsulta.CodStatus = retorno.cStat;
                    errorDeTratativaDaConsulta.DescrStatus = retorno.xMotivo;
                    errorDeTratativaDaConsulta.IndicaErro = true;

                    listaRetornoConsultaInsucesso.Add(errorDeTratativaDaConsulta);

                    return listaRetornoConsultaInsucesso;
                }

                // On success, the list is exactly what the service returned.
                listaRetornoConsultaInsucesso = JsonSerializerHelper.Deserialize<List<DadosConsultaEventoInsucesso>>(comunicacao.ExecutaHttp(TipoHttp.POST, "api/NFWebApi/ConsultaEventoEntrega", JsonSerializerHelper.Serialize(eventoEntrega)));
            }
            catch (Exception ex)
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_INESPERADO, ex.Message.ToString());

                errorDeTratativaDaConsulta.CodStatus = retorno.cStat;
                errorDeTratativaDaConsulta.DescrStatus = retorno.xMotivo;
                errorDeTratativaDaConsulta.IndicaErro = true;

                listaRetornoConsultaInsucesso.Add(errorDeTratativaDaConsulta);
            }

            _logger.LogAsInformation(
                    InfrastructureUtil.TempoRetornoProcessamento(TempoInicio
                        , comunicacao?.Tempo_Autenticacao
                        , comunicacao?.Tempo_Autorizacao), retorno);

            return listaRetornoConsultaInsucesso;
            #endregion Envia para sefaz
        }

        /// <summary>
        /// Sends EFD-Reinf data via api/NFWebApi/Envia_EFD_Reinf and returns the service's list.
        /// Any error becomes a one-item list carrying codigo and descricao.
        /// </summary>
        public List<RetornoEfdReinf> Envia_EFD_Reinf(DadosEFdReinf dadosEDFReinf)
        {
            DateTime TempoInicio = DateTime.Now;
            _logger.LogAsInformation("Dados_EDFReinf", dadosEDFReinf, false);

            var DadosAutorizacao = new DataAutorizacaoBll();

            var listaRetornoEDFReinf = new List<RetornoEfdReinf>();
            var errorDeTratativaDaConsulta = new RetornoEfdReinf();

            // This declares a local retorno, so the instance retorno is not updated by this
            // method.
            RetornoPadrao retorno = base.ValidateDataBeforeSending(dadosEDFReinf, ref DadosAutorizacao);
            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio) + this.erroValidacao, retorno);

                errorDeTratativaDaConsulta.descricao = retorno.xMotivo;
                errorDeTratativaDaConsulta.codigo = retorno.cStat;

                listaRetornoEDFReinf.Add(errorDeTratativaDaConsulta);

                return listaRetornoEDFReinf;
            }

            #region Envia para sefaz
            // Communication is set up outside the try, so an exception here reaches the caller
            // rather than becoming a list entry.
            comunicacao = new Comunicacao(this._dadosAutorizacao, this._db, _logger);
            retorno = this.comunicacao.RetornaDadosComunicacao(ref this._dadosAutorizacao);

            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio), retorno);

                errorDeTratativaDaConsulta.descricao = retorno.xMotivo;
                errorDeTratativaDaConsulta.codigo = retorno.cStat;

                listaRetornoEDFReinf.Add(errorDeTratativaDaConsulta);
                return listaRetornoEDFReinf;
            }

            try
            {
                listaRetornoEDFReinf = JsonSerializerHelper.Deserialize<List<RetornoEfdReinf>>(comunicacao.ExecutaHttp(TipoHttp.POST, "api/NFWebApi/Envia_EFD_Reinf", JsonSerializerHelper.Serialize(dadosEDFReinf)));
            }
            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro inesperado");

                // Both fields are taken from the same ERRO_INESPERADO result.
                errorDeTratativaDaConsulta.descricao = msgErros.RetornaErro(CodigosErro.ERRO_INESPERADO, ex.Message).xMotivo;
                errorDeTratativaDaConsulta.codigo = msgErros.RetornaErro(CodigosErro.ERRO_INESPERADO, ex.Message).cStat;

                listaRetornoEDFReinf.Add(errorDeTratativaDaConsulta);
            }

            _logger.LogAsInformation(
                    InfrastructureUtil.TempoRetornoProcessamento(TempoInicio
                        , comunicacao.Tempo_Autenticacao
                        , comunicacao.Tempo_Autorizacao), listaRetornoEDFReinf);

            return listaRetornoEDFReinf;
            #endregion Envia para sefaz
        }

        /// <summary>
        /// Posts the EventoEntrega request as JSON to api/NFWebApi/EventoEntrega after rejecting an
        /// empty ChNFe. The reply is returned as received, without recording or file output.
        /// </summary>
        public RetornoPadrao EventoEntrega(DadosCancelamento eventoEntrega)
        {
            DateTime TempoInicio = DateTime.Now;

            _logger.LogAsInformation("DadosEventoEntrega", eventoEntrega, false);

            var DadosAutorizacao = new DataAutorizacaoBll();

            retorno = base.ValidateDataBeforeSending(eventoEntrega, ref DadosAutorizacao);
            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio) + this.erroValidacao, retorno);
                return retorno;
            }

            if (String.IsNullOrEmpty(eventoEntrega.ChNFe))
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_CHAVENFE_VAZIO);
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio), retorno);
                return retorno;
            }

            #region Envia para sefaz
            try
            {
                comunicacao = new Comunicacao(this._dadosAutorizacao, this._db, _logger);
                retorno = this.comunicacao.RetornaDadosComunicacao(ref this._dadosAutorizacao);

                if (retorno != null)
                {
                    _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio), retorno);
                    return retorno;
                }

                retorno = JsonSerializerHelper.Deserialize<RetornoPadrao>(comunicacao.ExecutaHttp(TipoHttp.POST, "api/NFWebApi/EventoEntrega", JsonSerializerHelper.Serialize(eventoEntrega)));
            }
            catch (Exception ex)
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_INESPERADO, ex.Message.ToString());
            }

            _logger.LogAsInformation(
                    InfrastructureUtil.TempoRetornoProcessamento(TempoInicio
                        , comunicacao?.Tempo_Autenticacao
                        , comunicacao?.Tempo_Autorizacao), retorno);

            return retorno;
            #endregion Envia para sefaz
        }

        /// <summary>
        /// Método carrega XML do Evento de Conciliação Financeira e envia para SEFAZ.
        /// </summary>
        /// <param name="dadosEconf">Dados da conciliação financeira</param>
        /// <returns>Retorno resultado na conciliação</returns>
        public async Task<RetornoPadrao> GeraEventoConciliacaoFinanceiraAsync(DadosConciliacaoFinanceira dadosEconf, TipoConciliacaoFinanceira tipo)
        {

            // Runs the conciliation event asynchronously. Validation, communication setup and
            // UtilCommon.AutorizaECONFAsync share one try, and ProcessaRetorno handles the reply.
            // The finally block stamps the elapsed time into retorno.TimeProcessing; since it runs
            // after the return value is chosen and that value is the same object, the caller sees
            // the time.
            var stopWatch = Stopwatch.StartNew();

            _logger.LogAsInformation("DadosConciliacaoFinanceira", dadosEconf, false);

            var dadosAutorizacao = new DataAutorizacaoBll();

            try
            {
                // A RetornoPadraoException thrown anywhere in this try is caught below, and its
                // own reply is returned as it is.
                retorno = base.ValidateDataBeforeSending(dadosEconf, ref dadosAutorizacao);

                if (retorno != null)
                {
                    _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(DateTime.Now) + this.erroValidacao, retorno);
                    return retorno;
                }

                this.comunicacao = new Comunicacao(this._dadosAutorizacao, this._db, _logger);
                retorno = this.comunicacao.RetornaDadosComunicacao(ref this._dadosAutorizacao);

                if (retorno != null)
                {
                    return retorno;
                }

                // UtilCommon is created per call with the shared context, logger and
                // _httpClientEvo, and it receives _dadosAutorizacao.UrlAutorizacao.
                UtilCommon _utilCommon = new UtilCommon(_db, _logger, _httpClientEvo);

                retorno = await _utilCommon.AutorizaECONFAsync(dadosEconf, tipo, _dadosAutorizacao.UrlAutorizacao);

                // May persist BloqueioConsumoIndevido and set RecarregarCnpj, depending on the
                // reply.
                ProcessaRetorno(retorno);

                return retorno;
            }

            catch (RetornoPadraoException rpe)
            {
                return retorno = rpe.RetornoPadrao;
            }

            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro inesperado");

                // For other exceptions, an existing retorno is kept, so a reply already received
                // survives a failure in ProcessaRetorno. ERRO_INESPERADO is used only when retorno
                // is null.
                if (retorno == null) retorno = msgErros.RetornaErro(CodigosErro.ERRO_INESPERADO, ex.Message.ToString());

                return retorno;
            }

            finally
            {
                // finally also runs for the early validation and communication returns, so those
                // replies carry TimeProcessing too.
                retorno.TimeProcessing = stopWatch.Elapsed.Duration().ToString();
                _logger.LogAsInformation("", retorno, false);
            }
        }

        /// <summary>
        /// Método GetByStatusAlteracao. Utilizado por Partners.
        /// </summary>
        /// <param name="dadosConsulta">payload do tipo DadosConsulta"/></param>
        /// <returns>Retorno DadosConsulta"/></returns>
        public IEnumerable<NotaDetalheRetorno> GetByStatusAlteracao(DadosConsulta dadosConsulta)
        {
            // Fetches notes whose status changed, via api/NFWebApi/GetByStatusAlterado. Unlike the
            // other operations, it reports problems by throwing: ArgumentException for a missing
            // payload or CNPJ, and InvalidOperationException when no communication record exists
            // or the request fails.
            DateTime TempoInicio = DateTime.Now;
            _logger.LogAsInformation("DadosConsulta", dadosConsulta, false);

            if (dadosConsulta == null)
            {
                throw new ArgumentException("Payload não informado.");
            }

            if (string.IsNullOrWhiteSpace(dadosConsulta.Cnpj))
            {
                throw new ArgumentException("É necessário informar o CNPJ.");
            }

            // This check runs before any Comunicacao is built, so a client with no stored
            // communication fails at once.
            if (_comunicacoesBLL.GetLastComunicacao() == null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio) + this.erroValidacao, new Erros().RetornaDescErro(CodigosErro.NAO_WEBSERVICE_FOUND));
                throw new InvalidOperationException(new Erros().RetornaDescErro(CodigosErro.NAO_WEBSERVICE_FOUND));
            }

            var NotasDetalhesRetorno = new List<NotaDetalheRetorno>();

            var payload = JsonSerializerHelper.Serialize(dadosConsulta);

            this.comunicacao = new Comunicacao(this._dadosAutorizacao, this._db, _logger);

            string mensagemErro;

            try
            {
                comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
                NotasDetalhesRetorno = JsonSerializerHelper.Deserialize<List<NotaDetalheRetorno>>(comunicacao.ExecutaHttp(TipoHttp.POST, "api/NFWebApi/GetByStatusAlterado", payload));
                mensagemErro = "";
            }
            catch (Exception ex)
            {
                // Only the message is kept. It is rethrown as a new InvalidOperationException
                // after the catch, so callers get the text but not the original exception type.
                mensagemErro = ex.Message;
                _logger.LogAsError(ex, InfrastructureUtil.TempoRetornoProcessamento(TempoInicio), "GetByStatusAlteracao");
            }

            if (mensagemErro != "")
            {
                throw new InvalidOperationException(mensagemErro);
            }

            _logger.LogAsInformation(
                  InfrastructureUtil.TempoRetornoProcessamento(TempoInicio
                    , this.comunicacao.Tempo_Autenticacao
                    , this.comunicacao.Tempo_Autorizacao), NotasDetalhesRetorno);

            return NotasDetalhesRetorno;
        }

        /// <summary>
        /// Método GetChaves_Manifestacao. Utilizado por Partners.
        /// </summary>
        /// <param name="consultaManifestacao">payload do tipo ConsultaManifestacao"/></param>
        /// <returns>Retorno CabecalhoChavesDestinacao"/></returns>
        public CabecalhoChavesDestinacao GetChaves_Manifestacao(ConsultaDestinacao consultaManifestacao)
        {
            // Fetches destination keys via api/NFWebApi/Chaves_Manifestacao, with validation
            // against consultaManifestacao.CNPJ. Any error is reported only through xMotivo on an
            // otherwise empty header.
            DateTime TempoInicio = DateTime.Now;

            _logger.LogAsInformation("ConsultaDestinacao", consultaManifestacao, false);

            var DadosAutorizacao = new DataAutorizacaoBll();

            var cabecalhoChavesManifestacao = new CabecalhoChavesDestinacao();

            retorno = ValidateDataBeforeSending(consultaManifestacao, ref DadosAutorizacao, consultaManifestacao.CNPJ);

            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio) + this.erroValidacao, retorno);

                cabecalhoChavesManifestacao.xMotivo = retorno.xMotivo;

                return cabecalhoChavesManifestacao;
            }

            comunicacao = new Comunicacao(this._dadosAutorizacao, this._db, _logger);
            retorno = this.comunicacao.RetornaDadosComunicacao(ref this._dadosAutorizacao);

            if (retorno != null)
            {
                cabecalhoChavesManifestacao.xMotivo = retorno.xMotivo;
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio), retorno);
                return cabecalhoChavesManifestacao;
            }

            try
            {
                cabecalhoChavesManifestacao = JsonSerializerHelper.Deserialize<CabecalhoChavesDestinacao>(comunicacao.ExecutaHttp(TipoHttp.POST, "api/NFWebApi/Chaves_Manifestacao", JsonSerializerHelper.Serialize(consultaManifestacao)));
            }
            catch (Exception ex)
            {
                // A failed request keeps the empty header built above, with only xMotivo filled.
                cabecalhoChavesManifestacao.xMotivo = msgErros.RetornaErro(CodigosErro.ERRO_INESPERADO, ex.Message).xMotivo;
            }

            _logger.LogAsInformation(
                    InfrastructureUtil.TempoRetornoProcessamento(TempoInicio
                            , comunicacao.Tempo_Autenticacao
                            , comunicacao.Tempo_Autorizacao), cabecalhoChavesManifestacao);

            // A reply with no xMotivo but with Retorno_Compactado is unpacked. The zipped JSON
            // becomes ChavesDestinacaoList on a new header that keeps only IndCont and NSU from
            // the received one.
            if (String.IsNullOrEmpty(cabecalhoChavesManifestacao.xMotivo) && !String.IsNullOrEmpty(cabecalhoChavesManifestacao.Retorno_Compactado))
            {
                var retornoDescompactado = new CabecalhoChavesDestinacao
                {
                    IndCont = cabecalhoChavesManifestacao.IndCont,
                    NSU = cabecalhoChavesManifestacao.NSU,
                };

                var texDescompactado = cabecalhoChavesManifestacao.Retorno_Compactado.DecodeToZIP();
                retornoDescompactado.ChavesDestinacaoList = JsonSerializerHelper.Deserialize<IEnumerable<ChavesDestinacao>>(texDescompactado);
                cabecalhoChavesManifestacao = retornoDescompactado;
            }

            return cabecalhoChavesManifestacao;
        }

        /// <summary>
        /// Método GetUltimaNota
        /// </summary>
        /// <returns>Retorno RetornoPadrao</returns>
        public RetornoPadrao GetUltimaNota(string CNPJ, string serie)
        {
            // Finds the last used note number for a CNPJ and series by taking the highest of the
            // local records and each server type's answer. That number comes back under
            // DOCUMENTO_SEM_REGISTRO with UltimoDocumento set when the list of answered server
            // types equals the list of available ones. Otherwise the reply left by the loop is
            // returned.
            DateTime TempoInicio = DateTime.Now;
            _logger.LogAsInformation("CNPJ=" + CNPJ + " Serie=" + serie, "GetUltimaNota");

            // Only the CNPJ is put in this payload; it exists for the validation call.
            var dadosConsulta = new DadosConsulta()
            {
                Cnpj = CNPJ
            };

            //Validando os dados antes de enviar           
            var DadosAutorizacao = new DataAutorizacaoBll();
            retorno = ValidateDataBeforeSending(dadosConsulta, ref DadosAutorizacao, CNPJ);
            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio) + this.erroValidacao, retorno);
                return retorno;
            }

            #region Consulta última Numeração no Banco
            var Id_emit = this.emitente.Id_emit;

            // Both local queries take the highest numeroNota string for this emitter, product and
            // series. Ordering by length first and then by text gives numeric order for digit
            // strings without leading zeros: between "99" and "100", the length puts "100" first.
            var Consulta_Ultimo_Numero_Generico = _autorizacoesPendentesBLL.GetQuery().Where(w => w.Id_emit == Id_emit && w.Id_produto == this.idProdutoC && w.serie == serie).Select(f => f.numeroNota).Where(n => n != null).OrderByDescending(n => n.Length).ThenByDescending(n => n).FirstOrDefault();
            var Consulta_Ultimo_Numero_Processo_Incompleto = _notaProcessoIncompletoBLL.GetQuery().Where(f => f.id_emit == Id_emit && f.id_produto == this.idProdutoC && f.serie == serie).Select(f => f.numeroNota).Where(n => n != null).OrderByDescending(n => n.Length).ThenByDescending(n => n).FirstOrDefault();

            //Pegando o maior valor e continuando o Fluxo
            if (string.IsNullOrEmpty(Consulta_Ultimo_Numero_Generico))
                Consulta_Ultimo_Numero_Generico = Consulta_Ultimo_Numero_Processo_Incompleto;
            else
            {
                // The larger of the two local numbers wins. If either fails to parse as a long,
                // the pending-authorization value is kept.
                if (!string.IsNullOrEmpty(Consulta_Ultimo_Numero_Processo_Incompleto))
                {
                    try
                    {
                        if (long.Parse(Consulta_Ultimo_Numero_Processo_Incompleto) > long.Parse(Consulta_Ultimo_Numero_Generico)) Consulta_Ultimo_Numero_Generico = Consulta_Ultimo_Numero_Processo_Incompleto;
                    }
                    catch { }
                }
            }
            #endregion

            #region Envia para sefaz
            //Consulta última numeração no SERPRO
            retorno = new RetornoPadrao();

            // retorno starts as an empty reply, so the DOCUMENTO_SEM_REGISTRO branch below fills
            // fields on a fresh object.
            long resultado = 0;
            bool encontrado = false;

            // Both strings are comma-framed lists of TipoServidor values, such as ",1,2,".
            // Contains(",1,") therefore matches whole values only and does not match inside
            // ",11,".
            string URLs_Utilizada = ",";
            string URLs_Disponiveis = ",";

            #region Verifica se existe necessidade de gravar
            var listArraysml = _comunicacoesBLL.GetComunicacoesDTO();

            foreach (var arrayParaml in listArraysml)
            {
                // Available types are collected in list order, once each.
                if (!URLs_Disponiveis.Contains("," + arrayParaml.TipoServidor.ToString() + ","))
                {
                    URLs_Disponiveis += arrayParaml.TipoServidor.ToString() + ",";
                }
            }
            #endregion Verifica se existe necessidade de gravar

            // One Comunicacao is reused for all servers. Each entry sets UrlEspecifica before
            // calling RetornaDadosComunicacao, and entries of a type that has already answered are
            // skipped.
            comunicacao = new Comunicacao(this._dadosAutorizacao, this._db, _logger);
            foreach (var arrayPara in listArraysml)
            {
                if (!URLs_Utilizada.Contains("," + arrayPara.TipoServidor.ToString() + ","))
                {
                    UrlEspecifica = arrayPara.URL;
                    var retornoComunicacao = comunicacao.RetornaDadosComunicacao(ref this._dadosAutorizacao);

                    // A setup error on a PDE entry just moves on to the next entry. On any other
                    // entry, the error becomes the reply and ends the loop, and encontrado makes
                    // the method return it unchanged.
                    if (retornoComunicacao != null)
                    {
                        //Caso a URL específica seja PDE passamos para a próxima porém caso seja da normal mantemos o erro
                        if (arrayPara.Indica_PDE == 1)
                        {
                            continue;
                        }

                        //Caso já esteja com o retorno preenchindo saímos do loop e continuamos o fluxo
                        retorno = retornoComunicacao;
                        encontrado = true;
                        break;
                    }

                    try
                    {

                        // A GET with CNPJ and series in the query string. The timeout is the
                        // emitter's TimeOut_Comunicacao, or the configured tempoTimeOut when that
                        // is null.
                        resultado = JsonSerializerHelper.Deserialize<long>(comunicacao.ExecutaHttp(TipoHttp.GET, "api/MIDWebApi/GetUltimaNota", "?idProduto=1&CNPJ=" + CNPJ + "&serie=" + serie, "", emissor.TimeOut_Comunicacao == null ? _configuracoesBLL.GetConfiguracoes().tempoTimeOut : emissor.TimeOut_Comunicacao.GetValueOrDefault()));

                        // The type is marked as answered only after a successful read, and the
                        // answer replaces the running maximum only when it is larger. Example:
                        // with local "120" and servers answering 118 and 125, the result is "125".
                        URLs_Utilizada += arrayPara.TipoServidor.ToString() + ",";

                        // If the local value is not numeric, long.Parse throws here and the answer
                        // is handled as a failure in the catch.
                        if (!string.IsNullOrEmpty(Consulta_Ultimo_Numero_Generico))
                        {
                            if (resultado > long.Parse(Consulta_Ultimo_Numero_Generico))
                                Consulta_Ultimo_Numero_Generico = resultado.ToString();
                        }
                        else
                        {
                            Consulta_Ultimo_Numero_Generico = resultado.ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed PDE server is still marked as used, so its type does not keep
                        // the lists apart. A failed non-PDE server leaves its type unmarked unless
                        // a later entry of that type answers, and its ERRO_INESPERADO then becomes
                        // the result.
                        if (arrayPara.Indica_PDE == 1)
                        {
                            URLs_Utilizada += arrayPara.TipoServidor.ToString() + ",";
                        }

                        _logger.LogAsError(ex, "Erro inesperado");
                        retorno = msgErros.RetornaErro(CodigosErro.ERRO_INESPERADO, ex.Message.ToString());
                    }
                }
            }
            #endregion Envia para sefaz

            // Differing lists mean some type never answered or answered out of list order, and the
            // reply from the loop is returned as it is.
            if (URLs_Utilizada != URLs_Disponiveis)
            {
                encontrado = true;
            }

            if (retorno == null)
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_INESPERADO, "");
            }

            // When the lists match, the highest number found is reported in UltimoDocumento, or
            // "0" when no number was found anywhere.
            if (!encontrado)
            {
                //Caso nunca tenha emitido nota entrará aqui e devolverá para o usuário o erro mencionado abaixo com o último documento, nas próximas consultas já localizará a nota se existir ou atualizará o número caso o usuário emita
                retorno.cStat = msgErros.RetornaCodErro(CodigosErro.DOCUMENTO_SEM_REGISTRO);
                retorno.xMotivo = msgErros.RetornaDescErro(CodigosErro.DOCUMENTO_SEM_REGISTRO);
                retorno.UltimoDocumento = string.IsNullOrEmpty(Consulta_Ultimo_Numero_Generico) ? "0" : Consulta_Ultimo_Numero_Generico;
            }

            _logger.LogAsInformation(
                    InfrastructureUtil.TempoRetornoProcessamento(TempoInicio
                        , comunicacao?.Tempo_Autenticacao
                        , comunicacao?.Tempo_Autorizacao), retorno);

            return retorno;
        }

        /// <summary>
        /// Método GetValidadeCertificado
        /// </summary>
        /// <param name="dadosConsulta">NA</param>
        /// <returns>Retorno RetornoPadrao</returns>
        public RetornoPadrao GetValidadeCertificado(DadosConsulta dadosConsulta)
        {
            // Not supported for this product; always throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sends an Inutiliza request for the numbers NNfIni to NNfFin via
        /// api/NFWebApi/InutilizaNFe. Only a single-number request, where NNfIni equals NNfFin,
        /// looks up a stored URL and records the result, since the record call takes one note
        /// number.
        /// </summary>
        public RetornoPadrao Inutiliza(DadosInutilizacao dadosInutilizacao)
        {
            #region Valida arquivos de Schema e dados de inutilização
            DateTime TempoInicio = DateTime.Now;

            _logger.LogAsInformation("DadosInutilizacao", dadosInutilizacao, false);

            var DadosAutorizacao = new DataAutorizacaoBll();

            retorno = base.ValidateDataBeforeSending(dadosInutilizacao, ref DadosAutorizacao);
            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio) + this.erroValidacao, retorno);
                return retorno;
            }
            #endregion Valida arquivos de Schema e dados de inutilização

            long _Id_Inutiliza_INI = dadosInutilizacao.NNfIni;
            long _Id_Inutiliza_FIM = dadosInutilizacao.NNfFin;

            var DevolveXmlTemp = dadosInutilizacao.DevolveXml;
            var configuracao = _configuracoesBLL.GetConfiguracoes();

            #region Envia para sefaz
            try
            {
                // Example: NNfIni 10 and NNfFin 10 reuse any stored URL for note 10, while 10 to
                // 15 uses the default communication.
                if (_Id_Inutiliza_INI == _Id_Inutiliza_FIM)
                {
                    var Autorizacoes = _retornoAutorizacoesBLL.GetRetornoAutorizacoes()
                        .Where(f => f.numeroNota == dadosInutilizacao.NNfIni && f.serie == dadosInutilizacao.Serie && f.cnpj == dadosInutilizacao.Cnpj && f.id_produto == idProdutoC).FirstOrDefault();

                    // Se a autorização existe e tem a URL preenchida armazenamos na variável para usarmos na comunicação com a Central
                    if (!String.IsNullOrEmpty(Autorizacoes?.URL_Autorizacao))
                    {
                        sURL_Ultima_Consulta = Autorizacoes.URL_Autorizacao;
                    }

                    Verifica_Servidor_URL_Utilizada();
                }

                comunicacao = new Comunicacao(this._dadosAutorizacao, this._db, _logger);

                //2.0 ativamos o somente URL para a comunicação com a central
                SomenteUrlCentral = 
                    File.Exists(PathExtensions.CombineOSPlatform(new[] { AppDirectories.WorkingDirectoryFullPath, "RELACAO_CNPJ.txt" }));

                // SomenteUrlCentral was just set from RELACAO_CNPJ.txt in the same way as in
                // Autoriza. A non-null result is returned as the error.
                retorno = this.comunicacao.RetornaDadosComunicacao(ref this._dadosAutorizacao);

                if (retorno != null)
                {
                    _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(TempoInicio), retorno);
                    return retorno;
                }

                retorno = JsonSerializerHelper.Deserialize<RetornoPadrao>(comunicacao.ExecutaHttp(TipoHttp.POST, "api/NFWebApi/InutilizaNFe", JsonSerializerHelper.Serialize(dadosInutilizacao)));

                // Example: 10 to 10 records the result under number 10, while 10 to 15 records
                // nothing.
                if (_Id_Inutiliza_INI == _Id_Inutiliza_FIM)
                {
                    _utilRetorno.Salva_Retorno_Autorizacao(TipoProduto.NFe, TipoProcessamento.INUTILIZACAO, _Id_Inutiliza_INI, dadosInutilizacao.Serie, dadosInutilizacao.Cnpj, "", retorno, _dadosAutorizacao.UrlAutorizacao, "");
                }
            }
            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro inesperado");
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_INESPERADO, ex.Message.ToString());
            }

            if (retorno.DataAlteracao != null)
            {
                if (this.DataAlteracao != null)
                {
                    AtualizaEmissores = ((long.Parse(this.DataAlteracao?.ToString("yyyyMMddHHmmss"))) <
                    (long.Parse(retorno.DataAlteracao?.ToString("yyyyMMddHHmmss"))));
                }
            }

            if (AtualizaEmissores)
            {
                this.RecarregarCnpj = emissor.CnpjCpf;
            }

            dadosInutilizacao.DevolveXml = DevolveXmlTemp;

            // Returned XML is decoded and passed to Salva_Danfe_XML with the restored DevolveXml.
            // No DANFE is rendered here, so only the XML file and the trimming of XmlCompactado
            // can result, and errors are ignored.
            if (!String.IsNullOrEmpty(retorno.XmlCompactado))
            {
                try
                {
                    var xmlDescompactado = retorno.XmlCompactado.DecodeToZIP();
                    Salva_Danfe_XML(dadosInutilizacao.DevolveXml, configuracao.Permite_Salvar_XML_Danfe == 1 ? configuracao.PathDanfe : "", configuracao.Permite_Salvar_XML_Danfe == 1 ? configuracao.PathXML : "", xmlDescompactado, dadosInutilizacao.ExtensaoDanfe);
                }
                catch { }
            }

            _logger.LogAsInformation(
                    InfrastructureUtil.TempoRetornoProcessamento(TempoInicio
                        , comunicacao?.Tempo_Autenticacao
                        , comunicacao?.Tempo_Autorizacao), retorno);

            return retorno;
            #endregion Envia para sefaz            
        }
        #endregion Interface IOperadoes

        #region Interface IManifesta
        /// <summary>
        /// Not supported for this product; always throws NotSupportedException.
        /// </summary>
        public RetornoPadrao Manifesta(DadosCancelamento dadosManifestacao)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported for this product; always throws NotSupportedException.
        /// </summary>
        public RetornoPadrao ManifestaSemNFe(DadosCancelamento dadosManifestacao)
        {
            throw new NotSupportedException();
        }
        #endregion Interface IManifesta

        #region Interface IManifestaXml
        /// <summary>
        /// Not supported for this product; always throws NotSupportedException.
        /// </summary>
        public RetornoPadrao ManifestaXml(DadosXml dadosXml)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported for this product; always throws NotSupportedException.
        /// </summary>
        public RetornoPadrao ManifestaXmlSemNFe(DadosXml dadosXml)
        {
            throw new NotSupportedException();
        }
        #endregion Interface IManifestaXml

        #region Interface IRecebeNF
        /// <summary>
        /// Not supported for this product; always throws NotSupportedException.
        /// </summary>
        public RetornoPadrao RecebeNF(DadosXml dadosXML)
        {
            throw new NotSupportedException();
        }
        #endregion Interface IRecebeNF

    }
}
