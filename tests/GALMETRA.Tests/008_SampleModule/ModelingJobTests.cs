using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Services;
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
        private static readonly string ProgramFolder = Path.GetDirectoryName(typeof(ChemistryServices).Assembly.Location);
        private static readonly string Phreeqc = Path.Combine(ProgramFolder, "phreeqc.exe");

        /// <summary>
        /// The chemistry project with the stand-in's database imported on the project's modeling
        /// page (New database, Auto map, Save) and two modeled parameters from it.
        /// </summary>
        private static ChemistryProject OpenWithDatabase(string name)
        {
            ChemistryProject project = SampleModuleJobTests.Open(name);
            string database = Path.Combine(ProgramFolder, "major-ions.dat");
            project.Dialogs.Handle = (form, ticks) => ticks >= 2 && ImportProject.AnswerFileDialog(form, database);
            using (var page = new ModelingSettings())
            using (var host = new Form())
            {
                host.Controls.Add(page);
                host.Show();
                ChemistryProject.Field<ToolStripButton>(page, "buttonImport").PerformClick();
                ChemistryProject.Field<ToolStripButton>(page, "buttonAutoMapParameters").PerformClick();
                ChemistryProject.Field<ToolStripButton>(page, "buttonSaveChanges").PerformClick();
            }
            var db = CoreChemistry.Modeling.GetDefaultThermodynamicDatabase();
            Assert.True(db != null, project.Dialogs.All);
            CoreChemistry.Parameters.CreateNewParameters(CoreChemistry.Modeling.GetParametersFromThermoDynamicDatabase(db)
                .SelectMany(g => g.Value).Where(p => p.Name == "si_Gypsum" || p.Name == "Ionic Strength").ToList());
            ChemistryServices.Samples.ReplaceSampleSelection(new[] { project.SampleIds[0] });
            project.Dialogs.Handle = (form, ticks) => false;
            return project;
        }

        private static ToolStripMenuItem Modeling(string text)
        {
            return ChemistryProject.MenuItem("Modeling").DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
        }

        [Fact]
        public void ThePHREEQCPathAskedForIsEnteredOnTheProgramModelingPageAndStored()
        {
            string oldPath = UserSettings.Default.PHREEQCPath;
            try
            {
                UserSettings.Default.PHREEQCPath = string.Empty;
                using (var project = OpenWithDatabase("ModelingPath"))
                {
                    bool simulationShown = false;
                    project.Dialogs.Handle = (form, ticks) =>
                    {
                        if (ticks != 2) return form.GetType().Name == "ProgramSettings" || form is SampleDialog;
                        if (form.GetType().Name == "ProgramSettings")
                        {
                            var page = ChemistryProject.Field<ListBox>(form, "listBoxPages").Items.OfType<ProgramModelingSettings>().Single();
                            ChemistryProject.Field<TextBox>(page, "textBoxPHREEQCPath").Text = Phreeqc;
                            form.BeginInvoke(new Action(ChemistryProject.Field<Button>(form, "buttonOK").PerformClick));
                            return true;
                        }
                        if (!(form is SampleDialog)) return false;
                        simulationShown = form.Text == "PHREEQC Simulation";
                        form.BeginInvoke(new Action(form.Close));
                        return true;
                    };
                    Modeling("PHREEQC basic").PerformClick();

                    Assert.True(Phreeqc == UserSettings.Default.PHREEQCPath, project.Dialogs.All);
                    Assert.True(simulationShown, project.Dialogs.All);
                }
            }
            finally
            {
                UserSettings.Default.PHREEQCPath = oldPath;
            }
        }

        [Fact]
        public void TheSaturationIndexOfGypsumInS1IsCalculatedAndStored()
        {
            string oldPath = UserSettings.Default.PHREEQCPath;
            try
            {
                UserSettings.Default.PHREEQCPath = Phreeqc;
                using (var project = OpenWithDatabase("Saturation"))
                {
                    var shown = new List<string>();
                    project.Dialogs.Handle = (form, ticks) =>
                    {
                        if (!(form is SaturationIndiciesAndActivitesForm)) return false;
                        ListView results = ChemistryProject.Field<ListView>(form, "listResults");
                        if (ticks == 2)
                        {
                            form.BeginInvoke(new Action(ChemistryProject.Field<Button>(form, "buttonRun").PerformClick));
                        }
                        else if (results.Items.Count > 0 && shown.Count == 0)
                        {
                            shown.AddRange(results.Items.Cast<ListViewItem>().Select(i => i.Text + ": " + i.SubItems[1].Text));
                            form.BeginInvoke(new Action(form.Close));
                        }
                        return true;
                    };
                    Modeling("Calculate saturation indices").PerformClick();
                    Assert.True(new[] { "S1: Calculated" }.SequenceEqual(shown), string.Join(", ", shown) + "\n" + project.Dialogs.All);

                    // By hand, from the stand-in's rule: I = ½Σmz² = 0.00994 (Ca 1.996, Mg 0.823,
                    // SO4 0.625, CO3 0.006 mmol/kg at z² = 4; Na 1.087, K 0.077, Cl 1.128, HCO3 3.785);
                    // Davies log γ(z=2) = -0.509·4·(√I/(1+√I) - 0.3·I) = -0.178; log a(Ca) =
                    // log(80/40.08/1000) - 0.178 = -2.878, log a(SO4) = log(60/96.06/1000) - 0.178 =
                    // -3.383; SI = -6.261 - (-4.58) = -1.68.
                    var analyses = CoreChemistry.Samples.GetAnalyses(ChemistryServices.Samples.SelectedSamples.Single());
                    Assert.Equal(-1.68, analyses[KnownParameters.GetParameter("si_Gypsum", ParameterType.Modeled)].Value, 2);
                    Assert.Equal(0.00994, analyses[KnownParameters.IonicStrength].Value, 5);
                }
            }
            finally
            {
                UserSettings.Default.PHREEQCPath = oldPath;
            }
        }
    }
}
