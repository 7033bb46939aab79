/*
 * Runs project commands of this product's shell: module loading, the New Project wizard with the
 * default template, and backing up a project before opening the restore dialog. ZALNEVEXOnSQLite
 * is the product with SQLite added to its data source types, and the settings tests use it too.
 * The shared NewProjectWizard callback drives the wizard and is wrapped here to record the
 * template chosen.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ProjectManager;
using GALMETRA.DataManagement.ZALNEVEX;
using GALMETRA.Tests.AquaChem;
using Xunit;
using UserFolders = GALMETRA.DataManagement.Infrastructure.Library.FilesAndFolders;

namespace GALMETRA.Tests.ZALNEVEX
{
    /// <summary>
    /// The project commands of the ZALNEVEX shell. The product offers SQL Server and LocalDB, and
    /// neither is here: its project jobs run on SQLite projects below its check of the data source
    /// type (the product with SQLite added to the types it takes).
    /// </summary>
    public class ZALNEVEXProjectJobsTests
    {
        /// <summary>
        /// Keeps everything of its base class but appends SQLite to the list the base returns.
        /// </summary>
        internal class ZALNEVEXOnSQLite : HydroGeoAnalystProduct
        {
            public override List<string> GetSupportedDataSources()
            {
                List<string> types = base.GetSupportedDataSources();
                types.Add("SQLite");
                return types;
            }
        }

        [Fact]
        public void EveryModuleOfTheCatalogLoads()
        {
            using (var shell = new ProductShell(new HydroGeoAnalystProduct()))
            {
                // The shell writes module loading to the common logger's file. Every catalog
                // module must have a loading line, and no module may have a failure line.
                string log = File.ReadAllText(GALMETRA.Common.Logger.LogFilePath);
                foreach (string module in new HydroGeoAnalystProduct().ProfileCatalog)
                    Assert.Contains("Loading module " + module, log);
                Assert.DoesNotContain("Failed to load module", log);
            }
        }

        [Fact]
        public void TheNewProjectWizardMakesAProjectFromTheDefaultTemplate()
        {
            using (var shell = new ProductShell(new ZALNEVEXOnSQLite()))
            {
                // The templates the first start unpacks from beside the program.
                using (ZipArchive templates = ZipFile.OpenRead(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Templates_ZALNEVEX.zip")))
                    GALMETRA.DataManagement.Core.ZipArchiveExtensions.ExtractTo(templates, UserFolders.TemplatesFolder);
                string folder = Path.Combine(shell.Folder, "Site A");
                var pages = new List<string>();
                string template = null;
                System.Func<Form, int, bool> wizard = AquaChemProjectJobsTests.NewProjectWizard("Site A", folder, pages);
                shell.Handle = (form, ticks) =>
                {
                    // This check runs on every form and tick before the wizard callback, so
                    // template ends with the combo box text of the last visible template step.
                    var step = ProductShell.Controls(form).OfType<TemplateSettingsView>().FirstOrDefault(c => c.Visible);
                    if (step != null) template = ProductShell.Field<ComboBox>(step, "comboBoxTemplates").Text;
                    return wizard(form, ticks);
                };

                shell.Command("New Project").PerformClick();

                // If the project did not open, the message lists the pages the wizard callback
                // collected, along with what the shell saw.
                Assert.True(CoreServices.Project.ProjectIsOpened, string.Join(", ", pages) + "\n" + shell.Seen);
                Assert.Equal("Environmental_Metric", template);
                Assert.Equal("Site A", CoreServices.Project.CurrentProject.Name);
                Assert.DoesNotContain(shell.Dialogs.Texts, t => t.StartsWith("MessageBoxForm"));
            }
        }

        [Fact]
        public void BackupProjectWritesTheBackupThatRestoreFromBackupAsksFor()
        {
            using (var shell = new ProductShell(new ZALNEVEXOnSQLite()))
            {
                CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));
                string backup = Path.Combine(shell.Folder, "Wells backup");
                shell.Handle = (form, ticks) =>
                {
                    // Only the backup view is handled, and only from tick 2. At tick 2 the path is
                    // set and Backup is clicked; later ticks just return true.
                    if (!(form is DatabaseBackupView view) || ticks < 2) return false;
                    if (ticks == 2)
                    {
                        view.BackupPath = backup;
                        ProductShell.Click(ProductShell.Field<Button>(view, "m_buttonBackup"));
                    }
                    return true;
                };

                shell.Command("Backup Project").PerformClick();

                // The backup is checked as a single file at the path given, before the restore
                // dialog is opened.
                Assert.True(File.Exists(backup), shell.Seen);

                // Restoring is SQL Server's own restore: its dialog opens, laid out and worded,
                // and is left.
                Rectangle box = Rectangle.Empty, browse = Rectangle.Empty;
                // This callback returns false for every form, so it never acts on the restore
                // dialog. It only records the bounds of the file box and the browse button.
                shell.Handle = (form, ticks) =>
                {
                    if (form is OpenFromBackup dialog)
                    {
                        box = ProductShell.Field<TextBox>(dialog, "textBoxBackupFile").Bounds;
                        browse = ProductShell.Field<Button>(dialog, "buttonBrowseBackup").Bounds;
                    }
                    return false;
                };
                shell.Command("Restore Database from Backup").PerformClick();
                // The dialog's text must carry its title and the backup file label.
                Assert.Contains(shell.Dialogs.Texts, t => t.StartsWith("OpenFromBackup 'Restore Project from Backup'") && t.Contains("Database backup file:"));
                // The file box must be wider than 100 pixels and must end left of the browse
                // button, so the two do not overlap.
                Assert.True(box.Width > 100 && box.Right < browse.Left, box + " / " + browse);
            }
        }
    }
}
