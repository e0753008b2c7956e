/*
 * The repeat count and its limit, as ConsumoIndevido.ConsumoIndevidoQuantities copies them.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Config
{
    [ExcludeFromCodeCoverage]
    public class ConsumoIndevidoQuantities
    {
        public int MaxTries { get; set; }
        public int Quantity { get; set; }
    }
}
