/*
 * Implements IRetornoConsultaBll by delegating every RetornoConsulta operation to
 * RetornoConsultaDal. Salvar returns the Novo_Registro result, and GetRetornoConsulta hands out
 * the query so callers can compose further filtering on it.
 */
using Client.BLL.Interfaces;
using Client.BMD;
using Client.BMD.Context;
using Client.DAL;
using System.Linq;

namespace Client.BLL
{
    public class RetornoConsultaBll : IRetornoConsultaBll
    {

        private readonly RetornoConsultaDal _dalRetorno;

        public RetornoConsultaBll(ClientCoreDBContext db)
        {
            _dalRetorno = new RetornoConsultaDal(db);
        }

        public void AtualizarRetornoConsulta(RetornoConsulta nota)
        {
            _dalRetorno.Update(nota);
        }

        public void ExcluirRetornoConsulta(int id_nota)
        {
            _dalRetorno.Delete(id_nota);
        }

        public IQueryable<RetornoConsulta> GetRetornoConsulta()
        {
            return _dalRetorno.GetQuery();
        }

        public RetornoConsulta Salvar(RetornoConsulta nota)
        {
            return _dalRetorno.Novo_Registro(nota);
        }
    }
}
