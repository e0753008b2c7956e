using System;

namespace MidaZa.Domain.Interfaces
{
    /// <summary>
    /// Logger the host hands in; entries written after BeginScope carry that scope id.
    /// </summary>
    public interface IScoppedLogger
    {
        IDisposable BeginScope(string scopeId);

        void LogError(Exception ex);

        void LogInformation(string eventName, object data);

        void LogTrace(string eventName, object data);
    }

    /// <summary>
    /// T names the class the entries are logged under.
    /// </summary>
    public interface IScoppedLogger<T> : IScoppedLogger
    {
    }
}
