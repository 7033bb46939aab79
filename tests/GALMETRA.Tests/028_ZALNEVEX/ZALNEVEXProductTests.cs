using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using GALMETRA.DataManagement.ZALNEVEX;
using Xunit;

namespace GALMETRA.Tests.ZALNEVEX
{
    public class ZALNEVEXProductTests
    {
        [Fact]
        public void TheProgramStartEndsAtTheRefusedLicence()
        {
            // The program runs as its own process (under the runtime running the tests) with its own
            // settings folder, so its log is the one this start writes.
            string config = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.028", Path.GetRandomFileName());
            var start = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, "\"" + typeof(HydroGeoAnalystProduct).Assembly.Location + "\"") { UseShellExecute = false };
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = config;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process program = Process.Start(start))
            {
                bool ended = program.WaitForExit(60000);
                if (!ended) program.Kill();
                Assert.True(ended);
            }

            string name = new HydroGeoAnalystProduct().ProductName;
            string log = File.ReadAllText(Path.Combine(config, name, name + ".log"));
            Assert.Contains("==> Launching " + name, log);
            Assert.Contains("Invalid license.", log);
        }

        [Fact]
        public void WithoutTheChemistryFeatureA64BitProcessLoadsNeitherTheLegacyNorTheChemistryModules()
        {
            Assert.True(Environment.Is64BitProcess);

            List<string> modules = new HydroGeoAnalystProduct().ProfileCatalog.ToList();

            Assert.Contains("GALMETRA.DataManagement.DotSpatialProjection.dll", modules);
            Assert.DoesNotContain("GALMETRA.DataManagement.MapObjectsProjection.dll", modules);
            Assert.DoesNotContain("GALMETRA.DataManagement.SceneViewerModule.dll", modules);
            Assert.DoesNotContain("GALMETRA.DataManagement.SampleModule.dll", modules);
            // The AquaChem module runs only in a 32-bit process.
            Assert.DoesNotContain("GALMETRA.DataManagement.AquaChemModule.dll", modules);
            Assert.Equal(16, modules.Count);
        }
    }
}
