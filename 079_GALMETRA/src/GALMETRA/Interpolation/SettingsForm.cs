using System.Windows.Forms;
using GALMETRA.Interpolation.Settings;

namespace GALMETRA.Interpolation
{
    /// <summary>
    /// Dialog that edits an interpolator's settings in a property grid. The grid writes straight
    /// into the settings store; OK or Cancel only sets the dialog result.
    /// </summary>
    public class SettingsForm : Form
    {
        private readonly PropertyGrid _grid;

        public SettingsForm(InterpolatorSettings settings)
        {
            Text = "Interpolation settings";
            StartPosition = FormStartPosition.CenterParent;
            Width = 420;
            Height = 520;
            MinimizeBox = false;
            MaximizeBox = false;

            _grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = settings };

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right | AnchorStyles.Bottom, Width = 80 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Bottom, Width = 80 };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);

            Controls.Add(_grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
