namespace GALMETRA.DataManagement.Core.Controls.UserControls
{
    partial class UnitPicker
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.comboBoxCategory = new System.Windows.Forms.ComboBox();
            this.listBoxUnits = new System.Windows.Forms.ListBox();
            this.panelGap = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // comboBoxCategory
            // 
            this.comboBoxCategory.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboBoxCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCategory.FormattingEnabled = true;
            this.comboBoxCategory.Location = new System.Drawing.Point(0, 0);
            this.comboBoxCategory.Name = "comboBoxCategory";
            this.comboBoxCategory.Size = new System.Drawing.Size(265, 21);
            this.comboBoxCategory.TabIndex = 0;
            this.comboBoxCategory.SelectedIndexChanged += new System.EventHandler(this.ComboBoxCategory_SelectedIndexChanged);
            // 
            // listBoxUnits
            // 
            this.listBoxUnits.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxUnits.FormattingEnabled = true;
            this.listBoxUnits.Location = new System.Drawing.Point(0, 25);
            this.listBoxUnits.Name = "listBoxUnits";
            this.listBoxUnits.Size = new System.Drawing.Size(265, 327);
            this.listBoxUnits.TabIndex = 1;
            this.listBoxUnits.SelectedIndexChanged += new System.EventHandler(this.ListBoxUnits_SelectedIndexChanged);
            this.listBoxUnits.DoubleClick += new System.EventHandler(this.ListBoxUnits_DoubleClick);
            // 
            // panelGap
            // 
            this.panelGap.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelGap.Location = new System.Drawing.Point(0, 21);
            this.panelGap.Name = "panelGap";
            this.panelGap.Size = new System.Drawing.Size(265, 4);
            this.panelGap.TabIndex = 30;
            // 
            // UnitPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listBoxUnits);
            this.Controls.Add(this.panelGap);
            this.Controls.Add(this.comboBoxCategory);
            this.Name = "UnitPicker";
            this.Size = new System.Drawing.Size(265, 352);
            this.Load += new System.EventHandler(this.UnitPicker_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ComboBox comboBoxCategory;
        private System.Windows.Forms.ListBox listBoxUnits;
        private System.Windows.Forms.Panel panelGap;
    }
}
