using System;

namespace Client.Common.Interfaces
{
    /// <summary>
    /// Log of the client. The optional object is written as JSON after the message; indentado false
    /// keeps it on one line. methodName names the operation that wrote the line.
    /// </summary>
    public interface ILoggerAdapter
    {
        void LogAsDebug(string message, object data = null, bool indentado = true, string methodName = null);

        void LogAsTrace(string message, object data = null, bool indentado = true, string methodName = null);

        void LogAsInformation(string message, object data = null, bool indentado = true, string methodName = null);

        void LogAsError(Exception exception, string message, string methodName = null);

        void LogAsError(Exception exception, string message, object data, bool indentado = true, string methodName = null);
    }
}
