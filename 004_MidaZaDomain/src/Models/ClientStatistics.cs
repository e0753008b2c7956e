/*
 * Mutable statistics for a client: a success count and the time of the last successful response.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models
{
    [ExcludeFromCodeCoverage]
    public class ClientStatistics
    {
        public DateTime LastSuccessfulResponseTime { get; set; }

        public int NumberOfRequestsCompletedSuccessfully { get; set; }
    }
}
