namespace PrintReady.Forms
{
    partial class ChemicalTemplateMappingForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChemicalTemplateMappingForm));
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Id");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Parameter");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn3 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Unit");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn4 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Multiplier");
            this.groupBoxTemplateSelection = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxDataSheet = new System.Windows.Forms.ComboBox();
            this.labelData = new System.Windows.Forms.Label();
            this.comboBoxTemplates = new System.Windows.Forms.ComboBox();
            this.labelChart = new System.Windows.Forms.Label();
            this.comboBoxChartSheet = new System.Windows.Forms.ComboBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.tableLayoutPanelMappings = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxOptional = new System.Windows.Forms.GroupBox();
            this.checkBoxNonDetect = new System.Windows.Forms.CheckBox();
            this.ultraDataSource1 = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.groupBoxTemplateSelection.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.tableLayoutPanelMappings.SuspendLayout();
            this.groupBoxOptional.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxTemplateSelection
            // 
            this.groupBoxTemplateSelection.Controls.Add(this.tableLayoutPanel);
            resources.ApplyResources(this.groupBoxTemplateSelection, "groupBoxTemplateSelection");
            this.groupBoxTemplateSelection.Name = "groupBoxTemplateSelection";
            this.groupBoxTemplateSelection.TabStop = false;
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.comboBoxDataSheet, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.labelData, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.comboBoxTemplates, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.labelChart, 2, 1);
            this.tableLayoutPanel.Controls.Add(this.comboBoxChartSheet, 2, 2);
            this.tableLayoutPanel.Controls.Add(this.buttonBrowse, 3, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // comboBoxDataSheet
            // 
            this.tableLayoutPanel.SetColumnSpan(this.comboBoxDataSheet, 2);
            resources.ApplyResources(this.comboBoxDataSheet, "comboBoxDataSheet");
            this.comboBoxDataSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDataSheet.FormattingEnabled = true;
            this.comboBoxDataSheet.Name = "comboBoxDataSheet";
            this.comboBoxDataSheet.SelectedIndexChanged += new System.EventHandler(this.requiredComboBox_SelectedIndexChanged);
            // 
            // labelData
            // 
            resources.ApplyResources(this.labelData, "labelData");
            this.tableLayoutPanel.SetColumnSpan(this.labelData, 2);
            this.labelData.Name = "labelData";
            // 
            // comboBoxTemplates
            // 
            this.tableLayoutPanel.SetColumnSpan(this.comboBoxTemplates, 3);
            resources.ApplyResources(this.comboBoxTemplates, "comboBoxTemplates");
            this.comboBoxTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTemplates.FormattingEnabled = true;
            this.comboBoxTemplates.Name = "comboBoxTemplates";
            this.comboBoxTemplates.SelectedIndexChanged += new System.EventHandler(this.comboBoxTemplates_SelectedIndexChanged);
            // 
            // labelChart
            // 
            resources.ApplyResources(this.labelChart, "labelChart");
            this.tableLayoutPanel.SetColumnSpan(this.labelChart, 2);
            this.labelChart.Name = "labelChart";
            // 
            // comboBoxChartSheet
            // 
            this.tableLayoutPanel.SetColumnSpan(this.comboBoxChartSheet, 2);
            resources.ApplyResources(this.comboBoxChartSheet, "comboBoxChartSheet");
            this.comboBoxChartSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxChartSheet.FormattingEnabled = true;
            this.comboBoxChartSheet.Name = "comboBoxChartSheet";
            this.comboBoxChartSheet.SelectedIndexChanged += new System.EventHandler(this.requiredComboBox_SelectedIndexChanged);
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.buttonOK);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // statusStrip
            // 
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.BackColor = System.Drawing.SystemColors.Control;
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripProgressBar});
            this.statusStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.SizingGrip = false;
            this.statusStrip.Stretch = false;
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripStatusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripStatusLabel, "toolStripStatusLabel");
            this.toolStripStatusLabel.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            // 
            // toolStripProgressBar
            // 
            this.toolStripProgressBar.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripProgressBar.Maximum = 1000;
            this.toolStripProgressBar.Name = "toolStripProgressBar";
            resources.ApplyResources(this.toolStripProgressBar, "toolStripProgressBar");
            // 
            // tableLayoutPanelMappings
            // 
            resources.ApplyResources(this.tableLayoutPanelMappings, "tableLayoutPanelMappings");
            this.tableLayoutPanelMappings.Controls.Add(this.groupBoxOptional, 0, 0);
            this.tableLayoutPanelMappings.Name = "tableLayoutPanelMappings";
            // 
            // groupBoxOptional
            // 
            this.groupBoxOptional.Controls.Add(this.checkBoxNonDetect);
            resources.ApplyResources(this.groupBoxOptional, "groupBoxOptional");
            this.groupBoxOptional.Name = "groupBoxOptional";
            this.groupBoxOptional.TabStop = false;
            // 
            // checkBoxNonDetect
            // 
            resources.ApplyResources(this.checkBoxNonDetect, "checkBoxNonDetect");
            this.checkBoxNonDetect.Name = "checkBoxNonDetect";
            this.checkBoxNonDetect.UseVisualStyleBackColor = true;
            // 
            // ultraDataSource1
            // 
            ultraDataColumn1.DataType = typeof(int);
            ultraDataColumn4.DataType = typeof(double);
            this.ultraDataSource1.Band.Columns.AddRange(new object[] {
            ultraDataColumn1,
            ultraDataColumn2,
            ultraDataColumn3,
            ultraDataColumn4});
            // 
            // ChemicalTemplateMappingForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.tableLayoutPanelMappings);
            this.Controls.Add(this.groupBoxTemplateSelection);
            this.Controls.Add(this.panelButtons);
            this.MaximizeBox = false;
            this.Name = "ChemicalTemplateMappingForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Shown += new System.EventHandler(this.TemplateMappingForm_Shown);
            this.groupBoxTemplateSelection.ResumeLayout(false);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.tableLayoutPanelMappings.ResumeLayout(false);
            this.groupBoxOptional.ResumeLayout(false);
            this.groupBoxOptional.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxTemplateSelection;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMappings;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Label labelData;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.ComboBox comboBoxDataSheet;
        private System.Windows.Forms.ComboBox comboBoxChartSheet;
        private System.Windows.Forms.Label labelChart;
        private System.Windows.Forms.ComboBox comboBoxTemplates;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar;
        private System.Windows.Forms.GroupBox groupBoxOptional;
        private System.Windows.Forms.CheckBox checkBoxNonDetect;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource ultraDataSource1;
    }
}
