/*
 * Wraps a received queue message. The id, payload, session, dequeue count and properties are fixed
 * at construction, while MessageDestination and DeadLetterReason can change. The constructor seeds
 * DeadLetterReason from a DeadLetterReason property when one exists. FlagToDeadLetter routes the
 * message to the dead-letter destination and replaces any earlier reason.
 */
using System.Collections.Generic;

namespace MidaZa.Domain.Models
{
    public sealed class MessageEventArgs<TPayload>
    {
        private const string _deadLetterReasonKey = "DeadLetterReason";

        public string DeadLetterReason { get; private set; }

        public int DequeueCount { get; }

        public TPayload EventData { get; }

        public void FlagToDeadLetter(string reason)
        {
            this.MessageDestination = MessageDestination.DeadLetter;
            this.DeadLetterReason = reason;
        }

        public string Id { get; }

        public MessageDestination MessageDestination { get; set; }

        public MessageEventArgs(string id, TPayload data, string sessionId, int dequeueCount, IReadOnlyDictionary<string, object> properties)
        {
            Id = id;
            EventData = data;
            SessionId = sessionId;
            DequeueCount = dequeueCount;
            Properties = properties;

            if (Properties != null && Properties.TryGetValue(_deadLetterReasonKey, out object _deadLetterReason))
            {
                // If the key is present with a null value, the reason stays null.
                DeadLetterReason = _deadLetterReason?.ToString();
            }
        }

        public IReadOnlyDictionary<string, object> Properties { get; }

        public string SessionId { get; }
    }
}
