using System;

namespace Client.Common.Exceptions
{
    /// <summary>
    /// The cloud API answered that the token expired or is invalid; a new login follows.
    /// </summary>
    public class ExpiredTokenException : Exception
    {
        public ExpiredTokenException() { }

        public ExpiredTokenException(string message) : base(message) { }
    }
}
