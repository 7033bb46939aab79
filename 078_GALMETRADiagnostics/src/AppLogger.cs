using System;
using System.IO;
using Serilog;

namespace GALMETRA.Diagnostics
{
    /// <summary>
    /// The tool's log: one file a day under the user's local application data
    /// (GALMETRA/Diagnostics/Logs).
    /// </summary>
    public static class AppLogger
    {
        private static readonly Lazy<ILogger> s_log = new Lazy<ILogger>(CreateLogger);

        public static ILogger Log => s_log.Value;

        private static ILogger CreateLogger()
        {
            string logFolder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "GALMETRA", "Diagnostics", "Logs");

            return new LoggerConfiguration()
                .MinimumLevel.Debug()
                .WriteTo.File(Path.Combine(logFolder, "diagnostics-.log"), rollingInterval: RollingInterval.Day)
                .CreateLogger();
        }
    }
}
