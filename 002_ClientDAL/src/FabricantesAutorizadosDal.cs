/*
 * Lists and updates fabricantes_autorizados rows through a shared ClientCoreDBContext. It
 * implements no IDal contract and offers only these two operations.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;

namespace Client.DAL
{
    public class FabricantesAutorizadosDal
    {

        private readonly ClientCoreDBContext dl;
        public FabricantesAutorizadosDal(ClientCoreDBContext db)
        {
            dl = db;
        }

        #region Converters
        /// <summary>
        /// Overlays the caller's values onto the loaded entity, or onto a new one, including
        /// Id_fabricante and Session.
        /// </summary>
        private static Fabricantes_Autorizados GetFabricantesAutorizadosDTO(Fabricantes_Autorizados dto, Fabricantes_Autorizados? fabricantesautorizados = null)
        {
            if (fabricantesautorizados == null)
                fabricantesautorizados = new Fabricantes_Autorizados();
            fabricantesautorizados.Id_fabricante = dto.Id_fabricante;
            fabricantesautorizados.Nome_Fabricante = dto.Nome_Fabricante;
            fabricantesautorizados.Inativo = dto.Inativo;
            fabricantesautorizados.Ordem = dto.Ordem;
            fabricantesautorizados.usa_persistencia_sessao = dto.usa_persistencia_sessao;
            fabricantesautorizados.Session = dto.Session;
            return fabricantesautorizados;
        }

        #endregion


        public IList<Fabricantes_Autorizados> GetAll()
        {
            List<Fabricantes_Autorizados> dtoQuery = new List<Fabricantes_Autorizados>();
            // Rows are sorted by Ordem in the database before loading, so callers receive them in
            // that order; rows with equal Ordem have no defined order.
            dtoQuery.AddRange(dl.fabricantes_autorizados.OrderBy(f=>f.Ordem));
            return dtoQuery;
        }
        public void Update(Fabricantes_Autorizados dto)
        {
            // Loads the row by Id_fabricante so that the tracked row is updated in place, and
            // SaveChanges runs right after.
            var entity = dl.fabricantes_autorizados.Where(o => o.Id_fabricante == dto.Id_fabricante).FirstOrDefault();
            entity = GetFabricantesAutorizadosDTO(dto, entity);
            dl.fabricantes_autorizados.Update(entity);
            dl.SaveChanges();
        }
    }
}
