/*
 * Base class for the module's small dialogs. AddRow stacks labelled controls from the top and
 * moves m_top down after each one. Every call resizes the client area and moves OK and Cancel, so
 * the buttons always sit under the last row. Subclasses add their rows in the constructor and
 * override Accept, which the OK click handler calls before it sets DialogResult.OK and closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.SampleModule
{
    /// <summary>
    /// The module's small dialogs: labelled rows stacked from the top, OK and Cancel at the bottom.
    /// OK closes the dialog only when Accept returns true.
    /// </summary>
    public class SampleDialog : BaseForm
    {
        protected readonly Button buttonOk = new Button { Text = "OK", Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
        protected readonly Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
        /// <summary>
        /// Y position of the next row; AddRow advances it by the row height plus 8.
        /// </summary>
        private int m_top = 12;

        public SampleDialog(string title, int width = 420)
        {
            Text = title;
            // This height is temporary; the first AddRow replaces it.
            ClientSize = new Size(width, 120);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            // An exception from Accept is logged and shown, and the dialog stays open because
            // DialogResult is not set.
            buttonOk.Click += (s, e) =>
            {
                try
                {
                    if (Accept())
                    {
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                }
                catch (Exception ex)
                {
                    Messaging.LogAndShowErrorMessage(ex);
                }
            };
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
        }

        /// <summary>Adds a control under the previous one, with its label on the left (none when null).</summary>
        protected T AddRow<T>(string label, T control, int height = 23) where T : Control
        {
            int left = 12;
            if (label != null)
            {
                // The 3-pixel offset lowers the label text to line up with the control beside it.
                Controls.Add(new Label { Text = label, Left = 12, Top = m_top + 3, Width = 130 });
                left = 148;
            }
            // The control fills the rest of the width minus a 12-pixel margin. With width 420 and
            // a label, it starts at 148 and is 420 - 148 - 12 = 260 wide.
            control.SetBounds(left, m_top, ClientSize.Width - left - 12, height);
            control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(control);
            m_top += height + 8;
            // Leaves 45 pixels below the rows for the buttons. For example, one row of height 23
            // gives m_top = 12 + 23 + 8 = 43, a height of 88, and buttons at y = 53.
            ClientSize = new Size(ClientSize.Width, m_top + 45);
            // OK sits at width - 168 and Cancel at width - 87. Each is 75 wide, which leaves a gap
            // of 6 between them and a margin of 12 on the right.
            buttonOk.SetBounds(ClientSize.Width - 168, ClientSize.Height - 35, 75, 25);
            buttonCancel.SetBounds(ClientSize.Width - 87, ClientSize.Height - 35, 75, 25);
            return control;
        }

        protected virtual bool Accept()
        {
            return true;
        }
    }
}
