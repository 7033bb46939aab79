using System.Diagnostics;
using System.IO;
using Xunit;

namespace GALMETRA.Tests.Checkx64
{
    public class CheckX64Tests
    {
        [Fact]
        public void NoArgumentExitsMinusOne()
        {
            // Every ACE version fails (no argument, no engine here), so the checker reports none.
            string exe = Path.Combine(Path.GetDirectoryName(typeof(CheckX64Tests).Assembly.Location), "Check_x64.exe");
            var start = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false };
            using (var process = Process.Start(start))
            {
                process.WaitForExit();
                Assert.Equal(255, process.ExitCode & 0xFF);
            }
        }
    }
}
