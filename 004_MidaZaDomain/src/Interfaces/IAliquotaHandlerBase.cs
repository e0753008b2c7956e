/*
 * Interface with two overloads that report whether any item in a collection of IItemNFCe needs
 * calculation.
 */
#nullable disable
using System.Collections.Generic;

namespace MidaZa.Domain.Interfaces
{
    public interface IAliquotaHandlerBase
    {
        bool HasAnyItemToCalculate(ICollection<IItemNFCe> items);
        /// <summary>
        /// Same check, but also takes the issuer's DadosEmissor for implementations to use.
        /// </summary>
        bool HasAnyItemToCalculate(ICollection<IItemNFCe> items, Models.Config.DadosEmissor dadosEmissor);
    }
}
