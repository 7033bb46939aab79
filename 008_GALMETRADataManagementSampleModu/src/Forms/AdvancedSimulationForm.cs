/*
 * Collects the three inputs for a PHREEQCI run, a thermodynamic database, the checked samples and
 * the input file path, and exposes them as properties once the dialog is accepted. The path starts
 * as simulation.pqi in a PHREEQCI folder under the temporary folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Modeling;
using GALMETRA.DataManagement.Infrastructure.Library;
using CoreChemistry = GALMETRA.DataManagement.Core.Services.ChemicalServices;

namespace GALMETRA.DataManagement.SampleModule
{
    /// <summary>
    /// Chooses what PHREEQCI opens: the samples (the solutions of one step), the thermodynamic
    /// database and where the input file is written.
    /// </summary>
    public class AdvancedSimulationForm : SampleDialog
    {
        private readonly ThermodynamicDatabaseBox comboBoxDatabase = new ThermodynamicDatabaseBox();
        private readonly SampleChecklist listSamples = new SampleChecklist();
        private readonly TextBox textBoxInput = new TextBox();

        public AdvancedSimulationForm() : base("Advanced PHREEQC")
        {
            AddRow("Database:", comboBoxDatabase);
            AddRow("Samples:", listSamples, 160);
            AddRow("Input file:", textBoxInput);
            textBoxInput.Text = Path.Combine(GALMETRA.DataManagement.Core.IO.FilesAndFolders.TemporaryFolderPath, "PHREEQCI", "simulation.pqi");
        }

        public ThermodynamicDatabase Database => comboBoxDatabase.Database;

        /// <summary>
        /// Trimmed, so a path made only of spaces counts as empty in Accept.
        /// </summary>
        public string InputPath => textBoxInput.Text.Trim();

        public List<ISample> GetSamples()
        {
            return listSamples.CheckedSamples;
        }

        protected override bool Accept()
        {
            // A path that ends in a folder separator, such as "C:\temp\", has an empty file name
            // and is rejected just like an empty path; returning false keeps the dialog open.
            if (Database == null || GetSamples().Count == 0 || InputPath.Length == 0 || Path.GetFileName(InputPath).Length == 0)
            {
                Messaging.ShowInformationMessage("Choose the database, at least one sample and the input file.");
                return false;
            }
            return true;
        }
    }
}
