namespace GALMETRA.DataManagement.OnlineSharing
{
    partial class ProjectSettingsControl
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectSettingsControl));
            this.panelGeneral = new System.Windows.Forms.Panel();
            this.panelGeneralLogoMain = new System.Windows.Forms.Panel();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.panelGeneralLogoRight = new System.Windows.Forms.Panel();
            this.buttonClearLogo = new System.Windows.Forms.Button();
            this.buttonBrowseLogo = new System.Windows.Forms.Button();
            this.panelGeneralLogoLeft = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.panelGeneralName = new System.Windows.Forms.Panel();
            this.panelGeneralNameMain = new System.Windows.Forms.Panel();
            this.textBoxContact = new System.Windows.Forms.TextBox();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.textBoxProjectName = new System.Windows.Forms.TextBox();
            this.panelGeneralNameLeft = new System.Windows.Forms.Panel();
            this.labelContact = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelGeneral.SuspendLayout();
            this.panelGeneralLogoMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.panelGeneralLogoRight.SuspendLayout();
            this.panelGeneralLogoLeft.SuspendLayout();
            this.panelGeneralName.SuspendLayout();
            this.panelGeneralNameMain.SuspendLayout();
            this.panelGeneralNameLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelGeneral
            // 
            this.panelGeneral.Controls.Add(this.panelGeneralLogoMain);
            this.panelGeneral.Controls.Add(this.panelGeneralLogoRight);
            this.panelGeneral.Controls.Add(this.panelGeneralLogoLeft);
            this.panelGeneral.Controls.Add(this.panelGeneralName);
            resources.ApplyResources(this.panelGeneral, "panelGeneral");
            this.panelGeneral.Name = "panelGeneral";
            // 
            // panelGeneralLogoMain
            // 
            this.panelGeneralLogoMain.Controls.Add(this.pictureBoxLogo);
            resources.ApplyResources(this.panelGeneralLogoMain, "panelGeneralLogoMain");
            this.panelGeneralLogoMain.Name = "panelGeneralLogoMain";
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pictureBoxLogo, "pictureBoxLogo");
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.TabStop = false;
            this.pictureBoxLogo.Resize += new System.EventHandler(this.PictureBoxLogo_Resize);
            // 
            // panelGeneralLogoRight
            // 
            this.panelGeneralLogoRight.Controls.Add(this.buttonClearLogo);
            this.panelGeneralLogoRight.Controls.Add(this.buttonBrowseLogo);
            resources.ApplyResources(this.panelGeneralLogoRight, "panelGeneralLogoRight");
            this.panelGeneralLogoRight.Name = "panelGeneralLogoRight";
            // 
            // buttonClearLogo
            // 
            resources.ApplyResources(this.buttonClearLogo, "buttonClearLogo");
            this.buttonClearLogo.Name = "buttonClearLogo";
            this.buttonClearLogo.UseVisualStyleBackColor = true;
            this.buttonClearLogo.Click += new System.EventHandler(this.ButtonClearLogo_Click);
            // 
            // buttonBrowseLogo
            // 
            resources.ApplyResources(this.buttonBrowseLogo, "buttonBrowseLogo");
            this.buttonBrowseLogo.Name = "buttonBrowseLogo";
            this.toolTip.SetToolTip(this.buttonBrowseLogo, resources.GetString("buttonBrowseLogo.ToolTip"));
            this.buttonBrowseLogo.UseVisualStyleBackColor = true;
            this.buttonBrowseLogo.Click += new System.EventHandler(this.ButtonLogo_Click);
            // 
            // panelGeneralLogoLeft
            // 
            this.panelGeneralLogoLeft.Controls.Add(this.label3);
            resources.ApplyResources(this.panelGeneralLogoLeft, "panelGeneralLogoLeft");
            this.panelGeneralLogoLeft.Name = "panelGeneralLogoLeft";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // panelGeneralName
            // 
            this.panelGeneralName.Controls.Add(this.panelGeneralNameMain);
            this.panelGeneralName.Controls.Add(this.panelGeneralNameLeft);
            resources.ApplyResources(this.panelGeneralName, "panelGeneralName");
            this.panelGeneralName.Name = "panelGeneralName";
            // 
            // panelGeneralNameMain
            // 
            this.panelGeneralNameMain.Controls.Add(this.textBoxContact);
            this.panelGeneralNameMain.Controls.Add(this.textBoxDescription);
            this.panelGeneralNameMain.Controls.Add(this.textBoxProjectName);
            resources.ApplyResources(this.panelGeneralNameMain, "panelGeneralNameMain");
            this.panelGeneralNameMain.Name = "panelGeneralNameMain";
            // 
            // textBoxContact
            // 
            resources.ApplyResources(this.textBoxContact, "textBoxContact");
            this.textBoxContact.Name = "textBoxContact";
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.Name = "textBoxDescription";
            // 
            // textBoxProjectName
            // 
            resources.ApplyResources(this.textBoxProjectName, "textBoxProjectName");
            this.textBoxProjectName.Name = "textBoxProjectName";
            // 
            // panelGeneralNameLeft
            // 
            this.panelGeneralNameLeft.Controls.Add(this.labelContact);
            this.panelGeneralNameLeft.Controls.Add(this.label4);
            this.panelGeneralNameLeft.Controls.Add(this.label1);
            resources.ApplyResources(this.panelGeneralNameLeft, "panelGeneralNameLeft");
            this.panelGeneralNameLeft.Name = "panelGeneralNameLeft";
            // 
            // labelContact
            // 
            resources.ApplyResources(this.labelContact, "labelContact");
            this.labelContact.Name = "labelContact";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "jpg";
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // ProjectSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelGeneral);
            this.Name = "ProjectSettingsControl";
            this.panelGeneral.ResumeLayout(false);
            this.panelGeneralLogoMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.panelGeneralLogoRight.ResumeLayout(false);
            this.panelGeneralLogoLeft.ResumeLayout(false);
            this.panelGeneralName.ResumeLayout(false);
            this.panelGeneralNameMain.ResumeLayout(false);
            this.panelGeneralNameMain.PerformLayout();
            this.panelGeneralNameLeft.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        private System.Windows.Forms.Panel panelGeneral;
        private System.Windows.Forms.Panel panelGeneralLogoMain;
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private System.Windows.Forms.Panel panelGeneralLogoRight;
        private System.Windows.Forms.Button buttonBrowseLogo;
        private System.Windows.Forms.Panel panelGeneralLogoLeft;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.Label labelContact;
        private System.Windows.Forms.Panel panelGeneralName;
        private System.Windows.Forms.Panel panelGeneralNameMain;
        private System.Windows.Forms.TextBox textBoxProjectName;
        private System.Windows.Forms.Panel panelGeneralNameLeft;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TextBox textBoxContact;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button buttonClearLogo;
        #endregion
    }
}
