/*
 * Reads and updates SAT model rows through a DAL on the caller's context, by model id or by
 * manufacturer id.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL;
using System.Collections.Generic;
using System.Linq;

namespace Client.BLL
{
    public class ModeloSatBll
    {
        private readonly ModeloSatDal _modeloSatDal;

        public ModeloSatBll(ClientCoreDBContext db)
        {
            _modeloSatDal = new ModeloSatDal(db);
        }

        public ModeloSat Get(byte idModeloSAT)
        {
            // Returns the first model with the given byte id, or null when none matches.
            return _modeloSatDal.Get(o => o.Id_modeloSAT == idModeloSAT).FirstOrDefault();
        }

        public IList<ModeloSat> GetByFabricante(byte idFabricante)
        {
            var results = new List<ModeloSat>();
            // Every model of the manufacturer is copied into a new list; no match gives an empty
            // list.
            results.AddRange(_modeloSatDal.Get(o => o.Id_fabricante == idFabricante));
            return results;
        }

        public void Update(ModeloSat modeloSAT)
        {
            _modeloSatDal.Update(modeloSAT);
        }
    }
}
