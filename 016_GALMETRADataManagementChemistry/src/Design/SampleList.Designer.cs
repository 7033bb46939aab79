namespace GALMETRA.DataManagement.Chemistry.Design
{
    partial class SampleList
    {

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelStations = new System.Windows.Forms.Panel();
            this.pageableGrid = new GALMETRA.DataManagement.Core.PageableGrid();
            this.toolStripPaging = new System.Windows.Forms.ToolStrip();
            this.labelSamples = new System.Windows.Forms.Label();
            this.ultraGridFilterUIProvider = new Infragistics.Win.SupportDialogs.FilterUIProvider.UltraGridFilterUIProvider(this.components);
            this.panelStations.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelStations
            // 
            this.panelStations.Controls.Add(this.pageableGrid);
            this.panelStations.Controls.Add(this.labelSamples);
            this.panelStations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelStations.Location = new System.Drawing.Point(0, 25);
            this.panelStations.Name = "panelStations";
            this.panelStations.Padding = new System.Windows.Forms.Padding(5);
            this.panelStations.Size = new System.Drawing.Size(294, 494);
            this.panelStations.TabIndex = 11;
            // 
            // pageableGrid
            // 
            this.pageableGrid.AutomaticPaging = false;
            this.pageableGrid.CurrentPage = -1;
            this.pageableGrid.DataTypeName = "dataGroup";
            this.pageableGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageableGrid.Location = new System.Drawing.Point(5, 18);
            this.pageableGrid.Name = "pageableGrid";
            this.pageableGrid.SelectedData = "dataGroupName";
            this.pageableGrid.ShowDataType = false;
            this.pageableGrid.ShowRowIdColumn = false;
            this.pageableGrid.ShowStatusStrip = false;
            this.pageableGrid.Size = new System.Drawing.Size(284, 471);
            this.pageableGrid.TabIndex = 9;
            this.pageableGrid.ToolStrip = this.toolStripPaging;
            this.pageableGrid.TotalPages = 0;
            // 
            // toolStripPaging
            // 
            this.toolStripPaging.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripPaging.Location = new System.Drawing.Point(0, 0);
            this.toolStripPaging.Name = "toolStripPaging";
            this.toolStripPaging.Size = new System.Drawing.Size(294, 25);
            this.toolStripPaging.TabIndex = 12;
            this.toolStripPaging.Text = "toolStrip1";
            // 
            // labelSamples
            // 
            this.labelSamples.AutoSize = true;
            this.labelSamples.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSamples.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelSamples.Location = new System.Drawing.Point(5, 5);
            this.labelSamples.Name = "labelSamples";
            this.labelSamples.Size = new System.Drawing.Size(47, 13);
            this.labelSamples.TabIndex = 8;
            this.labelSamples.Text = "Samples";
            // 
            // SampleList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelStations);
            this.Controls.Add(this.toolStripPaging);
            this.Name = "SampleList";
            this.Size = new System.Drawing.Size(294, 519);
            this.Load += new System.EventHandler(this.SampleList_Load);
            this.panelStations.ResumeLayout(false);
            this.panelStations.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
