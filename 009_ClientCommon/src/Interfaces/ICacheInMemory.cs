namespace Client.Common.Interfaces
{
    /// <summary>
    /// Values kept in memory by key for a number of seconds. A missing or expired key gives the
    /// type's default.
    /// </summary>
    public interface ICacheInMemory
    {
        T GetCache<T>(string key);

        void SetCache<T>(T value, string key, int expirationSeconds);

        void RemoveCache(string key);
    }
}
