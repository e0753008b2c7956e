/*
 * Works on the Excesso table as a single record. GetFirstOrDefault reads whichever row comes
 * first, and GetQuery exposes the DbSet for further querying. Update loads the stored row by
 * id_Excesso, overlays the caller's values and saves.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;

namespace Client.DAL
{

    public class ExcessoDal : IDal<Excesso>
    {

        private readonly ClientCoreDBContext dk;

        public ExcessoDal(ClientCoreDBContext db)
        {
            dk = db;
        }

        #region Converters

        /// <summary>
        /// Copies every listed field, id_Excesso included, so a newly built Excesso carries the
        /// caller's id. Each flag is copied together with its date, for example Guarda with
        /// DataGuarda.
        /// </summary>
        private static Excesso GetExcessoDTO(Excesso dto, Excesso? excesso = null)
        {
            if (excesso == null)
                excesso = new Excesso();
            excesso.id_Excesso = dto.id_Excesso;
            excesso.Contingecia = dto.Contingecia;
            excesso.DataContingencia = dto.DataContingencia;
            excesso.Guarda = dto.Guarda;
            excesso.DataGuarda = dto.DataGuarda;
            excesso.ProcessoIncompleto = dto.ProcessoIncompleto;
            excesso.DataProcessoIncompleto = dto.DataProcessoIncompleto;
            excesso.IntegracaoSAP = dto.IntegracaoSAP;
            excesso.DataIntegracaoSAP = dto.DataIntegracaoSAP;
            return excesso;
        }

        #endregion

        #region CRUD Padrão

        public void Delete(int id)
        {
            throw new NotImplementedException();
        }
        public void Delete(long id)
        {
            throw new NotImplementedException();
        }
        public void Delete(Excesso bmd)
        {
            throw new NotImplementedException();
        }

        public IList<Excesso> GetAll()
        {
            throw new NotImplementedException();
        }

        public Excesso? GetBydId(int id)
        {
            throw new NotImplementedException();
        }
        public Excesso? GetFirstOrDefault()
        {
            // No ordering is applied, so with more than one row the database decides which comes
            // back; returns null when the table is empty.
            return dk.Excesso.FirstOrDefault();
        }

        public IQueryable<Excesso> GetQuery()
        {
            return dk.Excesso;
        }

        public void Save(Excesso excesso)
        {
            throw new NotImplementedException();
        }
        public void Update(Excesso dto)
        {
            // When no row matches id_Excesso, entity is null and the converter creates one.
            var entity = dk.Excesso.Where(o => o.id_Excesso == dto.id_Excesso).FirstOrDefault();
            entity = GetExcessoDTO(dto, entity);
            dk.Excesso.Update(entity);
            dk.SaveChanges();
        }

        #endregion
    }
}
