/*
 * Settings bag carrying the Belvitia and portal base addresses, the credential and the portal key.
 * It also holds the timeouts, in seconds, for HTTP calls and cached tokens.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;

namespace MidaZa.Common.Infrastructure.HttpClientEvo.Models
{
    [ExcludeFromCodeCoverage]
    public class HttpClientConfiguration
    {
        public Uri BaseAddress { get; set; }
        public Uri PortalBaseAddress { get; set; }
        public NetworkCredential Credential { get; set; }
        public int TimeoutHttpClientInSeconds { get; set; }
        public int TimeoutMemoryCacheInSeconds { get; set; }
        public string PortalKey { get; set; }
    }
}
