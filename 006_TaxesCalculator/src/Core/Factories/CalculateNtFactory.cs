/*
 * Returns the NT 2025.002 handler matching an issuer's flags, or the default handler when neither
 * flag is set.
 */
using MidaZa.Domain.Models.Config;
using System;
using TaxesCalculator.Core.Handlers;
using TaxesCalculator.Interfaces;

namespace TaxesCalculator.Core.Factories
{
    public class CalculateNtFactory : ICalculateNtFactory
    {
        public ICalculateNT Get(DadosEmissor dadosEmissor)
        {
            if (dadosEmissor is null)
                throw new ArgumentNullException(nameof(dadosEmissor));

            // The 1.30 flag is checked first, so it wins when both flags are set.
            if (dadosEmissor.Utiliza_NT_2025_002_v1_30)
                return new CalculateNT2025002V130();
            if (dadosEmissor.Utiliza_NT_2025_002_v1_20)
                return new CalculateNT2025002V120();

            return new CalculateNT2025002Default();
        }
    }
}
