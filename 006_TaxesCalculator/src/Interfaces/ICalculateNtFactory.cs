/*
 * Returns the ICalculateNT to use for a given DadosEmissor.
 */
using MidaZa.Domain.Models.Config;

namespace TaxesCalculator.Interfaces
{
    public interface ICalculateNtFactory
    {
        ICalculateNT Get(DadosEmissor dadosEmissor);
    }
}
