/*
 * A drop-down of the project's thermodynamic databases. The one passed in is preselected, or the
 * default database when none is passed, matched by Id. When neither is given or found, nothing is
 * selected and Database returns null, which the forms using this box reject.
 */
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Modeling;
using CoreChemistry = GALMETRA.DataManagement.Core.Services.ChemicalServices;

namespace GALMETRA.DataManagement.SampleModule
{
    /// <summary>
    /// The project's thermodynamic databases; the given one (else the default) starts selected.
    /// </summary>
    public class ThermodynamicDatabaseBox : ComboBox
    {
        public ThermodynamicDatabaseBox(ThermodynamicDatabase selected = null)
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DisplayMember = "Description";
            selected = selected ?? CoreChemistry.Modeling.GetDefaultThermodynamicDatabase();
            foreach (ThermodynamicDatabase database in CoreChemistry.Modeling.GetThermodynamicDatabases())
            {
                Items.Add(database);
                // Matching by Id lets a database object from stored simulation data select the
                // list's own instance.
                if (selected != null && database.Id == selected.Id)
                {
                    SelectedItem = database;
                }
            }
        }

        public ThermodynamicDatabase Database => SelectedItem as ThermodynamicDatabase;
    }
}
