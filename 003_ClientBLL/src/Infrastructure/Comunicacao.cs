/*
 * Sends HTTP calls to a configured base URL and obtains the header token those calls need.
 * ExecutaHttp enters ExecuteHttpRequest, which reads the stored token or, when there is none,
 * calls Authenticate. Authenticate gets a public key, builds the credential payload, sends it and
 * returns the header pairs. The instance shares dadosAutenticacao, isOnRenrilix and the timing
 * strings across these calls, so DadosAutenticacao must run before the key, payload and proxy
 * helpers. RetornaDadosComunicacao fills a given DadosAutorizacaoBll from the database.
 * ExecutaHttpSAP is a separate call path that uses Basic authentication.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using Client.BLL.Common;
using Client.BLL.Models;
using Client.BMD.Context;
using Client.Common.Exceptions;
using Client.Common.Extensions;
using Client.Common.Helpers;
using Client.Common.Interfaces;
using Client.Common.Models;
using Client.Tools.ApplicationSettings;
using MidaZa.Domain.Models;

namespace Client.BLL.Infrastructure
{
    public class Comunicacao
    {
        /// <summary>
        /// Sent as applicationId only in the Renrilix query-string login.
        /// </summary>
        private const string renrilixAppId = "00000000-0000-0000-0000-000000000000";

        private readonly ComunicacoesBll _comunicacoesBLL;
        private readonly DadosAutorizacaoBll _dadosautorizacao;
        private readonly ClientCoreDBContext _db;
        private readonly ILoggerAdapter _logger;
        private readonly Erros _msgErros;
        /// <summary>
        /// Last authentication data loaded or given. GetPublicKey, GenerateAuthenticationPayload
        /// and ConfiguraProxy read it, so it must be set before they run.
        /// </summary>
        private DadosAutenticacaoBll dadosAutenticacao;
        /// <summary>
        /// Set from Indica_Zalvirel in DadosAutenticacao. When true, login sends a GET with a query
        /// string instead of a POST with an encrypted payload, and no public key is fetched.
        /// </summary>
        private bool isOnRenrilix = false;

        public Comunicacao(DadosAutorizacaoBll dadosAutorizacao, ClientCoreDBContext db, ILoggerAdapter logger)
        {
            _comunicacoesBLL = new ComunicacoesBll(db);
            _dadosautorizacao = dadosAutorizacao;
            _db = db;
            _logger = logger;
            _msgErros = new Erros();

            // Starts empty so that the first time appended in ExecuteHttpRequest gets no
            // separator.
            Tempo_Autorizacao = "";
        }

        /// <summary>
        /// Time since ExecuteHttpRequest started, overwritten after each attempt.
        /// </summary>
        public string CommunicationTime { get; private set; }
        /// <summary>
        /// Set only after a successful Authenticate.
        /// </summary>
        public string Tempo_Autenticacao { get; private set; }
        /// <summary>
        /// Grows with every attempt of every request on this instance; only the constructor resets
        /// it.
        /// </summary>
        public string Tempo_Autorizacao { get; private set; }
        /// <summary>
        /// Checks a response for the token codes ERRAUT003 and ERRAUT004. runAgain chooses between
        /// a retry (ExpiredTokenException) and a final failure.
        /// </summary>
        private static void EnsureTokenIsValid(string content, bool runAgain)
        {
            ValidateErrorToken(content, "ERRAUT003", runAgain);
            ValidateErrorToken(content, "ERRAUT004", runAgain);
        }

        private static void ValidateErrorToken(string content, string errorToken, bool runAgain)
        {
            if (!content.Contains(errorToken))
            {
                return;
            }

            // ExecuteHttpRequest catches ExpiredTokenException, clears the token and loops.
            // InvalidOperationException ends the request.
            if (runAgain)
            {
                throw new ExpiredTokenException(content);
            }

            throw new InvalidOperationException(content);
        }

        /// <summary>
        /// Returns the given data if not null, else loads it from the database; throws when nothing
        /// is stored. Also refreshes isOnRenrilix first, so it runs even when data is given.
        /// </summary>
        private DadosAutenticacaoBll DadosAutenticacao(DadosAutenticacaoBll dadosAutenticacao)
        {
            var bllConfiguracao = new ConfiguracoesBll(_db);
            var configuracao = bllConfiguracao.GetConfiguracoes();

            isOnRenrilix = configuracao.Indica_Zalvirel == 1;

            if (dadosAutenticacao != null)
            {
                return dadosAutenticacao;
            }

            var autenticacaoBll = new AutenticacaoBll(_db);

            dadosAutenticacao = autenticacaoBll.BuscaDadosAutenticacao();

            if (dadosAutenticacao == null)
            {
                // An empty authentication table stops every request, since ExecuteHttpRequest and
                // Authenticate both call this first.
                throw new InvalidOperationException(_msgErros.RetornaErro(CodigosErro.MIDAZA0008).xMotivo);
            }

            return dadosAutenticacao;
        }

        /// <summary>
        /// Maps the login failure codes ERRAUT005 to ERRAUT008 and ERRAUT011 to
        /// InvalidUsernamePasswordException. The first match throws, so later codes are not
        /// checked.
        /// </summary>
        private void EnsureUserIsValid(string content, bool databaseIsReady)
        {
            ValidateErrorAuthentication(content, "ERRAUT005", databaseIsReady);
            ValidateErrorAuthentication(content, "ERRAUT006", databaseIsReady);
            ValidateErrorAuthentication(content, "ERRAUT007", databaseIsReady);
            ValidateErrorAuthentication(content, "ERRAUT008", databaseIsReady);
            ValidateErrorAuthentication(content, "ERRAUT011", databaseIsReady);
        }

        /// <summary>
        /// Retry loop. Each pass reloads the authentication data, takes the token headers (logging
        /// in if there are none), sends the request and checks the reply for token errors. An
        /// expired token clears TokenAutorizacao and loops, so the next pass logs in again. Any
        /// other failure is wrapped in InvalidOperationException. Returns the response body.
        /// </summary>
        private string ExecuteHttpRequest(TipoHttp t, string api, string conteudo, string contentType, int timeOut, bool getHeaders, string publicKey = null)
        {
            Stopwatch elapsedTime = new Stopwatch();
            elapsedTime.Start();

            var url = _dadosautorizacao.UrlAutorizacao;
            DateTime datarequest = DateTime.Now;
            int nTentativas = 0;
            string result = "";
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;
            // Allows one token reload after a WebException; it is set to false once any reload has
            // happened.
            bool recarregarToken = true;
            while (true)
            {
                nTentativas++;
                // Reloaded from the database on every pass; the proxy below is built from it.
                dadosAutenticacao = DadosAutenticacao(null);

                var (isNullOrWhiteSpace, authResponseRequestData) = GetToken();

                // The token is missing or fails to deserialize, so log in now and use the returned
                // pairs directly.
                if (isNullOrWhiteSpace)
                {
                    authResponseRequestData = Authenticate(null, url);
                }
                try
                {
                    var webClient = new WebClientWithTimeout();
                    // timeOut is given in seconds: 30 becomes 30000 here, and 0 keeps the client's
                    // own default.
                    if (timeOut != 0)
                    {
                        webClient.TimeOut = timeOut * 1000;
                    }

                    webClient.Proxy = ConfiguraProxy(dadosAutenticacao);

                    var uri = url + api;

                    //NOVIDADE: Nesse objeto você pode ver detalhes do momento em que o HttpClient vai resolver qual instância de ServicePoint vai utilizar na comunicação http

                    ServicePointManager.FindServicePoint(new Uri(uri));
                    // This is a process-wide setting: POST bodies are sent without waiting for a
                    // 100-Continue reply.
                    ServicePointManager.Expect100Continue = false;

                    // se for metodo get da api não coloca o contentType
                    if (t != TipoHttp.Get)
                    {
                        webClient.Headers[HttpRequestHeader.ContentType] = contentType;
                    }

                    // Needs at least five pairs. Each entry is a one-pair dictionary, so its first
                    // key and last value form that pair. Fewer entries throw, and the general
                    // catch turns the error into InvalidOperationException.
                    webClient.Headers.Add(authResponseRequestData[0].Keys.First(), authResponseRequestData[0].Values.Last());
                    webClient.Headers.Add(authResponseRequestData[1].Keys.First(), authResponseRequestData[1].Values.Last());
                    webClient.Headers.Add(authResponseRequestData[2].Keys.First(), authResponseRequestData[2].Values.Last());
                    webClient.Headers.Add(authResponseRequestData[3].Keys.First(), authResponseRequestData[3].Values.Last());
                    webClient.Headers.Add(authResponseRequestData[4].Keys.First(), authResponseRequestData[4].Values.Last());

                    if (!string.IsNullOrWhiteSpace(publicKey))
                    {
                        webClient.Headers.Add(ConstsCommon.HeaderXPublicKey, publicKey);
                    }

                    webClient.Encoding = new UTF8Encoding();

                    datarequest = DateTime.Now;

                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;

                    // Cleared on each attempt, so a GET or a call without getHeaders never exposes
                    // headers from an earlier request.
                    MyWebHeaderCollection = null;

                    if (t == TipoHttp.Get)
                    {
                        // For GET, conteudo is appended to the URL (for example, a query string)
                        // and no body is sent.
                        result = webClient.DownloadString(uri + conteudo);
                    }
                    else
                    {
                        // UploadString without a method argument sends conteudo as a POST body.
                        result = webClient.UploadString(uri, conteudo);
                        if (getHeaders)
                        {
                            MyWebHeaderCollection = webClient.ResponseHeaders;
                        }
                    }

                    // Only the first attempt may retry on ERRAUT003 or ERRAUT004. On later
                    // attempts the same codes throw InvalidOperationException, which the general
                    // catch wraps again.
                    EnsureTokenIsValid(result, nTentativas == 1);

                    // A successful call clears the invalid-credentials flag in the configuration.
                    Marca_Usuario_Senha_Invalidos(false);

                    break;
                }
                catch (ExpiredTokenException)
                {
                    // Together with the nTentativas check, this limits each call to one token
                    // reload.
                    recarregarToken = false;
                    _logger.LogAsInformation(nameof(result), result);

                    _dadosautorizacao.TokenAutorizacao = null;
                    // continue still runs the finally block, so the failed attempt's time is
                    // recorded.
                    continue;
                }
                catch (WebException wEx)
                {
                    // Token codes may appear in the inner exception message or in the full
                    // exception text, so both are checked.
                    var innerException = wEx.InnerException?.Message;

                    try
                    {
                        if (!string.IsNullOrEmpty(innerException))
                        {
                            EnsureTokenIsValid(innerException, recarregarToken);
                        }
                        EnsureTokenIsValid(wEx.ToString(), recarregarToken);
                    }
                    catch (ExpiredTokenException)
                    {
                        recarregarToken = false;
                        _dadosautorizacao.TokenAutorizacao = null;
                        continue;
                    }
                    // No token code was found, so the network error ends the request and the
                    // original exception is kept as the inner exception.
                    throw new InvalidOperationException(wEx.Message, wEx);
                }
                catch (Exception ex)
                {
                    _logger.LogAsError(ex, "Erro inesperado", nameof(ExecuteHttpRequest));
                    throw new InvalidOperationException(ex.Message);
                }
                finally
                {
                    // Runs after every attempt, including retries and failures.
                    TimeSpan ts = elapsedTime.Elapsed;

                    ts = ts.Duration();

                    CommunicationTime = ts.ToString();

                    // Example: after two attempts that took A and B, the text reads "A | 2 =B".
                    Tempo_Autorizacao += (string.IsNullOrWhiteSpace(Tempo_Autorizacao) ? "" : $" | {nTentativas} =") + InfrastructureUtil.Tempo_Processamento(datarequest);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the stored payload when there is one. Otherwise Renrilix gets a query string.
        /// Other servers get the credentials as JSON, encrypted with the server's RSA public key
        /// (OAEP SHA-256), Base64-encoded and wrapped in an AuthenticationPayload object.
        /// </summary>
        private string GenerateAuthenticationPayload(string publicKey, bool databaseIsReady)
        {
            if (!string.IsNullOrWhiteSpace(dadosAutenticacao.AuthenticationPayload))
            {
                return dadosAutenticacao.AuthenticationPayload;
            }

            if (isOnRenrilix)
            {
                // Returned as a query string, which Authenticate appends to the login URL.
                return $"?userName={dadosAutenticacao.UserName}&password={Uri.EscapeDataString(dadosAutenticacao.Password)}&applicationId={renrilixAppId}";
            }

            // Values are JSON-escaped before being put into the text, so quotes or backslashes in
            // them keep the JSON intact.
            var credenciais = $"{{ \"UserName\":\"{JsonEncodedText.Encode(dadosAutenticacao.UserName ?? string.Empty, JavaScriptEncoder.UnsafeRelaxedJsonEscaping)}\",\"Password\":\"{JsonEncodedText.Encode(dadosAutenticacao.Password ?? string.Empty, JavaScriptEncoder.UnsafeRelaxedJsonEscaping)}\" }}";

            // The 2048 size is replaced by the imported key. With a 2048-bit key, OAEP SHA-256
            // accepts at most 190 bytes, so longer credential JSON makes Encrypt throw.
            using var rsa = RSA.Create(2048);

            // Expects a Base64 PKCS#1 RSAPublicKey; any other format makes the import throw.
            rsa.ImportRSAPublicKey(Convert.FromBase64String(publicKey), out _);

            var data = rsa.Encrypt(Encoding.UTF8.GetBytes(credenciais), RSAEncryptionPadding.OaepSHA256);

            var encriptografia = Convert.ToBase64String(data);

            credenciais = "{ \"AuthenticationPayload\":\"" + encriptografia + "\" }";

            // Saving the key and payload lets later logins reuse them without encrypting again or
            // downloading the key.
            if (databaseIsReady)
            {
                var authenticationBll = new AutenticacaoBll(_db);

                var configuration = authenticationBll.GetFirstAutenticacao();

                configuration.PublicKey = publicKey;

                configuration.AuthenticationPayload = credenciais;


                authenticationBll.SaveAuthentication(configuration);
            }

            return credenciais;
        }

        /// <summary>
        /// Returns null for Renrilix, or the key already stored. Otherwise it downloads the key and
        /// requires a JSON object whose first property is named publicKey.
        /// </summary>
        private string GetPublicKey(string url, WebClientWithTimeout webClient)
        {
            if (isOnRenrilix)
            {
                return null;
            }

            if (!string.IsNullOrWhiteSpace(dadosAutenticacao.PublicKey))
            {
                return dadosAutenticacao.PublicKey;
            }

            try
            {
                var uri = url + "services/getpublickey";

                ServicePointManager.FindServicePoint(new Uri(uri));

                var result = webClient.DownloadString(uri);

                if (string.IsNullOrEmpty(result))
                {
                    throw new AuthenticationException("api não retornou publicKey");
                }

                // An empty object makes First throw; the catch below logs the error and rethrows
                // it unchanged.
                var property = JsonDocument.Parse(result).RootElement.EnumerateObject().First();

                if (property.Name != "publicKey")
                {
                    throw new AuthenticationException(result);
                }

                return property.Value.ToString();
            }
            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro inesperado", nameof(GetPublicKey));
                throw;
            }
        }

        /// <summary>
        /// Deserializes the stored token into header pairs. A blank or unreadable token returns
        /// true, so the caller logs in instead.
        /// </summary>
        private (bool isNullOrWhiteSpace, List<Dictionary<string, string>> authResponseRequestData) GetToken()
        {
            if (string.IsNullOrWhiteSpace(_dadosautorizacao.TokenAutorizacao))
            {
                return (true, null);
            }

            try
            {
                var authResponseRequestData = JsonSerializerHelper.Deserialize<List<Dictionary<string, string>>>(_dadosautorizacao.TokenAutorizacao);

                return (false, authResponseRequestData);
            }
            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro inesperado", nameof(GetToken));
                return (true, null);
            }
        }

        /// <summary>
        /// Saves the invalid-credentials flag in the configuration record.
        /// </summary>
        private void Marca_Usuario_Senha_Invalidos(bool bInvalido)
        {
            var bll = new ConfiguracoesBll(_db);
            var configuracao = bll.GetConfiguracoes();
            configuracao.UsuarioSenhaInvalidos = bInvalido;
            bll.UpdateConfiguracoes(configuracao);
        }

        /// <summary>
        /// The flag is stored only when the database is ready, but the exception is thrown either
        /// way.
        /// </summary>
        private void ValidateErrorAuthentication(string content, string errorAuthentication, bool databaseIsReady)
        {
            if (!content.Contains(errorAuthentication))
            {
                return;
            }

            if (databaseIsReady)
            {
                Marca_Usuario_Senha_Invalidos(true);
            }
            throw new InvalidUsernamePasswordException(content);
        }

        /// <summary>
        /// Logs in and returns the header pairs. It builds the login URL, then sends either a GET
        /// with query credentials (Renrilix) or a POST with JSON (other servers). The reply is
        /// converted through Authentication, and the serialized token is stored when
        /// databaseIsReady.
        /// </summary>
        public List<Dictionary<string, string>> Authenticate(DadosAutenticacaoBll dados_Autenticacao, string url, bool databaseIsReady = true)
        {
            DateTime datarequest = DateTime.Now;
            dadosAutenticacao = DadosAutenticacao(dados_Autenticacao);
            // Login uses a fixed TimeOut of 10000, unlike the per-call timeout in
            // ExecuteHttpRequest.
            var webClient = new WebClientWithTimeout() { TimeOut = 10000, Proxy = ConfiguraProxy(dadosAutenticacao) };

            string joutea = null;

            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;

                var publicKey = GetPublicKey(url, webClient);

                var credentialsJson = GenerateAuthenticationPayload(publicKey, databaseIsReady);

                joutea = url + "auth/authentication";

                if (isOnRenrilix)
                {
                    joutea = url + "Beltaro-TCS0101-BO-TcsAutorizacao-TcsAutorizacaoDomainService.svc/json/AuthenticateJson";
                }

                //NOVIDADE: Nesse objeto você pode ver detalhes do momento em que o HttpClient vai resolver qual instância de ServicePoint vai utilizar na comunicação http

                ServicePointManager.FindServicePoint(new Uri(joutea));

                webClient.Encoding = Encoding.UTF8;

                webClient.Headers[HttpRequestHeader.ContentType] = "application/json";

                var resultado = isOnRenrilix
                    ? webClient.DownloadString(joutea + credentialsJson)
                    : webClient.UploadString(joutea, credentialsJson);

                var authenticationReturn = Authentication.InitializeFromResponseJson(resultado, ConfigurationAppSettings.CommunicationOptions.ApplicationId);

                // Serialized as a list of one-pair dictionaries, the same shape that GetToken
                // deserializes.
                var tokenJsonResult = JsonSerializerHelper.Serialize(authenticationReturn.AuthenticateJsonResult);

                if (databaseIsReady)
                {
                    _comunicacoesBLL.Salva_Token(url, tokenJsonResult);
                }

                Tempo_Autenticacao = InfrastructureUtil.Tempo_Processamento(datarequest);

                return authenticationReturn.AuthenticateJsonResult;
            }
            catch (WebException wEx)
            {
                var innerException = wEx.InnerException?.Message;

                if (!string.IsNullOrEmpty(innerException))
                {
                    EnsureUserIsValid(innerException, databaseIsReady);
                }
                // A credential code raises InvalidUsernamePasswordException; otherwise the
                // original WebException is rethrown. Exceptions thrown inside this catch skip the
                // general catch below.
                EnsureUserIsValid(wEx.ToString(), databaseIsReady);
                throw;
            }
            catch (Exception ex)
            {
                // The login URL in this message is null if the failure happened before the URL was
                // built.
                _logger.LogAsInformation($"Falha na autenticação. {joutea} Exception: O Client não conseguiu se conectar a Nuvem: {ex.Message} Verifique a conexão com a internet.", nameof(Authenticate));

                throw;
            }
        }

        /// <summary>
        /// Given data replaces the shared dadosAutenticacao, while null keeps the current value.
        /// Returns null when ProxyUtiliza is false.
        /// </summary>
        public WebProxy ConfiguraProxy(DadosAutenticacaoBll dados_Autenticacao)
        {
            WebProxy proxyObject = null;
            if (dados_Autenticacao != null)
            {
                dadosAutenticacao = dados_Autenticacao;
            }
            if (!dadosAutenticacao.ProxyUtiliza)
            {
                return proxyObject;
            }
            // The port is optional; without it, only the server address is passed.
            if (dadosAutenticacao.ProxyPorta != null)
            {
                proxyObject = new WebProxy(dadosAutenticacao.ProxyServidor, dadosAutenticacao.ProxyPorta.Value);
            }
            else
            {
                proxyObject = new WebProxy(dadosAutenticacao.ProxyServidor);
            }
            // Explicit credentials need both a user and a password; otherwise the process's
            // default credentials are used.
            if (!string.IsNullOrWhiteSpace(dadosAutenticacao.ProxyUsuario) && !string.IsNullOrWhiteSpace(dadosAutenticacao.ProxySenhaUsuario))
            {
                proxyObject.Credentials = new NetworkCredential(dadosAutenticacao.ProxyUsuario, dadosAutenticacao.ProxySenhaUsuario, dadosAutenticacao.ProxyDominioUsuario);
            }
            else
            {
                proxyObject.Credentials = CredentialCache.DefaultCredentials;
            }
            return proxyObject;
        }

        /// <summary>
        /// Public entry to ExecuteHttpRequest. returnWebHeaders fills MyWebHeaderCollection after
        /// non-GET calls.
        /// </summary>
        public string ExecutaHttp(TipoHttp t, string api, string conteudo, string contentType = "application/json", int timeOut = 0, bool returnWebHeaders = false, string publicKey = null)
        {
            return ExecuteHttpRequest(t, api, conteudo, contentType, timeOut, returnWebHeaders, publicKey);
        }

        /// <summary>
        /// Separate call path with Basic authentication and no token, proxy or retry. Errors are
        /// collected, the elapsed time is appended, and then the error text is thrown as
        /// InvalidOperationException.
        /// </summary>
        public string ExecutaHttpSAP(TipoHttp t, string API, string Complemento, string conteudo, string contentType, string UsuarioSenha)
        {
            DateTime datarequest = DateTime.Now;
            string result = "";
            string ExceptionErro = "";

            // Expects "user|password". Without a '|', reading index 1 throws before the try block.
            string[] arrUsuarioSenha = UsuarioSenha.Split('|');

            string Usuario = arrUsuarioSenha[0];
            string Senha = arrUsuarioSenha[1];

            try
            {
                _logger.LogAsInformation("URL=" + API + " Conteudo=" + conteudo, nameof(ExecutaHttpSAP));

                using (WebClient webClient = new WebClient())
                {
                    //NOVIDADE: Nesse objeto você pode ver detalhes do momento em que o HttpClient vai resolver qual instância de ServicePoint vai utilizar na comunicação http

                    ServicePointManager.FindServicePoint(new Uri(API));
                    ServicePointManager.Expect100Continue = false;

                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;

                    webClient.Headers.Add("cache-control", "no-cache");
                    // Encoding.Default decides the bytes of the Basic credentials before Base64
                    // encoding.
                    webClient.Headers.Add("authorization", "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(Usuario + ":" + Senha)));

                    // se for metodo get da api não coloca o contentType

                    if (t != TipoHttp.Get)
                    {
                        webClient.Headers[HttpRequestHeader.ContentType] = contentType;
                    }


                    webClient.Encoding = new UTF8Encoding();

                    if (t == TipoHttp.Get)
                    {
                        // GET ignores Complemento. DELETE and other methods use API + Complemento,
                        // with conteudo as the body.
                        result = webClient.DownloadString(API + conteudo);
                    }
                    else if (t == TipoHttp.Delete)
                    {
                        result = webClient.UploadString(API + Complemento, "DELETE", conteudo);
                    }
                    else
                    {
                        result = webClient.UploadString(API + Complemento, conteudo);
                    }
                }

            }
            catch (WebException wEx)
            {
                var innerException = wEx.InnerException?.Message;

                // Keeps both the full exception text and the inner message for the error thrown
                // below.
                ExceptionErro = $"{wEx} {innerException}";
            }
            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro inesperado", nameof(ExecutaHttpSAP));
                ExceptionErro = ex.Message.ToString();
            }

            // Recorded for success and failure alike.
            Tempo_Autorizacao = Tempo_Autorizacao + InfrastructureUtil.Tempo_Processamento(datarequest);


            if (!string.IsNullOrEmpty(ExceptionErro))
            {
                throw new InvalidOperationException(ExceptionErro);
            }

            return result;
        }

        /// <summary>
        /// Response headers of the last POST made with returnWebHeaders; null otherwise.
        /// </summary>
        public WebHeaderCollection MyWebHeaderCollection { get; private set; }

        /// <summary>
        /// Copies the token and URL of the first stored communication into the given object and
        /// returns null. With no record, it returns error MIDAZA0004 and leaves the object
        /// unchanged.
        /// </summary>
        public RetornoPadrao RetornaDadosComunicacao(ref DadosAutorizacaoBll _dadosAutorizacao)
        {

            var _comunicacoes = _comunicacoesBLL.GetQuery().FirstOrDefault();

            if (_comunicacoes == null)
            {
                return _msgErros.RetornaErro(CodigosErro.MIDAZA0004);
            }

            _dadosAutorizacao.TokenAutorizacao = _comunicacoes.token_autenticacao;
            _dadosAutorizacao.UrlAutorizacao = _comunicacoes.URL;

            return null;
        }
    }
}
