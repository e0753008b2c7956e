/*
 * Keeps rows of the json set and issues session numbers for new rows. GetSession asks
 * Util.GetSession for candidates until one passes CanCauseErrorInSatGertec and is absent from the
 * 150 newest rows, so it reads the table before a new record is saved. The lookups find rows by
 * key, by access key, or by note number and series. GetNotajaEnviada judges a note from its newest
 * authorization row.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Client.DAL
{
    public class JsonDal : IDal<JsonTable>
    {
        private ClientCoreDBContext dq;

        public JsonDal(ClientCoreDBContext db)
        {
            dq = db;
        }

        #region Métodos estáticos
        // Método para verificar se a session é um número que pode causar erro na biblioteca da Gertec 
        private static bool CanCauseErrorInSatGertec(int iSession)
        {
            // This is a substring check, not equality: 6000, 600, 60, 6, 7000, 700, 70, 7 and 0
            // all match, while 60000 or 1234 do not.
            var sSession = iSession.ToString();
            return "06000" .Contains(sSession) || "07000".Contains(sSession);
        }
        #endregion

        /// <summary>
        /// Copies fourteen fields from dto onto json, Id_json included, or onto a new instance when
        /// json is null. Update relies on it to overwrite a tracked row in place.
        /// </summary>
        public static JsonTable GetjsonDTO(JsonTable dto, JsonTable json = null)
        {
            if (json == null) { json = new JsonTable(); }

            json.Id_json = dto.Id_json;
            json.jsonRecebido = dto.jsonRecebido;
            json.data = dto.data;
            json.API = dto.API;
            json.numeroNota = dto.numeroNota;
            json.serie = dto.serie;
            json.Session = dto.Session;
            json.retornoSAT = dto.retornoSAT;
            json.status = dto.status;
            json.xmlSAT = dto.xmlSAT;
            json.protocolo = dto.protocolo;
            json.nCFe_SAT = dto.nCFe_SAT;
            json.URL_Autorizacao = dto.URL_Autorizacao;
            json.chave_Autorizacao = dto.chave_Autorizacao;
            return json;
        }

        public void Delete(int id)
        {
            // An unknown id is ignored, and nothing is saved.
            var iten_delete = dq.json.Where(w => w.Id_json == id).FirstOrDefault();
            if (iten_delete != null)
            {
                dq.json.Remove(iten_delete);
                dq.SaveChanges();
            }
        }

        public void Delete(long id)
        {
            throw new System.NotImplementedException();
        }

        public void Delete(JsonTable bmd)
        {
            throw new System.NotImplementedException();
        }

        public IList<JsonTable> GetAll()
        {
            var lstResult = new List<JsonTable>();
            lstResult.AddRange(dq.json);
            return lstResult;
        }

        public JsonTable GetByChaveAcesso(string chaveAcesso)
        {
            // Returns the first row whose chave_Autorizacao equals the argument, or null when none
            // does.
            return dq.json.FirstOrDefault(f => f.chave_Autorizacao == chaveAcesso);
        }

        public JsonTable GetBydId(int id) => GetById(id);

        public JsonTable GetById(long id)
        {
            return dq.json.FirstOrDefault(f => f.Id_json == id);
        }

        public JsonTable GetNota(long id, string numeroNota, string serie, string protocolo)
        {
            // All four values must match for a row to be returned; otherwise the result is null.
            return dq.json.FirstOrDefault(f=> f.Id_json == id && f.numeroNota == numeroNota && f.serie == serie && f.protocolo == protocolo);
        }

        public bool GetNotajaEnviada(string numeroNota, string serie)
        {
            // Only the newest matching row counts, meaning the highest Id_json with this note
            // number, this series and API "Autoriza_NFCe". If its status is "E", the result is
            // false even when an older row for the same note has another status.
            var json = dq.json.Where(x => x.numeroNota == numeroNota && x.serie == serie && x.API == "Autoriza_NFCe").OrderByDescending(x=> x.Id_json).FirstOrDefault();
            if ((json == null) || (json.numeroNota == string.Empty) || (json.status == "E")) 
            {
                return false;
            }
            return true;
        }

        public IQueryable<JsonTable> GetQuery()
        {
            return dq.json;
        }

        public int GetSession()
        {
           var session = 0;

            bool novaSessaoEncontrada = false;
            while (!novaSessaoEncontrada)
            {
                session = Util.GetSession();

                //Robustização do envio de Nota SAT para SatGertec para que nunca seja usada uma sessão problemática.
                if (CanCauseErrorInSatGertec(session))
                {
                    // Pauses 20 ms before drawing again; the loop ends only when a candidate
                    // passes both checks.
                    Thread.Sleep(20);
                    continue; //Pula para o while começar de novo já que a session aleatória que não pode ser usada
                }
                    

                // Uniqueness is checked only against the 150 rows with the highest Id_json, and
                // they are re-read on every pass, so a session used by an older row can still be
                // returned. On an empty table, the first acceptable candidate wins.
                var jsonList = dq.json.OrderByDescending(x => x.Id_json).Take(150).ToList();
                if (jsonList.Count > 0)
                {
                    var contemSessionEmJson = jsonList.Exists(x => x.Session == session);
                    if (contemSessionEmJson) 
                    {
                        Thread.Sleep(20);
                        continue; //Pula para o while começar de novo já que a session aleatória já existe em algum JSON dos últimos 150
                    }
                }
                novaSessaoEncontrada = true;
            }
            return session;
        }

        public void Save(JsonTable json)
        {
            dq.json.Add(json);
            dq.SaveChanges();
        }

        public JsonTable SaveAndRetrieve(JsonTable json)
        {
            dq.json.Add(json);
            dq.SaveChanges();
            return json;
        }

        public void Update(JsonTable dto)
        {
            var json = dq.json.Where(o => o.Id_json == dto.Id_json).FirstOrDefault();

            // If no row has dto.Id_json, GetjsonDTO builds a new instance from dto, and that
            // instance is passed to Update.
            json = GetjsonDTO(dto, json);

            dq.json.Update(json);
            dq.SaveChanges();
        }
    }
}
