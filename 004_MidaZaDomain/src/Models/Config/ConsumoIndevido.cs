using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Config
{
    /// <summary>
    /// How many times a request was repeated, against how many it may be.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ConsumoIndevido : ConsumoIndevidoKey
    {
        public int MaxTries { get; set; }
        public int Quantity { get; set; }

        public ConsumoIndevidoQuantities ConsumoIndevidoQuantities =>
            new ConsumoIndevidoQuantities { Quantity = Quantity, MaxTries = MaxTries };
    }
}
