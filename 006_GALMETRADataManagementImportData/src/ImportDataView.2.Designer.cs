namespace GALMETRA.DataManagement.ImportData
{
    using System.ComponentModel;
    using System.Windows.Forms;

    using Infragistics.Win;

    partial class ImportDataView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private System.Windows.Forms.ToolTip toolTip;

        private Label labelStartImportUsingRow;

        private GroupBox groupBoxTables;

        private ComboBox comboBoxTable;

        private GroupBox groupBoxText;

        private TextBox textBoxOtherDelimiter;

        private CheckBox checkBoxOther;

        private CheckBox checkBoxSemicolon;

        private CheckBox checkBoxComma;

        private CheckBox checkBoxTab;

        private CheckBox checkBoxSpace;

        private NumericUpDown numericUpDownStartRow;

        private Label labelNumberOfRows;

        private NumericUpDown numericUpDownHeaderRow;

        private Label labelHeaderRow;

        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid;

        private Panel panelSplitString;

        private Label labelResultField;

        private ComboBox comboBoxColumnToSplit;

        private CheckBox checkBoxSplitString;

        private Panel panelGeneralSettings;

        private Panel panelSampleFileFormat;

        private Label labelFileFormat;

        private ComboBox comboBoxFileFormat;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.m_presenter != null)
                {
                    this.m_presenter.Dispose();
                }

                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportDataView));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.comboBoxColumnToSplit = new System.Windows.Forms.ComboBox();
            this.checkBoxSplitString = new System.Windows.Forms.CheckBox();
            this.labelStartImportUsingRow = new System.Windows.Forms.Label();
            this.labelNumberOfRows = new System.Windows.Forms.Label();
            this.ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.panelSplitString = new System.Windows.Forms.Panel();
            this.labelResultField = new System.Windows.Forms.Label();
            this.comboBoxFileFormat = new System.Windows.Forms.ComboBox();
            this.groupBoxTables = new System.Windows.Forms.GroupBox();
            this.comboBoxTable = new System.Windows.Forms.ComboBox();
            this.groupBoxText = new System.Windows.Forms.GroupBox();
            this.textBoxOtherDelimiter = new System.Windows.Forms.TextBox();
            this.checkBoxOther = new System.Windows.Forms.CheckBox();
            this.checkBoxSemicolon = new System.Windows.Forms.CheckBox();
            this.checkBoxComma = new System.Windows.Forms.CheckBox();
            this.checkBoxTab = new System.Windows.Forms.CheckBox();
            this.checkBoxSpace = new System.Windows.Forms.CheckBox();
            this.numericUpDownStartRow = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownHeaderRow = new System.Windows.Forms.NumericUpDown();
            this.labelHeaderRow = new System.Windows.Forms.Label();
            this.panelGeneralSettings = new System.Windows.Forms.Panel();
            this.panelSampleFileFormat = new System.Windows.Forms.Panel();
            this.labelFileFormat = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
            this.panelSplitString.SuspendLayout();
            this.groupBoxTables.SuspendLayout();
            this.groupBoxText.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartRow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHeaderRow)).BeginInit();
            this.panelGeneralSettings.SuspendLayout();
            this.panelSampleFileFormat.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxColumnToSplit
            // 
            this.comboBoxColumnToSplit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxColumnToSplit, "comboBoxColumnToSplit");
            this.comboBoxColumnToSplit.FormattingEnabled = true;
            this.comboBoxColumnToSplit.Name = "comboBoxColumnToSplit";
            this.toolTip.SetToolTip(this.comboBoxColumnToSplit, resources.GetString("comboBoxColumnToSplit.ToolTip"));
            this.comboBoxColumnToSplit.SelectedIndexChanged += new System.EventHandler(this.ComboBoxColumnToSplit_SelectedIndexChanged);
            // 
            // checkBoxSplitString
            // 
            resources.ApplyResources(this.checkBoxSplitString, "checkBoxSplitString");
            this.checkBoxSplitString.Name = "checkBoxSplitString";
            this.toolTip.SetToolTip(this.checkBoxSplitString, resources.GetString("checkBoxSplitString.ToolTip"));
            this.checkBoxSplitString.UseVisualStyleBackColor = true;
            this.checkBoxSplitString.CheckedChanged += new System.EventHandler(this.CheckBoxSplitString_CheckedChanged);
            // 
            // labelStartImportUsingRow
            // 
            resources.ApplyResources(this.labelStartImportUsingRow, "labelStartImportUsingRow");
            this.labelStartImportUsingRow.Name = "labelStartImportUsingRow";
            // 
            // labelNumberOfRows
            // 
            resources.ApplyResources(this.labelNumberOfRows, "labelNumberOfRows");
            this.labelNumberOfRows.Name = "labelNumberOfRows";
            // 
            // ultraGrid
            // 
            this.ultraGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.ultraGrid.DisplayLayout.Override.FilterRowAppearance = appearance1;
            this.ultraGrid.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ultraGrid.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
            resources.ApplyResources(this.ultraGrid, "ultraGrid");
            this.ultraGrid.Name = "ultraGrid";
            // 
            // panelSplitString
            // 
            this.panelSplitString.Controls.Add(this.labelResultField);
            this.panelSplitString.Controls.Add(this.comboBoxColumnToSplit);
            this.panelSplitString.Controls.Add(this.checkBoxSplitString);
            resources.ApplyResources(this.panelSplitString, "panelSplitString");
            this.panelSplitString.Name = "panelSplitString";
            // 
            // labelResultField
            // 
            resources.ApplyResources(this.labelResultField, "labelResultField");
            this.labelResultField.Name = "labelResultField";
            // 
            // comboBoxFileFormat
            // 
            resources.ApplyResources(this.comboBoxFileFormat, "comboBoxFileFormat");
            this.comboBoxFileFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFileFormat.FormattingEnabled = true;
            this.comboBoxFileFormat.Items.AddRange(new object[] {
            resources.GetString("comboBoxFileFormat.Items"),
            resources.GetString("comboBoxFileFormat.Items1")});
            this.comboBoxFileFormat.Name = "comboBoxFileFormat";
            this.comboBoxFileFormat.SelectedIndexChanged += new System.EventHandler(this.ComboBoxFileFormat_SelectedIndexChanged);
            // 
            // groupBoxTables
            // 
            resources.ApplyResources(this.groupBoxTables, "groupBoxTables");
            this.groupBoxTables.Controls.Add(this.comboBoxTable);
            this.groupBoxTables.Name = "groupBoxTables";
            this.groupBoxTables.TabStop = false;
            // 
            // comboBoxTable
            // 
            resources.ApplyResources(this.comboBoxTable, "comboBoxTable");
            this.comboBoxTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTable.FormattingEnabled = true;
            this.comboBoxTable.Name = "comboBoxTable";
            this.comboBoxTable.SelectionChangeCommitted += new System.EventHandler(this.ComboBoxTable_SelectionChangeCommitted);
            // 
            // groupBoxText
            // 
            resources.ApplyResources(this.groupBoxText, "groupBoxText");
            this.groupBoxText.Controls.Add(this.textBoxOtherDelimiter);
            this.groupBoxText.Controls.Add(this.checkBoxOther);
            this.groupBoxText.Controls.Add(this.checkBoxSemicolon);
            this.groupBoxText.Controls.Add(this.checkBoxComma);
            this.groupBoxText.Controls.Add(this.checkBoxTab);
            this.groupBoxText.Controls.Add(this.checkBoxSpace);
            this.groupBoxText.Name = "groupBoxText";
            this.groupBoxText.TabStop = false;
            // 
            // textBoxOtherDelimiter
            // 
            resources.ApplyResources(this.textBoxOtherDelimiter, "textBoxOtherDelimiter");
            this.textBoxOtherDelimiter.Name = "textBoxOtherDelimiter";
            this.textBoxOtherDelimiter.Leave += new System.EventHandler(this.TextBoxOtherDelimiter_Leave);
            // 
            // checkBoxOther
            // 
            resources.ApplyResources(this.checkBoxOther, "checkBoxOther");
            this.checkBoxOther.Name = "checkBoxOther";
            this.checkBoxOther.UseVisualStyleBackColor = true;
            this.checkBoxOther.CheckedChanged += new System.EventHandler(this.CheckBoxDelimiter_CheckedChanged);
            // 
            // checkBoxSemicolon
            // 
            resources.ApplyResources(this.checkBoxSemicolon, "checkBoxSemicolon");
            this.checkBoxSemicolon.Name = "checkBoxSemicolon";
            this.checkBoxSemicolon.Tag = "";
            this.checkBoxSemicolon.UseVisualStyleBackColor = true;
            this.checkBoxSemicolon.CheckedChanged += new System.EventHandler(this.CheckBoxDelimiter_CheckedChanged);
            // 
            // checkBoxComma
            // 
            resources.ApplyResources(this.checkBoxComma, "checkBoxComma");
            this.checkBoxComma.Name = "checkBoxComma";
            this.checkBoxComma.Tag = "";
            this.checkBoxComma.UseVisualStyleBackColor = true;
            this.checkBoxComma.CheckedChanged += new System.EventHandler(this.CheckBoxDelimiter_CheckedChanged);
            // 
            // checkBoxTab
            // 
            resources.ApplyResources(this.checkBoxTab, "checkBoxTab");
            this.checkBoxTab.Name = "checkBoxTab";
            this.checkBoxTab.Tag = "";
            this.checkBoxTab.UseVisualStyleBackColor = true;
            this.checkBoxTab.CheckedChanged += new System.EventHandler(this.CheckBoxDelimiter_CheckedChanged);
            // 
            // checkBoxSpace
            // 
            resources.ApplyResources(this.checkBoxSpace, "checkBoxSpace");
            this.checkBoxSpace.Checked = true;
            this.checkBoxSpace.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSpace.Name = "checkBoxSpace";
            this.checkBoxSpace.Tag = "";
            this.checkBoxSpace.UseVisualStyleBackColor = true;
            this.checkBoxSpace.CheckedChanged += new System.EventHandler(this.CheckBoxDelimiter_CheckedChanged);
            // 
            // numericUpDownStartRow
            // 
            resources.ApplyResources(this.numericUpDownStartRow, "numericUpDownStartRow");
            this.numericUpDownStartRow.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownStartRow.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownStartRow.Name = "numericUpDownStartRow";
            this.numericUpDownStartRow.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numericUpDownStartRow.ValueChanged += new System.EventHandler(this.NumericUpDownStartRow_ValueChanged);
            // 
            // numericUpDownHeaderRow
            // 
            resources.ApplyResources(this.numericUpDownHeaderRow, "numericUpDownHeaderRow");
            this.numericUpDownHeaderRow.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownHeaderRow.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownHeaderRow.Name = "numericUpDownHeaderRow";
            this.numericUpDownHeaderRow.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownHeaderRow.ValueChanged += new System.EventHandler(this.NumericUpDownStartRow_ValueChanged);
            // 
            // labelHeaderRow
            // 
            resources.ApplyResources(this.labelHeaderRow, "labelHeaderRow");
            this.labelHeaderRow.Name = "labelHeaderRow";
            // 
            // panelGeneralSettings
            // 
            this.panelGeneralSettings.Controls.Add(this.groupBoxTables);
            this.panelGeneralSettings.Controls.Add(this.numericUpDownHeaderRow);
            this.panelGeneralSettings.Controls.Add(this.labelStartImportUsingRow);
            this.panelGeneralSettings.Controls.Add(this.numericUpDownStartRow);
            this.panelGeneralSettings.Controls.Add(this.groupBoxText);
            this.panelGeneralSettings.Controls.Add(this.labelHeaderRow);
            resources.ApplyResources(this.panelGeneralSettings, "panelGeneralSettings");
            this.panelGeneralSettings.Name = "panelGeneralSettings";
            // 
            // panelSampleFileFormat
            // 
            this.panelSampleFileFormat.Controls.Add(this.labelFileFormat);
            this.panelSampleFileFormat.Controls.Add(this.comboBoxFileFormat);
            resources.ApplyResources(this.panelSampleFileFormat, "panelSampleFileFormat");
            this.panelSampleFileFormat.Name = "panelSampleFileFormat";
            // 
            // labelFileFormat
            // 
            resources.ApplyResources(this.labelFileFormat, "labelFileFormat");
            this.labelFileFormat.Name = "labelFileFormat";
            // 
            // ImportDataView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGrid);
            this.Controls.Add(this.labelNumberOfRows);
            this.Controls.Add(this.panelSplitString);
            this.Controls.Add(this.panelGeneralSettings);
            this.Controls.Add(this.panelSampleFileFormat);
            this.Name = "ImportDataView";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            this.panelSplitString.ResumeLayout(false);
            this.panelSplitString.PerformLayout();
            this.groupBoxTables.ResumeLayout(false);
            this.groupBoxText.ResumeLayout(false);
            this.groupBoxText.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartRow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHeaderRow)).EndInit();
            this.panelGeneralSettings.ResumeLayout(false);
            this.panelGeneralSettings.PerformLayout();
            this.panelSampleFileFormat.ResumeLayout(false);
            this.panelSampleFileFormat.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
