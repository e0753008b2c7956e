/*
 * Exception for a cnpj with no registered note number and series number; the message is the fixed
 * text, a space, then the cnpj, and it keeps the passed exception as the cause.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Exceptions
{
    [ExcludeFromCodeCoverage]
    public class NoteNumberNotFoundException : Exception
    {
        private const string _errorMessage = "Cadastro do número de nota e número de série não encontrado para o cnpj:";
        public NoteNumberNotFoundException(string cnpj, Exception exception)
            : base($"{_errorMessage} {cnpj}", exception)
        {
        }
    }
}
