/*
 * Correction letter event, sent with the same DadosCancelamento payload that cancellation uses.
 */
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;

namespace Client.BLL.Produtos
{
    public interface ICartaCorrecao
    {
        RetornoPadrao CartaCorrecao(DadosCancelamento dadosEvento);
    }
}
