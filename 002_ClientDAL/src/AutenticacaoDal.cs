/*
 * Gives CRUD access to the autenticacao set, and each write is saved at once. Save and Update pass
 * the Password and Proxy_Senha_Usuario fields through Util.Criptografa before writing.
 * SaveAuthentication writes the entity exactly as given.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;
using MidaZa.Domain.Helpers;
using System.Linq;

namespace Client.DAL
{
   public class AutenticacaoDal : IDal<Autenticacao>
   {
       private ClientCoreDBContext cy;

       public AutenticacaoDal(ClientCoreDBContext db)
       {
           cy = db;
       }

       public void Delete(Autenticacao dto)
       {
           var aut = cy.autenticacao.Where(o => o.Id_autenticacao == dto.Id_autenticacao).FirstOrDefault();
           if (aut != null)
           {
               cy.autenticacao.Remove(aut);
               cy.SaveChanges();
           }
       }

       public void Delete(int id)
       {
           var aut = GetBydId(id);
           if (aut != null)
           {
               cy.autenticacao.Remove(aut);
               cy.SaveChanges();
           }
       }
       /// <summary>
       /// Returns the first row with no filter or ordering, or null when the table is empty.
       /// </summary>
       public Autenticacao Get()
       {
           var aut = cy.autenticacao.FirstOrDefault();
           return aut;
       }
       public System.Collections.Generic.IList<Autenticacao> GetAll()
       {
           var lista = new System.Collections.Generic.List<Autenticacao>();
           lista.AddRange(cy.autenticacao.ToList());
           return lista;
       }

       public Autenticacao GetBydId(int id)
       {
           var lista = cy.autenticacao.Where(f => f.Id_autenticacao == id).FirstOrDefault();
           return lista;
       }

       public void Save(Autenticacao dto)
       {
           // A null or empty value is stored as null. Any other value is replaced on dto itself by
           // the Util.Criptografa result.
           dto.Password = !string.IsNullOrEmpty(dto.Password) ? Util.Criptografa(dto.Password) : null;
           dto.Proxy_Senha_Usuario = !string.IsNullOrEmpty(dto.Proxy_Senha_Usuario) ? Util.Criptografa(dto.Proxy_Senha_Usuario) : null;

           cy.autenticacao.Add(dto);
           cy.SaveChanges();
       }

       /// <summary>
       /// Unlike Update, this has no Util.Criptografa step, so the two password fields are written
       /// as they are.
       /// </summary>
       public void SaveAuthentication(Autenticacao dto)
       {
           cy.autenticacao.Update(dto);
           cy.SaveChanges();
       }

       public void Update(Autenticacao dto)
       {
           // Empty values are left unchanged here rather than set to null as in Save. Because dto
           // is modified in place, passing the same object again applies Util.Criptografa to the
           // already converted value.
           if (!string.IsNullOrEmpty(dto.Password))
               dto.Password = Util.Criptografa(dto.Password);
           if (!string.IsNullOrEmpty(dto.Proxy_Senha_Usuario))
               dto.Proxy_Senha_Usuario = Util.Criptografa(dto.Proxy_Senha_Usuario);
           cy.autenticacao.Update(dto);
           cy.SaveChanges();
       }

       public void Delete(long id) => Delete((int)id);
       public IQueryable<Autenticacao> GetQuery() => cy.autenticacao;
   }
}
