using GALMETRA.Common.WinForms.Controls;

namespace GALMETRA.DataManagement.SceneViewerModule.Views
{
    partial class DefineSurfaceForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefineSurfaceForm));
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.ultraTreeSceneCrossSections = new Infragistics.Win.UltraWinTree.UltraTree();
            this.gridSizeControl = new GALMETRA.DataManagement.SceneViewerModule.Views.DefineGridSize();
            this.panelExtentOptions = new System.Windows.Forms.Panel();
            this.buttonSelectPolygon = new System.Windows.Forms.Button();
            this.textBoxPolygon = new System.Windows.Forms.TextBox();
            this.labelExtentOptions = new System.Windows.Forms.Label();
            this.comboBoxExtentOptions = new System.Windows.Forms.ComboBox();
            this.panelInterpolationMethod = new System.Windows.Forms.Panel();
            this.buttonInterpolationSettings = new System.Windows.Forms.Button();
            this.labelInterpolationMethod = new System.Windows.Forms.Label();
            this.comboBoxInterpolationMethods = new System.Windows.Forms.ComboBox();
            this.panelSurfaceFile = new System.Windows.Forms.Panel();
            this.textBoxSurfaceBaseName = new System.Windows.Forms.TextBox();
            this.labelSurfaceName = new System.Windows.Forms.Label();
            this.textBoxSurfaceFolder = new System.Windows.Forms.TextBox();
            this.labelFileName = new System.Windows.Forms.Label();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeSceneCrossSections)).BeginInit();
            this.panelExtentOptions.SuspendLayout();
            this.panelInterpolationMethod.SuspendLayout();
            this.panelSurfaceFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonOk);
            this.panelBottom.Controls.Add(this.buttonCancel);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.ultraTreeSceneCrossSections);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.gridSizeControl);
            this.splitContainer1.Panel2.Controls.Add(this.panelExtentOptions);
            this.splitContainer1.Panel2.Controls.Add(this.panelInterpolationMethod);
            this.splitContainer1.Panel2.Controls.Add(this.panelSurfaceFile);
            // 
            // ultraTreeSceneCrossSections
            // 
            this.ultraTreeSceneCrossSections.AllowDrop = true;
            resources.ApplyResources(this.ultraTreeSceneCrossSections, "ultraTreeSceneCrossSections");
            this.ultraTreeSceneCrossSections.Name = "ultraTreeSceneCrossSections";
            _override1.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            _override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
            this.ultraTreeSceneCrossSections.Override = _override1;
            this.ultraTreeSceneCrossSections.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.ultraTreeSceneCrossSections.SelectionBehavior = Infragistics.Win.UltraWinTree.SelectionBehavior.InsertMark;
            // 
            // gridSizeControl
            // 
            resources.ApplyResources(this.gridSizeControl, "gridSizeControl");
            this.gridSizeControl.CellHeight = 1D;
            this.gridSizeControl.CellWidth = 1D;
            this.gridSizeControl.GridExtentsEnabled = true;
            this.gridSizeControl.MaxRatioThreshold = 1.5D;
            this.gridSizeControl.MaxX = 1;
            this.gridSizeControl.MaxY = 1;
            this.gridSizeControl.MinX = 1;
            this.gridSizeControl.MinY = 1;
            this.gridSizeControl.Name = "gridSizeControl";
            this.gridSizeControl.NumberOfLayers = 1;
            this.gridSizeControl.OriginalMaxX = 0D;
            this.gridSizeControl.OriginalMaxY = 0D;
            // 
            // panelExtentOptions
            // 
            this.panelExtentOptions.Controls.Add(this.buttonSelectPolygon);
            this.panelExtentOptions.Controls.Add(this.textBoxPolygon);
            this.panelExtentOptions.Controls.Add(this.labelExtentOptions);
            this.panelExtentOptions.Controls.Add(this.comboBoxExtentOptions);
            resources.ApplyResources(this.panelExtentOptions, "panelExtentOptions");
            this.panelExtentOptions.Name = "panelExtentOptions";
            // 
            // buttonSelectPolygon
            // 
            this.buttonSelectPolygon.Image = global::GALMETRA.DataManagement.SceneViewerModule.Properties.Resources.navigate_right_16;
            resources.ApplyResources(this.buttonSelectPolygon, "buttonSelectPolygon");
            this.buttonSelectPolygon.Name = "buttonSelectPolygon";
            this.buttonSelectPolygon.UseVisualStyleBackColor = true;
            this.buttonSelectPolygon.Click += new System.EventHandler(this.ButtonSelectPolygon_Click);
            // 
            // textBoxPolygon
            // 
            this.textBoxPolygon.AllowDrop = true;
            resources.ApplyResources(this.textBoxPolygon, "textBoxPolygon");
            this.textBoxPolygon.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxPolygon.Name = "textBoxPolygon";
            this.textBoxPolygon.ReadOnly = true;
            // 
            // labelExtentOptions
            // 
            resources.ApplyResources(this.labelExtentOptions, "labelExtentOptions");
            this.labelExtentOptions.Name = "labelExtentOptions";
            // 
            // comboBoxExtentOptions
            // 
            this.comboBoxExtentOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxExtentOptions.FormattingEnabled = true;
            this.comboBoxExtentOptions.Items.AddRange(new object[] {
            resources.GetString("comboBoxExtentOptions.Items"),
            resources.GetString("comboBoxExtentOptions.Items1"),
            resources.GetString("comboBoxExtentOptions.Items2"),
            resources.GetString("comboBoxExtentOptions.Items3")});
            resources.ApplyResources(this.comboBoxExtentOptions, "comboBoxExtentOptions");
            this.comboBoxExtentOptions.Name = "comboBoxExtentOptions";
            this.comboBoxExtentOptions.SelectedIndexChanged += new System.EventHandler(this.ComboBoxExtentOptions_SelectedIndexChanged);
            // 
            // panelInterpolationMethod
            // 
            this.panelInterpolationMethod.Controls.Add(this.buttonInterpolationSettings);
            this.panelInterpolationMethod.Controls.Add(this.labelInterpolationMethod);
            this.panelInterpolationMethod.Controls.Add(this.comboBoxInterpolationMethods);
            resources.ApplyResources(this.panelInterpolationMethod, "panelInterpolationMethod");
            this.panelInterpolationMethod.Name = "panelInterpolationMethod";
            // 
            // buttonInterpolationSettings
            // 
            resources.ApplyResources(this.buttonInterpolationSettings, "buttonInterpolationSettings");
            this.buttonInterpolationSettings.Name = "buttonInterpolationSettings";
            this.buttonInterpolationSettings.UseVisualStyleBackColor = true;
            this.buttonInterpolationSettings.Click += new System.EventHandler(this.ButtonInterpolationSettings_Click);
            // 
            // labelInterpolationMethod
            // 
            resources.ApplyResources(this.labelInterpolationMethod, "labelInterpolationMethod");
            this.labelInterpolationMethod.Name = "labelInterpolationMethod";
            // 
            // comboBoxInterpolationMethods
            // 
            resources.ApplyResources(this.comboBoxInterpolationMethods, "comboBoxInterpolationMethods");
            this.comboBoxInterpolationMethods.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxInterpolationMethods.FormattingEnabled = true;
            this.comboBoxInterpolationMethods.Items.AddRange(new object[] {
            resources.GetString("comboBoxInterpolationMethods.Items"),
            resources.GetString("comboBoxInterpolationMethods.Items1")});
            this.comboBoxInterpolationMethods.Name = "comboBoxInterpolationMethods";
            // 
            // panelSurfaceFile
            // 
            this.panelSurfaceFile.Controls.Add(this.textBoxSurfaceBaseName);
            this.panelSurfaceFile.Controls.Add(this.labelSurfaceName);
            this.panelSurfaceFile.Controls.Add(this.textBoxSurfaceFolder);
            this.panelSurfaceFile.Controls.Add(this.labelFileName);
            this.panelSurfaceFile.Controls.Add(this.buttonBrowse);
            resources.ApplyResources(this.panelSurfaceFile, "panelSurfaceFile");
            this.panelSurfaceFile.Name = "panelSurfaceFile";
            // 
            // textBoxSurfaceBaseName
            // 
            resources.ApplyResources(this.textBoxSurfaceBaseName, "textBoxSurfaceBaseName");
            this.textBoxSurfaceBaseName.Name = "textBoxSurfaceBaseName";
            // 
            // labelSurfaceName
            // 
            resources.ApplyResources(this.labelSurfaceName, "labelSurfaceName");
            this.labelSurfaceName.Name = "labelSurfaceName";
            // 
            // textBoxSurfaceFolder
            // 
            resources.ApplyResources(this.textBoxSurfaceFolder, "textBoxSurfaceFolder");
            this.textBoxSurfaceFolder.Name = "textBoxSurfaceFolder";
            // 
            // labelFileName
            // 
            resources.ApplyResources(this.labelFileName, "labelFileName");
            this.labelFileName.Name = "labelFileName";
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Image = global::GALMETRA.DataManagement.SceneViewerModule.Properties.Resources.folder_16;
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
            // 
            // DefineSurfaceForm
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panelBottom);
            this.Name = "DefineSurfaceForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DefineSurfaceForm_FormClosing);
            this.Load += new System.EventHandler(this.DefineSurfaceForm_Load);
            this.panelBottom.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeSceneCrossSections)).EndInit();
            this.panelExtentOptions.ResumeLayout(false);
            this.panelExtentOptions.PerformLayout();
            this.panelInterpolationMethod.ResumeLayout(false);
            this.panelInterpolationMethod.PerformLayout();
            this.panelSurfaceFile.ResumeLayout(false);
            this.panelSurfaceFile.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTreeSceneCrossSections;
        private DefineGridSize gridSizeControl;
        private System.Windows.Forms.Label labelFileName;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.TextBox textBoxSurfaceFolder;
        private System.Windows.Forms.Panel panelSurfaceFile;
        private System.Windows.Forms.TextBox textBoxSurfaceBaseName;
        private System.Windows.Forms.Label labelSurfaceName;
        private System.Windows.Forms.Panel panelExtentOptions;
        private System.Windows.Forms.Label labelExtentOptions;
        private System.Windows.Forms.ComboBox comboBoxExtentOptions;
        private System.Windows.Forms.Button buttonSelectPolygon;
        private System.Windows.Forms.TextBox textBoxPolygon;
        private System.Windows.Forms.Panel panelInterpolationMethod;
        private System.Windows.Forms.Label labelInterpolationMethod;
        private System.Windows.Forms.ComboBox comboBoxInterpolationMethods;
        private System.Windows.Forms.Button buttonInterpolationSettings;
    }
}
