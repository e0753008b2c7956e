/*
 * Wraps a DAL built over the caller's database context to read, save, update and delete
 * communication records. It also stores an authentication token on the record that matches a URL.
 */
using Client.BLL.Interfaces;
using Client.BMD.Context;
using Client.DAL;
using System.Linq;

namespace Client.BLL
{
    public class ComunicacoesBll : IComunicacoesBll
    {
        public ComunicacoesBll(ClientCoreDBContext db)
        {
            _comunicacoesDal = new ComunicacoesDal(db);
        }

        private readonly ComunicacoesDal _comunicacoesDal;

        public void AtualizarComunicacao(BMD.Comunicacoes comunicacao)
        {
            _comunicacoesDal.Update(comunicacao);
        }

        public void DeleteAll()
        {
            _comunicacoesDal.DeleteAll();
        }

        public void Exclui_Comunicacao(long id)
        {
            _comunicacoesDal.Delete(id);
        }

        public System.Collections.Generic.IList<BMD.Comunicacoes> GetAll()
        {
            return _comunicacoesDal.GetAll();
        }

        /// <summary>
        /// Returns the same list as GetAll; no separate projection or filter is done here.
        /// </summary>
        public System.Collections.Generic.IList<BMD.Comunicacoes> GetComunicacoesDTO()
        {
            return _comunicacoesDal.GetAll();
        }

        public BMD.Comunicacoes GetLastComunicacao()
        {
            // Takes the first row of the DAL query, or null when the table is empty; this method
            // applies no ordering of its own.
            return _comunicacoesDal.GetQuery().FirstOrDefault();
        }

        public System.Linq.IQueryable<BMD.Comunicacoes> GetQuery()
        {
            return _comunicacoesDal.GetQuery();
        }

        /// <summary>
        /// Matches the URL by exact equality and updates only the first match; with no match it
        /// returns without writing anything. The token is stored as passed, and the authentication
        /// time follows it: a null, empty or whitespace token clears the time, while any other
        /// token stamps the local DateTime.Now.
        /// </summary>
        public void Salva_Token(string url, string token)
        {
            var comunicacoesDTO = _comunicacoesDal.GetQuery().FirstOrDefault(f => f.URL == url);
            if (comunicacoesDTO == null)
            {
                return;
            }

            comunicacoesDTO.token_autenticacao = token;

            if (string.IsNullOrWhiteSpace(token))
            {
                comunicacoesDTO.DataUltimaAutenticacao = null;
            }
            else
            {
                comunicacoesDTO.DataUltimaAutenticacao = System.DateTime.Now;
            }

            _comunicacoesDal.Update(comunicacoesDTO);
        }

        public void SalvarComunicacao(BMD.Comunicacoes comunicacao)
        {
            _comunicacoesDal.Save(comunicacao);
        }
    }
}
