namespace GALMETRA.DataManagement.SampleModule.Views
{
    partial class FunctionSettingsControl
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
            this.checkedListBox = new System.Windows.Forms.CheckedListBox();
            this.panelSettings = new System.Windows.Forms.Panel();
            this.comboBoxUnit = new System.Windows.Forms.ComboBox();
            this.unitLabel = new System.Windows.Forms.Label();
            this.comboBoxFormat = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxLabel = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
            this.textBoxReference = new System.Windows.Forms.TextBox();
            this.labelReference = new System.Windows.Forms.Label();
            this.textBoxFormula = new System.Windows.Forms.TextBox();
            this.labelFormula = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelFunctionName = new System.Windows.Forms.Label();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonMoveUp = new System.Windows.Forms.ToolStripButton();
            this.buttonMoveDown = new System.Windows.Forms.ToolStripButton();
            this.labelNoFunctions = new System.Windows.Forms.Label();
            this.panelSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxFormat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkedListBox
            // 
            this.checkedListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkedListBox.FormattingEnabled = true;
            this.checkedListBox.Location = new System.Drawing.Point(0, 25);
            this.checkedListBox.Name = "checkedListBox";
            this.checkedListBox.Size = new System.Drawing.Size(176, 362);
            this.checkedListBox.TabIndex = 0;
            this.checkedListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.CheckedListBox_ItemCheck);
            this.checkedListBox.SelectedIndexChanged += new System.EventHandler(this.CheckedListBox_SelectedIndexChanged);
            // 
            // panelSettings
            // 
            this.panelSettings.Controls.Add(this.comboBoxUnit);
            this.panelSettings.Controls.Add(this.unitLabel);
            this.panelSettings.Controls.Add(this.comboBoxFormat);
            this.panelSettings.Controls.Add(this.label3);
            this.panelSettings.Controls.Add(this.textBoxLabel);
            this.panelSettings.Controls.Add(this.label2);
            this.panelSettings.Controls.Add(this.checkBoxEnabled);
            this.panelSettings.Controls.Add(this.textBoxReference);
            this.panelSettings.Controls.Add(this.labelReference);
            this.panelSettings.Controls.Add(this.textBoxFormula);
            this.panelSettings.Controls.Add(this.labelFormula);
            this.panelSettings.Controls.Add(this.textBoxDescription);
            this.panelSettings.Controls.Add(this.labelDescription);
            this.panelSettings.Controls.Add(this.textBoxName);
            this.panelSettings.Controls.Add(this.labelFunctionName);
            this.panelSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSettings.Location = new System.Drawing.Point(0, 23);
            this.panelSettings.Name = "panelSettings";
            this.panelSettings.Padding = new System.Windows.Forms.Padding(5);
            this.panelSettings.Size = new System.Drawing.Size(324, 364);
            this.panelSettings.TabIndex = 3;
            this.panelSettings.Visible = false;
            // 
            // comboBoxUnit
            // 
            this.comboBoxUnit.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboBoxUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUnit.FormattingEnabled = true;
            this.comboBoxUnit.Location = new System.Drawing.Point(5, 313);
            this.comboBoxUnit.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.comboBoxUnit.MaximumSize = new System.Drawing.Size(200, 0);
            this.comboBoxUnit.Name = "comboBoxUnit";
            this.comboBoxUnit.Size = new System.Drawing.Size(200, 21);
            this.comboBoxUnit.TabIndex = 8;
            this.comboBoxUnit.SelectedIndexChanged += new System.EventHandler(this.ComboBoxUnit_SelectedIndexChanged);
            // 
            // unitLabel
            // 
            this.unitLabel.AutoSize = true;
            this.unitLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.unitLabel.Location = new System.Drawing.Point(5, 295);
            this.unitLabel.Name = "unitLabel";
            this.unitLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.unitLabel.Size = new System.Drawing.Size(26, 18);
            this.unitLabel.TabIndex = 7;
            this.unitLabel.Text = "Unit";
            // 
            // comboBoxFormat
            // 
            this.comboBoxFormat.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboBoxFormat.Location = new System.Drawing.Point(5, 275);
            this.comboBoxFormat.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.comboBoxFormat.MaximumSize = new System.Drawing.Size(200, 4);
            this.comboBoxFormat.MinimumSize = new System.Drawing.Size(4, 20);
            this.comboBoxFormat.Name = "comboBoxFormat";
            this.comboBoxFormat.Size = new System.Drawing.Size(200, 20);
            this.comboBoxFormat.TabIndex = 5;
            this.comboBoxFormat.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ComboBoxFormat_InitializeLayout);
            this.comboBoxFormat.Validated += new System.EventHandler(this.ComboBoxFormat_Validated);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Location = new System.Drawing.Point(5, 257);
            this.label3.Name = "label3";
            this.label3.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.label3.Size = new System.Drawing.Size(39, 18);
            this.label3.TabIndex = 4;
            this.label3.Text = "Format";
            // 
            // textBoxLabel
            // 
            this.textBoxLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBoxLabel.Location = new System.Drawing.Point(5, 237);
            this.textBoxLabel.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.textBoxLabel.MaximumSize = new System.Drawing.Size(200, 4);
            this.textBoxLabel.MinimumSize = new System.Drawing.Size(4, 20);
            this.textBoxLabel.Name = "textBoxLabel";
            this.textBoxLabel.Size = new System.Drawing.Size(200, 20);
            this.textBoxLabel.TabIndex = 1;
            this.textBoxLabel.TextChanged += new System.EventHandler(this.FunctionSetting_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Location = new System.Drawing.Point(5, 219);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.label2.Size = new System.Drawing.Size(33, 18);
            this.label2.TabIndex = 2;
            this.label2.Text = "Label";
            // 
            // checkBoxEnabled
            // 
            this.checkBoxEnabled.AutoSize = true;
            this.checkBoxEnabled.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkBoxEnabled.Location = new System.Drawing.Point(5, 187);
            this.checkBoxEnabled.Name = "checkBoxEnabled";
            this.checkBoxEnabled.Padding = new System.Windows.Forms.Padding(0, 10, 5, 5);
            this.checkBoxEnabled.Size = new System.Drawing.Size(314, 32);
            this.checkBoxEnabled.TabIndex = 6;
            this.checkBoxEnabled.Text = "Enabled";
            this.checkBoxEnabled.UseVisualStyleBackColor = true;
            this.checkBoxEnabled.CheckedChanged += new System.EventHandler(this.CheckBoxEnabled_CheckedChanged);
            // 
            // textBoxReference
            // 
            this.textBoxReference.BackColor = System.Drawing.SystemColors.ControlLight;
            this.textBoxReference.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBoxReference.ForeColor = System.Drawing.Color.Black;
            this.textBoxReference.Location = new System.Drawing.Point(5, 167);
            this.textBoxReference.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.textBoxReference.MaximumSize = new System.Drawing.Size(200, 4);
            this.textBoxReference.MinimumSize = new System.Drawing.Size(4, 20);
            this.textBoxReference.Name = "textBoxReference";
            this.textBoxReference.ReadOnly = true;
            this.textBoxReference.Size = new System.Drawing.Size(200, 20);
            this.textBoxReference.TabIndex = 13;
            // 
            // labelReference
            // 
            this.labelReference.AutoSize = true;
            this.labelReference.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelReference.Location = new System.Drawing.Point(5, 149);
            this.labelReference.Name = "labelReference";
            this.labelReference.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.labelReference.Size = new System.Drawing.Size(57, 18);
            this.labelReference.TabIndex = 9;
            this.labelReference.Text = "Reference";
            // 
            // textBoxFormula
            // 
            this.textBoxFormula.BackColor = System.Drawing.SystemColors.ControlLight;
            this.textBoxFormula.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBoxFormula.ForeColor = System.Drawing.Color.Black;
            this.textBoxFormula.Location = new System.Drawing.Point(5, 129);
            this.textBoxFormula.MaximumSize = new System.Drawing.Size(200, 4);
            this.textBoxFormula.MinimumSize = new System.Drawing.Size(4, 20);
            this.textBoxFormula.Name = "textBoxFormula";
            this.textBoxFormula.ReadOnly = true;
            this.textBoxFormula.Size = new System.Drawing.Size(200, 20);
            this.textBoxFormula.TabIndex = 12;
            // 
            // labelFormula
            // 
            this.labelFormula.AutoSize = true;
            this.labelFormula.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelFormula.Location = new System.Drawing.Point(5, 111);
            this.labelFormula.Name = "labelFormula";
            this.labelFormula.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.labelFormula.Size = new System.Drawing.Size(44, 18);
            this.labelFormula.TabIndex = 10;
            this.labelFormula.Text = "Formula";
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.BackColor = System.Drawing.SystemColors.ControlLight;
            this.textBoxDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBoxDescription.ForeColor = System.Drawing.Color.Black;
            this.textBoxDescription.Location = new System.Drawing.Point(5, 56);
            this.textBoxDescription.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.textBoxDescription.MinimumSize = new System.Drawing.Size(4, 20);
            this.textBoxDescription.Multiline = true;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.ReadOnly = true;
            this.textBoxDescription.Size = new System.Drawing.Size(314, 55);
            this.textBoxDescription.TabIndex = 14;
            // 
            // labelDescription
            // 
            this.labelDescription.AutoSize = true;
            this.labelDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDescription.Location = new System.Drawing.Point(5, 38);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.labelDescription.Size = new System.Drawing.Size(60, 18);
            this.labelDescription.TabIndex = 3;
            this.labelDescription.Text = "Description";
            // 
            // textBoxName
            // 
            this.textBoxName.BackColor = System.Drawing.SystemColors.ControlLight;
            this.textBoxName.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBoxName.ForeColor = System.Drawing.Color.Black;
            this.textBoxName.Location = new System.Drawing.Point(5, 18);
            this.textBoxName.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.textBoxName.MaximumSize = new System.Drawing.Size(200, 4);
            this.textBoxName.MinimumSize = new System.Drawing.Size(4, 20);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.ReadOnly = true;
            this.textBoxName.Size = new System.Drawing.Size(200, 20);
            this.textBoxName.TabIndex = 11;
            // 
            // labelFunctionName
            // 
            this.labelFunctionName.AutoSize = true;
            this.labelFunctionName.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelFunctionName.Location = new System.Drawing.Point(5, 5);
            this.labelFunctionName.Name = "labelFunctionName";
            this.labelFunctionName.Size = new System.Drawing.Size(35, 13);
            this.labelFunctionName.TabIndex = 0;
            this.labelFunctionName.Text = "Name";
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.checkedListBox);
            this.splitContainer.Panel1.Controls.Add(this.toolStrip1);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.panelSettings);
            this.splitContainer.Panel2.Controls.Add(this.labelNoFunctions);
            this.splitContainer.Size = new System.Drawing.Size(504, 387);
            this.splitContainer.SplitterDistance = 176;
            this.splitContainer.TabIndex = 4;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripSeparator1,
            this.buttonMoveUp,
            this.buttonMoveDown});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(176, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(108, 22);
            this.toolStripLabel1.Text = "Available functions";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // buttonMoveUp
            // 
            this.buttonMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMoveUp.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.navigate_up_16;
            this.buttonMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonMoveUp.Name = "buttonMoveUp";
            this.buttonMoveUp.Size = new System.Drawing.Size(23, 22);
            this.buttonMoveUp.Text = "Move up";
            this.buttonMoveUp.Click += new System.EventHandler(this.ButtonMoveUp_Click);
            // 
            // buttonMoveDown
            // 
            this.buttonMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMoveDown.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.navigate_down_16;
            this.buttonMoveDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonMoveDown.Name = "buttonMoveDown";
            this.buttonMoveDown.Size = new System.Drawing.Size(23, 20);
            this.buttonMoveDown.Text = "Move down";
            this.buttonMoveDown.Click += new System.EventHandler(this.ButtonMoveDown_Click);
            // 
            // labelNoFunctions
            // 
            this.labelNoFunctions.AutoEllipsis = true;
            this.labelNoFunctions.AutoSize = true;
            this.labelNoFunctions.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelNoFunctions.Location = new System.Drawing.Point(0, 0);
            this.labelNoFunctions.Name = "labelNoFunctions";
            this.labelNoFunctions.Padding = new System.Windows.Forms.Padding(5);
            this.labelNoFunctions.Size = new System.Drawing.Size(172, 23);
            this.labelNoFunctions.TabIndex = 4;
            this.labelNoFunctions.Text = "There are no functions available.";
            this.labelNoFunctions.Visible = false;
            // 
            // FunctionSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "FunctionSettingsControl";
            this.Size = new System.Drawing.Size(504, 387);
            this.Load += new System.EventHandler(this.FunctionSettingsControl_Load);
            this.panelSettings.ResumeLayout(false);
            this.panelSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxFormat)).EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.CheckedListBox checkedListBox;
        private System.Windows.Forms.Panel panelSettings;
        private System.Windows.Forms.TextBox textBoxLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelFunctionName;
        private System.Windows.Forms.CheckBox checkBoxEnabled;
        private Infragistics.Win.UltraWinGrid.UltraCombo comboBoxFormat;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxUnit;
        private System.Windows.Forms.Label unitLabel;
        private System.Windows.Forms.Label labelReference;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Label labelNoFunctions;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton buttonMoveUp;
        private System.Windows.Forms.ToolStripButton buttonMoveDown;
        private System.Windows.Forms.Label labelFormula;
        private System.Windows.Forms.TextBox textBoxReference;
        private System.Windows.Forms.TextBox textBoxFormula;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.TextBox textBoxName;
    }
}
