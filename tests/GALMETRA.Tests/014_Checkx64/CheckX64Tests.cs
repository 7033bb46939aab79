using System.Diagnostics;
using System.IO;
using Xunit;

namespace GALMETRA.Tests.Checkx64
{
    public class CheckX64Tests
    {
        // Runs the checker; returns its exit code (low byte) and what it wrote to stderr.
        private static int Run(string program, string arguments, out string errors)
        {
            string exe = Path.Combine(Path.GetDirectoryName(typeof(CheckX64Tests).Assembly.Location), program);
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments) { UseShellExecute = false, RedirectStandardError = true };
            using (var process = Process.Start(start))
            {
                errors = process.StandardError.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode & 0xFF;
            }
        }

        [Fact]
        public void NoArgumentExitsMinusOne()
        {
            // Every ACE version fails (no argument, no engine here), so the checker reports none.
            Assert.Equal(255, Run("Check_x64.exe", "", out _));
        }

        // With a file to open, the connection cannot be made here (no OLE DB): the checker reports
        // no engine (x64: -1; x86: 0, its failure code) and ends without a crash.
        [Theory]
        [InlineData("Check_x64.exe", 255)]
        [InlineData("Check_x86.exe", 0)]
        public void AFileThatNoEngineOpensEndsWithoutACrash(string program, int exitCode)
        {
            string file = Path.GetTempFileName();
            try
            {
                Assert.Equal(exitCode, Run(program, "\"" + file + "\"", out string errors));
                Assert.DoesNotContain("Unhandled Exception", errors);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
