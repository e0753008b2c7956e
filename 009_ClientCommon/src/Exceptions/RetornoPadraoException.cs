using System;
using MidaZa.Domain.Models;

namespace Client.Common.Exceptions
{
    /// <summary>
    /// Carries the answer that the operation gives back to its caller.
    /// </summary>
    public class RetornoPadraoException : Exception
    {
        public RetornoPadraoException(RetornoPadrao retornoPadrao) : base(retornoPadrao?.xMotivo)
        {
            RetornoPadrao = retornoPadrao;
        }

        public RetornoPadrao RetornoPadrao { get; }
    }
}
