/*
 * Pairs a Cnpj string with an XmlDistribuicao string.
 */
namespace Client.BLL.Models
{
    public class DataGuardaXml
    {
        public string Cnpj { get; set; }
        public string XmlDistribuicao { get; set; }
    }
}
