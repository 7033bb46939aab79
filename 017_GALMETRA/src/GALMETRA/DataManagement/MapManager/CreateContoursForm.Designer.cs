namespace GALMETRA.DataManagement.MapManager
{
    partial class CreateContoursForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateContoursForm));
            this.listBoxMajorContours = new System.Windows.Forms.ListBox();
            this.buttonAddRange = new System.Windows.Forms.Button();
            this.buttonRemoveMajor = new System.Windows.Forms.Button();
            this.buttonClearMajor = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonCreate = new System.Windows.Forms.Button();
            this.labelRange = new System.Windows.Forms.Label();
            this.numericEditorSingle = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.checkBoxMajor = new System.Windows.Forms.CheckBox();
            this.checkBoxMinor = new System.Windows.Forms.CheckBox();
            this.listBoxMinorContours = new System.Windows.Forms.ListBox();
            this.buttonMajorLabels = new System.Windows.Forms.Button();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.numericEditorFrom = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.numericEditorTo = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.numericEditorStep = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.checkBoxRemoveDuplicates = new System.Windows.Forms.CheckBox();
            this.buttonClearMinor = new System.Windows.Forms.Button();
            this.buttonDeleteMinor = new System.Windows.Forms.Button();
            this.panelMajorColor = new System.Windows.Forms.Panel();
            this.panelMinorColor = new System.Windows.Forms.Panel();
            this.upDownMajorThickness = new System.Windows.Forms.NumericUpDown();
            this.upDownMinorThickness = new System.Windows.Forms.NumericUpDown();
            this.comboBoxMajorStyle = new System.Windows.Forms.ComboBox();
            this.comboBoxMinorStyle = new System.Windows.Forms.ComboBox();
            this.radioButtonRange = new System.Windows.Forms.RadioButton();
            this.radioButtonSingle = new System.Windows.Forms.RadioButton();
            this.panelEditor = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.numericEditorSingle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericEditorFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericEditorTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericEditorStep)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownMajorThickness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownMinorThickness)).BeginInit();
            this.panelEditor.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBoxMajorContours
            // 
            this.listBoxMajorContours.FormattingEnabled = true;
            this.listBoxMajorContours.Location = new System.Drawing.Point(221, 56);
            this.listBoxMajorContours.Name = "listBoxMajorContours";
            this.listBoxMajorContours.Size = new System.Drawing.Size(156, 95);
            this.listBoxMajorContours.TabIndex = 3;
            // 
            // buttonAddRange
            // 
            this.buttonAddRange.Location = new System.Drawing.Point(8, 222);
            this.buttonAddRange.Name = "buttonAddRange";
            this.buttonAddRange.Size = new System.Drawing.Size(98, 23);
            this.buttonAddRange.TabIndex = 5;
            this.buttonAddRange.Text = "Add contours";
            this.buttonAddRange.UseVisualStyleBackColor = true;
            this.buttonAddRange.Click += new System.EventHandler(this.ButtonAddRange_Click);
            // 
            // buttonRemoveMajor
            // 
            this.buttonRemoveMajor.Location = new System.Drawing.Point(221, 161);
            this.buttonRemoveMajor.Name = "buttonRemoveMajor";
            this.buttonRemoveMajor.Size = new System.Drawing.Size(75, 23);
            this.buttonRemoveMajor.TabIndex = 8;
            this.buttonRemoveMajor.Text = "Delete";
            this.buttonRemoveMajor.UseVisualStyleBackColor = true;
            this.buttonRemoveMajor.Click += new System.EventHandler(this.ButtonRemoveMajor_Click);
            // 
            // buttonClearMajor
            // 
            this.buttonClearMajor.Location = new System.Drawing.Point(302, 161);
            this.buttonClearMajor.Name = "buttonClearMajor";
            this.buttonClearMajor.Size = new System.Drawing.Size(75, 23);
            this.buttonClearMajor.TabIndex = 9;
            this.buttonClearMajor.Text = "Clear";
            this.buttonClearMajor.UseVisualStyleBackColor = true;
            this.buttonClearMajor.Click += new System.EventHandler(this.ButtonClear_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 76);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(30, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "From";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(19, 102);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(20, 13);
            this.label3.TabIndex = 11;
            this.label3.Text = "To";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(5, 128);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(34, 13);
            this.label4.TabIndex = 12;
            this.label4.Text = "Every";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 9);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(84, 13);
            this.label5.TabIndex = 13;
            this.label5.Text = "Elevation range:";
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(460, 297);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 16;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // buttonCreate
            // 
            this.buttonCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCreate.Location = new System.Drawing.Point(379, 297);
            this.buttonCreate.Name = "buttonCreate";
            this.buttonCreate.Size = new System.Drawing.Size(75, 23);
            this.buttonCreate.TabIndex = 17;
            this.buttonCreate.Text = "Apply";
            this.buttonCreate.UseVisualStyleBackColor = true;
            this.buttonCreate.Click += new System.EventHandler(this.ButtonApply_Click);
            // 
            // labelRange
            // 
            this.labelRange.AutoSize = true;
            this.labelRange.Location = new System.Drawing.Point(99, 9);
            this.labelRange.Name = "labelRange";
            this.labelRange.Size = new System.Drawing.Size(30, 13);
            this.labelRange.TabIndex = 18;
            this.labelRange.Text = "Max:";
            // 
            // numericEditorSingle
            // 
            this.numericEditorSingle.Enabled = false;
            this.numericEditorSingle.Location = new System.Drawing.Point(43, 26);
            this.numericEditorSingle.Name = "numericEditorSingle";
            this.numericEditorSingle.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.numericEditorSingle.Size = new System.Drawing.Size(143, 21);
            this.numericEditorSingle.TabIndex = 20;
            // 
            // checkBoxMajor
            // 
            this.checkBoxMajor.AutoSize = true;
            this.checkBoxMajor.Location = new System.Drawing.Point(221, 34);
            this.checkBoxMajor.Name = "checkBoxMajor";
            this.checkBoxMajor.Size = new System.Drawing.Size(96, 17);
            this.checkBoxMajor.TabIndex = 21;
            this.checkBoxMajor.Text = "Major contours";
            this.checkBoxMajor.UseVisualStyleBackColor = true;
            // 
            // checkBoxMinor
            // 
            this.checkBoxMinor.AutoSize = true;
            this.checkBoxMinor.Location = new System.Drawing.Point(383, 34);
            this.checkBoxMinor.Name = "checkBoxMinor";
            this.checkBoxMinor.Size = new System.Drawing.Size(96, 17);
            this.checkBoxMinor.TabIndex = 23;
            this.checkBoxMinor.Text = "Minor contours";
            this.checkBoxMinor.UseVisualStyleBackColor = true;
            // 
            // listBoxMinorContours
            // 
            this.listBoxMinorContours.FormattingEnabled = true;
            this.listBoxMinorContours.Location = new System.Drawing.Point(383, 56);
            this.listBoxMinorContours.Name = "listBoxMinorContours";
            this.listBoxMinorContours.Size = new System.Drawing.Size(156, 95);
            this.listBoxMinorContours.TabIndex = 22;
            // 
            // buttonMajorLabels
            // 
            this.buttonMajorLabels.Location = new System.Drawing.Point(221, 188);
            this.buttonMajorLabels.Name = "buttonMajorLabels";
            this.buttonMajorLabels.Size = new System.Drawing.Size(75, 23);
            this.buttonMajorLabels.TabIndex = 24;
            this.buttonMajorLabels.Text = "Labels";
            this.buttonMajorLabels.UseVisualStyleBackColor = true;
            this.buttonMajorLabels.Click += new System.EventHandler(this.ButtonMajorLabels_Click);
            // 
            // comboBoxType
            // 
            this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxType.FormattingEnabled = true;
            this.comboBoxType.Items.AddRange(new object[] {
            "Major contours",
            "Minor contours"});
            this.comboBoxType.Location = new System.Drawing.Point(8, 195);
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.Size = new System.Drawing.Size(178, 21);
            this.comboBoxType.TabIndex = 25;
            // 
            // numericEditorFrom
            // 
            this.numericEditorFrom.Location = new System.Drawing.Point(43, 73);
            this.numericEditorFrom.Name = "numericEditorFrom";
            this.numericEditorFrom.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.numericEditorFrom.Size = new System.Drawing.Size(143, 21);
            this.numericEditorFrom.TabIndex = 26;
            // 
            // numericEditorTo
            // 
            this.numericEditorTo.Location = new System.Drawing.Point(43, 99);
            this.numericEditorTo.Name = "numericEditorTo";
            this.numericEditorTo.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.numericEditorTo.Size = new System.Drawing.Size(143, 21);
            this.numericEditorTo.TabIndex = 27;
            // 
            // numericEditorStep
            // 
            this.numericEditorStep.Location = new System.Drawing.Point(43, 125);
            this.numericEditorStep.Name = "numericEditorStep";
            this.numericEditorStep.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.numericEditorStep.Size = new System.Drawing.Size(143, 21);
            this.numericEditorStep.TabIndex = 28;
            // 
            // checkBoxRemoveDuplicates
            // 
            this.checkBoxRemoveDuplicates.AutoSize = true;
            this.checkBoxRemoveDuplicates.Checked = true;
            this.checkBoxRemoveDuplicates.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxRemoveDuplicates.Location = new System.Drawing.Point(9, 172);
            this.checkBoxRemoveDuplicates.Name = "checkBoxRemoveDuplicates";
            this.checkBoxRemoveDuplicates.Size = new System.Drawing.Size(130, 17);
            this.checkBoxRemoveDuplicates.TabIndex = 29;
            this.checkBoxRemoveDuplicates.Text = "Do not add duplicates";
            this.checkBoxRemoveDuplicates.UseVisualStyleBackColor = true;
            // 
            // buttonClearMinor
            // 
            this.buttonClearMinor.Location = new System.Drawing.Point(464, 161);
            this.buttonClearMinor.Name = "buttonClearMinor";
            this.buttonClearMinor.Size = new System.Drawing.Size(75, 23);
            this.buttonClearMinor.TabIndex = 31;
            this.buttonClearMinor.Text = "Clear";
            this.buttonClearMinor.UseVisualStyleBackColor = true;
            this.buttonClearMinor.Click += new System.EventHandler(this.ButtonClearMinor_Click);
            // 
            // buttonDeleteMinor
            // 
            this.buttonDeleteMinor.Location = new System.Drawing.Point(383, 161);
            this.buttonDeleteMinor.Name = "buttonDeleteMinor";
            this.buttonDeleteMinor.Size = new System.Drawing.Size(75, 23);
            this.buttonDeleteMinor.TabIndex = 30;
            this.buttonDeleteMinor.Text = "Delete";
            this.buttonDeleteMinor.UseVisualStyleBackColor = true;
            this.buttonDeleteMinor.Click += new System.EventHandler(this.ButtonDeleteMinor_Click);
            // 
            // panelMajorColor
            // 
            this.panelMajorColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelMajorColor.Location = new System.Drawing.Point(222, 230);
            this.panelMajorColor.Name = "panelMajorColor";
            this.panelMajorColor.Size = new System.Drawing.Size(52, 29);
            this.panelMajorColor.TabIndex = 32;
            this.panelMajorColor.Click += new System.EventHandler(this.PanelMajorColor_Click);
            // 
            // panelMinorColor
            // 
            this.panelMinorColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelMinorColor.Location = new System.Drawing.Point(384, 230);
            this.panelMinorColor.Name = "panelMinorColor";
            this.panelMinorColor.Size = new System.Drawing.Size(52, 29);
            this.panelMinorColor.TabIndex = 33;
            this.panelMinorColor.Click += new System.EventHandler(this.PanelMinorColor_Click);
            // 
            // upDownMajorThickness
            // 
            this.upDownMajorThickness.Location = new System.Drawing.Point(279, 230);
            this.upDownMajorThickness.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.upDownMajorThickness.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownMajorThickness.Name = "upDownMajorThickness";
            this.upDownMajorThickness.Size = new System.Drawing.Size(74, 20);
            this.upDownMajorThickness.TabIndex = 34;
            this.upDownMajorThickness.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // upDownMinorThickness
            // 
            this.upDownMinorThickness.Location = new System.Drawing.Point(441, 230);
            this.upDownMinorThickness.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.upDownMinorThickness.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownMinorThickness.Name = "upDownMinorThickness";
            this.upDownMinorThickness.Size = new System.Drawing.Size(74, 20);
            this.upDownMinorThickness.TabIndex = 35;
            this.upDownMinorThickness.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // comboBoxMajorStyle
            // 
            this.comboBoxMajorStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMajorStyle.FormattingEnabled = true;
            this.comboBoxMajorStyle.Location = new System.Drawing.Point(221, 267);
            this.comboBoxMajorStyle.Name = "comboBoxMajorStyle";
            this.comboBoxMajorStyle.Size = new System.Drawing.Size(156, 21);
            this.comboBoxMajorStyle.TabIndex = 44;
            // 
            // comboBoxMinorStyle
            // 
            this.comboBoxMinorStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMinorStyle.FormattingEnabled = true;
            this.comboBoxMinorStyle.Location = new System.Drawing.Point(383, 267);
            this.comboBoxMinorStyle.Name = "comboBoxMinorStyle";
            this.comboBoxMinorStyle.Size = new System.Drawing.Size(156, 21);
            this.comboBoxMinorStyle.TabIndex = 45;
            // 
            // radioButtonRange
            // 
            this.radioButtonRange.AutoSize = true;
            this.radioButtonRange.Checked = true;
            this.radioButtonRange.Location = new System.Drawing.Point(3, 53);
            this.radioButtonRange.Name = "radioButtonRange";
            this.radioButtonRange.Size = new System.Drawing.Size(74, 17);
            this.radioButtonRange.TabIndex = 46;
            this.radioButtonRange.TabStop = true;
            this.radioButtonRange.Text = "Add range";
            this.radioButtonRange.UseVisualStyleBackColor = true;
            // 
            // radioButtonSingle
            // 
            this.radioButtonSingle.AutoSize = true;
            this.radioButtonSingle.Location = new System.Drawing.Point(3, 3);
            this.radioButtonSingle.Name = "radioButtonSingle";
            this.radioButtonSingle.Size = new System.Drawing.Size(103, 17);
            this.radioButtonSingle.TabIndex = 47;
            this.radioButtonSingle.Text = "Add single value";
            this.radioButtonSingle.UseVisualStyleBackColor = true;
            this.radioButtonSingle.CheckedChanged += new System.EventHandler(this.RadioButtonSingle_CheckedChanged);
            // 
            // panelEditor
            // 
            this.panelEditor.Controls.Add(this.radioButtonRange);
            this.panelEditor.Controls.Add(this.radioButtonSingle);
            this.panelEditor.Controls.Add(this.numericEditorSingle);
            this.panelEditor.Controls.Add(this.label2);
            this.panelEditor.Controls.Add(this.buttonAddRange);
            this.panelEditor.Controls.Add(this.label3);
            this.panelEditor.Controls.Add(this.label4);
            this.panelEditor.Controls.Add(this.comboBoxType);
            this.panelEditor.Controls.Add(this.numericEditorFrom);
            this.panelEditor.Controls.Add(this.checkBoxRemoveDuplicates);
            this.panelEditor.Controls.Add(this.numericEditorTo);
            this.panelEditor.Controls.Add(this.numericEditorStep);
            this.panelEditor.Location = new System.Drawing.Point(12, 34);
            this.panelEditor.Name = "panelEditor";
            this.panelEditor.Size = new System.Drawing.Size(203, 270);
            this.panelEditor.TabIndex = 48;
            // 
            // CreateContoursForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(547, 332);
            this.Controls.Add(this.panelEditor);
            this.Controls.Add(this.comboBoxMinorStyle);
            this.Controls.Add(this.comboBoxMajorStyle);
            this.Controls.Add(this.upDownMinorThickness);
            this.Controls.Add(this.upDownMajorThickness);
            this.Controls.Add(this.panelMinorColor);
            this.Controls.Add(this.panelMajorColor);
            this.Controls.Add(this.buttonClearMinor);
            this.Controls.Add(this.buttonDeleteMinor);
            this.Controls.Add(this.buttonMajorLabels);
            this.Controls.Add(this.checkBoxMinor);
            this.Controls.Add(this.listBoxMinorContours);
            this.Controls.Add(this.checkBoxMajor);
            this.Controls.Add(this.labelRange);
            this.Controls.Add(this.buttonCreate);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.buttonClearMajor);
            this.Controls.Add(this.buttonRemoveMajor);
            this.Controls.Add(this.listBoxMajorContours);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(563, 371);
            this.Name = "CreateContoursForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create contours";
            ((System.ComponentModel.ISupportInitialize)(this.numericEditorSingle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericEditorFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericEditorTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericEditorStep)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownMajorThickness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownMinorThickness)).EndInit();
            this.panelEditor.ResumeLayout(false);
            this.panelEditor.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ListBox listBoxMajorContours;
        private System.Windows.Forms.Button buttonAddRange;
        private System.Windows.Forms.Button buttonRemoveMajor;
        private System.Windows.Forms.Button buttonClearMajor;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonCreate;
        private System.Windows.Forms.Label labelRange;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numericEditorSingle;
        private System.Windows.Forms.CheckBox checkBoxMajor;
        private System.Windows.Forms.CheckBox checkBoxMinor;
        private System.Windows.Forms.ListBox listBoxMinorContours;
        private System.Windows.Forms.Button buttonMajorLabels;
        private System.Windows.Forms.ComboBox comboBoxType;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numericEditorFrom;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numericEditorTo;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numericEditorStep;
        private System.Windows.Forms.CheckBox checkBoxRemoveDuplicates;
        private System.Windows.Forms.Button buttonClearMinor;
        private System.Windows.Forms.Button buttonDeleteMinor;
        private System.Windows.Forms.Panel panelMajorColor;
        private System.Windows.Forms.Panel panelMinorColor;
        private System.Windows.Forms.NumericUpDown upDownMajorThickness;
        private System.Windows.Forms.NumericUpDown upDownMinorThickness;
        private System.Windows.Forms.ComboBox comboBoxMajorStyle;
        private System.Windows.Forms.ComboBox comboBoxMinorStyle;
        private System.Windows.Forms.RadioButton radioButtonRange;
        private System.Windows.Forms.RadioButton radioButtonSingle;
        private System.Windows.Forms.Panel panelEditor;
    }
}
