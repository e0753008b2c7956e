/*
 * Reads and updates excess records through a DAL on the caller's context, offering the first row
 * or an open query for callers to filter.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL;
using System.Linq;

namespace Client.BLL
{
    public class ExcessoBll
    {
        private readonly ExcessoDal _excessoDAL;

        public ExcessoBll(ClientCoreDBContext db)
        {
            _excessoDAL = new ExcessoDal(db);
        }

        public Excesso GetFirstOrDefault()
        {
            return _excessoDAL.GetFirstOrDefault();
        }

        public IQueryable<Excesso> GetQuery()
        {
            return _excessoDAL.GetQuery();
        }

        public void Update(Excesso excesso)
        {
            _excessoDAL.Update(excesso);
        }
    }
}
