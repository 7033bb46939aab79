namespace GALMETRA.DataManagement.SceneViewerModule
{
    partial class ElevationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElevationForm));
            this.radioButtonConstant = new System.Windows.Forms.RadioButton();
            this.numericUpDownElevation = new System.Windows.Forms.NumericUpDown();
            this.radioButtonDrape = new System.Windows.Forms.RadioButton();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.dialogButtonStripManager1 = new GALMETRA.Common.Controls.DialogButtonStripManager(this.components);
            this.listBoxSurfaces = new System.Windows.Forms.ListBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioButtonUseSource = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownElevation)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioButtonConstant
            // 
            this.radioButtonConstant.AutoSize = true;
            this.radioButtonConstant.Location = new System.Drawing.Point(10, 39);
            this.radioButtonConstant.Name = "radioButtonConstant";
            this.radioButtonConstant.Size = new System.Drawing.Size(144, 17);
            this.radioButtonConstant.TabIndex = 1;
            this.radioButtonConstant.TabStop = true;
            this.radioButtonConstant.Text = "Specified elevation value";
            this.radioButtonConstant.UseVisualStyleBackColor = true;
            this.radioButtonConstant.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // numericUpDownElevation
            // 
            this.numericUpDownElevation.Location = new System.Drawing.Point(36, 62);
            this.numericUpDownElevation.Name = "numericUpDownElevation";
            this.numericUpDownElevation.Size = new System.Drawing.Size(120, 20);
            this.numericUpDownElevation.TabIndex = 2;
            this.numericUpDownElevation.ValueChanged += new System.EventHandler(this.NumericUpDownElevation_ValueChanged);
            // 
            // radioButtonDrape
            // 
            this.radioButtonDrape.AutoSize = true;
            this.radioButtonDrape.Location = new System.Drawing.Point(10, 96);
            this.radioButtonDrape.Name = "radioButtonDrape";
            this.radioButtonDrape.Size = new System.Drawing.Size(116, 17);
            this.radioButtonDrape.TabIndex = 3;
            this.radioButtonDrape.TabStop = true;
            this.radioButtonDrape.Text = "Drape over surface";
            this.radioButtonDrape.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 310);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(284, 33);
            this.flowLayoutPanel1.TabIndex = 5;
            // 
            // dialogButtonStripManager1
            // 
            this.dialogButtonStripManager1.ButtonPanel = this.flowLayoutPanel1;
            this.dialogButtonStripManager1.UseAcceptButton = true;
            this.dialogButtonStripManager1.UseCancelButton = true;
            this.dialogButtonStripManager1.OkClicked += new System.EventHandler(this.DialogButtonStripManager1_OkClicked);
            this.dialogButtonStripManager1.CancelClicked += new System.EventHandler(this.DialogButtonStripManager1_CancelClicked);
            // 
            // listBoxSurfaces
            // 
            this.listBoxSurfaces.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxSurfaces.FormattingEnabled = true;
            this.listBoxSurfaces.Location = new System.Drawing.Point(36, 119);
            this.listBoxSurfaces.Name = "listBoxSurfaces";
            this.listBoxSurfaces.Size = new System.Drawing.Size(236, 173);
            this.listBoxSurfaces.TabIndex = 4;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radioButtonUseSource);
            this.panel1.Controls.Add(this.radioButtonConstant);
            this.panel1.Controls.Add(this.numericUpDownElevation);
            this.panel1.Controls.Add(this.listBoxSurfaces);
            this.panel1.Controls.Add(this.radioButtonDrape);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(284, 343);
            this.panel1.TabIndex = 6;
            // 
            // radioButtonUseSource
            // 
            this.radioButtonUseSource.AutoSize = true;
            this.radioButtonUseSource.Location = new System.Drawing.Point(10, 12);
            this.radioButtonUseSource.Name = "radioButtonUseSource";
            this.radioButtonUseSource.Size = new System.Drawing.Size(125, 17);
            this.radioButtonUseSource.TabIndex = 7;
            this.radioButtonUseSource.TabStop = true;
            this.radioButtonUseSource.Text = "Use source elevation";
            this.radioButtonUseSource.UseVisualStyleBackColor = true;
            this.radioButtonUseSource.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // ElevationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 343);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ElevationForm";
            this.ShowIcon = false;
            this.Text = "Elevation";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownElevation)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.RadioButton radioButtonConstant;
        private System.Windows.Forms.NumericUpDown numericUpDownElevation;
        private System.Windows.Forms.RadioButton radioButtonDrape;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private GALMETRA.Common.Controls.DialogButtonStripManager dialogButtonStripManager1;
        private System.Windows.Forms.ListBox listBoxSurfaces;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton radioButtonUseSource;
    }
}
