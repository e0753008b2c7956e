/*
 * Implements IRequisicaoIntegradorBll by delegating to RequisicaoIntegradorDal. Each lookup sends
 * a predicate to the DAL's Get. The list lookups copy the matches into a new List, so callers
 * receive a filled IList rather than a pending query. Single lookups take the first match or null.
 */
using Client.BLL.Interfaces;
using Client.BMD;
using Client.BMD.Context;
using Client.DAL;
using System.Collections.Generic;
using System.Linq;

namespace Client.BLL
{
    public class RequisicaoIntegradorBll : IRequisicaoIntegradorBll
    {
        private readonly RequisicaoIntegradorDal _dalRequisicao;
        public RequisicaoIntegradorBll(ClientCoreDBContext db)
        {
            _dalRequisicao = new RequisicaoIntegradorDal(db);
        }

        public RequisicaoIntegrador Add(RequisicaoIntegrador requisicaoIntegrador)
        {
            return _dalRequisicao.Add(requisicaoIntegrador);
        }

        public RequisicaoIntegrador Delete(RequisicaoIntegrador dto)
        {
            return _dalRequisicao.Delete(dto);
        }

        public RequisicaoIntegrador Get(long idRequisicaoIntegrador)
        {
            // FirstOrDefault gives null when no record has this id.
            return _dalRequisicao.Get(o => o.Id_requisicaoIntegrador == idRequisicaoIntegrador).FirstOrDefault();
        }

        public IList<RequisicaoIntegrador> GetByIdentificador(string id)
        {
            var results = new List<RequisicaoIntegrador>();
            // An empty result gives an empty list, never null.
            results.AddRange(_dalRequisicao.Get(o => o.Identificador == id));
            return results;
        }

        public IList<RequisicaoIntegrador> GetByJson(long idJson)
        {
            var results = new List<RequisicaoIntegrador>();
            // The cast makes the comparison run on long? values, so a row with a null Id_json
            // never matches.
            results.AddRange(_dalRequisicao.Get(o => (long?)o.Id_json == idJson));
            return results;
        }

        public IList<RequisicaoIntegrador> GetByNota(long idNota)
        {
            var results = new List<RequisicaoIntegrador>();
            results.AddRange(_dalRequisicao.Get(o => (long?)o.Id_nota == idNota));
            return results;
        }

        public IList<RequisicaoIntegrador> GetByStatus(int status)
        {
            var results = new List<RequisicaoIntegrador>();
            results.AddRange(_dalRequisicao.Get(o => o.Status == status));
            return results;
        }

        /// <summary>
        /// Returns the first record whose ID_parent equals id, that is, a record that points to id,
        /// or null when none does.
        /// </summary>
        public RequisicaoIntegrador GetParentByRequisicaoId(long id)
        {
            return _dalRequisicao.Get(o => (long?)o.ID_parent == id).FirstOrDefault();
        }

        public IQueryable<RequisicaoIntegrador> GetrequisicaoIntegrador()
        {
            // Returns the DAL query unexecuted, so callers can add conditions before it runs.
            return _dalRequisicao.GetQuery();
        }
        public void Update(RequisicaoIntegrador requisicaoIntegrador)
        { 
            _dalRequisicao.Update(requisicaoIntegrador);
        }
    }
}
