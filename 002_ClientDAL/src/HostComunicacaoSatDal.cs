/*
 * Persists host communication records through the injected database context, with one SaveChanges
 * per write. Reads look rows up in the hostComunicacaoSAT set by key. Save strips a trailing
 * double slash from url before inserting. Update loads the tracked row and overwrites only its
 * key, prioridade and tempoEstabilizacao. UpdateNroSerieSAT is the separate path that changes
 * nroSerieSAT.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;
using System.Collections.Generic;
using System.Linq;

namespace Client.DAL
{
    public class HostComunicacaoSatDal : IDal<HostComunicacaoSat>
    {
        private ClientCoreDBContext dn;

        public HostComunicacaoSatDal(ClientCoreDBContext db)
        {
            dn = db;
        }

        /// <summary>
        /// Copies only ID_hostComunicacaoSAT, prioridade and tempoEstabilizacao onto the target, so
        /// Update leaves every other column of an existing row as it was, url and nroSerieSAT
        /// included. With no target, it returns a new instance that carries just those three
        /// values.
        /// </summary>
        private static HostComunicacaoSat GetHostComunicacaoSATByHostComunicacaoSAT(HostComunicacaoSat oHostComunicacaoSATUpdate, HostComunicacaoSat oHostComunicacaoSAT = null)
        {
            if (oHostComunicacaoSAT == null) { oHostComunicacaoSAT = new HostComunicacaoSat(); }

            oHostComunicacaoSAT.ID_hostComunicacaoSAT = oHostComunicacaoSATUpdate.ID_hostComunicacaoSAT;
            oHostComunicacaoSAT.prioridade = oHostComunicacaoSATUpdate.prioridade;
            oHostComunicacaoSAT.tempoEstabilizacao = oHostComunicacaoSATUpdate.tempoEstabilizacao;
            
            return oHostComunicacaoSAT;
        }

        /// <summary>
        /// Drops one character when url ends in two slashes, so "a/b//" becomes "a/b/" but "x///"
        /// only becomes "x//". url must not be null, because EndsWith is called on it.
        /// </summary>
        private static string RemoveDoubleBar(string url)
        {
            if (url.EndsWith("//"))
            {
                return url[..^1];
            }
            return url;
        }

        public void Delete(long id)
        {
            // A missing id is ignored: nothing is removed and SaveChanges is not called.
            var itemTOdelete = dn.hostComunicacaoSAT.Where(o => o.ID_hostComunicacaoSAT == id).FirstOrDefault();
            if (itemTOdelete != null)
            {
                dn.hostComunicacaoSAT.Remove(itemTOdelete);
                dn.SaveChanges();
            }
        }

        /// <summary>
        /// Widens the int to long and reuses the long overload, so both share the same not-found
        /// behaviour.
        /// </summary>
        public void Delete(int id)
        {
            long Id = id;
            Delete(Id);
        }

        public void Delete(HostComunicacaoSat oHostComunicacaoSAT)
        {
            dn.hostComunicacaoSAT.Remove(oHostComunicacaoSAT);
            dn.SaveChanges();
        }

        public IList<HostComunicacaoSat> GetAll()
        {
            var lstResult = new List<HostComunicacaoSat>();
            // Enumerating the set loads the whole table into a new list, so the result does not
            // follow later changes.
            lstResult.AddRange(dn.hostComunicacaoSAT);
            return lstResult;
        }

        public HostComunicacaoSat GetBydId(long id)
        {
            return dn.hostComunicacaoSAT.Where(o => o.ID_hostComunicacaoSAT == id).FirstOrDefault();
        }

        public HostComunicacaoSat GetBydId(int id)
        {
            return dn.hostComunicacaoSAT.FirstOrDefault(f => f.ID_hostComunicacaoSAT == id);
        }

        public IQueryable<HostComunicacaoSat> GetQuery()
        {
            throw new System.NotImplementedException();
        }

        public void Save(HostComunicacaoSat oHostComunicacaoSAT)
        {
            // The slash is removed only on insert; Update does not copy or touch url.
            oHostComunicacaoSAT.url = RemoveDoubleBar(oHostComunicacaoSAT.url);

            dn.hostComunicacaoSAT.Add(oHostComunicacaoSAT);
            dn.SaveChanges();
        }

        public void Update(HostComunicacaoSat oHostComunicacaoSAT)
        {
            var itemTOUpdate = dn.hostComunicacaoSAT.Where(o => o.ID_hostComunicacaoSAT == oHostComunicacaoSAT.ID_hostComunicacaoSAT).FirstOrDefault();
            // When no row has this key, the helper returns a fresh instance holding the caller's
            // three values, and that instance is what reaches Update.
            itemTOUpdate = GetHostComunicacaoSATByHostComunicacaoSAT(oHostComunicacaoSAT, itemTOUpdate);

            dn.hostComunicacaoSAT.Update(itemTOUpdate);
            dn.SaveChanges();
        }

        public void UpdateNroSerieSAT(long id, string nroSerieSAT)
        {
            var itemTOUpdate = dn.hostComunicacaoSAT.Where(o => o.ID_hostComunicacaoSAT == id).FirstOrDefault();
            if (itemTOUpdate != null)
            {
                itemTOUpdate.nroSerieSAT = nroSerieSAT;
                dn.hostComunicacaoSAT.Update(itemTOUpdate);
                dn.SaveChanges();
            }
        }
    }
}
