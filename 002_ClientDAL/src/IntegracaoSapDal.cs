/*
 * Stores rows in the IntegracaoSAP set of the injected context. Novo_Registro inserts a row and
 * hands back the saved entity. Update loads the row by id_SAP, copies every mapped field from the
 * incoming object onto it with GetIntegracaoSAPDTO and saves. GetQuery exposes the set itself for
 * callers that build their own filters.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;
using System.Collections.Generic;
using System.Linq;

namespace Client.DAL
{
    public class IntegracaoSapDal : IDal<IntegracaoSap>
    {
        private ClientCoreDBContext dp;

        public IntegracaoSapDal(ClientCoreDBContext db)
        {
            dp = db;
        }

        /// <summary>
        /// Copies fifteen fields from dto onto the target, the id_SAP key included, and creates a
        /// new instance when the target is null. Any field outside this list keeps the target's
        /// value.
        /// </summary>
        private static IntegracaoSap GetIntegracaoSAPDTO(IntegracaoSap dto, IntegracaoSap integracaoSAP = null)
        {
            if (integracaoSAP == null) { integracaoSAP = new IntegracaoSap(); }

            integracaoSAP.id_SAP = dto.id_SAP;
            integracaoSAP.CNPJ = dto.CNPJ;
            integracaoSAP.Id_produto = dto.Id_produto;
            integracaoSAP.NumeroNota = dto.NumeroNota;
            integracaoSAP.Serie = dto.Serie;
            integracaoSAP.Tipo_Processamento = dto.Tipo_Processamento;
            integracaoSAP.data_inicio = dto.data_inicio;
            integracaoSAP.data_fim = dto.data_fim;
            integracaoSAP.xml = dto.xml;
            integracaoSAP.Retorno = dto.Retorno;
            integracaoSAP.StatusSincronizacaoSAP = dto.StatusSincronizacaoSAP;
            integracaoSAP.xmlEvento = dto.xmlEvento;
            integracaoSAP.RetornoEvento = dto.RetornoEvento;
            integracaoSAP.StatusSincronizacaoSAPEv = dto.StatusSincronizacaoSAPEv;
            integracaoSAP.Cod_Status_Sefaz = dto.Cod_Status_Sefaz;
            return integracaoSAP;
        }

        public void Delete(int id)
        {
            // An unknown id leaves the table untouched and skips SaveChanges.
            var IntegracaoSAPDelete = dp.IntegracaoSAP.Where(w => w.id_SAP == id).FirstOrDefault();
            if (IntegracaoSAPDelete != null)
            {
                dp.IntegracaoSAP.Remove(IntegracaoSAPDelete);
                dp.SaveChanges();
            }
        }

        public void Delete(long id)
        {
            throw new System.NotImplementedException();
        }

        public void Delete(IntegracaoSap bmd)
        {
            throw new System.NotImplementedException();
        }

        public IList<IntegracaoSap> GetAll()
        {
            var lstResult = new List<IntegracaoSap>();
            lstResult.AddRange(dp.IntegracaoSAP);
            return lstResult;
        }

        public IntegracaoSap GetBydId(int id)
        {
            throw new System.NotImplementedException();
        }

        public IQueryable<IntegracaoSap> GetQuery()
        {
            // Returns the set itself as IQueryable, so filters the caller adds run in the database
            // when the query is enumerated.
            return dp.IntegracaoSAP;
        }

        public IntegracaoSap Novo_Registro(IntegracaoSap integracaoSAP)
        {
            // result is the change-tracking entry for the added object. Its Entity is that same
            // instance, and it is returned after SaveChanges so any values the save writes back
            // are on it.
            var result = dp.IntegracaoSAP.Add(integracaoSAP);
            dp.SaveChanges();
            return result.Entity;
        }

        public void Save(IntegracaoSap integracaoSAP)
        {
            throw new System.NotImplementedException();
        }

        public void Update(IntegracaoSap dto)
        {
            var integracaoSAP = dp.IntegracaoSAP.Where(o => o.id_SAP == dto.id_SAP).FirstOrDefault();

            integracaoSAP = GetIntegracaoSAPDTO(dto, integracaoSAP);

            dp.IntegracaoSAP.Update(integracaoSAP);
            dp.SaveChanges();
        }
    }
}
