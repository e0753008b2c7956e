/*
 * Turns the single stored authentication record into the login data the client needs.
 * BuscaDadosAutenticacao and BuscaDadosAutorizacao both read the record through
 * GetFirstAutenticacao and return null when it is missing or incomplete. Otherwise they decrypt
 * the stored passwords with UtilCommon.DecriptyPassword and copy the proxy settings only when the
 * proxy flag is on. The remaining methods pass reads, updates and saves straight to
 * AutenticacaoDal, which shares the context given to the constructor.
 */
using System.Linq;
using Client.BLL.Common;
using Client.BMD;
using Client.BMD.Context;
using Client.BLL.Models;
using Client.DAL;

namespace Client.BLL
{
    public class AutenticacaoBll
    {
        /// <summary>
        /// Created once per instance over the caller's context, so every call here works on that
        /// context's data.
        /// </summary>
        private readonly AutenticacaoDal _autenticacaoDAL;

        public AutenticacaoBll(ClientCoreDBContext db)
        {
            _autenticacaoDAL = new AutenticacaoDal(db);
        }

        public void AtualizarAutenticacao(Autenticacao autenticacao)
        {
            _autenticacaoDAL.Update(autenticacao);
        }

        /// <summary>
        /// Builds the authentication model with user, application, public key, payload and the
        /// decrypted password, and adds proxy data when the record enables a proxy.
        /// </summary>
        public DadosAutenticacaoBll BuscaDadosAutenticacao()
        {
            var autenticAtual = GetFirstAutenticacao();

            // A record with no user name, password or application id gives null rather than a
            // half-filled model, so callers must check for null.
            if (autenticAtual == null) return null;
            if (string.IsNullOrWhiteSpace(autenticAtual.UserName) || string.IsNullOrWhiteSpace(autenticAtual.Password) ||
                string.IsNullOrWhiteSpace(autenticAtual.applicationId)) return null;
            var dadosAutenticao = new DadosAutenticacaoBll
            {
                UserName = autenticAtual.UserName,
                Application = autenticAtual.applicationId,
                PublicKey = autenticAtual.PublicKey,
                AuthenticationPayload = autenticAtual.AuthenticationPayload,
                Password = UtilCommon.DecriptyPassword(autenticAtual.Password)
            };

            // Only the exact value 1 turns the proxy on; 0 or any other value returns the model
            // with its proxy fields left at their defaults.
            if (autenticAtual.Proxy_Utiliza != 1) return dadosAutenticao;

            dadosAutenticao.ProxyUtiliza = true;
            dadosAutenticao.ProxyPorta = autenticAtual.Proxy_Porta;
            dadosAutenticao.ProxyDominioUsuario = autenticAtual.Proxy_Dominio_Usuario;
            dadosAutenticao.ProxyServidor = autenticAtual.Proxy_Servidor;
            dadosAutenticao.ProxyUsuario = autenticAtual.Proxy_Usuario;

            // An empty or null proxy password is not decrypted and leaves ProxySenhaUsuario at its
            // default.
            if (!string.IsNullOrEmpty(autenticAtual.Proxy_Senha_Usuario))
            {
                dadosAutenticao.ProxySenhaUsuario = UtilCommon.DecriptyPassword(autenticAtual.Proxy_Senha_Usuario);
            }

            return dadosAutenticao;
        }

        /// <summary>
        /// Uses the same record and the same null rules as BuscaDadosAutenticacao but fills the
        /// authorization model, which gets no public key or payload.
        /// </summary>
        public DataAutorizacaoBll BuscaDadosAutorizacao()
        {
            var autenticAtual = GetFirstAutenticacao();

            if (autenticAtual == null) return null;
            if (string.IsNullOrWhiteSpace(autenticAtual.UserName) || string.IsNullOrWhiteSpace(autenticAtual.Password) ||
                string.IsNullOrWhiteSpace(autenticAtual.applicationId)) return null;
            var dadosAutorizacao = new DataAutorizacaoBll
            {
                userName = autenticAtual.UserName,
                application = autenticAtual.applicationId,
                password = UtilCommon.DecriptyPassword(autenticAtual.Password)
            };

            if (autenticAtual.Proxy_Utiliza != 1) return dadosAutorizacao;

            dadosAutorizacao.proxyUtiliza = true;
            dadosAutorizacao.proxyPorta = autenticAtual.Proxy_Porta;
            dadosAutorizacao.proxyDominioUsuario = autenticAtual.Proxy_Dominio_Usuario;
            dadosAutorizacao.proxyServidor = autenticAtual.Proxy_Servidor;
            dadosAutorizacao.proxyUsuario = autenticAtual.Proxy_Usuario;

            if (!string.IsNullOrEmpty(autenticAtual.Proxy_Senha_Usuario))
            {
                dadosAutorizacao.proxySenhaUsuario = UtilCommon.DecriptyPassword(autenticAtual.Proxy_Senha_Usuario);
            }

            return dadosAutorizacao;
        }

        /// <summary>
        /// Reads through GetAll and takes the first row, whereas GetFirstAutenticacao uses the
        /// DAL's Get; the two calls take different paths.
        /// </summary>
        public Autenticacao GetAutenticacao()
        {
            return _autenticacaoDAL.GetAll().FirstOrDefault();
        }

        public Autenticacao GetFirstAutenticacao()
        {
            return _autenticacaoDAL.Get();
        }

        public void SaveAuthentication(Autenticacao autenticacao)
        {
            _autenticacaoDAL.SaveAuthentication(autenticacao);
        }
    }
}
