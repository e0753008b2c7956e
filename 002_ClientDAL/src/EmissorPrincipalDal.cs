/*
 * Reads, adds and updates rows of the emissorPrincipal table through a shared ClientCoreDBContext,
 * and each write saves immediately.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;
using Microsoft.EntityFrameworkCore;

namespace Client.DAL
{

    public class EmissorPrincipalDal : IDal<EmissorPrincipal>
    {
        private readonly ClientCoreDBContext dh;

        public EmissorPrincipalDal(ClientCoreDBContext db)
        {
            dh = db;
        }

        public void Delete(long id)
        {
            throw new NotImplementedException();
        }
        public void Delete(EmissorPrincipal bmd)
        {
            throw new NotImplementedException();
        }
        public void Delete(int id)
        {
            throw new NotImplementedException();
        }

        public IList<EmissorPrincipal> GetAll()
        {
            throw new NotImplementedException();
        }

        public EmissorPrincipal? GetBydId(int id)
        {
            // Returns null when no row has this id.
            return dh.emissorPrincipal.Where(f => f.Id_emissorPrincipal == id).FirstOrDefault();
        }
        public EmissorPrincipal? GetFirstOrDefault()
        {
            // Takes the first row the database returns, with no ordering, so it fits a table
            // holding one row; returns null when the table is empty.
            return dh.emissorPrincipal.FirstOrDefault();
        }

        public IQueryable<EmissorPrincipal> GetQuery()
        {
            throw new NotImplementedException();
        }

        public void Save(EmissorPrincipal emissor)
        {
            dh.emissorPrincipal.Add(emissor);
            dh.SaveChanges();
        }
        public void Update(EmissorPrincipal emissor)
        {
            // Update marks every property of the passed entity as modified, so fields left unset
            // on it are written as they are.
            dh.emissorPrincipal.Update(emissor);
            dh.SaveChanges();
        }
    }
}
