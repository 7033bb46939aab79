namespace GALMETRA.DataManagement.DomainModel.Views.CloudSQLConnectionView
{
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinEditors;
    using System.Windows.Forms;

    partial class CloudSQLConnectionView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CloudSQLConnectionView));
            label_serverName = new System.Windows.Forms.Label();
            button_testConnection = new Button();
            label_DatabaseName = new System.Windows.Forms.Label();
            label_Port = new System.Windows.Forms.Label();
            comboBox_AuthenticationType = new System.Windows.Forms.ComboBox();
            label_Authentication = new System.Windows.Forms.Label();
            checkBox_EditFullConnectionString = new CheckBox();
            ultraTextEditor_ServerName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ultraTextEditor_Port = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ultraTextEditor_DatabaseName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ultraTextEditor_FullConnectionString = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ultraPanel_SQLServerCredentials = new Infragistics.Win.Misc.UltraPanel();
            label_SQLServerCredentials = new System.Windows.Forms.Label();
            ultraTextEditor_Pass = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ultraTextEditor_UserName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            label_UserName = new System.Windows.Forms.Label();
            label_Pass = new System.Windows.Forms.Label();
            ultraLabel_ConnectionStringErrorMessage = new Infragistics.Win.Misc.UltraLabel();
            ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)ultraTextEditor_ServerName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraTextEditor_Port).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraTextEditor_DatabaseName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraTextEditor_FullConnectionString).BeginInit();
            ultraPanel_SQLServerCredentials.ClientArea.SuspendLayout();
            ultraPanel_SQLServerCredentials.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ultraTextEditor_Pass).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraTextEditor_UserName).BeginInit();
            SuspendLayout();
            // 
            // label_serverName
            // 
            resources.ApplyResources(label_serverName, "label_serverName");
            label_serverName.Name = "label_serverName";
            // 
            // button_testConnection
            // 
            resources.ApplyResources(button_testConnection, "button_testConnection");
            button_testConnection.Name = "button_testConnection";
            button_testConnection.UseVisualStyleBackColor = true;
            button_testConnection.Click += Button_testConnection_Click;
            // 
            // label_DatabaseName
            // 
            resources.ApplyResources(label_DatabaseName, "label_DatabaseName");
            label_DatabaseName.Name = "label_DatabaseName";
            // 
            // label_Port
            // 
            resources.ApplyResources(label_Port, "label_Port");
            label_Port.Name = "label_Port";
            // 
            // comboBox_AuthenticationType
            // 
            comboBox_AuthenticationType.FormattingEnabled = true;
            comboBox_AuthenticationType.Items.AddRange(new object[] { resources.GetString("comboBox_AuthenticationType.Items") });
            resources.ApplyResources(comboBox_AuthenticationType, "comboBox_AuthenticationType");
            comboBox_AuthenticationType.Name = "comboBox_AuthenticationType";
            // 
            // label_Authentication
            // 
            resources.ApplyResources(label_Authentication, "label_Authentication");
            label_Authentication.Name = "label_Authentication";
            // 
            // checkBox_EditFullConnectionString
            // 
            resources.ApplyResources(checkBox_EditFullConnectionString, "checkBox_EditFullConnectionString");
            checkBox_EditFullConnectionString.Name = "checkBox_EditFullConnectionString";
            checkBox_EditFullConnectionString.UseVisualStyleBackColor = true;
            checkBox_EditFullConnectionString.CheckedChanged += CheckBox_EditFullConnectionString_CheckedChanged;
            // 
            // ultraTextEditor_ServerName
            // 
            resources.ApplyResources(ultraTextEditor_ServerName, "ultraTextEditor_ServerName");
            ultraTextEditor_ServerName.Name = "ultraTextEditor_ServerName";
            ultraTextEditor_ServerName.TextChanged += UltraTextEditor_ServerName_TextChanged;
            // 
            // ultraTextEditor_Port
            // 
            resources.ApplyResources(ultraTextEditor_Port, "ultraTextEditor_Port");
            ultraTextEditor_Port.Name = "ultraTextEditor_Port";
            ultraTextEditor_Port.TextChanged += UltraTextEditor_Port_TextChanged;
            // 
            // ultraTextEditor_DatabaseName
            // 
            resources.ApplyResources(ultraTextEditor_DatabaseName, "ultraTextEditor_DatabaseName");
            ultraTextEditor_DatabaseName.Name = "ultraTextEditor_DatabaseName";
            ultraTextEditor_DatabaseName.TextChanged += UltraTextEditor_DatabaseName_TextChanged;
            // 
            // ultraTextEditor_FullConnectionString
            // 
            resources.ApplyResources(ultraTextEditor_FullConnectionString, "ultraTextEditor_FullConnectionString");
            ultraTextEditor_FullConnectionString.Name = "ultraTextEditor_FullConnectionString";
            ultraTextEditor_FullConnectionString.TextChanged += UltraTextEditor_FullConnectionString_TextChanged;
            // 
            // ultraPanel_SQLServerCredentials
            // 
            // 
            // ultraPanel_SQLServerCredentials.ClientArea
            // 
            ultraPanel_SQLServerCredentials.ClientArea.Controls.Add(label_SQLServerCredentials);
            ultraPanel_SQLServerCredentials.ClientArea.Controls.Add(ultraTextEditor_Pass);
            ultraPanel_SQLServerCredentials.ClientArea.Controls.Add(ultraTextEditor_UserName);
            ultraPanel_SQLServerCredentials.ClientArea.Controls.Add(label_UserName);
            ultraPanel_SQLServerCredentials.ClientArea.Controls.Add(label_Pass);
            resources.ApplyResources(ultraPanel_SQLServerCredentials, "ultraPanel_SQLServerCredentials");
            ultraPanel_SQLServerCredentials.Name = "ultraPanel_SQLServerCredentials";
            // 
            // label_SQLServerCredentials
            // 
            resources.ApplyResources(label_SQLServerCredentials, "label_SQLServerCredentials");
            label_SQLServerCredentials.Name = "label_SQLServerCredentials";
            // 
            // ultraTextEditor_Pass
            // 
            resources.ApplyResources(ultraTextEditor_Pass, "ultraTextEditor_Pass");
            ultraTextEditor_Pass.Name = "ultraTextEditor_Pass";
            ultraTextEditor_Pass.Nullable = false;
            ultraTextEditor_Pass.PasswordChar = '*';
            ultraTextEditor_Pass.TextChanged += UltraTextEditor_Pass_TextChanged;
            // 
            // ultraTextEditor_UserName
            // 
            resources.ApplyResources(ultraTextEditor_UserName, "ultraTextEditor_UserName");
            ultraTextEditor_UserName.Name = "ultraTextEditor_UserName";
            ultraTextEditor_UserName.Nullable = false;
            ultraTextEditor_UserName.TextChanged += UltraTextEditor_UserName_TextChanged;
            // 
            // label_UserName
            // 
            resources.ApplyResources(label_UserName, "label_UserName");
            label_UserName.Name = "label_UserName";
            // 
            // label_Pass
            // 
            resources.ApplyResources(label_Pass, "label_Pass");
            label_Pass.Name = "label_Pass";
            // 
            // ultraLabel_ConnectionStringErrorMessage
            // 
            resources.ApplyResources(ultraLabel_ConnectionStringErrorMessage, "ultraLabel_ConnectionStringErrorMessage");
            ultraLabel_ConnectionStringErrorMessage.Name = "ultraLabel_ConnectionStringErrorMessage";
            // 
            // ultraLabel2
            // 
            resources.ApplyResources(ultraLabel2, "ultraLabel2");
            ultraLabel2.Name = "ultraLabel2";
            // 
            // CloudSQLConnectionView
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(ultraLabel2);
            Controls.Add(ultraLabel_ConnectionStringErrorMessage);
            Controls.Add(ultraPanel_SQLServerCredentials);
            Controls.Add(ultraTextEditor_FullConnectionString);
            Controls.Add(ultraTextEditor_DatabaseName);
            Controls.Add(ultraTextEditor_Port);
            Controls.Add(ultraTextEditor_ServerName);
            Controls.Add(checkBox_EditFullConnectionString);
            Controls.Add(label_Authentication);
            Controls.Add(comboBox_AuthenticationType);
            Controls.Add(label_Port);
            Controls.Add(label_DatabaseName);
            Controls.Add(button_testConnection);
            Controls.Add(label_serverName);
            Name = "CloudSQLConnectionView";
            ((System.ComponentModel.ISupportInitialize)ultraTextEditor_ServerName).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraTextEditor_Port).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraTextEditor_DatabaseName).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraTextEditor_FullConnectionString).EndInit();
            ultraPanel_SQLServerCredentials.ClientArea.ResumeLayout(false);
            ultraPanel_SQLServerCredentials.ClientArea.PerformLayout();
            ultraPanel_SQLServerCredentials.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ultraTextEditor_Pass).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraTextEditor_UserName).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
        private System.Windows.Forms.Label label_serverName;
        private Button button_testConnection;
        private System.Windows.Forms.Label label_DatabaseName;
        private System.Windows.Forms.Label label_Port;
        private System.Windows.Forms.ComboBox comboBox_AuthenticationType;
        private System.Windows.Forms.Label label_Authentication;
        private CheckBox checkBox_EditFullConnectionString;
        private UltraTextEditor ultraTextEditor_ServerName;
        private UltraTextEditor ultraTextEditor_Port;
        private UltraTextEditor ultraTextEditor_DatabaseName;
        private UltraTextEditor ultraTextEditor_FullConnectionString;
        private UltraPanel ultraPanel_SQLServerCredentials;
        private UltraTextEditor ultraTextEditor_Pass;
        private UltraTextEditor ultraTextEditor_UserName;
        private System.Windows.Forms.Label label_UserName;
        private System.Windows.Forms.Label label_Pass;
        private System.Windows.Forms.Label label_SQLServerCredentials;
        private UltraLabel ultraLabel_ConnectionStringErrorMessage;
        private UltraLabel ultraLabel2;
    }
}
