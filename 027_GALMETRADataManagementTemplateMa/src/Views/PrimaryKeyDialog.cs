/*
 * Lists a table's fields in a two-column grid with a tick box for key membership. On OK it checks
 * the ticked fields and hands them to the template service as the new primary key. Each grid row's
 * Tag holds its Field, so SelectedFields and SetKeyField work with Field objects rather than
 * aliases. The checks run in a fixed order, and any failure shows a message and leaves the dialog
 * open. An unchanged key closes with OK without writing anything, while a written key also sets
 * NeedRefresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.TemplateManager.Properties;
using Table = GALMETRA.DataManagement.Data.Table;

namespace GALMETRA.DataManagement.TemplateManager.Views
{
    /// <summary>
    /// Picks the fields that make up a table's primary key and writes the new key through the
    /// template service. Rows that the new key would make duplicates are removed only when the user
    /// agrees. NeedRefresh tells the caller that the tree and project must be reloaded.
    /// </summary>
    public class PrimaryKeyDialog : BaseForm
    {
        private readonly Table m_table;
        private readonly Label labelInfo = new Label();
        private readonly DataGridView gridFields = new DataGridView();
        private readonly Button buttonOK = new Button();
        private readonly Button buttonCancel = new Button();

        public PrimaryKeyDialog(Table table)
        {
            m_table = table;
            Text = Resources.PrimaryKey;
            ClientSize = new Size(380, 340);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            labelInfo.Text = "Tick the fields that make up the primary key of " + table.Alias + ".";
            labelInfo.SetBounds(12, 9, 356, 32);
            gridFields.SetBounds(12, 44, 356, 250);
            gridFields.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gridFields.AllowUserToAddRows = false;
            gridFields.AllowUserToDeleteRows = false;
            gridFields.RowHeadersVisible = false;
            gridFields.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            gridFields.Columns.Add(new DataGridViewCheckBoxColumn { Name = "PrimaryKey", HeaderText = Resources.ColumnPrimaryKey, FillWeight = 30 });
            gridFields.Columns.Add(new DataGridViewTextBoxColumn { Name = "Field", HeaderText = Resources.ColumnFieldName, ReadOnly = true });
            foreach (Field field in table.Fields)
            {
                // Rows follow the order of table.Fields and start ticked as PartOfPrimaryKey says,
                // so the grid first shows the current key.
                int row = gridFields.Rows.Add(field.PartOfPrimaryKey, field.Alias);
                gridFields.Rows[row].Tag = field;
            }
            buttonOK.Text = "OK";
            buttonOK.SetBounds(212, 305, 75, 25);
            buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOK.Click += ButtonOK_Click;
            buttonCancel.Text = "Cancel";
            buttonCancel.SetBounds(293, 305, 75, 25);
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[] { labelInfo, gridFields, buttonOK, buttonCancel });
        }

        /// <summary>
        /// True once a new key was written.
        /// </summary>
        public bool NeedRefresh { get; private set; }

        /// <summary>
        /// The fields ticked in the grid, in the table's order.
        /// </summary>
        public List<Field> SelectedFields
        {
            get
            {
                // EndEdit commits a tick box that is still being toggled; without it the last
                // click would not yet be in the cell value. Convert.ToBoolean turns a null cell
                // value into false.
                gridFields.EndEdit();
                return gridFields.Rows.Cast<DataGridViewRow>()
                    .Where(r => Convert.ToBoolean(r.Cells["PrimaryKey"].Value))
                    .Select(r => (Field)r.Tag).ToList();
            }
        }

        /// <summary>
        /// Ticks or clears the field in the grid, as the user does.
        /// </summary>
        public void SetKeyField(Field field, bool partOfKey)
        {
            // Rows are matched by reference on Tag, so field must be one of the objects in
            // table.Fields. Single throws InvalidOperationException when no row holds it.
            gridFields.Rows.Cast<DataGridViewRow>().Single(r => r.Tag == field).Cells["PrimaryKey"].Value = partOfKey;
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                List<Field> key = SelectedFields;
                // Each refusal returns without setting DialogResult, so the dialog stays open for
                // another choice.
                if (key.Count == 0)
                {
                    Messaging.ShowInformationMessage(Resources.AtLeastOneColumn);
                    return;
                }
                if (m_table.Required)
                {
                    Messaging.ShowInformationMessage(Resources.CannotChangePrimaryKeyRequiredTable);
                    return;
                }
                if (key.Any(f => f.DataType == DataType.Image || f.DataType == DataType.Binary || f.DataType == DataType.Geography || f.DataType == DataType.Geometry))
                {
                    Messaging.ShowInformationMessage(Resources.InvalidPrimaryKeyDataType);
                    return;
                }
                if (key.Any(f => f.Nullable))
                {
                    Messaging.ShowInformationMessage(Resources.PrimaryKeyColumnsDoesNotAllowNull);
                    return;
                }
                // The key stays as it is: nothing to write.
                if (key.SequenceEqual(m_table.PrimaryKeyFields))
                {
                    // SequenceEqual compares in order, so the same fields listed in a different
                    // order from PrimaryKeyFields count as a change and get written. NeedRefresh
                    // stays false on this path.
                    DialogResult = DialogResult.OK;
                    Close();
                    return;
                }
                // Answering No still writes the new key; it only skips removing the rows the key
                // would make duplicates.
                bool removeDuplicates = Messaging.ShowYesNoMessage(Resources.ConfirmDeleteDuplicatedRecords, false) == DialogResult.Yes;
                BaseServices.TemplateService.UpdatePrimaryKey(m_table, key, removeDuplicates);
                // Set only after UpdatePrimaryKey returns. If it throws, the error is logged and
                // shown, NeedRefresh stays false and the dialog stays open.
                NeedRefresh = true;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
