using System;
using System.IO;
using Client.Tools.Extensions;

namespace Client.Tools.IO
{
    /// <summary>
    /// Folders the client works with. Everything lives under the application folder unless the
    /// database or log folder is set before first use.
    /// </summary>
    public static class AppDirectories
    {
        private static string _dataBase;
        private static string _log;

        /// <summary>
        /// The folder the application runs from, without a trailing separator.
        /// </summary>
        public static string WorkingDirectory => AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);

        /// <summary>
        /// The absolute application folder with a trailing separator, so a file name can be
        /// appended directly.
        /// </summary>
        public static string WorkingDirectoryFullPath => Path.GetFullPath(WorkingDirectory) + Path.DirectorySeparatorChar;

        /// <summary>
        /// Folder of the SQLite database file.
        /// </summary>
        public static string DataBase
        {
            get => _dataBase ?? PathExtensions.CombineOSPlatform(WorkingDirectory, "DataBase");
            set => _dataBase = value;
        }

        /// <summary>
        /// Folder of the log files; each machine writes to its own subfolder.
        /// </summary>
        public static string Log
        {
            get => _log ?? PathExtensions.CombineOSPlatform(WorkingDirectory, "Log");
            set => _log = value;
        }

        /// <summary>
        /// Folder for the documents kept when a request fails midway.
        /// </summary>
        public static string Crash => PathExtensions.CombineOSPlatform(Log, "Crash");
    }
}
