using System.Diagnostics;
using System.IO;
using GALMETRA.DataManagement.AquaChem;
using Xunit;

namespace GALMETRA.Tests.AquaChem
{
    public class AquaChemProductTests
    {
        [Fact]
        public void TheProgramStartEndsAtTheRefusedLicence()
        {
            // The program runs as its own process (under the runtime running the tests) with its own
            // settings folder, so its log is the one this start writes.
            string config = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.001", Path.GetRandomFileName());
            var start = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, "\"" + typeof(AquaChemProduct).Assembly.Location + "\"") { UseShellExecute = false };
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = config;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process program = Process.Start(start))
            {
                bool ended = program.WaitForExit(60000);
                if (!ended) program.Kill();
                Assert.True(ended);
            }

            string name = new AquaChemProduct().ProductName;
            string log = File.ReadAllText(Path.Combine(config, name, name + ".log"));
            Assert.Contains("==> Launching " + name, log);
            Assert.Contains("Invalid license.", log);
        }
    }
}
