/*
 * Offers a filtered read and an in-place update of ModeloSat rows in the injected context. Update
 * finds the row by Id_modeloSAT, copies seven fields onto it with GetModeloSATDTO and saves.
 */
using System.Collections.Generic;
using System.Linq;
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;

namespace Client.DAL
{
    public class ModeloSatDal : IRepository<ModeloSat>
    {
        private ClientCoreDBContext ds;

        public ModeloSatDal(ClientCoreDBContext db)
        {
            ds = db;
        }

        /// <summary>
        /// The target parameter has no default and may be null. In that case, a new instance
        /// receives the seven copied fields, Id_modeloSAT included.
        /// </summary>
        private static ModeloSat GetModeloSATDTO(ModeloSat modeloSAT, ModeloSat modeloToUpdate)
        {
            if (modeloToUpdate == null) { modeloToUpdate = new ModeloSat(); }

            modeloToUpdate.Id_modeloSAT = modeloSAT.Id_modeloSAT;
            modeloToUpdate.Id_fabricante = modeloSAT.Id_fabricante;
            modeloToUpdate.Nome_Modelo = modeloSAT.Nome_Modelo;
            modeloToUpdate.Versao_SAT = modeloSAT.Versao_SAT;
            modeloToUpdate.Versao_layout = modeloSAT.Versao_layout;
            modeloToUpdate.CNPJ_SH_Homol = modeloSAT.CNPJ_SH_Homol;
            modeloToUpdate.CNPJ_Fabricante_Homol = modeloSAT.CNPJ_Fabricante_Homol;
            return modeloToUpdate;
        }

        public ModeloSat Add(ModeloSat entityObject)
        {
            throw new System.NotImplementedException();
        }

        public ModeloSat Delete(ModeloSat entityObject)
        {
            throw new System.NotImplementedException();
        }

        public IEnumerable<ModeloSat> Get(System.Func<ModeloSat, bool> operation)
        {
            var result = new List<ModeloSat>();
            // operation is a Func, not an Expression, so this Where runs in memory: every row is
            // loaded and the filter is applied on the client.
            result.AddRange(ds.modeloSAT.Where(operation));
            // The copy is wrapped read-only, so callers cannot add to or remove from the returned
            // collection.
            return result.AsReadOnly();
        }

        public void Update(ModeloSat modeloSAT)
        {
            var modeloToUpdate = ds.modeloSAT.Where(o => o.Id_modeloSAT == modeloSAT.Id_modeloSAT).FirstOrDefault();

            modeloToUpdate = GetModeloSATDTO(modeloSAT, modeloToUpdate);

            ds.modeloSAT.Update(modeloToUpdate);
            ds.SaveChanges();
        }
    }
}
