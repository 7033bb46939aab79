/*
 * Shows a modal dialog listing every saved trend test record, fetched once when the form is built,
 * and exposes the highlighted record through SelectedSettings after it closes. The OK button
 * starts disabled and follows the selection. A double click on a selected item also closes the
 * dialog with OK, so OK is offered only while a record is highlighted.
 */
using System;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.TrendAnalysis.Views
{
    /// <summary>
    /// Lists the trend tests saved in the project by name; OK (or a double click) hands back the
    /// chosen one as SelectedSettings.
    /// </summary>
    public class TestPickerForm : BaseForm
    {
        private readonly ListBox listBoxTests = new ListBox();
        private readonly Button buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Enabled = false };

        /// <summary>
        /// Null when nothing is selected; the cast also yields null for any item that is not a
        /// trend test record.
        /// </summary>
        public ModuleDataRecord<TrendTestSettings> SelectedSettings => listBoxTests.SelectedItem as ModuleDataRecord<TrendTestSettings>;

        public TestPickerForm()
        {
            Text = "Open Trend Test";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 260);

            listBoxTests.SetBounds(10, 10, 280, 205);
            listBoxTests.Items.AddRange(ChemicalServices.TrendTest.GetAllTrendTests().ToArray());
            listBoxTests.SelectedIndexChanged += (s, e) => buttonOK.Enabled = SelectedSettings != null;
            listBoxTests.DoubleClick += (s, e) => { if (SelectedSettings != null) DialogResult = DialogResult.OK; };
            buttonOK.SetBounds(134, 225, 75, 25);
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(215, 225, 75, 25);
            Controls.AddRange(new Control[] { listBoxTests, buttonOK, cancel });
            AcceptButton = buttonOK;
            CancelButton = cancel;
        }
    }
}
