/*
 * EventLoggerData bundles a context, a message and a payload of any shape into one log event.
 * Nothing gives a value that stands for the absence of a result.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Logger
{
    [ExcludeFromCodeCoverage]
    public class EventLoggerData
    {
        public string Context { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Declared dynamic, so member access on the payload is resolved at run time and fails
        /// there rather than at compile time.
        /// </summary>
        public dynamic Payload { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class Nothing {
        /// <summary>
        /// Each read builds a new instance, so two reads never return the same object.
        /// </summary>
        public static Nothing DoNothing { get => new Nothing(); }
    }
}
