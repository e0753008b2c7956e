/*
 * Exception type signalling that an issuer does not exist, offering the three usual exception
 * constructors.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Common.Infrastructure.HttpClientEvo.Exceptions
{
    [ExcludeFromCodeCoverage]
    public class IssuerDoesNotExistException : Exception
    {
        public IssuerDoesNotExistException(string message) : base(message)
        {
        }

        public IssuerDoesNotExistException()
        {
        }

        public IssuerDoesNotExistException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
