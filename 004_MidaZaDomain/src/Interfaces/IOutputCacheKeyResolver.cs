/*
 * Resolve takes no arguments, so any key must come from the implementation's own state.
 */
namespace MidaZa.Domain.Interfaces
{
    public interface IOutputCacheKeyResolver
    {
        string Resolve();
    }
}
