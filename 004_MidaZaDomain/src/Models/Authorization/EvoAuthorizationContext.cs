/*
 * Read-only bundle of a DadosNFCe request, its RetornoPadrao result and an error string, set once
 * by the constructor, which stores nulls as given.
 */
using System.Diagnostics.CodeAnalysis;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;

namespace MidaZa.Domain.Models.Authorization
{
    [ExcludeFromCodeCoverage]
    public class EvoAuthorizationContext
    {
        public DadosNFCe Request { get; }
        public RetornoPadrao Result { get; }
        public string Error { get; }
        public EvoAuthorizationContext(DadosNFCe request, RetornoPadrao result, string error)
        {
            Request = request;
            Result = result;
            Error = error;
        }
    }
}
