using System.Diagnostics.CodeAnalysis;

namespace GALMETRA.DataManagement.Core
{

    partial class CreateOrOpenInputBox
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateOrOpenInputBox));
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.radioButtonCreate = new System.Windows.Forms.RadioButton();
            this.radioButtonOpen = new System.Windows.Forms.RadioButton();
            this.textBoxCreate = new System.Windows.Forms.TextBox();
            this.comboBoxList = new System.Windows.Forms.ComboBox();
            this.errorLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // radioButtonCreate
            // 
            resources.ApplyResources(this.radioButtonCreate, "radioButtonCreate");
            this.radioButtonCreate.Checked = true;
            this.radioButtonCreate.Name = "radioButtonCreate";
            this.radioButtonCreate.TabStop = true;
            this.radioButtonCreate.UseVisualStyleBackColor = true;
            this.radioButtonCreate.CheckedChanged += new System.EventHandler(this.radioButtonCreate_CheckedChanged);
            // 
            // radioButtonOpen
            // 
            resources.ApplyResources(this.radioButtonOpen, "radioButtonOpen");
            this.radioButtonOpen.Name = "radioButtonOpen";
            this.radioButtonOpen.UseVisualStyleBackColor = true;
            this.radioButtonOpen.CheckedChanged += new System.EventHandler(this.radioButtonCreate_CheckedChanged);
            // 
            // textBoxCreate
            // 
            resources.ApplyResources(this.textBoxCreate, "textBoxCreate");
            this.textBoxCreate.Name = "textBoxCreate";
            this.textBoxCreate.TextChanged += new System.EventHandler(this.textBoxCreate_TextChanged);
            this.textBoxCreate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxCreate_KeyPress);
            // 
            // comboBoxList
            // 
            resources.ApplyResources(this.comboBoxList, "comboBoxList");
            this.comboBoxList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxList.FormattingEnabled = true;
            this.comboBoxList.Name = "comboBoxList";
            // 
            // errorLabel
            // 
            resources.ApplyResources(this.errorLabel, "errorLabel");
            this.errorLabel.Name = "errorLabel";
            // 
            // CreateOrOpenInputBox
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.errorLabel);
            this.Controls.Add(this.comboBoxList);
            this.Controls.Add(this.textBoxCreate);
            this.Controls.Add(this.radioButtonOpen);
            this.Controls.Add(this.radioButtonCreate);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "CreateOrOpenInputBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.RadioButton radioButtonCreate;
		private System.Windows.Forms.RadioButton radioButtonOpen;
		private System.Windows.Forms.TextBox textBoxCreate;
		private System.Windows.Forms.ComboBox comboBoxList;
        private System.Windows.Forms.Label errorLabel;
    }
}
