/*
 * Checks which bundled checker programs report success against a bundled .accdb file, for x86 and
 * for x64. RunCheck writes the database and each checker from embedded resources to a temp folder,
 * runs each checker hidden with the database path as its argument, and waits for it to exit. Each
 * exit code sets its flag, and the x64 checker runs only in a 64-bit process.
 */
using System;
using System.Diagnostics;
using System.IO;
using GALMETRA.DataManagement.Data.Properties;
namespace GALMETRA.DataManagement.Data {
    public class AccessRuntimeChecker {
        public string m_databasePath;
        public string m_checkerX86;
        public string m_checkerX64;
        public string m_tempDirectory;
        public bool IsX86Installed { get; private set; }
        public bool IsX64Installed { get; private set; }

        public void RunCheck() {
            this.m_tempDirectory = Path.Combine(Path.GetTempPath(), "AccessRuntimeChecker");
            if(!Directory.Exists(this.m_tempDirectory))
                Directory.CreateDirectory(this.m_tempDirectory);

            this.m_databasePath = Path.Combine(this.m_tempDirectory, "test.accdb");
            this.m_checkerX86 = Path.Combine(this.m_tempDirectory, "Checker_x86.exe");
            this.m_checkerX64 = Path.Combine(this.m_tempDirectory, "Checker_x64.exe");

            // File.Create truncates any existing file, so leftovers from an earlier run are
            // overwritten.
            using(Stream resourceData = new MemoryStream(Resources.NewDatabase)) {
                using(Stream file = File.Create(this.m_databasePath)) {
                    resourceData.CopyTo(file);
                }
            }

            using(Stream resourceData = new MemoryStream(Resources.Check_x86)) {
                using(Stream file = File.Create(this.m_checkerX86)) {
                    resourceData.CopyTo(file);
                }
            }

            ProcessStartInfo startInfo = new ProcessStartInfo(this.m_checkerX86)
                                        { Arguments = @"""" + this.m_databasePath + @"""", WindowStyle = ProcessWindowStyle.Hidden };
            Process process = Process.Start(startInfo);
            process.WaitForExit();

            // Any positive exit code counts as installed, while zero or a negative code leaves the
            // flag false.
            this.IsX86Installed = process.ExitCode > 0;

            // In a 32-bit process IsX64Installed keeps its default of false.
            if(Environment.Is64BitProcess) {
                using(Stream resourceData = new MemoryStream(Resources.Check_x64)) {
                    using(Stream file = File.Create(this.m_checkerX64)) {
                        resourceData.CopyTo(file);
                    }
                }

                // Only FileName changes, so the quoted database argument and the hidden window
                // carry over from the x86 run.
                startInfo.FileName = this.m_checkerX64;
                process = Process.Start(startInfo);
                process.WaitForExit();

                this.IsX64Installed = process.ExitCode > 0;
            }
        }
    }
}
