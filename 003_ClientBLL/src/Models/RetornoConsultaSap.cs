/*
 * Holds an address, a user and password, a single RetornoSap, and a list of RetornoSap entries.
 */
namespace Client.BLL.Models
{
    public class RetornoConsultaSap
    {
        public string EnderecoSap { get; set; }
        public System.Collections.Generic.List<RetornoSap> ListaRetornoSap { get; set; }
        public RetornoSap RetornoSap { get; set; }
        public string Senha { get; set; }
        public string Usuario { get; set; }
    }
}
