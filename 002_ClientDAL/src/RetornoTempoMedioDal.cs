/*
 * Persists RetornoTempoMedio rows keyed on id_nota through a shared ClientCoreDBContext. It has
 * single-row operations like the other DALs here, plus a batch status update. Insert, the int
 * Delete and Update each commit with SaveChanges. UpdateEmLote instead sends one raw SQL UPDATE
 * straight to the database, outside the change tracker. Entities already loaded in this context
 * therefore keep their old situacao and data values until reloaded.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.EntityFrameworkCore;

namespace Client.DAL
{
    public class RetornoTempoMedioDal : IDal<RetornoTempoMedio>
    {

        private ClientCoreDBContext context;

        public RetornoTempoMedioDal(ClientCoreDBContext db) {
            this.context = db;
        }


        /// <summary>
        /// Verifica se o objeto já existe no banco para fazer o update, 
        /// senão somente atualiza as propriedades do objeto do banco de dados a partir do passado
        /// </summary>
        /// <param name="dto"></param>
        /// <param name="nota"></param>
        /// <returns>objeto pronto</returns>
        static RetornoTempoMedio GetRetornoTempoMedioDTO(RetornoTempoMedio dto, RetornoTempoMedio nota = null)
        {   
            // Update passes null when no row matches, so the values go onto a new instance.
            if (nota == null) {
                nota = new RetornoTempoMedio();
            }

            // Every listed field is overwritten from dto; id_nota is not copied, so the target
            // keeps its key.
            nota.id_produto = dto.id_produto;
            nota.data = dto.data;
            nota.situacao = dto.situacao;
            nota.cnpj = dto.cnpj;
            nota.numero_nota = dto.numero_nota;
            nota.serie = dto.serie;
            nota.data_inicio = dto.data_inicio;
            nota.data_fim = dto.data_fim;
            
            return nota;
        }

        public void Delete(int id)
        {
            // An id with no row is ignored, and no save runs.
            var not = context.RetornoTempoMedio.Where(w => w.id_nota == id).FirstOrDefault();

            if (not != null)
            {
                context.RetornoTempoMedio.Remove(not);

                context.SaveChanges();
            }
            
        }

        public void Delete(long id)
        {
            throw new NotImplementedException();
        }

        public void Delete(RetornoTempoMedio bmd)
        {
            throw new NotImplementedException();
        }

        public IList<RetornoTempoMedio> GetAll()
        {
            throw new NotImplementedException();
        }

        public RetornoTempoMedio GetBydId(int id)
        {
            return context.RetornoTempoMedio.Where(f => f.id_nota == id).FirstOrDefault();
        }

        public IQueryable<RetornoTempoMedio> GetQuery()
        {
            return context.RetornoTempoMedio;
        }

        public RetornoTempoMedio Insert(RetornoTempoMedio nota)
        {
            // Entity is the object passed in; SaveChanges writes any database-generated values
            // back onto it.
            var newnota = context.RetornoTempoMedio.Add(nota).Entity;
            context.SaveChanges();
            return newnota;
        }

        public void Save(RetornoTempoMedio nota)
        {
            throw new NotImplementedException();
        }

        public void Update(RetornoTempoMedio dto)
        {
            var ura = context.RetornoTempoMedio.Where(o => o.id_nota == dto.id_nota).FirstOrDefault();

            ura = GetRetornoTempoMedioDTO(dto, ura);

            context.RetornoTempoMedio.Update(ura);
            context.SaveChanges();
        }

        public void UpdateEmLote(List<long> id_nota, int situacao, DateTime dtData)
        {
            // A null or empty list returns at once, which also keeps an empty IN () clause from
            // being sent.
            if(id_nota == null) {
                return;
            }

            if(id_nota.Count == 0) {
                return;
            }

            StringBuilder sb = new StringBuilder();
            // Joins the ids with commas; for example, [5, 7, 9] becomes "5,7,9". The values are
            // longs, so the text holds only digits and minus signs.
            foreach(long i in id_nota) {
                if(sb.Length > 0) {
                    sb.Append(',');
                }
                sb.Append(i);
            }

            // DateTime.MinValue means no date: only situacao is set. Any other value also sets the
            // data column and is sent as the second parameter.
            string sData = dtData == DateTime.MinValue ? "" : ", data = {1}";
            object[] parametros = dtData == DateTime.MinValue ? new object[] { situacao } : new object[] { situacao, dtData };

            // ExecuteSqlRaw turns the {0} and {1} placeholders into database parameters taken from
            // parametros. For example, situacao 2 with ids 5 and 7 and a real date updates both
            // rows' situacao and data in a single statement. No SaveChanges is needed.
            context.Database.ExecuteSqlRaw("UPDATE RetornoTempoMedio SET situacao = {0}" + sData + " WHERE id_nota in (" + sb + ")", parametros);
        }
    }
}
