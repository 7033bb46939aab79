namespace GALMETRA.DataManagement.ZALNEVEX
{
    partial class OpenFromBackup
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenFromBackup));
            this.labelProjectFile = new System.Windows.Forms.Label();
            this.buttonBrowseProject = new System.Windows.Forms.Button();
            this.textBoxProjectFile = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.textBoxBackupFile = new System.Windows.Forms.TextBox();
            this.buttonBrowseBackup = new System.Windows.Forms.Button();
            this.labelSQLBackupFile = new System.Windows.Forms.Label();
            this.openFileDialogProject = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialogBackup = new System.Windows.Forms.OpenFileDialog();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.dataSourcePicker = new GALMETRA.DataManagement.DomainModel.DataSourcePicker();
            this.labelledPanel1 = new GALMETRA.Common.LabelledPanel();
            this.labelledPanel2 = new GALMETRA.Common.LabelledPanel();
            this.textBoxProjectName = new System.Windows.Forms.TextBox();
            this.labelProjectName = new System.Windows.Forms.Label();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.statusStrip1.SuspendLayout();
            this.labelledPanel1.SuspendLayout();
            this.labelledPanel2.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelProjectFile
            // 
            resources.ApplyResources(this.labelProjectFile, "labelProjectFile");
            this.labelProjectFile.Name = "labelProjectFile";
            // 
            // buttonBrowseProject
            // 
            resources.ApplyResources(this.buttonBrowseProject, "buttonBrowseProject");
            this.buttonBrowseProject.Name = "buttonBrowseProject";
            this.buttonBrowseProject.UseVisualStyleBackColor = true;
            this.buttonBrowseProject.Click += new System.EventHandler(this.ButtonBrowseProject_Click);
            // 
            // textBoxProjectFile
            // 
            resources.ApplyResources(this.textBoxProjectFile, "textBoxProjectFile");
            this.textBoxProjectFile.BackColor = System.Drawing.Color.White;
            this.textBoxProjectFile.Name = "textBoxProjectFile";
            this.textBoxProjectFile.ReadOnly = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // textBoxBackupFile
            // 
            resources.ApplyResources(this.textBoxBackupFile, "textBoxBackupFile");
            this.textBoxBackupFile.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxBackupFile.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textBoxBackupFile.Name = "textBoxBackupFile";
            this.textBoxBackupFile.ReadOnly = true;
            // 
            // buttonBrowseBackup
            // 
            resources.ApplyResources(this.buttonBrowseBackup, "buttonBrowseBackup");
            this.buttonBrowseBackup.Name = "buttonBrowseBackup";
            this.buttonBrowseBackup.UseVisualStyleBackColor = true;
            this.buttonBrowseBackup.Click += new System.EventHandler(this.ButtonBrowseBackup_Click);
            // 
            // labelSQLBackupFile
            // 
            resources.ApplyResources(this.labelSQLBackupFile, "labelSQLBackupFile");
            this.labelSQLBackupFile.Name = "labelSQLBackupFile";
            // 
            // openFileDialogProject
            // 
            resources.ApplyResources(this.openFileDialogProject, "openFileDialogProject");
            // 
            // openFileDialogBackup
            // 
            resources.ApplyResources(this.openFileDialogBackup, "openFileDialogBackup");
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripProgressBar});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.SizingGrip = false;
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            resources.ApplyResources(this.toolStripStatusLabel, "toolStripStatusLabel");
            // 
            // toolStripProgressBar
            // 
            this.toolStripProgressBar.MarqueeAnimationSpeed = 50;
            this.toolStripProgressBar.Name = "toolStripProgressBar";
            resources.ApplyResources(this.toolStripProgressBar, "toolStripProgressBar");
            this.toolStripProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // dataSourcePicker
            // 
            resources.ApplyResources(this.dataSourcePicker, "dataSourcePicker");
            this.dataSourcePicker.Database = "";
            this.dataSourcePicker.DataSource = "";
            this.dataSourcePicker.Name = "dataSourcePicker";
            this.dataSourcePicker.TestConnectionVisible = false;
            // 
            // labelledPanel1
            // 
            this.labelledPanel1.Controls.Add(this.labelSQLBackupFile);
            this.labelledPanel1.Controls.Add(this.labelProjectFile);
            this.labelledPanel1.Controls.Add(this.buttonBrowseBackup);
            this.labelledPanel1.Controls.Add(this.textBoxBackupFile);
            this.labelledPanel1.Controls.Add(this.buttonBrowseProject);
            this.labelledPanel1.Controls.Add(this.textBoxProjectFile);
            resources.ApplyResources(this.labelledPanel1, "labelledPanel1");
            this.labelledPanel1.Name = "labelledPanel1";
            // 
            // labelledPanel2
            // 
            this.labelledPanel2.Controls.Add(this.textBoxProjectName);
            this.labelledPanel2.Controls.Add(this.labelProjectName);
            this.labelledPanel2.Controls.Add(this.dataSourcePicker);
            resources.ApplyResources(this.labelledPanel2, "labelledPanel2");
            this.labelledPanel2.Name = "labelledPanel2";
            // 
            // textBoxProjectName
            // 
            resources.ApplyResources(this.textBoxProjectName, "textBoxProjectName");
            this.textBoxProjectName.Name = "textBoxProjectName";
            // 
            // labelProjectName
            // 
            resources.ApplyResources(this.labelProjectName, "labelProjectName");
            this.labelProjectName.Name = "labelProjectName";
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonOK);
            this.panelButtons.Controls.Add(this.buttonClose);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // OpenFromBackup
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.Controls.Add(this.labelledPanel2);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.labelledPanel1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "OpenFromBackup";
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.labelledPanel1.ResumeLayout(false);
            this.labelledPanel1.PerformLayout();
            this.labelledPanel2.ResumeLayout(false);
            this.labelledPanel2.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelProjectFile;
        private System.Windows.Forms.Button buttonBrowseProject;
        private System.Windows.Forms.TextBox textBoxProjectFile;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.TextBox textBoxBackupFile;
        private System.Windows.Forms.Button buttonBrowseBackup;
        private System.Windows.Forms.Label labelSQLBackupFile;
        private System.Windows.Forms.OpenFileDialog openFileDialogProject;
        private System.Windows.Forms.OpenFileDialog openFileDialogBackup;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar;
        private GALMETRA.DataManagement.DomainModel.DataSourcePicker dataSourcePicker;
        private GALMETRA.Common.LabelledPanel labelledPanel1;
        private GALMETRA.Common.LabelledPanel labelledPanel2;
        private System.Windows.Forms.TextBox textBoxProjectName;
        private System.Windows.Forms.Label labelProjectName;
        private System.Windows.Forms.Panel panelButtons;
    }
}
