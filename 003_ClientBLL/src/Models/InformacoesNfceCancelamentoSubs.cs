/*
 * Holds only NumeroNotaSubs and SerieSubs, both as strings.
 */
namespace Client.BLL.Models
{
    public class InformacoesNfceCancelamentoSubs
    {
        public string NumeroNotaSubs { get; set; }

        public string SerieSubs { get; set; }
    }
}
