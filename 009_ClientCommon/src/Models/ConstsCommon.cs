namespace Client.Common.Models
{
    public static class ConstsCommon
    {
        /// <summary>
        /// cStat values that end an authorization, a cancellation and an inutilization.
        /// </summary>
        public static readonly string[] CodStatusFinalAutorizacao = { "100", "150" };

        public static readonly string[] CodStatusFinalCancelamento = { "101", "135", "151", "155" };

        public static readonly string[] CodStatusFinalInutilizacao = { "102" };

        public const string HeaderXPublicKey = "X-Public-Key";

        /// <summary>
        /// Folders of the SAT libraries under the application folder: Linux libraries and
        /// Windows drivers, one subfolder per maker and model, the MF-e library by itself.
        /// </summary>
        public const string LibrarySATPath = "Libs/SAT";

        public const string LibraryMFEPath = "Libs/MFE";

        public const string LIbraryMFEFile = "libmfe.so";

        public const string DriverSATPath = "Drivers/SAT";

        public const string DriverMFEPath = "Drivers/MFE";

        public const string DriverMFEFile = "mfe.dll";
    }
}
