using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using GALMETRA.AnonymousUsage;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using UserFolders = GALMETRA.DataManagement.Infrastructure.Library.FilesAndFolders;
using Xunit;

namespace GALMETRA.Tests.Core
{
    /// <summary>
    /// A module entry class in this (test) assembly, which the loader finds by the assembly's file name.
    /// </summary>
    public class LoaderProbeModule : ISimpleModule
    {
        public static int Loads;

        public void Load()
        {
            Loads++;
        }
    }

    public class DependentModuleLoaderServiceTests
    {
        /// <summary>
        /// A product whose catalog names the modules under test; nothing else of it is read.
        /// </summary>

        [Fact]
        public void RunLoadsACatalogModuleByFileNameAndGoesOnPastAMissingOne()
        {
            IProduct previous = Product.CurrentProduct;
            Logger.LogFileFolder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.024");
            Logger.LogFile = "loader.log";
            try
            {
                Product.SetProduct(new TestProduct("LoaderTest", new[] { "GALMETRA.NoSuchModule.dll", "GALMETRA.Tests.dll" }));
                int before = LoaderProbeModule.Loads;

                DependentModuleLoaderService.Run();

                Assert.Equal(before + 1, LoaderProbeModule.Loads);
                Assert.NotNull(DependentModuleLoaderService.RootWorkItem);
                Assert.Contains("GALMETRA.NoSuchModule.dll", File.ReadAllText(Logger.LogFilePath));
            }
            finally
            {
                Product.SetProduct(previous);
            }
        }

        [Fact]
        public void RunLoadsEnabledCustomModulesAndSkipsThoseInTheUnloadFile()
        {
            IProduct previous = Product.CurrentProduct;
            string name = "LoaderTest" + Guid.NewGuid().ToString("N");
            string productFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), name);
            Logger.LogFileFolder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.024");
            Logger.LogFile = name + ".log";
            try
            {
                Product.SetProduct(new TestProduct(name, new string[0]));
                string probe = Path.Combine(productFolder, "Modules", "Probe");
                string off = Path.Combine(productFolder, "Modules", "Off");
                Directory.CreateDirectory(probe);
                Directory.CreateDirectory(off);
                // details.txt: name, description, entry assembly, version.
                File.WriteAllLines(Path.Combine(probe, "details.txt"), new[] { "Probe", "Test module", typeof(LoaderProbeModule).Assembly.Location, "1.0" });
                File.WriteAllLines(Path.Combine(off, "details.txt"), new[] { "Off", "Switched off", "GALMETRA.SwitchedOff.dll", "1.0" });
                File.WriteAllLines(Path.Combine(UserFolders.UserApplicationFolder, "unload"), new[] { "GALMETRA.SwitchedOff.dll" });
                int before = LoaderProbeModule.Loads;

                DependentModuleLoaderService.Run();

                Assert.Equal(before + 1, LoaderProbeModule.Loads);
                Assert.DoesNotContain("GALMETRA.SwitchedOff.dll", File.ReadAllText(Logger.LogFilePath));
            }
            finally
            {
                Directory.Delete(UserFolders.UserApplicationFolder, true);
                Directory.Delete(productFolder, true);
                Product.SetProduct(previous);
            }
        }
    }
}
