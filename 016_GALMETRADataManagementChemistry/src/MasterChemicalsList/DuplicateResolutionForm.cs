/*
 * Shows a clash between an imported chemical row and an existing master-list row as a three-column
 * grid, one line per column of the imported row's table. It collects the user's choice through
 * three radio buttons and a repeat check box. The form only reports the choice through its
 * properties; the caller does the keeping or replacing. Keep both has no property of its own: it
 * is the case where KeepNewChemical and KeepExistingChemical are both false.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.Chemistry.MasterChemicalsList
{
    /// <summary>
    /// Shown when an imported chemical has the short name or CAS number of one already in the master
    /// list: the two rows side by side, and the choice to keep the new one, the existing one or
    /// both, for this duplicate or for all the following ones. Cancel keeps the existing one.
    /// </summary>
    public class DuplicateResolutionForm : BaseForm
    {
        private readonly DataGridView gridRows = new DataGridView();
        private readonly RadioButton radioButtonNew = new RadioButton();
        private readonly RadioButton radioButtonExisting = new RadioButton();
        private readonly RadioButton radioButtonBoth = new RadioButton();
        private readonly CheckBox checkBoxRepeat = new CheckBox();
        private readonly Button buttonOk = new Button();
        private readonly Button buttonCancel = new Button();

        public DuplicateResolutionForm(DataRow newRow, DataRow existingRow)
        {
            Text = "Duplicate Chemical";
            ClientSize = new Size(460, 360);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            // A display-only table: Column holds the field name, Existing and New the two values
            // as text.
            var table = new DataTable();
            table.Columns.Add("Column", typeof(string));
            table.Columns.Add("Existing", typeof(string));
            table.Columns.Add("New", typeof(string));
            // Columns are taken from the new row's table and looked up in the existing row by
            // name, so each of those names has to be a column of the existing row's table as well.
            foreach (DataColumn column in newRow.Table.Columns)
            {
                // ToString turns a DBNull value into an empty cell, so a chemical with no CAS
                // number shows a blank there.
                table.Rows.Add(column.ColumnName, existingRow[column.ColumnName].ToString(), newRow[column].ToString());
            }
            gridRows.SetBounds(12, 12, 436, 200);
            gridRows.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gridRows.ReadOnly = true;
            gridRows.AllowUserToAddRows = false;
            gridRows.RowHeadersVisible = false;
            // Fill shares the grid's width among the three columns.
            gridRows.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            gridRows.DataSource = table;

            radioButtonNew.Text = "Keep the new chemical (replaces the existing one)";
            radioButtonNew.SetBounds(12, 222, 436, 20);
            // The three radio buttons share the form as parent, so WinForms makes them exclusive;
            // keeping the new chemical is the preselected answer.
            radioButtonNew.Checked = true;
            radioButtonExisting.Text = "Keep the existing chemical";
            radioButtonExisting.SetBounds(12, 246, 436, 20);
            radioButtonBoth.Text = "Keep both";
            radioButtonBoth.SetBounds(12, 270, 436, 20);
            checkBoxRepeat.Text = "Do the same for all the following duplicates";
            checkBoxRepeat.SetBounds(12, 298, 436, 20);
            foreach (var control in new Control[] { radioButtonNew, radioButtonExisting, radioButtonBoth, checkBoxRepeat })
            {
                // Anchored to the bottom so the choices stay below the grid, which grows when the
                // form is resized.
                control.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            }
            buttonOk.Text = "OK";
            buttonOk.SetBounds(292, 325, 75, 25);
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // Both buttons close the dialog through their DialogResult, with no click handlers;
            // the properties are read afterwards from the controls' state.
            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.Text = "Cancel";
            buttonCancel.SetBounds(373, 325, 75, 25);
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[] { gridRows, radioButtonNew, radioButtonExisting, radioButtonBoth, checkBoxRepeat, buttonOk, buttonCancel });
        }

        public bool KeepNewChemical => radioButtonNew.Checked;

        /// <summary>
        /// Both this and KeepNewChemical false means Keep both was chosen.
        /// </summary>
        public bool KeepExistingChemical => radioButtonExisting.Checked;

        /// <summary>
        /// Apply this choice to every later duplicate of the import without asking again.
        /// </summary>
        public bool RepeatForAll => checkBoxRepeat.Checked;
    }
}
