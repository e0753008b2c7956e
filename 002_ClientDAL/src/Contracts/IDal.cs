/*
 * Generic data-access contract for T: delete by int id, long id or instance; read all, one by id,
 * or as a query; save; update.
 */
using System.Collections.Generic;
using System.Linq;

namespace Client.DAL.Contracts
{
    public interface IDal<T>
    {
        void Delete(int id);

        void Delete(long id);

        void Delete(T bmd);

        IList<T> GetAll();

        T GetBydId(int id);

        /// <summary>
        /// Callers can chain further LINQ operators before it is enumerated.
        /// </summary>
        IQueryable<T> GetQuery();

        void Save(T dto);

        void Update(T dto);
    }
}
