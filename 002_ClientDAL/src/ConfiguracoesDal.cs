/*
 * Reads and writes the configuracoes table through a shared ClientCoreDBContext as a single
 * settings row. The read methods take whatever row the database returns first, and both update
 * paths mark the given entity modified and save at once.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;
using Microsoft.EntityFrameworkCore;

namespace Client.DAL
{
    public class ConfiguracoesDal : IDal<Configuracoes>
    {
        private readonly ClientCoreDBContext df;

        public ConfiguracoesDal(ClientCoreDBContext db)
        {
            df = db;
        }

        public void Delete(long id)
        {
            throw new NotImplementedException();
        }
        public void Delete(Configuracoes bmd)
        {
            throw new NotImplementedException();
        }
        public void Delete(int id)
        {
            throw new NotImplementedException();
        }

        public IList<Configuracoes> GetAll()
        {
            throw new NotImplementedException();
        }

        public Configuracoes? GetBydId(int id)
        {
            throw new NotImplementedException();
        }

        public Configuracoes GetConfiguracoes()
        {
            // Returns null when the table is empty, even though the return type is not nullable.
            // No ordering is applied, so with several rows the database decides which one is
            // returned.
            return df.configuracoes.FirstOrDefault();
        }
        public async Task<Configuracoes?> GetConfiguracoesAsync()
        {
            return await df.configuracoes.FirstOrDefaultAsync();
        }
        public IQueryable<Configuracoes> GetQuery()
        {
            throw new NotImplementedException();
        }

        public string GetVersao()
        {
            // Projects only the versao column, so no entity is loaded or tracked; an empty table
            // yields null.
            return df.configuracoes.Select(x => x.versao).FirstOrDefault();
        }
        public void Save(Configuracoes dto)
        {
            throw new NotImplementedException();
        }
        public void Update(Configuracoes configuracoes)
        {
            df.Update(configuracoes);
            df.SaveChanges();
        }
        public async Task UpdateAsync(Configuracoes configuracoes)
        {
            df.configuracoes.Update(configuracoes);
            await df.SaveChangesAsync();
        }

    }
}
