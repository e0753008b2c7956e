/*
 * Outer body of the portal login request, serialized as an Input object.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Common.Infrastructure.HttpClientEvo.Models
{
    [ExcludeFromCodeCoverage]
    public class PortalAuthenticateRequest
    {
        public PortalInputRequest Input { get; set; }
    }
}
