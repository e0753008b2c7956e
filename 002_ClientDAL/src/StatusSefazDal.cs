/*
 * Reads and writes Status_Sefaz rows through the status_sefaz set of the injected
 * ClientCoreDBContext. Reads return lists sorted by cod_status_sefaz, or a single row matched by
 * code. Save adds a row and commits at once, and Update finds the stored row by code, copies five
 * fields onto it through GetStatusSefazDTO, then commits.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Client.DAL
{
    public class StatusSefazDal : IDal<Status_Sefaz>
    {
        /// <summary>
        /// Shared by every method; the caller creates it and owns its lifetime, and each write
        /// commits it straight away with SaveChanges.
        /// </summary>
        private ClientCoreDBContext Context;

        public StatusSefazDal(ClientCoreDBContext db)
        {
            Context = db;
        }

        /// <summary>
        /// Copies the five mapped fields from dto onto the target and returns it. When no target is
        /// passed it fills a new instance, so Update on an unknown code hands a new object to
        /// Context.Update instead of failing here.
        /// </summary>
        static private Status_Sefaz GetStatusSefazDTO(Status_Sefaz dto, Status_Sefaz statussefaz = null)
        {
            if (statussefaz == null)
                statussefaz = new Status_Sefaz();

            statussefaz.cod_status_sefaz = dto.cod_status_sefaz;
            statussefaz.descr_status_sefaz = dto.descr_status_sefaz;
            statussefaz.autorizacao = dto.autorizacao;
            statussefaz.canc_inut = dto.canc_inut;
            statussefaz.consulta = dto.consulta;
            return statussefaz;
        }

        public void Delete(int id)
        {
            throw new NotImplementedException();
        }

        public void Delete(long id)
        {
            throw new NotImplementedException();
        }

        public void Delete(Status_Sefaz bmd)
        {
            throw new NotImplementedException();
        }

        public IList<Status_Sefaz> GetAll()
        {
            List<Status_Sefaz> lstDTO;
            lstDTO = new List<Status_Sefaz>();
            // AddRange runs the query now and copies the rows into a new list, so callers get a
            // snapshot, not a live query.
            lstDTO.AddRange(Context.status_sefaz.OrderBy(f => f.cod_status_sefaz));
            return lstDTO;
        }

        public Status_Sefaz GetBydId(int id)
        {
            throw new NotImplementedException();
        }

        public IQueryable<Status_Sefaz> GetQuery()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Retorna o status_sefaz referente ao código
        /// </summary>
        /// <param name="cod_status_sefaz"></param>
        /// <returns></returns>
        public Status_Sefaz GetStatusSefaz(string cod_status_sefaz)
        {
            // Returns the first row whose code equals the argument, or null when none matches.
            return Context.status_sefaz.Where(x => x.cod_status_sefaz.Equals(cod_status_sefaz)).FirstOrDefault();
        }

        public IList<Status_Sefaz> GetWithWhere(Func<Status_Sefaz, bool> where)
        {
            List<Status_Sefaz> lstDTO;
            lstDTO = new List<Status_Sefaz>();
            // Because where is a Func and not an Expression, this binds to Enumerable.Where: all
            // rows are loaded, then filtered and sorted in memory.
            lstDTO.AddRange(Context.status_sefaz.Where(where).OrderBy(o => o.cod_status_sefaz));
            return lstDTO;
        }

        public void Save(Status_Sefaz statussefaz)
        {
            Context.status_sefaz.Add(statussefaz);
            Context.SaveChanges();
        }

        public void Update(Status_Sefaz dto)
        {
            // The code is the lookup key, and it is copied back unchanged in GetStatusSefazDTO.
            var obj = Context.status_sefaz.Where(o => o.cod_status_sefaz == dto.cod_status_sefaz).FirstOrDefault();
            obj = GetStatusSefazDTO(dto, obj);

            Context.status_sefaz.Update(obj);
            Context.SaveChanges();
        }
    }
}
