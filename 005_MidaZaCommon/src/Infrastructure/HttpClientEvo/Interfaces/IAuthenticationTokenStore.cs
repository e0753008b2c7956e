/*
 * Stores, reads and removes typed tokens by key, with an optional expiration in seconds.
 */
namespace MidaZa.Common.Infrastructure.HttpClientEvo.Interfaces
{
    public interface IAuthenticationTokenStore
    {
        T GetAuthenticateToken<T>(string key);

        void RemoveAuthenticateToken(string key);

        void SetAuthenticateToken<T>(T token, int expirationTimeSeconds, string key);

        void SetAuthenticateToken<T>(T token, string key);
    }
}
