/*
 * Carries a sale as DadosNFCe together with a Json value.
 */
namespace Client.Common.External.Model
{
    public class DadosVendaSat
    {
        public MidaZa.Domain.Models.RequestPayload.Autorizacao.DadosNFCe DadosVenda { get; set; }

        public Json Json { get; set; }
    }
}
