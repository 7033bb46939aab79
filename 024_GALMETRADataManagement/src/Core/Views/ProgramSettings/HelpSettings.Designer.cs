using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.DataManagement.Core.Views.ProgramSettings
{
    partial class HelpSettings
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
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this.radioButtonOnlineHelp = new System.Windows.Forms.RadioButton();
            this.radioButtonLocalHelp = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // radioButtonOnlineHelp
            // 
            this.radioButtonOnlineHelp.AutoSize = true;
            this.radioButtonOnlineHelp.Checked = true;
            this.radioButtonOnlineHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonOnlineHelp.Location = new System.Drawing.Point(15, 15);
            this.radioButtonOnlineHelp.Name = "radioButtonOnlineHelp";
            this.radioButtonOnlineHelp.Size = new System.Drawing.Size(183, 17);
            this.radioButtonOnlineHelp.TabIndex = 34;
            this.radioButtonOnlineHelp.TabStop = true;
            this.radioButtonOnlineHelp.Text = "Use Online Help (Recommended)";
            this.radioButtonOnlineHelp.UseVisualStyleBackColor = true;
            // 
            // radioButtonLocalHelp
            // 
            this.radioButtonLocalHelp.AutoSize = true;
            this.radioButtonLocalHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonLocalHelp.Location = new System.Drawing.Point(15, 38);
            this.radioButtonLocalHelp.Name = "radioButtonLocalHelp";
            this.radioButtonLocalHelp.Size = new System.Drawing.Size(117, 17);
            this.radioButtonLocalHelp.TabIndex = 35;
            this.radioButtonLocalHelp.Text = "Use Local Help File";
            this.radioButtonLocalHelp.UseVisualStyleBackColor = true;
            // 
            // HelpSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(radioButtonOnlineHelp);
            this.Controls.Add(radioButtonLocalHelp);
            this.Name = "HelpSettings";
            this.Size = new System.Drawing.Size(673, 433);
            this.Load += new System.EventHandler(this.HelpSettings_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.RadioButton radioButtonOnlineHelp;
        private System.Windows.Forms.RadioButton radioButtonLocalHelp;
    }
}
