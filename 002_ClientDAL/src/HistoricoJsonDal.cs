/*
 * Records and queries historicoJson rows, each tied to an Id_json, and converts between
 * HistoricoJson and JsonTable. Save(JsonTable) copies the shared fields into a new HistoricoJson
 * before inserting it. Lookups run by row key, by Id_json or by protocolo. GetNotajaEnviada uses
 * the newest matching row to decide whether a numeroNota/serie pair counts as sent, and each write
 * saves immediately.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;

namespace Client.DAL
{
    public class HistoricoJsonDal : IDal<HistoricoJson>
    {
        private readonly ClientCoreDBContext dm;

        public HistoricoJsonDal(ClientCoreDBContext db)
        {
            dm = db;
        }

        #region Converters
        /// <summary>
        /// Copies the fourteen shared fields onto the given entity, or onto a new one.
        /// ID_historicoJson is not copied, so the target keeps its own row key.
        /// </summary>
        private static HistoricoJson GetHistoricoJsonDTO(HistoricoJson dto, HistoricoJson? oHistoricoJson = null)
        {
            if (oHistoricoJson == null)
                oHistoricoJson = new HistoricoJson();
            oHistoricoJson.Id_json = dto.Id_json;
            oHistoricoJson.jsonRecebido = dto.jsonRecebido;
            oHistoricoJson.data = dto.data;
            oHistoricoJson.API = dto.API;
            oHistoricoJson.numeroNota = dto.numeroNota;
            oHistoricoJson.serie = dto.serie;
            oHistoricoJson.Session = dto.Session;
            oHistoricoJson.retornoSAT = dto.retornoSAT;
            oHistoricoJson.status = dto.status;
            oHistoricoJson.xmlSAT = dto.xmlSAT;
            oHistoricoJson.protocolo = dto.protocolo;
            oHistoricoJson.nCFe_SAT = dto.nCFe_SAT;
            oHistoricoJson.URL_Autorizacao = dto.URL_Autorizacao;
            oHistoricoJson.chave_Autorizacao = dto.chave_Autorizacao;
            return oHistoricoJson;
        }
        /// <summary>
        /// Performs the same field copy as the overload above, but from a JsonTable; keep both
        /// lists matching when a field is added.
        /// </summary>
        private static HistoricoJson GetHistoricoJsonDTO(JsonTable dto, HistoricoJson? oHistoricoJson = null)
        {
            if (oHistoricoJson == null)
                oHistoricoJson = new HistoricoJson();
            oHistoricoJson.Id_json = dto.Id_json;
            oHistoricoJson.jsonRecebido = dto.jsonRecebido;
            oHistoricoJson.data = dto.data;
            oHistoricoJson.API = dto.API;
            oHistoricoJson.numeroNota = dto.numeroNota;
            oHistoricoJson.serie = dto.serie;
            oHistoricoJson.Session = dto.Session;
            oHistoricoJson.retornoSAT = dto.retornoSAT;
            oHistoricoJson.status = dto.status;
            oHistoricoJson.xmlSAT = dto.xmlSAT;
            oHistoricoJson.protocolo = dto.protocolo;
            oHistoricoJson.nCFe_SAT = dto.nCFe_SAT;
            oHistoricoJson.URL_Autorizacao = dto.URL_Autorizacao;
            oHistoricoJson.chave_Autorizacao = dto.chave_Autorizacao;
            return oHistoricoJson;
        }
        /// <summary>
        /// Works in the reverse direction, building a new JsonTable from a HistoricoJson with the
        /// same fourteen fields. Being static, it needs no context.
        /// </summary>
        public static JsonTable GetHistoricoJson2Json(HistoricoJson dto)
        {

            JsonTable oHistoricoJson = new JsonTable();

            oHistoricoJson.Id_json = dto.Id_json;
            oHistoricoJson.jsonRecebido = dto.jsonRecebido;
            oHistoricoJson.data = dto.data;
            oHistoricoJson.API = dto.API;
            oHistoricoJson.numeroNota = dto.numeroNota;
            oHistoricoJson.serie = dto.serie;
            oHistoricoJson.Session = dto.Session;
            oHistoricoJson.retornoSAT = dto.retornoSAT;
            oHistoricoJson.status = dto.status;
            oHistoricoJson.xmlSAT = dto.xmlSAT;
            oHistoricoJson.protocolo = dto.protocolo;
            oHistoricoJson.nCFe_SAT = dto.nCFe_SAT;
            oHistoricoJson.URL_Autorizacao = dto.URL_Autorizacao;
            oHistoricoJson.chave_Autorizacao = dto.chave_Autorizacao;
            return oHistoricoJson;
        }
        #endregion

        #region CRUD Padrão


        public void Delete(int id)
        {
            // Deletes by ID_historicoJson, the row key, not by Id_json; an unknown id does
            // nothing.
            var dto = dm.historicoJson.Where(w => w.ID_historicoJson == id).FirstOrDefault();
            if (dto != null)
            {
                dm.historicoJson.Remove(dto);
                dm.SaveChanges();
            }
        }
        public void Delete(long id)
        {
            throw new NotImplementedException();
        }
        public void Delete(HistoricoJson bmd)
        {
            throw new NotImplementedException();
        }

        public IList<HistoricoJson> GetAll()
        {
            List<HistoricoJson> dtoQuery = new List<HistoricoJson>();
            dtoQuery.AddRange(dm.historicoJson);
            return dtoQuery;
        }
        public HistoricoJson? GetBydId(int id)
        {
            return dm.historicoJson.Where(f => f.ID_historicoJson == id).FirstOrDefault();
        }
        public IList<HistoricoJson> GetBydIdJson(int id)
        {
            List<HistoricoJson> dtoQuery = new List<HistoricoJson>();
            // Several history rows can share one Id_json, so this returns a list, which is empty
            // when none match.
            dtoQuery.AddRange(dm.historicoJson.Where(f => f.Id_json == id));
            return dtoQuery;
        }
        public IList<HistoricoJson> GetByProtocolo(string sProtocolo)
        {
            List<HistoricoJson> dtoQuery = new List<HistoricoJson>();
            // Exact string match on protocolo; every matching row is returned.
            dtoQuery.AddRange(dm.historicoJson.Where(x => x.protocolo == sProtocolo));
            return dtoQuery;
        }
        public bool GetNotajaEnviada(string numeroNota, string serie)
        {
            // Only rows with API "Autoriza_NFCe" for this numeroNota and serie count. The newest
            // is chosen by Id_json, and ID_historicoJson breaks ties within the same Id_json.
            var retorno = dm.historicoJson
                .Where(x => x.numeroNota == numeroNota && x.serie == serie && x.API == "Autoriza_NFCe")
                .OrderByDescending(x => x.Id_json)
                .ThenByDescending(x => x.ID_historicoJson)
                .FirstOrDefault();
            // Example: take rows (Id_json 7, status "E") and (Id_json 5, another status) for the
            // same pair. The Id_json 7 row wins, so the result is false even though an older row
            // exists. No match at all also gives false.
            if (retorno == null || retorno.numeroNota == string.Empty || retorno.status == "E")
            {
                return false;
            }
            return true;
        }
        public IQueryable<HistoricoJson> GetQuery()
        {
            // Hands out the DbSet itself so callers can add filters that run in the database.
            return dm.historicoJson;
        }

        public void Save(HistoricoJson oHistoricoJson)
        {
            dm.historicoJson.Add(oHistoricoJson);
            dm.SaveChanges();
        }
        public void Save(JsonTable oJson)
        {
            // Starting from null makes the converter create a fresh HistoricoJson, so Add inserts
            // a new row rather than touching an existing one.
            HistoricoJson? oHistoricoJson = null;
            oHistoricoJson = GetHistoricoJsonDTO(oJson, oHistoricoJson);
            dm.historicoJson.Add(oHistoricoJson);
            dm.SaveChanges();
        }
        public void Update(HistoricoJson dto)
        {
            // Loads the row by ID_historicoJson and overlays the caller's fields. If no row
            // matches, a new HistoricoJson goes to Update instead.
            var entity = dm.historicoJson.Where(o => o.ID_historicoJson == dto.ID_historicoJson).FirstOrDefault();
            entity = GetHistoricoJsonDTO(dto, entity);
            dm.historicoJson.Update(entity);
            dm.SaveChanges();
        }

        #endregion
    }
}
