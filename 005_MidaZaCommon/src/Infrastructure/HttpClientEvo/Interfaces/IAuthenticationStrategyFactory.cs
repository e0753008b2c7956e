/*
 * Resolves, by client name, an authentication strategy and a cache key.
 */
namespace MidaZa.Common.Infrastructure.HttpClientEvo.Interfaces
{
    public interface IAuthenticationStrategyFactory
    {
        IAuthenticationStrategy GetStrategy(string clientName);

        string GetCacheKey(string clientName);
    }
}
