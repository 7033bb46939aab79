/*
 * Edits a WellLabel's format in place and previews the result. Each text change writes the text to
 * the label's Format, calls UpdateValue and shows the new Value. Set Label before showing the
 * form, because the handler does nothing until a label is held.
 */
using System.Windows.Forms;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// Edits the format of a station label ({name}, {Offset} or station columns in braces) and
    /// shows the text it gives.
    /// </summary>
    public class WellLabelForm : Form
    {
        private readonly TextBox textFormat = new TextBox() { Dock = DockStyle.Top };
        private readonly Label labelValue = new Label() { Dock = DockStyle.Top, Height = 24 };
        private WellLabel m_label;

        public WellLabelForm()
        {
            Text = "Label";
            Width = 320;
            Height = 140;
            // Right-to-left flow with Cancel added first puts Cancel at the right edge and OK to
            // its left.
            var buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 30, FlowDirection = FlowDirection.RightToLeft };
            var ok = new Button() { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(labelValue);
            Controls.Add(textFormat);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            textFormat.TextChanged += (s, e) =>
            {
                if (m_label == null) return;
                m_label.Format = textFormat.Text;
                m_label.UpdateValue();
                labelValue.Text = m_label.Value;
            };
        }

        public WellLabel Label
        {
            get { return m_label; }
            set
            {
                m_label = value;
                // Setting the text raises TextChanged. That writes the same format back and
                // recomputes Value before the next line shows it.
                textFormat.Text = value.Format;
                labelValue.Text = value.Value;
            }
        }
    }
}
