/*
 * Carries the login and proxy fields in lower camel case, plus a bAutenticou flag, the
 * sURL_Utilizada string, a url list and a URL_Autenticada list of integers.
 */
namespace Client.BLL.Models
{
    public class DataAutorizacaoBll
    {
        public string application { get; set; }
        public bool bAutenticou { get; set; }
        public string password { get; set; }
        public string proxyDominioUsuario { get; set; }

        public int? proxyPorta { get; set; }

        public string proxySenhaUsuario { get; set; }
        public string proxyServidor { get; set; }
        public string proxyUsuario { get; set; }
        public bool proxyUtiliza { get; set; }

        public string sURL_Utilizada { get; set; }
        public System.Collections.Generic.List<string> url { get; set; }
        public System.Collections.Generic.List<int> URL_Autenticada { get; set; }
        public string userName { get; set; }
    }
}
