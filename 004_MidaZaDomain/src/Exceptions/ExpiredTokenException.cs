/*
 * Exception subclass carrying only a message; excluded from code coverage measurement.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Exceptions
{
    [ExcludeFromCodeCoverage]
    public class ExpiredTokenException : Exception
    {
        public ExpiredTokenException(string message) : base(message)
        {
        }
    }
}
