namespace GALMETRA.DataManagement.ProjectManager
{
    partial class ProjectDetailsView
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectDetailsView));
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxProjectName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBoxPathWarning = new System.Windows.Forms.PictureBox();
            this.textBoxProjectLocation = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.browserDialogProjectPath = new System.Windows.Forms.FolderBrowserDialog();
            this.toolTipPath = new System.Windows.Forms.ToolTip(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxMaterialSpecification = new System.Windows.Forms.ComboBox();
            this.projectionSelector = new GALMETRA.DataManagement.Projection.Design.ProjectionSelector();
            this.pictureBoxNameError = new System.Windows.Forms.PictureBox();
            this.toolTipName = new System.Windows.Forms.ToolTip(this.components);
            this.panelName = new System.Windows.Forms.Panel();
            this.labelExistingProject = new System.Windows.Forms.Label();
            this.panelMatSpec = new System.Windows.Forms.Panel();
            this.labelSceneViewerWarning = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPathWarning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNameError)).BeginInit();
            this.panelMatSpec.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxProjectName
            // 
            resources.ApplyResources(this.textBoxProjectName, "textBoxProjectName");
            this.textBoxProjectName.Name = "textBoxProjectName";
            this.textBoxProjectName.TextChanged += new System.EventHandler(this.TextBoxProjectName_TextChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // pictureBoxPathWarning
            // 
            resources.ApplyResources(this.pictureBoxPathWarning, "pictureBoxPathWarning");
            this.pictureBoxPathWarning.Name = "pictureBoxPathWarning";
            this.pictureBoxPathWarning.TabStop = false;
            // 
            // textBoxProjectLocation
            // 
            resources.ApplyResources(this.textBoxProjectLocation, "textBoxProjectLocation");
            this.textBoxProjectLocation.Name = "textBoxProjectLocation";
            this.textBoxProjectLocation.TextChanged += new System.EventHandler(this.TextBoxProjectLocation_TextChanged);
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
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
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // comboBoxMaterialSpecification
            // 
            resources.ApplyResources(this.comboBoxMaterialSpecification, "comboBoxMaterialSpecification");
            this.comboBoxMaterialSpecification.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMaterialSpecification.FormattingEnabled = true;
            this.comboBoxMaterialSpecification.Name = "comboBoxMaterialSpecification";
            // 
            // projectionSelector
            // 
            resources.ApplyResources(this.projectionSelector, "projectionSelector");
            this.projectionSelector.EnableLocalOption = true;
            this.projectionSelector.Name = "projectionSelector";
            this.projectionSelector.CoordinateSystemChanged += new System.EventHandler(this.ProjectionSelector_CoordinateSystemChanged);
            // 
            // pictureBoxNameError
            // 
            this.pictureBoxNameError.Image = global::GALMETRA.DataManagement.ProjectManager.Properties.Resources.error_16;
            resources.ApplyResources(this.pictureBoxNameError, "pictureBoxNameError");
            this.pictureBoxNameError.Name = "pictureBoxNameError";
            this.pictureBoxNameError.TabStop = false;
            // 
            // toolTipName
            // 
            this.toolTipName.AutoPopDelay = 5000;
            this.toolTipName.InitialDelay = 0;
            this.toolTipName.IsBalloon = true;
            this.toolTipName.ReshowDelay = 100;
            this.toolTipName.Tag = "The database already has a project with this name. ";
            this.toolTipName.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            this.toolTipName.ToolTipTitle = "Folder Exists";
            // 
            // panelName
            // 
            resources.ApplyResources(this.panelName, "panelName");
            this.panelName.Name = "panelName";
            // 
            // labelExistingProject
            // 
            this.labelExistingProject.AutoEllipsis = true;
            resources.ApplyResources(this.labelExistingProject, "labelExistingProject");
            this.labelExistingProject.Name = "labelExistingProject";
            // 
            // panelMatSpec
            // 
            this.panelMatSpec.Controls.Add(this.label2);
            this.panelMatSpec.Controls.Add(this.comboBoxMaterialSpecification);
            resources.ApplyResources(this.panelMatSpec, "panelMatSpec");
            this.panelMatSpec.Name = "panelMatSpec";
            // 
            // labelSceneViewerWarning
            // 
            this.labelSceneViewerWarning.AutoEllipsis = true;
            resources.ApplyResources(this.labelSceneViewerWarning, "labelSceneViewerWarning");
            this.labelSceneViewerWarning.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelSceneViewerWarning.Name = "labelSceneViewerWarning";
            // 
            // ProjectDetailsView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelSceneViewerWarning);
            this.Controls.Add(this.projectionSelector);
            this.Controls.Add(this.labelExistingProject);
            this.Controls.Add(this.panelMatSpec);
            this.Controls.Add(this.pictureBoxNameError);
            this.Controls.Add(this.pictureBoxPathWarning);
            this.Controls.Add(this.textBoxProjectLocation);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBoxProjectName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panelName);
            this.Name = "ProjectDetailsView";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPathWarning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNameError)).EndInit();
            this.panelMatSpec.ResumeLayout(false);
            this.panelMatSpec.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxProjectName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBoxPathWarning;
        private System.Windows.Forms.TextBox textBoxProjectLocation;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.FolderBrowserDialog browserDialogProjectPath;
        private System.Windows.Forms.ToolTip toolTipPath;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxMaterialSpecification;
        private GALMETRA.DataManagement.Projection.Design.ProjectionSelector projectionSelector;
        private System.Windows.Forms.PictureBox pictureBoxNameError;
        private System.Windows.Forms.ToolTip toolTipName;
        private System.Windows.Forms.Panel panelName;
        private System.Windows.Forms.Label labelExistingProject;
        private System.Windows.Forms.Panel panelMatSpec;
        private System.Windows.Forms.Label labelSceneViewerWarning;
    }
}
