using System;

namespace Client.Common.Exceptions
{
    /// <summary>
    /// The cloud API could not read the login payload encrypted with the stored public key.
    /// </summary>
    public class InvalidPublicKeyException : Exception
    {
        public InvalidPublicKeyException() { }

        public InvalidPublicKeyException(string message) : base(message) { }
    }
}
