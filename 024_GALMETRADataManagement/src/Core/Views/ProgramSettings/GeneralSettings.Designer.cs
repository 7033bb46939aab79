namespace GALMETRA.DataManagement.Core.Views.ProgramSettings
{
    partial class GeneralSettings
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
            this.panelProjectFolder = new System.Windows.Forms.Panel();
            this.textBoxProjectPath = new System.Windows.Forms.TextBox();
            this.buttonProjectFolder = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.panelServerDefaults = new System.Windows.Forms.Panel();
            this.linkLabelHelp = new System.Windows.Forms.LinkLabel();
            this.buttonForgetServer = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.comboBoxDataSourceTypes = new System.Windows.Forms.ComboBox();
            this.comboBoxServers = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.panelMisc = new System.Windows.Forms.Panel();
            this.label12 = new System.Windows.Forms.Label();
            this.numericUpDownQueryTimeout = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.checkBoxAnonymousUsage = new System.Windows.Forms.CheckBox();
            this.comboBoxLoggingLevel = new System.Windows.Forms.ComboBox();
            this.panelPaging = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.numericUpDownRowsToLoad = new System.Windows.Forms.NumericUpDown();
            this.panelTemplateManager = new System.Windows.Forms.Panel();
            this.checkBoxStationSampleSetWarning = new System.Windows.Forms.CheckBox();
            this.checkBoxStationGroupWarning = new System.Windows.Forms.CheckBox();
            this.checkBoxTemplateManagerWarning = new System.Windows.Forms.CheckBox();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.panelProjectFolder.SuspendLayout();
            this.panelServerDefaults.SuspendLayout();
            this.panelMisc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownQueryTimeout)).BeginInit();
            this.panelPaging.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRowsToLoad)).BeginInit();
            this.panelTemplateManager.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelProjectFolder
            // 
            this.panelProjectFolder.Controls.Add(this.textBoxProjectPath);
            this.panelProjectFolder.Controls.Add(this.buttonProjectFolder);
            this.panelProjectFolder.Controls.Add(this.label6);
            this.panelProjectFolder.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelProjectFolder.Location = new System.Drawing.Point(0, 0);
            this.panelProjectFolder.Name = "panelProjectFolder";
            this.panelProjectFolder.Size = new System.Drawing.Size(673, 57);
            this.panelProjectFolder.TabIndex = 31;
            // 
            // textBoxProjectPath
            // 
            this.textBoxProjectPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxProjectPath.Location = new System.Drawing.Point(10, 25);
            this.textBoxProjectPath.Name = "textBoxProjectPath";
            this.textBoxProjectPath.Size = new System.Drawing.Size(618, 20);
            this.textBoxProjectPath.TabIndex = 13;
            // 
            // buttonProjectFolder
            // 
            this.buttonProjectFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonProjectFolder.Image = global::GALMETRA.DataManagement.Core.Properties.Resources.folder_16;
            this.buttonProjectFolder.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonProjectFolder.Location = new System.Drawing.Point(634, 25);
            this.buttonProjectFolder.Name = "buttonProjectFolder";
            this.buttonProjectFolder.Size = new System.Drawing.Size(25, 25);
            this.buttonProjectFolder.TabIndex = 14;
            this.buttonProjectFolder.UseVisualStyleBackColor = true;
            this.buttonProjectFolder.Click += new System.EventHandler(this.ButtonProjectFolder_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label6.Location = new System.Drawing.Point(10, 10);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(116, 13);
            this.label6.TabIndex = 15;
            this.label6.Text = "Default project location";
            // 
            // panelServerDefaults
            // 
            this.panelServerDefaults.Controls.Add(this.linkLabelHelp);
            this.panelServerDefaults.Controls.Add(this.buttonForgetServer);
            this.panelServerDefaults.Controls.Add(this.label8);
            this.panelServerDefaults.Controls.Add(this.buttonRefresh);
            this.panelServerDefaults.Controls.Add(this.comboBoxDataSourceTypes);
            this.panelServerDefaults.Controls.Add(this.comboBoxServers);
            this.panelServerDefaults.Controls.Add(this.label5);
            this.panelServerDefaults.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelServerDefaults.Location = new System.Drawing.Point(0, 57);
            this.panelServerDefaults.Name = "panelServerDefaults";
            this.panelServerDefaults.Size = new System.Drawing.Size(673, 97);
            this.panelServerDefaults.TabIndex = 30;
            // 
            // linkLabelHelp
            // 
            this.linkLabelHelp.AutoSize = true;
            this.linkLabelHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.linkLabelHelp.Location = new System.Drawing.Point(92, 54);
            this.linkLabelHelp.Name = "linkLabelHelp";
            this.linkLabelHelp.Size = new System.Drawing.Size(201, 13);
            this.linkLabelHelp.TabIndex = 24;
            this.linkLabelHelp.TabStop = true;
            this.linkLabelHelp.Text = "My SQL Server instance is not listed here";
            // 
            // buttonForgetServer
            // 
            this.buttonForgetServer.Image = global::GALMETRA.DataManagement.Core.Properties.Resources.delete_16;
            this.buttonForgetServer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonForgetServer.Location = new System.Drawing.Point(330, 69);
            this.buttonForgetServer.Name = "buttonForgetServer";
            this.buttonForgetServer.Size = new System.Drawing.Size(25, 25);
            this.buttonForgetServer.TabIndex = 23;
            this.buttonForgetServer.UseVisualStyleBackColor = true;
            this.buttonForgetServer.Click += new System.EventHandler(this.ButtonForgetServer_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label8.Location = new System.Drawing.Point(10, 10);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(123, 13);
            this.label8.TabIndex = 22;
            this.label8.Text = "Default data source type";
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Image = global::GALMETRA.DataManagement.Core.Properties.Resources.refresh_16;
            this.buttonRefresh.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonRefresh.Location = new System.Drawing.Point(299, 69);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(25, 25);
            this.buttonRefresh.TabIndex = 11;
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.ButtonRefresh_Click);
            // 
            // comboBoxDataSourceTypes
            // 
            this.comboBoxDataSourceTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDataSourceTypes.FormattingEnabled = true;
            this.comboBoxDataSourceTypes.Location = new System.Drawing.Point(10, 26);
            this.comboBoxDataSourceTypes.Name = "comboBoxDataSourceTypes";
            this.comboBoxDataSourceTypes.Size = new System.Drawing.Size(283, 21);
            this.comboBoxDataSourceTypes.TabIndex = 21;
            this.comboBoxDataSourceTypes.SelectedIndexChanged += new System.EventHandler(this.ComboBoxDataSourceTypes_SelectedIndexChanged);
            // 
            // comboBoxServers
            // 
            this.comboBoxServers.FormattingEnabled = true;
            this.comboBoxServers.Location = new System.Drawing.Point(10, 69);
            this.comboBoxServers.Name = "comboBoxServers";
            this.comboBoxServers.Size = new System.Drawing.Size(283, 21);
            this.comboBoxServers.TabIndex = 10;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(10, 54);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(73, 13);
            this.label5.TabIndex = 14;
            this.label5.Text = "Default server";
            // 
            // panelMisc
            // 
            this.panelMisc.Controls.Add(this.label12);
            this.panelMisc.Controls.Add(this.numericUpDownQueryTimeout);
            this.panelMisc.Controls.Add(this.label11);
            this.panelMisc.Controls.Add(this.checkBoxAnonymousUsage);
            this.panelMisc.Controls.Add(this.comboBoxLoggingLevel);
            this.panelMisc.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMisc.Location = new System.Drawing.Point(0, 206);
            this.panelMisc.Name = "panelMisc";
            this.panelMisc.Size = new System.Drawing.Size(673, 125);
            this.panelMisc.TabIndex = 34;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label12.Location = new System.Drawing.Point(10, 10);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(277, 13);
            this.label12.TabIndex = 24;
            this.label12.Text = "Query timeout length in seconds (For no timeout, select 0)";
            // 
            // numericUpDownQueryTimeout
            // 
            this.numericUpDownQueryTimeout.Location = new System.Drawing.Point(10, 25);
            this.numericUpDownQueryTimeout.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.numericUpDownQueryTimeout.Name = "numericUpDownQueryTimeout";
            this.numericUpDownQueryTimeout.Size = new System.Drawing.Size(118, 20);
            this.numericUpDownQueryTimeout.TabIndex = 25;
            this.numericUpDownQueryTimeout.Value = new decimal(new int[] {
            600,
            0,
            0,
            0});
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label11.Location = new System.Drawing.Point(10, 55);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(70, 13);
            this.label11.TabIndex = 2;
            this.label11.Text = "Logging level";
            // 
            // checkBoxAnonymousUsage
            // 
            this.checkBoxAnonymousUsage.AutoSize = true;
            this.checkBoxAnonymousUsage.Checked = true;
            this.checkBoxAnonymousUsage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAnonymousUsage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxAnonymousUsage.Location = new System.Drawing.Point(10, 100);
            this.checkBoxAnonymousUsage.Name = "checkBoxAnonymousUsage";
            this.checkBoxAnonymousUsage.Size = new System.Drawing.Size(140, 17);
            this.checkBoxAnonymousUsage.TabIndex = 26;
            this.checkBoxAnonymousUsage.Text = "Send anonymous usage";
            this.checkBoxAnonymousUsage.UseVisualStyleBackColor = true;
            // 
            // comboBoxLoggingLevel
            // 
            this.comboBoxLoggingLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLoggingLevel.FormattingEnabled = true;
            this.comboBoxLoggingLevel.Location = new System.Drawing.Point(10, 70);
            this.comboBoxLoggingLevel.Name = "comboBoxLoggingLevel";
            this.comboBoxLoggingLevel.Size = new System.Drawing.Size(121, 21);
            this.comboBoxLoggingLevel.TabIndex = 1;
            // 
            // panelPaging
            // 
            this.panelPaging.Controls.Add(this.label4);
            this.panelPaging.Controls.Add(this.numericUpDownRowsToLoad);
            this.panelPaging.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPaging.Location = new System.Drawing.Point(0, 154);
            this.panelPaging.Name = "panelPaging";
            this.panelPaging.Size = new System.Drawing.Size(673, 52);
            this.panelPaging.TabIndex = 33;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(10, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(433, 13);
            this.label4.TabIndex = 19;
            this.label4.Text = "Number of rows per page (Applies to Station List, Station Data, Data Query and Dat" +
    "a Filter)";
            // 
            // numericUpDownRowsToLoad
            // 
            this.numericUpDownRowsToLoad.Location = new System.Drawing.Point(10, 25);
            this.numericUpDownRowsToLoad.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numericUpDownRowsToLoad.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownRowsToLoad.Name = "numericUpDownRowsToLoad";
            this.numericUpDownRowsToLoad.Size = new System.Drawing.Size(118, 20);
            this.numericUpDownRowsToLoad.TabIndex = 23;
            this.numericUpDownRowsToLoad.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // panelTemplateManager
            // 
            this.panelTemplateManager.Controls.Add(this.checkBoxStationSampleSetWarning);
            this.panelTemplateManager.Controls.Add(this.checkBoxStationGroupWarning);
            this.panelTemplateManager.Controls.Add(this.checkBoxTemplateManagerWarning);
            this.panelTemplateManager.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTemplateManager.Location = new System.Drawing.Point(0, 331);
            this.panelTemplateManager.Name = "panelTemplateManager";
            this.panelTemplateManager.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.panelTemplateManager.Size = new System.Drawing.Size(673, 62);
            this.panelTemplateManager.TabIndex = 32;
            // 
            // checkBoxStationSampleSetWarning
            // 
            this.checkBoxStationSampleSetWarning.AutoSize = true;
            this.checkBoxStationSampleSetWarning.Checked = true;
            this.checkBoxStationSampleSetWarning.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxStationSampleSetWarning.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkBoxStationSampleSetWarning.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxStationSampleSetWarning.Location = new System.Drawing.Point(10, 44);
            this.checkBoxStationSampleSetWarning.Name = "checkBoxStationSampleSetWarning";
            this.checkBoxStationSampleSetWarning.Size = new System.Drawing.Size(663, 17);
            this.checkBoxStationSampleSetWarning.TabIndex = 2;
            this.checkBoxStationSampleSetWarning.Text = "Show warning when creating stations with a sample set active";
            this.checkBoxStationSampleSetWarning.UseVisualStyleBackColor = true;
            // 
            // checkBoxStationGroupWarning
            // 
            this.checkBoxStationGroupWarning.AutoSize = true;
            this.checkBoxStationGroupWarning.Checked = true;
            this.checkBoxStationGroupWarning.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxStationGroupWarning.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkBoxStationGroupWarning.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxStationGroupWarning.Location = new System.Drawing.Point(10, 22);
            this.checkBoxStationGroupWarning.Name = "checkBoxStationGroupWarning";
            this.checkBoxStationGroupWarning.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.checkBoxStationGroupWarning.Size = new System.Drawing.Size(663, 22);
            this.checkBoxStationGroupWarning.TabIndex = 1;
            this.checkBoxStationGroupWarning.Text = "Show warning when creating stations with a dynamic station group active";
            this.checkBoxStationGroupWarning.UseVisualStyleBackColor = true;
            // 
            // checkBoxTemplateManagerWarning
            // 
            this.checkBoxTemplateManagerWarning.AutoSize = true;
            this.checkBoxTemplateManagerWarning.Checked = true;
            this.checkBoxTemplateManagerWarning.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxTemplateManagerWarning.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkBoxTemplateManagerWarning.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxTemplateManagerWarning.Location = new System.Drawing.Point(10, 0);
            this.checkBoxTemplateManagerWarning.Name = "checkBoxTemplateManagerWarning";
            this.checkBoxTemplateManagerWarning.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.checkBoxTemplateManagerWarning.Size = new System.Drawing.Size(663, 22);
            this.checkBoxTemplateManagerWarning.TabIndex = 0;
            this.checkBoxTemplateManagerWarning.Text = "Show \"Template Manager automatically saves changes\" warning message";
            this.checkBoxTemplateManagerWarning.UseVisualStyleBackColor = true;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripProgressBar});
            this.statusStrip.Location = new System.Drawing.Point(0, 411);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(673, 22);
            this.statusStrip.SizingGrip = false;
            this.statusStrip.TabIndex = 35;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(39, 17);
            this.toolStripStatusLabel.Text = "Ready";
            // 
            // toolStripProgressBar
            // 
            this.toolStripProgressBar.MarqueeAnimationSpeed = 50;
            this.toolStripProgressBar.Name = "toolStripProgressBar";
            this.toolStripProgressBar.Size = new System.Drawing.Size(100, 19);
            this.toolStripProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.toolStripProgressBar.Visible = false;
            // 
            // GeneralSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelTemplateManager);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.panelMisc);
            this.Controls.Add(this.panelPaging);
            this.Controls.Add(this.panelServerDefaults);
            this.Controls.Add(this.panelProjectFolder);
            this.Name = "GeneralSettings";
            this.Size = new System.Drawing.Size(673, 433);
            this.Load += new System.EventHandler(this.GeneralSettings_Load);
            this.panelProjectFolder.ResumeLayout(false);
            this.panelProjectFolder.PerformLayout();
            this.panelServerDefaults.ResumeLayout(false);
            this.panelServerDefaults.PerformLayout();
            this.panelMisc.ResumeLayout(false);
            this.panelMisc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownQueryTimeout)).EndInit();
            this.panelPaging.ResumeLayout(false);
            this.panelPaging.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRowsToLoad)).EndInit();
            this.panelTemplateManager.ResumeLayout(false);
            this.panelTemplateManager.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panelProjectFolder;
        private System.Windows.Forms.TextBox textBoxProjectPath;
        private System.Windows.Forms.Button buttonProjectFolder;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Panel panelServerDefaults;
        private System.Windows.Forms.LinkLabel linkLabelHelp;
        private System.Windows.Forms.Button buttonForgetServer;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.ComboBox comboBoxDataSourceTypes;
        private System.Windows.Forms.ComboBox comboBoxServers;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panelMisc;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown numericUpDownQueryTimeout;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox checkBoxAnonymousUsage;
        private System.Windows.Forms.ComboBox comboBoxLoggingLevel;
        private System.Windows.Forms.Panel panelPaging;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numericUpDownRowsToLoad;
        private System.Windows.Forms.Panel panelTemplateManager;
        private System.Windows.Forms.CheckBox checkBoxTemplateManagerWarning;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar;
        private System.Windows.Forms.CheckBox checkBoxStationGroupWarning;
        private System.Windows.Forms.CheckBox checkBoxStationSampleSetWarning;
    }
}
