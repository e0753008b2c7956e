/*
 * Holds the login credentials, the stored public key and payload, and the proxy settings.
 * Comunicacao reads these to build the login request and the proxy for each call.
 */
namespace Client.BLL.Models
{
    public class DadosAutenticacaoBll
    {
        public string Application { get; set; }
        public string AuthenticationPayload { get; set; }
        public string Password { get; set; }
        public string ProxyDominioUsuario { get; set; }

        /// <summary>
        /// When null, the proxy is built from ProxyServidor alone.
        /// </summary>
        public int? ProxyPorta { get; set; }

        public string ProxySenhaUsuario { get; set; }
        public string ProxyServidor { get; set; }
        public string ProxyUsuario { get; set; }
        public bool ProxyUtiliza { get; set; }

        public string PublicKey { get; set; }
        public string UserName { get; set; }
    }
}
