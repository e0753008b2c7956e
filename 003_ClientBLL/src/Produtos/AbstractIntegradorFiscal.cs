/*
 * Provides the shared plumbing for products that talk to a fiscal integrator through folders on
 * disk. The constructor stores the configuration and collaborators, then copies the integrator
 * input and output folder paths from the configuration, failing if either is blank. Requests are
 * written as XML into the input folder by GravaArquivo. LerArquivo polls the output folder once a
 * second for a file whose Identificador tag, or a Valor element, matches the request identifier.
 * GeraRetornoIntegrador turns the matched XML into a RetornoIntegrador by pulling individual tag
 * contents. ExcluirArquivo removes a matched file from any folder.
 */
using Client.BLL.Classes.IntegradorFiscal;
using Client.BLL.Interfaces;
using Client.BMD;
using Client.BMD.Context;
using Client.Common.External;
using Client.Common.Interfaces;
using Client.Tools.Extensions;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Client.BLL.Produtos
{
    public abstract class AbstractIntegradorFiscal : AbstractProduto
    {
        #region propriedades

        /// <summary>
        /// Message text for a subclass to use when the integrator gives no answer in time.
        /// </summary>
        protected const string FALHA_COMUNICACAO_INTEGRADOR = "O integrador fiscal não respondeu dentro do prazo de timeout definido pelo sistema";
        /// <summary>
        /// Folder where request files are written, loaded from Configuracoes in the constructor.
        /// </summary>
        protected string IntegradorInput { get; private set; }
        /// <summary>
        /// Folder scanned for response files, loaded from Configuracoes in the constructor.
        /// </summary>
        protected string IntegradorOutput { get; private set; }
        protected IRequisicaoIntegradorBll RequisicaoIntegradorBLL { get; private set; }
        protected IRetornoAutorizacoesBll RetornoAutorizacoesBLL { get; private set; }
        public string NomeArquivoLog { get; set; }

        /// <summary>
        /// Builds the log file name as "NFCe", the year, then "_" and a two-digit month, "_" and a
        /// two-digit day, and "_" and a two-digit hour, ending in ".txt". PadLeft turns month 3
        /// into "03". The date parts come from DateTime.Today and the hour comes from DateTime.Now.
        /// </summary>
        private static string GeraNomeArquivoLog()
        {
            return "NFCe" + DateTime.Today.Year + "_" + Convert.ToString(DateTime.Today.Month).PadLeft(2, '0') + "_" + Convert.ToString(DateTime.Today.Day).PadLeft(2, '0') + "_" + DateTime.Now.ToString("HH") + ".txt";
        }

        #endregion

        #region métodos

        /// <summary>
        /// Throws when either path is blank, so an instance cannot be built without both folders
        /// configured.
        /// </summary>
        private void CarregaCaminhosIntegrador()
        {
            if (string.IsNullOrWhiteSpace(Configuracoes.IntegradorInput))
            {
                throw new Exception("O caminho de Input do integrador não foi informado.");
            }

            if (string.IsNullOrWhiteSpace(Configuracoes.IntegradorOutput))
            {
                throw new Exception("O caminho de Output do integrador não foi informado.");
            }

            IntegradorInput = Configuracoes.IntegradorInput;
            IntegradorOutput = Configuracoes.IntegradorOutput;
        }

        /// <summary>
        /// Maps response XML tags onto a RetornoIntegrador, one tag per property.
        /// </summary>
        protected static RetornoIntegrador GeraRetornoIntegrador(string xml)
        {
            var retornoIntegrador = new RetornoIntegrador();

            retornoIntegrador.CodigoResposta = UtilTransformadores.GetConteudoTag(xml, "Codigo");
            retornoIntegrador.ValorReposta = UtilTransformadores.GetConteudoTag(xml, "Valor");

            // ValorReposta starts out as the first Valor tag. If the XML has an Erro element, the
            // Valor inside that element replaces it. Otherwise, when Codigo is "EE", the retorno
            // tag replaces it.
            if (xml.Contains("<Erro>"))
            {
                retornoIntegrador.ValorReposta = UtilTransformadores.GetConteudoTag(UtilTransformadores.GetConteudoTag(xml, "Erro"), "Valor");
            }
            else if (retornoIntegrador.CodigoResposta == "EE")
            {
                retornoIntegrador.ValorReposta = UtilTransformadores.GetConteudoTag(xml, "retorno");
            }

            // A blank IdPagamento becomes 0. Any other text is parsed by Convert.ToInt32, which
            // throws on non-numeric text. IdFila is handled the same way below.
            retornoIntegrador.IdPagamento = string.IsNullOrWhiteSpace(UtilTransformadores.GetConteudoTag(xml, "IdPagamento")) ? 0 : Convert.ToInt32(UtilTransformadores.GetConteudoTag(xml, "IdPagamento"));
            retornoIntegrador.Mensagem = UtilTransformadores.GetConteudoTag(xml, "Mensagem");
            retornoIntegrador.StatusPagamento = UtilTransformadores.GetConteudoTag(xml, "StatusPagamento");
            retornoIntegrador.CodigoAutorizacao = UtilTransformadores.GetConteudoTag(xml, "CodigoAutorizacao");
            retornoIntegrador.Bin = UtilTransformadores.GetConteudoTag(xml, "Bin");
            retornoIntegrador.DonoCartao = UtilTransformadores.GetConteudoTag(xml, "DonoCartao");
            retornoIntegrador.DataExpiracao = UtilTransformadores.GetConteudoTag(xml, "DataExpiracao");
            retornoIntegrador.InstituicaoFinanceira = UtilTransformadores.GetConteudoTag(xml, "InstituicaoFinanceira");
            retornoIntegrador.UltimosQuatroDigitos = UtilTransformadores.GetConteudoTag(xml, "UltimosQuatroDigitos");
            retornoIntegrador.CodigoPagamento = UtilTransformadores.GetConteudoTag(xml, "CodigoPagamento");
            // ValorParametro is read from the ValorPagamento tag.
            retornoIntegrador.ValorParametro = UtilTransformadores.GetConteudoTag(xml, "ValorPagamento");
            retornoIntegrador.IdFila = string.IsNullOrWhiteSpace(UtilTransformadores.GetConteudoTag(xml, "IdFila")) ? 0 : Convert.ToInt32(UtilTransformadores.GetConteudoTag(xml, "IdFila"));
            retornoIntegrador.Tipo = UtilTransformadores.GetConteudoTag(xml, "Tipo");
            retornoIntegrador.Retorno = UtilTransformadores.GetConteudoTag(xml, "retorno");

            return retornoIntegrador;
        }

        /// <summary>
        /// Adds a random number below 999999999 to the current tick count and returns the sum as a
        /// decimal string.
        /// </summary>
        protected static string GetIdentificador() => (DateTime.Now.Ticks + new Random().Next(999999999)).ToString();

        /// <summary>
        /// Removes any CDATA start or end markers already in the text, then wraps it in a single
        /// CDATA section. For example, "a]]&gt;b" becomes "&lt;![CDATA[ab]]&gt;".
        /// </summary>
        protected static string IncludeCdata(string str) => "<![CDATA[" + str.Replace("]]>", "").Replace("<![CDATA[", "") + "]]>";

        protected Configuracoes Configuracoes { get; private set; }

        /// <summary>
        /// The nested collection initializer calls Add on the Parametros collections that
        /// ConstrutorIntegrador already holds. It places the single chaveAcessoValidador parameter
        /// in them.
        /// </summary>
        protected ConstrutorIntegrador CriaConstrutorIntegrador(string chaveAcessoValidador)
        {
            return new ConstrutorIntegrador
            {
                Parametros =
                {
                    Parametros =
                    {
                        new ParametroIntegrador
                        {
                            Nome = "chaveAcessoValidador",
                            Valor = chaveAcessoValidador
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Reads every file in the folder and deletes the first one that matches, using the same
        /// test as LerArquivo. Returns true after a deletion and false when nothing matched. Any
        /// I/O failure is logged and rethrown with the folder and identifier in the message.
        /// </summary>
        protected bool ExcluirArquivo(string caminho, string identificador)
        {
            bool burro = false;

            try
            {
                string p_Xml = null;
                foreach (string Arquivo in Directory.GetFiles(caminho))
                {
                    p_Xml = File.ReadAllText(Arquivo);

                    if (UtilTransformadores.GetConteudoTag(p_Xml, "Identificador") == identificador || p_Xml.Contains("<Valor>" + identificador + "</Valor>"))
                    {
                        File.Delete(Arquivo);
                        burro = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro inesperado", MethodBase.GetCurrentMethod().Name);
                throw new Exception(string.Format("Ocorreu um erro ao tentar excluir o arquivo na pasta {0} do Integrador VFPe com o identificador {1}.", caminho, identificador), ex);
            }

            return burro;
        }
        /// <summary>
        /// Writes the content under a .tmp name first, then renames it to .xml. The .xml name only
        /// appears once the whole content is on disk.
        /// </summary>
        protected void GravaArquivo(string identificador, string conteudo)
        {
            try
            {
                string ArquivoTmp = PathExtensions.PathCombineOSPlatform(new[] { IntegradorInput, identificador + ".tmp" });

                File.WriteAllText(ArquivoTmp, conteudo);
                _logger.LogAsInformation(UtilTransformadores.GetXmlSemEspaco(conteudo), MethodBase.GetCurrentMethod().Name);

                File.Move(ArquivoTmp, ArquivoTmp.Replace(".tmp", ".xml"));
            }
            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro inesperado", MethodBase.GetCurrentMethod().Name);
                throw new Exception(string.Format("Ocorreu um erro ao tentar grava o arquivo na pasta {0} do Integrador VFPe com o identificador {1}", IntegradorInput, identificador), ex);
            }
        }

        /// <summary>
        /// Uses "" as the input file name, so only the first limit is checked. The configured
        /// tempoTimeOutMFE is passed as both attempt limits, and matched files are left in place.
        /// </summary>
        protected string LerArquivo(string identificador)
        {
            return LerArquivo(identificador, "", Configuracoes.tempoTimeOutMFE, Configuracoes.tempoTimeOutMFE, false);
        }

        /// <summary>
        /// Polls the output folder and returns the content of the matching file, or null after the
        /// attempt limit passes. There is a one-second pause before the first scan and after each
        /// miss, so a limit of 5 gives six scans about six seconds apart in total.
        /// </summary>
        protected string LerArquivo(string identificador, 
                                    string ArquivoInput,
                                    int iLimiteTentativas_apos_exlusao,
                                    int iLimiteTentativas_sem_exlusao,
                                    bool bExcluir_Arquivo)
        {
            string paro = null;
            int i = 0;
            string[] Arquivo = null;

            System.Threading.Thread.Sleep(1000);
            string erro = "";
            while (true)
            {
                try
                {
                    _logger.LogAsInformation(string.Format("Tenta ler o arquivo com ID {0}", identificador), MethodBase.GetCurrentMethod().Name);

                    //Percorre os arquivos da parta output para tentar encontrar o arquivo procurado
                    Arquivo = Directory.GetFiles(IntegradorOutput);
                    if ((Arquivo != null) && ((Arquivo.Any())))
                    {
                        foreach (string Arqu in Arquivo)
                        {
                            paro = File.ReadAllText(Arqu);

                            // A file matches when its Identificador tag equals the identifier, or
                            // when it contains "<Valor>identifier</Valor>". On a match the content
                            // stays in paro and the loop stops.
                            if (UtilTransformadores.GetConteudoTag(paro, "Identificador") == identificador || paro.Contains("<Valor>" + identificador + "</Valor>"))
                            {
                                _logger.LogAsInformation(String.Format("Encontrou o arquivo {0} com o ID {1}", Arqu, identificador) + " XML=" + UtilTransformadores.GetXmlSemEspaco(paro), MethodBase.GetCurrentMethod().Name);
                                if (bExcluir_Arquivo)
                                {
                                    File.Delete(Arqu);
                                }
                                break;
                            }
                            else
                            {
                                // Resetting on each miss means paro is null after a full scan with
                                // no match.
                                paro = null;
                            }
                        }
                    }

                    // A matching file with only whitespace content is treated as not found, and
                    // polling continues.
                    if (string.IsNullOrWhiteSpace(paro))
                    {
                        if (!String.IsNullOrEmpty(ArquivoInput))
                        {
                            string NomeArquivoEntrada = PathExtensions.PathCombineOSPlatform(new[] { IntegradorInput, ArquivoInput + ".xml" });

                            // The input file no longer being there is checked against the
                            // after-deletion limit. When it is still present, the without-deletion
                            // limit applies, and the file is deleted once that limit is reached.
                            if (!File.Exists(NomeArquivoEntrada))
                            {
                                if (i >= iLimiteTentativas_apos_exlusao)
                                {
                                    erro = "";
                                    break;
                                }
                            }
                            else
                            {
                                if (i >= iLimiteTentativas_sem_exlusao)
                                {
                                    File.Delete(NomeArquivoEntrada);
                                    erro = "";
                                    break;
                                }
                            }
                        }
                        else
                        {
                            if (i >= iLimiteTentativas_apos_exlusao) 
                            {
                                erro = "";
                                break;
                            }
                        }

                        System.Threading.Thread.Sleep(1000);
                    }
                    else
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogAsError(ex, "Erro inesperado", MethodBase.GetCurrentMethod().Name);
                    erro = erro + String.Format("Ocorreu um erro ao tentar ler o arquivo na pasta {0} do Integrador VFPe com o identificador {1}.", IntegradorOutput, identificador) + " Erro=" + ex.ToString();
                    // An exception counts as an attempt against the after-deletion limit. The loop
                    // retries after one second.
                    if (i >= iLimiteTentativas_apos_exlusao)
                    {
                        erro = "";
                        break;
                    }

                    System.Threading.Thread.Sleep(1000);
                }

                i++;
            }

            if (erro != "")
            {
                throw new Exception(erro);
            }
            
            return paro;
        }



        /// <summary>
        /// Returns false for a null emissor. Otherwise it returns true only when
        /// Utiliza_Integrador_Sefaz is 1 and either the emissor is in production
        /// (Ambiente_Homologacao 0) or it is in homologation with UtilizaIntegradorHomol set.
        /// </summary>
        public static bool UsaIntegradorFiscal(DadosEmissor emissor, Configuracoes config)
        {
            if (emissor == null)
            {
                return false;
            }

            return
                (emissor.Utiliza_Integrador_Sefaz == 1 && emissor.Ambiente_Homologacao == 0) ||
                (emissor.Utiliza_Integrador_Sefaz == 1 && emissor.Ambiente_Homologacao == 1 && config.UtilizaIntegradorHomol);
        }

        protected AbstractIntegradorFiscal(
            Configuracoes configuracoes,
            IRequisicaoIntegradorBll requisicaoIntegradorBLL,
            IRetornoAutorizacoesBll retornoAutorizacoesBLL,
            ClientCoreDBContext db,
            ILoggerAdapter logger
            ) : base(db, logger)
        {
            // Configuracoes must be assigned before CarregaCaminhosIntegrador runs, because that
            // method reads the paths from it.
            Configuracoes = configuracoes;
            RequisicaoIntegradorBLL = requisicaoIntegradorBLL;
            RetornoAutorizacoesBLL = retornoAutorizacoesBLL;
            NomeArquivoLog = GeraNomeArquivoLog();
            _logger = logger;

            CarregaCaminhosIntegrador();
        }

        #endregion
    }
}
