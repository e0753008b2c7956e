/*
 * Looks up an external Nota either by cnpj, numero, serie and produto, or by a single
 * NotaRangeQuery.
 */
using System.Threading.Tasks;
using MidaZa.Domain.Models.External;

namespace MidaZa.Domain.Interfaces
{
    public interface IBelvitiaNotaReadOnlyDbRepository
    {
        Task<Nota> FindNotaAsync(string cnpj, long numero, string serie, int produto);

        Task<Nota> FindNotaByRangeAsync(NotaRangeQuery notaRangeQuery);
    }
}
