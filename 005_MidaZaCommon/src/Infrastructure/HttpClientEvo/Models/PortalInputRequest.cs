/*
 * Inner login body, holding the portal key as Chave.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Common.Infrastructure.HttpClientEvo.Models
{
    [ExcludeFromCodeCoverage]
    public class PortalInputRequest
    {
        public string Chave { get; set; }
    }
}
