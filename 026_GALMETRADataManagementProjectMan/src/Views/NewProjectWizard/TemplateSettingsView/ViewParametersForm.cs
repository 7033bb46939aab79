/*
 * Shows a given table of template parameters in a grid that can be read but not edited. One Close
 * button answers both Enter and Esc. The table is bound directly as the grid's data source and
 * handed back unchanged by Parameters.
 */
using System.Data;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.ProjectManager.Views.NewProjectWizard.TemplateSettingsView
{
    /// <summary>
    /// Read-only list of the parameters a template defines, shown from the template page of the
    /// new-project wizard.
    /// </summary>
    public class ViewParametersForm : BaseForm
    {
        private readonly DataGridView m_grid;
        private readonly Button m_buttonClose;

        public ViewParametersForm(DataTable parameters)
        {
            Text = "Parameters";
            StartPosition = FormStartPosition.CenterParent;
            Width = 600;
            Height = 450;

            // AllCells sizes every column to its widest value, header included.
            m_grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
                DataSource = parameters
            };

            m_buttonClose = new Button { Text = "Close", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var panelButtons = new Panel { Dock = DockStyle.Bottom, Height = 30, Padding = new Padding(3) };
            panelButtons.Controls.Add(m_buttonClose);

            // The grid fills the space the bottom panel leaves. WinForms docks the control added
            // last first, so adding the grid first keeps it from running under the panel.
            Controls.Add(m_grid);
            Controls.Add(panelButtons);
            AcceptButton = m_buttonClose;
            CancelButton = m_buttonClose;
        }

        /// <summary>
        /// The parameters shown.
        /// </summary>
        public DataTable Parameters
        {
            // Gives null if the data source is not a DataTable.
            get { return m_grid.DataSource as DataTable; }
        }
    }
}
