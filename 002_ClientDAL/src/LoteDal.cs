/*
 * Writes Lote rows through the injected context. Novo_Registro inserts a row and returns the saved
 * entity, and GetBydId and GetQuery read. Update copies the incoming values onto the row found by
 * id_lote before saving.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;
using System.Collections.Generic;
using System.Linq;

namespace Client.DAL
{
    public class LoteDal : IDal<Lote>
    {
        private ClientCoreDBContext dr;

        public LoteDal(ClientCoreDBContext db)
        {
            dr = db;
        }

        private static Lote GetLoteDTO(Lote dto, Lote lote = null)
        {
            // Copies seven fields from dto, including the id_lote key and id_nota. A null target
            // yields a new instance.
            if(lote == null) { lote = new Lote(); }

            lote.id_lote = dto.id_lote;
            lote.id_nota = dto.id_nota;
            lote.data_inicio = dto.data_inicio;
            lote.data_fim = dto.data_fim;
            lote.xmlEnvio = dto.xmlEnvio;
            lote.xmlRetorno = dto.xmlRetorno;
            lote.CancelamentoPendente = dto.CancelamentoPendente;
            return lote;
        }

        public void Delete(int id)
        {
            // A missing id means no removal and no SaveChanges.
            var deleteLote = dr.Lote.Where(w => w.id_lote == id).FirstOrDefault();
            if (deleteLote != null) 
            {
                dr.Lote.Remove(deleteLote);
                dr.SaveChanges();
            }
        }

        public void Delete(long id)
        {
            throw new System.NotImplementedException();
        }

        public void Delete(Lote bmd)
        {
            throw new System.NotImplementedException();
        }

        public IList<Lote> GetAll()
        {
            throw new System.NotImplementedException();
        }

        public Lote GetBydId(int id)
        {
            return dr.Lote.FirstOrDefault(f => f.id_lote == id);
        }

        public IQueryable<Lote> GetQuery()
        {
            // Returns the set as IQueryable, so filters the caller adds run in the database.
            return dr.Lote;
        }

        public Lote Novo_Registro(Lote lote)
        {
            // Returns the added instance itself, taken from its entry, after the save.
            var result = dr.Lote.Add(lote);
            dr.SaveChanges();
            return result.Entity;
        }

        public void Save(Lote lote)
        {
            throw new System.NotImplementedException();
        }

        public void Update(Lote dto)
        {
            var lote = dr.Lote.Where(o => o.id_lote == dto.id_lote).FirstOrDefault();
            // With no row for dto.id_lote, GetLoteDTO returns a new instance, and that instance is
            // then passed to Update.
            lote = GetLoteDTO(dto, lote);

            dr.Lote.Update(lote);
            dr.SaveChanges();
        }
    }
}
