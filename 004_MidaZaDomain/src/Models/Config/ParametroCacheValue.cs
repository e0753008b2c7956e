using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Config
{
    /// <summary>
    /// A configuration parameter's value as kept in the cache, always as text.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ParametroCacheValue : CacheValueBase
    {
        public string Valor { get; set; }
    }
}
