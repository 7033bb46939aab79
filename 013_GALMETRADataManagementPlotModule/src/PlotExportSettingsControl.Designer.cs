namespace GALMETRA.DataManagement.PlotModule
{
    partial class PlotExportSettingsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel panelImages;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.RadioButton radioButtonPerPlot;
        private System.Windows.Forms.RadioButton radioButtonPerPage;
        private System.Windows.Forms.Panel panelPlots;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.RadioButton radioButtonCollection;
        private System.Windows.Forms.RadioButton radioButtonSingle;
        private System.Windows.Forms.RadioButton radioButtonPage;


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
            this.panelImages = new System.Windows.Forms.Panel();
            this.label14 = new System.Windows.Forms.Label();
            this.radioButtonPerPlot = new System.Windows.Forms.RadioButton();
            this.radioButtonPerPage = new System.Windows.Forms.RadioButton();
            this.panelPlots = new System.Windows.Forms.Panel();
            this.label15 = new System.Windows.Forms.Label();
            this.radioButtonCollection = new System.Windows.Forms.RadioButton();
            this.radioButtonSingle = new System.Windows.Forms.RadioButton();
            this.radioButtonPage = new System.Windows.Forms.RadioButton();
            this.panelImages.SuspendLayout();
            this.panelPlots.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelImages
            // 
            this.panelImages.Controls.Add(this.label14);
            this.panelImages.Controls.Add(this.radioButtonPerPlot);
            this.panelImages.Controls.Add(this.radioButtonPerPage);
            this.panelImages.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelImages.Location = new System.Drawing.Point(0, 127);
            this.panelImages.Name = "panelImages";
            this.panelImages.Size = new System.Drawing.Size(166, 70);
            this.panelImages.TabIndex = 15;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label14.Location = new System.Drawing.Point(21, 6);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(79, 13);
            this.label14.TabIndex = 7;
            this.label14.Text = "Plots per image";
            // 
            // radioButtonPerPlot
            // 
            this.radioButtonPerPlot.AutoSize = true;
            this.radioButtonPerPlot.Checked = true;
            this.radioButtonPerPlot.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonPerPlot.Location = new System.Drawing.Point(36, 24);
            this.radioButtonPerPlot.Name = "radioButtonPerPlot";
            this.radioButtonPerPlot.Size = new System.Drawing.Size(114, 17);
            this.radioButtonPerPlot.TabIndex = 0;
            this.radioButtonPerPlot.TabStop = true;
            this.radioButtonPerPlot.Text = "One image per plot";
            this.radioButtonPerPlot.UseVisualStyleBackColor = true;
            // 
            // radioButtonPerPage
            // 
            this.radioButtonPerPage.AutoSize = true;
            this.radioButtonPerPage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonPerPage.Location = new System.Drawing.Point(36, 47);
            this.radioButtonPerPage.Name = "radioButtonPerPage";
            this.radioButtonPerPage.Size = new System.Drawing.Size(121, 17);
            this.radioButtonPerPage.TabIndex = 1;
            this.radioButtonPerPage.Text = "One image per page";
            this.radioButtonPerPage.UseVisualStyleBackColor = true;
            // 
            // panelPlots
            // 
            this.panelPlots.Controls.Add(this.label15);
            this.panelPlots.Controls.Add(this.radioButtonCollection);
            this.panelPlots.Controls.Add(this.radioButtonSingle);
            this.panelPlots.Controls.Add(this.radioButtonPage);
            this.panelPlots.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPlots.Location = new System.Drawing.Point(0, 27);
            this.panelPlots.Name = "panelPlots";
            this.panelPlots.Size = new System.Drawing.Size(166, 100);
            this.panelPlots.TabIndex = 14;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label15.Location = new System.Drawing.Point(21, 11);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(74, 13);
            this.label15.TabIndex = 6;
            this.label15.Text = "Plots to export";
            // 
            // radioButtonCollection
            // 
            this.radioButtonCollection.AutoSize = true;
            this.radioButtonCollection.Checked = true;
            this.radioButtonCollection.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonCollection.Location = new System.Drawing.Point(36, 77);
            this.radioButtonCollection.Name = "radioButtonCollection";
            this.radioButtonCollection.Size = new System.Drawing.Size(124, 17);
            this.radioButtonCollection.TabIndex = 2;
            this.radioButtonCollection.TabStop = true;
            this.radioButtonCollection.Text = "Whole plot collection";
            this.radioButtonCollection.UseVisualStyleBackColor = true;
            this.radioButtonCollection.CheckedChanged += new System.EventHandler(this.RadioButtonPlots_CheckedChanged);
            // 
            // radioButtonSingle
            // 
            this.radioButtonSingle.AutoSize = true;
            this.radioButtonSingle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonSingle.Location = new System.Drawing.Point(36, 31);
            this.radioButtonSingle.Name = "radioButtonSingle";
            this.radioButtonSingle.Size = new System.Drawing.Size(75, 17);
            this.radioButtonSingle.TabIndex = 0;
            this.radioButtonSingle.Text = "Active plot";
            this.radioButtonSingle.UseVisualStyleBackColor = true;
            this.radioButtonSingle.CheckedChanged += new System.EventHandler(this.RadioButtonPlots_CheckedChanged);
            // 
            // radioButtonPage
            // 
            this.radioButtonPage.AutoSize = true;
            this.radioButtonPage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonPage.Location = new System.Drawing.Point(36, 54);
            this.radioButtonPage.Name = "radioButtonPage";
            this.radioButtonPage.Size = new System.Drawing.Size(86, 17);
            this.radioButtonPage.TabIndex = 1;
            this.radioButtonPage.Text = "Current page";
            this.radioButtonPage.UseVisualStyleBackColor = true;
            this.radioButtonPage.CheckedChanged += new System.EventHandler(this.RadioButtonPlots_CheckedChanged);
            // 
            // PlotExportSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.panelImages);
            this.Controls.Add(this.panelPlots);
            this.MinimumSize = new System.Drawing.Size(166, 170);
            this.Name = "PlotExportSettingsControl";
            this.Size = new System.Drawing.Size(166, 197);
            this.Controls.SetChildIndex(this.panelPlots, 0);
            this.Controls.SetChildIndex(this.panelImages, 0);
            this.panelImages.ResumeLayout(false);
            this.panelImages.PerformLayout();
            this.panelPlots.ResumeLayout(false);
            this.panelPlots.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
