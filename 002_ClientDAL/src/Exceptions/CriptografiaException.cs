using System;

namespace Client.DAL.Exceptions
{
    /// <summary>
    /// Raised when a value cannot be encrypted or decrypted.
    /// </summary>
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
