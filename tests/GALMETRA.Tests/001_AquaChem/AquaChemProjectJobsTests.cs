using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.AquaChem;
using GALMETRA.DataManagement.AquaChem.Views;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.DomainModel;
using GALMETRA.DataManagement.ProjectManager;
using GALMETRA.DataManagement.Projection.Design;
using GALMETRA.Tests.Chemistry;
using Xunit;

namespace GALMETRA.Tests.AquaChem
{
    /// <summary>
    /// The project commands of the AquaChem shell on a SQLite project, from its menus.
    /// </summary>
    public class AquaChemProjectJobsTests
    {
        /// <summary>
        /// Goes through a wizard as a user does: on each page in turn, fill does what the user does
        /// there, then Next (Finish on the last page); a page that stays up 15 s closes the wizard.
        /// </summary>
        internal static System.Func<Form, int, bool> Wizard(List<string> pages, System.Action<WizardUserControl> fill)
        {
            WizardUserControl current = null;
            int since = 0;
            return (form, ticks) =>
            {
                if (!(form is FormWizard wizard)) return false;
                WizardUserControl step = ProductShell.Controls(wizard).OfType<WizardUserControl>().FirstOrDefault(c => c.Visible);
                if (step != current)
                {
                    current = step;
                    since = ticks;
                    return true;
                }
                if (step == null) return true;
                // The page is filled once it has loaded (its Load sets its defaults).
                if (!step.Created) since = ticks;
                else if (ticks - since == 3)
                {
                    pages.Add(step.GetType().Name);
                    fill(step);
                    ProductShell.Click(ProductShell.Field<Button>(wizard, "buttonNext"));
                }
                return ticks - since < 75;
            };
        }

        /// <summary>
        /// The new-project wizard's pages as a user fills them: SQLite in the data source page, the
        /// template page as it comes (the core template alone), the name and folder in the project
        /// page with a local coordinate system in meters.
        /// </summary>
        internal static System.Func<Form, int, bool> NewProjectWizard(string name, string folder, List<string> pages)
        {
            return Wizard(pages, step =>
            {
                if (step is DataSourceSettingsView)
                {
                    var picker = ProductShell.Field<DataSourcePicker>(step, "dataSourcePicker");
                    picker.SetDataSourceType("SQLite");
                    picker.Database = name;
                }
                else if (step is ProjectDetailsView)
                {
                    ProductShell.Field<TextBox>(step, "textBoxProjectName").Text = name;
                    ProductShell.Field<TextBox>(step, "textBoxProjectLocation").Text = folder;
                    ProductShell.Field<ProjectionSelector>(step, "projectionSelector").SetDefaults(CoordinateSystems.Local, false);
                }
            });
        }

        /// <summary>
        /// The product, with the demo files it ships beside the program taken from there: the test
        /// runner is the program here, so the program's folder is the runner's.
        /// </summary>
        internal class AquaChemInBin : AquaChemProduct
        {
            public override string DemoProjectFilesZip => Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, base.DemoProjectFilesZip);
        }

        [Fact]
        public void InstallDemoProjectBuildsTheDemoWithItsWellsAndReportAndOpensIt()
        {
            // AquaChem's licence holds chemistry, whose tables the project takes.
            using (new ChemistryStatics())
            using (new ChemistryLicence())
            using (var shell = new ProductShell(new AquaChemInBin()))
            {
                string folder = Path.Combine(shell.Folder, "Demo");
                var pages = new List<string>();
                shell.Handle = Wizard(pages, step =>
                {
                    if (step is DemoInstallView)
                    {
                        ProductShell.Field<DataSourcePicker>(step, "dataSourcePicker").SetDataSourceType("SQLite");
                        ProductShell.Field<TextBox>(step, "textBoxPath").Text = folder;
                    }
                });

                shell.Command("Install Demo Project").PerformClick();

                Assert.True(CoreServices.Project.ProjectIsOpened, string.Join(", ", pages) + "\n" + shell.Seen);
                Assert.Equal("AQC 14 Demo", CoreServices.Project.CurrentProject.Name);
                Assert.Equal(4, BaseServices.Stations.GetGroupStations(BaseServices.Stations.AllStationsGroup, false).Count);
                Assert.True(File.Exists(Path.Combine(folder, "Reports", "Wells.xlsx")));
                // The demo data has the current structure: opening asks for no upgrade.
                Assert.DoesNotContain("must be upgraded", shell.Seen);
            }
        }

        [Fact]
        public void TheNewProjectWizardMakesAndOpensASQLiteProjectInTheFolderAndUnitChosen()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                string folder = Path.Combine(shell.Folder, "Site A");
                var pages = new List<string>();
                shell.Handle = NewProjectWizard("Site A", folder, pages);

                shell.Command("New Project").PerformClick();

                Assert.True(CoreServices.Project.ProjectIsOpened, string.Join(", ", pages) + "\n" + shell.Seen);
                Assert.Equal(new[] { "DataSourceSettingsView", "TemplateSettingsView", "ProjectDetailsView", "InstallingProjectView" }, pages);
                Assert.Equal("Site A", CoreServices.Project.CurrentProject.Name);
                Assert.True(File.Exists(Path.Combine(folder, "Site A.aqcdb")));
                Assert.Equal(300, CoreServices.Data.Projects.GetCoordinateSystemUnitId());
                // The project's view came with it: opening asks nothing.
                Assert.DoesNotContain(shell.Dialogs.Texts, t => t.StartsWith("MessageBoxForm"));
            }
        }

        [Fact]
        public void TheWizardsProjectPageKeepsTheFolderBoxClearOfItsBrowseButton()
        {
            // The wizard's step panel had no size of its own, so a page went into a 200-pixel panel
            // first: Mono's anchoring squeezed the folder box below nothing there and it came back
            // too wide, over the Browse button.
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                var pages = new List<string>();
                Rectangle box = Rectangle.Empty, browse = Rectangle.Empty;
                var fill = NewProjectWizard("Site B", Path.Combine(shell.Folder, "Site B"), pages);
                shell.Handle = (form, tick) =>
                {
                    foreach (var step in ProductShell.Controls(form).OfType<ProjectDetailsView>().Where(c => c.Visible && c.Created))
                    {
                        box = ProductShell.Field<TextBox>(step, "textBoxProjectLocation").Bounds;
                        browse = ProductShell.Field<Button>(step, "buttonBrowse").Bounds;
                    }
                    return fill(form, tick);
                };

                shell.Command("New Project").PerformClick();

                Assert.Contains("ProjectDetailsView", pages);
                Assert.False(box.IsEmpty);
                Assert.True(box.Right < browse.Left, box + " runs into " + browse);
            }
        }

        [Fact]
        public void AnOpenProjectClosesAndReopensFromTheRecentList()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                string file = shell.NewProject("Wells");

                // What Open Project does with the file chosen in its dialog.
                CoreServices.Project.OpenProjectFile(file);
                Assert.True(CoreServices.Project.ProjectIsOpened, shell.Seen);
                Assert.Contains("[Wells]", ShellForm.Instance.Text);

                shell.Command("Close Project").PerformClick();
                Assert.False(CoreServices.Project.ProjectIsOpened);

                var recent = (ToolStripMenuItem)shell.Command("Re-open Project");
                recent.DropDownItems.Cast<ToolStripItem>().First(i => i.Text.EndsWith(file)).PerformClick();
                Assert.True(CoreServices.Project.ProjectIsOpened, shell.Seen);
                Assert.Equal("Wells", CoreServices.Project.CurrentProject.Name);
            }
        }

        [Fact]
        public void ANewProjectOpensWithoutAskingToUpgradeItsDatabase()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));
                Assert.True(CoreServices.Project.ProjectIsOpened, shell.Seen);
                Assert.DoesNotContain("must be upgraded", shell.Seen);
            }
        }

        [Fact]
        public void EveryModuleOfTheCatalogLoads()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                string log = File.ReadAllText(GALMETRA.Common.Logger.LogFilePath);
                foreach (string module in new AquaChemProduct().ProfileCatalog)
                    Assert.Contains("Loading module " + module, log);
                Assert.DoesNotContain("Failed to load module", log);
            }
        }

        [Fact]
        public void CloneProjectOpensACopyOfTheProjectBesideTheCloneFile()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));
                // The first open of a new SQLite project leaves the copy its upgrade started from (.bak).
                Assert.NotEmpty(Directory.GetFiles(Path.Combine(shell.Folder, "Wells"), "*.bak"));
                string clone = Path.Combine(shell.Folder, "Wells copy.zip");
                string restoredFrom = null;
                shell.Handle = (form, ticks) =>
                {
                    if (ticks < 2) return false;
                    if (form.GetType().Name == "CloneProjectForm")
                        ProductShell.Field<TextBox>(form, "textBoxFile").Text = clone;
                    else if (form is OpenFromBackupForm restore)
                        restoredFrom = restore.BackupFilePath;
                    else
                        return false;
                    ProductShell.Click(form.AcceptButton);
                    return true;
                };
                shell.Command("Clone Project").PerformClick();

                Assert.True(clone == restoredFrom, shell.Seen);
                Assert.True(CoreServices.Project.ProjectIsOpened, shell.Seen);
                Assert.Equal(Path.Combine(shell.Folder, "Wells copy"), CoreServices.Project.CurrentProject.ProjectFolderPath);
                Assert.Equal(Path.Combine(shell.Folder, "Wells copy"), CoreServices.Project.CurrentProject.DataSource);
            }
        }

        [Fact]
        public void ABackupRestoredIntoAnotherFolderOpensItsOwnDatabase()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                string file = shell.NewProject("Wells");
                CoreServices.Project.OpenProjectFile(file);
                string backup = Path.Combine(shell.Folder, "Wells.bakx");

                shell.FileName = backup;
                shell.Command("Backup Project").PerformClick();
                Assert.True(File.Exists(backup), shell.Seen);
                CoreServices.Project.CloseProject();
                // The original is gone: only the restored copy can open.
                Directory.Delete(Path.GetDirectoryName(file), true);

                string restored = Path.Combine(shell.Folder, "Restored");
                shell.Handle = (form, ticks) =>
                {
                    if (!(form is OpenFromBackupForm restore) || ticks < 2) return false;
                    restore.BackupFilePath = backup;
                    restore.RestoreFolder = restored;
                    ProductShell.Click(restore.AcceptButton);
                    return true;
                };
                shell.Command("Restore Database from Backup").PerformClick();

                Assert.True(CoreServices.Project.ProjectIsOpened, shell.Seen);
                Assert.Equal(restored, CoreServices.Project.CurrentProject.ProjectFolderPath);
                Assert.Equal(restored, CoreServices.Project.CurrentProject.DataSource);
            }
        }
    }
}
