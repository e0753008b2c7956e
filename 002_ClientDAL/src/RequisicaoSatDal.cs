/*
 * Stores and retrieves RequisicaoSat rows through a shared ClientCoreDBContext, looked up by
 * numeric ID, by chaveNFe or by nroSessao. Single lookups return the first match or null, and
 * GetAll and GetAllBefore return lists already read into memory. Save, the deletes and Update each
 * call SaveChanges at once, so each call commits alone. Delete(string) reuses GetByChaveNFe to
 * find its target, and Update reuses the static copier to move values from the caller's object
 * onto the tracked row.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Client.DAL
{
    public class RequisicaoSatDal : IDal<RequisicaoSat>
    {
        /// <summary>
        /// Shared by every method and never disposed here; the caller owns its lifetime.
        /// </summary>
        private ClientCoreDBContext context;

        public RequisicaoSatDal(ClientCoreDBContext db) {
            this.context = db;
        }

        static RequisicaoSat GetRequisicaoSATByRequisicaoSAT(RequisicaoSat oRequisicaoSATUpdate, RequisicaoSat oRequisicaoSAT = null) {
            if(oRequisicaoSAT == null) {
                oRequisicaoSAT = new RequisicaoSat();
            }

            // Unlike the copiers in the other DALs here, this one copies the key too, so a freshly
            // built instance carries the caller's ID_requisicaoSAT.
            oRequisicaoSAT.ID_requisicaoSAT = oRequisicaoSATUpdate.ID_requisicaoSAT;
            oRequisicaoSAT.chaveNFe = oRequisicaoSATUpdate.chaveNFe;
            oRequisicaoSAT.dataHoraRequisicao = oRequisicaoSATUpdate.dataHoraRequisicao;
            oRequisicaoSAT.nroSerieSAT = oRequisicaoSATUpdate.nroSerieSAT;
            oRequisicaoSAT.nroSessao = oRequisicaoSATUpdate.nroSessao;
            oRequisicaoSAT.valorTotalCFe = oRequisicaoSATUpdate.valorTotalCFe;

            return oRequisicaoSAT;
        }

        public void Delete(string sChaveNFe) {
            // Only the first row with this chaveNFe is removed; any duplicates stay in the table.
            RequisicaoSat oRequisicaoSAT = GetByChaveNFe(sChaveNFe);

            if(oRequisicaoSAT != null) {
                context.requisicaoSAT.Remove(oRequisicaoSAT);
                context.SaveChanges();
            }
        }

        public void Delete(int id) {
            var oRequisicaoSAT = context.requisicaoSAT.Where(o => o.ID_requisicaoSAT == id).FirstOrDefault();

            if (oRequisicaoSAT != null)
            {
                context.requisicaoSAT.Remove(oRequisicaoSAT);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Removes the object exactly as passed, without reloading it first; a null argument does
        /// nothing.
        /// </summary>
        public void Delete(RequisicaoSat oRequisicaoSAT)
        {
            if (oRequisicaoSAT != null)
            {
                context.requisicaoSAT.Remove(oRequisicaoSAT);
                context.SaveChanges();
            }

        }

        public void Delete(long id)
        {
            throw new NotImplementedException();
        }

        public IList<RequisicaoSat> GetAll()
        {
            List<RequisicaoSat> lista = new List<RequisicaoSat>();
            // Reads the whole table into memory in one pass.
            lista.AddRange(context.requisicaoSAT);

            return lista;
        }

        public IList<RequisicaoSat> GetAllBefore(DateTime data) {
            List<RequisicaoSat> lista = new List<RequisicaoSat>();
            // The comparison is strictly less-than, so a row stamped exactly at data is left out.
            lista.AddRange(context.requisicaoSAT.Where(o => o.dataHoraRequisicao < data));

            return lista;
        }

        public RequisicaoSat GetByChaveNFe(string sChaveNFe) {
            // Returns null when no row has this key, which Delete(string) treats as nothing to
            // delete.
            return context.requisicaoSAT.Where(o => o.chaveNFe == sChaveNFe).FirstOrDefault();
        }

        public RequisicaoSat GetBydId(int id)
        {
            return context.requisicaoSAT.Where(f => f.ID_requisicaoSAT == id).FirstOrDefault();
        }

        public RequisicaoSat GetByNroSessao(string sNroSessao) {
            // First match only; with duplicate session numbers and no ordering, which row comes
            // back depends on the database.
            return context.requisicaoSAT.Where(o => o.nroSessao == sNroSessao).FirstOrDefault();
        }

        public IQueryable<RequisicaoSat> GetQuery()
        {
            throw new NotImplementedException();
        }

        public void Save(RequisicaoSat oRequisicaoSAT)
        {
            context.requisicaoSAT.Add(oRequisicaoSAT);
            context.SaveChanges();
        }

        public void Update(RequisicaoSat oRequisicaoSAT)
        {
            // Loads the stored row by ID; if none exists, the copier builds a new instance from
            // the argument's values before Update is called.
            var ura = context.requisicaoSAT.Where(o => o.ID_requisicaoSAT == oRequisicaoSAT.ID_requisicaoSAT).FirstOrDefault();
            ura = GetRequisicaoSATByRequisicaoSAT(oRequisicaoSAT, ura);
            context.Update(ura);
            context.SaveChanges();
        }
    }
}
