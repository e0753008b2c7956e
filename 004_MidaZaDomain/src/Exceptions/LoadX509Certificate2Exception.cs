/*
 * Raised when the issuer's certificate cannot be loaded, always wrapping the cause as the inner
 * exception. One constructor uses a fixed Portuguese message, and the other takes the caller's own
 * message.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Exceptions
{
    /// <summary>
    /// The issuer's certificate could not be loaded from the cache.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LoadX509Certificate2Exception : Exception
    {
        private const string _errorMessage = "Não foi possível carregar o certificado do emissor.";

        public LoadX509Certificate2Exception(Exception innerException) : base(_errorMessage, innerException)
        {
        }

        public LoadX509Certificate2Exception(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
