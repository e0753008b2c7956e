/*
 * Exception subclass carrying only a message; excluded from code coverage measurement.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Exceptions
{
    [ExcludeFromCodeCoverage]
    public class TokenValidationException : Exception
    {
        public TokenValidationException(string message) : base(message)
        {
        }
    }
}
