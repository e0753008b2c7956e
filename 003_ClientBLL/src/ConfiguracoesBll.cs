/*
 * Reads and updates the configuration record through a DAL on the caller's context, in both
 * blocking and async forms, and maps the stored manufacturer code to a name.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.Common.Models;
using Client.DAL;
using System.Threading.Tasks;

namespace Client.BLL
{
    public class ConfiguracoesBll
    {
        public ConfiguracoesBll(ClientCoreDBContext db)
        {
            _configuracoesDal = new ConfiguracoesDal(db);
        }

        private readonly ConfiguracoesDal _configuracoesDal;

        public string Fabricante()
        {
            // Reads the configuration and passes its fabricante value to
            // NomeFabricante.RetornaNomeFabricante to get the manufacturer's name.
            return NomeFabricante.RetornaNomeFabricante(_configuracoesDal.GetConfiguracoes().fabricante);
        }

        public Configuracoes GetConfiguracoes()
        {
            return _configuracoesDal.GetConfiguracoes();
        }

        public async Task<Configuracoes> GetConfiguracoesAsync()
        {
            return await _configuracoesDal.GetConfiguracoesAsync();
        }

        public void UpdateConfiguracoes(Configuracoes configuracoes)
        {
            // A null argument is ignored without error, so the caller gets no sign that nothing
            // was written; the async form below does the same.
            if (configuracoes != null)
            {
                _configuracoesDal.Update(configuracoes);
            }
        }

        public async Task UpdateConfiguracoesAsync(Configuracoes configuracoes)
        {
            if (configuracoes != null)
            {
                await _configuracoesDal.UpdateAsync(configuracoes);
            }
        }
    }
}
