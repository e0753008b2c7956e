/*
 * Exception type for a rejected username or password, offering the three usual exception
 * constructors.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Common.Infrastructure.HttpClientEvo.Exceptions
{
    [ExcludeFromCodeCoverage]
    public class InvalidUsernamePasswordException : Exception
    {
        public InvalidUsernamePasswordException(string message) : base(message)
        {
        }

        public InvalidUsernamePasswordException()
        {
        }

        public InvalidUsernamePasswordException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
