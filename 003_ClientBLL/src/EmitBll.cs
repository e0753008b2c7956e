/*
 * Gives access to issuer rows through a DAL on the caller's context: lookups by id, CNPJ,
 * principal issuer or a set of ids, plus save, update and delete.
 */
using Client.BLL.Interfaces;
using Client.BMD;
using Client.BMD.Context;
using Client.DAL;
using System.Collections.Generic;
using System.Linq;

namespace Client.BLL
{
    public class EmitBll : IEmitBll
    {
        private readonly EmitDal _emitDal;

        public EmitBll(ClientCoreDBContext db)
        {
            _emitDal = new EmitDal(db);
        }

        public void Delete(Emit emissor)
        {
            _emitDal.Delete(emissor);
        }

        public void Delete(long id)
        {
            _emitDal.Delete(id);
        }

        public List<Emit> GetAll()
        {

            // The identity Select followed by ToList copies the DAL's rows into a new list, so
            // adding or removing items leaves the DAL's list untouched.
            var results = _emitDal.GetAll().Select(x => x).ToList();
            return results;
        }

        public Emit GetEmissorById(int idEmit)
        {
            return _emitDal.GetBydId(idEmit);
        }

        public IList<Emit> GetEmissores()
        {
            return _emitDal.GetAll();
        }

        public List<Emit> GetEmissoresByIDEmissorPrincipal(long id)
        {
            var results = new List<Emit>();
            // Loads every issuer through GetAll and then filters by Id_emissorPrincipal in memory;
            // no match gives an empty list, not null.
            results.AddRange(_emitDal.GetAll().Where(w => w.Id_emissorPrincipal == id));
            return results;
        }

        public List<Emit> GetEmissoresByIds(List<int?> idsEmissores)
        {
            var results = new List<Emit>();
            // The Contains filter runs on the DAL query against a list of nullable ints; an empty
            // id list gives an empty result.
            results.AddRange(_emitDal.GetQuery().Where(x => idsEmissores.Contains(x.Id_emit)));
            return results;
        }

        public Emit GetEmitByCNPJ(string cnpj)
        {
            return _emitDal.GetByCnpj(cnpj);
        }

        public Emit GetEmitByIndicaAutorizacao()
        {
            return _emitDal.GetByIndicaAutorizacao();
        }

        public IQueryable<Emit> GetQuery()
        {
            return _emitDal.GetQuery();
        }

        public void Salvar(Emit emissor)
        {
            _emitDal.Save(emissor);
        }

        public void UpdateEmissor(Emit dto)
        {
            _emitDal.Update(dto);
        }
    }
}
