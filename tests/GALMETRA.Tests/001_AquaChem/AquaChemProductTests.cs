/*
 * Starts the product's program in a process of its own and checks the log of that one start for
 * the launch line of the product and the refused licence. StartLog gives each start a new random
 * folder under the temp directory, makes it the program's settings home, waits for the program to
 * exit and then reads ProductName/ProductName.log from that folder.
 */
using System.Diagnostics;
using System.IO;
using GALMETRA.DataManagement.AquaChem;
using GALMETRA.DataManagement.Core;
using Xunit;

namespace GALMETRA.Tests.AquaChem
{
    public class AquaChemProductTests
    {
        [Fact]
        public void TheProgramStartEndsAtTheRefusedLicence()
        {
            var product = new AquaChemProduct();
            string log = StartLog(product, "001");
            Assert.Contains("==> Launching " + product.ProductName, log);
            Assert.Contains("Invalid license.", log);
        }

        /// <summary>
        /// Runs the product's program as its own process (under the runtime running the tests) with
        /// its own settings folder, and returns the log this start writes there.
        /// </summary>
        internal static string StartLog(IProduct product, string part)
        {
            // The random folder name keeps each start from reading a log left there by an earlier
            // run.
            string config = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests." + part, Path.GetRandomFileName());
            // The assembly path is quoted so that a path with spaces reaches the program as one
            // argument.
            var start = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, "\"" + product.GetType().Assembly.Location + "\"") { UseShellExecute = false };
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = config;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process program = Process.Start(start))
            {
                // A program still running after 60 s is killed before the assert, so it does not
                // outlive the failed test.
                bool ended = program.WaitForExit(60000);
                if (!ended) program.Kill();
                Assert.True(ended);
            }
            return File.ReadAllText(Path.Combine(config, product.ProductName, product.ProductName + ".log"));
        }
    }
}
