/*
 * Reads, updates and deletes JSON history rows through a DAL on the caller's context.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL;
using System.Collections.Generic;
using System.Linq;

namespace Client.BLL
{
    public class HistoricoJsonBll
    {
        private readonly HistoricoJsonDal _historicoJsonDAL;
        public HistoricoJsonBll(ClientCoreDBContext db)
        {
            _historicoJsonDAL = new HistoricoJsonDal(db);
        }

        public void ExcluirHistorico(HistoricoJson oHistoricoJson)
        {
            // The id is narrowed with Convert.ToInt32, which throws OverflowException for values
            // outside the int range, before any delete.
            _historicoJsonDAL.Delete(System.Convert.ToInt32(oHistoricoJson.ID_historicoJson));
        }

        public System.Collections.Generic.IList<BMD.HistoricoJson> GetHistoricoJsonHistDTO()
        {
            var results = new List<HistoricoJson>();
            // Rows are ordered newest first by data and copied into a new list.
            results.AddRange(_historicoJsonDAL.GetAll().OrderByDescending(x => x.data));
            return results;
        }

        public IQueryable<BMD.HistoricoJson> GetQuery()
        {
            return _historicoJsonDAL.GetQuery();
        }

        public void UpdateHistoricoDTO(BMD.HistoricoJson oHistoricoJson)
        {
            _historicoJsonDAL.Update(oHistoricoJson);
        }
    }
}
