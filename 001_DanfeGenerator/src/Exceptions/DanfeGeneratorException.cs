/*
 * Exception type for the generator; its three constructors pass nothing, a message, or a message
 * plus an inner exception straight to Exception.
 */
using System;

namespace DanfeGenerator.Exceptions
{
    public class DanfeGeneratorException : Exception
    {
        public DanfeGeneratorException() : base()
        {

        }

        public DanfeGeneratorException(string message) : base(message)
        {

        }

        public DanfeGeneratorException(string message, Exception exception) : base(message, exception)
        {

        }
    }
}
