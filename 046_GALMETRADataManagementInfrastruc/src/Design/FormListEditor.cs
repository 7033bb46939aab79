using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.DataManagement.Infrastructure.Library.Properties;

namespace GALMETRA.DataManagement.Infrastructure.Library.Design
{
    /// <summary>
    /// A dialog that edits a list of items in a grid, one row per item and one column per public
    /// property (its DisplayName is the header); rows are added on the last row and deleted with
    /// the Delete key. The list given in DataSource is copied, so it is left as it was unless the
    /// caller takes DataSource back after OK.
    /// </summary>
    public class FormListEditor<T> : Form where T : new()
    {
        private readonly DataGridView m_grid = new DataGridView();
        private readonly Button m_buttonOK = new Button();
        private readonly Button m_buttonCancel = new Button();
        private BindingList<T> m_items = new BindingList<T>();

        public FormListEditor()
        {
            SuspendLayout();
            m_grid.Name = "gridItems";
            m_grid.Dock = DockStyle.Fill;
            m_grid.AllowUserToAddRows = true;
            m_grid.AllowUserToDeleteRows = true;
            m_grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            m_grid.DataError += (sender, e) => e.ThrowException = false;

            var panelButtons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            m_buttonOK.Name = "buttonOK";
            m_buttonOK.Text = Resources.OK;
            m_buttonOK.DialogResult = DialogResult.OK;
            m_buttonOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            m_buttonOK.SetBounds(panelButtons.Width - 170, 8, 75, 25);
            m_buttonCancel.Name = "buttonCancel";
            m_buttonCancel.Text = Resources.Cancel;
            m_buttonCancel.DialogResult = DialogResult.Cancel;
            m_buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            m_buttonCancel.SetBounds(panelButtons.Width - 88, 8, 75, 25);
            panelButtons.Controls.AddRange(new Control[] { m_buttonOK, m_buttonCancel });

            Controls.Add(m_grid);
            Controls.Add(panelButtons);
            AcceptButton = m_buttonOK;
            CancelButton = m_buttonCancel;
            ClientSize = new Size(520, 300);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "FormListEditor";
            Text = Resources.FormListEditorTitle;
            // A pending cell edit is committed before the dialog closes, so OK keeps what was typed.
            FormClosing += (sender, e) => m_grid.EndEdit();
            ResumeLayout(false);
        }

        /// <summary>
        /// The items: set before the dialog is shown, read after it closes.
        /// </summary>
        public List<T> DataSource
        {
            get
            {
                m_grid.EndEdit();
                return new List<T>(m_items);
            }
            set
            {
                m_items = new BindingList<T>(value != null ? new List<T>(value) : new List<T>()) { AllowNew = true, AllowRemove = true };
                m_grid.DataSource = m_items;
            }
        }
    }
}
