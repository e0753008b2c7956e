/*
 * Gives CRUD access to the administradoras set of a ClientCoreDBContext, and each write is saved
 * at once with its own SaveChanges call. Lookups by id use FirstOrDefault, so a missing row yields
 * null and Delete then does nothing. Update loads the stored row by ID_administradora and copies
 * the incoming values onto it through the private helper before saving.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;
using System.Linq;

namespace Client.DAL
{
   public class AdministradorasDal : IDal<Administradoras>
   {
       private ClientCoreDBContext cx;

       public AdministradorasDal(ClientCoreDBContext db)
       {
           cx = db;
       }

       /// <summary>
       /// Copies ID_administradora, CNPJ and Nome from dto onto the given instance, or onto a new
       /// one when none is passed, and returns it.
       /// </summary>
       private static Administradoras GetadministradorasDTO(Administradoras dto, Administradoras administradoras = null)
       {
           administradoras = administradoras ?? new Administradoras();

           administradoras.ID_administradora = dto.ID_administradora;
           administradoras.CNPJ = dto.CNPJ;
           administradoras.Nome = dto.Nome;

           return administradoras;
       }

       public void Delete(Administradoras dto)
       {
           var administradoras = cx.administradoras.Where(o => o.ID_administradora == dto.ID_administradora).FirstOrDefault();
           if (administradoras != null)
           {
               cx.administradoras.Remove(administradoras);
               cx.SaveChanges();
           }
       }

       public void Delete(int id)
       {
           // Reuses GetBydId, so the missing-row rule is the same as in the entity overload.
           var administradoras = GetBydId(id);
           if (administradoras != null)
           {
               cx.administradoras.Remove(administradoras);
               cx.SaveChanges();
           }
       }
       public System.Collections.Generic.IList<Administradoras> GetAll()
       {
           var lista = new System.Collections.Generic.List<Administradoras>();
           lista.AddRange(cx.administradoras.ToList());
           return lista;
       }

       public Administradoras GetBydId(int id)
       {
           var lista = cx.administradoras.Where(f => f.ID_administradora == id).FirstOrDefault();
           return lista;
       }

       public void Save(Administradoras dto)
       {
           cx.administradoras.Add(dto);
           cx.SaveChanges();
       }

       public void Update(Administradoras dto)
       {
           var administradoras = cx.administradoras.Where(o => o.ID_administradora == dto.ID_administradora).FirstOrDefault();
           // When no row has dto's id, the helper receives null and builds a fresh instance from
           // dto instead.
           administradoras = GetadministradorasDTO(dto, administradoras);
           cx.administradoras.Update(administradoras);
           cx.SaveChanges();
       }

       /// <summary>
       /// Narrows to int before delegating, so ids must fit in the int range.
       /// </summary>
       public void Delete(long id) => Delete((int)id);
       public IQueryable<Administradoras> GetQuery() => cx.administradoras;
   }
}
