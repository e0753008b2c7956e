/*
 * Generic repository for any NotaEntityBase subtype, keyed like INotaFixerRepository by cnpj,
 * numero, serie and idproduto. The second InsertOrUpdateAsync overload adds a Snapshot mode
 * argument.
 */
using System.Threading.Tasks;
using MidaZa.Domain.Models;

namespace MidaZa.Domain.Interfaces
{
    public interface INotaRepository<TNotaEntity> where TNotaEntity : NotaEntityBase
    {
        Task<TNotaEntity> FindByKeyAsync(string cnpj, long numero, string serie, int idproduto);

        Task InsertOrUpdateAsync(TNotaEntity nota);

        Task InsertOrUpdateAsync(TNotaEntity nota, Snapshot mode);

        Task<bool> RemoveAsync(string cnpj, long numero, string serie, int idproduto);
    }
}
