/*
 * Shared helpers for fiscal document handling. They slice access keys and SAT XML text, look up a
 * SAT result for a protocol locally, in history and on remote SATs, and render DANFE bytes through
 * an injected factory before writing them and the XML to disk. They also upsert authorization
 * outcomes into RetornoAutorizacoes, and post or queue ECONF reconciliation requests. The two
 * constructors wire different fields: the HTTP one sets the cache, retry policy and client used by
 * the authentication and ECONF paths, the other sets the DANFE factory and the BLLs used by
 * queries and persistence, and whatever one leaves out stays null. Authentication state lives in
 * the cache keys PublicKey and AuthenticatePayload plus the isOnRenrilix field, which stays false
 * until SetIsOnRenrilix runs on the same instance. SelecionaURLDanfe and Consulta_Protocolo fill
 * instance properties that GenerateDataToFromXml and GetDanfe read later, so calls on one instance
 * see each other's results.
 */
using Client.BLL.Models;
using Client.BLL.Produtos;
using Client.Common;
using Client.Common.External.Model;
using Client.Common.Helpers;
using Client.Common.Interfaces;
using Client.Common.Logs;
using Client.Common.Models;
using Client.Tools.Extensions;
using Client.Tools.IO;
using DanfeGenerator.Interfaces;
using DanfeGenerator.Models;
using Microsoft.EntityFrameworkCore;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Helpers;
using Newtonsoft.Json;
using Polly;
using Polly.Retry;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Client.BLL;
using Client.BLL.Classes;
using Client.Common.Exceptions;
using Client.Common.External;
using Client.BMD;
using Client.DAL;
using Client.BMD.Context;
using Client.BMD.Parameters;
using Client.BMD.Model;
using ExtensaoDanfe = MidaZa.Domain.Models.ExtensaoDanfe;
using RenderReportFormat = MidaZa.Domain.Models.RenderReportFormat;
using TipoEmissaoDanfe = MidaZa.Domain.Models.TipoEmissaoDanfe;
using MidaZa.Domain.Models.Config;
using Configuracoes = Client.BMD.Configuracoes;
using Client.Tools.Utils;
using Client.Common.Notify.Models;
using Excesso = Client.BMD.Excesso;
using TipoSolicitacaoVenda = Client.Common.Models.TipoSolicitacaoVenda;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.RequestPayload;
using MidaZa.Domain.Models.RequestPayload.Consulta;
using MidaZa.Domain.Models.Responses;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;
using Client.Common.Notify;
using Client.BMD.Extensions;

namespace Client.BLL.Common
{
    /// <summary>
    /// Keeps per-instance results (RetornoSat, the DANFE URL properties, VersaoQRCode,
    /// isOnRenrilix) that later calls read back. The authorization start time, by contrast, is
    /// static and shared by every instance.
    /// </summary>
    public class UtilCommon
    {
        /// <summary>
        /// Static, so every instance reads and writes one value. Starting one hour back lets the
        /// first Executar_Servicos check find no authorization started within the last minute.
        /// </summary>
        private static DateTime _dtInicioAutorizacao = DateTime.Now.AddHours(-1);
        /// <summary>
        /// Created only by the constructor that takes the DANFE factory. Under the HTTP constructor
        /// it is null, so Salva_Retorno_Autorizacao throws inside its try, logs the error and
        /// returns 0.
        /// </summary>
        private readonly RetornoAutorizacoesBll _autorizacoesBLL;
        /// <summary>
        /// Set only by the HTTP constructor. ValidaPastaBDCorrompido checks it for null, while the
        /// authentication methods dereference it directly.
        /// </summary>
        private readonly ICacheInMemory _cacheInMemory;
        private readonly ConciliacaoPendenteBll _conciliacaoPendente;
        /// <summary>
        /// Optional and set only by the second constructor. GetDanfe and GetDanfe_Cancelamento call
        /// Create on it inside a try, so a null factory ends in a logged error and an empty byte
        /// array.
        /// </summary>
        private readonly IDanfeFactory _danfeGeneratorFactory;
        private readonly ClientCoreDBContext _db;
        /// <summary>
        /// Read by Complementa_Informacoes_Retorno. It is null under the HTTP constructor, where
        /// the resulting exception is caught and logged inside that method's try.
        /// </summary>
        private readonly ExcessoBll _excessoBLL;
        private readonly IHttpClientEvo _httpClientEvo;
        private readonly ILoggerAdapter _logger;
        /// <summary>
        /// Builds the RetornoPadrao error objects for CodigosErro values; some are returned
        /// directly, others are wrapped in RetornoPadraoException.
        /// </summary>
        private readonly Erros _msgErros;
        private readonly Context _pollyContext;
        /// <summary>
        /// The retry policy and its Polly context come from the HTTP configuration; only
        /// SearchAuthenticationDataAsync runs code under them.
        /// </summary>
        private readonly AsyncRetryPolicy _resiliencePolicies;
        /// <summary>
        /// Selects the Renrilix branches in CheckCreateAuthenticationData,
        /// GenereateAuthenticationPayload and VerifyExistenceOfPublicKeyAsync. The OnRenrilix cache
        /// entry is written alongside it but is not read back in this class.
        /// </summary>
        private bool isOnRenrilix;
        /// <summary>
        /// cStat value compared in DeterminaStatus, which maps it to ECONF, and in GetDanfe, which
        /// then passes nProt to the report as ProtocoloEpec.
        /// </summary>
        private const string CodigoEpec = "136";
        /// <summary>
        /// When the ECONF response carries this cStat, compared ignoring case, AutorizaECONFAsync
        /// queues the request locally through GeraECONF.
        /// </summary>
        private const string SefazNaoHabilitadaParaEconf = "M0089";
        /// <summary>
        /// Relative API paths posted under the caller's urlBase. RetornaUrlConciliacaoFinanceira
        /// picks the NFC pair for model 65 and the NF pair for model 55, each pair having an
        /// emission route and a cancellation route.
        /// </summary>
        private const string UrlConciliacaoFinanceiraNfceEmissao = "api/NFCWebApi/ConciliacaoFinanceira";
        private const string UrlConciliacaoFinanceiraNfceCancelamento =
            "api/NFCWebApi/CancelamentoConciliacaoFinanceira";
        private const string UrlConciliacaoFinanceiraNfeEmissao = "api/NFWebApi/ConciliacaoFinanceira";
        private const string UrlConciliacaoFinanceiraNfeCancelamento = "api/NFWebApi/CancelamentoConciliacaoFinanceira";


        /// <summary>
        /// Used by the authentication and ECONF flows. It dereferences httpClientEvo at once, so
        /// that argument must not be null, and it leaves _autorizacoesBLL, _excessoBLL and
        /// _danfeGeneratorFactory null.
        /// </summary>
        public UtilCommon(ClientCoreDBContext db, ILoggerAdapter logger, IHttpClientEvo httpClientEvo)
        {
            _db = db;
            _httpClientEvo = httpClientEvo;
            _logger = logger;
            _cacheInMemory = _httpClientEvo.GetCacheInMemory();
            _resiliencePolicies = _httpClientEvo.GetHttpConfigEvo().ResiliencePolicies;
            _pollyContext = _httpClientEvo.GetHttpConfigEvo().PollyContext;
            _conciliacaoPendente = new ConciliacaoPendenteBll(_db);
            _msgErros = new Erros();
        }

        /// <summary>
        /// Used by the query, DANFE and persistence flows. _httpClientEvo, _cacheInMemory and the
        /// retry fields stay null. AutorizaECONFAsync on such an instance catches the null
        /// reference as a failed post and queues the request; the authentication methods throw.
        /// </summary>
        public UtilCommon(ClientCoreDBContext db, ILoggerAdapter logger, IDanfeFactory danfeGeneratorFactory = null)
        {
            _db = db;
            _danfeGeneratorFactory = danfeGeneratorFactory;
            _logger = logger;
            _autorizacoesBLL = new RetornoAutorizacoesBll(_db);
            _excessoBLL = new ExcessoBll(_db);
            _msgErros = new Erros();
            _conciliacaoPendente = new ConciliacaoPendenteBll(_db);
        }

        /// <summary>
        /// Backed by the static field, so a value set through any instance is seen by all. Within
        /// this class only Executar_Servicos reads it.
        /// </summary>
        public static DateTime DtInicioAutorizacao
        {
            get => _dtInicioAutorizacao;
            set => _dtInicioAutorizacao = value;
        }

        /// <summary>
        /// Raw SAT return of the last status C row Consulta_Protocolo found, whether local, from
        /// history or from the network. It is left unchanged when the search finds none.
        /// </summary>
        public string RetornoSat { get; private set; } = "";
        /// <summary>
        /// UrlDanfe, UrlDanfeConsulta and VersaoQRCode are written by SelecionaURLDanfe and read by
        /// GenerateDataToFromXml and GetDanfe.
        /// </summary>
        public string UrlDanfe { get; private set; } = "";
        public string UrlDanfeConsulta { get; private set; } = "";
        public string VersaoQRCode { get; private set; } = "";

        /// <summary>
        /// Compresses retornoSAT and xmlSAT of retJSON in place with EncodeToZIP and returns the
        /// same object; a null retJSON is returned untouched. Consulta_Protocolo undoes this with
        /// DecodeToZIP on ConsultaHistorico results.
        /// </summary>
        private static RetornoJsonConcentradorSat CompactaCamposRetornoPadraoConcentradorSAT(
            RetornoJsonConcentradorSat oRetorno)
        {
            if (oRetorno.retJSON != null)
            {
                oRetorno.retJSON.retornoSAT = oRetorno.retJSON.retornoSAT.EncodeToZIP();
                oRetorno.retJSON.xmlSAT = oRetorno.retJSON.xmlSAT.EncodeToZIP();
            }

            return oRetorno;
        }

        /// <summary>
        /// Used only when a pending reconciliation already exists. A final cancellation code or
        /// cStat 136 marks it ECONF; any other code sets it to NaoEnviado.
        /// </summary>
        private static StatusSincronizacaoMid DeterminaStatus(RetornoPadrao retorno)
        {
            if (ConstsCommon.CodStatusFinalCancelamento.Contains(retorno.cStat) || retorno.cStat.Equals(CodigoEpec))
            {
                return StatusSincronizacaoMid.ECONF;
            }

            return StatusSincronizacaoMid.NaoEnviado;
        }

        /// <summary>
        /// Reads the CNPJ from the first emit element and the key from the first Id attribute with
        /// CFe removed. A null document or an absent node yields null for that value.
        /// </summary>
        private static (string cnpj, string chaveCFe) GetCnpjChaveByXDocument(
            XDocument xml
        )
        {
            var cnpj = xml?.GetFirstElementByName("emit")?.GetFirstElementByName("CNPJ")
                ?.Value;
            var code = xml?.GetFirstAttributeByName("Id")?.Value?.Replace("CFe", "");

            return (cnpj, code);
        }

        /// <summary>
        /// String fallback for CheckXmlIsValid when no parsed document is given. Each value is
        /// first read with GetConteudoTag; if that yields nothing, it is cut out of the raw text
        /// between markers, with a closing tag appended so the tag parser can read the fragment.
        /// </summary>
        private static (string cnpj, string chaveCFe) GetCnpjChaveByXml(
            string arquivoCFeBase64)
        {
            var emitTag = UtilTransformadores.GetConteudoTag(arquivoCFeBase64, "emit");
            // The raw slice is taken only when the literal text <emit> is present, so an emit tag
            // written with attributes leaves emitTag blank.
            if (string.IsNullOrWhiteSpace(emitTag) && arquivoCFeBase64.Contains("<emit>"))
            {
                emitTag = UtilTransformadores.RetornarConteudoEntre(arquivoCFeBase64, "<emit>", "</emit>") +
                          "</emit>";
            }

            var cnpj = UtilTransformadores.GetConteudoTag(emitTag, "CNPJ");

            var tagCfe = UtilTransformadores.GetConteudoTag(arquivoCFeBase64, "infCFe");
            var codeIdTagCfe = UtilTransformadores.GetConteudoAtributo(tagCfe, "Id");
            var code = codeIdTagCfe.Replace("CFe", "");
            if (string.IsNullOrWhiteSpace(code))
            {
                // With no Id found, the text from <infCFe up to <ide> is closed with </infCFe> so
                // GetConteudoAtributo can read the Id attribute of that opening tag.
                var girtTagCfe = UtilTransformadores.RetornarConteudoEntre(arquivoCFeBase64, "<infCFe", "<ide>") +
                                 "</infCFe>";
                code = UtilTransformadores.GetConteudoAtributo(girtTagCfe, "Id").Replace("CFe", "");
            }

            return (cnpj, code);
        }

        /// <summary>
        /// Both flags must equal 1. A null emissor returns false before config is read, and a null
        /// config makes the comparison false.
        /// </summary>
        private static bool InformarContingenciaAoPDV(Configuracoes config, DadosEmissor emissor)
        {
            if (emissor is null)
            {
                return false;
            }

            return config?.modoOffline == 1 && emissor.Permite_Contingencia == 1;
        }

        /// <summary>
        /// The first item is true when nothing should be written: saving is disabled or there are
        /// no DANFE bytes. Otherwise the file name is a prefix chosen by document type, followed by
        /// chNFe. An NFe element gives NFCe-, a CFe element gives AD, anything else gives ADC; for
        /// example a CFe whose chNFe is 123 becomes AD123.
        /// </summary>
        private static (bool mustNotSave, string fileNameDanfe) MustSaveDanfe(
            RetornoPadrao retorno,
            bool saveDanfe,
            string xml)
        {
            if (!saveDanfe)
            {
                return (true, null);
            }

            if (retorno.Danfe == null)
            {
                return (true, null);
            }

            // Parsed only after both checks, so a disabled save never parses the XML.
            var xmlDocument = XDocumentHelper.Parse(xml);

            if (xmlDocument.GetFirstElementByName("NFe") != null)
            {
                return (false, "NFCe-" + retorno.chNFe);
            }

            if (xmlDocument.GetFirstElementByName("CFe") != null)
            {
                return (false, "AD" + retorno.chNFe);
            }

            return (false, "ADC" + retorno.chNFe);
        }

        /// <summary>
        /// Converts a history row to its table shape through HistoricoJsonDal, then to the Json
        /// DTO, and compresses the SAT fields as ConsultaHistorico results are expected to be.
        /// </summary>
        private static RetornoJsonConcentradorSat Retorna_Historico(HistoricoJson oHistorico)
        {
            var oRetorno = new RetornoJsonConcentradorSat();
            var oJSON = HistoricoJsonDal.GetHistoricoJson2Json(oHistorico);
            oRetorno.retJSON = ConvertObjectBMDjson2DSjson(oJSON);
            return CompactaCamposRetornoPadraoConcentradorSAT(oRetorno);
        }

        /// <summary>
        /// Any model other than 65 or 55 throws ArgumentException. AutorizaECONFAsync reaches this
        /// only after VerificaModeloValido has already rejected such keys.
        /// </summary>
        private static string RetornaUrlConciliacaoFinanceira(string modelo, TipoConciliacaoFinanceira tipo)
        {
            return modelo switch
            {
                "65" => tipo == TipoConciliacaoFinanceira.Cancelamento
                    ? UrlConciliacaoFinanceiraNfceCancelamento
                    : UrlConciliacaoFinanceiraNfceEmissao,

                "55" => tipo == TipoConciliacaoFinanceira.Cancelamento
                    ? UrlConciliacaoFinanceiraNfeCancelamento
                    : UrlConciliacaoFinanceiraNfeEmissao,

                _ => throw new ArgumentException("Modelo inválido")
            };
        }

        private static void SaveDanfeToDisk(RetornoPadrao retorno, bool saveDanfe, string xml,
            string diretorioDanfe, int extensaoDanfe)
        {
            var (mustNotSave, fileNameDanfe) = MustSaveDanfe(retorno, saveDanfe, xml);

            if (mustNotSave)
            {
                return;
            }

            // The extension is appended at write time; fileNameDanfe itself carries none.
            var path = PathExtensions.PathCombineOSPlatform(diretorioDanfe, fileNameDanfe);
            var extension = ".pdf";
            // Enum GetHashCode returns the underlying integer, so extensaoDanfe is compared with
            // the numeric value of ExtensaoDanfe.PNG. Any other value writes a PDF.
            if (extensaoDanfe == ExtensaoDanfe.PNG.GetHashCode())
            {
                extension = ".png";
            }

            // FileMode.Create replaces an existing file of the same name, so rendering the same
            // key again overwrites it.
            using var fs = new FileStream(path + extension, FileMode.Create);
            fs.Write(retorno.Danfe, 0, retorno.Danfe.Length);
            // The recorded name includes the extension, for example NFCe-<chNFe>.png for a PNG.
            retorno.Arquivo_Danfe = fileNameDanfe + extension;

            // considera o arquivo em disco
            retorno.Danfe = null;
            retorno.xUrlDanfe = null;
            retorno.xURLDanfeAutorizacao = null;
        }

        /// <summary>
        /// Writes nothing when saving is disabled or the XML is blank. Salva_Danfe_XML relies on
        /// this to skip the cancellation event file when a document has no event.
        /// </summary>
        private static void SaveXmlToDisk(RetornoPadrao retorno, bool saveXml, string xml,
            string diretorioXml, string fileNameXml)
        {
            if (!saveXml)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(xml))
            {
                return;
            }

            // The StreamWriter opens with append set to false, so an existing file of the same
            // name is replaced.
            var stream = new StreamWriter(PathExtensions.PathCombineOSPlatform(diretorioXml, fileNameXml), false);
            stream.Write(xml);
            stream.Flush();
            stream.Close();
            stream.Dispose();
            // Salva_Danfe_XML calls this twice, so Arquivo_XML ends as the name of the last file
            // actually written.
            retorno.Arquivo_XML = fileNameXml;

            // considera o arquivo em disco
            retorno.XmlCompactado = null;
            retorno.XmlEventoCompactado = null;
        }

        /// <summary>
        /// Sets the new status, moves Data one day ahead and stores the serialized return before
        /// saving through ConciliacaoPendenteBll.
        /// </summary>
        private void AtualizaConciliacao(ConciliacaoPendente conciliacao, StatusSincronizacaoMid status,
            RetornoPadrao retorno)
        {
            conciliacao.LxStatus = (int)status;
            conciliacao.Data = DateTime.Now.AddDays(1);
            conciliacao.Retorno = JsonSerializerHelper.Serialize(retorno);
            _conciliacaoPendente.AtualizaConciliacao(conciliacao);
        }

        /// <summary>
        /// Validates the request, posts it to the ECONF route chosen by the key's model, and always
        /// ends in ProcessarECONF, which either queues the request locally or updates a record
        /// already queued. Validation errors are logged and rethrown. Any other failure is logged,
        /// turned into a C0005 return and queued.
        /// </summary>
        public async Task<RetornoPadrao> AutorizaECONFAsync(
            DadosConciliacaoFinanceira dadosEconf,
            TipoConciliacaoFinanceira tipo,
            string urlBase,
            RetornoPadrao oRetorno = null
        )
        {
            // Set to true when the remote side answers M0089 or the call fails. ProcessarECONF
            // then creates a pending record instead of updating one.
            var permiteCadastro = false;
            try
            {
                // Throws RetornoPadraoException on the first invalid field, which the first catch
                // rethrows. The finally block still runs, with permiteCadastro false.
                ValidaDadosConciliacaoFinanceira(dadosEconf);

                // Only cancellations need the reconciliation protocol of the emission being
                // cancelled.
                if (tipo == TipoConciliacaoFinanceira.Cancelamento &&
                    string.IsNullOrWhiteSpace(dadosEconf.ProtocoloConciliacao))
                {
                    _logger.LogAsInformation("ProtocoloConciliacao  não informado.");
                    throw new RetornoPadraoException(_msgErros.RetornaErro(CodigosErro.C0013,
                        nameof(dadosEconf.ProtocoloConciliacao)));
                }

                var modelo = GetModeloByChave(dadosEconf.ChNFe);
                var api = RetornaUrlConciliacaoFinanceira(modelo, tipo);
                // FullUrl carries the base address and Api the relative path; the call times out
                // after 15 seconds.
                var httpClientData = new HttpClientData
                {
                    Api = api,
                    TimeOutSeconds = 15,
                    FullUrl = urlBase
                };
                oRetorno = JsonSerializerHelper.Deserialize<RetornoPadrao>(
                    await _httpClientEvo.PostAsync(httpClientData,
                        dadosEconf));
                if (string.Equals(oRetorno.cStat, SefazNaoHabilitadaParaEconf, StringComparison.CurrentCultureIgnoreCase)
                )
                {
                    permiteCadastro = true;
                }

                return oRetorno;
            }
            catch (RetornoPadraoException e)
            {
                _logger.LogAsError(e, "Erro inesperado");
                throw;
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado");
                permiteCadastro = true;
                // Keeps a return that was already set, including the caller's oRetorno when the
                // failure came before the post. Otherwise it builds C0005 with the exception
                // message.
                oRetorno ??= _msgErros.RetornaErro(CodigosErro.C0005, e.Message);
                return oRetorno;
            }
            finally
            {
                // Runs on success and after either catch. GeraECONF rethrows when a record for the
                // same protocol and CNPJ exists, and an exception leaving a finally block replaces
                // the pending return or exception, so the caller then receives that C0047 error.
                ProcessarECONF(dadosEconf, tipo, permiteCadastro, oRetorno);
            }
        }

        /// <summary>
        /// createAuthenticationData always forces a rebuild. Otherwise any cached payload, or a
        /// stored payload outside Renrilix mode, is reused after re-caching it.
        /// </summary>
        private bool CheckCreateAuthenticationData(Autenticacao autenticacao, bool createAuthenticationData)
        {
            if (createAuthenticationData)
            {
                return false;
            }

            // A cached payload takes priority over the stored one and skips the Renrilix check.
            if (_cacheInMemory.GetCache<string>("AuthenticatePayload") != null)
            {
                return true;
            }

            if (isOnRenrilix)
            {
                return false;
            }

            if (!string.IsNullOrWhiteSpace(autenticacao.AuthenticationPayload))
            {
                // Re-caches the stored payload for 86400 seconds, one day, the lifetime used for
                // every cache entry this class writes.
                _cacheInMemory.SetCache(autenticacao.AuthenticationPayload, "AuthenticatePayload", 86400);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares the expected CNPJ with three sources in order: the XML's emit CNPJ, the CNPJ
        /// inside the key sent by the PDV, and the CNPJ inside the XML's Id attribute. Returns null
        /// when all three match. Otherwise it returns the first mismatching CNPJ, or a message
        /// naming the source when that CNPJ is blank.
        /// </summary>
        public static string CheckXmlIsValid(XDocument xml,
            string arquivoCFeBase64,
            string cnpj, string chaveCfe
        )
        {
            string cnpjXml, code;
            // A parsed document is preferred; the raw string is read only when xml is null.
            if (xml != null)
            {
                (cnpjXml, code) = GetCnpjChaveByXDocument(xml);
            }
            else
            {
                (cnpjXml, code) = GetCnpjChaveByXml(arquivoCFeBase64);
            }


            // verifica cnpj xml
            if (cnpjXml != cnpj)
            {
                return !string.IsNullOrWhiteSpace(cnpjXml) ? cnpjXml : "Não existe Cnpj no Xml";
            }

            // verifica cnpj chave recebida do PDV
            var cnpjChave = GetCNPJByChave(chaveCfe.Replace("CFe", ""));
            // chaveCfe must not be null, since Replace is called on it; a key too short for the
            // slice gives an empty CNPJ and therefore the message.
            if (cnpjChave != cnpj)
            {
                return !string.IsNullOrWhiteSpace(cnpjChave) ? cnpjChave : "Não existe Cnpj na Chave";
            }

            // verifica cnpj da chave do attributo Id do XML
            cnpjChave = GetCNPJByChave(code);
            // code is the Id attribute value already stripped of CFe, so the same slicing rules of
            // GetCNPJByChave apply to it.
            if (cnpjChave != cnpj)
            {
                return !string.IsNullOrWhiteSpace(cnpjChave)
                    ? cnpjChave
                    : "Não existe Cnpj no Atributo";
            }

            return null;
        }

        /// <summary>
        /// Public overload for the standard return. It compresses the oJSON SAT fields when present
        /// and always compresses ret_padrao.Arquivo_XML, so ret_padrao must not be null.
        /// </summary>
        public static RetornoPadraoConcentradorSat CompactaCamposRetornoPadraoConcentradorSAT(
            RetornoPadraoConcentradorSat oRetorno)
        {
            if (oRetorno.oJSON != null)
            {
                oRetorno.oJSON.retornoSAT = oRetorno.oJSON.retornoSAT.EncodeToZIP();
                oRetorno.oJSON.xmlSAT = oRetorno.oJSON.xmlSAT.EncodeToZIP();
            }

            oRetorno.ret_padrao.Arquivo_XML = oRetorno.ret_padrao.Arquivo_XML.EncodeToZIP();

            return oRetorno;
        }

        /// <summary>
        /// Reorders an eight-character year-month-day string into day/month/year; for example
        /// 12345678 becomes 78/56/1234. Characters after the eighth are dropped. A shorter string
        /// makes Substring throw, and the input is then returned unchanged, as is a blank one.
        /// </summary>
        public static string Converte_Data(string sData)
        {
            if (string.IsNullOrWhiteSpace(sData))
            {
                return sData;
            }

            try
            {
                return sData.Substring(6, 2) + "/" + sData.Substring(4, 2) + "/" + sData.Substring(0, 4);
            }
            catch
            {
                return sData;
            }
        }

        /// <summary>
        /// Same reordering plus hours, minutes and seconds from positions 8 to 13; for example
        /// 12345678901234 becomes 78/56/1234 90:12:34. With fewer than 14 characters the input
        /// comes back unchanged.
        /// </summary>
        public static string Converte_Data_Hora(string sData_Hora)
        {
            if (string.IsNullOrWhiteSpace(sData_Hora))
            {
                return sData_Hora;
            }

            try
            {
                return sData_Hora.Substring(6, 2) + "/" + sData_Hora.Substring(4, 2) + "/" + sData_Hora.Substring(0, 4)
                                                           + " " + sData_Hora.Substring(8, 2) + ":" +
                                                           sData_Hora.Substring(10, 2) + ":" +
                                                           sData_Hora.Substring(12, 2);
            }
            catch
            {
                return sData_Hora;
            }
        }

        /// <summary>
        /// Copies the table row into the Json DTO field by field. Session is not carried over, and
        /// data.Value requires the row to have a date.
        /// </summary>
        public static Json ConvertObjectBMDjson2DSjson(JsonTable oJSON)
        {
            return new Json
            {
                API = oJSON.API,
                chave_autorizacao = oJSON.chave_Autorizacao,
                data = oJSON.data.Value,
                Id_json = oJSON.Id_json,
                jsonRecebido = oJSON.jsonRecebido,
                nCFe_SAT = oJSON.nCFe_SAT,
                numeroNota = oJSON.numeroNota,
                protocolo = oJSON.protocolo,
                retornoSAT = oJSON.retornoSAT,
                serie = oJSON.serie,
                status = oJSON.status,
                URL_Autorizacao = oJSON.URL_Autorizacao,
                xmlSAT = oJSON.xmlSAT
            };
        }

        /// <summary>
        /// Reverse mapping; a null input returns null. Id_json goes through Convert.ToInt32, which
        /// throws for text that is not a number. Session is copied in this direction, unlike the
        /// forward mapping.
        /// </summary>
        public static JsonTable ConvertObjectDSjson2BMDjson(Json oJSON)
        {
            if (oJSON == null)
            {
                return null;
            }

            return new JsonTable
            {
                API = oJSON.API,
                chave_Autorizacao = oJSON.chave_autorizacao,
                data = oJSON.data,
                Id_json = Convert.ToInt32(oJSON.Id_json),
                jsonRecebido = oJSON.jsonRecebido,
                nCFe_SAT = oJSON.nCFe_SAT,
                numeroNota = oJSON.numeroNota,
                protocolo = oJSON.protocolo,
                retornoSAT = oJSON.retornoSAT,
                serie = oJSON.serie,
                Session = oJSON.Session,
                status = oJSON.status,
                URL_Autorizacao = oJSON.URL_Autorizacao,
                xmlSAT = oJSON.xmlSAT
            };
        }

        /// <summary>
        /// Returns true when the directory exists or is created, and false when any exception is
        /// raised. A null or empty path raises one, which is how Salva_Danfe_XML turns a blank
        /// directory setting into no file being saved.
        /// </summary>
        public static bool CreateDirectory(string diretorio)
        {
            try
            {
                if (Directory.Exists(diretorio))
                {
                    return true;
                }

                Directory.CreateDirectory(diretorio);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool CreateSettingsDirectory(string diretorio)
        {
            if (string.IsNullOrWhiteSpace(diretorio))
            {
                return false;
            }

            try
            {
                if (Directory.Exists(diretorio))
                {
                    return false;
                }

                Directory.CreateDirectory(diretorio);
                return false;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Checks run in this order, and the first failure throws RetornoPadraoException: key
        /// present and 44 characters long, protocol present, model 65 or 55, a non-empty payment
        /// list, then each payment.
        /// </summary>
        private void ValidaDadosConciliacaoFinanceira(DadosConciliacaoFinanceira dados)
        {
            VerificaChaveNFe(dados.ChNFe, 44);
            VerificaProtocolo(dados.Protocolo);

            // The model is read after the 44-character check, from characters 20 and 21 of the
            // key.
            var modelo = GetModeloByChave(dados.ChNFe);
            VerificaModeloValido(modelo);

            VerificaDetPagList(dados.DetPagList);
            foreach (var item in dados.DetPagList)
            {
                VerificaDetalhesPagamento(item);
            }
        }

        /// <summary>
        /// A blank key gives C0013 and any length other than tamanhoChave gives C0061, both naming
        /// chNFe.
        /// </summary>
        private void VerificaChaveNFe(string chave, int tamanhoChave)
        {
            if (string.IsNullOrWhiteSpace(chave))
            {
                throw new RetornoPadraoException(_msgErros.RetornaErro(CodigosErro.C0013, "chNFe"));
            }

            if (chave.Length != tamanhoChave)
            {
                throw new RetornoPadraoException(_msgErros.RetornaErro(CodigosErro.C0061, "chNFe"));
            }
        }

        /// <summary>
        /// A zero payment type, a non-positive amount or a blank payment date each throws C0061
        /// with a message naming the field.
        /// </summary>
        private void VerificaDetalhesPagamento(DadosPagamentoConciliacaoFinanceira item)
        {
            if (item.tPag == 0)
            {
                throw new RetornoPadraoException(_msgErros.RetornaErro(CodigosErro.C0061,
                    "Detalhes do pagamento (tPag) não informado."));
            }

            if (item.vPag <= 0)
            {
                throw new RetornoPadraoException(_msgErros.RetornaErro(CodigosErro.C0061,
                    "Detalhes do pagamento (vPag) inválido ou não informado."));
            }

            if (string.IsNullOrWhiteSpace(item.dPag))
            {
                throw new RetornoPadraoException(_msgErros.RetornaErro(CodigosErro.C0061,
                    "Detalhes do pagamento (dPag) não informado."));
            }
        }

        /// <summary>
        /// Runs before the loop in ValidaDadosConciliacaoFinanceira and throws on null, so the
        /// foreach never sees a null list.
        /// </summary>
        private void VerificaDetPagList(IEnumerable<DadosPagamentoConciliacaoFinanceira> detPagList)
        {
            if (detPagList == null || !detPagList.Any())
            {
                throw new RetornoPadraoException(_msgErros.RetornaErro(CodigosErro.C0061, "DetPagList"));
            }
        }

        /// <summary>
        /// Only 65 and 55 pass, the same two values RetornaUrlConciliacaoFinanceira maps.
        /// </summary>
        private void VerificaModeloValido(string modelo)
        {
            if (!modelo.Equals("65", StringComparison.CurrentCultureIgnoreCase)
                && !modelo.Equals("55", StringComparison.CurrentCultureIgnoreCase))
            {
                throw new RetornoPadraoException(_msgErros.RetornaErro(CodigosErro.C0061, "Modelo inválido"));
            }
        }

        /// <summary>
        /// A blank protocol throws C0013 naming Protocolo.
        /// </summary>
        private void VerificaProtocolo(string protocolo)
        {
            if (string.IsNullOrWhiteSpace(protocolo))
            {
                throw new RetornoPadraoException(_msgErros.RetornaErro(CodigosErro.C0013, "Protocolo"));
            }
        }

        /// <summary>
        /// Uses only the first entry of ResponsavelTecnicoList. A null or empty list, or a null
        /// first entry, returns null, which GenerateDataToFromXml passes on as RespTecnico.
        /// </summary>
        public static DadosRespTecnico DadosResponsavelTecnico(DadosEmissor emissorbase)
        {
            if (emissorbase.ResponsavelTecnicoList is null)
            {
                return null;
            }

            if (!emissorbase.ResponsavelTecnicoList.Any())
            {
                return null;
            }

            var responsavel = emissorbase.ResponsavelTecnicoList.FirstOrDefault();
            if (responsavel is null)
            {
                return null;
            }

            return new DadosRespTecnico
            {
                CNPJ_CPF = responsavel.CNPJ,
                CONTATO = responsavel.Contato,
                CSRT = responsavel.CSRT,
                EMAIL = responsavel.Email,
                FONE = responsavel.Fone,
                ID_CSRT_SEFAZ = responsavel.ID_CSRT
            };
        }

        /// <summary>
        /// If Util.Descriptografa throws, the input is returned as given, so a value that cannot be
        /// decrypted is used unchanged as the password.
        /// </summary>
        public static string DecriptyPassword(string password)
        {
            try
            {
                return Util.Descriptografa(password);
            }
            catch
            {
                return password;
            }
        }

        /// <summary>
        /// For final authorization, cancellation or Inutilizacao codes, copies the compressed
        /// distribution XML into XML_Distribuicao and returns true. For cancellation codes it also
        /// copies the event XML into XML_Evento. Any other cStat leaves both references unchanged
        /// and returns false.
        /// </summary>
        public static bool DefineXML(RetornoPadrao oRetorno,
            ref string XML_Distribuicao,
            ref string XML_Evento)
        {
            if (ConstsCommon.CodStatusFinalAutorizacao.Contains(oRetorno.cStat)
                || ConstsCommon.CodStatusFinalCancelamento.Contains(oRetorno.cStat)
                || ConstsCommon.CodStatusFinalInutilizacao.Contains(oRetorno.cStat)
            )
            {
                XML_Distribuicao = oRetorno.XmlCompactado;
                if (ConstsCommon.CodStatusFinalCancelamento.Contains(oRetorno.cStat))
                {
                    XML_Evento = oRetorno.XmlEventoCompactado;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Strips CFe and NFe and returns 14 characters. If the key as given is 44 characters long,
        /// they are read from offset 6, so the result is characters 6 through 19. Otherwise they
        /// are read from offset 4 of the stripped text. A null key, or one too short for the slice,
        /// returns an empty string.
        /// </summary>
        public static string GetCNPJByChave(string chave)
        {
            try
            {
                if (chave.Length == 44)
                {
                    return chave.Replace("CFe", "").Replace("NFe", "").Substring(6, 14);
                }

                return chave.Replace("CFe", "").Replace("NFe", "").Substring(4, 14);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Returns characters 20 and 21 after CFe and NFe are removed, or an empty string when the
        /// key is null or shorter than 22 characters.
        /// </summary>
        public static string GetModeloByChave(string chave)
        {
            try
            {
                return chave.Replace("CFe", "").Replace("NFe", "").Substring(20, 2);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Nine characters from offset 25 for a 44-character key, otherwise from offset 23 after
        /// NFe is removed. Only NFe is stripped here, not CFe. Failure returns an empty string.
        /// </summary>
        public static string GetnfNumeroByChave(string chave)
        {
            try
            {
                if (chave.Length == 44)
                {
                    return chave.Replace("NFe", "").Substring(25, 9);
                }

                return chave.Replace("NFe", "").Substring(23, 9);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Removes CFe and returns the six characters at offsets 31 to 36, or an empty string if
        /// the key is shorter.
        /// </summary>
        public static string GetnfNumeroSATByChave(string chave)
        {
            try
            {
                return chave.Replace("CFe", "").Substring(31, 6);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Reads nCFe and nserieSAT from the ide block of arquivoCFeBase64, each with a raw
        /// substring fallback when the tag parser finds nothing. A blank input returns two empty
        /// strings. An absent value is returned as is unless generateException is true;
        /// InvalidOperationException is then thrown, for the number before the series.
        /// </summary>
        public static (string numero, string serie) GetNumberAndSerial(RetornoSat ret_sat,
            bool generateException = false)
        {
            if (string.IsNullOrWhiteSpace(ret_sat.arquivoCFeBase64))
            {
                return ("", "");
            }

            var tagIde = UtilTransformadores.GetConteudoTag(ret_sat.arquivoCFeBase64, "ide");
            if (string.IsNullOrWhiteSpace(tagIde) && ret_sat.arquivoCFeBase64.Contains("<ide>"))
            {
                tagIde = UtilTransformadores.RetornarConteudoEntre(ret_sat.arquivoCFeBase64, "<ide>", "</ide>") +
                         "</ide>";
            }

            string nCFe = UtilTransformadores.GetConteudoTag(tagIde, "nCFe");
            if (string.IsNullOrWhiteSpace(nCFe) && ret_sat.arquivoCFeBase64.Contains("<nCFe>"))
            {
                // This fallback searches the whole text rather than the ide block, and removes any
                // <nCFe> the slice still contains.
                nCFe = UtilTransformadores.RetornarConteudoEntre(ret_sat.arquivoCFeBase64, "<nCFe>", "</nCFe>")
                    .Replace("<nCFe>", "");
            }

            if (string.IsNullOrWhiteSpace(nCFe) && generateException)
            {
                throw new InvalidOperationException("Retorno do Sat não tem número do cupom fiscal");
            }

            string nserieSAT = UtilTransformadores.GetConteudoTag(tagIde, "nserieSAT");
            if (string.IsNullOrWhiteSpace(nserieSAT) && ret_sat.arquivoCFeBase64.Contains("<nserieSAT>"))
            {
                nserieSAT = UtilTransformadores.RetornarConteudoEntre(ret_sat.arquivoCFeBase64, "<nserieSAT>",
                        "</nserieSAT>")
                    .Replace("<nserieSAT>", "");
            }

            if (string.IsNullOrWhiteSpace(nserieSAT) && generateException)
            {
                throw new InvalidOperationException("Retorno do Sat não tem série do cupom fiscal");
            }

            return (nCFe, nserieSAT);
        }

        /// <summary>
        /// Three characters from offset 22 for a 44-character key, otherwise from offset 20 after
        /// NFe is removed; failure returns an empty string.
        /// </summary>
        public static string GetSerieByChave(string chave)
        {
            try
            {
                if (chave.Length == 44)
                {
                    return chave.Replace("NFe", "").Substring(22, 3);
                }

                return chave.Replace("NFe", "").Substring(20, 3);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Serializes with XmlSerializer for the runtime type, indented and without an XML
        /// declaration. The XmlWriter is disposed before textWriter is read, so all buffered output
        /// is flushed into the string. toXml must not be null because GetType is called on it.
        /// </summary>
        public static string ObjectToStringXML(object toXml)
        {
            var settings = new XmlWriterSettings()
            {
                Indent = true,
                Encoding = Encoding.UTF8,
                OmitXmlDeclaration = true
            };

            using var textWriter = new StringWriter();
            using (var xmlWriter = XmlWriter.Create(textWriter, settings))
            {
                var serializador = new XmlSerializer(toXml.GetType());
                serializador.Serialize(xmlWriter, toXml);
            }

            return textWriter.ToString();
        }

        /// <summary>
        /// Walks the exception and each inner exception, outermost first, and joins their messages
        /// with commas. For an exception with message A wrapping one with message B, the text ends
        /// in - Errors: A,B. A null exception yields only the base message.
        /// </summary>
        public static RetornoPadrao RetornoPadraoM9999(Exception exception)
        {
            var errors = new List<string>();
            Exception innerEx = exception;
            while (innerEx != null)
            {
                errors.Add(innerEx.Message);
                innerEx = innerEx.InnerException;
            }

            var errorHandler = errors.Count > 0 ? $" - Errors: {string.Join(',', errors)}" : string.Empty;

            return new RetornoPadrao { cStat = "M9999", xMotivo = $"Ocorreu um erro inesperado.{errorHandler}" };
        }

        /// <summary>
        /// Field copy of the issuer into the MidCadastro shape used by GenerateDataToFromXml;
        /// RazaoSocial maps to RazaoSocialNomeCompleto and CRT to LxCrt.
        /// </summary>
        public static MidCadastro TransformaDadosEmissorEmMidCadastro(DadosEmissor emissor)
        {
            var midCadastro = new MidCadastro
            {
                Bairro = emissor.Bairro,
                Cep = emissor.Cep,
                Cnae = emissor.CNAE,
                CnpjCpf = emissor.CnpjCpf,
                CodMunicipioIbge = emissor.CodMunicipioIBge,
                Complemento = emissor.Complemento,
                Ddd = emissor.DDD,
                DescMunicipio = emissor.DescMunicipio,
                InscrEstadual = emissor.InscrEstadual,
                InscrMunicipal = emissor.InscrMunicipal,
                Logradouro = emissor.Logradouro,
                LxCrt = emissor.CRT,
                Numero = emissor.Numero,
                RazaoSocialNomeCompleto = emissor.RazaoSocial,
                Telefone = emissor.Telefone,
                Uf = emissor.UF
            };
            return midCadastro;
        }

        /// <summary>
        /// Adds status flags to a return before it goes back to the caller; a null return is left
        /// alone.
        /// </summary>
        public void Complementa_Informacoes_Retorno(RetornoPadrao oRetPadrao,
            Configuracoes config,
            DadosEmissor emissor
        )
        {
            if (oRetPadrao is null)
            {
                return;
            }

            // These two run outside the try, so an exception from them reaches the caller.
            // ValidaPastaBDCorrompido reads the cache when there is one and the log folder
            // otherwise.
            oRetPadrao.Central_Contingencia = InformarContingenciaAoPDV(config, emissor);
            oRetPadrao.BdCorrompido = ValidaPastaBDCorrompido();

            try
            {
                // A null config reports the credentials as valid.
                if (config is null)
                {
                    oRetPadrao.Usuario_Senha_Invalido = false;
                }
                else
                {
                    oRetPadrao.Usuario_Senha_Invalido = config.UsuarioSenhaInvalidos;
                }

                // Takes the first Excesso row with any of the four columns set. When there is
                // none, ExcessoList keeps whatever it already held.
                var oExesso = _excessoBLL.GetQuery().Where(x =>
                    x.Contingecia != null || x.ProcessoIncompleto != null || x.Guarda != null ||
                    x.IntegracaoSAP != null).FirstOrDefault();

                if (oExesso == null)
                {
                    return;
                }

                // The list holds exactly the one row found, copied together with its date columns.
                var oExcessos = new List<MidaZa.Domain.Models.RequestPayload.Autorizacao.Excesso>();
                var oex = new MidaZa.Domain.Models.RequestPayload.Autorizacao.Excesso
                {
                    Contingencia = oExesso.Contingecia,
                    DataContingencia = oExesso.DataContingencia,
                    Guarda = oExesso.Guarda,
                    DataGuarda = oExesso.DataGuarda,
                    ProcessoIncompleto = oExesso.ProcessoIncompleto,
                    DataProcessoIncompleto = oExesso.DataProcessoIncompleto,
                    IntegracaoSAP = oExesso.IntegracaoSAP,
                    DataIntegracaoSAP = oExesso.DataIntegracaoSAP
                };
                oExcessos.Add(oex);

                oRetPadrao.ExcessoList = oExcessos;
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado");
            }
        }

        /// <summary>
        /// Looks up the SAT result for a protocol and turns it into a RetornoPadrao. The search
        /// goes from local JsonTable rows (newest with status C, then P, then any status when
        /// bValida_Protocolo) to the history table and then to the remote SATs, stopping at the
        /// first result that settles the case. A status C result found there is written back over
        /// the local row. A found result becomes an authorization or cancellation return, gets
        /// DANFE and files unless somenteStatusFinal, and final codes go to SAP when configured.
        /// </summary>
        public RetornoPadrao Consulta_Protocolo(Configuracoes config,
            DadosConsulta dadosConsulta,
            bool bValida_Protocolo,
            TipoSolicitacao tipoSolicitacao,
            DadosEmissor emissor,
            bool pesquisaRede
            , bool somenteStatusFinal = false
        )
        {
            var jsonDal = new JsonDal(_db);
            // C (satcorreto) and P (satprocessando) are the only statuses given their own handling
            // below; rows with any other status form a third group.
            var satcorreto = "C";
            var satprocessando = "P";

            var api_autoriza = "Autoriza_NFCe";
            var api_cancela = "Cancela_NFCe";
            // For cancellation queries the cancel API name, and for Inutilizacao queries the
            // authorize API name, are replaced by dashed strings. They serve only as API filters
            // in ConsultaHistorico, so only history rows whose API equals that exact text match
            // there.
            if (tipoSolicitacao == TipoSolicitacao.Cancelamento)
            {
                api_cancela = "-Cancela_NFCe-";
            }
            else if (tipoSolicitacao == TipoSolicitacao.Inutilizacao)
            {
                api_autoriza = "-Autoriza_NFCe-";
            }

            // Stage one: the newest local row for the protocol with status C, ordered by data.
            var xml = jsonDal.GetQuery().Where(f =>
                    f.protocolo == dadosConsulta.Protocolo && f.status == satcorreto)
                .OrderByDescending(f => f.data).FirstOrDefault();
            JsonTable xml_nop = null;
            JsonTable xml_controlada = null;
            JsonTable oJSONProcessada = null;
            JsonTable oJS0N = null;
            JsonTable oJSON = null;
            if (xml?.retornoSAT != null)
            {
                RetornoSat = xml.retornoSAT;
            }

            if (!somenteStatusFinal)
            {
                // Stage two: with no usable C row, the newest P row is taken and remembered in
                // xml_nop, so it can be overwritten with a better result or used as a last resort.
                if (xml?.retornoSAT == null)
                {
                    xml = jsonDal.GetQuery().Where(f =>
                            f.protocolo == dadosConsulta.Protocolo && f.status == satprocessando)
                        .OrderByDescending(f => f.data).FirstOrDefault();
                    if (xml?.retornoSAT != null)
                    {
                        xml_nop = xml;
                    }
                }
            }

            if (bValida_Protocolo)
            {
                // Stage three, only when bValida_Protocolo: the newest row of any status,
                // remembered in xml_controlada.
                if (xml?.retornoSAT == null)
                {
                    xml = jsonDal.GetQuery().Where(f => f.protocolo == dadosConsulta.Protocolo)
                        .OrderByDescending(f => f.data).FirstOrDefault();
                    if (xml?.retornoSAT != null)
                    {
                        xml_controlada = xml;
                    }
                }
            }

            if (!somenteStatusFinal)
            {
                // History and network are searched when nothing was found, or when the local row
                // is only P or of another status. A local C row skips both.
                if (xml?.retornoSAT == null || xml_nop != null || xml_controlada != null)
                {
                    // Only for issuers configured for SAT; otherwise the local result stands.
                    if (Produtos.Sat.UtilizaSAT(emissor, config))
                    {
                        var oJsonSAT = ConsultaHistorico(dadosConsulta.Protocolo, api_autoriza, api_cancela);
                        if (oJsonSAT != null)
                        {
                            // History results come back compressed from Retorna_Historico and are
                            // decoded before conversion.
                            oJsonSAT.retJSON.retornoSAT = oJsonSAT.retJSON.retornoSAT.DecodeToZIP();
                            oJsonSAT.retJSON.xmlSAT = oJsonSAT.retJSON.xmlSAT.DecodeToZIP();
                            oJS0N = ConvertObjectDSjson2BMDjson(oJsonSAT.retJSON);
                        }

                        if (oJS0N?.retornoSAT != null)
                        {
                            // A history hit of any status turns off the network search.
                            pesquisaRede = false;
                            if (oJS0N.status == satcorreto)
                            {
                                RetornoSat = oJS0N.retornoSAT;
                                oJSONProcessada = oJS0N;
                            }
                            else if (oJS0N.status == satprocessando)
                            {
                                oJSON = oJS0N;
                            }
                            else
                            {
                                // A history row with a status other than C or P discards the local
                                // P row. Unless bValida_Protocolo, it discards itself as well.
                                if (xml_nop != null)
                                {
                                    xml_nop = null;
                                }

                                if (!bValida_Protocolo)
                                {
                                    oJS0N = null;
                                }
                            }
                        }

                        if (pesquisaRede)
                        {
                            oJS0N = null;
                            var oGerenciadorSAT = new GerenciadorSat(_db, _logger);
                            // Queries each configured SAT except those whose URL contains
                            // LOCALHOST, ignoring case. The first C result ends the loop and sets
                            // RetornoSat, and the first P result ends it without doing so. Rows of
                            // other statuses are kept in oJS0N, later ones replacing earlier ones.
                            foreach (var item in oGerenciadorSAT.GetListSat()
                                         .Where(f => !f.Url.Contains("LOCALHOST", StringComparison.CurrentCultureIgnoreCase))
                                         .ToList())
                            {
                                try
                                {
                                    var oNOVO_JSON = oGerenciadorSAT.ConsultaJSON(dadosConsulta, item);
                                    if (oNOVO_JSON?.retornoSAT != null)
                                    {
                                        if (oNOVO_JSON.status == satcorreto)
                                        {
                                            oJSONProcessada = oNOVO_JSON;
                                            RetornoSat = oJSONProcessada.retornoSAT;
                                            break;
                                        }

                                        if (oNOVO_JSON.status == satprocessando)
                                        {
                                            oJSON = oNOVO_JSON;
                                            break;
                                        }

                                        oJS0N = oNOVO_JSON;
                                    }
                                }
                                catch (Exception e)
                                {
                                    // A failing device is logged and the loop goes on; xml is also
                                    // cleared, which drops any local row found earlier.
                                    xml = null;
                                    _logger.LogAsError(e, "Exception na oGerenciadorSAT.ConsultaJSON");
                                }
                            }

                            // Same rule as for a history row of another status.
                            if (oJS0N != null)
                            {
                                if (xml_nop != null)
                                {
                                    xml_nop = null;
                                }

                                if (!bValida_Protocolo)
                                {
                                    oJS0N = null;
                                }
                            }
                        }

                        // Result precedence: a C result, then a P result, then a row of another
                        // status.
                        if (oJSONProcessada != null)
                        {
                            xml = oJSONProcessada;
                            // The C result is saved over the local P row, keeping its Id_json, so
                            // jsonDal.Update changes that row instead of adding one. With no P row
                            // but a row from stage three, that row is overwritten instead.
                            if (xml_nop != null)
                            {
                                oJS0N = new JsonTable
                                {
                                    Id_json = xml_nop.Id_json,
                                    jsonRecebido = oJSONProcessada.jsonRecebido,
                                    data = oJSONProcessada.data,
                                    API = oJSONProcessada.API,
                                    numeroNota = oJSONProcessada.numeroNota,
                                    serie = oJSONProcessada.serie,
                                    Session = oJSONProcessada.Session,
                                    retornoSAT = oJSONProcessada.retornoSAT,
                                    status = oJSONProcessada.status,
                                    xmlSAT = oJSONProcessada.xmlSAT,
                                    protocolo = oJSONProcessada.protocolo,
                                    nCFe_SAT = oJSONProcessada.nCFe_SAT,
                                    URL_Autorizacao = oJSONProcessada.URL_Autorizacao,
                                    chave_Autorizacao = oJSONProcessada.chave_Autorizacao
                                };
                                jsonDal.Update(oJS0N);
                            }
                            else if (xml_controlada != null)
                            {
                                oJS0N = new JsonTable
                                {
                                    Id_json = xml_controlada.Id_json,
                                    jsonRecebido = oJSONProcessada.jsonRecebido,
                                    data = oJSONProcessada.data,
                                    API = oJSONProcessada.API,
                                    numeroNota = oJSONProcessada.numeroNota,
                                    serie = oJSONProcessada.serie,
                                    Session = oJSONProcessada.Session,
                                    retornoSAT = oJSONProcessada.retornoSAT,
                                    status = oJSONProcessada.status,
                                    xmlSAT = oJSONProcessada.xmlSAT,
                                    protocolo = oJSONProcessada.protocolo,
                                    nCFe_SAT = oJSONProcessada.nCFe_SAT,
                                    URL_Autorizacao = oJSONProcessada.URL_Autorizacao,
                                    chave_Autorizacao = oJSONProcessada.chave_Autorizacao
                                };
                                jsonDal.Update(oJS0N);
                            }
                        }
                        else if (oJSON != null)
                        {
                            xml = oJSON;
                        }
                        else if (oJS0N != null)
                        {
                            xml = oJS0N;
                        }
                    }

                    // If nothing better turned up, the local P row from stage two is used.
                    if (xml?.retornoSAT == null)
                    {
                        if (xml_nop != null)
                        {
                            xml = xml_nop;
                        }
                    }
                }
            }

            RetornoPadrao oRetorno = null;
            if (xml?.retornoSAT != null)
            {
                var oSat = new Produtos.Sat(_logger, "Consulta_Protocolo", string.Empty, _db);
                // The SAT return is a pipe-separated string, parsed as an EnviarDadosVenda
                // response.
                var partes = xml.retornoSAT.Split('|');
                var ret_sat = oSat.Parse("EnviarDadosVenda", partes);
                // Only sale rows (Autoriza_NFCe) are treated as authorizations. Every other API
                // value goes to the cancellation path.
                if (xml.API == "Autoriza_NFCe")
                {
                    // Number and series come back empty rather than throwing when absent, because
                    // generateException is left false.
                    var (nCFe, nserieSAT) = GetNumberAndSerial(ret_sat);
                    oRetorno = oSat.Retorno_Autorizacao(xml.Session.ToString(), ret_sat, nCFe, nserieSAT);

                    // The DANFE, and the files written further down, are skipped when only the
                    // final status is wanted.
                    if (!somenteStatusFinal)
                    {
                        Gera_Danfe(
                            oRetorno,
                            dadosConsulta.GeraDanfe,
                            dadosConsulta.GeraDanfe56mm,
                            dadosConsulta.TpDanfe,
                            dadosConsulta.ImpDestConsumidor,
                            dadosConsulta.ExtensaoDanfe
                        );
                    }
                }
                else
                {
                    // The ide block of the cancellation CFe is read with the tag parser or,
                    // failing that, sliced between <ide> and </ide>, and then passed to
                    // Retorno_Cancelamento.
                    string Atributo = UtilTransformadores.GetConteudoTag(ret_sat.arquivoCFeBase64, "ide");
                    if (string.IsNullOrWhiteSpace(Atributo))
                    {
                        Atributo = UtilTransformadores.RetornarConteudoEntre(ret_sat.arquivoCFeBase64, "<ide>",
                                       "</ide>") +
                                   "</ide>";
                    }

                    oRetorno = oSat.Retorno_Cancelamento(xml.Session.ToString(), ret_sat, Atributo);
                    // The stored authorization URL is kept so GetDanfe_Cancelamento can pass both
                    // the authorization and the cancellation URL to the report.
                    oRetorno.xURLDanfeAutorizacao = xml.URL_Autorizacao;
                    if (!somenteStatusFinal)
                    {
                        Gera_Danfe_Cancelamento(
                            oRetorno,
                            dadosConsulta.GeraDanfe,
                            dadosConsulta.GeraDanfe56mm,
                            dadosConsulta.ExtensaoDanfe
                        );
                    }
                }

                // Only final authorization or cancellation codes go to the SAP repository, and
                // only when the issuer has an SAP address. config must be non-null here because
                // TipoIntegracao is read from it.
                if (!string.IsNullOrWhiteSpace(emissor.Endereco_API_SAP))
                {
                    if (ConstsCommon.CodStatusFinalAutorizacao.Contains(oRetorno.cStat) ||
                        ConstsCommon.CodStatusFinalCancelamento.Contains(oRetorno.cStat))
                    {
                        var dataNota = new DataNota
                        {
                            GravarNovoRegistro = true,
                            Xml = oRetorno.XmlCompactado,
                            TipoIntegracao = config.TipoIntegracao,
                            TipoProcessamento = xml.API == "Autoriza_NFCe"
                                ? TipoProcessamento.Autorizacao.GetHashCode()
                                : TipoProcessamento.Cancelamento.GetHashCode(),
                            EnderecoApiSap = emissor.Endereco_API_SAP,
                            IdProduto = TipoProduto.NFCe.GetHashCode(),
                            CodStatusSefaz = oRetorno.cStat
                        };

                        var transfer = new TransferDataToRepositoryResolve(_db, _logger);
                        // A transfer object is created per call and given the compressed XML with
                        // GravarNovoRegistro set.
                        transfer.TryTransferXmlToSAPRepository(dataNota);
                    }
                }

                if (!somenteStatusFinal)
                {
                    // Directories are passed only when Permite_Salvar_XML_Danfe is 1. When both
                    // are empty, Salva_Danfe_XML returns at once and the compressed XML stays in
                    // the return whatever DevolveXml says.
                    Salva_Danfe_XML(oRetorno, dadosConsulta.DevolveXml, config.Permite_Salvar_XML_Danfe == 1 ?
                        config.PathDanfe : "", config.Permite_Salvar_XML_Danfe == 1 ? config.PathXML : ""
                        , dadosConsulta.ExtensaoDanfe);
                }

                return oRetorno;
            }

            if (bValida_Protocolo)
            {
                // With no result at all, the C0046 error is returned only for protocol validation
                // under a SAT configuration; every other case returns null.
                if (config.utilizaSAT
                    == TipoSolicitacaoVenda.Sat.GetHashCode()
                   )
                {
                    oRetorno = _msgErros.RetornaErro(CodigosErro.C0046, dadosConsulta.Protocolo);
                    return oRetorno;
                }
            }

            return null;
        }

        /// <summary>
        /// Among the history rows for the protocol whose API equals either given name, takes the
        /// last with status C, else the last with status P, else the last of any status, in the
        /// order GetByProtocolo returns them. A null list or no match returns null; a found row
        /// comes back with compressed SAT fields.
        /// </summary>
        public RetornoJsonConcentradorSat ConsultaHistorico(string Protocolo, string sAPIAutoriza, string sAPICancela)
        {
            var jsonDal = new HistoricoJsonDal(_db);
            IList<HistoricoJson> oLisHistorico = jsonDal.GetByProtocolo(Protocolo);
            if (oLisHistorico == null)
            {
                return null;
            }

            var satcorreto = "C";
            var satprocessando = "P";

            var oHistorico = oLisHistorico.LastOrDefault(f =>
                f.status == satcorreto && (f.API == sAPIAutoriza || f.API == sAPICancela));
            if (oHistorico != null)
            {
                return Retorna_Historico(oHistorico);
            }

            oHistorico = oLisHistorico.LastOrDefault(f =>
                f.status == satprocessando && (f.API == sAPIAutoriza || f.API == sAPICancela));
            if (oHistorico != null)
            {
                return Retorna_Historico(oHistorico);
            }

            oHistorico = oLisHistorico.LastOrDefault(f => f.API == sAPIAutoriza || f.API == sAPICancela);
            if (oHistorico != null)
            {
                return Retorna_Historico(oHistorico);
            }

            return null;
        }

        public bool Executar_Servicos(DateTime dtUltimoProcessamento)
        {
            // When the current hour is 3, 4 or 5 it returns true without the checks below.
            if (int.Parse(DateTime.Now.ToString("HH")) >= 3)
            {
                if (int.Parse(DateTime.Now.ToString("HH")) <= 5)
                {
                    return true;
                }
            }

            // Otherwise processing is allowed when the shared authorization start is more than one
            // minute old or the last processing is more than five minutes old. For example, a
            // start 30 seconds ago with a last run 2 minutes ago gives false.
            var permitirProcessamento = DtInicioAutorizacao < DateTime.Now.AddMinutes(-1) ||
                                        dtUltimoProcessamento < DateTime.Now.AddMinutes(-5);
            if (!permitirProcessamento)
            {
                _logger.LogAsInformation("Autorização em andamento " + DtInicioAutorizacao.ToString("HH:mm:ss"));
                // A refusal blocks the calling thread for 60 seconds before returning false.
                Task.Delay(60000).Wait();
            }

            return permitirProcessamento;
        }

        /// <summary>
        /// Builds the input for XML assembly from the sale, the issuer and DadosResponsavelTecnico.
        /// VersaoQRCode, UrlDanfe and UrlDanfeConsulta are read from this instance, so they hold
        /// whatever the last SelecionaURLDanfe call on it set, or empty strings if none ran.
        /// </summary>
        public DadosMontagemXmlAutorizacao GenerateDataToFromXml(
            DadosNFCe dadosVenda,
            DadosEmissor emissor
        )
        {
            var midCadastro = TransformaDadosEmissorEmMidCadastro(emissor);
            return new DadosMontagemXmlAutorizacao
            {
                DadosPDV = dadosVenda,
                DadosEmissor = midCadastro,
                RespTecnico = DadosResponsavelTecnico(emissor),
                VersaoSchema = dadosVenda.versao,
                VersaoQRCode = VersaoQRCode,
                UtilizaSat = false,
                UrlDanfe = UrlDanfe,
                IdTokenGov = emissor.IdTokenGov,
                Token = emissor.Token,
                IsHomologacao = ConfigurationUtil.IsHmlEnvironment(emissor.Ambiente_Homologacao),
                UrlChave = UrlDanfeConsulta,
                Utiliza_NT_2020_006 = emissor.Utiliza_NT_2020_006,
                Utiliza_NT_2020_005 = emissor.Utiliza_NT_2020_005,
                Utiliza_NT_2021_004 = emissor.Utiliza_NT_2021_004,
                Utiliza_NT_2022_003 = emissor.Utiliza_NT_2022_003,
                Utiliza_NT_2023_001 = emissor.Utiliza_NT_2023_001,
                Utiliza_NT_2019_001 = emissor.Utiliza_NT_2019_001,
                Utiliza_NT_2023_004 = emissor.Utiliza_NT_2023_004,
                Utiliza_NT_2024_003 = emissor.Utiliza_NT_2024_003
            };
        }

        /// <summary>
        /// Builds the credential payload and caches it under AuthenticatePayload, unless
        /// CheckCreateAuthenticationData finds one to reuse. A non-blank password argument is
        /// passed through DecriptyPassword; otherwise the stored autenticacao.Password is used as
        /// it is.
        /// </summary>
        public void GenereateAuthenticationPayload(Autenticacao autenticacao, string password,
            bool createAuthenticationData = false)
        {
            if (CheckCreateAuthenticationData(autenticacao, createAuthenticationData))
            {
                return;
            }

            var passwordEncripted = autenticacao.Password;
            if (!string.IsNullOrWhiteSpace(password))
            {
                passwordEncripted = DecriptyPassword(password);
            }

            string authenticationPayload;
            // Renrilix mode sends the credentials in a query string, URL-escaping the password,
            // and neither encrypts nor persists them.
            if (isOnRenrilix)
            {
                authenticationPayload =
                    $"?userName={autenticacao.UserName}&password={Uri.EscapeDataString(passwordEncripted)}&applicationId=YOUR_APPLICATION_ID";

                _cacheInMemory.SetCache(authenticationPayload, "AuthenticatePayload", 86400);
                return;
            }

            var credentials = new
            {
                userName = autenticacao.UserName,
                password = passwordEncripted
            };

            // Outside Renrilix mode, the JSON of userName and password is what gets encrypted.
            var payload = JsonSerializerHelper.Serialize(credentials);

            // PublicKey must be base64 of a PKCS#1 RSAPublicKey; the import replaces the 2048-bit
            // key just created. OAEP with SHA-256 fits at most the key size in bytes minus 66, so
            // a 2048-bit key allows 190 bytes of JSON, and longer credentials make Encrypt throw.
            var rsa = RSA.Create(2048);
            rsa.ImportRSAPublicKey(Convert.FromBase64String(autenticacao.PublicKey), out _);

            var cipher = rsa.Encrypt(Encoding.UTF8.GetBytes(payload), RSAEncryptionPadding.OaepSHA256);

            // The ciphertext is sent base64-encoded inside a JSON object with a single payload
            // property.
            authenticationPayload = JsonSerializerHelper.Serialize(new
            {
                payload = Convert.ToBase64String(cipher)
            });
            // A forced rebuild is cached but not stored. Otherwise the current database record is
            // reloaded and only its AuthenticationPayload replaced, so other fields of the passed
            // object are not written.
            if (!createAuthenticationData)
            {
                var autenticacaoBll = new AutenticacaoBll(_db);
                autenticacao = autenticacaoBll.GetAutenticacao();
                autenticacao.AuthenticationPayload = authenticationPayload;
                autenticacaoBll.SaveAuthentication(autenticacao);
            }

            _cacheInMemory.SetCache(authenticationPayload, "AuthenticatePayload", 86400);
        }

        /// <summary>
        /// Renders the DANFE into retorno.Danfe when the return has both compressed XML and a DANFE
        /// URL. GeraDanfe selects the standard layout and takes precedence over GeraDanfe56mm; when
        /// neither is true, Danfe is left unchanged. Errors are logged, and for failures GetDanfe
        /// catches itself Danfe becomes an empty array.
        /// </summary>
        public void Gera_Danfe(RetornoPadrao retorno,
            bool? GeraDanfe,
            bool? GeraDanfe56mm,
            int tpDanfe,
            string _impDestConsumidor,
            int ExtensaoDanfe,
            byte[] logoImagem = null,
            DadosEmissor dadosEmissor = null)
        {
            if (string.IsNullOrWhiteSpace(retorno.XmlCompactado))
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(retorno.xUrlDanfe))
            {
                return;
            }

            try
            {
                if (GeraDanfe ?? false)
                {
                    retorno.Danfe = GetDanfe(retorno, tpDanfe, _impDestConsumidor, false,
                        ExtensaoDanfe, logoImagem, dadosEmissor);
                }
                else if (GeraDanfe56mm ?? false)
                {
                    retorno.Danfe = GetDanfe(retorno, tpDanfe, _impDestConsumidor, true,
                        ExtensaoDanfe, logoImagem, dadosEmissor);
                }
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado");
            }
        }

        /// <summary>
        /// Same as Gera_Danfe for cancellations, but only the compressed XML is required, since
        /// GetDanfe_Cancelamento takes its URLs from the return.
        /// </summary>
        public void Gera_Danfe_Cancelamento(RetornoPadrao retorno, bool? GeraDanfe, bool? GeraDanfe56mm,
            int ExtensaoDanfe, byte[] logoImagem = null, DadosEmissor dadosEmissor = null)
        {
            if (string.IsNullOrWhiteSpace(retorno.XmlCompactado))
            {
                return;
            }

            try
            {
                if (GeraDanfe ?? false)
                {
                    retorno.Danfe = GetDanfe_Cancelamento(retorno, false, ExtensaoDanfe, logoImagem, dadosEmissor);
                }
                else if (GeraDanfe56mm ?? false)
                {
                    retorno.Danfe = GetDanfe_Cancelamento(retorno, true, ExtensaoDanfe, logoImagem, dadosEmissor);
                }
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado");
            }
        }

        /// <summary>
        /// With permiteCadastro, a new pending record is created. Otherwise an existing record for
        /// the protocol and the key's CNPJ is updated with the status DeterminaStatus derives from
        /// the return. A key yielding no CNPJ, no matching record or no return leaves everything as
        /// it was.
        /// </summary>
        private void ProcessarECONF(DadosConciliacaoFinanceira dadosEconf,
            TipoConciliacaoFinanceira tipo,
            bool permiteCadastro,
            RetornoPadrao retorno)
        {
            if (permiteCadastro)
            {
                GeraECONF(dadosEconf, tipo);
                return;
            }

            var cnpj = GetCNPJByChave(dadosEconf.ChNFe);
            if (string.IsNullOrWhiteSpace(cnpj))
            {
                return;
            }

            var conciliacaoDb = _conciliacaoPendente.GetConciliacaoPendenteByProtocoloECnpj(dadosEconf.Protocolo, cnpj);
            if (conciliacaoDb != null && retorno != null)
            {
                var status = DeterminaStatus(retorno);
                AtualizaConciliacao(conciliacaoDb, status, retorno);
            }
        }

        /// <summary>
        /// A second record for the same protocol and CNPJ is refused with C0047. A new record
        /// starts now with status NaoEnviado, a limit 30 days ahead and the serialized request; any
        /// error is logged and rethrown.
        /// </summary>
        private void GeraECONF(DadosConciliacaoFinanceira dadosEconf, TipoConciliacaoFinanceira tipo)
        {
            try
            {
                var cnpj = GetCNPJByChave(dadosEconf.ChNFe);
                var conciliacaoDb =
                    _conciliacaoPendente.GetConciliacaoPendenteByProtocoloECnpj(dadosEconf.Protocolo, cnpj);

                if (conciliacaoDb != null)
                {
                    throw new RetornoPadraoException(_msgErros.RetornaErro(CodigosErro.C0047,
                        "Já existe uma conciliação para este protocolo."));
                }

                var dados = JsonSerializerHelper.Serialize(dadosEconf);

                var conciliacao = new ConciliacaoPendente()
                {
                    Cnpj = cnpj,
                    Protocolo = dadosEconf.Protocolo,
                    TipoConciliacao = (int)tipo,
                    Data = DateTime.Now,
                    DataLimite = DateTime.Now.AddDays(30),
                    DadosConciliacaoFinanceira = dados,
                    LxStatus = (int)StatusSincronizacaoMid.NaoEnviado
                };

                _conciliacaoPendente.Salvar(conciliacao);
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado");
                throw;
            }
        }

        /// <summary>
        /// Turns the mode on and caches true under OnRenrilix.
        /// </summary>
        private void SetIsOnRenrilixFromApi()
        {
            _cacheInMemory.SetCache(true, "OnRenrilix", 86400);
            isOnRenrilix = true;
        }

        /// <summary>
        /// Reads Indica_Zalvirel from the stored configuration; only the value 1 turns the mode on.
        /// </summary>
        private void SetIsOnRenrilixFromDatabase()
        {
            var configBll = new ConfiguracoesBll(_db);
            var configuracoesDatabase = configBll.GetConfiguracoes();
            _cacheInMemory.SetCache(configuracoesDatabase.Indica_Zalvirel == 1, "OnRenrilix", 86400);

            isOnRenrilix = configuracoesDatabase.Indica_Zalvirel == 1;
        }

        /// <summary>
        /// Each attempt of the retry policy fetches or reuses the public key, builds or reuses the
        /// payload, and authenticates. An InvalidPublicKeyException clears the cached and stored
        /// key and payload before rethrowing, so if the policy retries, the next attempt finds
        /// nothing to reuse and downloads a new key.
        /// </summary>
        public async Task SearchAuthenticationDataAsync(string baseAdress)
        {
            await _resiliencePolicies.ExecuteAsync(async ctx =>
            {
                var autenticacao = await VerifyExistenceOfPublicKeyAsync(baseAdress, true);
                GenereateAuthenticationPayload(autenticacao, autenticacao.Password);
                try
                {
                    await _httpClientEvo.ExecuteAuthenticationAsync(baseAdress);
                }
                catch (InvalidPublicKeyException)
                {
                    RemovePublicKey(true);
                    throw;
                }
            }, _pollyContext);
        }

        /// <summary>
        /// Chooses the schema version and DANFE URLs for an issuer. A requested version lower than
        /// VersaoSchemaPadraoNFCe, as compared by GetVersao, is raised to that default. The
        /// issuer's UrlDanfe and UrlDanfeConsulta, with QR code version 2, are set first. The
        /// URLDanfeList entry whose VersaoSchema equals the final version as a string then replaces
        /// them, if one exists. Returns the final version.
        /// </summary>
        public string SelecionaURLDanfe(string versao, DadosEmissor emissorbase)
        {
            VersaoQRCode = "2";

            var versaoPadrao = emissorbase.VersaoSchemaPadraoNFCe;
            var actualVersion = UtilTransformadores.GetVersao(versao);
            if (
                actualVersion
                < UtilTransformadores.GetVersao(versaoPadrao)
            )
            {
                versao = versaoPadrao;
            }

            UrlDanfe = emissorbase.UrlDanfe;
            UrlDanfeConsulta = emissorbase.UrlDanfeConsulta;

            if (emissorbase.URLDanfeList is null)
            {
                return versao;
            }

            if (!emissorbase.URLDanfeList.Any())
            {
                return versao;
            }

            MidaZa.Domain.Models.Config.URLDanfe url =
                emissorbase.URLDanfeList.FirstOrDefault(f => f.VersaoSchema == versao);

            if (url is null)
            {
                return versao;
            }

            UrlDanfe = url.UrlDanfe;
            UrlDanfeConsulta = url.UrlDanfeConsulta;
            VersaoQRCode = url.VersaoQRCode;

            return versao;
        }

        /// <summary>
        /// Configuration or an unready database with indicaZalvirelApi 1 forces Renrilix mode. An
        /// unready database otherwise leaves the flag unchanged, and a ready one reads
        /// Indica_Zalvirel.
        /// </summary>
        public void SetIsOnRenrilix(bool dataBaseIsReady = true, byte indicaZalvirelApi = 0,
            bool usingConfiguration = false)
        {
            var useApi = indicaZalvirelApi == 1 && !dataBaseIsReady;
            if (usingConfiguration && indicaZalvirelApi == 1)
            {
                SetIsOnRenrilixFromApi();
                return;
            }

            if (useApi)
            {
                SetIsOnRenrilixFromApi();
                return;
            }

            if (!dataBaseIsReady)
            {
                return;
            }

            // A ready database re-reads the flag here, which can also turn the mode off.
            SetIsOnRenrilixFromDatabase();
        }

        /// <summary>
        /// With a cache, the DataBaseCorrompido entry decides. Without one, as under the
        /// constructor that takes the DANFE factory, it checks the log directory, under the machine
        /// name, for BD_CORROMPIDO followed by today's year, two-digit month and two-digit day and
        /// .TXT.
        /// </summary>
        public bool ValidaPastaBDCorrompido()
        {
            if (_cacheInMemory != null)
            {
                return _cacheInMemory.GetCache<bool>("DataBaseCorrompido");
            }

            var fileName =
                $"{DateTime.Today.Year}{DateTime.Today.Month.ToString().PadLeft(2, '0')}{DateTime.Today.Day.ToString().PadLeft(2, '0')}";
            var nomeArquivo = $"BD_CORROMPIDO{fileName}.TXT";

            return File.Exists(PathExtensions.CombineOSPlatform(new[]
            {
                AppDirectories.Log,
                Environment.MachineName,
                "\\" + nomeArquivo
            }));
        }

        /// <summary>
        /// The order is the database record, then the cached key, then the stored key, then the
        /// network. In Renrilix mode no key is fetched at all.
        /// </summary>
        public async Task<Autenticacao> VerifyExistenceOfPublicKeyAsync(string baseAdress, bool dataBaseIsReady)
        {
            var autenticacaoBll = new AutenticacaoBll(_db);
            // When the database is not ready, a new empty record is used and nothing is saved.
            var autenticacao = new Autenticacao();
            if (dataBaseIsReady)
            {
                autenticacao = autenticacaoBll.GetAutenticacao();
                if (isOnRenrilix)
                {
                    return autenticacao;
                }

                // A cached key ends the search, and the stored record is returned as it is.
                if (_cacheInMemory.GetCache<string>("PublicKey") != null)
                {
                    return autenticacao;
                }

                if (!string.IsNullOrWhiteSpace(autenticacao.PublicKey))
                {
                    _cacheInMemory.SetCache(autenticacao.PublicKey, "PublicKey", 86400);
                    return autenticacao;
                }
            }

            if (isOnRenrilix)
            {
                return autenticacao;
            }

            // The key request runs without authentication and times out after 20 seconds; the
            // response is read as HeaderAuthentication.
            var httpClientData = new HttpClientData
            {
                Api = "services/GetPublicKey",
                TimeOutSeconds = 20,
                UseAuthentication = false,
                FullUrl = baseAdress
            };

            var headerAuth = JsonSerializerHelper.Deserialize<HeaderAuthentication>(
                await _httpClientEvo.GetAsync(httpClientData));

            autenticacao.PublicKey = headerAuth.PublicKey;

            // Only the key is new on this record. It is saved when the database is ready and
            // cached in every case.
            if (dataBaseIsReady)
            {
                autenticacaoBll.SaveAuthentication(autenticacao);
            }

            _cacheInMemory.SetCache(autenticacao.PublicKey, "PublicKey", 86400);

            return autenticacao;
        }

        /// <summary>
        /// Writes the DANFE and XML files for a return and decides what XML stays in it. Nothing
        /// happens without compressed XML or when both directories are blank. The DANFE is saved
        /// when its directory exists or can be created; the XML only when devolveXml is true and
        /// its directory is usable.
        /// </summary>
        public void Salva_Danfe_XML(RetornoPadrao retorno, bool? devolveXml, string diretorioDanfe, string diretorioXml,
            int extensaoDanfe)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            if (string.IsNullOrWhiteSpace(retorno.XmlCompactado))
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(diretorioXml) && string.IsNullOrWhiteSpace(diretorioDanfe))
            {
                return;
            }

            // devolveXml controls both writing XML to disk and keeping it in the return. When it
            // is false, the compressed XML is cleared below; when it is true and files are
            // written, SaveXmlToDisk clears it instead.
            var permiteSalvarXML = devolveXml ?? false;
            var permiteSalvarDanfe = CreateDirectory(diretorioDanfe);

            if (permiteSalvarXML)
            {
                permiteSalvarXML = CreateDirectory(diretorioXml);
            }

            try
            {
                string xml = "";
                string eventoXml = "";
                if (permiteSalvarDanfe | permiteSalvarXML)
                {
                    // Both documents are decompressed before the return is cleared, since the
                    // clearing below drops the only copies held by the return.
                    xml = retorno.XmlCompactado.DecodeToZIP();
                    eventoXml = retorno.XmlEventoCompactado.DecodeToZIP();
                }

                if (!(devolveXml ?? false))
                {
                    retorno.XmlCompactado = null;
                    retorno.XmlEventoCompactado = null;
                }

                if (!permiteSalvarDanfe && !permiteSalvarXML)
                {
                    return;
                }

                // SaveDanfeToDisk parses the decompressed authorization XML to choose its file
                // prefix.
                SaveDanfeToDisk(retorno, permiteSalvarDanfe, xml, diretorioDanfe,
                    extensaoDanfe);
                // The cancellation event is written as NFCeCanc-<chNFe>.xml and skipped when
                // empty; the main document follows as NFCe-<chNFe>.xml.
                SaveXmlToDisk(retorno, permiteSalvarXML, eventoXml, diretorioXml,
                    "NFCeCanc-" + retorno.chNFe + ".xml");
                SaveXmlToDisk(retorno, permiteSalvarXML, xml, diretorioXml, "NFCe-" + retorno.chNFe + ".xml");
                _logger.LogAsTrace($"Tempo Salvar Danfe/Xml {stopwatch.Elapsed.Duration()}");
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado");
            }
        }

        /// <summary>
        /// Upserts the RetornoAutorizacoes row keyed by product, note number, series and CNPJ, with
        /// a situation derived from cStat and the compressed JSON return. Returns the row's
        /// id_nota, or 0 when any step inside the try throws.
        /// </summary>
        public int Salva_Retorno_Autorizacao(TipoProduto iid_produto, TipoProcessamento iTipo_Processamento, long inNF,
            int iserie, string sCNPJ, string xml_gerado, RetornoPadrao oretorno, string sURL_Autorizacao = "",
            string sXMLEventoDistribuicao = "", DateTime? dtProximaConsulta = null
        )
        {
            // The next query defaults to now; some authorization codes push it 10 minutes ahead
            // below.
            dtProximaConsulta ??= DateTime.Now;
            var iSequencia = 0;
            var iSituacao = SituacaoNota.Transmitida.GetHashCode();
            // A null cStat becomes empty and is therefore classed as rejected.
            oretorno.cStat ??= "";
            // Any cStat other than 100 and the listed codes marks the note Rejeitada; 100 and the
            // listed codes start as Transmitida.
            if (oretorno.cStat != "100")
            {
                if (oretorno.cStat != "101"
                    && oretorno.cStat != "102"
                    && oretorno.cStat != "110"
                    && oretorno.cStat != "135"
                    && oretorno.cStat != "150"
                    && oretorno.cStat != "151"
                    && oretorno.cStat != "155"
                    && oretorno.cStat != "205"
                    && oretorno.cStat != "301"
                    && oretorno.cStat != "302"
                    && oretorno.cStat != "303"
                    && oretorno.cStat != "307"
                    && oretorno.cStat != "501"
                    && oretorno.cStat != "M0009"
                    && oretorno.cStat != "M0013"
                    && oretorno.cStat != "M0014"
                    && oretorno.cStat != "M0015"
                    && oretorno.cStat != "M0019"
                    && oretorno.cStat != "M0025"
                    && oretorno.cStat != "M0026"
                    && oretorno.cStat != "M0027"
                    && oretorno.cStat != "M0034")
                {
                    iSituacao = SituacaoNota.Rejeitada.GetHashCode();
                }
            }

            if (iSituacao != SituacaoNota.Rejeitada.GetHashCode())
            {
                // Among accepted codes, 102 and M0025 mean Inutilizada.
                if (oretorno.cStat == "102"
                    || oretorno.cStat == "M0025")
                {
                    iSituacao = SituacaoNota.Inutilizada.GetHashCode();
                }

                // 101, 135, 151, 155, 501 and M0026 mean Cancelada.
                if (oretorno.cStat == "101"
                    || oretorno.cStat == "135"
                    || oretorno.cStat == "151"
                    || oretorno.cStat == "155"
                    || oretorno.cStat == "501"
                    || oretorno.cStat == "M0026")
                {
                    iSituacao = SituacaoNota.Cancelada.GetHashCode();
                }

                // 110, 205, 301, 302, 303 and 307 become DenegadaEntidade only for authorization
                // or cancellation. For other processing types they stay Transmitida, as 150 does
                // in every case.
                if (iTipo_Processamento == TipoProcessamento.Autorizacao
                    || iTipo_Processamento == TipoProcessamento.Cancelamento)
                {
                    if (oretorno.cStat == "110"
                        || oretorno.cStat == "205"
                        || oretorno.cStat == "301"
                        || oretorno.cStat == "302"
                        || oretorno.cStat == "303"
                        || oretorno.cStat == "307")
                    {
                        iSituacao = SituacaoNota.DenegadaEntidade.GetHashCode();
                    }
                }

                // These six codes mark the note as AguardandoContingencia.
                if (oretorno.cStat == "M0009"
                    || oretorno.cStat == "M0013"
                    || oretorno.cStat == "M0014"
                    || oretorno.cStat == "M0015"
                    || oretorno.cStat == "M0019"
                    || oretorno.cStat == "M0034")
                {
                    iSituacao = SituacaoNota.AguardandoContingencia.GetHashCode();
                }
            }

            RetornoAutorizacoes oRetornoAutorizacoes = null;

            var idproduto = iid_produto.GetHashCode();
            try
            {
                // verifica se o retorno existe
                var existeRetornoAutorizacoes = true;
                // Looks up an existing row. A new one starts with the request time and
                // StatusSincronizacaoMID 0, and is inserted rather than updated.
                oRetornoAutorizacoes = _autorizacoesBLL.GetRetornoAutorizacoes()
                    .FirstOrDefault(f =>
                        f.id_produto == idproduto && f.numeroNota == inNF && f.serie == iserie && f.cnpj == sCNPJ);
                if (oRetornoAutorizacoes is null)
                {
                    existeRetornoAutorizacoes = false;
                    oRetornoAutorizacoes = new RetornoAutorizacoes
                    {
                        id_produto = idproduto,
                        cnpj = sCNPJ,
                        numeroNota = inNF,
                        serie = iserie,
                        data_solicitacao = DateTime.Now,
                        StatusSincronizacaoMID = 0
                    };
                }

                oRetornoAutorizacoes.ProximaConsulta = dtProximaConsulta;
                oRetornoAutorizacoes.data_alteracao = DateTime.Now;

                oRetornoAutorizacoes.situacao = iSituacao;
                // Rejected returns only replace jsonretornoConsulta and CodStatus. Accepted ones
                // store the return in the column of their processing type.
                if (iSituacao != SituacaoNota.Rejeitada.GetHashCode())
                {
                    if (iTipo_Processamento == TipoProcessamento.Autorizacao)
                    {
                        // Authorization: the return goes to jsonretornoAutorizacao, and the
                        // consultation column is cleared unless a code below copies it back.
                        oRetornoAutorizacoes.jsonretornoConsulta = null;
                        oRetornoAutorizacoes.jsonretornoAutorizacao =
                            JsonSerializerHelper.Serialize(oretorno).EncodeToZIP();

                        // These contingency codes schedule the next query 10 minutes ahead and
                        // also keep the return as the consultation result.
                        if (oretorno.cStat == "M0014"
                            || oretorno.cStat == "M0015"
                            || oretorno.cStat == "M0019"
                            || oretorno.cStat == "M0034")
                        {
                            oRetornoAutorizacoes.ProximaConsulta = DateTime.Now.AddMinutes(10);
                            oRetornoAutorizacoes.jsonretornoConsulta =
                                JsonSerializerHelper.Serialize(oretorno).EncodeToZIP();
                        }

                        // Final codes are recorded in CodStatus and reused as the consultation
                        // result.
                        if (oretorno.cStat == "100" || oretorno.cStat == "150")
                        {
                            oRetornoAutorizacoes.CodStatus = oretorno.cStat;
                            oRetornoAutorizacoes.jsonretornoConsulta = oRetornoAutorizacoes.jsonretornoAutorizacao;
                        }

                        if (oretorno.cStat == "110"
                            || oretorno.cStat == "205"
                            || oretorno.cStat == "301"
                            || oretorno.cStat == "302"
                            || oretorno.cStat == "303")
                        {
                            oRetornoAutorizacoes.CodStatus = oretorno.cStat;
                            oRetornoAutorizacoes.jsonretornoConsulta = oRetornoAutorizacoes.jsonretornoAutorizacao;
                        }

                        // M0025 and M0026 drop the sent XML, including the xml_gerado argument, so
                        // nothing is stored for it below.
                        if (oretorno.cStat == "M0025" || oretorno.cStat == "M0026")
                        {
                            xml_gerado = "";
                            oRetornoAutorizacoes.xml_enviado = null;
                        }
                    }
                    else if (iTipo_Processamento == TipoProcessamento.Cancelamento)
                    {
                        // Cancellation and Inutilizacao clear xml_enviado; it is set again below
                        // when xml_gerado is not empty.
                        oRetornoAutorizacoes.jsonretornoConsulta = null;
                        oRetornoAutorizacoes.jsonretornoCancelamento =
                            JsonSerializerHelper.Serialize(oretorno).EncodeToZIP();
                        oRetornoAutorizacoes.xml_enviado = null;

                        if (oretorno.cStat == "101"
                            || oretorno.cStat == "135"
                            || oretorno.cStat == "151"
                            || oretorno.cStat == "155")
                        {
                            oRetornoAutorizacoes.CodStatus = oretorno.cStat;
                            oRetornoAutorizacoes.jsonretornoConsulta = oRetornoAutorizacoes.jsonretornoCancelamento;
                        }

                        if (oretorno.cStat == "110"
                            || oretorno.cStat == "205"
                            || oretorno.cStat == "301"
                            || oretorno.cStat == "302"
                            || oretorno.cStat == "303"
                            || oretorno.cStat == "307")
                        {
                            oRetornoAutorizacoes.CodStatus = oretorno.cStat;
                            oRetornoAutorizacoes.jsonretornoConsulta = oRetornoAutorizacoes.jsonretornoCancelamento;
                        }
                    }
                    else if (iTipo_Processamento == TipoProcessamento.Inutilizacao)
                    {
                        oRetornoAutorizacoes.jsonretornoConsulta = null;
                        oRetornoAutorizacoes.jsonretornoInutilizacao =
                            JsonSerializerHelper.Serialize(oretorno).EncodeToZIP();

                        oRetornoAutorizacoes.xml_enviado = null;

                        // For Inutilizacao, each code except 102 is recorded as CodStatus and
                        // becomes the consultation result.
                        if (oretorno.cStat != "102")
                        {
                            oRetornoAutorizacoes.CodStatus = oretorno.cStat;
                            oRetornoAutorizacoes.jsonretornoConsulta = oRetornoAutorizacoes.jsonretornoInutilizacao;
                        }
                    }
                    else
                    {
                        // Any other processing type is a consultation. The return always becomes
                        // the consultation result and contingency codes set CodStatus; final codes
                        // set it too and clear the three per-type JSON columns.
                        if (oretorno.cStat == "M0014"
                            || oretorno.cStat == "M0015"
                            || oretorno.cStat == "M0019"
                            || oretorno.cStat == "M0034")
                        {
                            oRetornoAutorizacoes.CodStatus = oretorno.cStat;
                        }

                        oRetornoAutorizacoes.jsonretornoConsulta =
                            JsonSerializerHelper.Serialize(oretorno).EncodeToZIP();

                        if (oretorno.cStat == "100"
                            || oretorno.cStat == "150"
                            || oretorno.cStat == "101"
                            || oretorno.cStat == "135"
                            || oretorno.cStat == "151"
                            || oretorno.cStat == "155"
                            || oretorno.cStat == "110"
                            || oretorno.cStat == "205"
                            || oretorno.cStat == "301"
                            || oretorno.cStat == "302"
                            || oretorno.cStat == "303"
                            || oretorno.cStat == "307"
                            || oretorno.cStat == "102")
                        {
                            oRetornoAutorizacoes.CodStatus = oretorno.cStat;
                            oRetornoAutorizacoes.jsonretornoAutorizacao = null;
                            oRetornoAutorizacoes.jsonretornoCancelamento = null;
                            oRetornoAutorizacoes.jsonretornoInutilizacao = null;
                        }
                    }

                    // The sent XML is stored compressed unless the code is one of the contingency
                    // codes or the XML is empty.
                    if (oretorno.cStat != "M0009"
                        && oretorno.cStat != "M0013"
                        && oretorno.cStat != "M0014"
                        && oretorno.cStat != "M0015"
                        && oretorno.cStat != "M0019"
                        && oretorno.cStat != "M0034"
                        && !string.IsNullOrEmpty(xml_gerado))
                    {
                        oRetornoAutorizacoes.xml_enviado = xml_gerado.EncodeToZIP();
                    }
                }
                else
                {
                    oRetornoAutorizacoes.jsonretornoConsulta =
                        JsonSerializerHelper.Serialize(oretorno).EncodeToZIP();
                    oRetornoAutorizacoes.CodStatus = oretorno.cStat;
                }

                // Update or insert depending on whether the lookup found a row.
                if (existeRetornoAutorizacoes)
                {
                    _autorizacoesBLL.AtualizarRetornoAutorizacoes(oRetornoAutorizacoes);
                }
                else
                {
                    _autorizacoesBLL.Salvar(oRetornoAutorizacoes);
                }

                iSequencia = oRetornoAutorizacoes.id_nota;
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado");
            }

            return iSequencia;
        }

        /// <summary>
        /// Renders an authorization DANFE, storing the bytes in retorno.Danfe and returning them;
        /// any failure is logged and yields an empty array.
        /// </summary>
        private byte[] GetDanfe(
            RetornoPadrao retorno,
            int tpDanfe,
            string _impDestConsumidor,
            bool? GeraDanfe56mm,
            int extensaoDanfe,
            byte[] logoImagem,
            DadosEmissor dadosEmissor
        )
        {
            if (string.IsNullOrWhiteSpace(retorno.XmlCompactado))
            {
                return Array.Empty<byte>();
            }

            var stopwatch = new Stopwatch();
            stopwatch.Start();
            var protocoloEpec = "";
            if (!string.IsNullOrEmpty(retorno.cStat))
            {
                // For cStat 136 the protocol number is passed to the report as ProtocoloEpec.
                protocoloEpec = retorno.cStat.Equals(CodigoEpec) ? retorno.nProt : "";
            }

            string xml;
            try
            {
                xml = retorno.XmlCompactado.DecodeToZIP();
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro ao descompactar xml");
                return Array.Empty<byte>();
            }

            try
            {
                // Without issuer data, the emitter is looked up by the CNPJ inside the XML's emit
                // tag. Its logo and serialized DadosEmissor are then used, replacing any logo the
                // caller passed.
                if (dadosEmissor is null)
                {
                    var emitTag = UtilTransformadores.GetConteudoTag(xml, "emit");

                    var emitBll = new EmitBll(_db);
                    var emitente = emitBll.GetEmitByCNPJ(UtilTransformadores.GetConteudoTag(emitTag, "CNPJ"));

                    logoImagem = emitente.Logo_Imagem;
                    dadosEmissor =
                        JsonSerializerHelper.Deserialize<DadosEmissor>(emitente.dadosEmissor);
                }

                var permiteContingenciaSvc = dadosEmissor.Contingencia2Vias;

                var actualVersion = UtilTransformadores.GetConteudoAtributoRecursivo(xml, "versao");
                // Called for its side effect: it sets UrlDanfeConsulta on this instance from the
                // XML's versao attribute, and the next line reads it.
                SelecionaURLDanfe(actualVersion, dadosEmissor);
                var urlDanfeChave = UrlDanfeConsulta;

                // The signature node is removed before the XML is handed to the report.
                xml = UtilTransformadores.RemoveNodeAssinaturaResposta(xml);

                var gerarValoresItens = true;
                var imprimeRodape = true;
                var renderReportFormat = string.Empty;
                gerarValoresItens = dadosEmissor.MensagemImpressao?.GerarValoresItens ?? false;
                // The footer prints only when RodapeDanfe has both a logo and a message.
                imprimeRodape = dadosEmissor.RodapeDanfe != null && dadosEmissor.RodapeDanfe.Logo != null &&
                                dadosEmissor.RodapeDanfe.Mensagem != null;
                renderReportFormat = RenderReportFormat.PDF.ToString();
                // PNG is chosen when extensaoDanfe equals the numeric value of ExtensaoDanfe.PNG;
                // any other value renders PDF.
                if (extensaoDanfe == ExtensaoDanfe.PNG.GetHashCode())
                {
                    renderReportFormat = RenderReportFormat.PNG.ToString();
                }
                var oDados = new DadosDanfe
                {
                    Xml = xml,
                    UrlAutorizacao = retorno.xUrlDanfe,
                    RenderReportFormat = renderReportFormat,
                    ProtocoloEpec = string.IsNullOrEmpty(protocoloEpec) ? "" : protocoloEpec,
                    UrlAutorizacaoChave = urlDanfeChave,
                    LogoBinary = logoImagem,
                    ImprimeRodape = imprimeRodape,
                    Mensagem = "",
                    Tipo = tpDanfe,
                    GerarValoresItens = gerarValoresItens,
                    ImprimeInformacaoAdicionalProduto = dadosEmissor.ImprimeInformacaoAdicionalProduto,
                    ImpDestConsumidor = _impDestConsumidor,
                    NomeAppMobileUF = dadosEmissor.NomeAppMobileUF,
                    OcultarCodigoDeBarras = dadosEmissor.OcultarCodigoBarrasCFeSAT
                };

                // The message of interest is printed only when the issuer enables it and its code
                // equals the one on the return.
                if (dadosEmissor.MensagemImpressao != null
                    && dadosEmissor.MensagemImpressao.ImprimeMensagem
                    && retorno.MensagemInteresse != null)
                {
                    if (retorno.MensagemInteresse.Codigo == dadosEmissor.MensagemImpressao.Codigo)
                    {
                        oDados.Mensagem = retorno.MensagemInteresse.Descricao;
                    }
                }

                // A <CFe> tag anywhere in the text selects the CFe layouts; other documents use
                // the NFCe layouts.
                if (xml.Contains("<CFe>"))
                {
                    retorno.Danfe = GeraDanfe56mm ?? false
                        ? _danfeGeneratorFactory.Create(DanfeType.CFeDanfe56mm).GetReportBytes(oDados)
                        : _danfeGeneratorFactory.Create(DanfeType.CFeDanfe).GetReportBytes(oDados);
                }
                else
                {
                    // For tpEmis 9 or 4 with Contingencia2Vias, a requested type of 0, Autorizacao
                    // or Autorizacao2Vias becomes Autorizacao2Vias, and any other type becomes
                    // ContingenciaSvc.
                    if ((UtilTransformadores.GetConteudoTag(xml, "tpEmis") == "9"
                         || UtilTransformadores.GetConteudoTag(xml, "tpEmis") == "4") && permiteContingenciaSvc)
                    {
                        if ((tpDanfe == 0 || tpDanfe == TipoEmissaoDanfe.Autorizacao.GetHashCode()
                                          || tpDanfe == TipoEmissaoDanfe.Autorizacao2Vias.GetHashCode()))
                        {
                            tpDanfe = TipoEmissaoDanfe.Autorizacao2Vias.GetHashCode();
                        }
                        else
                        {
                            tpDanfe = TipoEmissaoDanfe.ContingenciaSvc.GetHashCode();
                        }
                    }

                    oDados.Tipo = tpDanfe;
                    // Layout precedence: 56 mm first, then NFCeDanfeEcologica when the issuer uses
                    // it, then the standard NFCe layout.
                    if (GeraDanfe56mm ?? false)
                    {
                        retorno.Danfe = _danfeGeneratorFactory.Create(DanfeType.NFCeDanfe56mm).GetReportBytes(oDados);
                    }
                    else if (dadosEmissor.UtilizaDanfeEcologica)
                    {
                        retorno.Danfe = _danfeGeneratorFactory.Create(DanfeType.NFCeDanfeEcologica).GetReportBytes(oDados);
                    }
                    else
                    {
                        retorno.Danfe = _danfeGeneratorFactory.Create(DanfeType.NFCeDanfe).GetReportBytes(oDados);
                    }
                }

                // TimeDanfe records how long rendering took, as the string form of the elapsed
                // TimeSpan.
                retorno.TimeDanfe = stopwatch.Elapsed.Duration().ToString();
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro ao gerar danfe=" + retorno.XmlCompactado);
                return Array.Empty<byte>();
            }

            return retorno.Danfe;
        }

        /// <summary>
        /// Renders a cancellation DANFE with the CFeDanfeCanc layouts, 56 mm when requested. The
        /// report gets the authorization URL kept in xURLDanfeAutorizacao and the cancellation URL
        /// from xUrlDanfe. Issuer data is loaded from the emitter row when not supplied, as in
        /// GetDanfe.
        /// </summary>
        private byte[] GetDanfe_Cancelamento(
            RetornoPadrao retorno,
            bool? GeraDanfe56mm,
            int extensaoDanfe,
            byte[] logoImagem,
            DadosEmissor dadosEmissor
        )
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            if (string.IsNullOrWhiteSpace(retorno.XmlCompactado))
            {
                return Array.Empty<byte>();
            }

            string xml;
            try
            {
                xml = retorno.XmlCompactado.DecodeToZIP();
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro ao descompactar xml=" + retorno.XmlCompactado);
                return Array.Empty<byte>();
            }

            try
            {
                if (dadosEmissor is null)
                {
                    var emitTag = UtilTransformadores.GetConteudoTag(xml, "emit");

                    var emitBll = new EmitBll(_db);
                    var emitente = emitBll.GetEmitByCNPJ(UtilTransformadores.GetConteudoTag(emitTag, "CNPJ"));

                    logoImagem = emitente.Logo_Imagem;
                    dadosEmissor = JsonSerializerHelper.Deserialize<DadosEmissor>(emitente.dadosEmissor);
                }

                xml = UtilTransformadores.RemoveNodeAssinaturaResposta(xml);
                var imprimeRodape = dadosEmissor.RodapeDanfe != null && dadosEmissor.RodapeDanfe.Logo != null &&
                                    dadosEmissor.RodapeDanfe.Mensagem != null;
                string renderReportFormat = string.Empty;
                renderReportFormat = RenderReportFormat.PDF.ToString();
                if (extensaoDanfe == ExtensaoDanfe.PNG.GetHashCode())
                {
                    renderReportFormat = RenderReportFormat.PNG.ToString();
                }
                var oDados = new DadosDanfe
                {
                    Xml = xml,
                    UrlAutorizacao = retorno.xURLDanfeAutorizacao,
                    UrlCancelamento = retorno.xUrlDanfe,
                    RenderReportFormat = renderReportFormat,
                    LogoBinary = logoImagem,
                    ImprimeRodape = imprimeRodape,
                    NomeAppMobileUF = dadosEmissor.NomeAppMobileUF,
                    OcultarCodigoDeBarras = dadosEmissor.OcultarCodigoBarrasCFeSAT
                };
                retorno.Danfe = GeraDanfe56mm ?? false
                    ? _danfeGeneratorFactory.Create(DanfeType.CFeDanfeCanc56mm).GetReportBytes(oDados)
                    : _danfeGeneratorFactory.Create(DanfeType.CFeDanfeCanc).GetReportBytes(oDados);
                retorno.TimeDanfe = stopwatch.Elapsed.Duration().ToString();
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro ao gerar danfe=" + retorno.XmlCompactado);
                return Array.Empty<byte>();
            }

            return retorno.Danfe;
        }

        /// <summary>
        /// Drops the public key, token and payload from the cache, then, when the database is
        /// ready, clears the stored payload and key. A database error is logged, not thrown.
        /// Outside Renrilix mode, the next VerifyExistenceOfPublicKeyAsync then fetches the key
        /// from the network again.
        /// </summary>
        public void RemovePublicKey(bool dataBaseIsReady = true)
        {
            _cacheInMemory.RemoveCache("PublicKey");
            _cacheInMemory.RemoveCache("AuthenticateToken");
            _cacheInMemory.RemoveCache("AuthenticatePayload");

            if (!dataBaseIsReady)
            {
                return;
            }

            try
            {
                var autenticacaoBll = new AutenticacaoBll(_db);
                var autenticacao = autenticacaoBll.GetAutenticacao();
                autenticacao.AuthenticationPayload = null;
                autenticacao.PublicKey = null;
                autenticacaoBll.SaveAuthentication(autenticacao);
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro ao remover AuthenticationPayload e PublicKey do BD");
            }
        }
    }
}
