/*
 * Dialog that builds a foreign key from a user-chosen parent table to ChildTable, then registers
 * it with TemplateService once every field pair passes validation. Load reads the advanced-mode
 * setting into m_advancedMode, fills the parent combo with candidate tables and leaves the grid
 * disabled. Picking a parent fills the grid with one row per primary-key field of that parent, and
 * the user chooses the matching child field for each row. OK then runs ValidateForeignKey, which
 * either adds the key and closes the dialog or shows a message and keeps it open. m_advancedMode
 * governs the candidate list, the add/remove toolbar, the cascade checkboxes and whether the
 * shared-parent check blocks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services.BaseServices;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.TemplateManager.Properties;
using Infragistics;
using Infragistics.Shared;
using Table = GALMETRA.DataManagement.Data.Table;


namespace GALMETRA.DataManagement.TemplateManager.Views
{


    public partial class ForeignKeyDialog : BaseForm
    {
        #region Constructors

        public ForeignKeyDialog()
        {
            InitializeComponent();

        }

        #endregion Constructors

        #region Properties

        #endregion Properties

        /// <summary>
        /// Must be set before the dialog loads, because Load and InitializeLayout read its Alias
        /// and Fields.
        /// </summary>
        public Table ChildTable { get; set; }

        /// <summary>
        /// Gets whether the active cell is in the last column
        /// </summary>
        private bool IsLastColumn()
        {
            // The active cell counts as last only when its index equals band 0's column count
            // minus one, which is 1 for the two-column grid.
            return ultraGridColumns.ActiveCell.Column.Index == ultraGridColumns.DisplayLayout.Bands[0].Columns.Count - 1;
        }

        private bool IsLastRowEmpty()
        {
            // Only the grid's final row is checked, not the active row; a null or empty-string
            // value in every column counts as empty.
            int currentRowIndex = ultraGridColumns.Rows.Count - 1;
            foreach (UltraGridColumn col in ultraGridColumns.DisplayLayout.Bands[0].Columns)
            {
                if (ultraGridColumns.Rows[currentRowIndex].Cells[col].Value != null && !String.IsNullOrEmpty(ultraGridColumns.Rows[currentRowIndex].Cells[col].Value.ToString()))
                {
                    return false;
                }
            }
            return true;
        }



        /// <summary>
        /// Gets if a valid foreign key can be created between a parentTable and the ChildTable
        /// </summary>
        private bool ValidateForeignKey(Table parentTable)
        {
            // In advanced mode a shared parent only produces a warning and validation continues;
            // otherwise it blocks the key.
            Table newParentTable = GetCommomParentTable(parentTable , ChildTable);
            //When the tables has the same parents, dont create the FK (but in advanced mode, do it anyway)
            if (m_advancedMode && newParentTable != null)
            {
                Messaging.ShowInformationMessage(String.Format(Resources.CannotCreateFKForTablesWithSameParent, parentTable.Alias, ChildTable.Alias, newParentTable.Alias) + Environment.NewLine + Environment.NewLine + "But, because you're using the advanced mode you can go ahead and try it ;)."); 
             }

            else if (!m_advancedMode && newParentTable != null)
            {
                Messaging.ShowInformationMessage(String.Format(Resources.CannotCreateFKForTablesWithSameParent, parentTable.Alias, ChildTable.Alias, newParentTable.Alias));
                return false;
            }

            // The key is built in memory and handed to TemplateService only after every row
            // passes, so a failing row leaves the template unchanged.
            ForeignKey fk = new ForeignKey(ChildTable, parentTable);
            fk.CascadeOnDelete = checkBoxCascadeDelete.Checked;
            fk.CascadeOnUpdate = checkBoxCascadeUpdate.Checked;

            foreach (UltraGridRow row in ultraGridColumns.Rows)
            {
                // Cell 0 holds the parent field alias and cell 1 the child field alias; the grid's
                // column order must keep this layout.
                string parentField = Convert.ToString(row.Cells[0].Value);
                string childField = Convert.ToString(row.Cells[1].Value);

                // Any blank or whitespace-only cell rejects the whole key, including leftover
                // empty rows added through the toolbar or the template row.
                if (String.IsNullOrWhiteSpace(parentField) || String.IsNullOrWhiteSpace(childField))
                {
                    Messaging.ShowInformationMessage(Resources.InputRequired);
                    return false;
                }

                Field parentTableField = parentTable.GetFieldByAlias(parentField);
                Field childTableField = ChildTable.GetFieldByAlias(childField);

                // Paired fields must have identical DataType values; for example, an integer
                // parent key cannot reference a text child field.
                if (parentTableField.DataType != childTableField.DataType)
                {
                    Messaging.ShowInformationMessage(Resources.FieldsMustBeSameType);
                    return false;
                }
                fk.AddReferenceFields(childTableField, parentTableField);
            }

            TemplateService.AddForeignKey(fk);
            return true;
        }

        /// <summary>
        /// Gets the common parent table between two tables
        /// </summary>
        private Table GetCommomParentTable( Table table1, Table table2)
        {

            // Returns the first parent of table1, in table1's order, that also appears among
            // table2's parents. For example, parents [X, Y] and [Y] give Y, and no overlap gives
            // null.
            List<Table> parentTable1 = table1.GetParentTables();
            List<Table> parentTable2 = table2.GetParentTables(); 

            foreach (Table t in parentTable1)
            {
                if (parentTable2.Contains(t))
                {
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// When the user selects a given parent table in the combobox, fill the grid with the
        /// primary key fields of that table
        /// </summary>
        /// <param name="selectedParent"></param>
        private void SetAsParentTable(Table selectedParent)
        {
            // The same BindingList is cleared and refilled, so choosing a different parent
            // replaces any earlier pairs rather than appending to them.
            m_foreignKeyFields.Clear();

            foreach (Field f in selectedParent.PrimaryKeyFields)
            {
                var temp = new ForeignKeyGridView();
                temp.ChildKey = "";
                // ChildKey starts empty, so the user must pick a child field for every parent key
                // before OK can succeed. A parent keyed on Id and Year yields two rows.
                temp.ParentKey = f.Alias;
                m_foreignKeyFields.Add(temp);
            }
            ultraGridColumns.DataSource = m_foreignKeyFields;
            ultraGridColumns.Enabled = true;


            // The parent column's drop-down lists all fields of the parent, not only its
            // primary-key fields, so a row's parent field can be changed.
            ultraGridColumns.DisplayLayout.Bands[0].Columns[0].ValueList = UltraGridHelper.GetDropdownItems(selectedParent.Fields, "Alias");

        }


        /// <summary>
        /// if mode is advanced, return all tables, otherwise return 'exposed' tables
        /// </summary>
        private List<Table> GetCandidateParentTables()
        {
            // Advanced mode offers every table in the template; otherwise only exposed, visible
            // tables with a primary key are offered. Both lists are sorted by Name.
            return m_advancedMode
                ? ChildTable.Category.Template.Tables.OrderBy(oo => oo.Name).ToList()
                : ChildTable.Category.Template.Tables.Where(oo => oo.Exposed && oo.Visible && oo.HasPrimaryKey).OrderBy(oo => oo.Name).ToList();
        }
		#region Event Handlers

		/// <summary>
		/// Set once in Load from OverrideSettings and read afterward by GetCandidateParentTables
		/// and ValidateForeignKey.
		/// </summary>
		private bool m_advancedMode = false;


		private void ForeignKeyDialog_Load(object sender, EventArgs e)
        {
            try
            {
           
				m_advancedMode = OverrideSettings.ShowAdvancedTemplateView;
				toolStripAdvanced.Visible = m_advancedMode;
				// Both cascades are forced on even when their panel is hidden, so outside advanced
				// mode every key is created with cascading delete and update.
				checkBoxCascadeDelete.Checked = true;
				checkBoxCascadeUpdate.Checked = true;
				tableLayoutPanelCascadeOption.Visible = m_advancedMode;

		
                this.textBoxChildTable.Text = ChildTable.Alias;
                var tables = GetCandidateParentTables();
                this.comboBoxParentTable.Items.AddRange(tables.ToArray());
                this.comboBoxParentTable.DisplayMember = "Alias";
                // An empty placeholder list gives the grid its two columns before any parent is
                // chosen; SetAsParentTable later rebinds to m_foreignKeyFields.
                var c = new BindingList<ForeignKeyGridView>();
                this.ultraGridColumns.DataSource = c;
                this.ultraGridColumns.Enabled = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        private void ultraGridColumns_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                // Keeps an add-row template at the bottom of the grid so extra field pairs can be
                // entered directly.
                e.Layout.Override.AllowAddNew = AllowAddNew.TemplateOnBottom;
                e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                e.Layout.Bands[0].Columns[0].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
                // No parent is selected on the first layout, so the parent column's list is left
                // for SetAsParentTable to supply.
                if (comboBoxParentTable.SelectedIndex >= 0)
                {
                    e.Layout.Bands[0].Columns[0].ValueList = UltraGridHelper.GetDropdownItems((comboBoxParentTable.SelectedItem as Table).Fields, "Alias");
                }
                e.Layout.Bands[0].Columns[1].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
                // The child column's choices come from ChildTable's fields and do not depend on
                // which parent is chosen.
                e.Layout.Bands[0].Columns[1].ValueList = UltraGridHelper.GetDropdownItems(this.ChildTable.Fields, "Alias");

            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }      
       
        void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The OK button has no preset DialogResult; this handler sets None to keep the
                // dialog open and OK to close it.
                if (comboBoxParentTable.SelectedIndex < 0)
                {
                    comboBoxParentTable.DroppedDown = true;
                    errorProvider1.SetError(comboBoxParentTable, Resources.SelectPrimaryKeyTable);
                    this.DialogResult = DialogResult.None;
                    return;
                }

                Table parentTable = comboBoxParentTable.SelectedItem as Table;

                if (ValidateForeignKey(parentTable))
                {
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    this.DialogResult = DialogResult.None;
                }
            }
            catch (Exception ex)
            {
                // Any exception from validation or from adding the key keeps the dialog open and
                // shows the error.
                this.DialogResult = DialogResult.None;
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void ultraGridColumns_BeforeCellListDropDown(object sender, CancelableCellEventArgs e)
        {
            try
            {
                UltraDropDown _UltraDropDown = e.Cell.ValueListResolved as UltraDropDown;

                if (_UltraDropDown != null)
                {
                    // Widens the drop-down to match the cell so that long field aliases are not
                    // cut off.
                    _UltraDropDown.DropDownWidth = e.Cell.Column.CellSizeResolved.Width;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ultraGridColumns_BeforePerformAction(object sender, BeforeUltraGridPerformActionEventArgs e)
        {
            try
            {
                if (comboBoxParentTable.SelectedIndex < 0)
                    return;


                // Pressing Next Cell from the last column adds a new row only when the final row
                // already has some value, which stops a chain of blank rows.
                if (e.UltraGridAction == UltraGridAction.NextCell
                    && this.ultraGridColumns.ActiveCell != null && IsLastColumn()
                    && !IsLastRowEmpty())
                {
                    ultraGridColumns.DisplayLayout.Bands[0].AddNew();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void comboBoxParentTable_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                if (this.comboBoxParentTable.SelectedIndex >= 0)
                {
                    SetAsParentTable(this.comboBoxParentTable.SelectedItem as Table);
                }
                else
                {
                    this.ultraGridColumns.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Row model behind the grid; each instance pairs one parent field alias with one child
        /// field alias.
        /// </summary>
        private class ForeignKeyGridView
        {
            public string ParentKey { get; set; }
            public string ChildKey { get; set; }

        }


        /// <summary>
        /// Readonly so the grid stays bound to one instance, which SetAsParentTable refills and the
        /// Add button appends to.
        /// </summary>
        private readonly BindingList<ForeignKeyGridView> m_foreignKeyFields = new BindingList<ForeignKeyGridView>();

        private void toolStripButtonAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // Appends a row with both sides blank, which the user must fill before OK will
                // accept the key.
                var toAdd = new ForeignKeyGridView();
                toAdd.ChildKey = "";
                toAdd.ParentKey = "";
                m_foreignKeyFields.Add(toAdd);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void toolStripButtonRemove_Click(object sender, EventArgs e)
        {
            try
            {
                // Removes the grid's selected rows, and through the binding their entries in the
                // bound list.
                this.ultraGridColumns.DeleteSelectedRows(true); 
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion Event Handlers
    }
}
