using System;

namespace Client.Common.Exceptions
{
    /// <summary>
    /// The cloud API refused the user name or the password.
    /// </summary>
    public class InvalidUsernamePasswordException : Exception
    {
        public InvalidUsernamePasswordException() { }

        public InvalidUsernamePasswordException(string message) : base(message) { }
    }
}
