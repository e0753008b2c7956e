using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Config
{
    /// <summary>
    /// Identifies repeated requests of one issuer for one note; its text is the cache key.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ConsumoIndevidoKey
    {
        public string Chave { get; set; }
        public string Cnpj { get; set; }

        public override string ToString() => $"{Cnpj}-{Chave}";
    }
}
