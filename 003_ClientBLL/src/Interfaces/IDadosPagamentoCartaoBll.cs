/*
 * Looks up card payment data by the id of a request.
 */
using Client.BMD;

namespace Client.BLL.Interfaces
{
    public interface IDadosPagamentoCartaoBll
    {
        DadosPagamentoCartao GetByRequisicao(long id);
    }
}
