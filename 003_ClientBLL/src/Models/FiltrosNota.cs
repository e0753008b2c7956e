/*
 * Extends the Filtros fields with NumeroNotaSubs and SerieSubs, all stored as strings.
 */
namespace Client.BLL.Models
{
    public class FiltrosNota
    {
        public string Cnpj { get; set; }
        public string Nota { get; set; }
        public string NumeroNotaSubs { get; set; }
        public string Serie { get; set; }

        public string SerieSubs { get; set; }
    }
}
