/*
 * Settings split into a basic pair, receive quantity and wait interval in seconds, and a full set
 * that adds connection string, retry, dequeue Mode, prefetch, subscription names and timeout.
 */
using System;
using System.Collections.Generic;
using MidaZa.Domain.Models;

namespace MidaZa.Domain.Interfaces
{
    public interface ITopicSettingsBasic
    {
        int ReceiveQuantity { get; }

        int ReceiveWaitIntervalInSeconds { get; }
    }

    public interface ITopicSettings : ITopicSettingsBasic
    {
        string ConnectionString { get; }

        IExponentialRetry ExponentialRetryTopic { get; }

        Mode ListenerDequeueMode { get; }

        int PrefetchCount { get; }

        IEnumerable<string> SubscriptionNames { get; }

        TimeSpan Timeout { get; }
    }
}
