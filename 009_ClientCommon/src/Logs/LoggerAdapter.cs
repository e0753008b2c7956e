/*
 * Appends log lines to one file per machine and per day, under a lock shared by the whole process.
 * Every level method goes through Write, which formats the line, adds the data as text or JSON,
 * and creates the folder when it is missing.
 */
using System;
using System.IO;
using Client.Common.Interfaces;
using Newtonsoft.Json;

namespace Client.Common.Logs
{
    /// <summary>
    /// Writes the client's log into the log folder given, one subfolder per machine and one file per
    /// day (yyyyMMdd.log). Lines carry the time, the level, the method name and the message, with the
    /// object as JSON after it.
    /// </summary>
    public class LoggerAdapter : ILoggerAdapter, IScoppedLoggerClient
    {
        /// <summary>
        /// The lock is static, so every instance in this process shares it and lines from different
        /// adapters do not interleave within one file.
        /// </summary>
        private static readonly object Lock = new();
        private readonly string _folder;

        public LoggerAdapter(string logFolder)
        {
            _folder = Path.Combine(logFolder, Environment.MachineName);
        }

        /// <summary>
        /// The file name is worked out at each write from local time, so lines written after
        /// midnight go to the next day's file.
        /// </summary>
        public string CurrentFile => Path.Combine(_folder, DateTime.Now.ToString("yyyyMMdd") + ".log");

        private void Write(string level, string message, object data, bool indentado, string methodName)
        {
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}]" +
                       (string.IsNullOrEmpty(methodName) ? "" : $" {methodName}:") + " " + message;

            if (data != null)
            {
                // A string is appended as it is, without JSON quoting; other objects are
                // serialized, skipping reference loops.
                line += " " + (data as string ?? JsonConvert.SerializeObject(data,
                    indentado ? Formatting.Indented : Formatting.None,
                    new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }));
            }

            lock (Lock)
            {
                Directory.CreateDirectory(_folder);
                File.AppendAllText(CurrentFile, line + Environment.NewLine);
            }
        }

        public void LogAsDebug(string message, object data = null, bool indentado = true, string methodName = null) =>
            Write("DEBUG", message, data, indentado, methodName);

        public void LogAsTrace(string message, object data = null, bool indentado = true, string methodName = null) =>
            Write("TRACE", message, data, indentado, methodName);

        public void LogAsInformation(string message, object data = null, bool indentado = true, string methodName = null) =>
            Write("INFO", message, data, indentado, methodName);

        /// <summary>
        /// The exception's ToString, including its stack trace, follows the message on a new line.
        /// </summary>
        public void LogAsError(Exception exception, string message, string methodName = null) =>
            Write("ERROR", message + Environment.NewLine + exception, null, false, methodName);

        public void LogAsError(Exception exception, string message, object data, bool indentado = true, string methodName = null) =>
            Write("ERROR", message + Environment.NewLine + exception, data, indentado, methodName);

        /// <summary>
        /// Arguments are joined by spaces, so ("saved", 3) writes "saved 3", and null elements
        /// print as empty.
        /// </summary>
        public void LogInformation(string message, params object[] args) =>
            Write("INFO", message + (args == null || args.Length == 0 ? "" : " " + string.Join(" ", args)), null, false, null);
    }
}
