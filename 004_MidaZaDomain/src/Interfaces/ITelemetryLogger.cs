/*
 * Telemetry sink that takes typed event data, exceptions tagged with a class type TContext and
 * optional string properties, and plain trace messages.
 */
using System;
using System.Collections.Generic;

namespace MidaZa.Domain.Interfaces
{
    public interface ITelemetryLogger
    {
        void AddEventData<T>(string eventDescription, T data);

        void AddException<TContext>(Exception ex, IDictionary<string, string> traceProperties = null) where TContext : class;

        void AddTrack(string message);
    }
}
