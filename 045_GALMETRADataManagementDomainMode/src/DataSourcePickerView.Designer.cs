namespace GALMETRA.DataManagement.DomainModel
{
    partial class DataSourcePicker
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
            if (disposing)
            {
                if (this._presenter != null)
                    this._presenter.Dispose();
                if (components != null)
                {
                    components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataSourcePicker));
            this.panelDataSourceDetails = new System.Windows.Forms.Panel();
            this.labelDataSourceType = new System.Windows.Forms.Label();
            this.comboBoxDatabaseType = new System.Windows.Forms.ComboBox();
            this.panelTestConnection = new System.Windows.Forms.Panel();
            this.buttonTestConnection = new System.Windows.Forms.Button();
            this.panelDataSourceType = new System.Windows.Forms.Panel();
            this.panelTestConnection.SuspendLayout();
            this.panelDataSourceType.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelDataSourceDetails
            // 
            resources.ApplyResources(this.panelDataSourceDetails, "panelDataSourceDetails");
            this.panelDataSourceDetails.Name = "panelDataSourceDetails";
            // 
            // labelDataSourceType
            // 
            resources.ApplyResources(this.labelDataSourceType, "labelDataSourceType");
            this.labelDataSourceType.Name = "labelDataSourceType";
            // 
            // comboBoxDatabaseType
            // 
            this.comboBoxDatabaseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDatabaseType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxDatabaseType, "comboBoxDatabaseType");
            this.comboBoxDatabaseType.Name = "comboBoxDatabaseType";
            this.comboBoxDatabaseType.SelectedIndexChanged += new System.EventHandler(this.ComboBoxDatabaseType_SelectedIndexChanged);
            // 
            // panelTestConnection
            // 
            this.panelTestConnection.Controls.Add(this.buttonTestConnection);
            resources.ApplyResources(this.panelTestConnection, "panelTestConnection");
            this.panelTestConnection.Name = "panelTestConnection";
            // 
            // buttonTestConnection
            // 
            resources.ApplyResources(this.buttonTestConnection, "buttonTestConnection");
            this.buttonTestConnection.Name = "buttonTestConnection";
            this.buttonTestConnection.UseVisualStyleBackColor = true;
            this.buttonTestConnection.Click += new System.EventHandler(this.ButtonTestConnection_Click);
            // 
            // panelDataSourceType
            // 
            this.panelDataSourceType.Controls.Add(this.comboBoxDatabaseType);
            this.panelDataSourceType.Controls.Add(this.labelDataSourceType);
            resources.ApplyResources(this.panelDataSourceType, "panelDataSourceType");
            this.panelDataSourceType.Name = "panelDataSourceType";
            // 
            // DataSourcePicker
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelDataSourceDetails);
            this.Controls.Add(this.panelDataSourceType);
            this.Controls.Add(this.panelTestConnection);
            this.Name = "DataSourcePicker";
            this.panelTestConnection.ResumeLayout(false);
            this.panelDataSourceType.ResumeLayout(false);
            this.panelDataSourceType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panelDataSourceDetails;
        private System.Windows.Forms.Label labelDataSourceType;
        private System.Windows.Forms.ComboBox comboBoxDatabaseType;
        private System.Windows.Forms.Panel panelTestConnection;
        private System.Windows.Forms.Button buttonTestConnection;
        private System.Windows.Forms.Panel panelDataSourceType;
    }
}
