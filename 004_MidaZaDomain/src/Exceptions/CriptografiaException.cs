/*
 * Exception subclass carrying a message, optionally with the inner exception that caused it;
 * excluded from code coverage measurement.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Exceptions
{
    [ExcludeFromCodeCoverage]
    public class CriptografiaException : Exception
    {
        public CriptografiaException(string message) : base(message)
        {
        }

        public CriptografiaException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
