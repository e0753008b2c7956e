/*
 * Two strings, CNPJ and idCadIntTran, with no format checks; both start null.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class InfIntermed
    {
        public string CNPJ { get; set; }

        public string idCadIntTran { get; set; }
    }
}
