namespace GALMETRA.DataManagement.MapManager
{
    partial class CreateGridForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateGridForm));
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.comboBoxField = new System.Windows.Forms.ComboBox();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonCreate = new System.Windows.Forms.Button();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.visualInterpolator = new GALMETRA.Interpolation.VisualInterpolator();
            this.checkBoxUseBoundary = new System.Windows.Forms.CheckBox();
            this.comboBoxPolygons = new System.Windows.Forms.ComboBox();
            this.radioButtonZ = new System.Windows.Forms.RadioButton();
            this.radioButtonAttribute = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(42, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Grid file";
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxName.Location = new System.Drawing.Point(24, 25);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(370, 20);
            this.textBoxName.TabIndex = 1;
            // 
            // comboBoxField
            // 
            this.comboBoxField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxField.FormattingEnabled = true;
            this.comboBoxField.Location = new System.Drawing.Point(41, 97);
            this.comboBoxField.Name = "comboBoxField";
            this.comboBoxField.Size = new System.Drawing.Size(180, 21);
            this.comboBoxField.TabIndex = 2;
            this.comboBoxField.SelectedIndexChanged += new System.EventHandler(this.ComboBoxField_SelectedIndexChanged);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(400, 492);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 8;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // buttonCreate
            // 
            this.buttonCreate.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonCreate.Location = new System.Drawing.Point(319, 492);
            this.buttonCreate.Name = "buttonCreate";
            this.buttonCreate.Size = new System.Drawing.Size(75, 23);
            this.buttonCreate.TabIndex = 9;
            this.buttonCreate.Text = "Create";
            this.buttonCreate.UseVisualStyleBackColor = true;
            this.buttonCreate.Click += new System.EventHandler(this.ButtonCreate_Click);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.buttonBrowse.Location = new System.Drawing.Point(400, 23);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowse.TabIndex = 11;
            this.buttonBrowse.Text = "Browse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
            // 
            // visualInterpolator
            // 
            this.visualInterpolator.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.visualInterpolator.InterpolationMethod = GALMETRA.Interpolation.InterpolatorType.InverseDistance;
            this.visualInterpolator.InterpolationSettings = ((GALMETRA.Interpolation.Business.Model.InterpolationSettings)(resources.GetObject("visualInterpolator.InterpolationSettings")));
            this.visualInterpolator.InterpolatorType = GALMETRA.Interpolation.Business.Dimension.TwoD;
            this.visualInterpolator.Location = new System.Drawing.Point(24, 181);
            this.visualInterpolator.Name = "visualInterpolator";
            this.visualInterpolator.ShowApplyButton = false;
            this.visualInterpolator.Size = new System.Drawing.Size(451, 305);
            this.visualInterpolator.TabIndex = 14;
            this.visualInterpolator.OnInterpolationMethodChanged += new GALMETRA.Interpolation.VisualInterpolator.InterpolationMethodChanged(this.VisualInterpolator_OnInterpolationMethodChanged);
            this.visualInterpolator.PropertiesHaveChanged_Event += new GALMETRA.Interpolation.VisualInterpolator.PropertiesHaveChanged_Handler(this.VisualInterpolator_PropertiesHaveChanged_Event);
            // 
            // checkBoxUseBoundary
            // 
            this.checkBoxUseBoundary.AutoSize = true;
            this.checkBoxUseBoundary.Location = new System.Drawing.Point(24, 133);
            this.checkBoxUseBoundary.Name = "checkBoxUseBoundary";
            this.checkBoxUseBoundary.Size = new System.Drawing.Size(203, 17);
            this.checkBoxUseBoundary.TabIndex = 15;
            this.checkBoxUseBoundary.Text = "Restrict/extrapolate to polygon extent";
            this.checkBoxUseBoundary.UseVisualStyleBackColor = true;
            this.checkBoxUseBoundary.CheckedChanged += new System.EventHandler(this.CheckBoxUseBoundary_CheckedChanged);
            // 
            // comboBoxPolygons
            // 
            this.comboBoxPolygons.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPolygons.Enabled = false;
            this.comboBoxPolygons.FormattingEnabled = true;
            this.comboBoxPolygons.Location = new System.Drawing.Point(41, 154);
            this.comboBoxPolygons.Name = "comboBoxPolygons";
            this.comboBoxPolygons.Size = new System.Drawing.Size(180, 21);
            this.comboBoxPolygons.TabIndex = 16;
            this.comboBoxPolygons.SelectedIndexChanged += new System.EventHandler(this.ComboBoxPolygons_SelectedIndexChanged);
            // 
            // radioButtonZ
            // 
            this.radioButtonZ.AutoSize = true;
            this.radioButtonZ.Location = new System.Drawing.Point(24, 51);
            this.radioButtonZ.Name = "radioButtonZ";
            this.radioButtonZ.Size = new System.Drawing.Size(167, 17);
            this.radioButtonZ.TabIndex = 17;
            this.radioButtonZ.TabStop = true;
            this.radioButtonZ.Text = "Interpolate with point Z values";
            this.radioButtonZ.UseVisualStyleBackColor = true;
            this.radioButtonZ.CheckedChanged += new System.EventHandler(this.RadioButtonZ_CheckedChanged);
            // 
            // radioButtonAttribute
            // 
            this.radioButtonAttribute.AutoSize = true;
            this.radioButtonAttribute.Location = new System.Drawing.Point(24, 74);
            this.radioButtonAttribute.Name = "radioButtonAttribute";
            this.radioButtonAttribute.Size = new System.Drawing.Size(138, 17);
            this.radioButtonAttribute.TabIndex = 18;
            this.radioButtonAttribute.TabStop = true;
            this.radioButtonAttribute.Text = "Interpolate with attribute";
            this.radioButtonAttribute.UseVisualStyleBackColor = true;
            this.radioButtonAttribute.CheckedChanged += new System.EventHandler(this.RadioButtonAttribute_CheckedChanged);
            // 
            // CreateGridForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(487, 527);
            this.Controls.Add(this.radioButtonAttribute);
            this.Controls.Add(this.radioButtonZ);
            this.Controls.Add(this.comboBoxPolygons);
            this.Controls.Add(this.checkBoxUseBoundary);
            this.Controls.Add(this.visualInterpolator);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.buttonCreate);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.comboBoxField);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CreateGridForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create grid";
            this.Load += new System.EventHandler(this.CreateGridForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.ComboBox comboBoxField;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonCreate;
        private System.Windows.Forms.Button buttonBrowse;
        private GALMETRA.Interpolation.VisualInterpolator visualInterpolator;
        private System.Windows.Forms.CheckBox checkBoxUseBoundary;
        private System.Windows.Forms.ComboBox comboBoxPolygons;
        private System.Windows.Forms.RadioButton radioButtonZ;
        private System.Windows.Forms.RadioButton radioButtonAttribute;
    }
}
