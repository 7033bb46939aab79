/*
 * Collects a range name, two bounds and a natural-range flag, and checks them in ButtonOk_Click
 * before closing with OK. The bounds are parsed only there, so Min and Max hold the entered
 * numbers only after OK and stay 0 after Cancel. The name and the flag are read live from their
 * controls.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.Chemistry.MasterChemicalsList
{
    /// <summary>
    /// Asks for a named value range of a master-list chemical: its name, lower and upper bound, and
    /// whether it is the chemical's natural range. OK needs a name and two numbers, the lower not
    /// above the upper.
    /// </summary>
    public class NewRangeForm : BaseForm
    {
        private readonly TextBox textBoxName = new TextBox();
        private readonly TextBox textBoxMin = new TextBox();
        private readonly TextBox textBoxMax = new TextBox();
        private readonly CheckBox checkBoxNatural = new CheckBox();
        private readonly Button buttonOk = new Button();
        private readonly Button buttonCancel = new Button();

        public NewRangeForm()
        {
            Text = "New Range";
            ClientSize = new Size(300, 160);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            // Rows sit 28 pixels apart with the text boxes at x = 90, the same x as the check box
            // below.
            AddRow("Name", textBoxName, 12);
            AddRow("From", textBoxMin, 40);
            AddRow("To", textBoxMax, 68);
            checkBoxNatural.Text = "Natural range";
            checkBoxNatural.AutoSize = true;
            checkBoxNatural.Location = new Point(90, 96);
            buttonOk.Text = "OK";
            buttonOk.SetBounds(132, 125, 75, 25);
            buttonOk.Click += ButtonOk_Click;
            buttonCancel.Text = "Cancel";
            buttonCancel.SetBounds(213, 125, 75, 25);
            buttonCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            // The text boxes and their labels are already added by AddRow.
            Controls.AddRange(new Control[] { checkBoxNatural, buttonOk, buttonCancel });
        }

        /// <summary>
        /// Trimmed, so a name made only of spaces counts as empty.
        /// </summary>
        public string RangeName => textBoxName.Text.Trim();

        public bool IsNatural => checkBoxNatural.Checked;

        public double Min { get; private set; }

        public double Max { get; private set; }

        private void AddRow(string caption, TextBox box, int y)
        {
            Controls.Add(new Label { Text = caption, AutoSize = true, Location = new Point(12, y + 3) });
            box.SetBounds(90, y, 198, 20);
            Controls.Add(box);
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            try
            {
                double min, max;
                if (RangeName.Length == 0)
                {
                    Messaging.ShowInformationMessage("Enter a name for the range.");
                    return;
                }
                // NumberStyles.Float accepts surrounding spaces, a sign, a decimal separator and
                // an exponent but no thousands separator; with the current culture "1,5" reads as
                // 1.5 where the comma is the decimal separator, while "1,000" fails where the
                // comma groups thousands.
                if (!double.TryParse(textBoxMin.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out min)
                    || !double.TryParse(textBoxMax.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out max))
                {
                    Messaging.ShowInformationMessage("Both bounds must be numbers.");
                    return;
                }
                // Equal bounds pass, so a range from 5 to 5 is accepted.
                if (min > max)
                {
                    Messaging.ShowInformationMessage("The lower bound is above the upper bound.");
                    return;
                }
                // The properties are set only after every check passes, so a rejected attempt
                // leaves them as they were and the dialog open.
                Min = min;
                Max = max;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Any other failure is logged and shown, and the dialog stays open.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
