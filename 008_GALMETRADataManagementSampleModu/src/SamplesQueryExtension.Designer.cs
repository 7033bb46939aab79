namespace GALMETRA.DataManagement.SampleModule
{
	partial class SamplesQueryExtension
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
			this.buttonParameter = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonParameter
			// 
			this.buttonParameter.Location = new System.Drawing.Point(15, 29);
			this.buttonParameter.Name = "buttonParameter";
			this.buttonParameter.Size = new System.Drawing.Size(158, 23);
			this.buttonParameter.TabIndex = 0;
			this.buttonParameter.Text = "Add parameter condition";
			this.buttonParameter.UseVisualStyleBackColor = true;
			this.buttonParameter.Click += new System.EventHandler(this.ButtonParameter_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Parameters";
			// 
			// SamplesQueryExtension
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonParameter);
			this.Name = "SamplesQueryExtension";
			this.Size = new System.Drawing.Size(182, 59);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Button buttonParameter;
		private System.Windows.Forms.Label label1;
	}
}
