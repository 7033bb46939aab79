namespace GALMETRA.DataManagement.Chemistry.Design
{
    partial class ParameterGroupControl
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
            this.panelSelector = new System.Windows.Forms.Panel();
            this.checkBoxSelected = new System.Windows.Forms.CheckBox();
            this.panelConnector = new System.Windows.Forms.Panel();
            this.comboBoxConnector = new System.Windows.Forms.ComboBox();
            this.panelConditions = new System.Windows.Forms.Panel();
            this.panelAddCondition = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonAddCondition = new System.Windows.Forms.Button();
            this.panelSelector.SuspendLayout();
            this.panelConnector.SuspendLayout();
            this.panelAddCondition.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSelector
            // 
            this.panelSelector.Controls.Add(this.checkBoxSelected);
            this.panelSelector.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelSelector.Location = new System.Drawing.Point(0, 3);
            this.panelSelector.Name = "panelSelector";
            this.panelSelector.Size = new System.Drawing.Size(20, 52);
            this.panelSelector.TabIndex = 14;
            // 
            // checkBoxSelected
            // 
            this.checkBoxSelected.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBoxSelected.AutoSize = true;
            this.checkBoxSelected.Location = new System.Drawing.Point(3, 19);
            this.checkBoxSelected.Name = "checkBoxSelected";
            this.checkBoxSelected.Size = new System.Drawing.Size(15, 14);
            this.checkBoxSelected.TabIndex = 0;
            this.checkBoxSelected.UseVisualStyleBackColor = true;
            // 
            // panelConnector
            // 
            this.panelConnector.Controls.Add(this.comboBoxConnector);
            this.panelConnector.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelConnector.Location = new System.Drawing.Point(20, 3);
            this.panelConnector.Name = "panelConnector";
            this.panelConnector.Size = new System.Drawing.Size(563, 22);
            this.panelConnector.TabIndex = 15;
            // 
            // comboBoxConnector
            // 
            this.comboBoxConnector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxConnector.FormattingEnabled = true;
            this.comboBoxConnector.Items.AddRange(new object[] {
            "AND",
            "OR"});
            this.comboBoxConnector.Location = new System.Drawing.Point(3, 0);
            this.comboBoxConnector.MinimumSize = new System.Drawing.Size(74, 0);
            this.comboBoxConnector.Name = "comboBoxConnector";
            this.comboBoxConnector.Size = new System.Drawing.Size(74, 21);
            this.comboBoxConnector.TabIndex = 4;
            this.comboBoxConnector.SelectedIndexChanged += new System.EventHandler(this.ComboBoxConnector_SelectedIndexChanged);
            // 
            // panelConditions
            // 
            this.panelConditions.AutoSize = true;
            this.panelConditions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelConditions.Location = new System.Drawing.Point(20, 25);
            this.panelConditions.Name = "panelConditions";
            this.panelConditions.Size = new System.Drawing.Size(563, 5);
            this.panelConditions.TabIndex = 16;
            // 
            // panelAddCondition
            // 
            this.panelAddCondition.Controls.Add(this.label1);
            this.panelAddCondition.Controls.Add(this.buttonAddCondition);
            this.panelAddCondition.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelAddCondition.Location = new System.Drawing.Point(20, 30);
            this.panelAddCondition.Name = "panelAddCondition";
            this.panelAddCondition.Size = new System.Drawing.Size(563, 25);
            this.panelAddCondition.TabIndex = 17;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(33, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 13);
            this.label1.TabIndex = 13;
            this.label1.Text = "Add new condition";
            // 
            // buttonAddCondition
            // 
            this.buttonAddCondition.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonAddCondition.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.plus_16;
            this.buttonAddCondition.Location = new System.Drawing.Point(3, 0);
            this.buttonAddCondition.Name = "buttonAddCondition";
            this.buttonAddCondition.Size = new System.Drawing.Size(25, 25);
            this.buttonAddCondition.TabIndex = 12;
            this.buttonAddCondition.UseVisualStyleBackColor = true;
            this.buttonAddCondition.Click += new System.EventHandler(this.ButtonAddCondition_Click);
            // 
            // ParameterGroupControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panelConditions);
            this.Controls.Add(this.panelAddCondition);
            this.Controls.Add(this.panelConnector);
            this.Controls.Add(this.panelSelector);
            this.Name = "ParameterGroupControl";
            this.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.Size = new System.Drawing.Size(583, 58);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ParameterGroupControl_Paint);
            this.panelSelector.ResumeLayout(false);
            this.panelSelector.PerformLayout();
            this.panelConnector.ResumeLayout(false);
            this.panelAddCondition.ResumeLayout(false);
            this.panelAddCondition.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panelSelector;
        private System.Windows.Forms.CheckBox checkBoxSelected;
        private System.Windows.Forms.Panel panelConnector;
        private System.Windows.Forms.Panel panelConditions;
        private System.Windows.Forms.Panel panelAddCondition;
        private System.Windows.Forms.ComboBox comboBoxConnector;
        private System.Windows.Forms.Button buttonAddCondition;
        private System.Windows.Forms.Label label1;
    }
}
