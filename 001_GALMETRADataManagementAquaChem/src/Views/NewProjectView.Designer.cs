namespace GALMETRA.DataManagement.AquaChem.Views
{
    partial class NewProjectView
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.TextBox textBoxPath;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonBrowse;
        private GALMETRA.DataManagement.Projection.Design.ProjectionSelector projectionSelector;
        private System.Windows.Forms.PictureBox pictureBoxPathWarning;
        private System.Windows.Forms.FolderBrowserDialog browserDialogProjectPath;
        private System.Windows.Forms.ToolTip toolTipPath;
        private System.Windows.Forms.RadioButton radioButtonAccess;
        private System.Windows.Forms.RadioButton radioButtonSQLite;
        private System.Windows.Forms.Panel panelDataSource;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel linkHelp;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(NewProjectView));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.pictureBoxPathWarning = new System.Windows.Forms.PictureBox();
            this.projectionSelector = new GALMETRA.DataManagement.Projection.Design.ProjectionSelector();
            this.browserDialogProjectPath = new System.Windows.Forms.FolderBrowserDialog();
            this.toolTipPath = new System.Windows.Forms.ToolTip();
            this.radioButtonAccess = new System.Windows.Forms.RadioButton();
            this.radioButtonSQLite = new System.Windows.Forms.RadioButton();
            this.panelDataSource = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.linkHelp = new System.Windows.Forms.LinkLabel();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPathWarning).BeginInit();
            this.panelDataSource.SuspendLayout();
            this.SuspendLayout();
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(5, 5);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.label1.Size = new System.Drawing.Size(69, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Project name";
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Location = new System.Drawing.Point(5, 41);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.label2.Size = new System.Drawing.Size(69, 18);
            this.label2.TabIndex = 1;
            this.label2.Text = "Project folder";
            //
            // textBoxName
            //
            this.textBoxName.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBoxName.Location = new System.Drawing.Point(5, 21);
            this.textBoxName.MaximumSize = new System.Drawing.Size(200, 20);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(200, 20);
            this.textBoxName.TabIndex = 2;
            this.textBoxName.TextChanged += new System.EventHandler(this.TextBoxName_TextChanged);
            //
            // textBoxPath
            //
            this.textBoxPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                                      | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxPath.Location = new System.Drawing.Point(0, 3);
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.Size = new System.Drawing.Size(397, 20);
            this.textBoxPath.TabIndex = 3;
            this.textBoxPath.TextChanged += new System.EventHandler(this.TextBoxPath_TextChanged);
            //
            // panel1
            //
            this.panel1.Controls.Add(this.buttonBrowse);
            this.panel1.Controls.Add(this.pictureBoxPathWarning);
            this.panel1.Controls.Add(this.textBoxPath);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(5, 59);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(496, 34);
            this.panel1.TabIndex = 4;
            //
            // buttonBrowse
            //
            this.buttonBrowse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.buttonBrowse.Location = new System.Drawing.Point(421, 3);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowse.TabIndex = 4;
            this.buttonBrowse.Text = "Browse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
            //
            // pictureBoxPathWarning
            //
            this.pictureBoxPathWarning.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.pictureBoxPathWarning.Image = (System.Drawing.Image)resources.GetObject("pictureBoxPathWarning.Image");
            this.pictureBoxPathWarning.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBoxPathWarning.Location = new System.Drawing.Point(398, 3);
            this.pictureBoxPathWarning.Name = "pictureBoxPathWarning";
            this.pictureBoxPathWarning.Size = new System.Drawing.Size(18, 18);
            this.pictureBoxPathWarning.TabIndex = 19;
            this.pictureBoxPathWarning.TabStop = false;
            this.toolTipPath.SetToolTip(this.pictureBoxPathWarning, "This folder already exists and will be over-written.");
            this.pictureBoxPathWarning.Visible = false;
            //
            // projectionSelector
            //
            this.projectionSelector.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.projectionSelector.Dock = System.Windows.Forms.DockStyle.Top;
            this.projectionSelector.EnableLocalOption = true;
            this.projectionSelector.Location = new System.Drawing.Point(5, 93);
            this.projectionSelector.Margin = new System.Windows.Forms.Padding(4);
            this.projectionSelector.MinimumSize = new System.Drawing.Size(250, 40);
            this.projectionSelector.Name = "projectionSelector";
            this.projectionSelector.Size = new System.Drawing.Size(496, 138);
            this.projectionSelector.TabIndex = 8;
            //
            // toolTipPath
            //
            this.toolTipPath.AutoPopDelay = 5000;
            this.toolTipPath.InitialDelay = 0;
            this.toolTipPath.IsBalloon = true;
            this.toolTipPath.ReshowDelay = 100;
            this.toolTipPath.Tag = "This folder exists and will be deleted and re-created during the installation.";
            this.toolTipPath.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
            this.toolTipPath.ToolTipTitle = "Folder Exists";
            //
            // radioButtonAccess
            //
            this.radioButtonAccess.AutoSize = true;
            this.radioButtonAccess.Checked = true;
            this.radioButtonAccess.Location = new System.Drawing.Point(12, 24);
            this.radioButtonAccess.Name = "radioButtonAccess";
            this.radioButtonAccess.Size = new System.Drawing.Size(79, 17);
            this.radioButtonAccess.TabIndex = 9;
            this.radioButtonAccess.TabStop = true;
            this.radioButtonAccess.Text = "MS Access";
            this.radioButtonAccess.UseVisualStyleBackColor = true;
            //
            // radioButtonSQLite
            //
            this.radioButtonSQLite.AutoSize = true;
            this.radioButtonSQLite.Location = new System.Drawing.Point(12, 47);
            this.radioButtonSQLite.Name = "radioButtonSQLite";
            this.radioButtonSQLite.Size = new System.Drawing.Size(57, 17);
            this.radioButtonSQLite.TabIndex = 10;
            this.radioButtonSQLite.TabStop = true;
            this.radioButtonSQLite.Text = "SQLite";
            this.radioButtonSQLite.UseVisualStyleBackColor = true;
            //
            // panelDataSource
            //
            this.panelDataSource.Controls.Add(this.label3);
            this.panelDataSource.Controls.Add(this.radioButtonSQLite);
            this.panelDataSource.Controls.Add(this.radioButtonAccess);
            this.panelDataSource.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDataSource.Location = new System.Drawing.Point(5, 257);
            this.panelDataSource.Name = "panelDataSource";
            this.panelDataSource.Size = new System.Drawing.Size(496, 75);
            this.panelDataSource.TabIndex = 11;
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.label3.Size = new System.Drawing.Size(76, 16);
            this.label3.TabIndex = 11;
            this.label3.Text = "Database type";
            //
            // linkHelp
            //
            this.linkHelp.AutoSize = true;
            this.linkHelp.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
            this.linkHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.linkHelp.Location = new System.Drawing.Point(5, 231);
            this.linkHelp.Name = "linkHelp";
            this.linkHelp.Padding = new System.Windows.Forms.Padding(10, 5, 5, 5);
            this.linkHelp.Size = new System.Drawing.Size(224, 26);
            this.linkHelp.TabIndex = 12;
            this.linkHelp.TabStop = true;
            this.linkHelp.Text = "Help me pick a data source...";
            this.linkHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkHelp_LinkClicked);
            //
            // NewProjectView
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelDataSource);
            this.Controls.Add(this.linkHelp);
            this.Controls.Add(this.projectionSelector);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.label1);
            this.Name = "NewProjectView";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(506, 406);
            this.Load += new System.EventHandler(this.NewProjectView_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPathWarning).EndInit();
            this.panelDataSource.ResumeLayout(false);
            this.panelDataSource.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
