using System;
using System.IO;
using Client.Tools.Extensions;
using Client.Tools.IO;

namespace Client.DAL.Helpers
{
    /// <summary>
    /// Writes the data layer's log lines to a daily file in this machine's log folder.
    /// </summary>
    public static class LogHelper
    {
        private static readonly object _lock = new object();

        /// <summary>
        /// Appends one line. With gravaDataHora the line starts with the time it was written.
        /// A failure to write is swallowed, so logging never stops the caller.
        /// </summary>
        public static void GravaLog(string thread, string origem, string mensagem, bool gravaDataHora)
        {
            try
            {
                var pasta = PathExtensions.CombineOSPlatform(AppDirectories.Log, Environment.MachineName);
                var linha = (gravaDataHora ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " : "") + $"[{thread}] {origem} {mensagem}";
                lock (_lock)
                {
                    Directory.CreateDirectory(pasta);
                    File.AppendAllText(PathExtensions.CombineOSPlatform(pasta, $"ClientDAL_{DateTime.Today:yyyyMMdd}.log"), linha + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
