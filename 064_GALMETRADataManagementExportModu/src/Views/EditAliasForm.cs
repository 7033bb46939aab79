using System.Windows.Forms;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.ExportModule.Views
{
    /// <summary>
    /// Asks for a sheet or column alias of the EDD template designer: Alias is shown for editing
    /// and, after OK, holds the text entered.
    /// </summary>
    public class EditAliasForm : BaseForm
    {
        private readonly TextBox textBoxAlias = new TextBox();

        public string Alias { get => textBoxAlias.Text; set => textBoxAlias.Text = value ?? string.Empty; }

        public EditAliasForm()
        {
            Text = "Alias";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 75);

            Controls.Add(new Label { Text = "Alias:", Left = 10, Top = 13, Width = 45 });
            textBoxAlias.SetBounds(60, 10, 230, 20);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(134, 42, 75, 25);
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(215, 42, 75, 25);
            Controls.AddRange(new Control[] { textBoxAlias, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
