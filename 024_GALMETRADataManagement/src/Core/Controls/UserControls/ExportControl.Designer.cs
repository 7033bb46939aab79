namespace GALMETRA.DataManagement.Core.Controls.UserControls
{
    partial class ExportControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportControl));
            this.label1 = new System.Windows.Forms.Label();
            this.radioButtonImage = new System.Windows.Forms.RadioButton();
            this.radioButtonPPT = new System.Windows.Forms.RadioButton();
            this.panelLayout = new System.Windows.Forms.Panel();
            this.panelLayoutSettings = new System.Windows.Forms.Panel();
            this.upDownMargins = new System.Windows.Forms.NumericUpDown();
            this.label16 = new System.Windows.Forms.Label();
            this.checkBoxMargins = new System.Windows.Forms.CheckBox();
            this.comboBoxOrientation = new System.Windows.Forms.ComboBox();
            this.label20 = new System.Windows.Forms.Label();
            this.comboBoxDPI = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.upDownDPI = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.upDownWidth = new System.Windows.Forms.NumericUpDown();
            this.upDownHeight = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.comboBoxUnit = new System.Windows.Forms.ComboBox();
            this.labelNoLayout = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.comboBoxPaper = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonExport = new System.Windows.Forms.Button();
            this.panelType = new System.Windows.Forms.Panel();
            this.panelImageSettings = new System.Windows.Forms.Panel();
            this.panelResolution = new System.Windows.Forms.Panel();
            this.comboBoxResolution = new System.Windows.Forms.ComboBox();
            this.radioButtonCustomResolution = new System.Windows.Forms.RadioButton();
            this.radioButtonPredefinedResolution = new System.Windows.Forms.RadioButton();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.panelFileType = new System.Windows.Forms.Panel();
            this.label12 = new System.Windows.Forms.Label();
            this.comboBoxFileType = new System.Windows.Forms.ComboBox();
            this.panelPath = new System.Windows.Forms.Panel();
            this.label13 = new System.Windows.Forms.Label();
            this.textBoxFolder = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.panelReportSettings = new System.Windows.Forms.Panel();
            this.labelTemplateWarning = new System.Windows.Forms.Label();
            this.panelTemplate = new System.Windows.Forms.Panel();
            this.buttonBrowseTemplate = new System.Windows.Forms.Button();
            this.label18 = new System.Windows.Forms.Label();
            this.buttonBrowseReport = new System.Windows.Forms.Button();
            this.textBoxPowerPointFilePath = new System.Windows.Forms.TextBox();
            this.comboTemplates = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.panelAllSettings = new System.Windows.Forms.Panel();
            this.upDownImageHeight = new System.Windows.Forms.NumericUpDown();
            this.upDownImageWidth = new System.Windows.Forms.NumericUpDown();
            this.panelLayout.SuspendLayout();
            this.panelLayoutSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownMargins)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownDPI)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownHeight)).BeginInit();
            this.panel2.SuspendLayout();
            this.panelType.SuspendLayout();
            this.panelImageSettings.SuspendLayout();
            this.panelResolution.SuspendLayout();
            this.panelFileType.SuspendLayout();
            this.panelPath.SuspendLayout();
            this.panelReportSettings.SuspendLayout();
            this.panelTemplate.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.panelAllSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownImageHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownImageWidth)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // radioButtonImage
            // 
            resources.ApplyResources(this.radioButtonImage, "radioButtonImage");
            this.radioButtonImage.Checked = true;
            this.radioButtonImage.Name = "radioButtonImage";
            this.radioButtonImage.TabStop = true;
            this.radioButtonImage.UseVisualStyleBackColor = true;
            this.radioButtonImage.CheckedChanged += new System.EventHandler(this.RadioButtonImage_CheckedChanged);
            // 
            // radioButtonPPT
            // 
            resources.ApplyResources(this.radioButtonPPT, "radioButtonPPT");
            this.radioButtonPPT.Name = "radioButtonPPT";
            this.radioButtonPPT.TabStop = true;
            this.radioButtonPPT.UseVisualStyleBackColor = true;
            this.radioButtonPPT.CheckedChanged += new System.EventHandler(this.RadioButtonPPT_CheckedChanged);
            // 
            // panelLayout
            // 
            resources.ApplyResources(this.panelLayout, "panelLayout");
            this.panelLayout.Controls.Add(this.panelLayoutSettings);
            this.panelLayout.Controls.Add(this.labelNoLayout);
            this.panelLayout.Controls.Add(this.panel2);
            this.panelLayout.Name = "panelLayout";
            // 
            // panelLayoutSettings
            // 
            this.panelLayoutSettings.Controls.Add(this.upDownMargins);
            this.panelLayoutSettings.Controls.Add(this.label16);
            this.panelLayoutSettings.Controls.Add(this.checkBoxMargins);
            this.panelLayoutSettings.Controls.Add(this.comboBoxOrientation);
            this.panelLayoutSettings.Controls.Add(this.label20);
            this.panelLayoutSettings.Controls.Add(this.comboBoxDPI);
            this.panelLayoutSettings.Controls.Add(this.label6);
            this.panelLayoutSettings.Controls.Add(this.upDownDPI);
            this.panelLayoutSettings.Controls.Add(this.label5);
            this.panelLayoutSettings.Controls.Add(this.upDownWidth);
            this.panelLayoutSettings.Controls.Add(this.upDownHeight);
            this.panelLayoutSettings.Controls.Add(this.label7);
            this.panelLayoutSettings.Controls.Add(this.label8);
            this.panelLayoutSettings.Controls.Add(this.comboBoxUnit);
            resources.ApplyResources(this.panelLayoutSettings, "panelLayoutSettings");
            this.panelLayoutSettings.Name = "panelLayoutSettings";
            // 
            // upDownMargins
            // 
            resources.ApplyResources(this.upDownMargins, "upDownMargins");
            this.upDownMargins.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.upDownMargins.Name = "upDownMargins";
            this.upDownMargins.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownMargins.ValueChanged += new System.EventHandler(this.UpDownMargins_ValueChanged);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // checkBoxMargins
            // 
            resources.ApplyResources(this.checkBoxMargins, "checkBoxMargins");
            this.checkBoxMargins.Name = "checkBoxMargins";
            this.checkBoxMargins.UseVisualStyleBackColor = true;
            // 
            // comboBoxOrientation
            // 
            this.comboBoxOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOrientation.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxOrientation, "comboBoxOrientation");
            this.comboBoxOrientation.Name = "comboBoxOrientation";
            this.comboBoxOrientation.SelectedIndexChanged += new System.EventHandler(this.ComboBoxOrientation_SelectedIndexChanged);
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // comboBoxDPI
            // 
            this.comboBoxDPI.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDPI.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxDPI, "comboBoxDPI");
            this.comboBoxDPI.Name = "comboBoxDPI";
            this.comboBoxDPI.SelectedIndexChanged += new System.EventHandler(this.ComboBoxDPI_SelectedIndexChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // upDownDPI
            // 
            resources.ApplyResources(this.upDownDPI, "upDownDPI");
            this.upDownDPI.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.upDownDPI.Minimum = new decimal(new int[] {
            72,
            0,
            0,
            0});
            this.upDownDPI.Name = "upDownDPI";
            this.upDownDPI.Value = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.upDownDPI.ValueChanged += new System.EventHandler(this.UpDownDPI_ValueChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // upDownWidth
            // 
            resources.ApplyResources(this.upDownWidth, "upDownWidth");
            this.upDownWidth.Maximum = new decimal(new int[] {
            75,
            0,
            0,
            0});
            this.upDownWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownWidth.Name = "upDownWidth";
            this.upDownWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownWidth.ValueChanged += new System.EventHandler(this.UpDownWidth_ValueChanged);
            // 
            // upDownHeight
            // 
            resources.ApplyResources(this.upDownHeight, "upDownHeight");
            this.upDownHeight.Maximum = new decimal(new int[] {
            75,
            0,
            0,
            0});
            this.upDownHeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownHeight.Name = "upDownHeight";
            this.upDownHeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownHeight.ValueChanged += new System.EventHandler(this.UpDownHeight_ValueChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // comboBoxUnit
            // 
            this.comboBoxUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUnit.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxUnit, "comboBoxUnit");
            this.comboBoxUnit.Name = "comboBoxUnit";
            this.comboBoxUnit.SelectedIndexChanged += new System.EventHandler(this.ComboBoxUnit_SelectedIndexChanged);
            // 
            // labelNoLayout
            // 
            resources.ApplyResources(this.labelNoLayout, "labelNoLayout");
            this.labelNoLayout.Name = "labelNoLayout";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.comboBoxPaper);
            this.panel2.Controls.Add(this.label4);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // comboBoxPaper
            // 
            this.comboBoxPaper.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPaper.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxPaper, "comboBoxPaper");
            this.comboBoxPaper.Name = "comboBoxPaper";
            this.comboBoxPaper.SelectedIndexChanged += new System.EventHandler(this.ComboBoxPaper_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // buttonExport
            // 
            resources.ApplyResources(this.buttonExport, "buttonExport");
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.UseVisualStyleBackColor = true;
            this.buttonExport.Click += new System.EventHandler(this.ButtonExport_Click);
            // 
            // panelType
            // 
            this.panelType.Controls.Add(this.label1);
            this.panelType.Controls.Add(this.radioButtonImage);
            this.panelType.Controls.Add(this.radioButtonPPT);
            resources.ApplyResources(this.panelType, "panelType");
            this.panelType.Name = "panelType";
            // 
            // panelImageSettings
            // 
            resources.ApplyResources(this.panelImageSettings, "panelImageSettings");
            this.panelImageSettings.Controls.Add(this.panelResolution);
            this.panelImageSettings.Controls.Add(this.panelFileType);
            this.panelImageSettings.Controls.Add(this.panelPath);
            this.panelImageSettings.Controls.Add(this.label2);
            this.panelImageSettings.Name = "panelImageSettings";
            // 
            // panelResolution
            // 
            this.panelResolution.Controls.Add(this.upDownImageWidth);
            this.panelResolution.Controls.Add(this.upDownImageHeight);
            this.panelResolution.Controls.Add(this.comboBoxResolution);
            this.panelResolution.Controls.Add(this.radioButtonCustomResolution);
            this.panelResolution.Controls.Add(this.radioButtonPredefinedResolution);
            this.panelResolution.Controls.Add(this.label9);
            this.panelResolution.Controls.Add(this.label10);
            this.panelResolution.Controls.Add(this.label11);
            resources.ApplyResources(this.panelResolution, "panelResolution");
            this.panelResolution.Name = "panelResolution";
            // 
            // comboBoxResolution
            // 
            this.comboBoxResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxResolution.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxResolution, "comboBoxResolution");
            this.comboBoxResolution.Name = "comboBoxResolution";
            // 
            // radioButtonCustomResolution
            // 
            resources.ApplyResources(this.radioButtonCustomResolution, "radioButtonCustomResolution");
            this.radioButtonCustomResolution.Name = "radioButtonCustomResolution";
            this.radioButtonCustomResolution.UseVisualStyleBackColor = true;
            // 
            // radioButtonPredefinedResolution
            // 
            resources.ApplyResources(this.radioButtonPredefinedResolution, "radioButtonPredefinedResolution");
            this.radioButtonPredefinedResolution.Checked = true;
            this.radioButtonPredefinedResolution.Name = "radioButtonPredefinedResolution";
            this.radioButtonPredefinedResolution.TabStop = true;
            this.radioButtonPredefinedResolution.UseVisualStyleBackColor = true;
            this.radioButtonPredefinedResolution.CheckedChanged += new System.EventHandler(this.RadioButtonResolution_CheckedChanged);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // panelFileType
            // 
            this.panelFileType.Controls.Add(this.label12);
            this.panelFileType.Controls.Add(this.comboBoxFileType);
            resources.ApplyResources(this.panelFileType, "panelFileType");
            this.panelFileType.Name = "panelFileType";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // comboBoxFileType
            // 
            this.comboBoxFileType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFileType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxFileType, "comboBoxFileType");
            this.comboBoxFileType.Name = "comboBoxFileType";
            // 
            // panelPath
            // 
            this.panelPath.Controls.Add(this.label13);
            this.panelPath.Controls.Add(this.textBoxFolder);
            this.panelPath.Controls.Add(this.buttonBrowse);
            resources.ApplyResources(this.panelPath, "panelPath");
            this.panelPath.Name = "panelPath";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // textBoxFolder
            // 
            resources.ApplyResources(this.textBoxFolder, "textBoxFolder");
            this.textBoxFolder.Name = "textBoxFolder";
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panelReportSettings
            // 
            resources.ApplyResources(this.panelReportSettings, "panelReportSettings");
            this.panelReportSettings.Controls.Add(this.labelTemplateWarning);
            this.panelReportSettings.Controls.Add(this.panelTemplate);
            this.panelReportSettings.Controls.Add(this.label3);
            this.panelReportSettings.Name = "panelReportSettings";
            // 
            // labelTemplateWarning
            // 
            this.labelTemplateWarning.AutoEllipsis = true;
            resources.ApplyResources(this.labelTemplateWarning, "labelTemplateWarning");
            this.labelTemplateWarning.Name = "labelTemplateWarning";
            // 
            // panelTemplate
            // 
            this.panelTemplate.Controls.Add(this.buttonBrowseTemplate);
            this.panelTemplate.Controls.Add(this.label18);
            this.panelTemplate.Controls.Add(this.buttonBrowseReport);
            this.panelTemplate.Controls.Add(this.textBoxPowerPointFilePath);
            this.panelTemplate.Controls.Add(this.comboTemplates);
            this.panelTemplate.Controls.Add(this.label19);
            resources.ApplyResources(this.panelTemplate, "panelTemplate");
            this.panelTemplate.Name = "panelTemplate";
            // 
            // buttonBrowseTemplate
            // 
            resources.ApplyResources(this.buttonBrowseTemplate, "buttonBrowseTemplate");
            this.buttonBrowseTemplate.Name = "buttonBrowseTemplate";
            this.buttonBrowseTemplate.UseVisualStyleBackColor = true;
            this.buttonBrowseTemplate.Click += new System.EventHandler(this.ButtonBrowseTemplate_Click);
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // buttonBrowseReport
            // 
            resources.ApplyResources(this.buttonBrowseReport, "buttonBrowseReport");
            this.buttonBrowseReport.Name = "buttonBrowseReport";
            this.buttonBrowseReport.UseVisualStyleBackColor = true;
            this.buttonBrowseReport.Click += new System.EventHandler(this.ButtonBrowsePPT_Click);
            // 
            // textBoxPowerPointFilePath
            // 
            resources.ApplyResources(this.textBoxPowerPointFilePath, "textBoxPowerPointFilePath");
            this.textBoxPowerPointFilePath.Name = "textBoxPowerPointFilePath";
            // 
            // comboTemplates
            // 
            resources.ApplyResources(this.comboTemplates, "comboTemplates");
            this.comboTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboTemplates.FormattingEnabled = true;
            this.comboTemplates.Name = "comboTemplates";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // panelButtons
            // 
            this.panelButtons.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelButtons.Controls.Add(this.buttonExport);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // panelAllSettings
            // 
            resources.ApplyResources(this.panelAllSettings, "panelAllSettings");
            this.panelAllSettings.Controls.Add(this.panelReportSettings);
            this.panelAllSettings.Controls.Add(this.panelImageSettings);
            this.panelAllSettings.Controls.Add(this.panelLayout);
            this.panelAllSettings.Controls.Add(this.panelType);
            this.panelAllSettings.Name = "panelAllSettings";
            // 
            // upDownImageHeight
            // 
            resources.ApplyResources(this.upDownImageHeight, "upDownImageHeight");
            this.upDownImageHeight.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.upDownImageHeight.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.upDownImageHeight.Name = "upDownImageHeight";
            this.upDownImageHeight.Value = new decimal(new int[] {
            300,
            0,
            0,
            0});
            // 
            // upDownImageWidth
            // 
            resources.ApplyResources(this.upDownImageWidth, "upDownImageWidth");
            this.upDownImageWidth.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.upDownImageWidth.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.upDownImageWidth.Name = "upDownImageWidth";
            this.upDownImageWidth.Value = new decimal(new int[] {
            300,
            0,
            0,
            0});
            // 
            // ExportControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelAllSettings);
            this.Controls.Add(this.panelButtons);
            this.Name = "ExportControl";
            this.Load += new System.EventHandler(this.ExportControl_Load);
            this.panelLayout.ResumeLayout(false);
            this.panelLayoutSettings.ResumeLayout(false);
            this.panelLayoutSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownMargins)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownDPI)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownHeight)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panelType.ResumeLayout(false);
            this.panelType.PerformLayout();
            this.panelImageSettings.ResumeLayout(false);
            this.panelResolution.ResumeLayout(false);
            this.panelResolution.PerformLayout();
            this.panelFileType.ResumeLayout(false);
            this.panelFileType.PerformLayout();
            this.panelPath.ResumeLayout(false);
            this.panelPath.PerformLayout();
            this.panelReportSettings.ResumeLayout(false);
            this.panelTemplate.ResumeLayout(false);
            this.panelTemplate.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.panelAllSettings.ResumeLayout(false);
            this.panelAllSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownImageHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownImageWidth)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radioButtonImage;
        private System.Windows.Forms.RadioButton radioButtonPPT;
        private System.Windows.Forms.Panel panelLayout;
        private System.Windows.Forms.ComboBox comboBoxPaper;
        private System.Windows.Forms.Button buttonExport;
        private System.Windows.Forms.Panel panelType;
        private System.Windows.Forms.Panel panelImageSettings;
        private System.Windows.Forms.Panel panelReportSettings;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Label labelNoLayout;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panelLayoutSettings;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown upDownDPI;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown upDownWidth;
        private System.Windows.Forms.NumericUpDown upDownHeight;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox comboBoxUnit;
        private System.Windows.Forms.Panel panelResolution;
        private System.Windows.Forms.ComboBox comboBoxResolution;
        private System.Windows.Forms.RadioButton radioButtonCustomResolution;
        private System.Windows.Forms.RadioButton radioButtonPredefinedResolution;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Panel panelFileType;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox comboBoxFileType;
        private System.Windows.Forms.Panel panelPath;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox textBoxFolder;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Label labelTemplateWarning;
        private System.Windows.Forms.Panel panelAllSettings;
        private System.Windows.Forms.Panel panelTemplate;
        private System.Windows.Forms.Button buttonBrowseTemplate;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Button buttonBrowseReport;
        private System.Windows.Forms.TextBox textBoxPowerPointFilePath;
        private System.Windows.Forms.ComboBox comboTemplates;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ComboBox comboBoxDPI;
        private System.Windows.Forms.ComboBox comboBoxOrientation;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.NumericUpDown upDownMargins;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.CheckBox checkBoxMargins;
        private System.Windows.Forms.NumericUpDown upDownImageWidth;
        private System.Windows.Forms.NumericUpDown upDownImageHeight;
    }
}
