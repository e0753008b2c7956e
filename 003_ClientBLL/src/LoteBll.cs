/*
 * Creates, reads, updates and deletes batch rows through a DAL on the caller's context.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL;
using System.Linq;

namespace Client.BLL
{
    public class LoteBll
    {
        public LoteBll(ClientCoreDBContext db)
        {
            _dalLote = new LoteDal(db);
        }

        private readonly LoteDal _dalLote;
        #region [Insert]

        public Lote Salvar(Lote lote)
        {
            // Returns what the DAL's Novo_Registro gives back rather than the argument passed in.
            return _dalLote.Novo_Registro(lote);
        }

        #endregion

        #region [Delete]

        public void ExcluirLote(int id_nota)
        {
            _dalLote.Delete(id_nota);
        }

        #endregion

        #region [Select]

        public IQueryable<Lote> GetLote()
        {
            // Returns the DAL query unexecuted, so callers filter it and run it against the same
            // context.
            return _dalLote.GetQuery();
        }

        #region [fnUpdate(DTO)]

        public void AtualizarLote(Lote lote)
        {
            _dalLote.Update(lote);
        }

        #endregion

        #endregion
    }
}
