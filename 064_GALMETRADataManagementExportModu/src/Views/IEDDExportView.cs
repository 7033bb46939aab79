/*
 * Export view members: refreshing title and controls, the selected table, and a save prompt whose
 * DialogResult reports the choice.
 */
using System.Windows.Forms;
using GALMETRA.DataManagement.Data;


namespace GALMETRA.DataManagement.ExportModule.Views
{
    public interface IEDDExportView
    {
        void UpdateFormTitle();
        Table SelectedTable { get; }
        DialogResult AskToSaveIfNecessary();
        void UpdateControls();
    }
}
