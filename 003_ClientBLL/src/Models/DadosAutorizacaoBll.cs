/*
 * Holds the serialized header token and the base URL that Comunicacao requests use.
 */
namespace Client.BLL.Models
{
    public class DadosAutorizacaoBll
    {
        public string TokenAutorizacao { get; set; }
        public string UrlAutorizacao { get; set; }
        public string UrlConsulta { get; set; }
    }
}
