/*
 * Stores NotaFixerEntity records keyed by cnpj, numero, serie and idproduto. Insert and update
 * share one call, and RemoveAsync returns a bool.
 */
using System.Threading.Tasks;
using MidaZa.Domain.Models;

namespace MidaZa.Domain.Interfaces
{
    public interface INotaFixerRepository
    {
        Task<NotaFixerEntity> FindByKeyAsync(string cnpj, long numero, string serie, int idproduto);

        Task InsertOrUpdateAsync(NotaFixerEntity nota);

        Task<bool> RemoveAsync(string cnpj, long numero, string serie, int idproduto);
    }
}
