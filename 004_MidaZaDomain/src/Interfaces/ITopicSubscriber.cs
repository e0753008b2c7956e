/*
 * A handler receives the subscriber name with each TopicMessageEventArgs. A subscriber keeps
 * separate handler slots for normal and dead-letter messages, and its attach methods and most
 * configure methods return the subscriber so calls can chain.
 */
using System;
using System.Threading.Tasks;
using MidaZa.Domain.Models;

namespace MidaZa.Domain.Interfaces
{
    public interface ITopicSubscriberEventHandler<TPayload>
    {
        Task OnReceiveAsync(string subscriberName, TopicMessageEventArgs<TPayload> args);
    }

    public interface ITopicSubscriber<TPayload> : IDisposable
    {
        ITopicSubscriber<TPayload> AttachDeadLetterEventHandler(ITopicSubscriberEventHandler<TPayload> handler);

        ITopicSubscriber<TPayload> AttachEventHandler(ITopicSubscriberEventHandler<TPayload> handler);

        /// <summary>
        /// Quantity, wait interval and skip condition are given as functions of a string, not as
        /// fixed values.
        /// </summary>
        ITopicSubscriber<TPayload> ConfigureReceiveQuantity(Func<string, int> value);

        /// <summary>
        /// This returns void, so it cannot sit mid-chain; the same holds for the wait-interval
        /// variant.
        /// </summary>
        void ConfigureReceiveQuantityTopicSettings(Func<string, int> value);

        ITopicSubscriber<TPayload> ConfigureReceiveWaitInterval(Func<string, TimeSpan> value);

        void ConfigureReceiveWaitIntervalTopicSettings(Func<string, TimeSpan> value);

        ITopicSubscriber<TPayload> ConfigureWhenSkipReceive(Func<string, bool> value);

        string Name { get; }

        void StartDeadLetterReceive();

        void StartReceive();
    }
}
