/*
 * Marks content as cacheable or not and carries an identifier string for a custom time-to-live.
 */
namespace MidaZa.Domain.Interfaces
{
    public interface IOutputCacheContent
    {
        string CustomTimeToLiveIdentifier { get; set; }

        bool IsCacheable { get; set; }
    }
}
