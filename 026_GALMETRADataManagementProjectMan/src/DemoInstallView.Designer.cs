namespace GALMETRA.DataManagement.ProjectManager
{
    partial class DemoInstallView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DemoInstallView));
            this.dataSourcePicker = new GALMETRA.DataManagement.DomainModel.DataSourcePicker();
            this.linkHelp = new System.Windows.Forms.LinkLabel();
            this.panelDetails = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.pictureBoxPathWarning = new System.Windows.Forms.PictureBox();
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.browserDialogProjectPath = new System.Windows.Forms.FolderBrowserDialog();
            this.panelDetails.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPathWarning)).BeginInit();
            this.SuspendLayout();
            // dataSourcePicker
            this.dataSourcePicker.Database = "";
            this.dataSourcePicker.DataSource = "";
            resources.ApplyResources(this.dataSourcePicker, "dataSourcePicker");
            ((System.Windows.Forms.Control)this.dataSourcePicker).Name = "dataSourcePicker";
            this.dataSourcePicker.ShowFileLocation = false;
            this.dataSourcePicker.TestConnectionVisible = false;
            // linkHelp
            resources.ApplyResources(this.linkHelp, "linkHelp");
            this.linkHelp.Name = "linkHelp";
            this.linkHelp.TabStop = true;
            this.linkHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkHelp_LinkClicked);
            // panelDetails
            resources.ApplyResources(this.panelDetails, "panelDetails");
            this.panelDetails.Controls.Add(this.panel1);
            this.panelDetails.Controls.Add(this.label2);
            this.panelDetails.Controls.Add(this.textBoxName);
            this.panelDetails.Controls.Add(this.label1);
            this.panelDetails.Name = "panelDetails";
            // panel1
            this.panel1.Controls.Add(this.buttonBrowse);
            this.panel1.Controls.Add(this.pictureBoxPathWarning);
            this.panel1.Controls.Add(this.textBoxPath);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // buttonBrowse
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
            // pictureBoxPathWarning
            resources.ApplyResources(this.pictureBoxPathWarning, "pictureBoxPathWarning");
            this.pictureBoxPathWarning.Name = "pictureBoxPathWarning";
            this.pictureBoxPathWarning.TabStop = false;
            // textBoxPath
            resources.ApplyResources(this.textBoxPath, "textBoxPath");
            this.textBoxPath.Name = "textBoxPath";
            // label2
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // textBoxName
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.TextChanged += new System.EventHandler(this.TextBoxName_TextChanged);
            // label1
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // DemoInstallView
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataSourcePicker);
            this.Controls.Add(this.linkHelp);
            this.Controls.Add(this.panelDetails);
            this.Name = "DemoInstallView";
            this.panelDetails.ResumeLayout(false);
            this.panelDetails.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPathWarning)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private GALMETRA.DataManagement.DomainModel.DataSourcePicker dataSourcePicker;
        private System.Windows.Forms.LinkLabel linkHelp;
        private System.Windows.Forms.Panel panelDetails;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.PictureBox pictureBoxPathWarning;
        private System.Windows.Forms.TextBox textBoxPath;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.FolderBrowserDialog browserDialogProjectPath;
    }
}
