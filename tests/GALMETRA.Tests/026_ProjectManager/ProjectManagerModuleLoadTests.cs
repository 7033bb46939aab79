/*
 * Checks the project manager module from the shell's side. Loading the module installs the project
 * service. The start page shows without an error box. Program Settings leaves the anonymous usage
 * sender unset. The Project menu's AQC import opens its wizard on the file page. Each test builds
 * a shell inside a using block, so it is torn down when the test ends. Tests that drive a dialog
 * set shell.Handle, a callback given each form with a ticks count; it acts on the forms it wants
 * and returns false for the others.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using GALMETRA.AnonymousUsage;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using Xunit;
using InternalLog = GALMETRA.DataManagement.Internal;

namespace GALMETRA.Tests.ProjectManager
{
    public class ProjectManagerModuleLoadTests
    {

        [Fact]
        public void LoadingTheModuleSetsTheProjectServiceWithNoProjectOpen()
        {
            using (new ShellState(new TestProduct("ProjectManagerLoadTest", new[] { "GALMETRA.DataManagement.ProjectManager.dll" }, "SQLite")))
            {
                // The log file and the internal logger are set before the loader runs. The loading
                // is then logged to this test's temp folder, and the internal logger is replaced
                // by NonLogger.
                Logger.LogFileFolder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.026");
                Logger.LogFile = "load.log";
                InternalLog.Logger.SetLogger(new InternalLog.NonLogger());
                // This menu count, taken before loading, is the baseline: the last assertion needs
                // the module to have added at least one top-level menu item.
                int menuItems = ShellForm.Instance.MainMenuStrip.Items.Count;

                DependentModuleLoaderService.Run();

                Assert.Equal("GALMETRA.DataManagement.ProjectManager.Services.ProjectService", CoreServices.Project.GetType().FullName);
                Assert.False(CoreServices.Project.ProjectIsOpened);
                Assert.True(ShellForm.Instance.MainMenuStrip.Items.Count > menuItems);
            }
        }

        [Fact]
        public void TheStartPageLoadsItsNewFeaturesAndSystemInfoWithoutAnErrorBox()
        {
            using (var shell = new ProductShell(new TestProduct("StartPageTest", new string[0], "SQLite")))
            using (var tab = new System.Windows.Forms.Form { ShowInTaskbar = false })
            {
                var page = new GALMETRA.DataManagement.ProjectManager.StartPage();
                tab.Controls.Add(page);
                tab.Show();

                // An empty user label means the page's system info did not fill in. The second
                // assertion passes shell.Seen as its message, so a failure shows what the shell
                // saw.
                Assert.NotEqual("", ProductShell.Field<System.Windows.Forms.Label>(page, "labelUser").Text);
                Assert.True(!shell.Dialogs.Texts.Any(t => t.StartsWith("MessageBoxForm")), shell.Seen);
            }
        }

        [Fact]
        public void OpeningProgramSettingsSendsNoUsageEventUntilTheUserOptsIn()
        {
            // The sender is a private static field. It is saved and nulled here and put back in
            // finally, so later tests get the old value even if this one fails.
            FieldInfo sender = typeof(AnonymousUsageAPI).GetField("m_detailsProvider", BindingFlags.Static | BindingFlags.NonPublic);
            object saved = sender.GetValue(null);
            sender.SetValue(null, null);
            try
            {
                using (var shell = new ProductShell(new GALMETRA.DataManagement.AquaChem.AquaChemProduct()))
                {
                    bool opened = false;
                    shell.Handle = (form, ticks) =>
                    {
                        if (form.GetType().Name != "ProgramSettings") return false;
                        opened = true;
                        // The close is posted with BeginInvoke, so it runs from the form's message
                        // loop after the handler returns rather than inside it.
                        form.BeginInvoke(new System.Windows.Forms.MethodInvoker(form.Close));
                        return true;
                    };
                    shell.Command("Program Settings").PerformClick();

                    Assert.True(opened, shell.Seen);
                    // The field is still null after the dialog has opened and closed, so opening
                    // the settings did not install a details provider.
                    Assert.Null(sender.GetValue(null));
                }
            }
            finally
            {
                sender.SetValue(null, saved);
            }
        }

        [Fact]
        public void ImportAqcProjectsFromTheProjectMenuOpensItsWizardOnTheFilePage()
        {
            using (new GALMETRA.Tests.Chemistry.ChemistryLicence())
            using (var shell = new ProductShell(new GALMETRA.DataManagement.AquaChem.AquaChemProduct()))
            {
                string page = null;
                shell.Handle = (form, ticks) =>
                {
                    if (form.GetType().Name != "FormWizard") return false;
                    // Only the first tick records the page. Later ticks for the same wizard return
                    // true and leave the posted close to run.
                    if (page != null) return true;
                    page = ProductShell.Controls(form).OfType<WizardUserControl>().First(c => c.Visible).Title;
                    form.BeginInvoke(new System.Windows.Forms.MethodInvoker(form.Close));
                    return true;
                };

                shell.Command("Import AQC Project(s)").PerformClick();

                Assert.True(page == "Select Project to Import", shell.Seen);
            }
        }
    }
}
