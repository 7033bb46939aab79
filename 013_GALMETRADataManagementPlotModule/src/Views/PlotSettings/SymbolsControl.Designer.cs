namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    partial class SymbolsControl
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
            this.radioButtonAssigned = new System.Windows.Forms.RadioButton();
            this.radioButtonSpecified = new System.Windows.Forms.RadioButton();
            this.comboBoxGroups = new System.Windows.Forms.ComboBox();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // radioButtonAssigned
            // 
            this.radioButtonAssigned.AutoSize = true;
            this.radioButtonAssigned.Location = new System.Drawing.Point(17, 15);
            this.radioButtonAssigned.Name = "radioButtonAssigned";
            this.radioButtonAssigned.Size = new System.Drawing.Size(129, 17);
            this.radioButtonAssigned.TabIndex = 0;
            this.radioButtonAssigned.TabStop = true;
            this.radioButtonAssigned.Text = "Use assigned symbols";
            this.radioButtonAssigned.UseVisualStyleBackColor = true;
            // 
            // radioButtonSpecified
            // 
            this.radioButtonSpecified.AutoSize = true;
            this.radioButtonSpecified.Location = new System.Drawing.Point(17, 38);
            this.radioButtonSpecified.Name = "radioButtonSpecified";
            this.radioButtonSpecified.Size = new System.Drawing.Size(224, 17);
            this.radioButtonSpecified.TabIndex = 1;
            this.radioButtonSpecified.TabStop = true;
            this.radioButtonSpecified.Text = "Apply symbols from specified symbol gorup";
            this.radioButtonSpecified.UseVisualStyleBackColor = true;
            // 
            // comboBoxGroups
            // 
            this.comboBoxGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGroups.FormattingEnabled = true;
            this.comboBoxGroups.Location = new System.Drawing.Point(35, 61);
            this.comboBoxGroups.Name = "comboBoxGroups";
            this.comboBoxGroups.Size = new System.Drawing.Size(206, 21);
            this.comboBoxGroups.TabIndex = 2;
            // 
            // buttonEdit
            // 
            this.buttonEdit.Location = new System.Drawing.Point(35, 88);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new System.Drawing.Size(206, 23);
            this.buttonEdit.TabIndex = 3;
            this.buttonEdit.Text = "Open symbol group editor";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new System.EventHandler(this.ButtonEdit_Click);
            // 
            // SymbolsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.comboBoxGroups);
            this.Controls.Add(this.radioButtonSpecified);
            this.Controls.Add(this.radioButtonAssigned);
            this.Name = "SymbolsControl";
            this.Size = new System.Drawing.Size(649, 347);
            this.Load += new System.EventHandler(this.SymbolsControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton radioButtonAssigned;
        private System.Windows.Forms.RadioButton radioButtonSpecified;
        private System.Windows.Forms.ComboBox comboBoxGroups;
        private System.Windows.Forms.Button buttonEdit;
    }
}
