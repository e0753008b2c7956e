/*
 * Read-only cache connection settings: primary and secondary connection strings, a failover
 * switch, timeouts and retry intervals named in milliseconds, a TimeSpan refresh wait, and a
 * worker thread count.
 */
using System;

namespace MidaZa.Domain.Interfaces
{
    public interface ICacheSettings
    {
        bool CreateWithFailOver { get; }
        int OperationsTimeoutInMilliseconds { get; }
        string PrimaryConnectionString { get; }
        int ReconnectRetryPolicyInMilliseconds { get; }
        string SecondaryConnectionString { get; }
        TimeSpan WaitIntervalToRefreshConnectionActive { get; }
        int WorkerThreads { get; }
    }
}
