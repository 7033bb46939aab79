using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ProjectManager.Properties;

namespace GALMETRA.DataManagement.ProjectManager
{
    /// <summary>
    /// Step of the AQC import wizard that lists the units the new project knows (by category), so
    /// the user can check them against those of the imported file before the project is installed.
    /// </summary>
    public class UnitResolutionView : Core.WizardUserControl
    {
        private readonly ListView listViewUnits = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true };

        public UnitResolutionView()
        {
            Name = "UnitResolutionView";
            listViewUnits.Columns.Add("Category", 160);
            listViewUnits.Columns.Add("Unit", 160);
            Controls.Add(listViewUnits);
        }

        public override string Title => Resources.UnitResolutionTitle;

        public override void UpdateView()
        {
            listViewUnits.Items.Clear();
            if (!UnitManager.UnitsLoaded) return;
            foreach (var unit in UnitManager.GetAllUnitItems().OrderBy(u => u.CategoryId).ThenBy(u => u.Name))
            {
                listViewUnits.Items.Add(new ListViewItem(new[] { UnitManager.GetUnitCategory(unit.CategoryId)?.ToString() ?? unit.CategoryId.ToString(), unit.Name }));
            }
        }
    }
}
