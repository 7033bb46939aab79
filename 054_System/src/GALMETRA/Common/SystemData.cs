using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace GALMETRA.Common
{
    /// <summary>
    /// Facts about the machine and the user, for the start page and support e-mails.
    /// </summary>
    public static class SystemData
    {
        public static string CurrentUserName
        {
            get { return Environment.UserName; }
        }

        public static bool IsCurrentUserAdmin
        {
            get
            {
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
                }
            }
        }

        public static string WindowsVersion
        {
            get { return Environment.OSVersion.VersionString; }
        }

        public static string Servicepack
        {
            get { return Environment.OSVersion.ServicePack; }
        }

        public static bool Is64BitsOS
        {
            get { return Environment.Is64BitOperatingSystem; }
        }

        /// <summary>
        /// "64-bit" or "32-bit", for the operating system.
        /// </summary>
        public static string Bits
        {
            get { return Is64BitsOS ? "64-bit" : "32-bit"; }
        }

        /// <summary>
        /// The physical memory in GB, to one decimal.
        /// </summary>
        public static double TotalMemory
        {
            get { return Math.Round(TotalMemoryBytes() / (1024.0 * 1024.0 * 1024.0), 1); }
        }

        private static double TotalMemoryBytes()
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix && File.Exists("/proc/meminfo"))
            {
                // "MemTotal:       16318480 kB"
                string line = File.ReadLines("/proc/meminfo").First(l => l.StartsWith("MemTotal:"));
                string kiloBytes = line.Substring("MemTotal:".Length).Trim().Split(' ')[0];
                return double.Parse(kiloBytes, System.Globalization.CultureInfo.InvariantCulture) * 1024.0;
            }

            var status = new MEMORYSTATUSEX();
            status.dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX));
            return GlobalMemoryStatusEx(ref status) ? status.ullTotalPhys : 0;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MEMORYSTATUSEX
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public ulong ullTotalPhys;
            public ulong ullAvailPhys;
            public ulong ullTotalPageFile;
            public ulong ullAvailPageFile;
            public ulong ullTotalVirtual;
            public ulong ullAvailVirtual;
            public ulong ullAvailExtendedVirtual;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX lpBuffer);
    }
}
