namespace GALMETRA.DataManagement.CrossSectionViewer.Views.Editors
{
    partial class LineEditor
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
            this.propertyGridLine = new System.Windows.Forms.PropertyGrid();
            this.toolStripStation = new System.Windows.Forms.ToolStrip();
            this.buttonAssignWellElevation = new System.Windows.Forms.ToolStripButton();
            this.buttonSurface = new System.Windows.Forms.ToolStripButton();
            this.labelStation = new System.Windows.Forms.Label();
            this.toolStripStation.SuspendLayout();
            this.SuspendLayout();
            // 
            // propertyGridLine
            // 
            this.propertyGridLine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridLine.LineColor = System.Drawing.SystemColors.ControlDark;
            this.propertyGridLine.Location = new System.Drawing.Point(0, 46);
            this.propertyGridLine.Name = "propertyGridLine";
            this.propertyGridLine.Size = new System.Drawing.Size(260, 404);
            this.propertyGridLine.TabIndex = 10;
            this.propertyGridLine.ToolbarVisible = false;
            this.propertyGridLine.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PropertyGridStation_PropertyValueChanged);
            // 
            // toolStripStation
            // 
            this.toolStripStation.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripStation.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonAssignWellElevation,
            this.buttonSurface});
            this.toolStripStation.Location = new System.Drawing.Point(0, 21);
            this.toolStripStation.Name = "toolStripStation";
            this.toolStripStation.Size = new System.Drawing.Size(260, 25);
            this.toolStripStation.TabIndex = 9;
            this.toolStripStation.Text = "toolStrip1";
            // 
            // buttonAssignWellElevation
            // 
            this.buttonAssignWellElevation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAssignWellElevation.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.pin2_blue_16;
            this.buttonAssignWellElevation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonAssignWellElevation.Name = "buttonAssignWellElevation";
            this.buttonAssignWellElevation.Size = new System.Drawing.Size(23, 22);
            this.buttonAssignWellElevation.Text = "Reset to well elevations";
            this.buttonAssignWellElevation.Click += new System.EventHandler(this.ButtonAssignWellElevation_Click);
            // 
            // buttonSurface
            // 
            this.buttonSurface.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonSurface.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.surface_16;
            this.buttonSurface.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonSurface.Name = "buttonSurface";
            this.buttonSurface.Size = new System.Drawing.Size(23, 22);
            this.buttonSurface.Text = "Drape over surface";
            this.buttonSurface.Click += new System.EventHandler(this.ButtonSurface_Click);
            // 
            // labelStation
            // 
            this.labelStation.AutoSize = true;
            this.labelStation.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelStation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStation.Location = new System.Drawing.Point(0, 0);
            this.labelStation.Name = "labelStation";
            this.labelStation.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.labelStation.Size = new System.Drawing.Size(90, 21);
            this.labelStation.TabIndex = 8;
            this.labelStation.Text = "Surface line";
            // 
            // LineEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.propertyGridLine);
            this.Controls.Add(this.toolStripStation);
            this.Controls.Add(this.labelStation);
            this.Name = "LineEditor";
            this.Size = new System.Drawing.Size(260, 450);
            this.toolStripStation.ResumeLayout(false);
            this.toolStripStation.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PropertyGrid propertyGridLine;
        private System.Windows.Forms.ToolStrip toolStripStation;
        private System.Windows.Forms.ToolStripButton buttonAssignWellElevation;
        private System.Windows.Forms.Label labelStation;
        private System.Windows.Forms.ToolStripButton buttonSurface;
    }
}
