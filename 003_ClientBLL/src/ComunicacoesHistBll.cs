/*
 * Reads, saves and deletes communication history rows through a DAL on the caller's context,
 * returning history newest first by its data field.
 */
using Client.BMD;
using Client.DAL;
using System.Collections.Generic;
using System.Linq;

namespace Client.BLL
{
    public class ComunicacoesHistBll
    {
        private readonly Client.DAL.ComunicacoesHistDal _comunicacoesHistDAL;
        public ComunicacoesHistBll(BMD.Context.ClientCoreDBContext db)
        {
            _comunicacoesHistDAL = new Client.DAL.ComunicacoesHistDal(db);
        }

        public void ExcluirHistorico(ComunicacoesHist hist)
        {
            // The id is narrowed with Convert.ToInt32, which throws OverflowException for values
            // outside the int range, before the DAL is called.
            _comunicacoesHistDAL.Delete(System.Convert.ToInt32(hist.Id_comunicacoesHist));
        }

        public System.Collections.Generic.IList<BMD.ComunicacoesHist> GetComunicacoesHistDTO()
        {
            var results = new List<ComunicacoesHist>();
            results.AddRange(_comunicacoesHistDAL.GetAll().OrderByDescending(x => x.data));
            return results;
        }

        public ComunicacoesHist GetUltimaComunicacaoHistDTO()
        {
            // Sorts by data descending and takes the newest row, or null when there is no history.
            return _comunicacoesHistDAL.GetAll().OrderByDescending(x => x.data).Take(1).FirstOrDefault();
        }

        public void Salvar(BMD.ComunicacoesHist comunicacoesHist)
        {
            _comunicacoesHistDAL.Save(comunicacoesHist);
        }
    }
}
