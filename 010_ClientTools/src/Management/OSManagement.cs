/*
 * Collects hardware identifiers mostly from Linux kernel files under /proc, /sys and /dev, plus
 * the network interfaces reported by .NET. File reads go through ReadFile or ReadDmi, which turn a
 * missing or unreadable file into an empty string rather than an exception. One shared instance is
 * created lazily on first use of Instance.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace Client.Tools.Management
{
    /// <summary>
    /// Reads hardware identifiers of this machine. Each value is read from what the operating
    /// system exposes; an identifier it does not expose comes back empty.
    /// </summary>
    public sealed class OSManagement
    {
        /// <summary>
        /// Lazy's default mode creates the instance once even when threads race.
        /// </summary>
        private static readonly Lazy<OSManagement> _instance = new Lazy<OSManagement>(() => new OSManagement());

        public static OSManagement Instance => _instance.Value;

        private OSManagement()
        {
        }

        public string GetCPUIdentifier()
        {
            var cpuInfo = ReadFile("/proc/cpuinfo");
            var fields = new[] { "vendor_id", "model name", "cpu family", "model" };
            // Splits on the first colon only, so values that contain colons stay whole. Distinct
            // removes the repeated block of each core and also merges equal values of different
            // fields, e.g. cpu family 6 and model 6.
            var values = cpuInfo.Split('\n')
                                .Select(l => l.Split(':', 2))
                                .Where(p => p.Length == 2 && fields.Contains(p[0].Trim()))
                                .Select(p => p[1].Trim())
                                .Distinct();
            var id = string.Join("|", values);
            // An empty result, such as when /proc/cpuinfo is missing, falls back to the
            // PROCESSOR_IDENTIFIER variable, then to empty.
            return id.Length > 0 ? id : Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? string.Empty;
        }

        public string GetBIOSId() => ReadDmi("bios_vendor") + ReadDmi("bios_version") + ReadDmi("bios_date");

        public string GetDiskIdentifier()
        {
            const string byId = "/dev/disk/by-id";
            if (!Directory.Exists(byId))
                return string.Empty;
            // The ordinal sort keeps the pick stable across runs.
            return Directory.GetFileSystemEntries(byId).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).FirstOrDefault() ?? string.Empty;
        }

        public string GetBoardId() => ReadDmi("board_vendor") + ReadDmi("board_name") + ReadDmi("board_version");

        public string GetVideoAdapterId()
        {
            const string drm = "/sys/class/drm";
            if (!Directory.Exists(drm))
                return string.Empty;
            // card? matches card followed by at most one character, such as card0; the vendor and
            // device ids of the first match are concatenated.
            var card = Directory.GetDirectories(drm, "card?").OrderBy(d => d, StringComparer.Ordinal).FirstOrDefault();
            return card == null ? string.Empty : ReadFile(Path.Combine(card, "device", "vendor")).Trim() + ReadFile(Path.Combine(card, "device", "device")).Trim();
        }

        public string GetMacAddress()
        {
            // Loopback is excluded and interfaces that are Up sort first, so a down adapter is
            // used only when none is up.
            var nic = NetworkInterface.GetAllNetworkInterfaces()
                                      .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                                      .OrderByDescending(n => n.OperationalStatus == OperationalStatus.Up)
                                      .FirstOrDefault();
            return nic?.GetPhysicalAddress().ToString() ?? string.Empty;
        }

        private static string ReadDmi(string name) => ReadFile(Path.Combine("/sys/class/dmi/id", name)).Trim();

        private static string ReadFile(string path)
        {
            try
            {
                return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
