namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    partial class MigrateStep
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageSample;
        private System.Windows.Forms.TabPage tabPageAnalysis;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridSamples;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridAnalysis;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel labelStatus;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar;
        private System.Windows.Forms.ToolStripStatusLabel labelTotalRecords;
        private System.Windows.Forms.ToolStripStatusLabel labelNumberOfRecords;
        private Infragistics.Win.SupportDialogs.FilterUIProvider.UltraGridFilterUIProvider ultraGridFilterUIProvider;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MigrateStep));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageSample = new System.Windows.Forms.TabPage();
            this.ultraGridSamples = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.tabPageAnalysis = new System.Windows.Forms.TabPage();
            this.ultraGridAnalysis = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.labelStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.labelTotalRecords = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelNumberOfRecords = new System.Windows.Forms.ToolStripStatusLabel();
            this.ultraGridFilterUIProvider = new Infragistics.Win.SupportDialogs.FilterUIProvider.UltraGridFilterUIProvider(this.components);
            this.tabControl.SuspendLayout();
            this.tabPageSample.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridSamples)).BeginInit();
            this.tabPageAnalysis.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridAnalysis)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageSample);
            this.tabControl.Controls.Add(this.tabPageAnalysis);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.TabControl_SelectedIndexChanged);
            // 
            // tabPageSample
            // 
            this.tabPageSample.Controls.Add(this.ultraGridSamples);
            resources.ApplyResources(this.tabPageSample, "tabPageSample");
            this.tabPageSample.Name = "tabPageSample";
            this.tabPageSample.UseVisualStyleBackColor = true;
            // 
            // ultraGridSamples
            // 
            resources.ApplyResources(this.ultraGridSamples, "ultraGridSamples");
            this.ultraGridSamples.Name = "ultraGridSamples";
            this.ultraGridSamples.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.UltraGrid_InitializeLayout);
            // 
            // tabPageAnalysis
            // 
            this.tabPageAnalysis.Controls.Add(this.ultraGridAnalysis);
            resources.ApplyResources(this.tabPageAnalysis, "tabPageAnalysis");
            this.tabPageAnalysis.Name = "tabPageAnalysis";
            this.tabPageAnalysis.UseVisualStyleBackColor = true;
            // 
            // ultraGridAnalysis
            // 
            resources.ApplyResources(this.ultraGridAnalysis, "ultraGridAnalysis");
            this.ultraGridAnalysis.Name = "ultraGridAnalysis";
            this.ultraGridAnalysis.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.UltraGrid_InitializeLayout);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labelStatus,
            this.toolStripProgressBar,
            this.labelTotalRecords,
            this.labelNumberOfRecords});
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.SizingGrip = false;
            // 
            // labelStatus
            // 
            this.labelStatus.Name = "labelStatus";
            resources.ApplyResources(this.labelStatus, "labelStatus");
            // 
            // toolStripProgressBar
            // 
            this.toolStripProgressBar.Name = "toolStripProgressBar";
            resources.ApplyResources(this.toolStripProgressBar, "toolStripProgressBar");
            this.toolStripProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // labelTotalRecords
            // 
            resources.ApplyResources(this.labelTotalRecords, "labelTotalRecords");
            this.labelTotalRecords.Name = "labelTotalRecords";
            // 
            // labelNumberOfRecords
            // 
            resources.ApplyResources(this.labelNumberOfRecords, "labelNumberOfRecords");
            this.labelNumberOfRecords.Name = "labelNumberOfRecords";
            // 
            // MigrateStep
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.statusStrip);
            this.Name = "MigrateStep";
            this.tabControl.ResumeLayout(false);
            this.tabPageSample.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridSamples)).EndInit();
            this.tabPageAnalysis.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridAnalysis)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
