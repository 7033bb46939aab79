/*
 * Modal list dialog that returns the chosen object. Show builds it, waits for OK, Cancel or a
 * double click, and returns the selected item or null.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.WellProfileModule.Views.WellProfile
{
    /// <summary>
    /// Asks the user to pick one of the given options (shown by their text); null when cancelled.
    /// </summary>
    public class OptionsBox : Form
    {
        private readonly ListBox listOptions = new ListBox() { Name = "listOptions", Dock = DockStyle.Fill };

        /// <summary>
        /// Private, so the dialog is reached only through Show.
        /// </summary>
        private OptionsBox(string title, string text, List<object> options)
        {
            Text = title;
            Width = 300;
            Height = 300;
            StartPosition = FormStartPosition.CenterParent;
            var label = new Label() { Text = text, Dock = DockStyle.Top, Height = 22 };
            var buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button() { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button() { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(listOptions);
            Controls.Add(label);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            listOptions.Items.AddRange(options.ToArray());
            // The first option starts selected, so OK returns it unless another is picked; with an
            // empty list OK also yields null.
            if (options.Count > 0)
                listOptions.SelectedIndex = 0;
            // Setting DialogResult to OK is what makes Show return the selection.
            listOptions.DoubleClick += (s, e) => { DialogResult = DialogResult.OK; Close(); };
        }

        public static object Show(string title, string text, List<object> options)
        {
            // The selected item is read before the form is disposed.
            using (var box = new OptionsBox(title, text, options))
            {
                return box.ShowDialog() == DialogResult.OK ? box.listOptions.SelectedItem : null;
            }
        }
    }
}
