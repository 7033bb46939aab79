namespace GALMETRA.DataManagement.WellProfileModule.Views
{
    partial class ExportWellProfileView
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportWellProfileView));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.comboTemplates = new System.Windows.Forms.ComboBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.labelWarning = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.radioButtonStationGroup = new System.Windows.Forms.RadioButton();
            this.radioButtonStation = new System.Windows.Forms.RadioButton();
            this.comboBoxStationGroups = new System.Windows.Forms.ComboBox();
            this.comboBoxStation = new System.Windows.Forms.ComboBox();
            this.ultraGridDataTableMappings = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.panelMappings = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxPowerPointFilePath = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.panelTemplate = new System.Windows.Forms.Panel();
            this.buttonNewTemplate = new System.Windows.Forms.Button();
            this.panelStations = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.labelQuery = new System.Windows.Forms.Label();
            this.panelDepthSettings = new System.Windows.Forms.Panel();
            this.unitLabel = new System.Windows.Forms.Label();
            this.comboBoxMaxDepth = new System.Windows.Forms.ComboBox();
            this.upDownMaxDepth = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.checkBoxMultipage = new System.Windows.Forms.CheckBox();
            this.upDownDepthPerPage = new System.Windows.Forms.NumericUpDown();
            this.depthPerPageLabel = new System.Windows.Forms.Label();
            this.depthSettingsLabel = new System.Windows.Forms.Label();
            this.panelImagePath = new System.Windows.Forms.Panel();
            this.radioButtonVector = new System.Windows.Forms.RadioButton();
            this.radioButtonBitmap = new System.Windows.Forms.RadioButton();
            this.label8 = new System.Windows.Forms.Label();
            this.buttonImageBrowse = new System.Windows.Forms.Button();
            this.textBoxImagePath = new System.Windows.Forms.TextBox();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridDataTableMappings)).BeginInit();
            this.panelMappings.SuspendLayout();
            this.panelTemplate.SuspendLayout();
            this.panelStations.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.panelDepthSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownMaxDepth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownDepthPerPage)).BeginInit();
            this.panelImagePath.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // comboTemplates
            // 
            resources.ApplyResources(this.comboTemplates, "comboTemplates");
            this.comboTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboTemplates.FormattingEnabled = true;
            this.comboTemplates.Name = "comboTemplates";
            this.comboTemplates.SelectedIndexChanged += new System.EventHandler(this.ComboTemplates_SelectedIndexChanged);
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelWarning
            // 
            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.Name = "labelWarning";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // radioButtonStationGroup
            // 
            resources.ApplyResources(this.radioButtonStationGroup, "radioButtonStationGroup");
            this.radioButtonStationGroup.Checked = true;
            this.radioButtonStationGroup.Name = "radioButtonStationGroup";
            this.radioButtonStationGroup.TabStop = true;
            this.radioButtonStationGroup.UseVisualStyleBackColor = true;
            this.radioButtonStationGroup.CheckedChanged += new System.EventHandler(this.RadioButtonStationGroup_CheckedChanged);
            // 
            // radioButtonStation
            // 
            resources.ApplyResources(this.radioButtonStation, "radioButtonStation");
            this.radioButtonStation.Name = "radioButtonStation";
            this.radioButtonStation.TabStop = true;
            this.radioButtonStation.UseVisualStyleBackColor = true;
            // 
            // comboBoxStationGroups
            // 
            resources.ApplyResources(this.comboBoxStationGroups, "comboBoxStationGroups");
            this.comboBoxStationGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStationGroups.FormattingEnabled = true;
            this.comboBoxStationGroups.Name = "comboBoxStationGroups";
            this.comboBoxStationGroups.SelectedIndexChanged += new System.EventHandler(this.ComboBoxStationGroups_SelectedIndexChanged);
            // 
            // comboBoxStation
            // 
            resources.ApplyResources(this.comboBoxStation, "comboBoxStation");
            this.comboBoxStation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStation.FormattingEnabled = true;
            this.comboBoxStation.Name = "comboBoxStation";
            // 
            // ultraGridDataTableMappings
            // 
            this.ultraGridDataTableMappings.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.ultraGridDataTableMappings.DisplayLayout.Override.FilterRowAppearance = appearance1;
            this.ultraGridDataTableMappings.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ultraGridDataTableMappings.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
            resources.ApplyResources(this.ultraGridDataTableMappings, "ultraGridDataTableMappings");
            this.ultraGridDataTableMappings.Name = "ultraGridDataTableMappings";
            // 
            // panelMappings
            // 
            this.panelMappings.Controls.Add(this.ultraGridDataTableMappings);
            this.panelMappings.Controls.Add(this.label3);
            resources.ApplyResources(this.panelMappings, "panelMappings");
            this.panelMappings.Name = "panelMappings";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textBoxPowerPointFilePath
            // 
            resources.ApplyResources(this.textBoxPowerPointFilePath, "textBoxPowerPointFilePath");
            this.textBoxPowerPointFilePath.Name = "textBoxPowerPointFilePath";
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
            // 
            // panelTemplate
            // 
            this.panelTemplate.Controls.Add(this.buttonNewTemplate);
            this.panelTemplate.Controls.Add(this.label4);
            this.panelTemplate.Controls.Add(this.buttonBrowse);
            this.panelTemplate.Controls.Add(this.textBoxPowerPointFilePath);
            this.panelTemplate.Controls.Add(this.comboTemplates);
            this.panelTemplate.Controls.Add(this.label1);
            resources.ApplyResources(this.panelTemplate, "panelTemplate");
            this.panelTemplate.Name = "panelTemplate";
            // 
            // buttonNewTemplate
            // 
            resources.ApplyResources(this.buttonNewTemplate, "buttonNewTemplate");
            this.buttonNewTemplate.Name = "buttonNewTemplate";
            this.buttonNewTemplate.UseVisualStyleBackColor = true;
            this.buttonNewTemplate.Click += new System.EventHandler(this.ButtonNewTemplate_Click);
            // 
            // panelStations
            // 
            this.panelStations.Controls.Add(this.label2);
            this.panelStations.Controls.Add(this.radioButtonStationGroup);
            this.panelStations.Controls.Add(this.radioButtonStation);
            this.panelStations.Controls.Add(this.comboBoxStation);
            this.panelStations.Controls.Add(this.comboBoxStationGroups);
            resources.ApplyResources(this.panelStations, "panelStations");
            this.panelStations.Name = "panelStations";
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonHelp);
            this.panelButtons.Controls.Add(this.buttonOK);
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.progressBar);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // labelQuery
            // 
            this.labelQuery.AutoEllipsis = true;
            resources.ApplyResources(this.labelQuery, "labelQuery");
            this.labelQuery.Name = "labelQuery";
            // 
            // panelDepthSettings
            // 
            this.panelDepthSettings.Controls.Add(this.unitLabel);
            this.panelDepthSettings.Controls.Add(this.comboBoxMaxDepth);
            this.panelDepthSettings.Controls.Add(this.upDownMaxDepth);
            this.panelDepthSettings.Controls.Add(this.label7);
            this.panelDepthSettings.Controls.Add(this.checkBoxMultipage);
            this.panelDepthSettings.Controls.Add(this.upDownDepthPerPage);
            this.panelDepthSettings.Controls.Add(this.depthPerPageLabel);
            this.panelDepthSettings.Controls.Add(this.depthSettingsLabel);
            resources.ApplyResources(this.panelDepthSettings, "panelDepthSettings");
            this.panelDepthSettings.Name = "panelDepthSettings";
            // 
            // unitLabel
            // 
            resources.ApplyResources(this.unitLabel, "unitLabel");
            this.unitLabel.Name = "unitLabel";
            // 
            // comboBoxMaxDepth
            // 
            resources.ApplyResources(this.comboBoxMaxDepth, "comboBoxMaxDepth");
            this.comboBoxMaxDepth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMaxDepth.FormattingEnabled = true;
            this.comboBoxMaxDepth.Items.AddRange(new object[] {
            resources.GetString("comboBoxMaxDepth.Items"),
            resources.GetString("comboBoxMaxDepth.Items1"),
            resources.GetString("comboBoxMaxDepth.Items2")});
            this.comboBoxMaxDepth.Name = "comboBoxMaxDepth";
            this.comboBoxMaxDepth.SelectedIndexChanged += new System.EventHandler(this.ComboBoxMaxDepth_SelectedIndexChanged);
            // 
            // upDownMaxDepth
            // 
            resources.ApplyResources(this.upDownMaxDepth, "upDownMaxDepth");
            this.upDownMaxDepth.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.upDownMaxDepth.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this.upDownMaxDepth.Name = "upDownMaxDepth";
            this.upDownMaxDepth.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // checkBoxMultipage
            // 
            resources.ApplyResources(this.checkBoxMultipage, "checkBoxMultipage");
            this.checkBoxMultipage.Name = "checkBoxMultipage";
            this.checkBoxMultipage.UseVisualStyleBackColor = true;
            this.checkBoxMultipage.CheckedChanged += new System.EventHandler(this.CheckBoxMultipage_CheckedChanged);
            // 
            // upDownDepthPerPage
            // 
            resources.ApplyResources(this.upDownDepthPerPage, "upDownDepthPerPage");
            this.upDownDepthPerPage.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.upDownDepthPerPage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownDepthPerPage.Name = "upDownDepthPerPage";
            this.upDownDepthPerPage.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // depthPerPageLabel
            // 
            resources.ApplyResources(this.depthPerPageLabel, "depthPerPageLabel");
            this.depthPerPageLabel.Name = "depthPerPageLabel";
            // 
            // depthSettingsLabel
            // 
            resources.ApplyResources(this.depthSettingsLabel, "depthSettingsLabel");
            this.depthSettingsLabel.Name = "depthSettingsLabel";
            // 
            // panelImagePath
            // 
            this.panelImagePath.Controls.Add(this.radioButtonVector);
            this.panelImagePath.Controls.Add(this.radioButtonBitmap);
            this.panelImagePath.Controls.Add(this.label8);
            this.panelImagePath.Controls.Add(this.buttonImageBrowse);
            this.panelImagePath.Controls.Add(this.textBoxImagePath);
            resources.ApplyResources(this.panelImagePath, "panelImagePath");
            this.panelImagePath.Name = "panelImagePath";
            // 
            // radioButtonVector
            // 
            resources.ApplyResources(this.radioButtonVector, "radioButtonVector");
            this.radioButtonVector.Name = "radioButtonVector";
            this.radioButtonVector.TabStop = true;
            this.radioButtonVector.UseVisualStyleBackColor = true;
            // 
            // radioButtonBitmap
            // 
            resources.ApplyResources(this.radioButtonBitmap, "radioButtonBitmap");
            this.radioButtonBitmap.Checked = true;
            this.radioButtonBitmap.Name = "radioButtonBitmap";
            this.radioButtonBitmap.TabStop = true;
            this.radioButtonBitmap.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // buttonImageBrowse
            // 
            resources.ApplyResources(this.buttonImageBrowse, "buttonImageBrowse");
            this.buttonImageBrowse.Name = "buttonImageBrowse";
            this.buttonImageBrowse.UseVisualStyleBackColor = true;
            this.buttonImageBrowse.Click += new System.EventHandler(this.ButtonImageBrowse_Click);
            // 
            // textBoxImagePath
            // 
            resources.ApplyResources(this.textBoxImagePath, "textBoxImagePath");
            this.textBoxImagePath.Name = "textBoxImagePath";
            // 
            // saveFileDialog
            // 
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // ExportWellProfileView
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelMappings);
            this.Controls.Add(this.panelDepthSettings);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panelImagePath);
            this.Controls.Add(this.panelStations);
            this.Controls.Add(this.labelQuery);
            this.Controls.Add(this.labelWarning);
            this.Controls.Add(this.panelTemplate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ExportWellProfileView";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.PrintReportToPowerPointView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridDataTableMappings)).EndInit();
            this.panelMappings.ResumeLayout(false);
            this.panelMappings.PerformLayout();
            this.panelTemplate.ResumeLayout(false);
            this.panelTemplate.PerformLayout();
            this.panelStations.ResumeLayout(false);
            this.panelStations.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.panelDepthSettings.ResumeLayout(false);
            this.panelDepthSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownMaxDepth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownDepthPerPage)).EndInit();
            this.panelImagePath.ResumeLayout(false);
            this.panelImagePath.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.ComboBox comboTemplates;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelWarning;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton radioButtonStationGroup;
        private System.Windows.Forms.RadioButton radioButtonStation;
        private System.Windows.Forms.ComboBox comboBoxStationGroups;
        private System.Windows.Forms.ComboBox comboBoxStation;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridDataTableMappings;
        private System.Windows.Forms.Panel panelMappings;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxPowerPointFilePath;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Panel panelTemplate;
        private System.Windows.Forms.Panel panelStations;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Label labelQuery;
        private System.Windows.Forms.Panel panelDepthSettings;
        private System.Windows.Forms.NumericUpDown upDownDepthPerPage;
        private System.Windows.Forms.Label depthPerPageLabel;
        private System.Windows.Forms.Label depthSettingsLabel;
        private System.Windows.Forms.CheckBox checkBoxMultipage;
        private System.Windows.Forms.ComboBox comboBoxMaxDepth;
        private System.Windows.Forms.NumericUpDown upDownMaxDepth;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel panelImagePath;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button buttonImageBrowse;
        private System.Windows.Forms.TextBox textBoxImagePath;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.RadioButton radioButtonVector;
        private System.Windows.Forms.RadioButton radioButtonBitmap;
        private System.Windows.Forms.Label unitLabel;
        private System.Windows.Forms.Button buttonNewTemplate;
    }
}
