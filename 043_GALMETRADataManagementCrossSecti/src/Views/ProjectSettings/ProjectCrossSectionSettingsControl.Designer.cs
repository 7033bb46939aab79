namespace GALMETRA.DataManagement.CrossSectionViewer.Views.ProjectSettings
{
    partial class ProjectCrossSectionSettingsControl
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
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageAxes = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.gridVerticalAxis = new System.Windows.Forms.PropertyGrid();
            this.label1 = new System.Windows.Forms.Label();
            this.gridHorizontalAxis = new System.Windows.Forms.PropertyGrid();
            this.label2 = new System.Windows.Forms.Label();
            this.tabPageTopology = new System.Windows.Forms.TabPage();
            this.gridTopology = new System.Windows.Forms.PropertyGrid();
            this.tabPageLegend = new System.Windows.Forms.TabPage();
            this.gridLegend = new System.Windows.Forms.PropertyGrid();
            this.buttonApply = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.tabPageAxes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabPageTopology.SuspendLayout();
            this.tabPageLegend.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabPageAxes);
            this.tabControl.Controls.Add(this.tabPageTopology);
            this.tabControl.Controls.Add(this.tabPageLegend);
            this.tabControl.Location = new System.Drawing.Point(3, 3);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(540, 353);
            this.tabControl.TabIndex = 0;
            // 
            // tabPageAxes
            // 
            this.tabPageAxes.Controls.Add(this.splitContainer1);
            this.tabPageAxes.Location = new System.Drawing.Point(4, 22);
            this.tabPageAxes.Name = "tabPageAxes";
            this.tabPageAxes.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAxes.Size = new System.Drawing.Size(532, 327);
            this.tabPageAxes.TabIndex = 0;
            this.tabPageAxes.Text = "Axes";
            this.tabPageAxes.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.gridVerticalAxis);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.gridHorizontalAxis);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Size = new System.Drawing.Size(526, 321);
            this.splitContainer1.SplitterDistance = 231;
            this.splitContainer1.TabIndex = 3;
            // 
            // gridVerticalAxis
            // 
            this.gridVerticalAxis.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridVerticalAxis.LineColor = System.Drawing.SystemColors.ControlDark;
            this.gridVerticalAxis.Location = new System.Drawing.Point(0, 19);
            this.gridVerticalAxis.Name = "gridVerticalAxis";
            this.gridVerticalAxis.Size = new System.Drawing.Size(231, 302);
            this.gridVerticalAxis.TabIndex = 10;
            this.gridVerticalAxis.ToolbarVisible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(3);
            this.label1.Size = new System.Drawing.Size(69, 19);
            this.label1.TabIndex = 1;
            this.label1.Text = "Vertical axis";
            // 
            // gridHorizontalAxis
            // 
            this.gridHorizontalAxis.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridHorizontalAxis.LineColor = System.Drawing.SystemColors.ControlDark;
            this.gridHorizontalAxis.Location = new System.Drawing.Point(0, 19);
            this.gridHorizontalAxis.Name = "gridHorizontalAxis";
            this.gridHorizontalAxis.Size = new System.Drawing.Size(291, 302);
            this.gridHorizontalAxis.TabIndex = 11;
            this.gridHorizontalAxis.ToolbarVisible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(3);
            this.label2.Size = new System.Drawing.Size(81, 19);
            this.label2.TabIndex = 2;
            this.label2.Text = "Horizontal axis";
            // 
            // tabPageTopology
            // 
            this.tabPageTopology.Controls.Add(this.gridTopology);
            this.tabPageTopology.Location = new System.Drawing.Point(4, 22);
            this.tabPageTopology.Name = "tabPageTopology";
            this.tabPageTopology.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTopology.Size = new System.Drawing.Size(532, 327);
            this.tabPageTopology.TabIndex = 1;
            this.tabPageTopology.Text = "Topology";
            this.tabPageTopology.UseVisualStyleBackColor = true;
            // 
            // gridTopology
            // 
            this.gridTopology.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridTopology.LineColor = System.Drawing.SystemColors.ControlDark;
            this.gridTopology.Location = new System.Drawing.Point(3, 3);
            this.gridTopology.Name = "gridTopology";
            this.gridTopology.Size = new System.Drawing.Size(526, 321);
            this.gridTopology.TabIndex = 12;
            this.gridTopology.ToolbarVisible = false;
            // 
            // tabPageLegend
            // 
            this.tabPageLegend.Controls.Add(this.gridLegend);
            this.tabPageLegend.Location = new System.Drawing.Point(4, 22);
            this.tabPageLegend.Name = "tabPageLegend";
            this.tabPageLegend.Size = new System.Drawing.Size(532, 327);
            this.tabPageLegend.TabIndex = 2;
            this.tabPageLegend.Text = "Legend";
            this.tabPageLegend.UseVisualStyleBackColor = true;
            // 
            // gridLegend
            // 
            this.gridLegend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridLegend.LineColor = System.Drawing.SystemColors.ControlDark;
            this.gridLegend.Location = new System.Drawing.Point(0, 0);
            this.gridLegend.Name = "gridLegend";
            this.gridLegend.Size = new System.Drawing.Size(532, 327);
            this.gridLegend.TabIndex = 13;
            this.gridLegend.ToolbarVisible = false;
            // 
            // buttonApply
            // 
            this.buttonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonApply.Location = new System.Drawing.Point(350, 358);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(186, 23);
            this.buttonApply.TabIndex = 0;
            this.buttonApply.Text = "Update open cross sections";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.ButtonApply_Click);
            // 
            // ProjectCrossSectionSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.tabControl);
            this.Name = "ProjectCrossSectionSettingsControl";
            this.Size = new System.Drawing.Size(546, 388);
            this.Load += new System.EventHandler(this.ProjectCrossSectionSettingsControl_Load);
            this.tabControl.ResumeLayout(false);
            this.tabPageAxes.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tabPageTopology.ResumeLayout(false);
            this.tabPageLegend.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageAxes;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tabPageTopology;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PropertyGrid gridVerticalAxis;
        private System.Windows.Forms.PropertyGrid gridHorizontalAxis;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.PropertyGrid gridTopology;
        private System.Windows.Forms.TabPage tabPageLegend;
        private System.Windows.Forms.PropertyGrid gridLegend;
    }
}
