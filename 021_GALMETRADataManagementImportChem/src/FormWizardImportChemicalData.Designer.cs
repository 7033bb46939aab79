
namespace GALMETRA.DataManagement.ImportChemicalData
{
    partial class FormWizardImportChemicalData
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormWizardImportChemicalData));
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonPrevious = new System.Windows.Forms.Button();
            this.panelClient = new System.Windows.Forms.Panel();
            this.userControlValidateData1 = new UserControlValidateData();
            this.userControlSelectDataSource1 = new userControlSelectDataSource();
            this.userControlDataMapping1 = new UserControlDataMapping();
            this.panelBottom.SuspendLayout();
            this.panelClient.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Name = "panelLeft";
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Controls.Add(this.buttonHelp);
            this.panelBottom.Controls.Add(this.buttonNext);
            this.panelBottom.Controls.Add(this.buttonPrevious);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonNext
            // 
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonPrevious
            // 
            resources.ApplyResources(this.buttonPrevious, "buttonPrevious");
            this.buttonPrevious.Name = "buttonPrevious";
            this.buttonPrevious.UseVisualStyleBackColor = true;
            this.buttonPrevious.Click += new System.EventHandler(this.buttonPrevious_Click);
            // 
            // panelClient
            // 
            this.panelClient.Controls.Add(this.userControlValidateData1);
            this.panelClient.Controls.Add(this.userControlSelectDataSource1);
            this.panelClient.Controls.Add(this.userControlDataMapping1);
            resources.ApplyResources(this.panelClient, "panelClient");
            this.panelClient.Name = "panelClient";
            // 
            // userControlValidateData1
            // 
            this.userControlValidateData1.Cursor = System.Windows.Forms.Cursors.Default;
            this.userControlValidateData1.FileData = null;
            this.userControlValidateData1.DataMappingFormat = null;
            this.userControlValidateData1.ZALNEVEXProjectFile = null;
            resources.ApplyResources(this.userControlValidateData1, "userControlValidateData1");
            this.userControlValidateData1.LogErrors = null;
            this.userControlValidateData1.Name = "userControlValidateData1";
            this.userControlValidateData1.ProjectID = null;
            this.userControlValidateData1.Tag = "3";
            // 
            // userControlSelectDataSource1
            // 
            resources.ApplyResources(this.userControlSelectDataSource1, "userControlSelectDataSource1");
            this.userControlSelectDataSource1.MinimumSize = new System.Drawing.Size(608, 400);
            this.userControlSelectDataSource1.Name = "userControlSelectDataSource1";
            this.userControlSelectDataSource1.ProjectID = null;
            this.userControlSelectDataSource1.Tag = "1";
            // 
            // userControlDataMapping1
            // 
            this.userControlDataMapping1.Cursor = System.Windows.Forms.Cursors.Default;
            this.userControlDataMapping1.FileData = null;
            this.userControlDataMapping1.DataMappingFormat = null;
            resources.ApplyResources(this.userControlDataMapping1, "userControlDataMapping1");
            this.userControlDataMapping1.LogErrors = null;
            this.userControlDataMapping1.Name = "userControlDataMapping1";
            this.userControlDataMapping1.ProjectID = null;
            this.userControlDataMapping1.Tag = "2";
            // 
            // FormWizardImportChemicalData
            // 
            this.AcceptButton = this.buttonNext;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelClient);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.panelBottom);
            this.Name = "FormWizardImportChemicalData";
            this.Load += new System.EventHandler(this.FormWizardImportChemicalData_Load);
            this.panelBottom.ResumeLayout(false);
            this.panelClient.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Panel panelClient;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonPrevious;
        private UserControlDataMapping userControlDataMapping1;
        private userControlSelectDataSource userControlSelectDataSource1;
        private UserControlValidateData userControlValidateData1;
    }
}
