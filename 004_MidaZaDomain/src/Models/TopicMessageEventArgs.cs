/*
 * Wraps one received topic message. The id, typed payload, session, dequeue count, properties and
 * label are fixed at construction, while HandledMessage and MessageDestination are set by the
 * handler.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models
{
	[ExcludeFromCodeCoverage]
	public sealed class TopicMessageEventArgs<TPayload>
	{
		private const string _deadLetterReasonKey = "DeadLetterReason";

		public string DeadLetterReason { get; private set; }

		public int DequeueCount { get; }

		public TPayload EventData { get; }

		/// <summary>
		/// Sets the destination and the reason together. Assigning MessageDestination directly
		/// afterwards does not clear the reason.
		/// </summary>
		public void FlagToDeadLetter(string reason)
		{
			MessageDestination = MessageDestination.DeadLetter;
			DeadLetterReason = reason;
		}

		public bool HandledMessage { get; set; }

		public string Id { get; }

		public MessageDestination MessageDestination { get; set; }

		public IReadOnlyDictionary<string, object> Properties { get; }

		public string SessionId { get; }

		public string SubjectLabel { get; }

		public TopicMessageEventArgs(
			string id,
			TPayload data,
			string sessionId,
			int dequeueCount,
			IReadOnlyDictionary<string, object> properties,
			string subjectLabel)
		{
			Id = id;
			EventData = data;
			SessionId = sessionId;
			DequeueCount = dequeueCount;
			Properties = properties;
			SubjectLabel = subjectLabel;

			// Properties may be null. When they hold the "DeadLetterReason" key, its value becomes
			// the initial reason through ToString; a null value leaves the reason null.
			if (Properties != null &&
				Properties.TryGetValue(_deadLetterReasonKey, out var _deadLetterReason))
			{
				DeadLetterReason = _deadLetterReason?.ToString();
			}
		}
	}
}
