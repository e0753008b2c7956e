/*
 * Adds, fetches and deletes card payment data rows through a DAL on the caller's context.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL;
using System.Linq;

namespace Client.BLL
{
    public class DadosPagamentoCartaoBll : BLL.Interfaces.IDadosPagamentoCartaoBll
    {
        public DadosPagamentoCartaoBll(ClientCoreDBContext db)
        {
            _dadosPagamentoCartaoDal = new DadosPagamentoCartaoDal(db);
        }

        private readonly DadosPagamentoCartaoDal _dadosPagamentoCartaoDal;

        public Client.BMD.DadosPagamentoCartao Add(Client.BMD.DadosPagamentoCartao dadosPagamentoCartao)
        {
            // Returns the object the DAL gives back from Add rather than the argument passed in.
            return _dadosPagamentoCartaoDal.Add(dadosPagamentoCartao);
        }

        public void Delete(long id)
        {
            _dadosPagamentoCartaoDal.Delete(id);
        }

        public Client.BMD.DadosPagamentoCartao Get(long idDadosPagamentoCartao)
        {
            // Filters on the row's own id and returns the first match, or null when none exists.
            return _dadosPagamentoCartaoDal.Get(o => o.Id_dadosPagamentoCartao == idDadosPagamentoCartao).FirstOrDefault();
        }

        public Client.BMD.DadosPagamentoCartao GetByRequisicao(long id)
        {
            // Looks the row up by its integrator request id instead of its own id; returns the
            // first match, or null.
            return _dadosPagamentoCartaoDal.Get(o => o.Id_requisicaoIntegrador == id).FirstOrDefault();
        }
    }
}
