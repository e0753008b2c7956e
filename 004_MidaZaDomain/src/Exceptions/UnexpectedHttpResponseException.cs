/*
 * Exception subclass carrying only a message; excluded from code coverage measurement.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Exceptions
{
    [ExcludeFromCodeCoverage]
    public class UnexpectedHttpResponseException : Exception
    {
        public UnexpectedHttpResponseException(string message) : base(message)
        {
        }
    }
}
