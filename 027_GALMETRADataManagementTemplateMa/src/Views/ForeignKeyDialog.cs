/*
 * A Windows Forms dialog that defines a foreign key from ChildTable to a user-chosen parent table
 * by pairing parent and child field aliases in a grid. On load it fills the parent combo with
 * candidate tables and binds an empty, disabled grid. Choosing a parent seeds one row per parent
 * primary key field and enables the grid. OK checks the pairs, builds a ForeignKey whose cascade
 * flags come from the two rule combos, and passes it to TemplateService.AddForeignKey. On any
 * failure DialogResult is set to None, so the dialog stays open.
 */
using Infragistics.Win;
using Infragistics.Win.SupportDialogs.FilterUIProvider;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using static GALMETRA.DataManagement.Core.Services.BaseServices;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.TemplateManager.Properties;
using Resources = GALMETRA.DataManagement.TemplateManager.Properties.Resources;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using Infragistics;

namespace GALMETRA.DataManagement.TemplateManager.Views
{
    public class ForeignKeyDialog : Form
    {
        /// <summary>
        /// Set in the Load handler from OverrideSettings. It controls the toolbar and cascade panel
        /// visibility, which tables are candidates, and whether a shared parent table blocks
        /// creation or only warns.
        /// </summary>
        private bool m_advancedMode;
        /// <summary>
        /// Rows bound to the grid once a parent is chosen; the toolbar add button appends here.
        /// Until SetAsParentTable binds it, the grid shows a separate empty list created in Load.
        /// </summary>
        private BindingList<ForeignKeyGridView> m_foreignKeyFields = new BindingList<ForeignKeyGridView>();

        private IContainer components;
        private Panel panelBottom;
        private Button buttonHelp;
        private Button buttonCancel;
        private Button buttonOK;
        private UltraGrid ultraGridColumns;
        private TableLayoutPanel tableLayoutPanel1;
        private Label labelForeignKeyTable;
        private ComboBox comboBoxParentTable;
        private TextBox textBoxChildTable;
        private Label labelPrimaryKeyTable;
        private ErrorProvider errorProvider1;
        private TableLayoutPanel tableLayoutPanelCascadeOption;
        private UltraGridFilterUIProvider ultraGridFilterUIProvider1;
        private ToolStrip toolStripAdvanced;
        private ToolStripButton toolStripButtonAdd;
        private ToolStripButton toolStripButtonRemove;
        private ComboBox comboBoxUpdateRule;
        private ComboBox comboBoxDeleteRule;
        private Label label2;
        private Label label1;

        public ForeignKeyDialog()
        {
            InitializeComponent();

            // ToList turns the pairs into KeyValuePair items, which is why the combos use "Key" as
            // value and "Value" as display text.
            var constrainRules = new Dictionary<ConstraintRule, string>
            {
                {ConstraintRule.NoAction, Resources.ConstraintRuleNoAction},
                {ConstraintRule.Cascade, Resources.ConstraintRuleCascade},
                {ConstraintRule.SetDefault, Resources.ConstraintRuleSetDefault},
                {ConstraintRule.SetNull, Resources.ConstraintRuleSetNull}
            }.ToList();

            // Each combo gets its own list instance; binding both to one list would make them
            // share a currency manager and select in step.
            this.comboBoxDeleteRule.DataSource = constrainRules.ToList();
            this.comboBoxDeleteRule.ValueMember = "Key";
            this.comboBoxDeleteRule.DisplayMember = "Value";

            this.comboBoxUpdateRule.DataSource = constrainRules.ToList();
            this.comboBoxUpdateRule.ValueMember = "Key";
            this.comboBoxUpdateRule.DisplayMember = "Value";
        }

        /// <summary>
        /// The caller must ensure ActiveCell is not null; BeforePerformAction checks this before
        /// calling.
        /// </summary>
        private bool IsLastColumn()
        {
            return this.ultraGridColumns.ActiveCell.Column.Index == this.ultraGridColumns.DisplayLayout.Bands[0].Columns.Count - 1;
        }

        /// <summary>
        /// A cell counts as empty when its value is null or renders as an empty string; the row is
        /// empty only if every band 0 column is empty.
        /// </summary>
        private bool IsLastRowEmpty()
        {
            int lastRowIndex = this.ultraGridColumns.Rows.Count - 1;
            foreach (UltraGridColumn col in this.ultraGridColumns.DisplayLayout.Bands[0].Columns)
            {
                if (this.ultraGridColumns.Rows[lastRowIndex].Cells[col].Value != null && !string.IsNullOrEmpty(this.ultraGridColumns.Rows[lastRowIndex].Cells[col].Value.ToString()))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Must be assigned before the form loads, because Load reads its Alias and walks
        /// Category.Template.Tables.
        /// </summary>
        public Table ChildTable { get; set; }

        /// <summary>
        /// Returns true only after the key has been handed to TemplateService; every false path
        /// returns before that call, so nothing is added on rejection.
        /// </summary>
        private bool ValidateForeignKey(Table parentTable)
        {
            // check if we are able to create this FK. For tables with the same parent we cannot
            var t = GetCommomParentTable(parentTable, this.ChildTable);
            if (m_advancedMode && t != null)
            {
                Messaging.ShowInformationMessage(string.Format(Resources.CannotCreateFKForTablesWithSameParent, parentTable.Alias, this.ChildTable.Alias, t.Alias) + Environment.NewLine + Environment.NewLine + "But, because you're using the advanced mode you can go ahead and try it ;).");
            }
            else if (!m_advancedMode && t != null)
            {
                Messaging.ShowInformationMessage(string.Format(Resources.CannotCreateFKForTablesWithSameParent, parentTable.Alias, this.ChildTable.Alias, t.Alias));
                return false;
            }

            var fk = new ForeignKey(this.ChildTable, parentTable);
            // Only Cascade sets a flag; NoAction, SetDefault and SetNull all give false. For
            // example, Delete=SetNull and Update=Cascade gives CascadeOnDelete=false,
            // CascadeOnUpdate=true.
            fk.CascadeOnDelete = (ConstraintRule)comboBoxDeleteRule.SelectedValue == ConstraintRule.Cascade;
            fk.CascadeOnUpdate = (ConstraintRule)comboBoxUpdateRule.SelectedValue == ConstraintRule.Cascade;

            // get rows from columns grid
            foreach (UltraGridRow rowView in ultraGridColumns.Rows)
            {
                // Column 0 is read as the parent alias and column 1 as the child alias, matching
                // the value lists assigned in ultraGridColumns_InitializeLayout.
                string parentKey = rowView.Cells[0].Value?.ToString();
                string childKey = rowView.Cells[1].Value?.ToString();

                if (string.IsNullOrWhiteSpace(parentKey) || string.IsNullOrWhiteSpace(childKey))
                {
                    Messaging.ShowInformationMessage(Resources.InputRequired);
                    return false;
                }

                Field fkTableField = parentTable.GetFieldByAlias(parentKey);
                Field templateField = this.ChildTable.GetFieldByAlias(childKey);

                // Make sure the two fields are same data type
                if (fkTableField.DataType != templateField.DataType)
                {
                    Messaging.ShowInformationMessage(Resources.FieldsMustBeSameType);
                    return false;
                }

                // Argument order is child field first, then parent field.
                fk.AddReferenceFields(templateField, fkTableField);
            }

            // Reached only when every row has passed both checks, so a bad row anywhere prevents a
            // partial key from being added.
            TemplateService.AddForeignKey(fk);

            return true;
        }

        /// <summary>
        /// Returns the first table in table1's parent list that also appears in table2's list,
        /// following table1's order. Returns null when they share none.
        /// </summary>
        private Table GetCommomParentTable(Table table1, Table table2)
        {
            List<Table> lst1 = table1.GetParentTables();
            List<Table> lst2 = table2.GetParentTables();

            foreach (var item in lst1)
            {
                if (lst2.Contains(item))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Replaces all grid rows with one row per primary key field of the parent, leaving
        /// ChildKey blank for the user to pick. A parent with key fields A and B yields rows (A,
        /// "") and (B, "").
        /// </summary>
        private void SetAsParentTable(Table selectedParent)
        {
            m_foreignKeyFields.Clear();

            foreach (Field fkField in selectedParent.PrimaryKeyFields)
            {
                var itemView = new ForeignKeyGridView();
                itemView.ChildKey = "";
                itemView.ParentKey = fkField.Alias;
                m_foreignKeyFields.Add(itemView);
            }

            ultraGridColumns.DataSource = m_foreignKeyFields;
            ultraGridColumns.Enabled = true;
            // The parent column's choices are all parent fields, not only key fields, so a seeded
            // row can be changed to any parent alias.
            ultraGridColumns.DisplayLayout.Bands[0].Columns[0].ValueList = Infragistics.UltraGridHelper.GetDropdownItems(selectedParent.Fields, "Alias");
        }

        /// <summary>
        /// Advanced mode offers every table in the template. Otherwise only exposed, visible tables
        /// with a primary key are offered. Both lists are sorted by Name, not Alias.
        /// </summary>
        private List<Table> GetCandidateParentTables()
        {
            List<Table> candidateParents;
            if (m_advancedMode)
            {
                candidateParents = ChildTable.Category.Template.Tables.OrderBy(oo => oo.Name).ToList();
            }
            else
            {
                candidateParents = ChildTable.Category.Template.Tables.Where(oo => oo.Exposed && oo.Visible && oo.HasPrimaryKey).OrderBy(oo => oo.Name).ToList();
            }
            return candidateParents;
        }

        private void ForeignKeyDialog_Load(object sender, EventArgs e)
        {
            try
            {
                // Read first because the toolbar, cascade panel and candidate list below all
                // depend on it.
                m_advancedMode = OverrideSettings.ShowAdvancedTemplateView;
                toolStripAdvanced.Visible = m_advancedMode;
                // Both rules default to Cascade even when the panel is hidden, so outside advanced
                // mode every created key cascades on delete and update.
                this.comboBoxDeleteRule.SelectedValue = ConstraintRule.Cascade;
                this.comboBoxUpdateRule.SelectedValue = ConstraintRule.Cascade;
                this.tableLayoutPanelCascadeOption.Visible = m_advancedMode;
                
                this.textBoxChildTable.Text = this.ChildTable.Alias;

                var candidateParents = GetCandidateParentTables();
                // Items are Table objects shown by Alias, so SelectedItem can be cast back to
                // Table in the other handlers.
                this.comboBoxParentTable.Items.AddRange(candidateParents.ToArray());
                this.comboBoxParentTable.DisplayMember = "Alias";

                // add an empty dummy grid
                var items = new BindingList<ForeignKeyGridView>();
                // The grid stays disabled until a parent is chosen, so no pairs can be entered
                // before the parent column has a value list.
                this.ultraGridColumns.DataSource = items;
                this.ultraGridColumns.Enabled = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Runs when the grid lays out its bound data. Both columns become drop-down lists, so only
        /// existing aliases can be chosen. The bottom template row lets the user add pairs. At Load
        /// no parent is selected, so only the child column gets its list then.
        /// </summary>
        private void ultraGridColumns_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                e.Layout.Override.AllowAddNew = AllowAddNew.TemplateOnBottom;
                e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

                e.Layout.Bands[0].Columns[0].Style = ColumnStyle.DropDownList;

                if (this.comboBoxParentTable.SelectedIndex >= 0)
                {
                    e.Layout.Bands[0].Columns[0].ValueList = Infragistics.UltraGridHelper.GetDropdownItems((this.comboBoxParentTable.SelectedItem as Table).Fields, "Alias");
                }

                e.Layout.Bands[0].Columns[1].Style = ColumnStyle.DropDownList;
                e.Layout.Bands[0].Columns[1].ValueList = Infragistics.UltraGridHelper.GetDropdownItems(this.ChildTable.Fields, "Alias");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The OK button has no DialogResult of its own. The handler sets OK only after a
        /// successful validation; None keeps the form open for correction.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // if parent table is not selected, invalid
                if (this.comboBoxParentTable.SelectedIndex < 0)
                {
                    // Opens the parent list and flags it, prompting the user to choose a parent.
                    this.comboBoxParentTable.DroppedDown = true;
                    this.errorProvider1.SetError(this.comboBoxParentTable, Resources.SelectPrimaryKeyTable);
                    this.DialogResult = DialogResult.None;
                    return;
                }

                Table parentTable = this.comboBoxParentTable.SelectedItem as Table;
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
                this.DialogResult = DialogResult.None;
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void ultraGridColumns_BeforeCellListDropDown(object sender, CancelableCellEventArgs e)
        {
            try
            {
                // Adjusts only lists resolved as UltraDropDown; other value list types are left as
                // they are.
                UltraDropDown dropDown = (e.Cell.ValueListResolved as UltraDropDown);

                if (dropDown != null)
                {
                    // Makes the drop-down as wide as its column.
                    dropDown.DropDownWidth = e.Cell.Column.CellSizeResolved.Width;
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
                // Without a parent the grid is disabled and the action is left untouched.
                if(this.comboBoxParentTable.SelectedIndex < 0)
                {
                    return;
                }

                // Pressing Tab in the last column of a row that has content appends a new row, so
                // keyboard entry can grow the grid. Tabbing out of an empty last row adds nothing.
                if (e.UltraGridAction == UltraGridAction.NextCellByTab&&
                    this.ultraGridColumns.ActiveCell != null && 
                    this.IsLastColumn() && 
                    !this.IsLastRowEmpty())
                {
                    //add a new row
                    this.ultraGridColumns.DisplayLayout.Bands[0].AddNew();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// SelectionChangeCommitted fires on user selection. Picking a parent discards any rows
        /// already entered and reseeds them.
        /// </summary>
        private void comboBoxParentTable_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                // auto generate foreign keys
                if (this.comboBoxParentTable.SelectedIndex >= 0)
                {
                    SetAsParentTable(this.comboBoxParentTable.SelectedItem as Table);
                }
                else
                {
                    ultraGridColumns.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void toolStripButtonAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds a blank pair; the button is visible only in advanced mode.
                var itemView = new ForeignKeyGridView();
                itemView.ChildKey = "";
                itemView.ParentKey = "";
                m_foreignKeyFields.Add(itemView);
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
                this.ultraGridColumns.DeleteSelectedRows(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Releases the designer's component container, which holds the error provider and filter
        /// provider.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. Most properties come from the form's resources. CancelButton
        /// maps to DialogResult.Cancel, and AcceptButton routes Enter through buttonOK_Click
        /// validation.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ForeignKeyDialog));
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.ultraGridColumns = new UltraGrid();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelForeignKeyTable = new System.Windows.Forms.Label();
            this.comboBoxParentTable = new System.Windows.Forms.ComboBox();
            this.textBoxChildTable = new System.Windows.Forms.TextBox();
            this.labelPrimaryKeyTable = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.ultraGridFilterUIProvider1 = new UltraGridFilterUIProvider(this.components);
            this.tableLayoutPanelCascadeOption = new System.Windows.Forms.TableLayoutPanel();
            this.toolStripAdvanced = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonAdd = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxDeleteRule = new System.Windows.Forms.ComboBox();
            this.comboBoxUpdateRule = new System.Windows.Forms.ComboBox();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridColumns)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.tableLayoutPanelCascadeOption.SuspendLayout();
            this.toolStripAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonHelp);
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Controls.Add(this.buttonOK);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // ultraGridColumns
            // 
            resources.ApplyResources(this.ultraGridColumns, "ultraGridColumns");
            this.ultraGridColumns.Name = "ultraGridColumns";
            this.ultraGridColumns.InitializeLayout += new InitializeLayoutEventHandler(this.ultraGridColumns_InitializeLayout);
            this.ultraGridColumns.BeforeCellListDropDown += new CancelableCellEventHandler(this.ultraGridColumns_BeforeCellListDropDown);
            this.ultraGridColumns.BeforePerformAction += new BeforeUltraGridPerformActionEventHandler(this.ultraGridColumns_BeforePerformAction);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelForeignKeyTable, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxParentTable, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBoxChildTable, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelPrimaryKeyTable, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // labelForeignKeyTable
            // 
            resources.ApplyResources(this.labelForeignKeyTable, "labelForeignKeyTable");
            this.labelForeignKeyTable.Name = "labelForeignKeyTable";
            // 
            // comboBoxParentTable
            // 
            resources.ApplyResources(this.comboBoxParentTable, "comboBoxParentTable");
            this.comboBoxParentTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParentTable.FormattingEnabled = true;
            this.comboBoxParentTable.Name = "comboBoxParentTable";
            this.comboBoxParentTable.SelectionChangeCommitted += new System.EventHandler(this.comboBoxParentTable_SelectionChangeCommitted);
            // 
            // textBoxChildTable
            // 
            resources.ApplyResources(this.textBoxChildTable, "textBoxChildTable");
            this.textBoxChildTable.Name = "textBoxChildTable";
            this.textBoxChildTable.ReadOnly = true;
            // 
            // labelPrimaryKeyTable
            // 
            resources.ApplyResources(this.labelPrimaryKeyTable, "labelPrimaryKeyTable");
            this.labelPrimaryKeyTable.Name = "labelPrimaryKeyTable";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // tableLayoutPanelCascadeOption
            // 
            resources.ApplyResources(this.tableLayoutPanelCascadeOption, "tableLayoutPanelCascadeOption");
            this.tableLayoutPanelCascadeOption.Controls.Add(this.comboBoxUpdateRule, 1, 1);
            this.tableLayoutPanelCascadeOption.Controls.Add(this.comboBoxDeleteRule, 0, 1);
            this.tableLayoutPanelCascadeOption.Controls.Add(this.label2, 1, 0);
            this.tableLayoutPanelCascadeOption.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanelCascadeOption.Name = "tableLayoutPanelCascadeOption";
            // 
            // toolStripAdvanced
            // 
            this.toolStripAdvanced.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripAdvanced.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAdd,
            this.toolStripButtonRemove});
            resources.ApplyResources(this.toolStripAdvanced, "toolStripAdvanced");
            this.toolStripAdvanced.Name = "toolStripAdvanced";
            // 
            // toolStripButtonAdd
            // 
            this.toolStripButtonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAdd.Image = Resources.plus_16;
            resources.ApplyResources(this.toolStripButtonAdd, "toolStripButtonAdd");
            this.toolStripButtonAdd.Name = "toolStripButtonAdd";
            this.toolStripButtonAdd.Click += new System.EventHandler(this.toolStripButtonAdd_Click);
            // 
            // toolStripButtonRemove
            // 
            this.toolStripButtonRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRemove.Image = Resources.delete_16;
            resources.ApplyResources(this.toolStripButtonRemove, "toolStripButtonRemove");
            this.toolStripButtonRemove.Name = "toolStripButtonRemove";
            this.toolStripButtonRemove.Click += new System.EventHandler(this.toolStripButtonRemove_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // comboBoxDeleteRule
            // 
            resources.ApplyResources(this.comboBoxDeleteRule, "comboBoxDeleteRule");
            this.comboBoxDeleteRule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDeleteRule.FormattingEnabled = true;
            this.comboBoxDeleteRule.Name = "comboBoxDeleteRule";
            // 
            // comboBoxUpdateRule
            // 
            resources.ApplyResources(this.comboBoxUpdateRule, "comboBoxUpdateRule");
            this.comboBoxUpdateRule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUpdateRule.FormattingEnabled = true;
            this.comboBoxUpdateRule.Name = "comboBoxUpdateRule";
            // 
            // ForeignKeyDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.ultraGridColumns);
            this.Controls.Add(this.toolStripAdvanced);
            this.Controls.Add(this.tableLayoutPanelCascadeOption);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.panelBottom);
            this.Name = "ForeignKeyDialog";
            this.Load += new System.EventHandler(this.ForeignKeyDialog_Load);
            this.panelBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridColumns)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.tableLayoutPanelCascadeOption.ResumeLayout(false);
            this.tableLayoutPanelCascadeOption.PerformLayout();
            this.toolStripAdvanced.ResumeLayout(false);
            this.toolStripAdvanced.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// One grid row holding a parent field alias and a child field alias as plain strings. They
        /// are resolved to Field objects only in ValidateForeignKey.
        /// </summary>
        private class ForeignKeyGridView
        {
            public string ParentKey { get; set; }

            public string ChildKey { get; set; }
        }
    }
}
