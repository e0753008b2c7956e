namespace MidaZa.Common.Infrastructure.HttpClientEvo.Interfaces
{
    /// <summary>
    /// Authentication handler of the Belvitia client.
    /// </summary>
    public interface IBelvitiaAuthenticateHandler : IAuthenticateHandler
    {
    }
}
