/*
 * RequisicaoSatBll passes RequisicaoSat operations to RequisicaoSatDal. Records can be deleted by
 * entity or by NFe key, looked up by key, listed in full or listed before a date, and saved.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL;
using System;
using System.Collections.Generic;

namespace Client.BLL
{
    public class RequisicaoSatBll
    {
        private readonly RequisicaoSatDal _requisicaoSATDAL;

        public RequisicaoSatBll(ClientCoreDBContext db)
        {
            _requisicaoSATDAL = new RequisicaoSatDal(db);
        }
        
        public void Delete(RequisicaoSat oRequisicaoSAT)
        {
            // Only ID_requisicaoSAT is sent to the DAL, so a null entity throws
            // NullReferenceException here.
            _requisicaoSATDAL.Delete(oRequisicaoSAT.ID_requisicaoSAT);
        }

        public void Delete(string sChaveNFe)
        {
            _requisicaoSATDAL.Delete(sChaveNFe);
        }

        public RequisicaoSat GetByChaveNFe(string sChaveNFe)
        {
            return _requisicaoSATDAL.GetByChaveNFe(sChaveNFe);
        }

        public IList<RequisicaoSat> GetRequisicoesSAT()
        {
            return _requisicaoSATDAL.GetAll();
        }

        public IList<RequisicaoSat> GetRequisicoesSATAntesDe(DateTime data)
        {
            // The date is passed unchanged to GetAllBefore.
            return _requisicaoSATDAL.GetAllBefore(data);
        }

        public void Salvar(RequisicaoSat oRequisicaoSAT)
        {
            _requisicaoSATDAL.Save(oRequisicaoSAT);
        }
    }
}
