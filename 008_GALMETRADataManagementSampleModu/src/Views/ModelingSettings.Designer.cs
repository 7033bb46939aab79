namespace GALMETRA.DataManagement.SampleModule.Views
{
    partial class ModelingSettings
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

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModelingSettings));
            this.panelSpecies = new System.Windows.Forms.Panel();
            this.ultraGridSpecies = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxComment = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.buttonImport = new System.Windows.Forms.ToolStripButton();
            this.dropdownDatabases = new System.Windows.Forms.ToolStripComboBox();
            this.buttonSaveChanges = new System.Windows.Forms.ToolStripButton();
            this.buttonDeleteDatabase = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonAutoMapParameters = new System.Windows.Forms.ToolStripButton();
            this.buttonDefault = new System.Windows.Forms.ToolStripButton();
            this.panelSpecies.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridSpecies)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSpecies
            // 
            this.panelSpecies.Controls.Add(this.ultraGridSpecies);
            this.panelSpecies.Controls.Add(this.label4);
            this.panelSpecies.Controls.Add(this.textBoxComment);
            this.panelSpecies.Controls.Add(this.label2);
            this.panelSpecies.Controls.Add(this.toolStrip);
            resources.ApplyResources(this.panelSpecies, "panelSpecies");
            this.panelSpecies.Name = "panelSpecies";
            // 
            // ultraGridSpecies
            // 
            this.ultraGridSpecies.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.ultraGridSpecies.DisplayLayout.Override.FilterRowAppearance = appearance1;
            this.ultraGridSpecies.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ultraGridSpecies.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
            this.ultraGridSpecies.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            resources.ApplyResources(this.ultraGridSpecies, "ultraGridSpecies");
            this.ultraGridSpecies.Name = "ultraGridSpecies";
            this.ultraGridSpecies.ClickCell += new Infragistics.Win.UltraWinGrid.ClickCellEventHandler(this.UltraGridSpecies_ClickCell);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textBoxComment
            // 
            resources.ApplyResources(this.textBoxComment, "textBoxComment");
            this.textBoxComment.Name = "textBoxComment";
            this.textBoxComment.TextChanged += new System.EventHandler(this.TextBoxComment_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonImport,
            this.dropdownDatabases,
            this.buttonSaveChanges,
            this.buttonDeleteDatabase,
            this.toolStripSeparator1,
            this.buttonAutoMapParameters,
            this.buttonDefault});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // buttonImport
            // 
            this.buttonImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonImport.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.document_into_16;
            resources.ApplyResources(this.buttonImport, "buttonImport");
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Click += new System.EventHandler(this.ButtonNewDatabase_Click);
            // 
            // dropdownDatabases
            // 
            this.dropdownDatabases.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dropdownDatabases.Name = "dropdownDatabases";
            resources.ApplyResources(this.dropdownDatabases, "dropdownDatabases");
            this.dropdownDatabases.SelectedIndexChanged += new System.EventHandler(this.ComboBoxDatabase_SelectedIndexChanged);
            // 
            // buttonSaveChanges
            // 
            this.buttonSaveChanges.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonSaveChanges.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.floppy_disk_16;
            resources.ApplyResources(this.buttonSaveChanges, "buttonSaveChanges");
            this.buttonSaveChanges.Name = "buttonSaveChanges";
            this.buttonSaveChanges.Click += new System.EventHandler(this.ButtonSave_Click);
            // 
            // buttonDeleteDatabase
            // 
            this.buttonDeleteDatabase.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonDeleteDatabase.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.delete_16;
            resources.ApplyResources(this.buttonDeleteDatabase, "buttonDeleteDatabase");
            this.buttonDeleteDatabase.Name = "buttonDeleteDatabase";
            this.buttonDeleteDatabase.Click += new System.EventHandler(this.ButtonDelete_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // buttonAutoMapParameters
            // 
            this.buttonAutoMapParameters.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAutoMapParameters.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.pieces_16;
            resources.ApplyResources(this.buttonAutoMapParameters, "buttonAutoMapParameters");
            this.buttonAutoMapParameters.Name = "buttonAutoMapParameters";
            this.buttonAutoMapParameters.Click += new System.EventHandler(this.ButtonAutoMap_Click);
            // 
            // buttonDefault
            // 
            this.buttonDefault.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonDefault.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.ok_16;
            resources.ApplyResources(this.buttonDefault, "buttonDefault");
            this.buttonDefault.Name = "buttonDefault";
            this.buttonDefault.Click += new System.EventHandler(this.ButtonMakeDefault_Click);
            // 
            // ModelingSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelSpecies);
            this.Name = "ModelingSettings";
            this.Load += new System.EventHandler(this.ModelingSettings_Load);
            this.panelSpecies.ResumeLayout(false);
            this.panelSpecies.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridSpecies)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelSpecies;
        private System.Windows.Forms.Label label4;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridSpecies;
        private System.Windows.Forms.TextBox textBoxComment;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton buttonImport;
        private System.Windows.Forms.ToolStripComboBox dropdownDatabases;
        private System.Windows.Forms.ToolStripButton buttonDeleteDatabase;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton buttonAutoMapParameters;
        private System.Windows.Forms.ToolStripButton buttonDefault;
        private System.Windows.Forms.ToolStripButton buttonSaveChanges;
        private System.Windows.Forms.Label label2;
    }
}
