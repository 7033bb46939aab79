namespace GALMETRA.DataManagement.ExportModule.PrintToPowerPoint
{
    partial class TemplateSettingsControl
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            panelMappings = new System.Windows.Forms.Panel();
            ultraGridDataTableMappings = new Infragistics.Win.UltraWinGrid.UltraGrid();
            label3 = new System.Windows.Forms.Label();
            labelQuery = new System.Windows.Forms.Label();
            labelWarning = new System.Windows.Forms.Label();
            panelTemplate = new System.Windows.Forms.Panel();
            label4 = new System.Windows.Forms.Label();
            buttonBrowse = new System.Windows.Forms.Button();
            textBoxPowerPointFilePath = new System.Windows.Forms.TextBox();
            comboTemplates = new System.Windows.Forms.ComboBox();
            label1 = new System.Windows.Forms.Label();
            panelMissingTemplates = new System.Windows.Forms.Panel();
            buttonProgamSettings = new System.Windows.Forms.Button();
            panelMappings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ultraGridDataTableMappings).BeginInit();
            panelTemplate.SuspendLayout();
            panelMissingTemplates.SuspendLayout();
            SuspendLayout();
            // 
            // panelMappings
            // 
            panelMappings.Controls.Add(ultraGridDataTableMappings);
            panelMappings.Controls.Add(label3);
            panelMappings.Dock = System.Windows.Forms.DockStyle.Fill;
            panelMappings.Location = new System.Drawing.Point(0, 192);
            panelMappings.Name = "panelMappings";
            panelMappings.Padding = new System.Windows.Forms.Padding(10, 5, 10, 0);
            panelMappings.Size = new System.Drawing.Size(506, 276);
            panelMappings.TabIndex = 44;
            panelMappings.Visible = false;
            // 
            // ultraGridDataTableMappings
            // 
            ultraGridDataTableMappings.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            appearance1.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            ultraGridDataTableMappings.DisplayLayout.Override.FilterRowAppearance = appearance1;
            ultraGridDataTableMappings.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            ultraGridDataTableMappings.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Never;
            ultraGridDataTableMappings.Dock = System.Windows.Forms.DockStyle.Fill;
            ultraGridDataTableMappings.Location = new System.Drawing.Point(10, 18);
            ultraGridDataTableMappings.Name = "ultraGridDataTableMappings";
            ultraGridDataTableMappings.Size = new System.Drawing.Size(486, 258);
            ultraGridDataTableMappings.TabIndex = 34;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Dock = System.Windows.Forms.DockStyle.Top;
            label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label3.Location = new System.Drawing.Point(10, 5);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(104, 13);
            label3.TabIndex = 35;
            label3.Text = "Data table mappings";
            // 
            // labelQuery
            // 
            labelQuery.Dock = System.Windows.Forms.DockStyle.Top;
            labelQuery.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labelQuery.Location = new System.Drawing.Point(0, 92);
            labelQuery.Name = "labelQuery";
            labelQuery.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            labelQuery.Size = new System.Drawing.Size(506, 29);
            labelQuery.TabIndex = 46;
            labelQuery.Text = "Slides will be generated based on the {0} query.";
            labelQuery.Visible = false;
            // 
            // labelWarning
            // 
            labelWarning.Dock = System.Windows.Forms.DockStyle.Top;
            labelWarning.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labelWarning.Location = new System.Drawing.Point(0, 0);
            labelWarning.Name = "labelWarning";
            labelWarning.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            labelWarning.Size = new System.Drawing.Size(506, 37);
            labelWarning.TabIndex = 43;
            labelWarning.Text = "No template files could be found. Check the program settings to ensure the correct template file path is set or to reset the default templates.";
            // 
            // panelTemplate
            // 
            panelTemplate.Controls.Add(label4);
            panelTemplate.Controls.Add(buttonBrowse);
            panelTemplate.Controls.Add(textBoxPowerPointFilePath);
            panelTemplate.Controls.Add(comboTemplates);
            panelTemplate.Controls.Add(label1);
            panelTemplate.Dock = System.Windows.Forms.DockStyle.Top;
            panelTemplate.Location = new System.Drawing.Point(0, 0);
            panelTemplate.Name = "panelTemplate";
            panelTemplate.Size = new System.Drawing.Size(506, 92);
            panelTemplate.TabIndex = 45;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label4.Location = new System.Drawing.Point(12, 9);
            label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(63, 13);
            label4.TabIndex = 36;
            label4.Text = "Report path";
            // 
            // buttonBrowse
            // 
            buttonBrowse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            buttonBrowse.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            buttonBrowse.Location = new System.Drawing.Point(422, 25);
            buttonBrowse.Name = "buttonBrowse";
            buttonBrowse.Size = new System.Drawing.Size(76, 23);
            buttonBrowse.TabIndex = 38;
            buttonBrowse.Text = "&Browse";
            buttonBrowse.UseVisualStyleBackColor = true;
            buttonBrowse.Click += ButtonBrowse_Click;
            // 
            // textBoxPowerPointFilePath
            // 
            textBoxPowerPointFilePath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            textBoxPowerPointFilePath.Location = new System.Drawing.Point(15, 25);
            textBoxPowerPointFilePath.Name = "textBoxPowerPointFilePath";
            textBoxPowerPointFilePath.Size = new System.Drawing.Size(404, 20);
            textBoxPowerPointFilePath.TabIndex = 37;
            // 
            // comboTemplates
            // 
            comboTemplates.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            comboTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboTemplates.FormattingEnabled = true;
            comboTemplates.Location = new System.Drawing.Point(15, 68);
            comboTemplates.Name = "comboTemplates";
            comboTemplates.Size = new System.Drawing.Size(483, 21);
            comboTemplates.TabIndex = 0;
            comboTemplates.SelectedIndexChanged += ComboTemplates_SelectedIndexChanged;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label1.Location = new System.Drawing.Point(12, 52);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(89, 13);
            label1.TabIndex = 27;
            label1.Text = "Select a template";
            // 
            // panelMissingTemplates
            // 
            panelMissingTemplates.Controls.Add(buttonProgamSettings);
            panelMissingTemplates.Controls.Add(labelWarning);
            panelMissingTemplates.Dock = System.Windows.Forms.DockStyle.Top;
            panelMissingTemplates.Location = new System.Drawing.Point(0, 121);
            panelMissingTemplates.Name = "panelMissingTemplates";
            panelMissingTemplates.Size = new System.Drawing.Size(506, 71);
            panelMissingTemplates.TabIndex = 47;
            panelMissingTemplates.Visible = false;
            // 
            // buttonProgamSettings
            // 
            buttonProgamSettings.Location = new System.Drawing.Point(15, 40);
            buttonProgamSettings.Name = "buttonProgamSettings";
            buttonProgamSettings.Size = new System.Drawing.Size(109, 23);
            buttonProgamSettings.TabIndex = 44;
            buttonProgamSettings.Text = "Program settings";
            buttonProgamSettings.UseVisualStyleBackColor = true;
            buttonProgamSettings.Click += ButtonProgramSettings_Click;
            // 
            // TemplateSettingsControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(panelMappings);
            Controls.Add(panelMissingTemplates);
            Controls.Add(labelQuery);
            Controls.Add(panelTemplate);
            Name = "TemplateSettingsControl";
            Size = new System.Drawing.Size(506, 468);
            Load += TemplateSettingsControl_Load;
            panelMappings.ResumeLayout(false);
            panelMappings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)ultraGridDataTableMappings).EndInit();
            panelTemplate.ResumeLayout(false);
            panelTemplate.PerformLayout();
            panelMissingTemplates.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.Panel panelMappings;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridDataTableMappings;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelQuery;
        private System.Windows.Forms.Label labelWarning;
        private System.Windows.Forms.Panel panelTemplate;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.TextBox textBoxPowerPointFilePath;
        private System.Windows.Forms.ComboBox comboTemplates;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelMissingTemplates;
        private System.Windows.Forms.Button buttonProgamSettings;
    }
}
