namespace GALMETRA.DataManagement.HelpModule.Views
{
	partial class SelectHelpSourceForm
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectHelpSourceForm));
			this.radioButtonLocalHelp = new System.Windows.Forms.RadioButton();
			this.radioButtonOnlineHelp = new System.Windows.Forms.RadioButton();
			this.buttonOK = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// radioButtonLocalHelp
			// 
			resources.ApplyResources(this.radioButtonLocalHelp, "radioButtonLocalHelp");
			this.radioButtonLocalHelp.Name = "radioButtonLocalHelp";
			this.radioButtonLocalHelp.TabStop = true;
			this.radioButtonLocalHelp.UseVisualStyleBackColor = true;
			// 
			// radioButtonOnlineHelp
			// 
			resources.ApplyResources(this.radioButtonOnlineHelp, "radioButtonOnlineHelp");
			this.radioButtonOnlineHelp.Name = "radioButtonOnlineHelp";
			this.radioButtonOnlineHelp.TabStop = true;
			this.radioButtonOnlineHelp.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// SelectHelpSourceForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.radioButtonLocalHelp);
			this.Controls.Add(this.radioButtonOnlineHelp);
			this.Controls.Add(this.buttonOK);
			this.Name = "SelectHelpSourceForm";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.RadioButton radioButtonLocalHelp;
		private System.Windows.Forms.RadioButton radioButtonOnlineHelp;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label label1;
	}
}
