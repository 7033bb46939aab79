using System.ComponentModel;
using Infragistics;
using Infragistics.Win.UltraWinGrid;
namespace GALMETRA.DataManagement.TemplateManager.Views
{
    partial class ForeignKeyDialog
	{
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;


        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;

        private UltraGrid ultraGridColumns;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label labelForeignKeyTable;
        private System.Windows.Forms.ComboBox comboBoxParentTable;
        private System.Windows.Forms.TextBox textBoxChildTable;
        private System.Windows.Forms.Label labelPrimaryKeyTable;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelCascadeOption;
        private System.Windows.Forms.CheckBox checkBoxCascadeDelete;
        private System.Windows.Forms.CheckBox checkBoxCascadeUpdate;
        private Infragistics.Win.SupportDialogs.FilterUIProvider.UltraGridFilterUIProvider ultraGridFilterUIProvider1;
        private System.Windows.Forms.ToolStrip toolStripAdvanced;
        private System.Windows.Forms.ToolStripButton toolStripButtonAdd;
        private System.Windows.Forms.ToolStripButton toolStripButtonRemove;
		


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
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
            this.ultraGridFilterUIProvider1 = new Infragistics.Win.SupportDialogs.FilterUIProvider.UltraGridFilterUIProvider(this.components);
            this.tableLayoutPanelCascadeOption = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxCascadeDelete = new System.Windows.Forms.CheckBox();
            this.checkBoxCascadeUpdate = new System.Windows.Forms.CheckBox();
            this.toolStripAdvanced = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonAdd = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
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
            this.ultraGridColumns.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ultraGridColumns_InitializeLayout);
            this.ultraGridColumns.BeforeCellListDropDown += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.ultraGridColumns_BeforeCellListDropDown);
            this.ultraGridColumns.BeforePerformAction += new Infragistics.Win.UltraWinGrid.BeforeUltraGridPerformActionEventHandler(this.ultraGridColumns_BeforePerformAction);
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
            this.tableLayoutPanelCascadeOption.Controls.Add(this.checkBoxCascadeDelete, 0, 0);
            this.tableLayoutPanelCascadeOption.Controls.Add(this.checkBoxCascadeUpdate, 1, 0);
            this.tableLayoutPanelCascadeOption.Name = "tableLayoutPanelCascadeOption";
            // 
            // checkBoxCascadeDelete
            // 
            resources.ApplyResources(this.checkBoxCascadeDelete, "checkBoxCascadeDelete");
            this.checkBoxCascadeDelete.Checked = true;
            this.checkBoxCascadeDelete.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxCascadeDelete.Name = "checkBoxCascadeDelete";
            this.checkBoxCascadeDelete.UseVisualStyleBackColor = true;
            // 
            // checkBoxCascadeUpdate
            // 
            resources.ApplyResources(this.checkBoxCascadeUpdate, "checkBoxCascadeUpdate");
            this.checkBoxCascadeUpdate.Checked = true;
            this.checkBoxCascadeUpdate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxCascadeUpdate.Name = "checkBoxCascadeUpdate";
            this.checkBoxCascadeUpdate.UseVisualStyleBackColor = true;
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
            this.toolStripButtonAdd.Image = global::GALMETRA.DataManagement.TemplateManager.Properties.Resources.plus_16;
            resources.ApplyResources(this.toolStripButtonAdd, "toolStripButtonAdd");
            this.toolStripButtonAdd.Name = "toolStripButtonAdd";
            this.toolStripButtonAdd.Click += new System.EventHandler(this.toolStripButtonAdd_Click);
            // 
            // toolStripButtonRemove
            // 
            this.toolStripButtonRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRemove.Image = global::GALMETRA.DataManagement.TemplateManager.Properties.Resources.delete_16;
            resources.ApplyResources(this.toolStripButtonRemove, "toolStripButtonRemove");
            this.toolStripButtonRemove.Name = "toolStripButtonRemove";
            this.toolStripButtonRemove.Click += new System.EventHandler(this.toolStripButtonRemove_Click);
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

        #endregion
    }
}
