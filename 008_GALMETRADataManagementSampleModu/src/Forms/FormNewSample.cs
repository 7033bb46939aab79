/*
 * Collects the station and the name for a new sample and hands both back through read-only
 * properties. The station list is loaded and sorted by name once, in the constructor. Accept,
 * which the base dialog calls when OK is pressed, keeps the dialog open until both values are
 * usable.
 */
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.SampleModule
{
    /// <summary>
    /// Asks for the station and the name of a new sample.
    /// </summary>
    public class FormNewSample : SampleDialog
    {
        private readonly ComboBox comboBoxStation = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" };
        private readonly TextBox textBoxName = new TextBox();

        public FormNewSample() : base("New Sample")
        {
            AddRow("Station:", comboBoxStation);
            AddRow("Sample name:", textBoxName);
            // Items are the station objects themselves, sorted by name, so SelectedItem can be
            // cast straight back to IStation; DisplayMember shows their Name.
            comboBoxStation.Items.AddRange(BaseServices.Stations.GetGroupStations(BaseServices.Stations.AllStationsGroup, false).OrderBy(s => s.Name).ToArray<object>());
            // With no stations the list stays unselected, Station stays null and Accept refuses
            // every attempt.
            if (comboBoxStation.Items.Count > 0)
            {
                comboBoxStation.SelectedIndex = 0;
            }
        }

        public IStation Station => comboBoxStation.SelectedItem as IStation;

        /// <summary>
        /// Trimmed so that a name of only spaces becomes empty and is rejected by Accept.
        /// </summary>
        public string SampleName => textBoxName.Text.Trim();

        protected override bool Accept()
        {
            // Returning false leaves the dialog open so the user can correct the input.
            if (Station == null || SampleName.Length == 0)
            {
                Messaging.ShowInformationMessage("Choose a station and enter the sample name.");
                return false;
            }
            return true;
        }
    }
}
