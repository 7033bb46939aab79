namespace GALMETRA.DataManagement.Core.Controls.Forms
{
    partial class NewUnitForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewUnitForm));
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.validatingTextBoxShortName = new GALMETRA.Common.Controls.ValidatingTextBox();
            this.validatingTextBoxDisplayName = new GALMETRA.Common.Controls.ValidatingTextBox();
            this.comboBoxCategory = new System.Windows.Forms.ComboBox();
            this.labeCategory = new System.Windows.Forms.Label();
            this.validatingTextBoxMultiplier = new GALMETRA.Common.Controls.ValidatingTextBox();
            this.validatingTextBoxOffSet = new GALMETRA.Common.Controls.ValidatingTextBox();
            this.labelBaseUnit = new System.Windows.Forms.Label();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonOk);
            this.panelButtons.Controls.Add(this.buttonCancel);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // validatingTextBoxShortName
            // 
            this.validatingTextBoxShortName.AlphaNumeric = false;
            this.validatingTextBoxShortName.AlphaNumericValueError = "This value can only contain letters and number.";
            resources.ApplyResources(this.validatingTextBoxShortName, "validatingTextBoxShortName");
            this.validatingTextBoxShortName.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.validatingTextBoxShortName.Label = "Name";
            this.validatingTextBoxShortName.MaxLength = 32767;
            this.validatingTextBoxShortName.Name = "validatingTextBoxShortName";
            this.validatingTextBoxShortName.RestrictedValueError = "Already exists";
            this.validatingTextBoxShortName.Value = "";
            this.validatingTextBoxShortName.ValueRequired = true;
            this.validatingTextBoxShortName.ValueRequiredError = "A value is required for this field.";
            // 
            // validatingTextBoxDisplayName
            // 
            this.validatingTextBoxDisplayName.AlphaNumeric = false;
            this.validatingTextBoxDisplayName.AlphaNumericValueError = "This value can only contain letters and number.";
            resources.ApplyResources(this.validatingTextBoxDisplayName, "validatingTextBoxDisplayName");
            this.validatingTextBoxDisplayName.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.validatingTextBoxDisplayName.Label = "Display name";
            this.validatingTextBoxDisplayName.MaxLength = 32767;
            this.validatingTextBoxDisplayName.Name = "validatingTextBoxDisplayName";
            this.validatingTextBoxDisplayName.RestrictedValueError = "Already exists";
            this.validatingTextBoxDisplayName.Value = "";
            this.validatingTextBoxDisplayName.ValueRequired = false;
            this.validatingTextBoxDisplayName.ValueRequiredError = "A value is required for this field.";
            // 
            // comboBoxCategory
            // 
            resources.ApplyResources(this.comboBoxCategory, "comboBoxCategory");
            this.comboBoxCategory.FormattingEnabled = true;
            this.comboBoxCategory.Name = "comboBoxCategory";
            // 
            // labeCategory
            // 
            resources.ApplyResources(this.labeCategory, "labeCategory");
            this.labeCategory.Name = "labeCategory";
            // 
            // validatingTextBoxMultiplier
            // 
            this.validatingTextBoxMultiplier.AlphaNumeric = false;
            this.validatingTextBoxMultiplier.AlphaNumericValueError = "This value can only contain letters and number.";
            resources.ApplyResources(this.validatingTextBoxMultiplier, "validatingTextBoxMultiplier");
            this.validatingTextBoxMultiplier.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.validatingTextBoxMultiplier.Label = "Multiplier";
            this.validatingTextBoxMultiplier.MaxLength = 32767;
            this.validatingTextBoxMultiplier.Name = "validatingTextBoxMultiplier";
            this.validatingTextBoxMultiplier.RestrictedValueError = "This value cannot be used.";
            this.validatingTextBoxMultiplier.Value = "1";
            this.validatingTextBoxMultiplier.ValueRequired = true;
            this.validatingTextBoxMultiplier.ValueRequiredError = "Value must be specified";
            // 
            // validatingTextBoxOffSet
            // 
            this.validatingTextBoxOffSet.AlphaNumeric = false;
            this.validatingTextBoxOffSet.AlphaNumericValueError = "This value can only contain letters and number.";
            resources.ApplyResources(this.validatingTextBoxOffSet, "validatingTextBoxOffSet");
            this.validatingTextBoxOffSet.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.validatingTextBoxOffSet.Label = "Offset";
            this.validatingTextBoxOffSet.MaxLength = 32767;
            this.validatingTextBoxOffSet.Name = "validatingTextBoxOffSet";
            this.validatingTextBoxOffSet.RestrictedValueError = "This value cannot be used.";
            this.validatingTextBoxOffSet.Value = "0";
            this.validatingTextBoxOffSet.ValueRequired = false;
            this.validatingTextBoxOffSet.ValueRequiredError = "A value is required for this field.";
            // 
            // labelBaseUnit
            // 
            resources.ApplyResources(this.labelBaseUnit, "labelBaseUnit");
            this.labelBaseUnit.Name = "labelBaseUnit";
            // 
            // NewUnitForm
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.labelBaseUnit);
            this.Controls.Add(this.validatingTextBoxOffSet);
            this.Controls.Add(this.validatingTextBoxMultiplier);
            this.Controls.Add(this.labeCategory);
            this.Controls.Add(this.comboBoxCategory);
            this.Controls.Add(this.validatingTextBoxDisplayName);
            this.Controls.Add(this.validatingTextBoxShortName);
            this.Controls.Add(this.panelButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "NewUnitForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NewUnitForm_FormClosing);
            this.Load += new System.EventHandler(this.NewUnitForm_Load);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private GALMETRA.Common.Controls.ValidatingTextBox validatingTextBoxShortName;
        private GALMETRA.Common.Controls.ValidatingTextBox validatingTextBoxDisplayName;
        private System.Windows.Forms.ComboBox comboBoxCategory;
        private System.Windows.Forms.Label labeCategory;
        private GALMETRA.Common.Controls.ValidatingTextBox validatingTextBoxMultiplier;
        private GALMETRA.Common.Controls.ValidatingTextBox validatingTextBoxOffSet;
        private System.Windows.Forms.Label labelBaseUnit;
    }
}
