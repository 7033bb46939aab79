namespace GALMETRA.DataManagement.ExternalProgramsModule
{
    partial class ExternalProgramManager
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExternalProgramManager));
            this.splitContainerPrograms = new System.Windows.Forms.SplitContainer();
            this.imagedListBoxPrograms = new GALMETRA.DataManagement.Core.Controls.ImagedListBox();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.toolStripPrograms = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonAddProgram = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRemoveProgram = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonMoveProgramDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonMoveProgramUp = new System.Windows.Forms.ToolStripButton();
            this.panelProgramDetails = new System.Windows.Forms.Panel();
            this.textBoxProgramName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxProgramVisible = new System.Windows.Forms.CheckBox();
            this.checkBoxAdministrator = new System.Windows.Forms.CheckBox();
            this.textBoxProgramArgs = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.buttonBrowseForExe = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.textBoxExePath = new System.Windows.Forms.TextBox();
            this.panelAquaChem = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxAquaChemPath = new System.Windows.Forms.TextBox();
            this.buttonBrowseAquaChem = new System.Windows.Forms.Button();
            this.panelAquiferTest = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxAquiferTestPath = new System.Windows.Forms.TextBox();
            this.buttonBrowseAquiferTest = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerPrograms)).BeginInit();
            this.splitContainerPrograms.Panel1.SuspendLayout();
            this.splitContainerPrograms.Panel2.SuspendLayout();
            this.splitContainerPrograms.SuspendLayout();
            this.toolStripPrograms.SuspendLayout();
            this.panelProgramDetails.SuspendLayout();
            this.panelAquaChem.SuspendLayout();
            this.panelAquiferTest.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerPrograms
            // 
            resources.ApplyResources(this.splitContainerPrograms, "splitContainerPrograms");
            this.splitContainerPrograms.Name = "splitContainerPrograms";
            // 
            // splitContainerPrograms.Panel1
            // 
            this.splitContainerPrograms.Panel1.Controls.Add(this.imagedListBoxPrograms);
            this.splitContainerPrograms.Panel1.Controls.Add(this.toolStripPrograms);
            resources.ApplyResources(this.splitContainerPrograms.Panel1, "splitContainerPrograms.Panel1");
            // 
            // splitContainerPrograms.Panel2
            // 
            this.splitContainerPrograms.Panel2.Controls.Add(this.panelProgramDetails);
            // 
            // imagedListBoxPrograms
            // 
            resources.ApplyResources(this.imagedListBoxPrograms, "imagedListBoxPrograms");
            this.imagedListBoxPrograms.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.imagedListBoxPrograms.FormattingEnabled = true;
            this.imagedListBoxPrograms.ImageList = this.imageList;
            this.imagedListBoxPrograms.Name = "imagedListBoxPrograms";
            this.imagedListBoxPrograms.SelectedIndexChanged += new System.EventHandler(this.ImagedListBoxPrograms_SelectedIndexChanged);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "ok.png");
            this.imageList.Images.SetKeyName(1, "unknown.png");
            // 
            // toolStripPrograms
            // 
            this.toolStripPrograms.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripPrograms.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAddProgram,
            this.toolStripButtonRemoveProgram,
            this.toolStripSeparator1,
            this.toolStripButtonMoveProgramDown,
            this.toolStripButtonMoveProgramUp});
            resources.ApplyResources(this.toolStripPrograms, "toolStripPrograms");
            this.toolStripPrograms.Name = "toolStripPrograms";
            // 
            // toolStripButtonAddProgram
            // 
            this.toolStripButtonAddProgram.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddProgram.Image = global::GALMETRA.DataManagement.ExternalProgramsModule.Properties.Resources.add_16;
            resources.ApplyResources(this.toolStripButtonAddProgram, "toolStripButtonAddProgram");
            this.toolStripButtonAddProgram.Name = "toolStripButtonAddProgram";
            this.toolStripButtonAddProgram.Click += new System.EventHandler(this.ToolStripButtonAddProgram_Click);
            // 
            // toolStripButtonRemoveProgram
            // 
            this.toolStripButtonRemoveProgram.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRemoveProgram.Image = global::GALMETRA.DataManagement.ExternalProgramsModule.Properties.Resources.delete;
            resources.ApplyResources(this.toolStripButtonRemoveProgram, "toolStripButtonRemoveProgram");
            this.toolStripButtonRemoveProgram.Name = "toolStripButtonRemoveProgram";
            this.toolStripButtonRemoveProgram.Click += new System.EventHandler(this.ToolStripButtonRemoveProgram_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonMoveProgramDown
            // 
            this.toolStripButtonMoveProgramDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonMoveProgramDown.Image = global::GALMETRA.DataManagement.ExternalProgramsModule.Properties.Resources.arrow_down_blue;
            resources.ApplyResources(this.toolStripButtonMoveProgramDown, "toolStripButtonMoveProgramDown");
            this.toolStripButtonMoveProgramDown.Name = "toolStripButtonMoveProgramDown";
            this.toolStripButtonMoveProgramDown.Click += new System.EventHandler(this.ToolStripButtonMoveProgramDown_Click);
            // 
            // toolStripButtonMoveProgramUp
            // 
            this.toolStripButtonMoveProgramUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonMoveProgramUp.Image = global::GALMETRA.DataManagement.ExternalProgramsModule.Properties.Resources.arrow_up_blue;
            resources.ApplyResources(this.toolStripButtonMoveProgramUp, "toolStripButtonMoveProgramUp");
            this.toolStripButtonMoveProgramUp.Name = "toolStripButtonMoveProgramUp";
            this.toolStripButtonMoveProgramUp.Click += new System.EventHandler(this.ToolStripButtonMoveProgramUp_Click);
            // 
            // panelProgramDetails
            // 
            this.panelProgramDetails.Controls.Add(this.textBoxProgramName);
            this.panelProgramDetails.Controls.Add(this.label1);
            this.panelProgramDetails.Controls.Add(this.checkBoxProgramVisible);
            this.panelProgramDetails.Controls.Add(this.checkBoxAdministrator);
            this.panelProgramDetails.Controls.Add(this.textBoxProgramArgs);
            this.panelProgramDetails.Controls.Add(this.label14);
            this.panelProgramDetails.Controls.Add(this.buttonBrowseForExe);
            this.panelProgramDetails.Controls.Add(this.label13);
            this.panelProgramDetails.Controls.Add(this.textBoxExePath);
            resources.ApplyResources(this.panelProgramDetails, "panelProgramDetails");
            this.panelProgramDetails.Name = "panelProgramDetails";
            // 
            // textBoxProgramName
            // 
            resources.ApplyResources(this.textBoxProgramName, "textBoxProgramName");
            this.textBoxProgramName.Name = "textBoxProgramName";
            this.textBoxProgramName.TextChanged += new System.EventHandler(this.TextBoxProgramName_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // checkBoxProgramVisible
            // 
            resources.ApplyResources(this.checkBoxProgramVisible, "checkBoxProgramVisible");
            this.checkBoxProgramVisible.Checked = true;
            this.checkBoxProgramVisible.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxProgramVisible.Name = "checkBoxProgramVisible";
            this.checkBoxProgramVisible.UseVisualStyleBackColor = true;
            this.checkBoxProgramVisible.CheckedChanged += new System.EventHandler(this.CheckBoxProgramVisible_CheckedChanged);
            // 
            // checkBoxAdministrator
            // 
            resources.ApplyResources(this.checkBoxAdministrator, "checkBoxAdministrator");
            this.checkBoxAdministrator.Name = "checkBoxAdministrator";
            this.checkBoxAdministrator.UseVisualStyleBackColor = true;
            this.checkBoxAdministrator.CheckedChanged += new System.EventHandler(this.CheckBoxAdministrator_CheckedChanged);
            // 
            // textBoxProgramArgs
            // 
            resources.ApplyResources(this.textBoxProgramArgs, "textBoxProgramArgs");
            this.textBoxProgramArgs.Name = "textBoxProgramArgs";
            this.textBoxProgramArgs.TextChanged += new System.EventHandler(this.TextBoxProgramArgs_TextChanged);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // buttonBrowseForExe
            // 
            resources.ApplyResources(this.buttonBrowseForExe, "buttonBrowseForExe");
            this.buttonBrowseForExe.Image = global::GALMETRA.DataManagement.ExternalProgramsModule.Properties.Resources.folder_16;
            this.buttonBrowseForExe.Name = "buttonBrowseForExe";
            this.buttonBrowseForExe.UseVisualStyleBackColor = true;
            this.buttonBrowseForExe.Click += new System.EventHandler(this.ButtonBrowseForExe_Click);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // textBoxExePath
            // 
            resources.ApplyResources(this.textBoxExePath, "textBoxExePath");
            this.textBoxExePath.Name = "textBoxExePath";
            this.textBoxExePath.ReadOnly = true;
            // 
            // panelAquaChem
            // 
            this.panelAquaChem.Controls.Add(this.label2);
            this.panelAquaChem.Controls.Add(this.textBoxAquaChemPath);
            this.panelAquaChem.Controls.Add(this.buttonBrowseAquaChem);
            resources.ApplyResources(this.panelAquaChem, "panelAquaChem");
            this.panelAquaChem.Name = "panelAquaChem";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textBoxAquaChemPath
            // 
            resources.ApplyResources(this.textBoxAquaChemPath, "textBoxAquaChemPath");
            this.textBoxAquaChemPath.Name = "textBoxAquaChemPath";
            // 
            // buttonBrowseAquaChem
            // 
            resources.ApplyResources(this.buttonBrowseAquaChem, "buttonBrowseAquaChem");
            this.buttonBrowseAquaChem.Image = global::GALMETRA.DataManagement.ExternalProgramsModule.Properties.Resources.folder_16;
            this.buttonBrowseAquaChem.Name = "buttonBrowseAquaChem";
            this.buttonBrowseAquaChem.UseVisualStyleBackColor = true;
            this.buttonBrowseAquaChem.Click += new System.EventHandler(this.ButtonBrowseAquaChem_Click);
            // 
            // panelAquiferTest
            // 
            this.panelAquiferTest.Controls.Add(this.label3);
            this.panelAquiferTest.Controls.Add(this.textBoxAquiferTestPath);
            this.panelAquiferTest.Controls.Add(this.buttonBrowseAquiferTest);
            resources.ApplyResources(this.panelAquiferTest, "panelAquiferTest");
            this.panelAquiferTest.Name = "panelAquiferTest";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textBoxAquiferTestPath
            // 
            resources.ApplyResources(this.textBoxAquiferTestPath, "textBoxAquiferTestPath");
            this.textBoxAquiferTestPath.Name = "textBoxAquiferTestPath";
            // 
            // buttonBrowseAquiferTest
            // 
            resources.ApplyResources(this.buttonBrowseAquiferTest, "buttonBrowseAquiferTest");
            this.buttonBrowseAquiferTest.Image = global::GALMETRA.DataManagement.ExternalProgramsModule.Properties.Resources.folder_16;
            this.buttonBrowseAquiferTest.Name = "buttonBrowseAquiferTest";
            this.buttonBrowseAquiferTest.UseVisualStyleBackColor = true;
            this.buttonBrowseAquiferTest.Click += new System.EventHandler(this.ButtonBrowseAquiferTest_Click);
            // 
            // ExternalProgramManager
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerPrograms);
            this.Controls.Add(this.panelAquiferTest);
            this.Controls.Add(this.panelAquaChem);
            this.Name = "ExternalProgramManager";
            this.Load += new System.EventHandler(this.ExternalProgramManager_Load);
            this.splitContainerPrograms.Panel1.ResumeLayout(false);
            this.splitContainerPrograms.Panel1.PerformLayout();
            this.splitContainerPrograms.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerPrograms)).EndInit();
            this.splitContainerPrograms.ResumeLayout(false);
            this.toolStripPrograms.ResumeLayout(false);
            this.toolStripPrograms.PerformLayout();
            this.panelProgramDetails.ResumeLayout(false);
            this.panelProgramDetails.PerformLayout();
            this.panelAquaChem.ResumeLayout(false);
            this.panelAquaChem.PerformLayout();
            this.panelAquiferTest.ResumeLayout(false);
            this.panelAquiferTest.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.SplitContainer splitContainerPrograms;
        private GALMETRA.DataManagement.Core.Controls.ImagedListBox imagedListBoxPrograms;
        private System.Windows.Forms.ToolStrip toolStripPrograms;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddProgram;
        private System.Windows.Forms.ToolStripButton toolStripButtonRemoveProgram;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonMoveProgramDown;
        private System.Windows.Forms.ToolStripButton toolStripButtonMoveProgramUp;
        private System.Windows.Forms.Panel panelProgramDetails;
        private System.Windows.Forms.CheckBox checkBoxProgramVisible;
        private System.Windows.Forms.CheckBox checkBoxAdministrator;
        private System.Windows.Forms.TextBox textBoxProgramArgs;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Button buttonBrowseForExe;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox textBoxExePath;
        private System.Windows.Forms.TextBox textBoxProgramName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Panel panelAquaChem;
        private System.Windows.Forms.Panel panelAquiferTest;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxAquaChemPath;
        private System.Windows.Forms.Button buttonBrowseAquaChem;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxAquiferTestPath;
        private System.Windows.Forms.Button buttonBrowseAquiferTest;
    }
}
