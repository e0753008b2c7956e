/*
 * Filter values for a lookup: Cnpj, Nota and Serie, all stored as strings.
 */
namespace Client.BLL.Models
{
    public class Filtros
    {
        public string Cnpj { get; set; }
        public string Nota { get; set; }
        public string Serie { get; set; }
    }
}
