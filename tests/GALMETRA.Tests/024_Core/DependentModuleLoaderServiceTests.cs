/*
 * Runs DependentModuleLoaderService.Run under throwaway products and checks what it does.
 * LoaderProbeModule counts its Load calls, the loader log file is searched for module names, and
 * the shell's main menu is inspected. Each test sets the log folder and file before Run so the log
 * can be read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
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
        /// <summary>
        /// The counter is static, so it accumulates across tests; each test compares against the
        /// value read just before Run.
        /// </summary>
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
            // The catalog lists a missing assembly before this test assembly, so loading must
            // carry on past the failure.
            using (new ShellState(new TestProduct("LoaderTest", new[] { "GALMETRA.NoSuchModule.dll", "GALMETRA.Tests.dll" })))
            {
                Logger.LogFileFolder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.024");
                Logger.LogFile = "loader.log";
                int before = LoaderProbeModule.Loads;

                DependentModuleLoaderService.Run();

                Assert.Equal(before + 1, LoaderProbeModule.Loads);
                Assert.NotNull(DependentModuleLoaderService.RootWorkItem);
                // The missing module is named in the log, and the run still goes on to load the
                // probe.
                Assert.Contains("GALMETRA.NoSuchModule.dll", File.ReadAllText(Logger.LogFilePath));
            }
        }

        /// <summary>
        /// No product's catalog names the import module (006): the loader loads it with the core
        /// modules, so every shell has its Import Data menu.
        /// </summary>
        [Fact]
        public void RunGivesEveryProductTheImportDataMenu()
        {
            using (new ShellState(new TestProduct("LoaderTest", new string[0])))
            {
                Logger.LogFileFolder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.024");
                Logger.LogFile = "loader.log";

                DependentModuleLoaderService.Run();

                Assert.Contains(ShellForm.Instance.MainMenuStrip.Items.OfType<ToolStripMenuItem>(), m => m.Text == "Import Data");
            }
        }

        [Fact]
        public void RunLoadsEnabledCustomModulesAndSkipsThoseInTheUnloadFile()
        {
            // A unique product name gives this test a product folder and a log file that no other
            // run shares.
            string name = "LoaderTest" + Guid.NewGuid().ToString("N");
            string productFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), name);
            var state = new ShellState(new TestProduct(name, new string[0]));
            Logger.LogFileFolder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.024");
            Logger.LogFile = name + ".log";
            try
            {
                string probe = Path.Combine(productFolder, "Modules", "Probe");
                string off = Path.Combine(productFolder, "Modules", "Off");
                Directory.CreateDirectory(probe);
                Directory.CreateDirectory(off);
                // details.txt: name, description, entry assembly, version.
                File.WriteAllLines(Path.Combine(probe, "details.txt"), new[] { "Probe", "Test module", typeof(LoaderProbeModule).Assembly.Location, "1.0" });
                // The Off module's entry assembly is the name that the unload file below lists.
                File.WriteAllLines(Path.Combine(off, "details.txt"), new[] { "Off", "Switched off", "GALMETRA.SwitchedOff.dll", "1.0" });
                // The unload file in the user application folder lists the assemblies the loader
                // must skip.
                File.WriteAllLines(Path.Combine(UserFolders.UserApplicationFolder, "unload"), new[] { "GALMETRA.SwitchedOff.dll" });
                int before = LoaderProbeModule.Loads;

                DependentModuleLoaderService.Run();

                Assert.Equal(before + 1, LoaderProbeModule.Loads);
                // A skipped module leaves no trace in the log, unlike the missing module in the
                // first test.
                Assert.DoesNotContain("GALMETRA.SwitchedOff.dll", File.ReadAllText(Logger.LogFilePath));
            }
            finally
            {
                // Cleanup runs even when an assertion fails. The user folder holding the unload
                // file and the product's module folders are removed before the shell state is
                // disposed.
                Directory.Delete(UserFolders.UserApplicationFolder, true);
                Directory.Delete(productFolder, true);
                state.Dispose();
            }
        }
    }
}
