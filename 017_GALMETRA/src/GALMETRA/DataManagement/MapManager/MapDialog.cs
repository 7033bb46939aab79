using System;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// The small fixed dialogs of the map viewer (export, new layer, station selection, cross
    /// section): labelled rows in a table, a file row with its Browse button, OK and Cancel at the
    /// bottom right.
    /// </summary>
    public abstract class MapDialog : Form
    {
        private readonly TableLayoutPanel m_layout = new TableLayoutPanel { ColumnCount = 3, AutoSize = true, Padding = new Padding(8) };

        protected MapDialog(string title)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(m_layout);
        }

        /// <summary>
        /// Adds a row: a label (none when null, the control then starts the row), the control and
        /// what stands to its right.
        /// </summary>
        protected void AddRow(string label, Control control, Control extra = null)
        {
            int row = m_layout.RowCount++;
            int column = 0;
            if (label != null)
            {
                m_layout.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, column++, row);
            }
            m_layout.Controls.Add(control, column, row);
            if (extra != null)
            {
                m_layout.Controls.Add(extra, column + 1, row);
            }
            else
            {
                m_layout.SetColumnSpan(control, 3 - column);
            }
        }

        /// <summary>
        /// Adds a file row whose Browse button asks where to save, with the filter of the moment;
        /// the chosen path goes into the text box.
        /// </summary>
        protected void AddFileRow(string label, TextBox textBox, Func<string> filter)
        {
            var browse = new Button { Text = "Browse...", AutoSize = true };
            browse.Click += (s, e) =>
            {
                using (var dialog = new SaveFileDialog { Filter = filter() })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        textBox.Text = dialog.FileName;
                    }
                }
            };
            AddRow(label, textBox, browse);
        }

        /// <summary>
        /// Adds OK and Cancel; OK closes the dialog once the file box holds a path.
        /// </summary>
        protected Button AddButtons(TextBox file)
        {
            return AddButtons((s, e) =>
            {
                if (!string.IsNullOrWhiteSpace(file.Text))
                {
                    DialogResult = DialogResult.OK;
                }
            });
        }

        /// <summary>
        /// Adds OK and Cancel; OK closes the dialog itself only when closes is true, else its
        /// Click handler (given) does when the input holds.
        /// </summary>
        protected Button AddButtons(EventHandler ok, bool closes = false)
        {
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var okButton = new Button { Text = "OK", DialogResult = closes ? DialogResult.OK : DialogResult.None };
            buttons.Controls.AddRange(new Control[] { cancel, okButton });
            AddRow(null, buttons);
            AcceptButton = okButton;
            CancelButton = cancel;
            if (ok != null)
            {
                okButton.Click += ok;
            }
            return okButton;
        }
    }
}
