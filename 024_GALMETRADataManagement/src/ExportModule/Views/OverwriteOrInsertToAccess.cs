using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.ExportModule.Views
{
    /// <summary>
    /// Asks what to do with an Access database that already exists at the export path: Yes
    /// replaces it, No adds the exported tables to it, Cancel stops the export.
    /// </summary>
    public class OverwriteOrInsertToAccess : BaseForm
    {
        private readonly Label labelMessage;

        /// <summary>
        /// The existing database file, named in the question.
        /// </summary>
        public string FileName
        {
            get { return m_fileName; }
            set
            {
                m_fileName = value;
                labelMessage.Text = string.Format("The database {0} already exists.\r\n\r\nReplace it, or add the exported tables to it?", Path.GetFileName(value));
            }
        }
        private string m_fileName;

        public OverwriteOrInsertToAccess()
        {
            Text = "Export to Access";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 120);

            labelMessage = new Label { Bounds = new Rectangle(12, 12, 376, 60) };
            var buttonReplace = new Button { Text = "Replace", DialogResult = DialogResult.Yes, Bounds = new Rectangle(151, 85, 75, 25) };
            var buttonAdd = new Button { Text = "Add tables", DialogResult = DialogResult.No, Bounds = new Rectangle(232, 85, 75, 25) };
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(313, 85, 75, 25) };
            Controls.AddRange(new Control[] { labelMessage, buttonReplace, buttonAdd, buttonCancel });
            CancelButton = buttonCancel;
        }
    }
}
