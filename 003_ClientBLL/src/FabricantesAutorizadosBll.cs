/*
 * Reads and updates authorized manufacturer rows through a DAL on the caller's context, with
 * lookups by id and by active flag.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL;
using System.Collections.Generic;
using System.Linq;

namespace Client.BLL
{
    public class FabricantesAutorizadosBll
    {
        private readonly FabricantesAutorizadosDal _fabricantesAutorizadosDal;

        public FabricantesAutorizadosBll(ClientCoreDBContext db)
        {
            _fabricantesAutorizadosDal = new FabricantesAutorizadosDal(db);
        }

        public Fabricantes_Autorizados GetFabricante(int Id_Fabricante)
        {
            // Loads all rows and takes the first with a matching Id_fabricante, or null when no
            // row matches.
            return _fabricantesAutorizadosDal.GetAll().FirstOrDefault(f => f.Id_fabricante == Id_Fabricante);
        }

        public IList<Fabricantes_Autorizados> GetFabricantesAtivos()
        {
            var results = new List<Fabricantes_Autorizados>();
            // Active means Inativo equals 0; any other value leaves the row out. The filtered rows
            // are copied into a new list.
            results.AddRange(_fabricantesAutorizadosDal.GetAll().Where(x => x.Inativo == 0));
            return results;
        }

        public IList<Fabricantes_Autorizados> GetFabricantesDTO()
        {
            return _fabricantesAutorizadosDal.GetAll();
        }

        public void Update(Fabricantes_Autorizados dto)
        {
            _fabricantesAutorizadosDal.Update(dto);
        }
    }
}
