using System;

namespace Client.Common.Exceptions
{
    /// <summary>
    /// The SAT refused the signature of the commercial application; the sale is sent again.
    /// </summary>
    public class AssinaturaSatInvalidaException : Exception
    {
        public AssinaturaSatInvalidaException() { }

        public AssinaturaSatInvalidaException(string message) : base(message) { }
    }
}
