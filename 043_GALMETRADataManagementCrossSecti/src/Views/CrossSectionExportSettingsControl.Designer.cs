namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// Control for export cross sections
    /// </summary>
    public partial class CrossSectionExportSettingsControl
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this.panelCrossSections = new System.Windows.Forms.Panel();
            this.listBoxCrossSections = new System.Windows.Forms.CheckedListBox();
            this.radioButtonMultipleCrossSections = new System.Windows.Forms.RadioButton();
            this.checkBoxUseCurrentZoom = new System.Windows.Forms.CheckBox();
            this.radioButtonCurrentCrossSection = new System.Windows.Forms.RadioButton();
            this.entryExaggeration = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.checkBoxSpecifyExaggeration = new System.Windows.Forms.CheckBox();
            this.panelCrossSections.SuspendLayout();
            this.SuspendLayout();
            //
            // panelCrossSections
            //
            this.panelCrossSections.Controls.Add(this.listBoxCrossSections);
            this.panelCrossSections.Controls.Add(this.radioButtonMultipleCrossSections);
            this.panelCrossSections.Controls.Add(this.checkBoxUseCurrentZoom);
            this.panelCrossSections.Controls.Add(this.radioButtonCurrentCrossSection);
            this.panelCrossSections.Controls.Add(this.entryExaggeration);
            this.panelCrossSections.Controls.Add(this.checkBoxSpecifyExaggeration);
            this.panelCrossSections.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCrossSections.Location = new System.Drawing.Point(0, 27);
            this.panelCrossSections.MinimumSize = new System.Drawing.Size(259, 150);
            this.panelCrossSections.Name = "panelCrossSections";
            this.panelCrossSections.Padding = new System.Windows.Forms.Padding(10);
            this.panelCrossSections.Size = new System.Drawing.Size(293, 191);
            this.panelCrossSections.TabIndex = 4;
            //
            // listBoxCrossSections
            //
            this.listBoxCrossSections.CheckOnClick = true;
            this.listBoxCrossSections.Dock = System.Windows.Forms.DockStyle.Top;
            this.listBoxCrossSections.FormattingEnabled = true;
            this.listBoxCrossSections.Location = new System.Drawing.Point(10, 118);
            this.listBoxCrossSections.Name = "listBoxCrossSections";
            this.listBoxCrossSections.Size = new System.Drawing.Size(273, 64);
            this.listBoxCrossSections.TabIndex = 4;
            //
            // radioButtonMultipleCrossSections
            //
            this.radioButtonMultipleCrossSections.AutoSize = true;
            this.radioButtonMultipleCrossSections.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioButtonMultipleCrossSections.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonMultipleCrossSections.Location = new System.Drawing.Point(10, 96);
            this.radioButtonMultipleCrossSections.Name = "radioButtonMultipleCrossSections";
            this.radioButtonMultipleCrossSections.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.radioButtonMultipleCrossSections.Size = new System.Drawing.Size(273, 22);
            this.radioButtonMultipleCrossSections.TabIndex = 1;
            this.radioButtonMultipleCrossSections.TabStop = true;
            this.radioButtonMultipleCrossSections.Text = "Selected cross sections";
            this.radioButtonMultipleCrossSections.UseVisualStyleBackColor = true;
            //
            // checkBoxUseCurrentZoom
            //
            this.checkBoxUseCurrentZoom.AutoSize = true;
            this.checkBoxUseCurrentZoom.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkBoxUseCurrentZoom.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxUseCurrentZoom.Location = new System.Drawing.Point(10, 74);
            this.checkBoxUseCurrentZoom.Name = "checkBoxUseCurrentZoom";
            this.checkBoxUseCurrentZoom.Padding = new System.Windows.Forms.Padding(15, 0, 0, 5);
            this.checkBoxUseCurrentZoom.Size = new System.Drawing.Size(273, 22);
            this.checkBoxUseCurrentZoom.TabIndex = 3;
            this.checkBoxUseCurrentZoom.Text = "Use current zoom and pan settings";
            this.checkBoxUseCurrentZoom.UseVisualStyleBackColor = true;
            this.checkBoxUseCurrentZoom.Visible = false;
            //
            // radioButtonCurrentCrossSection
            //
            this.radioButtonCurrentCrossSection.AutoSize = true;
            this.radioButtonCurrentCrossSection.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioButtonCurrentCrossSection.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonCurrentCrossSection.Location = new System.Drawing.Point(10, 47);
            this.radioButtonCurrentCrossSection.Name = "radioButtonCurrentCrossSection";
            this.radioButtonCurrentCrossSection.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.radioButtonCurrentCrossSection.Size = new System.Drawing.Size(273, 27);
            this.radioButtonCurrentCrossSection.TabIndex = 0;
            this.radioButtonCurrentCrossSection.TabStop = true;
            this.radioButtonCurrentCrossSection.Text = "Current cross section";
            this.radioButtonCurrentCrossSection.UseVisualStyleBackColor = true;
            this.radioButtonCurrentCrossSection.CheckedChanged += new System.EventHandler(this.RadioButtonCurrentCrossSection_CheckedChanged);
            //
            // entryExaggeration
            //
            this.entryExaggeration.Dock = System.Windows.Forms.DockStyle.Top;
            this.entryExaggeration.Enabled = false;
            this.entryExaggeration.IntegerOnly = false;
            this.entryExaggeration.Location = new System.Drawing.Point(10, 27);
            this.entryExaggeration.Max = 50D;
            this.entryExaggeration.MaximumSize = new System.Drawing.Size(100, 23);
            this.entryExaggeration.Min = 1D;
            this.entryExaggeration.Name = "entryExaggeration";
            this.entryExaggeration.Nullable = false;
            this.entryExaggeration.Size = new System.Drawing.Size(100, 20);
            this.entryExaggeration.TabIndex = 6;
            this.entryExaggeration.Text = "1";
            //
            // checkBoxSpecifyExaggeration
            //
            this.checkBoxSpecifyExaggeration.AutoSize = true;
            this.checkBoxSpecifyExaggeration.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkBoxSpecifyExaggeration.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxSpecifyExaggeration.Location = new System.Drawing.Point(10, 10);
            this.checkBoxSpecifyExaggeration.Name = "checkBoxSpecifyExaggeration";
            this.checkBoxSpecifyExaggeration.Size = new System.Drawing.Size(273, 17);
            this.checkBoxSpecifyExaggeration.TabIndex = 5;
            this.checkBoxSpecifyExaggeration.Text = "Specify exaggeration";
            this.checkBoxSpecifyExaggeration.UseVisualStyleBackColor = true;
            this.checkBoxSpecifyExaggeration.CheckedChanged += new System.EventHandler(this.CheckBoxSpecifyExaggeration_CheckedChanged);
            //
            // CrossSectionExportSettingsControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.panelCrossSections);
            this.Name = "CrossSectionExportSettingsControl";
            this.Size = new System.Drawing.Size(293, 218);
            this.Load += new System.EventHandler(this.CrossSectionExportSettingsControl_Load);
            this.Controls.SetChildIndex(this.panelCrossSections, 0);
            this.panelCrossSections.ResumeLayout(false);
            this.panelCrossSections.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code

        private System.Windows.Forms.Panel panelCrossSections;
        private System.Windows.Forms.CheckedListBox listBoxCrossSections;
        private System.Windows.Forms.RadioButton radioButtonMultipleCrossSections;
        private System.Windows.Forms.CheckBox checkBoxUseCurrentZoom;
        private System.Windows.Forms.RadioButton radioButtonCurrentCrossSection;
        private System.Windows.Forms.CheckBox checkBoxSpecifyExaggeration;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryExaggeration;
        private System.ComponentModel.IContainer components;
    }
}
