using MidaZa.Domain.Models;

namespace Client.BLL.Produtos
{
    /// <summary>
    /// Sends a note kept in contingency (autorizacoesPendentes) by its id.
    /// </summary>
    public interface IAutorizaContingencia
    {
        RetornoPadrao AutorizaContingencia(long idContingencia);
    }
}
