/*
 * Loads one table's rows from the project database into a DataTable when the form loads and binds
 * it to a grid. On Save it commits the pending row changes through the general data service.
 * m_data is shared by the load, the grid and Save: the grid edits it in place, and Save pushes any
 * open edit into it, refuses rows with errors, then commits and accepts. Closing the form does not
 * save.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.TemplateManager.Properties;
using Table = GALMETRA.DataManagement.Data.Table;

namespace GALMETRA.DataManagement.TemplateManager
{
    /// <summary>
    /// Shows the rows of one template table in a grid to edit, add and delete; Save writes the
    /// changes to the project database.
    /// </summary>
    public class TableDataForm : BaseForm
    {
        /// <summary>
        /// The table's Name picks the rows to load, its Alias titles the form, and the whole object
        /// is passed to the commit.
        /// </summary>
        private readonly Table m_table;
        private readonly DataGridView gridData = new DataGridView();
        private readonly Button buttonSave = new Button();
        private readonly Button buttonClose = new Button();
        private DataTable m_data;

        public TableDataForm(Table table)
        {
            m_table = table;
            Text = table.Alias;
            ClientSize = new Size(640, 420);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            gridData.SetBounds(12, 12, 616, 365);
            gridData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Without a handler, the grid reports a value it cannot convert for its column with a
            // dialog; setting ThrowException to false keeps that exception from being thrown.
            gridData.DataError += (s, e) => e.ThrowException = false;
            buttonSave.Text = "Save";
            buttonSave.SetBounds(472, 385, 75, 25);
            buttonSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonSave.Click += ButtonSave_Click;
            buttonClose.Text = "Close";
            buttonClose.SetBounds(553, 385, 75, 25);
            buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.Cancel;
            CancelButton = buttonClose;
            Controls.AddRange(new Control[] { gridData, buttonSave, buttonClose });
        }

        /// <summary>
        /// The rows shown, with the user's changes not yet saved.
        /// </summary>
        public DataTable Data
        {
            get { return m_data; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // Loading happens here rather than in the constructor. If it fails, the error is
                // logged and shown, m_data stays null and the grid stays empty.
                m_data = CoreServices.Data.General.GetTableData(m_table.Name);
                gridData.DataSource = m_data;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Writes the changed, added and deleted rows; a row the grid marks wrong stops the save.
        /// </summary>
        public void Save()
        {
            // Both calls are needed: EndEdit commits the cell being typed in and EndCurrentEdit
            // ends the current row's edit. Without them the last change would not yet be in m_data
            // and would miss the commit.
            gridData.EndEdit();
            BindingContext[m_data].EndCurrentEdit();
            if (m_data.HasErrors)
            {
                Messaging.ShowInformationMessage(Resources.GridHasErrors);
                return;
            }
            try
            {
                CoreServices.Data.General.CommitTableChanges(m_table, m_data);
                // Changes are accepted only after a successful commit, which marks the rows
                // unchanged so the next Save does not send them again. When the commit throws, the
                // changes stay pending and a later Save retries them.
                m_data.AcceptChanges();
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(Resources.TableCannotBeSaved + Environment.NewLine + ex.Message);
            }
        }

        private void ButtonSave_Click(object sender, EventArgs e)
        {
            Save();
        }
    }
}
