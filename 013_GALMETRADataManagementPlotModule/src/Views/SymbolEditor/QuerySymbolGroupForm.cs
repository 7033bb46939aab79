/*
 * Collects a name and a symbol count from 1 to 200, then creates a parameterless symbol group
 * through the chemical symbol services. Validation runs inside the OK handler, with the same name
 * checks as NewSymbolGroupForm. On success the group is kept in NewGroup and the form closes with
 * OK; otherwise a message is shown and the form stays open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Services;
using Resources = GALMETRA.DataManagement.PlotModule.Properties.Resources;

namespace GALMETRA.DataManagement.PlotModule.Views.SymbolEditor
{
    /// <summary>
    /// Asks for the name and the number of symbols of a symbol group with no parameter (the
    /// symbols of query-based plots: one per series) and creates it.
    /// </summary>
    public class QuerySymbolGroupForm : Form
    {
        private readonly TextBox textBoxName = new TextBox { Location = new Point(130, 12), Width = 210, MaxLength = 100 };
        /// <summary>
        /// The count defaults to 10 and is limited to 1..200.
        /// </summary>
        private readonly NumericUpDown upDownCount = new NumericUpDown { Location = new Point(130, 44), Width = 70, Minimum = 1, Maximum = 200, Value = 10 };

        public QuerySymbolGroupForm()
        {
            Text = "New query symbol group";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(355, 120);

            // OK has no DialogResult, so the form closes only when ButtonOk_Click sets it after
            // the checks pass.
            var buttonOk = new Button { Text = "OK", Location = new Point(184, 84), Size = new Size(75, 25) };
            buttonOk.Click += ButtonOk_Click;
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(265, 84), Size = new Size(75, 25) };
            Controls.AddRange(new Control[]
            {
                new Label { Text = "Name", Location = new Point(12, 15), AutoSize = true }, textBoxName,
                new Label { Text = "Number of symbols", Location = new Point(12, 46), AutoSize = true }, upDownCount,
                buttonOk, buttonCancel
            });
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// The group created on OK.
        /// </summary>
        public SymbolGroup NewGroup { get; private set; }

        public string GroupName
        {
            get { return textBoxName.Text; }
            set { textBoxName.Text = value; }
        }

        public int SymbolCount
        {
            get { return Convert.ToInt32(upDownCount.Value); }
            // Not clamped: NumericUpDown.Value throws for values outside 1..200, so callers must
            // pass a count in that range.
            set { upDownCount.Value = value; }
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Trimming rejects a name of only spaces as empty and keeps surrounding spaces out
                // of the stored name.
                var name = GroupName.Trim();
                if (name.Length == 0)
                {
                    Messaging.ShowInformationMessage(Resources.symbolGroupNameEmpty);
                    return;
                }
                // Duplicate names are checked against the trimmed name.
                if (ChemicalServices.Symbols.SymbolGroupNameAlreadyExists(name))
                {
                    Messaging.ShowInformationMessage(Resources.SymbolGroupNameAlreadyExists);
                    return;
                }
                // The count comes straight from the box, so it is already within 1..200.
                NewGroup = ChemicalServices.Symbols.CreateSymbolGroup(name, SymbolCount);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // Failures from the services are logged and shown, and NewGroup and DialogResult
                // stay unchanged.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
