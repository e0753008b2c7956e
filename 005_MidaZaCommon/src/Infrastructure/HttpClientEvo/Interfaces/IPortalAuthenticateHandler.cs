namespace MidaZa.Common.Infrastructure.HttpClientEvo.Interfaces
{
    /// <summary>
    /// Authentication handler of the Portal client.
    /// </summary>
    public interface IPortalAuthenticateHandler : IAuthenticateHandler
    {
    }
}
