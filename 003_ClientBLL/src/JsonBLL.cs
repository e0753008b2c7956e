/*
 * Stores and reads JSON rows through a DAL on the caller's context, and uses their data timestamps
 * to tell whether a SAT operation is in progress.
 */
using Client.BLL.Interfaces;
using Client.BMD;
using Client.BMD.Context;
using Client.DAL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Client.BLL
{
    public class JsonBll : IJsonBll
    {
        private readonly JsonDal _dalJson;

        public JsonBll(ClientCoreDBContext db)
        {
            _dalJson = new JsonDal(db);
        }

        /// <summary>
        /// Deleta o JSON do objeto informado.
        /// </summary>
        public void ExcluirHistorico(JsonTable json)
        {
            // Convert.ToInt32 throws OverflowException for ids outside the int range, so such an
            // id never reaches the DAL.
            _dalJson.Delete(Convert.ToInt32(json.Id_json));
        }

        public JsonTable Get(long id)
        {
            return _dalJson.GetById(id);
        }

        public JsonTable GetByChaveAcesso(string chaveAcesso)
        {
            return _dalJson.GetByChaveAcesso(chaveAcesso);
        }

        public IList<JsonTable> GetJsonHistDTO()
        {
            var results = new List<JsonTable>();
            results.AddRange(_dalJson.GetAll().OrderByDescending(x => x.data));
            return results;
        }

        public IQueryable<JsonTable> GetQuery()
        {
            return _dalJson.GetQuery();
        }

        public int GetSession()
        {
            return _dalJson.GetSession();
        }

        public void Update(JsonTable dto)
        {
            _dalJson.Update(dto);
        }

        /// <summary>
        /// Does the same as Update; both pass the row straight to the DAL.
        /// </summary>
        public void UpdateHistoricoDTO(JsonTable json)
        {
            _dalJson.Update(json);
        }

        /// <summary>
        /// Reports a SAT operation as in progress when a row's data falls within the last five
        /// seconds, both bounds included. Example: a row stamped three seconds ago gives true,
        /// while a row stamped six seconds ago, or one with a future time, gives false.
        /// </summary>
        public bool Verifica_SAT_Processando()
        {
            //Horario minimo que aceitar para ser válido
            var dtBase = DateTime.Now.AddSeconds(-5);
            var dtAtual = DateTime.Now;

            var json = GetQuery().Where(t => t.data.Value >= dtBase && t.data.Value <= dtAtual).FirstOrDefault();

            //Pesquisa no banco se existe uma venda em execução
            return json != null && json.Id_json > 0;
        }
    }
}
