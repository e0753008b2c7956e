namespace MidaZa.Common.Infrastructure.HttpClientEvo.Interfaces
{
    /// <summary>
    /// Chooses the authentication handler from a handler-type name taken from configuration.
    /// </summary>
    public interface IAuthenticateHandlerFactory
    {
        /// <summary>
        /// Cria Handler de acordo com a configuração.
        /// </summary>
        /// <param name="handlerType">Tipo da configuração.</param>
        /// <returns>Handler específico para a configuração.</returns>
        IAuthenticateHandler CreateHandler(string handlerType);
    }
}
