/*
 * Pairs a DadosCancelamento from MidaZa.Domain.Models with a Json object.
 */
namespace Client.Common.External.Model
{
    public class DadosCancelamentoSat
    {
        public MidaZa.Domain.Models.RequestPayload.Cancelamento.DadosCancelamento DadosCancelamento { get; set; }

        public Json Json { get; set; }
    }
}
