/*
 * Cancellation of a note from its key and justification, answered as RetornoPadrao.
 */
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;

namespace Client.BLL.Produtos
{
    public interface ICancela
    {
        RetornoPadrao Cancela(DadosCancelamento dadosCancelamento);
    }
}
