/*
 * JSON shape of a portal login reply; PortalAuthenticate reads only Token.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Common.Infrastructure.HttpClientEvo.Models
{
    [ExcludeFromCodeCoverage]
    public class PortalAuthResponse
    {
        public string Token { get; set; }
        public DateTime ExpiraEm { get; set; }
    }
}
