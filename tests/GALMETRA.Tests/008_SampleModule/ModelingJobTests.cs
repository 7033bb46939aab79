/*
 * Drives the Samples ▸ Modeling menu against a chemistry project whose thermodynamic database was
 * imported from major-ions.dat in the program folder, with the phreeqc.exe found there as the
 * PHREEQC program. Each test runs inside WithDatabase, which sets the stored PHREEQC path, builds
 * the project through OpenWithDatabase and restores both stored paths afterwards, so no test leaks
 * settings into the next. The dialog handlers act on the second tick, then poll on later ticks
 * until results appear or tick 50 is reached. They press buttons and close forms through
 * BeginInvoke, so the modal loop ends before the menu click returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Modeling;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.SampleModule;
using GALMETRA.DataManagement.SampleModule.Views;
using GALMETRA.Tests.Chemistry;
using GALMETRA.Tests.ImportData;
using Xunit;
using CoreChemistry = GALMETRA.DataManagement.Core.Services.ChemicalServices;

namespace GALMETRA.Tests.SampleModule
{
    /// <summary>
    /// Saturation indices and PHREEQC simulations from the Samples ▸ Modeling menu, run by the
    /// PHREEQC stand-in (stubs/Phreeqc) the build puts beside the program.
    /// </summary>
    public class ModelingJobTests
    {
        /// <summary>
        /// This is the folder holding the chemistry services assembly, where phreeqc.exe and
        /// major-ions.dat are looked for.
        /// </summary>
        private static readonly string ProgramFolder = Path.GetDirectoryName(typeof(ChemistryServices).Assembly.Location);
        private static readonly string Phreeqc = Path.Combine(ProgramFolder, "phreeqc.exe");

        /// <summary>
        /// The chemistry project with the stand-in's database imported on the project's modeling
        /// page (New database, Auto map, Save) and two modeled parameters from it.
        /// </summary>
        private static ChemistryProject OpenWithDatabase(string name)
        {
            // Starts from SampleModuleJobTests.Open, a reopened project with samples S1 to S12.
            ChemistryProject project = SampleModuleJobTests.Open(name);
            string database = Path.Combine(ProgramFolder, "major-ions.dat");
            // From its second tick on, any file dialog the import opens is answered with the
            // database path.
            project.Dialogs.Handle = (form, ticks) => ticks >= 2 && ImportProject.AnswerFileDialog(form, database);
            // The settings page is hosted in a shown form so its tool-strip buttons act; both are
            // disposed once the three steps have run.
            using (var page = new ModelingSettings())
            using (var host = new Form())
            {
                host.Controls.Add(page);
                host.Show();
                // Import, auto-map and save run in that order, and the default-database lookup
                // below is expected to find their result.
                ProductShell.Field<ToolStripButton>(page, "buttonImport").PerformClick();
                ProductShell.Field<ToolStripButton>(page, "buttonAutoMapParameters").PerformClick();
                ProductShell.Field<ToolStripButton>(page, "buttonSaveChanges").PerformClick();
            }
            var db = CoreChemistry.Modeling.GetDefaultThermodynamicDatabase();
            Assert.True(db != null, project.Dialogs.All);
            // The description records the folder the file came from, which confirms that the
            // import read the program folder's database.
            Assert.Equal("Imported from " + ProgramFolder, db.Description);
            // Of all the parameters the database offers, only si_Gypsum and Ionic Strength are
            // created; the saturation test reads both back.
            CoreChemistry.Parameters.CreateNewParameters(CoreChemistry.Modeling.GetParametersFromThermoDynamicDatabase(db)
                .SelectMany(g => g.Value).Where(p => p.Name == "si_Gypsum" || p.Name == "Ionic Strength").ToList());
            // Only S1 is selected, so each modeling run covers a single sample.
            ChemistryServices.Samples.ReplaceSampleSelection(new[] { project.SampleIds[0] });
            // The handler is reset so the import's file-dialog answer cannot answer the tests'
            // dialogs.
            project.Dialogs.Handle = (form, ticks) => false;
            return project;
        }

        private static ToolStripMenuItem Modeling(string text)
        {
            // Single throws if no item or several items carry the text, so a renamed or duplicated
            // menu entry fails the test here.
            return ChemistryProject.MenuItem("Modeling").DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
        }

        /// <summary>
        /// Runs a test on the project of OpenWithDatabase with the given PHREEQC path; the stored
        /// PHREEQC and PHREEQCI paths are put back after.
        /// </summary>
        private static void WithDatabase(string name, string phreeqcPath, Action<ChemistryProject> test)
        {
            // Both paths are saved because a test may change either one, although only PHREEQCPath
            // is set here.
            string oldPath = UserSettings.Default.PHREEQCPath, oldIPath = UserSettings.Default.PHREEQCIPath;
            try
            {
                UserSettings.Default.PHREEQCPath = phreeqcPath;
                using (var project = OpenWithDatabase(name))
                {
                    test(project);
                }
            }
            finally
            {
                UserSettings.Default.PHREEQCPath = oldPath;
                UserSettings.Default.PHREEQCIPath = oldIPath;
            }
        }

        [Fact]
        public void ThePHREEQCPathAskedForIsEnteredOnTheProgramModelingPageAndStored()
        {
            // An empty PHREEQC path makes the simulation command ask for the program before it
            // runs.
            WithDatabase("ModelingPath", string.Empty, project =>
            {
                bool simulationShown = false;
                project.Dialogs.Handle = (form, ticks) =>
                {
                    // Before the second tick, the handler only claims the program settings form
                    // and sample dialogs, without touching them.
                    if (ticks != 2) return form.GetType().Name == "ProgramSettings" || form is SampleDialog;
                    if (form.GetType().Name == "ProgramSettings")
                    {
                        // The modeling page is one of the items in the settings form's page list;
                        // its path box gets the real program path before OK.
                        var page = ProductShell.Field<ListBox>(form, "listBoxPages").Items.OfType<ProgramModelingSettings>().Single();
                        ProductShell.Field<TextBox>(page, "textBoxPHREEQCPath").Text = Phreeqc;
                        // OK is queued with BeginInvoke so the click runs after the handler
                        // returns, inside the modal form's own message loop.
                        form.BeginInvoke(new Action(ProductShell.Field<Button>(form, "buttonOK").PerformClick));
                        return true;
                    }
                    if (!(form is SampleDialog)) return false;
                    // The sample dialog that follows counts as the simulation only if its caption
                    // says so; it is closed without running.
                    simulationShown = form.Text == "PHREEQC Simulation";
                    form.BeginInvoke(new Action(form.Close));
                    return true;
                };
                Modeling("PHREEQC Settings…").PerformClick();

                // The path typed on the page must now be the stored PHREEQCPath.
                Assert.True(Phreeqc == UserSettings.Default.PHREEQCPath, project.Dialogs.All);
                Assert.True(simulationShown, project.Dialogs.All);
            });
        }

        [Fact]
        public void TheSaturationIndexOfGypsumInS1IsCalculatedAndStored()
        {
            WithDatabase("Saturation", Phreeqc, project =>
            {
                var shown = new List<string>();
                project.Dialogs.Handle = (form, ticks) =>
                {
                    // Only the saturation form is handled; its results list is read on every tick.
                    if (!(form is SaturationIndiciesAndActivitesForm)) return false;
                    ListView results = ProductShell.Field<ListView>(form, "listResults");
                    // Run is queued on the second tick. Later, results are captured the first time
                    // the list fills, or at tick 50 whatever it holds, and then the form is
                    // closed.
                    if (ticks == 2)
                    {
                        form.BeginInvoke(new Action(ProductShell.Field<Button>(form, "buttonRun").PerformClick));
                    }
                    else if ((results.Items.Count > 0 && shown.Count == 0) || ticks == 50)
                    {
                        // Each entry reads as the item's text, a colon, then its second column,
                        // for example "S1: Calculated".
                        shown.AddRange(results.Items.Cast<ListViewItem>().Select(i => i.Text + ": " + i.SubItems[1].Text));
                        form.BeginInvoke(new Action(form.Close));
                    }
                    return true;
                };
                Modeling("Saturation indices").PerformClick();
                // Exactly one line is expected, because only S1 was selected.
                Assert.True(new[] { "S1: Calculated" }.SequenceEqual(shown), string.Join(", ", shown) + "\n" + project.Dialogs.All);

                // By hand, from the stand-in's rule: I = ½Σmz² = 0.00994 (Ca 1.996, Mg 0.823,
                // SO4 0.625, CO3 0.006 mmol/kg at z² = 4; Na 1.087, K 0.077, Cl 1.128, HCO3 3.785);
                // Davies log γ(z=2) = -0.509·4·(√I/(1+√I) - 0.3·I) = -0.178; log a(Ca) =
                // log(80/40.08/1000) - 0.178 = -2.878, log a(SO4) = log(60/96.06/1000) - 0.178 =
                // -3.383; SI = -6.261 - (-4.58) = -1.68.
                var analyses = CoreChemistry.Samples.GetAnalyses(ChemistryServices.Samples.SelectedSamples.Single());
                // The precision argument compares -1.68 to two decimals and the ionic strength to
                // five, matching the hand calculation above.
                Assert.Equal(-1.68, analyses[KnownParameters.GetParameter("si_Gypsum", ParameterType.Modeled)].Value, 2);
                Assert.Equal(0.00994, analyses[KnownParameters.IonicStrength].Value, 5);
            });
        }

        [Fact]
        public void APHREEQCSimulationOfS1RunsShowsItsOutputAndIsKeptInTheProject()
        {
            WithDatabase("Simulation", Phreeqc, project =>
            {
                // Stays null until the output box first has text.
                string output = null;
                project.Dialogs.Handle = (form, ticks) =>
                {
                    if (form.Text != "PHREEQC Simulation") return false;
                    if (ticks == 2)
                    {
                        // The simulation is stored under this name, and the test finds it by this
                        // name below.
                        ProductShell.Field<TextBox>(form, "textBoxName").Text = "S1 at MW-1";
                        form.BeginInvoke(new Action(ProductShell.Field<Button>(form, "buttonRun").PerformClick));
                    }
                    else if (output == null && ProductShell.Field<TextBox>(form, "textBoxOutput").Text.Length > 0)
                    {
                        // Output is captured once, then OK is pressed, which is the step expected
                        // to keep the simulation in the project.
                        output = ProductShell.Field<TextBox>(form, "textBoxOutput").Text;
                        form.BeginInvoke(new Action(ProductShell.Field<Button>(form, "buttonOk").PerformClick));
                    }
                    else if (ticks == 50)
                    {
                        // At tick 50 the form is closed whatever it shows; output then stays null
                        // and the first assertion fails.
                        form.BeginInvoke(new Action(form.Close));
                    }
                    return true;
                };
                // The PHREEQC Settings… entry opens the form captioned PHREEQC Simulation, which
                // the handler matches by its caption.
                Modeling("PHREEQC Settings…").PerformClick();

                Assert.True(output != null, project.Dialogs.All);
                // The solution line gives the sample id, a period, a tab and the sample name.
                Assert.Contains("Initial solution " + project.SampleIds[0] + ".\tS1", output);
                // The gypsum index in the output is the same -1.68 that the saturation test
                // derives by hand.
                Assert.Contains("Gypsum\t-1.68", output);
                var saved = CoreChemistry.Modeling.GetAllSimulations().Single();
                Assert.Equal("S1 at MW-1", saved.Name);
                // The stored data's first entry holds one solution described as S1, so the run
                // kept its sample.
                Assert.Equal("S1", CoreChemistry.Modeling.GetSimulationData(saved)[0].Solutions.Single().Description);
            });
        }

        [Fact]
        public void StoredSimulationsAreListedInTheFolderTheyWereSavedIn()
        {
            WithDatabase("SimulationFolders", Phreeqc, project =>
            {
                // Both simulations share one data object built on the default database and the
                // program path.
                var data = new PHREEQCSimulation(CoreChemistry.Modeling.GetDefaultThermodynamicDatabase(), Phreeqc);
                var moved = CoreChemistry.Modeling.CreateNewSimulation("Moved run", data);
                CoreChemistry.Modeling.CreateNewSimulation("Root run", data);
                // The folder belongs to the Simulations module; only the moved run gets its id,
                // and UpdateSimulation writes it.
                IFolder folder = BaseServices.Folders.CreateNewFolder("Runs", (int)ModuleId.Simulations);
                moved.FolderId = folder.Id;
                CoreChemistry.Modeling.UpdateSimulation(moved, data);

                var listed = CoreChemistry.Modeling.GetAllSimulations();
                Assert.Equal(folder.Id, listed.Single(s => s.Name == "Moved run").FolderId);
                // The run that was not moved has a null folder id, which places it at the root.
                Assert.Null(listed.Single(s => s.Name == "Root run").FolderId);
            });
        }

        [Fact]
        public void AStoredSimulationOfS1OpensFromTheTreeWithS1TickedWhileS2IsSelected()
        {
            WithDatabase("SimulationOpen", Phreeqc, project =>
            {
                string ticked = null;
                project.Dialogs.Handle = (form, ticks) =>
                {
                    // Acts only on the second tick of the simulation form, and records the names
                    // of the ticked samples each time the form opens.
                    if (form.Text != "PHREEQC Simulation" || ticks != 2) return false;
                    ticked = string.Join(",", ProductShell.Field<CheckedListBox>(form, "listSamples").CheckedItems.Cast<ISample>().Select(s => s.Name));
                    ProductShell.Field<TextBox>(form, "textBoxName").Text = "S1 run";
                    // Pressing OK without Run stores a simulation named S1 run.
                    form.BeginInvoke(new Action(ProductShell.Field<Button>(form, "buttonOk").PerformClick));
                    return true;
                };
                Modeling("PHREEQC Settings…").PerformClick();
                // The selection moves to S2 before the stored run is opened, so a ticked S1 must
                // come from the stored simulation, not from the current selection.
                ChemistryServices.Samples.ReplaceSampleSelection(new[] { project.SampleIds[1] });
                // Opening the S1 run node under Simulations shows the same form again, and the
                // handler overwrites ticked.
                GALMETRA.Tests.ReportEditor.ReportEditorJobTests.Command("Simulations", "S1 run", "Open");
                Assert.True("S1" == ticked, ticked + "\n" + project.Dialogs.All);
            });
        }

        [Fact]
        public void TheAdvancedSimulationWritesTheInputOfS1AndOpensItInPHREEQCI()
        {
            WithDatabase("Advanced", Phreeqc, project =>
            {
                // PHREEQCI (the interactive editor) is not here: the path names a script that
                // keeps a copy of the file it is opened with.
                string editor = Path.Combine(project.Folder, "phreeqci.exe");
                // The script copies its first argument to its own path plus .opened, so the test
                // can read back the file the program handed to it.
                File.WriteAllText(editor, "#!/bin/sh\ncp \"$1\" \"$0.opened\"\n");
                // chmod makes the script executable, which assumes a system where chmod exists.
                System.Diagnostics.Process.Start("chmod", "+x \"" + editor + "\"").WaitForExit();
                UserSettings.Default.PHREEQCIPath = editor;
                // The input goes to a run subfolder of the project folder; the test does not
                // create that folder itself.
                string input = Path.Combine(project.Folder, "run", "s1.pqi");
                project.Dialogs.Handle = (form, ticks) =>
                {
                    if (!(form is AdvancedSimulationForm)) return false;
                    if (ticks == 2)
                    {
                        ProductShell.Field<TextBox>(form, "textBoxInput").Text = input;
                        form.BeginInvoke(new Action(ProductShell.Field<Button>(form, "buttonOk").PerformClick));
                    }
                    return true;
                };
                Modeling("Advanced PHREEQC…").PerformClick();

                // Waits up to 100 × 100 ms, ten seconds in all, because the editor runs as a
                // separate process and may finish after the menu click returns.
                for (int i = 0; i < 100 && !File.Exists(editor + ".opened"); i++) System.Threading.Thread.Sleep(100);
                Assert.True(File.Exists(editor + ".opened"), project.Dialogs.All);
                string written = File.ReadAllText(editor + ".opened");
                // The written input has a SOLUTION block for S1, giving its id and then its name.
                Assert.Contains("SOLUTION " + project.SampleIds[0] + " S1", written);
                // Sulfate is written as S(6) 60 as SO4, the 60 that the saturation test's hand
                // calculation uses for SO4.
                Assert.Contains("S(6)\t60 as SO4", written);
            });
        }
    }
}
