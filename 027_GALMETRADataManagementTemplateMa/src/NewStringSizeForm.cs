/*
 * A small fixed dialog that asks for a whole number of characters from 1 to 4000. The caller sets
 * Value before showing it and reads Value after the dialog closes with OK. The OK and Cancel
 * buttons close it through their DialogResult, and Enter and Escape press them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.TemplateManager
{
    /// <summary>
    /// Asks for the size (characters) of a text field whose data type has no fixed size.
    /// </summary>
    public class NewStringSizeForm : BaseForm
    {
        private readonly Label labelSize = new Label();
        private readonly NumericUpDown numericSize = new NumericUpDown();
        private readonly Button buttonOK = new Button();
        private readonly Button buttonCancel = new Button();

        public NewStringSizeForm()
        {
            Text = Properties.Resources.DataTypeText;
            ClientSize = new Size(260, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            labelSize.Text = Properties.Resources.IntegerValue;
            labelSize.SetBounds(12, 14, 120, 20);
            numericSize.SetBounds(138, 12, 110, 20);
            // These two limits bound what the user can type or spin, and also what the Value
            // setter lets through.
            numericSize.Minimum = 1;
            numericSize.Maximum = 4000;
            buttonOK.Text = "OK";
            buttonOK.SetBounds(92, 46, 75, 25);
            buttonOK.DialogResult = DialogResult.OK;
            buttonCancel.Text = "Cancel";
            buttonCancel.SetBounds(173, 46, 75, 25);
            buttonCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[] { labelSize, numericSize, buttonOK, buttonCancel });
        }

        /// <summary>
        /// The size shown and chosen, kept between 1 and 4000.
        /// </summary>
        public int Value
        {
            get { return (int)numericSize.Value; }
            // NumericUpDown.Value throws ArgumentOutOfRangeException for a value outside Minimum
            // to Maximum, so the value is clamped first: 0 becomes 1 and 8000 becomes 4000.
            set { numericSize.Value = Math.Max(numericSize.Minimum, Math.Min(numericSize.Maximum, value)); }
        }
    }
}
