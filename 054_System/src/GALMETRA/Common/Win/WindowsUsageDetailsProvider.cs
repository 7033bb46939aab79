using System;
using System.Management;
using System.Windows.Forms;

namespace GALMETRA.Common.Win
{
    /// <summary>
    /// Machine details for the anonymous usage reports, read on a Windows desktop: the screen
    /// from WinForms, CPU, memory and OS from the system management (WMI) classes. A detail that
    /// cannot be read is returned empty, so a report never fails for it.
    /// </summary>
    public class WindowsUsageDetailsProvider : IUsageDetailsProvider
    {
        public string ScreenResolution
        {
            get
            {
                var bounds = Screen.PrimaryScreen.Bounds;
                return bounds.Width + "x" + bounds.Height;
            }
        }

        public string GetCPU()
        {
            return GetIdentifier("Win32_Processor", "Name");
        }

        /// <summary>
        /// Total physical memory in whole megabytes.
        /// </summary>
        public string GetRAM()
        {
            string bytes = GetIdentifier("Win32_ComputerSystem", "TotalPhysicalMemory");
            ulong value;
            return ulong.TryParse(bytes, out value) ? (value / (1024 * 1024)) + " MB" : bytes;
        }

        public string GetOSVersion()
        {
            string caption = GetIdentifier("Win32_OperatingSystem", "Caption");
            return string.IsNullOrEmpty(caption) ? Environment.OSVersion.VersionString : caption;
        }

        /// <summary>
        /// The first non-empty value of the property over the instances of the class.
        /// </summary>
        public string GetIdentifier(string wmiClass, string wmiProperty)
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher(new SelectQuery(wmiClass, null, new[] { wmiProperty })))
                using (var results = searcher.Get())
                {
                    foreach (ManagementBaseObject item in results)
                    {
                        object value = item[wmiProperty];
                        if (value != null && value.ToString().Length != 0)
                        {
                            return value.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogVerbose("Unable to read " + wmiClass + "." + wmiProperty + ": " + ex.Message);
            }
            return string.Empty;
        }
    }
}
