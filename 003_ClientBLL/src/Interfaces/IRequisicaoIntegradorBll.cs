/*
 * Stores and updates RequisicaoIntegrador records. Add returns a RequisicaoIntegrador, Get finds
 * one by id, and the list lookups select by JSON id, note id or an int status.
 */
using Client.BMD;
using System.Collections.Generic;

namespace Client.BLL.Interfaces
{
    public interface IRequisicaoIntegradorBll
    {
        RequisicaoIntegrador Add(RequisicaoIntegrador requisicaoIntegrador);

        RequisicaoIntegrador Get(long idRequisicaoIntegrador);

        IList<RequisicaoIntegrador> GetByJson(long idJson);

        IList<RequisicaoIntegrador> GetByNota(long idNota);

        IList<RequisicaoIntegrador> GetByStatus(int status);

        void Update(RequisicaoIntegrador requisicaoIntegrador);
    }
}
