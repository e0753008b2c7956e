/*
 * Stores, removes and filters card-payment rows through a shared ClientCoreDBContext, saving after
 * each add or delete so every call is its own round trip.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;

namespace Client.DAL
{
    public class DadosPagamentoCartaoDal : IRepository<DadosPagamentoCartao>
    {
        private readonly ClientCoreDBContext dg;

        public DadosPagamentoCartaoDal(ClientCoreDBContext db)
        {
            dg = db;
        }

        public DadosPagamentoCartao Add(DadosPagamentoCartao dto)
        {
            // The created entity is captured before SaveChanges. Because it is the same tracked
            // instance, any database-generated key is filled in on the returned object after the
            // save.
            DadosPagamentoCartao entityCreated = dg.dadosPagamentoCartao.Add(dto).Entity;
            dg.SaveChanges();
            return entityCreated;
        }
        public DadosPagamentoCartao Delete(DadosPagamentoCartao entityObject)
        {
            throw new NotImplementedException();
        }
        public void Delete(long id)
        {
            // A missing id is a silent no-op: nothing is removed and no save runs.
            DadosPagamentoCartao? dto = dg.dadosPagamentoCartao.Where(w => w.Id_dadosPagamentoCartao == id).FirstOrDefault();
            if (dto != null)
            {
                dg.dadosPagamentoCartao.Remove(dto);
                dg.SaveChanges();
            }
        }
        public IEnumerable<DadosPagamentoCartao> Get(Func<DadosPagamentoCartao, bool> expression)
        {
            List<DadosPagamentoCartao> resultQuery = new List<DadosPagamentoCartao>();
            // The filter is a Func rather than an expression, so Where runs in memory: every row
            // of the table is loaded and then tested.
            resultQuery.AddRange(dg.dadosPagamentoCartao.Where(expression));
            return new ListDBPaged<DadosPagamentoCartao>(resultQuery);
        }
    }
}
