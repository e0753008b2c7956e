/*
 * Connection and listener settings: separate exponential retry settings for queue and session use,
 * concurrent listener calls, dequeue Mode, prefetch count and a timeout.
 */
using System;
using MidaZa.Domain.Models;

namespace MidaZa.Domain.Interfaces
{
    public interface IQueueSettings
    {
        string ConnectionString { get; }

        IExponentialRetry ExponentialRetryQueue { get; }

        IExponentialRetry ExponentialRetrySession { get; }

        int ListenerConcurrentCalls { get; }

        Mode ListenerDequeueMode { get; }

        int PrefetchCount { get; }

        TimeSpan Timeout { get; }
    }
}
