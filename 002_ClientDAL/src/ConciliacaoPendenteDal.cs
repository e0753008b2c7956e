/*
 * Gives CRUD access to the ConciliacaoPendente set, and each write is saved at once. Lookups by
 * IdConciliacaoPendente use FirstOrDefault, so a missing row gives null and Delete then does
 * nothing. Update loads the stored row and copies the incoming values onto it through the private
 * helper. The long and entity Delete overloads forward to the int one.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.BMD.Model;
using Client.DAL.Contracts;
using System.Collections.Generic;
using System.Linq;

namespace Client.DAL
{
    public class ConciliacaoPendenteDal : IDal<ConciliacaoPendente>
    {
        private ClientCoreDBContext de;

        public ConciliacaoPendenteDal(ClientCoreDBContext db)
        {
            de = db;
        }

        /// <summary>
        /// Copies Data, DadosConciliacaoFinanceira, TipoConciliacao, LxStatus, DataLimite,
        /// Protocolo and Retorno but not IdConciliacaoPendente, so a loaded row keeps its key. A
        /// null target is replaced by a new instance.
        /// </summary>
        private static ConciliacaoPendente GetConciliacaoPendenteDTO(ConciliacaoPendente dto, ConciliacaoPendente conciliacao = null)
        {
            conciliacao = conciliacao ?? new ConciliacaoPendente();

            conciliacao.Data = dto.Data;
            conciliacao.DadosConciliacaoFinanceira = dto.DadosConciliacaoFinanceira;
            conciliacao.TipoConciliacao = dto.TipoConciliacao;
            conciliacao.LxStatus = dto.LxStatus;
            conciliacao.DataLimite = dto.DataLimite;
            conciliacao.Protocolo = dto.Protocolo;
            conciliacao.Retorno = dto.Retorno;


            return conciliacao;
        }

        public void Delete(int id)
        {
            var aut = de.ConciliacaoPendente.Where(w => w.IdConciliacaoPendente == id).FirstOrDefault();
            if (aut != null)
            {
                de.ConciliacaoPendente.Remove(aut);
                de.SaveChanges();
            }
        }

        public IList<ConciliacaoPendente> GetAll()
        {
            var lista = new System.Collections.Generic.List<ConciliacaoPendente>();
            lista.AddRange(de.ConciliacaoPendente.ToList());
            return lista;
        }

        public ConciliacaoPendente GetBydId(int id)
        {
            var lista = de.ConciliacaoPendente.Where(f => f.IdConciliacaoPendente == id).FirstOrDefault();
            return lista;
        }

        public IQueryable<ConciliacaoPendente> GetQuery()
        {
            return de.ConciliacaoPendente;
        }

        public void Save(ConciliacaoPendente dto)
        {
            // The object passed in is added as is, so after SaveChanges it is the tracked entity
            // for that row.
            de.ConciliacaoPendente.Add(dto);
            de.SaveChanges();
        }

        public void Update(ConciliacaoPendente dto)
        {
            var conciliacoesPendentes = de.ConciliacaoPendente.Where(o => o.IdConciliacaoPendente == dto.IdConciliacaoPendente).FirstOrDefault();
            // When no row is stored for dto's id, a new instance built from dto goes to Update.
            conciliacoesPendentes = GetConciliacaoPendenteDTO(dto, conciliacoesPendentes);
            de.ConciliacaoPendente.Update(conciliacoesPendentes);
            de.SaveChanges();
        }

        /// <summary>
        /// Narrows to int, so ids must lie in the int range.
        /// </summary>
        public void Delete(long id) => Delete((int)id);
        public void Delete(ConciliacaoPendente bmd) => Delete(bmd.IdConciliacaoPendente);
    }
}
