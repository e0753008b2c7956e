/*
 * Generic disposable queue; TName appears in no member, so it only tells queue types apart.
 * Single-payload sends return a string, default sendToFailoverOnError to true and may add a delay
 * or a session id. EnqueueAndDequeueAsync returns a TPayload.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MidaZa.Domain.Models;

namespace MidaZa.Domain.Interfaces
{
    public interface IQueue<TName, TPayload> : IDisposable
    {
        void DequeueListener(Func<MessageEventArgs<TPayload>, Task> callback);

        /// <summary>
        /// Adds a maximum auto lock renewal duration, in minutes, to the plain listener overload.
        /// </summary>
        void DequeueListener(int maxAutoLockRenewalDurationMinutes, Func<MessageEventArgs<TPayload>, Task> callback);

        Task<TPayload> EnqueueAndDequeueAsync(TPayload objToSend);

        Task<TPayload> EnqueueAndDequeueAsync(TPayload objToSend, string sessionId);

        Task<string> EnqueueAsync(TPayload payload, bool sendToFailoverOnError = true);

        /// <summary>
        /// Unlike the single-payload overloads, the batch send returns no identifier and has no
        /// failover flag.
        /// </summary>
        Task EnqueueAsync(IEnumerable<TPayload> payloads);

        Task<string> EnqueueAsync(TPayload payload, TimeSpan scheduledEnqueueTime, bool sendToFailoverOnError = true);

        Task<string> EnqueueAsync(TPayload payload, string sessionId, bool sendToFailoverOnError = true);

        string Name { get; }

        string ReplyToQueueName { get; set; }
    }
}
