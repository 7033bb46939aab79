/*
 * Drives the Project Settings and Program Settings dialogs through a ProductShell. Each test opens
 * a shell on a product and sets shell.Handle to a callback that receives each dialog form with a
 * tick count, then clicks a menu command that opens the dialog. At chosen ticks the callback reads
 * or changes controls found by field name and clicks OK or another button. After the command, the
 * test asserts on what the callback captured and on the project data or user settings left behind.
 * Tests that change process-wide state, such as saved UserSettings, DataAccess.Instance.PageSize
 * or the current directory, put the old values back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.AquaChem;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Views.ProgramSettings;
using GALMETRA.DataManagement.DomainModel;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ProjectManager;
using GALMETRA.DataManagement.SampleModule.Views;
using GALMETRA.Tests.AquaChem;
using GALMETRA.Tests.Chemistry;
using GALMETRA.Tests.ZALNEVEX;
using Xunit;

namespace GALMETRA.Tests.ProjectManager
{
    /// <summary>
    /// The settings dialogs of the two shells, with the pages their modules add.
    /// </summary>
    public class SettingsJobsTests
    {
        /// <summary>Notes the pages of a settings dialog and closes it with OK.</summary>
        private static System.Func<Form, int, bool> OkSettings(string typeName, List<string> pages)
        {
            // The returned handler returns false for every form whose type name differs. For the
            // named dialog it returns true on every tick but acts only on tick 3.
            return (form, ticks) =>
            {
                if (form.GetType().Name != typeName) return false;
                if (ticks != 3) return true;
                // Each entry of listBoxPages is a page control whose Text is the page's title, and
                // Cast<Control> throws if any entry is not a control. Titles are appended in list
                // order, which the First and Take checks depend on.
                pages.AddRange(ProductShell.Field<ListBox>(form, "listBoxPages").Items.Cast<Control>().Select(c => c.Text));
                ProductShell.Click(ProductShell.Field<Button>(form, "buttonOK"));
                return true;
            };
        }

        [Fact]
        public void ProjectSettingsShowsTheGeneralPageAndThePagesModulesAddAndSaves()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                // Opens a new project named Wells so that Project Settings has a project to show.
                CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));
                var pages = new List<string>();
                shell.Handle = OkSettings("ProjectSettings", pages);

                shell.Command("Project Settings").PerformClick();

                Assert.Equal("General", pages.First());
                // More than one title means at least one page followed General. The message lists
                // the titles and what the shell saw, for a failing run.
                Assert.True(pages.Count > 1, string.Join(", ", pages) + "\n" + shell.Seen);
                // No message box was raised while the dialog opened and saved.
                Assert.DoesNotContain(shell.Dialogs.Texts, t => t.StartsWith("MessageBoxForm"));
            }
        }

        [Fact]
        public void ProjectSettingsOpensTitledWithItsButtonsAndTheWholePageBesideTheList()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));
                string seen = null;
                System.Func<Form, int, bool> ok = OkSettings("ProjectSettings", new List<string>());
                shell.Handle = (form, ticks) =>
                {
                    // Measured on tick 3 before ok runs, because ok clicks OK on that same tick.
                    if (form.GetType().Name == "ProjectSettings" && ticks == 3)
                    {
                        // The General page shows in the page area at no less than its designed size.
                        Control page = ProductShell.Field<SplitContainer>(form, "splitContainer1").Panel2.Controls[0];
                        // A freshly built GeneralSettingsControl gives the size it has before the
                        // dialog lays it out.
                        var designed = new GALMETRA.DataManagement.ProjectManager.GeneralSettingsControl().Size;
                        seen = form.Text + "|" + ProductShell.Field<Button>(form, "buttonOK").Text + "|" + ProductShell.Field<Button>(form, "buttonCancel").Text
                            + "|" + (page.Width >= designed.Width && page.Height >= designed.Height);
                    }
                    return ok(form, ticks);
                };

                shell.Command("Project Settings").PerformClick();

                // The four parts joined by | are the caption, the OK text, the Cancel text and
                // whether the page is at least its designed size.
                Assert.Equal("Project Settings|OK|Cancel|True", seen);
            }
        }

        // Project Settings > General with no unit chosen: OK is refused there and then, and the
        // project location keeps its name.
        [Fact]
        public void ProjectSettingsWithNoUnitChosenRefusesOkAndKeepsTheLocation()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));
                // The location name before the change, compared again after the dialog.
                string location = CoreServices.Data.Projects.GetLocationName();
                bool? refused = null;
                shell.Handle = (form, ticks) =>
                {
                    if (form.GetType().Name != "ProjectSettings") return false;
                    if (ticks == 3)
                    {
                        var page = (GeneralSettingsControl)ProductShell.Field<SplitContainer>(form, "splitContainer1").Panel2.Controls[0];
                        // A changed location is typed so that a saved page would show up in the
                        // location name.
                        ProductShell.Field<TextBox>(page, "textBoxProjectLocation").Text = "Moved";
                        // SelectedIndex -1 leaves the unit combo box inside projectionSelector
                        // with nothing chosen.
                        ProductShell.Field<ComboBox>(ProductShell.Field<Control>(page, "projectionSelector"), "comboBoxUnit").SelectedIndex = -1;
                        ProductShell.Click(ProductShell.Field<Button>(form, "buttonOK"));
                    }
                    // Until tick 8 the dialog is answered true. On tick 8 it is still Visible only
                    // if OK was refused, and the handler then returns false.
                    if (ticks < 8) return true;
                    refused = form.Visible;
                    return false;
                };

                shell.Command("Project Settings").PerformClick();

                // refused stays null if tick 8 never came, and that fails the same way as a dialog
                // that closed.
                Assert.True(refused == true, shell.Seen);
                Assert.Equal(location, CoreServices.Data.Projects.GetLocationName());
                Assert.DoesNotContain(shell.Dialogs.Texts, t => t.StartsWith("MessageBoxForm"));
            }
        }

        [Fact]
        public void ProgramSettingsShowsItsPagesAndThePagesModulesAddAndSaves()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                var pages = new List<string>();
                var ok = OkSettings("ProgramSettings", pages);
                string buttons = null;
                shell.Handle = (form, ticks) =>
                {
                    if (form.GetType().Name == "ProgramSettings" && ticks == 3)
                        buttons = $"{ProductShell.Field<Button>(form, "buttonOK").Right} {ProductShell.Field<Button>(form, "buttonCancel").Right} in {form.ClientSize.Width}";
                    return ok(form, ticks);
                };

                shell.Command("Program Settings").PerformClick();

                // OK and Cancel stand at the dialog's right edge, inside it.
                Assert.Equal("600 688 in 700", buttons);
                // The first four titles must be these, in this order; Modules may stand anywhere
                // after them.
                Assert.Equal(new[] { "General", "Help", "Start Page", "Templates" }, pages.Take(4));
                Assert.True(pages.Contains("Modules"), string.Join(", ", pages) + "\n" + shell.Seen);
                Assert.DoesNotContain(shell.Dialogs.Texts, t => t.StartsWith("MessageBoxForm"));
            }
        }

        // Project > Project Settings > Functions in a 028 project made by the New Project wizard from
        // the product's default template: a new label is kept.
        [Fact]
        public void TheFunctionsPageKeepsANewLabelInAProjectOfTheZALNEVEXDefaultTemplate()
        {
            using (new ChemistryStatics())
            using (new ChemistryLicence())
            using (var shell = new ProductShell(new ZALNEVEXProjectJobsTests.ZALNEVEXOnSQLite()))
            {
                // The product's template archive in the test output folder is unpacked into the
                // templates folder before the wizard runs, so the default template is in place
                // when the project is built.
                using (ZipArchive templates = ZipFile.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates_ZALNEVEX.zip")))
                    GALMETRA.DataManagement.Core.ZipArchiveExtensions.ExtractTo(templates, FilesAndFolders.TemplatesFolder);
                // The wizard handler names the project Site and puts it under the shell's folder.
                shell.Handle = AquaChemProjectJobsTests.NewProjectWizard("Site", Path.Combine(shell.Folder, "Site"), new List<string>());
                shell.Command("New Project").PerformClick();
                TheFunctionsPageKeepsANewLabel(shell);
            }
        }

        // ... and in 001's demo project, made by Project > Install Demo Project from the demo data.
        [Fact]
        public void TheFunctionsPageKeepsANewLabelInTheAquaChemDemoProject()
        {
            using (new ChemistryStatics())
            using (new ChemistryLicence())
            using (var shell = new ProductShell(new AquaChemProjectJobsTests.AquaChemInBin()))
            {
                // Wizard calls this for each step. Only the demo install step is changed, to a
                // SQLite data source under the shell's folder.
                shell.Handle = AquaChemProjectJobsTests.Wizard(new List<string>(), step =>
                {
                    if (!(step is DemoInstallView)) return;
                    ProductShell.Field<DataSourcePicker>(step, "dataSourcePicker").SetDataSourceType("SQLite");
                    ProductShell.Field<TextBox>(step, "textBoxPath").Text = Path.Combine(shell.Folder, "Demo");
                });
                shell.Command("Install Demo Project").PerformClick();

                TheFunctionsPageKeepsANewLabel(shell);
            }
        }

        /// <summary>Project Settings > Functions: the first function's label changed, OK; the project's data keeps it.</summary>
        private static void TheFunctionsPageKeepsANewLabel(ProductShell shell)
        {
            shell.Handle = (form, ticks) =>
            {
                if (form.GetType().Name != "ProjectSettings") return false;
                ListBox pages = ProductShell.Field<ListBox>(form, "listBoxPages");
                // On tick 2 the Functions page is selected. Single throws unless listBoxPages
                // holds exactly one FunctionSettingsControl.
                if (ticks == 2) pages.SelectedItem = pages.Items.OfType<FunctionSettingsControl>().Single();
                if (ticks == 4)
                {
                    // The selected item is the page control itself, so its textBoxLabel is read
                    // from it. Tick 4 leaves time after the selection made on tick 2.
                    ProductShell.Field<TextBox>(pages.SelectedItem, "textBoxLabel").Text = "Electroneutrality try";
                    ProductShell.Click(ProductShell.Field<Button>(form, "buttonOK"));
                }
                return true;
            };

            shell.Command("Project Settings").PerformClick();

            // LoadFunctions reads the functions again, and Single throws unless exactly one is
            // named Electroneutrality.
            Assert.True("Electroneutrality try" == Functions.Instance.LoadFunctions().Single(f => f.Name == "Electroneutrality").Label, shell.Seen);
        }

        [Fact]
        public void ProgramSettingsWithNoProjectOpenClosesOnOkAfterThePageSizeChanged()
        {
            // Both values are global and the user setting is saved to disk, so they are taken here
            // and put back in finally.
            int pageSize = UserSettings.Default.HghMaximumRecordsToLoad, shown = DataAccess.Instance.PageSize;
            try
            {
                using (var shell = new ProductShell(new AquaChemProduct()))
                {
                    Form settings = null;
                    shell.Handle = (form, ticks) =>
                    {
                        // After tick 3 the handler returns false for this dialog too.
                        if (form.GetType().Name != "ProgramSettings" || ticks > 3) return false;
                        settings = form;
                        if (ticks == 3)
                        {
                            // pageSize + 1 makes the value differ from the saved one, so OK has a
                            // change to save.
                            ProductShell.Find<NumericUpDown>(form, "numericUpDownRowsToLoad").Value = pageSize + 1;
                            ProductShell.Click(ProductShell.Field<Button>(form, "buttonOK"));
                        }
                        return true;
                    };

                    shell.Command("Program Settings").PerformClick();

                    // settings holds the dialog captured by the handler so its DialogResult can be
                    // read here. If the dialog never showed, settings is null and this line
                    // throws.
                    Assert.True(settings.DialogResult == DialogResult.OK, shell.Seen);
                }
            }
            finally
            {
                UserSettings.Default.HghMaximumRecordsToLoad = pageSize;
                UserSettings.Default.Save();
                DataAccess.Instance.PageSize = shown;
            }
        }

        // General's "Show warning when creating stations with a sample set active" unticked, OK: the
        // Sample sets page, left as it was, keeps it unticked.
        [Fact]
        public void ProgramSettingsKeepsTheSampleSetWarningUntickedOnTheGeneralPage()
        {
            bool warning = UserSettings.Default.ShowSampleSetStationCreationWarning;
            try
            {
                // Ticked first so that unticking it on General is a real change.
                UserSettings.Default.ShowSampleSetStationCreationWarning = true;
                using (new ChemistryStatics())
                using (new ChemistryLicence())
                using (var shell = new ProductShell(new AquaChemProduct()))
                {
                    shell.Handle = (form, ticks) =>
                    {
                        if (form.GetType().Name != "ProgramSettings") return false;
                        if (ticks == 3)
                        {
                            ProductShell.Find<CheckBox>(form, "checkBoxStationSampleSetWarning").Checked = false;
                            ProductShell.Click(ProductShell.Field<Button>(form, "buttonOK"));
                        }
                        return true;
                    };

                    shell.Command("Program Settings").PerformClick();

                    // The saved user setting must be off after OK.
                    Assert.False(UserSettings.Default.ShowSampleSetStationCreationWarning, shell.Seen);
                }
            }
            finally
            {
                UserSettings.Default.ShowSampleSetStationCreationWarning = warning;
                UserSettings.Default.Save();
            }
        }

        // The working folder holds the old templates (the program was started there); the user
        // types a new templates folder and restores the files into it: the empty PPT Queries
        // folder of the archive is made there too.
        [Fact]
        public void RestoreFilesUnpacksTheTemplatesWithTheirEmptyFoldersWhereverTheProgramRuns()
        {
            // The current directory and the templates path are process-wide, and the path is
            // saved, so both are taken here and restored in finally.
            string directory = Environment.CurrentDirectory, templatesPath = UserSettings.Default.TemplatesPath;
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                try
                {
                    PlumeGenerator.PlumeGeneratorJobTests.BesideHost("Templates_AQC.zip");
                    // Creates Old templates/Office/PPT Queries under the shell's folder.
                    // Parent.Parent of that folder is Old templates, which becomes the current
                    // directory.
                    Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(shell.Folder, "Old templates", "Office", "PPT Queries")).Parent.Parent.FullName;
                    string templates = Path.Combine(shell.Folder, "Templates");
                    shell.Handle = (form, ticks) =>
                    {
                        if (form.GetType().Name != "ProgramSettings") return false;
                        // Every tick other than 3 is answered true until tick 10.
                        if (ticks != 3) return ticks < 10;
                        // The Templates page is found in listBoxPages by its type and selected
                        // before its path is typed.
                        var page = ProductShell.Field<ListBox>(form, "listBoxPages").Items.OfType<TemplateSettings>().Single();
                        ProductShell.Field<ListBox>(form, "listBoxPages").SelectedItem = page;
                        ProductShell.Field<TextBox>(page, "textBoxTemplatesPath").Text = templates;
                        // The question is answered Yes; the dialog is then cancelled.
                        ProductShell.Click(ProductShell.Field<Button>(page, "buttonResetUserFiles"));
                        return true;
                    };

                    shell.Command("Program Settings").PerformClick();

                    // The archive's empty folder must exist under the typed templates folder.
                    Assert.True(Directory.Exists(Path.Combine(templates, "Office", "PPT Queries")), shell.Seen);
                }
                finally
                {
                    Environment.CurrentDirectory = directory;
                    UserSettings.Default.TemplatesPath = templatesPath;
                    UserSettings.Default.Save();
                }
            }
        }
    }
}
