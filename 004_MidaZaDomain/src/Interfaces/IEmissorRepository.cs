/*
 * Async lookup of linked emitter data by cnpj; the result is a sequence, so several records can
 * match.
 */
using MidaZa.Domain.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces
{
    public interface IEmissorRepository
    {
        Task<IEnumerable<DadosEmissorVinculado>> FindEmissorVinculadoByCnpjAsync(string cnpj);
    }
}
