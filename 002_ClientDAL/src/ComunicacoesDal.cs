/*
 * Gives CRUD access to the comunicacoes set, saves each write at once, and adds DeleteAll to clear
 * the table. The long-id Delete holds the lookup logic, and the int and entity overloads forward
 * to it. Update requires an existing row and copies a fixed set of fields onto it.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;
using System.Collections.Generic;
using System.Linq;

namespace Client.DAL
{
    public class ComunicacoesDal : IDal<Comunicacoes>
    {
        private ClientCoreDBContext dc;

        public ComunicacoesDal(ClientCoreDBContext db)
        {
            dc = db;
        }

        public void Delete(long id)
        {
            var cmu = dc.comunicacoes.Where(w => w.Id_comunicacoes == id).FirstOrDefault();

            if (cmu != null)
            {
                dc.comunicacoes.Remove(cmu);
                dc.SaveChanges();
            }
        }
        /// <summary>
        /// Loads every row into memory, then removes them all in one SaveChanges. With an empty
        /// table, nothing is saved.
        /// </summary>
        public void DeleteAll()
        {
            var sl = dc.comunicacoes.ToList();

            if (sl != null && sl.Count > 0)
            {
                dc.RemoveRange(sl);
                dc.SaveChanges();
            }
        }
        public IList<Comunicacoes> GetAll()
        {
            var lista = new List<Comunicacoes>();
            lista.AddRange(dc.comunicacoes.ToList());
            return lista;
        }

        public Comunicacoes GetBydId(int id)
        {
            var lista = dc.comunicacoes.Where(f => f.Id_comunicacoes == id).FirstOrDefault();
            return lista;
        }
        public IQueryable<Comunicacoes> GetQuery()
        {
            return dc.comunicacoes;
        }
        public void Save(Comunicacoes com)
        {
            dc.comunicacoes.Add(com);
            dc.SaveChanges();
        }

        public void Update(Comunicacoes com)
        {
            // A row with com's id must exist. Otherwise x is null and the first assignment throws
            // NullReferenceException.
            var x = dc.comunicacoes.Where(x => x.Id_comunicacoes == com.Id_comunicacoes).FirstOrDefault();

            x.Id_comunicacoes = com.Id_comunicacoes;
            x.URL = com.URL;
            x.inativo = com.inativo;
            x.ordem = com.ordem;
            x.Em_Uso = com.Em_Uso;
            x.Indica_PDE = com.Indica_PDE;
            x.dataoffline = com.dataoffline;
            x.TipoServidor = com.TipoServidor;
            x.TipoProcessamento = com.TipoProcessamento;
            x.token_autenticacao = com.token_autenticacao;
            x.DataSaidaBloqueio = com.DataSaidaBloqueio;
            x.DataUltimaAutenticacao = com.DataUltimaAutenticacao;

            // Setting the entry to Modified marks every property as changed, so SaveChanges writes
            // all mapped columns, not only those whose values differ.
            dc.Entry(x).State = Microsoft.EntityFrameworkCore.EntityState.Modified;

            dc.comunicacoes.Update(x);
            dc.SaveChanges();
        }

        public void Delete(int id) => Delete((long)id);
        public void Delete(Comunicacoes bmd) => Delete((long)bmd.Id_comunicacoes);
    }
}
