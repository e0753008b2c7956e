namespace Client.Common.Interfaces
{
    /// <summary>
    /// Log of one request; the arguments are written after the message.
    /// </summary>
    public interface IScoppedLoggerClient
    {
        void LogInformation(string message, params object[] args);
    }
}
