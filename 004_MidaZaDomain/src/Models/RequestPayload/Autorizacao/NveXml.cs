/*
 * Wrapper that holds one NVE string. ItemNFCe keeps a sequence of these.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class NveXml
    {
        public string NVE { get; set; }
    }
}
