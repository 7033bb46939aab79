namespace GALMETRA.DataManagement.PlotModule.Plots {
    partial class StackedBarsSettingsControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StackedBarsSettingsControl));
            this.label1 = new System.Windows.Forms.Label();
            this.upDownWidth = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.checkBoxShowLines = new System.Windows.Forms.CheckBox();
            this.buttonLineColor = new System.Windows.Forms.Button();
            this.panelLineColor = new System.Windows.Forms.Panel();
            this.upDownThickness = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.upDownWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownThickness)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // upDownWidth
            // 
            resources.ApplyResources(this.upDownWidth, "upDownWidth");
            this.upDownWidth.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.upDownWidth.Name = "upDownWidth";
            this.upDownWidth.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToOrderColumns = true;
            this.dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellClick);
            this.dataGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.DataGridView_RowsAdded);
            // 
            // checkBoxShowLines
            // 
            resources.ApplyResources(this.checkBoxShowLines, "checkBoxShowLines");
            this.checkBoxShowLines.Name = "checkBoxShowLines";
            this.checkBoxShowLines.UseVisualStyleBackColor = true;
            // 
            // buttonLineColor
            // 
            resources.ApplyResources(this.buttonLineColor, "buttonLineColor");
            this.buttonLineColor.Name = "buttonLineColor";
            this.buttonLineColor.UseVisualStyleBackColor = true;
            this.buttonLineColor.Click += new System.EventHandler(this.ButtonLineColor_Click);
            // 
            // panelLineColor
            // 
            this.panelLineColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelLineColor, "panelLineColor");
            this.panelLineColor.Name = "panelLineColor";
            // 
            // upDownThickness
            // 
            resources.ApplyResources(this.upDownThickness, "upDownThickness");
            this.upDownThickness.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.upDownThickness.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownThickness.Name = "upDownThickness";
            this.upDownThickness.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // StackedBarsSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.upDownThickness);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.buttonLineColor);
            this.Controls.Add(this.panelLineColor);
            this.Controls.Add(this.checkBoxShowLines);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.upDownWidth);
            this.Controls.Add(this.label1);
            this.Name = "StackedBarsSettingsControl";
            ((System.ComponentModel.ISupportInitialize)(this.upDownWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownThickness)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown upDownWidth;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.CheckBox checkBoxShowLines;
        private System.Windows.Forms.Button buttonLineColor;
        private System.Windows.Forms.Panel panelLineColor;
        private System.Windows.Forms.NumericUpDown upDownThickness;
        private System.Windows.Forms.Label label3;
    }
}
