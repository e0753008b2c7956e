/*
 * CanWrite lets a caller filter by LogLevel; Write takes a scope id, a message, an exception and
 * params format arguments.
 */
using System;
using Microsoft.Extensions.Logging;

namespace MidaZa.Domain.Interfaces
{
    public interface ILogTarget
    {
        bool CanWrite(LogLevel currentLevel);

        void Write(string scopeId, string message, Exception ex, params object[] args);
    }
}
