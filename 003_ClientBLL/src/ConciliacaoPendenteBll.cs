/*
 * Looks up, saves, updates and deletes pending reconciliation rows through a DAL on the caller's
 * context.
 */
using Client.BMD.Context;
using Client.BMD.Model;
using Client.DAL;
using System.Collections.Generic;
using System.Linq;

namespace Client.BLL
{
    public class ConciliacaoPendenteBll
    {
        private readonly ConciliacaoPendenteDal _conciliacaoPendente;

        public ConciliacaoPendenteBll(ClientCoreDBContext db)
        {
            _conciliacaoPendente = new ConciliacaoPendenteDal(db);
        }

        public void AtualizaConciliacao(ConciliacaoPendente conciliacao)
        {
            _conciliacaoPendente.Update(conciliacao);
        }

        public void DeleteConciliacoesForaDoPrazo(int id)
        {
            // Deletes only the row with the given id; this method itself checks no deadline.
            _conciliacaoPendente.Delete(id);
        }

        public ConciliacaoPendente GetConciliacaoPendenteByProtocoloECnpj(string protocolo, string cnpj)
        {
            // Protocol and CNPJ must both match exactly; returns the first matching row, or null
            // when none does.
            return _conciliacaoPendente.GetQuery().Where(x => x.Protocolo == protocolo && x.Cnpj == cnpj).FirstOrDefault();
        }

        public IEnumerable<ConciliacaoPendente> GetConciliacoesStatusPendentes()
        {
            var results = new List<ConciliacaoPendente>();
            // The query for rows whose LxStatus is 0 runs here and its rows are copied into a new
            // list, so later changes to the table don't alter the returned list.
            results.AddRange(_conciliacaoPendente.GetQuery().Where(x => x.LxStatus == 0));
            return results;
        }

        public IQueryable<ConciliacaoPendente> GetQuery()
        {
            return _conciliacaoPendente.GetQuery();
        }

        public void Salvar(ConciliacaoPendente conciliacao)
        {
            _conciliacaoPendente.Save(conciliacao);
        }
    }
}
