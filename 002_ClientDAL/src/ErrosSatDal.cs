/*
 * Keeps the erros_SAT table of error codes and uses codigo_erro as the lookup key for reads,
 * deletes and updates. Each write saves at once through a shared ClientCoreDBContext.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;

namespace Client.DAL
{
    public class ErrosSatDal : IDal<Erros_Sat>
    {
        private const int CODIGO_ERRO_INEXISTENTE = 0;

        private readonly ClientCoreDBContext dj;

        public ErrosSatDal(ClientCoreDBContext db)
        {
            dj = db;
        }

        /// <summary>
        /// Copies codigo_erro, tag_xml, descricao and erro_permite_contingencia from dto onto the
        /// given entity, or onto a new one when none is passed.
        /// </summary>
        private static Erros_Sat Geterros_SATDTO(Erros_Sat dto, Erros_Sat? erros_SAT = null)
        {
            if (erros_SAT == null)
                erros_SAT = new Erros_Sat();
            erros_SAT.codigo_erro = dto.codigo_erro;
            erros_SAT.tag_xml = dto.tag_xml;
            erros_SAT.descricao = dto.descricao;
            erros_SAT.erro_permite_contingencia = dto.erro_permite_contingencia;
            return erros_SAT;
        }

        public void Delete(int id)
        {
            // The int id is matched against codigo_erro, not a separate row id; an unknown code
            // removes nothing.
            var dto = dj.erros_SAT.Where(w => w.codigo_erro == id).FirstOrDefault();
            if (dto != null)
            {
                dj.erros_SAT.Remove(dto);
                dj.SaveChanges();
            }
        }
        public void Delete(long id)
        {
            throw new NotImplementedException();
        }
        public void Delete(Erros_Sat bmd)
        {
            throw new NotImplementedException();
        }

        public IList<Erros_Sat> GetAll()
        {
            List<Erros_Sat> dtoQuery = new List<Erros_Sat>();
            dtoQuery.AddRange(dj.erros_SAT);
            return dtoQuery;
        }

        public Erros_Sat? GetBydId(int id)
        {
            // Code 0 returns null straight away, without querying.
            if (id == 0)
            {
                return null;
            }
            return dj.erros_SAT.Where(x => x.codigo_erro == id).FirstOrDefault();
        }
        public IQueryable<Erros_Sat> GetQuery()
        {
            throw new NotImplementedException();
        }

        public void Save(Erros_Sat erros_SAT)
        {
            dj.erros_SAT.Add(erros_SAT);
            dj.SaveChanges();
        }
        public void Update(Erros_Sat dto)
        {
            // The stored row is found by the same code, so Update cannot change the code itself.
            // When nothing matches, the copy goes to a new Erros_Sat.
            var entity = dj.erros_SAT.Where(o => o.codigo_erro == dto.codigo_erro).FirstOrDefault();
            entity = Geterros_SATDTO(dto, entity);
            dj.erros_SAT.Update(entity);
            dj.SaveChanges();
        }
    }
}
