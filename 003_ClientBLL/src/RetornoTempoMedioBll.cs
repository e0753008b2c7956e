/*
 * RetornoTempoMedioBll delegates RetornoTempoMedio operations to RetornoTempoMedioDal. These are
 * single update, batch update, delete, query, and an insert that returns the DAL's Insert result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.BMD;
using Client.BMD.Context;
using Client.DAL;

namespace Client.BLL
{
    public class RetornoTempoMedioBll
    {

        private readonly RetornoTempoMedioDal _dalRetorno;

        public RetornoTempoMedioBll(ClientCoreDBContext db)
        {
            _dalRetorno = new RetornoTempoMedioDal(db);
        }

        public void AtualizarRetornoTempoMedio(RetornoTempoMedio nota)
        {
            _dalRetorno.Update(nota);
        }

        /// <summary>
        /// Sends the whole id list with one situacao and one date in a single UpdateEmLote call.
        /// </summary>
        public void AtualizarRetornoTempoMedioLote(List<long> id_nota, int situacao, DateTime dtData)
        {
            _dalRetorno.UpdateEmLote(id_nota, situacao, dtData);
        }

        public void ExcluirRetornoTempoMedio(int id_nota)
        {
            _dalRetorno.Delete(id_nota);
        }

        public IQueryable<RetornoTempoMedio> GetRetornoTempoMedio()
        {
            return _dalRetorno.GetQuery();
        }

        public RetornoTempoMedio Salvar(RetornoTempoMedio nota)
        {
            return _dalRetorno.Insert(nota);
        }
    }
}
