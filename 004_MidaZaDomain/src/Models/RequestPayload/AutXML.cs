/*
 * Request payload holding a CNPJ and a CPF as plain strings, with no logic.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload
{
    [ExcludeFromCodeCoverage]
    public class AutXML
    {
        public string CNPJ { get; set; }
        public string CPF { get; set; }
    }
}
