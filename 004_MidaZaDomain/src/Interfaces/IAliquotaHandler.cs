/*
 * Async contract that takes a selective-tax formula, an IBS/CBS formula, a UF and an IBGE
 * municipality code, and returns no value.
 */
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces
{
    public interface IAliquotaHandler
    {
        Task EnrichAsync(ImpostoSeletivoFormula seletivoFormula, ImpostoIbsCbsFormula ibsCbsFormula, string uf, int codigoIbgeMunicipio);
    }
}
