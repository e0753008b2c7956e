/*
 * Forms the base for product classes that validate an incoming request before processing it. The
 * constructor builds the business-layer helpers over one shared database context. Validation finds
 * the issuer CNPJ from an explicit argument, a CNPJ property, a chNFe access key, or the emit
 * element of an xml property. It loads the matching Emit record and deserializes its JSON into the
 * emissor field, then checks authorization and configuration. ValidateDataBeforeSending reports
 * problems by returning a RetornoPadrao, while InitialValidations and the Check methods throw
 * RetornoPadraoException. CheckEnvironmentType and CheckOfflineMode read emissor, so they need one
 * of the validation methods to have loaded it first.
 */
using Client.BLL.Common;
using Client.BLL.Infrastructure;
using Client.BLL.Models;
using Client.BMD;
using Client.BMD.Context;
using Client.Common.Exceptions;
using Client.Common.External;
using Client.Common.Helpers;
using Client.Common.Interfaces;
using Client.Common.Models;
using Client.Tools.Extensions;
using Client.Tools.IO;
using DanfeGenerator.Interfaces;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using static Client.BLL.Common.UtilCommon;

namespace Client.BLL.Produtos
{
    public class AbstractProduto
    {
        #region propriedades

        protected readonly string erroValidacao = "Erro na Validação";
        /// <summary>
        /// Its URL and token are filled from the first communications row by
        /// ValidateAuthorizationData.
        /// </summary>
        protected DadosAutorizacaoBll _dadosAutorizacao = new DadosAutorizacaoBll();
        protected readonly ComunicacoesBll _comunicacoesBLL;
        protected readonly ClientCoreDBContext _db;
        protected readonly EmitBll _emitBLL;
        protected ILoggerAdapter _logger;
        protected readonly UtilCommon _utilRetorno;
        protected readonly Erros msgErros;
        protected ConfiguracoesBll _configuracoesBLL;
        private readonly AutenticacaoBll _autenticacao;
        protected Infrastructure.Comunicacao comunicacao;
        protected DadosEmissor emissor;
        protected Emit emitente;
        protected DateTime? DataAlteracao { get; set; }
        protected bool SomenteUrlCentral;
        protected string xmlDistribuicaoEvento;
        /// <summary>
        /// Shared result slot; the Check methods and ValidateEmitDataBeforeCanceling store into it
        /// before throwing.
        /// </summary>
        protected RetornoPadrao retorno = new RetornoPadrao();
        /// <summary>
        /// Codes are separated by '#', with '#' at both ends, so every code appears as "#code#".
        /// </summary>
        public string CodigosRejeicaoIntegracaoSap { get; } = "#MC005#MC009#M0003#M0004#M0005#M0007#M0016#M0020#M0036#M0037#M0038#M9999#108#109#202#213#280#281#282#283#284#285#286#290#291#292#293#294#295#296#297#298#299#999#";
        public bool AtualizaEmissores { get; set; }
        /// <summary>
        /// Holds the CNPJ when an unknown issuer may be loaded from the server, and "" when it may
        /// not. It is cleared by ValidateRequestData on success.
        /// </summary>
        public string CarregarNovoEmissor { get; set; }
        public string RecarregarCnpj { get; set; }
        protected string UrlEspecifica = "";

        #endregion

        public AbstractProduto(ClientCoreDBContext db, ILoggerAdapter logger, IDanfeFactory danfeGeneratorFactory = null)
        {
            _db = db;
            _comunicacoesBLL = new ComunicacoesBll(_db);
            _emitBLL = new EmitBll(_db);
            _logger = logger;
            _utilRetorno = new UtilCommon(_db, logger, danfeGeneratorFactory);
            msgErros = new Erros();
            _configuracoesBLL = new ConfiguracoesBll(_db);
            _autenticacao = new AutenticacaoBll(_db);
        }

        #region métodos

        /// <summary>
        /// The lookup ignores case, so a property named Cnpj or cnpj also matches "CNPJ".
        /// </summary>
        private static bool ExistsProperty(object objectRef, string propertyName) =>
             objectRef.GetType().GetProperty(propertyName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase) != null;

        /// <summary>
        /// Any reflection failure is swallowed and reported as null, the same as a missing
        /// property.
        /// </summary>
        private static object GetPropertyValue(object objectRef, string propertyName)
        {
            object value = null;
            try
            {
                var fInfo = objectRef.GetType().GetProperty(propertyName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
                if (fInfo != null)
                {
                    value = fInfo.GetValue(objectRef, null);
                }
            }
            catch { value = null; }
            return value;
        }

        private static string Valida_Email(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return string.Empty;
            }

            var email_validacao = UtilTransformadores.RemoveAccent(email.ToLower());

            if (!Regex.IsMatch(email_validacao, @"^[\w!#$%&'*+\-/=?\^_`{|}~]+(\.[\w!#$%&'*+\-/=?\^_`{|}~]+)*" + "@" + @"((([\-\w]+\.)+[a-zA-Z]{2,4})|(([0-9]{1,3}\.){3}[0-9]{1,3}))\z"))
            {
                return string.Empty;
            }

            return email_validacao;
        }

        /// <summary>
        /// Returns the CNPJ only when the principal issuer has Indica_Acesso_Servidor 1. Callers
        /// use a non-empty result to choose EmitenteNaoConfigurado over EmitenteNaoVinculado.
        /// </summary>
        private string Carrega_Emissor_Acesso_Servidor(string cnpj)
        {
            var emissorPrincipalBll = new EmissorPrincipalBll(_db);
            return emissorPrincipalBll.GetEmissorPrincipal().Indica_Acesso_Servidor == 1 ? cnpj : "";
        }

        /// <summary>
        /// Checks properties in a fixed order. An xml property returns null at once, so the caller
        /// parses the XML instead, even when a CNPJ property also exists. Next a non-blank CNPJ
        /// property is used, then a CNPJ derived from a chNFe access key. A CNPJ or chNFe property
        /// that is present but blank throws EmitenteNaoVinculado.
        /// </summary>
        private string GetCnpjFromObject(object objeto)
        {
            if (ExistsProperty(objeto, "xml"))
            {
                return null;
            }

            if (ExistsProperty(objeto, "CNPJ"))
            {
                var cnpjEmits = GetPropertyValue(objeto, "CNPJ");
                if (cnpjEmits == null || string.IsNullOrWhiteSpace(cnpjEmits.ToString()))
                {
                    throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.EmitenteNaoVinculado, ""));
                }

                if (string.IsNullOrWhiteSpace(cnpjEmits.ToString()))
                {
                    throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.EmitenteNaoVinculado, ""));
                }

                return cnpjEmits.ToString();
            }

            if (ExistsProperty(objeto, "chNFe"))
            {
                var chaveNFe = GetPropertyValue(objeto, "chNFe");
                if (chaveNFe == null || string.IsNullOrWhiteSpace(chaveNFe.ToString()))
                {
                    throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.EmitenteNaoVinculado, ""));
                }

                string cnpj = UtilCommon.GetCNPJByChave(chaveNFe.ToString());
                if (string.IsNullOrWhiteSpace(cnpj.ToString()))
                {
                    throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.EmitenteNaoVinculado, ""));
                }

                return cnpj;
            }

            return null;
        }

        /// <summary>
        /// An explicit CNPJ argument wins over anything in the object.
        /// </summary>
        private string GetCnpjInXml(object objeto, string cnpj)
        {
            if (!string.IsNullOrWhiteSpace(cnpj))
            {
                return cnpj;
            }

            cnpj = GetCnpjFromObject(objeto);

            if (!string.IsNullOrWhiteSpace(cnpj))
            {
                return cnpj;
            }

            // This is reached only when no CNPJ or chNFe was found. An object with no xml property
            // makes GetPropertyValue return null, which is reported as XmlNulo.
            string XMLString = GetPropertyValue(objeto, "xml")?.ToString();

            if (string.IsNullOrWhiteSpace(XMLString))
            {
                throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.XmlNulo));
            }

            try
            {
                // The XML is only parsed to confirm it is well formed, and malformed text is
                // reported as XmlNulo. The CNPJ itself is then taken by tag search: the CNPJ
                // inside the emit element.
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(XMLString);
            }
            catch
            {
                throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.XmlNulo));
            }

            string TagEmit = UtilTransformadores.GetConteudoTag(XMLString, "emit");

            if (string.IsNullOrEmpty(TagEmit))
            {
                throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.EmitenteNaoVinculado, ""));
            }

            cnpj = UtilTransformadores.GetConteudoTag(TagEmit, "CNPJ");

            if (string.IsNullOrWhiteSpace(cnpj))
            {
                throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.EmitenteNaoVinculado, ""));
            }

            return cnpj;
        }

        /// <summary>
        /// On success, stores the authorization data in the ref argument and returns null. A null
        /// return therefore means success for ValidateDataBeforeSending.
        /// </summary>
        private RetornoPadrao ReturnAuthorizationData(ref DataAutorizacaoBll dadosAutorizacao)
        {
            var autenticacaoBll = new AutenticacaoBll(_db);
            dadosAutorizacao = autenticacaoBll.BuscaDadosAutorizacao();
            if (dadosAutorizacao == null)
            {
                return msgErros.RetornaErro(CodigosErro.FalhaAutorizacao);
            }

            return null;
        }

        /// <summary>
        /// Throws MonitorFiscalNaoAutorizado when there is no communications row. It copies the
        /// row's URL and token, then throws FalhaAutorizacao if no authorization data is found.
        /// </summary>
        private void ValidateAuthorizationData()
        {
            var comunicacaoBll = _comunicacoesBLL.GetQuery().FirstOrDefault() 
                ?? throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.MonitorFiscalNaoAutorizado));

            _dadosAutorizacao.UrlAutorizacao = comunicacaoBll.URL;
            _dadosAutorizacao.TokenAutorizacao = comunicacaoBll.token_autenticacao;

            if (_autenticacao.BuscaDadosAutorizacao() == null)
            {
                throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.FalhaAutorizacao));
            }
        }

        #endregion

        #region métodos protected

        /// <summary>
        /// True only for Ambiente_Homologacao 1.
        /// </summary>
        protected static bool CheckEnvironment(DadosEmissor emissor) => emissor.Ambiente_Homologacao == 1;

        protected static string ValidateEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return null;
            }

            StringBuilder returnema = new StringBuilder();

            var emails = email.Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace(",", ";").Trim().Split(';');
            for (int i = 0; i < emails.Length; i++)
            {
                emails[i] = emails[i].Trim();
                if (!string.IsNullOrEmpty(emails[i]))
                {
                    if (emails[i][0] != '@')
                    {

                        var email_validado = Valida_Email(emails[i]);

                        if (!string.IsNullOrWhiteSpace(email_validado))
                        {
                            if (returnema.Length > 0)
                            {
                                returnema.Append(';');
                            }

                            returnema.Append(email_validado);
                        }
                    }
                }

            }

            if (returnema.Length == 0)
            {
                return null;
            }

            return returnema.ToString();
        }

        /// <summary>
        /// A TpAmb of 0 is taken as unset and filled from the loaded emissor's Ambiente.
        /// </summary>
        protected void CheckEnvironmentType(ref DadosNFCe dadosVenda)
        {
            if (dadosVenda.TpAmb == 0)
            {
                dadosVenda.TpAmb = emissor.Ambiente;
            }
        }

        /// <summary>
        /// Same result as ValidateDataBeforeSending. It also clears CarregarNovoEmissor when
        /// validation succeeds.
        /// </summary>
        public RetornoPadrao ValidateRequestData(object objeto, ref DataAutorizacaoBll dadosAutorizacao, string cnpjAux = null)
        {
            RetornoPadrao ret = this.ValidateDataBeforeSending(objeto, ref dadosAutorizacao, cnpjAux);

            if (ret == null && !string.IsNullOrWhiteSpace(CarregarNovoEmissor))
                CarregarNovoEmissor = string.Empty;

            return ret;
        }

        /// <summary>
        /// NFe, a null emissor and an active emissor (Inativo 0) all pass. An inactive emissor
        /// produces a DadosVenda error with cStat M0002 and the stored inactivation reason. The
        /// error is logged with the elapsed time and thrown.
        /// </summary>
        protected void CheckIfIssuerIsActive(DateTime dtInicioAutorizacao, TipoProduto produto = TipoProduto.NFe)
        {
            if (produto == TipoProduto.NFe)
            {
                return;
            }

            if (emissor == null)
            {
                return;
            }

            if (emissor.Inativo == 0)
            {
                return;
            }

            retorno = msgErros.RetornaErro(CodigosErro.DadosVenda);
            retorno.cStat = "M0002";
            retorno.xMotivo = emissor.MotivoInativacao;
            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicioAutorizacao), retorno, false, MethodBase.GetCurrentMethod().Name);
            throw new RetornoPadraoException(retorno);
        }

        protected void CheckIfUserIsInvalid(DateTime dtInicioAutorizacao, Configuracoes config)
        {
            if (!config.UsuarioSenhaInvalidos)
            {
                return;
            }

            retorno = msgErros.RetornaErro(CodigosErro.UsuarioSenhaInvalidos);
            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicioAutorizacao), retorno, false, MethodBase.GetCurrentMethod().Name);
            throw new RetornoPadraoException(retorno);
        }

        /// <summary>
        /// Returns null on success, or the error as a RetornoPadrao; RetornoPadraoException thrown
        /// by helpers is caught and converted. Other exception types still propagate. Unlike
        /// InitialValidations, it does not check Inativo, authorization rows or configuration.
        /// </summary>
        protected RetornoPadrao ValidateDataBeforeSending(object objeto, ref DataAutorizacaoBll dadosAutorizacao, string cnpjAux = null)
        {
            try
            {
                if (objeto == null)
                {
                    return msgErros.RetornaErro(CodigosErro.DadosVenda);
                }

                var cnpj = GetCnpjInXml(objeto, cnpjAux);

                emitente = _emitBLL.GetEmitByCNPJ(cnpj);

                if (emitente == null)
                {
                    CarregarNovoEmissor = Carrega_Emissor_Acesso_Servidor(cnpj);

                     if (string.IsNullOrEmpty(CarregarNovoEmissor))
                     {
                         return msgErros.RetornaErro(CodigosErro.EmitenteNaoVinculado, "");
                     }

                     return msgErros.RetornaErro(CodigosErro.EmitenteNaoConfigurado);
                }

                // Replaces the shared emissor and emitente fields, which later Check methods read.
                emissor = JsonSerializerHelper.Deserialize<DadosEmissor>(emitente.dadosEmissor);
                
                if (emissor.DataAlteracao.HasValue)
                {
                    DataAlteracao = emissor.DataAlteracao.Value;
                }

                return ReturnAuthorizationData(ref dadosAutorizacao);
            }
            catch (RetornoPadraoException ex)
            {
                return ex.RetornoPadrao;
            }
        }

        /// <summary>
        /// Nullable .Value throws when Estado_Utiliza_CFe_SAT has no value. When the state flag is
        /// 1, offline mode is switched off and the change is saved to the configuration.
        /// </summary>
        protected void CheckOfflineMode(Configuracoes config)
        {
            if (emissor.Estado_Utiliza_CFe_SAT.Value == 1 && config.modoOffline == 1)
            {
                config.modoOffline = 0;
                _configuracoesBLL.UpdateConfiguracoes(config);
                _logger.LogAsInformation("Estado não permite Contingência", MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Throwing counterpart of ValidateDataBeforeSending. It runs in order: CNPJ lookup,
        /// emitter load, inactive check, authorization data, then configuration presence and the
        /// invalid-credential flag. It returns the loaded configuration.
        /// </summary>
        protected Configuracoes InitialValidations(object objeto)
        {
            if (objeto == null)
            {
                throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.DadosVenda));
            }

            var cnpj = GetCnpjInXml(objeto, null);

            emitente = _emitBLL.GetEmitByCNPJ(cnpj);

            if (emitente == null)
            {
                CarregarNovoEmissor = Carrega_Emissor_Acesso_Servidor(cnpj);

                if (string.IsNullOrWhiteSpace(CarregarNovoEmissor))
                {
                    // Unlike ValidateDataBeforeSending, this path passes the CNPJ into the
                    // EmitenteNaoVinculado message.
                    throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.EmitenteNaoVinculado, cnpj));
                }

                throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.EmitenteNaoConfigurado));
            }

            emissor = JsonSerializerHelper.Deserialize<DadosEmissor>(emitente.dadosEmissor);

            if (emissor.Inativo == 1)
            {
                retorno = msgErros.RetornaErro(CodigosErro.DadosVenda);
                retorno.cStat = "M0002";
                retorno.xMotivo = emissor.MotivoInativacao;
                throw new RetornoPadraoException(retorno);
            }

            if (emissor.DataAlteracao.HasValue)
            {
                DataAlteracao = emissor.DataAlteracao.Value;
            }

            ValidateAuthorizationData();

            var config = _configuracoesBLL.GetConfiguracoes();
            if (config == null)
            {
                throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.ParametrosNaoDefinidos));
            }

            if (config.UsuarioSenhaInvalidos)
            {
                throw new RetornoPadraoException(msgErros.RetornaErro(CodigosErro.UsuarioSenhaInvalidos));
            }

            return config;
        }

        /// <summary>
        /// Only active in homologation. It returns the first code in array order that has a
        /// "&lt;code&gt;.txt" file in the working directory, or null when none exists.
        /// </summary>
        protected virtual string UtilizaTesteFimAFim(bool ambienteHomologacao)
        {
            if (!ambienteHomologacao)
            {
                return null;
            }

            string[] testes = { "M0020", "M9999", "999", "105", "136", "656", "108", "109", "202", "203", "301", "302", "464", "656" };

            foreach (string teste in testes)
            {
                if (File.Exists(PathExtensions.CombineOSPlatform(new[] { AppDirectories.WorkingDirectoryFullPath, teste + ".txt" })))
                {
                    return teste;
                }
            }

            return null;
        }

        /// <summary>
        /// Any validation error is stored in retorno, logged with the elapsed time and the
        /// erroValidacao suffix, and thrown.
        /// </summary>
        protected void ValidateEmitDataBeforeCanceling(DateTime dtInicioAutorizacao, ref DadosCancelamento dadosCancelamento, ref DataAutorizacaoBll dadosAutorizacao)
        {
            retorno = ValidateDataBeforeSending(dadosCancelamento, ref dadosAutorizacao);

            if (retorno != null)
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicioAutorizacao) + erroValidacao, retorno, false, MethodBase.GetCurrentMethod().Name);
                throw new RetornoPadraoException(retorno);
            }
        }

        #endregion
    }
}
