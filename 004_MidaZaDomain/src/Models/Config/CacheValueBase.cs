using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Config
{
    /// <summary>
    /// Base of the configuration values kept in the shared cache.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public abstract class CacheValueBase
    {
    }
}
