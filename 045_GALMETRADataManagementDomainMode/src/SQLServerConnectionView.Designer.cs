namespace GALMETRA.DataManagement.DomainModel
{
	partial class SQLServerConnectionView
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
                if (m_presenter != null)
                    m_presenter.Dispose();

                if (components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SQLServerConnectionView));
			this.label1 = new System.Windows.Forms.Label();
			this.comboBoxServers = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonRefreshServers = new System.Windows.Forms.Button();
			this.panelCredentials = new System.Windows.Forms.Panel();
			this.label6 = new System.Windows.Forms.Label();
			this.textBoxUserName = new System.Windows.Forms.TextBox();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.radioButtonSQLServerAuthentication = new System.Windows.Forms.RadioButton();
			this.radioButtonWindowsAuthentication = new System.Windows.Forms.RadioButton();
			this.buttonRefreshDatabases = new System.Windows.Forms.Button();
			this.comboBoxDatabases = new System.Windows.Forms.ComboBox();
			this.panelAuthenticationType = new System.Windows.Forms.Panel();
			this.panelServers = new System.Windows.Forms.Panel();
			this.linkLabelHelp = new System.Windows.Forms.LinkLabel();
			this.buttonForget = new System.Windows.Forms.Button();
			this.labelServerError = new System.Windows.Forms.Label();
			this.panelDatabase = new System.Windows.Forms.Panel();
			this.labelDatabaseError = new System.Windows.Forms.Label();
			this.panelCredentials.SuspendLayout();
			this.panelAuthenticationType.SuspendLayout();
			this.panelServers.SuspendLayout();
			this.panelDatabase.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// comboBoxServers
			// 
			resources.ApplyResources(this.comboBoxServers, "comboBoxServers");
			this.comboBoxServers.FormattingEnabled = true;
			this.comboBoxServers.Name = "comboBoxServers";
			this.comboBoxServers.SelectedIndexChanged += new System.EventHandler(this.ComboBoxServers_SelectedIndexChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// buttonRefreshServers
			// 
			resources.ApplyResources(this.buttonRefreshServers, "buttonRefreshServers");
			this.buttonRefreshServers.Image = global::GALMETRA.DataManagement.DomainModel.Properties.Resources.refresh_16;
			this.buttonRefreshServers.Name = "buttonRefreshServers";
			this.buttonRefreshServers.UseVisualStyleBackColor = true;
			this.buttonRefreshServers.Click += new System.EventHandler(this.ButtonRefreshServers_Click);
			// 
			// panelCredentials
			// 
			this.panelCredentials.Controls.Add(this.label6);
			this.panelCredentials.Controls.Add(this.textBoxUserName);
			this.panelCredentials.Controls.Add(this.textBoxPassword);
			this.panelCredentials.Controls.Add(this.label5);
			resources.ApplyResources(this.panelCredentials, "panelCredentials");
			this.panelCredentials.Name = "panelCredentials";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// textBoxUserName
			// 
			resources.ApplyResources(this.textBoxUserName, "textBoxUserName");
			this.textBoxUserName.Name = "textBoxUserName";
			// 
			// textBoxPassword
			// 
			resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
			this.textBoxPassword.Name = "textBoxPassword";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// radioButtonSQLServerAuthentication
			// 
			resources.ApplyResources(this.radioButtonSQLServerAuthentication, "radioButtonSQLServerAuthentication");
			this.radioButtonSQLServerAuthentication.Name = "radioButtonSQLServerAuthentication";
			this.radioButtonSQLServerAuthentication.UseVisualStyleBackColor = true;
			this.radioButtonSQLServerAuthentication.CheckedChanged += new System.EventHandler(this.RadioButtonSQLServerAuthentication_CheckedChanged);
			// 
			// radioButtonWindowsAuthentication
			// 
			resources.ApplyResources(this.radioButtonWindowsAuthentication, "radioButtonWindowsAuthentication");
			this.radioButtonWindowsAuthentication.Checked = true;
			this.radioButtonWindowsAuthentication.Name = "radioButtonWindowsAuthentication";
			this.radioButtonWindowsAuthentication.TabStop = true;
			this.radioButtonWindowsAuthentication.UseVisualStyleBackColor = true;
			// 
			// buttonRefreshDatabases
			// 
			resources.ApplyResources(this.buttonRefreshDatabases, "buttonRefreshDatabases");
			this.buttonRefreshDatabases.Image = global::GALMETRA.DataManagement.DomainModel.Properties.Resources.refresh_16;
			this.buttonRefreshDatabases.Name = "buttonRefreshDatabases";
			this.buttonRefreshDatabases.UseVisualStyleBackColor = true;
			this.buttonRefreshDatabases.Click += new System.EventHandler(this.ButtonRefreshDatabases_Click);
			// 
			// comboBoxDatabases
			// 
			resources.ApplyResources(this.comboBoxDatabases, "comboBoxDatabases");
			this.comboBoxDatabases.FormattingEnabled = true;
			this.comboBoxDatabases.Name = "comboBoxDatabases";
			this.comboBoxDatabases.SelectedIndexChanged += new System.EventHandler(this.ComboBoxDatabases_SelectedIndexChanged);
			this.comboBoxDatabases.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ComboBoxDatabases_KeyPress);
			// 
			// panelAuthenticationType
			// 
			this.panelAuthenticationType.Controls.Add(this.panelCredentials);
			this.panelAuthenticationType.Controls.Add(this.radioButtonWindowsAuthentication);
			this.panelAuthenticationType.Controls.Add(this.radioButtonSQLServerAuthentication);
			resources.ApplyResources(this.panelAuthenticationType, "panelAuthenticationType");
			this.panelAuthenticationType.Name = "panelAuthenticationType";
			// 
			// panelServers
			// 
			this.panelServers.Controls.Add(this.linkLabelHelp);
			this.panelServers.Controls.Add(this.buttonForget);
			this.panelServers.Controls.Add(this.comboBoxServers);
			this.panelServers.Controls.Add(this.label1);
			this.panelServers.Controls.Add(this.buttonRefreshServers);
			resources.ApplyResources(this.panelServers, "panelServers");
			this.panelServers.Name = "panelServers";
			// 
			// linkLabelHelp
			// 
			resources.ApplyResources(this.linkLabelHelp, "linkLabelHelp");
			this.linkLabelHelp.Name = "linkLabelHelp";
			this.linkLabelHelp.TabStop = true;
			this.linkLabelHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelHelp_LinkClicked);
			// 
			// buttonForget
			// 
			resources.ApplyResources(this.buttonForget, "buttonForget");
			this.buttonForget.Image = global::GALMETRA.DataManagement.DomainModel.Properties.Resources.delete_16;
			this.buttonForget.Name = "buttonForget";
			this.buttonForget.UseVisualStyleBackColor = true;
			this.buttonForget.Click += new System.EventHandler(this.ButtonForget_Click);
			// 
			// labelServerError
			// 
			this.labelServerError.AutoEllipsis = true;
			resources.ApplyResources(this.labelServerError, "labelServerError");
			this.labelServerError.ForeColor = System.Drawing.Color.Red;
			this.labelServerError.Name = "labelServerError";
			// 
			// panelDatabase
			// 
			this.panelDatabase.Controls.Add(this.label2);
			this.panelDatabase.Controls.Add(this.buttonRefreshDatabases);
			this.panelDatabase.Controls.Add(this.comboBoxDatabases);
			resources.ApplyResources(this.panelDatabase, "panelDatabase");
			this.panelDatabase.Name = "panelDatabase";
			// 
			// labelDatabaseError
			// 
			this.labelDatabaseError.AutoEllipsis = true;
			resources.ApplyResources(this.labelDatabaseError, "labelDatabaseError");
			this.labelDatabaseError.ForeColor = System.Drawing.Color.Red;
			this.labelDatabaseError.Name = "labelDatabaseError";
			// 
			// SQLServerConnectionView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelAuthenticationType);
			this.Controls.Add(this.labelDatabaseError);
			this.Controls.Add(this.panelDatabase);
			this.Controls.Add(this.labelServerError);
			this.Controls.Add(this.panelServers);
			this.Name = "SQLServerConnectionView";
			this.panelCredentials.ResumeLayout(false);
			this.panelCredentials.PerformLayout();
			this.panelAuthenticationType.ResumeLayout(false);
			this.panelAuthenticationType.PerformLayout();
			this.panelServers.ResumeLayout(false);
			this.panelServers.PerformLayout();
			this.panelDatabase.ResumeLayout(false);
			this.panelDatabase.PerformLayout();
			this.ResumeLayout(false);

		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBoxServers;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button buttonRefreshServers;
		private System.Windows.Forms.Panel panelCredentials;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox textBoxUserName;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.RadioButton radioButtonSQLServerAuthentication;
		private System.Windows.Forms.RadioButton radioButtonWindowsAuthentication;
		private System.Windows.Forms.Button buttonRefreshDatabases;
		private System.Windows.Forms.ComboBox comboBoxDatabases;
        private System.Windows.Forms.Panel panelAuthenticationType;
		private System.Windows.Forms.Label labelDatabaseError;
		private System.Windows.Forms.Panel panelDatabase;
		private System.Windows.Forms.Label labelServerError;
        private System.Windows.Forms.Panel panelServers;
        private System.Windows.Forms.Button buttonForget;
        private System.Windows.Forms.LinkLabel linkLabelHelp;
        #endregion
    }
}
