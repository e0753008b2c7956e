/*
 * Gives CRUD access to the comunicacoesHist set, and each write is saved at once. Save does not
 * store the object passed in: it builds a fresh record from selected fields and stamps the time
 * itself. Update loads the stored row by Id_comunicacoesHist and copies all fields from the
 * incoming one through the private helper.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;
using System;
using System.Linq;

namespace Client.DAL
{
   public class ComunicacoesHistDal : IDal<ComunicacoesHist>
   {
       private ClientCoreDBContext dd;

       public ComunicacoesHistDal(ClientCoreDBContext db)
       {
           dd = db;
       }

       /// <summary>
       /// Copies data, dataRetorno, erro, Id_comunicacoesHist, qtdeNotas, sucesso and
       /// tipoComunicacao onto the target, and creates one when it is null.
       /// </summary>
       private static ComunicacoesHist GetComunicacoesHistDTO(ComunicacoesHist dto, ComunicacoesHist comunicacaohist = null)
       {
           comunicacaohist = comunicacaohist ?? new ComunicacoesHist();

           comunicacaohist.data = dto.data;
           comunicacaohist.dataRetorno = dto.dataRetorno;
           comunicacaohist.erro = dto.erro;
           comunicacaohist.Id_comunicacoesHist = dto.Id_comunicacoesHist;
           comunicacaohist.qtdeNotas = dto.qtdeNotas;
           comunicacaohist.sucesso = dto.sucesso;
           comunicacaohist.tipoComunicacao = dto.tipoComunicacao;

           return comunicacaohist;
       }

       public void Delete(int id)
       {
           var comunicacaohist = dd.comunicacoesHist.Where(o => o.Id_comunicacoesHist == id).FirstOrDefault();
           if (comunicacaohist != null)
           {
               dd.comunicacoesHist.Remove(comunicacaohist);
               dd.SaveChanges();
           }
       }

       public System.Collections.Generic.IList<ComunicacoesHist> GetAll()
       {
           var lista = new System.Collections.Generic.List<ComunicacoesHist>();
           lista.AddRange(dd.comunicacoesHist.ToList());
           return lista;
       }
       public ComunicacoesHist GetBydId(int id)
       {
           var lista = dd.comunicacoesHist.Where(f => f.Id_comunicacoesHist == id).FirstOrDefault();
           return lista;
       }

       public void Save(ComunicacoesHist dto)
       {
           // Any data value on dto is ignored and replaced by the local clock. Id_comunicacoesHist
           // is not copied, so the key stays at its default. Because only cmu is added, dto itself
           // is never tracked and its id is not filled in after the save.
           var cmu = new ComunicacoesHist()
           {
               tipoComunicacao = dto.tipoComunicacao,
               data = System.DateTime.Now,
               dataRetorno = dto.dataRetorno,
               qtdeNotas = dto.qtdeNotas,
               sucesso = dto.sucesso,
               erro = dto.erro
           };

           dd.comunicacoesHist.Add(cmu);
           dd.SaveChanges();
       }

       public void Update(ComunicacoesHist t)
       {
           var comunicacaohist = dd.comunicacoesHist.Where(o => o.Id_comunicacoesHist == t.Id_comunicacoesHist).FirstOrDefault();
           comunicacaohist = GetComunicacoesHistDTO(t, comunicacaohist);
           dd.comunicacoesHist.Update(comunicacaohist);
           dd.SaveChanges();
       }

       public void Delete(long id) => Delete((int)id);
       /// <summary>
       /// Uses only the key of bmd, and the row is reloaded before removal.
       /// </summary>
       public void Delete(ComunicacoesHist bmd) => Delete(bmd.Id_comunicacoesHist);
       public IQueryable<ComunicacoesHist> GetQuery() => dd.comunicacoesHist;
   }
}
