namespace GALMETRA.DataManagement.ProjectManager
{
    partial class DataSourceSettingsView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataSourceSettingsView));
            this.dataSourcePicker = new GALMETRA.DataManagement.DomainModel.DataSourcePicker();
            this.linkHelp = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // dataSourcePicker
            this.dataSourcePicker.Database = "";
            this.dataSourcePicker.DataSource = "";
            resources.ApplyResources(this.dataSourcePicker, "dataSourcePicker");
            ((System.Windows.Forms.Control)this.dataSourcePicker).Name = "dataSourcePicker";
            this.dataSourcePicker.TestConnectionVisible = false;
            // linkHelp
            resources.ApplyResources(this.linkHelp, "linkHelp");
            this.linkHelp.Name = "linkHelp";
            this.linkHelp.TabStop = true;
            this.linkHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkHelp_LinkClicked);
            // DataSourceSettingsView
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataSourcePicker);
            this.Controls.Add(this.linkHelp);
            this.MinimumSize = new System.Drawing.Size(500, 380);
            this.Name = "DataSourceSettingsView";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private GALMETRA.DataManagement.DomainModel.DataSourcePicker dataSourcePicker;
        private System.Windows.Forms.LinkLabel linkHelp;
    }
}
