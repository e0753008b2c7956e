/*
 * Base request model that carries only a settable CNPJ.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models
{
    [ExcludeFromCodeCoverage]
    public class RequestBase
    {
        public string Cnpj { get; set; }
    }
}
