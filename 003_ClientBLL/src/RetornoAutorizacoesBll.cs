/*
 * Implements IRetornoAutorizacoesBll as a direct pass-through to RetornoAutorizacoesDal: update,
 * delete by integer id, an unexecuted query, and insert through Novo_Registro. Salvar returns that
 * call's result.
 */
using Client.BLL.Interfaces;
using Client.BMD;
using Client.BMD.Context;
using Client.DAL;
using System.Linq;

namespace Client.BLL
{
    public class RetornoAutorizacoesBll : IRetornoAutorizacoesBll
    {

        private readonly RetornoAutorizacoesDal _dalRetorno;

        public RetornoAutorizacoesBll(ClientCoreDBContext db)
        {
            _dalRetorno = new RetornoAutorizacoesDal(db);
        }

        public void AtualizarRetornoAutorizacoes(RetornoAutorizacoes nota)
        {
            _dalRetorno.Update(nota);
        }

        public void ExcluirRetornoAutorizacoes(int id_nota)
        {
            _dalRetorno.Delete(id_nota);
        }

        public IQueryable<RetornoAutorizacoes> GetRetornoAutorizacoes()
        {
            return _dalRetorno.GetQuery();
        }

        public RetornoAutorizacoes Salvar(RetornoAutorizacoes nota)
        {
            return _dalRetorno.Novo_Registro(nota);
        }
    }
}
