/*
 * Persists RetornoConsulta rows keyed on id_nota through a shared ClientCoreDBContext.
 * Novo_Registro, the int Delete and Update each commit with SaveChanges. Update loads the stored
 * row by id_nota and overwrites its fields through the static copier before marking it modified.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Client.DAL
{
    public class RetornoConsultaDal : IDal<RetornoConsulta>
    {

        /// <summary>
        /// Shared by every method and never disposed here.
        /// </summary>
        private ClientCoreDBContext context;

        public RetornoConsultaDal(ClientCoreDBContext db) {
            this.context = db;
        }


        /// <summary>
        /// Verifica se o objeto já existe no banco para fazer o update, 
        /// senão somente atualiza as propriedades do objeto do banco de dados a partir do passado
        /// </summary>
        /// <param name="dto"></param>
        /// <param name="nota"></param>
        /// <returns>objeto pronto</returns>
        static RetornoConsulta GetRetornoConsultaDTO(RetornoConsulta dto, RetornoConsulta nota = null)
        {   
            // A null target, as Update passes when no row matches, is replaced by a new instance.
            if (nota == null) {
                nota = new RetornoConsulta();
            }

            // All seven listed fields are overwritten from dto, nulls included; id_nota is left as
            // the target already has it.
            nota.id_produto = dto.id_produto;
            nota.data_solicitacao = dto.data_solicitacao;
            nota.CNPJ = dto.CNPJ;
            nota.numeroNota = dto.numeroNota;
            nota.serie = dto.serie;
            nota.jsonretornoConsulta = dto.jsonretornoConsulta;
            nota.data_alteracao = dto.data_alteracao;
            
            return nota;
        }

        public void Delete(int id)
        {
            // An id with no row is ignored, and no save runs.
            var not = context.RetornoConsulta.Where(w => w.id_nota == id).FirstOrDefault();

            if (not != null)
            {
                context.RetornoConsulta.Remove(not);

                context.SaveChanges();
            }
            
        }

        public void Delete(long id)
        {
            throw new NotImplementedException();
        }

        public void Delete(RetornoConsulta bmd)
        {
            throw new NotImplementedException();
        }

        public IList<RetornoConsulta> GetAll()
        {
            throw new NotImplementedException();
        }

        public RetornoConsulta GetBydId(int id)
        {
            return context.RetornoConsulta.Where(f => f.id_nota == id).FirstOrDefault();
        }

        public IQueryable<RetornoConsulta> GetQuery()
        {
            // The set is returned uncomposed, so callers' filters run in the database.
            return context.RetornoConsulta;
        }

        public RetornoConsulta Novo_Registro(RetornoConsulta nota)
        {
            // Entity is the object passed in; database-generated values are written back onto it
            // by SaveChanges.
            var newnota = context.RetornoConsulta.Add(nota).Entity;
            context.SaveChanges();
            return newnota;
        }

        public void Save(RetornoConsulta nota)
        {
            throw new NotImplementedException();
        }

        public void Update(RetornoConsulta dto)
        {

            // Looks up the tracked row first so the copy updates that instance rather than a
            // detached one.
            var ura = context.RetornoConsulta.Where(o => o.id_nota == dto.id_nota).FirstOrDefault();

            ura = GetRetornoConsultaDTO(dto, ura);

            context.RetornoConsulta.Update(ura);
            context.SaveChanges();
        }
    }
}
