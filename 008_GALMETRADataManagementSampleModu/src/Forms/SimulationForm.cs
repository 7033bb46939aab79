/*
 * Creates or edits a stored PHREEQC simulation. The simulation has one step, and each checked
 * sample is a solution of that step. When an existing simulation is passed in, its stored data
 * selects the database and ticks its samples. Build turns the form into a PHREEQCSimulation and is
 * used both by Run, which executes it and shows the output file without saving, and by Accept,
 * which saves it as a new simulation or over the opened one and then rebuilds the simulation tree.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Modeling;
using CoreChemistry = GALMETRA.DataManagement.Core.Services.ChemicalServices;

namespace GALMETRA.DataManagement.SampleModule
{
    /// <summary>
    /// A PHREEQC simulation: its name, database and the samples that are the solutions of its
    /// step. Run writes the input, runs PHREEQC and shows its output; OK saves the simulation in
    /// the project (a new one, or the one opened from the tree).
    /// </summary>
    internal class SimulationForm : SampleDialog
    {
        private readonly SimulationTreeManager m_tree;
        private readonly IPHREEQCSettings m_settings;
        /// <summary>
        /// Null when the form creates a new simulation; otherwise it is the simulation that Accept
        /// updates.
        /// </summary>
        private readonly ISimulationSettings m_simulation;
        private readonly TextBox textBoxName = new TextBox();
        private readonly ThermodynamicDatabaseBox comboBoxDatabase;
        private readonly SampleChecklist listSamples = new SampleChecklist();
        private readonly Button buttonRun = new Button { Text = "Run" };
        private readonly TextBox textBoxOutput = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };

        public SimulationForm(SimulationTreeManager tree, IPHREEQCSettings settings, ISimulationSettings simulation = null) : base("PHREEQC Simulation", 560)
        {
            m_tree = tree;
            m_settings = settings;
            m_simulation = simulation;
            // Read before the rows are added, because the database box has to be constructed with
            // the stored database selected.
            PHREEQCSimulation stored = simulation != null ? CoreChemistry.Modeling.GetSimulationData(simulation) : null;
            comboBoxDatabase = new ThermodynamicDatabaseBox(stored?.Database);
            AddRow("Name:", textBoxName);
            AddRow("Database:", comboBoxDatabase);
            AddRow("Samples:", listSamples, 120);
            AddRow(null, buttonRun);
            AddRow(null, textBoxOutput, 180);
            textBoxName.Text = simulation?.Name ?? "New Simulation";
            // For a new simulation nothing is ticked.
            if (stored != null)
            {
                // A stored simulation ticks its own samples (each solution starts at its sample's id).
                var ids = Enumerable.Range(0, stored.StepCount).SelectMany(i => stored[i].Solutions).Select(s => s.StartId).ToList();
                for (int i = 0; i < listSamples.Items.Count; i++)
                {
                    listSamples.SetItemChecked(i, ids.Contains(((ISample)listSamples.Items[i]).Id));
                }
            }
            buttonRun.Click += (s, e) => Run();
        }

        /// <summary>
        /// Returns null after telling the user when the name is blank or no database is chosen.
        /// Callers stop on null.
        /// </summary>
        private PHREEQCSimulation Build()
        {
            var database = comboBoxDatabase.Database;
            if (database == null || textBoxName.Text.Trim().Length == 0)
            {
                Messaging.ShowInformationMessage("Enter the name and choose the database.");
                return null;
            }
            // The title is the trimmed name, which is also what Accept saves as the simulation's
            // name.
            var simulation = new PHREEQCSimulation(database, m_settings.PHREEQCPath) { Title = textBoxName.Text.Trim() };
            // Only one step is ever built, so saving replaces any extra steps the stored
            // simulation had.
            SimulationStep step = simulation.AddStep();
            foreach (ISample sample in listSamples.CheckedSamples)
            {
                step.AddSolution(sample);
            }
            return simulation;
        }

        private void Run()
        {
            try
            {
                PHREEQCSimulation simulation = Build();
                if (simulation == null)
                {
                    return;
                }
                Cursor = Cursors.WaitCursor;
                // The output file is read whether or not the run succeeded, so a failed run still
                // shows what PHREEQC wrote.
                bool ok = simulation.Run();
                // If there is no output file, the output box is cleared instead of keeping a
                // previous run's text.
                textBoxOutput.Text = File.Exists(simulation.OutputFile) ? File.ReadAllText(simulation.OutputFile) : string.Empty;
                if (!ok)
                {
                    Messaging.ShowInformationMessage("PHREEQC did not finish the simulation.");
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The simulation built here is created fresh and is not the one Run executed; saving does
        /// not need a run first.
        /// </summary>
        protected override bool Accept()
        {
            PHREEQCSimulation simulation = Build();
            if (simulation == null)
            {
                // Returning false keeps the dialog open after Build has shown its message.
                return false;
            }
            if (m_simulation == null)
            {
                CoreChemistry.Modeling.CreateNewSimulation(simulation.Title, simulation);
            }
            else
            {
                // The name is copied onto the tree's simulation object before its data is updated.
                m_simulation.Name = simulation.Title;
                CoreChemistry.Modeling.UpdateSimulation(m_simulation, simulation);
            }
            m_tree.RebuildTreeNode();
            return true;
        }
    }
}
