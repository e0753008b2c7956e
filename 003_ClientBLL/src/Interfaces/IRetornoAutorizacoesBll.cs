/*
 * Saves and updates RetornoAutorizacoes and exposes them as an IQueryable that callers filter
 * further.
 */
using Client.BMD;
using System.Linq;

namespace Client.BLL.Interfaces
{
    public interface IRetornoAutorizacoesBll
    {
        void AtualizarRetornoAutorizacoes(RetornoAutorizacoes nota);

        IQueryable<RetornoAutorizacoes> GetRetornoAutorizacoes();

        RetornoAutorizacoes Salvar(RetornoAutorizacoes nota);
    }
}
