/*
 * Send side of a topic. Payloads go out with an optional label and schedule, and each send returns
 * a string and defaults sendToFailoverOnError to true. Subscribers are reached by name through the
 * indexer or listed through Subscribers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces
{
    public interface ITopic<TName, TPayload> : IDisposable
    {
        ITopicSubscriber<TPayload> this[string subscriberName] { get; }

        Task<string> EnqueueAsync(TPayload payload, bool sendToFailoverOnError = true);

        Task<string> EnqueueAsync(TPayload payload, string label, bool sendToFailoverOnError = true);

        Task<string> EnqueueAsync(TPayload payload, string label, TimeSpan enqueueSchedule, bool sendToFailoverOnError = true);

        IEnumerable<ITopicSubscriber<TPayload>> Subscribers { get; }
    }
}
