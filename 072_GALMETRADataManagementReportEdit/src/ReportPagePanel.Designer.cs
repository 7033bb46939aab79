namespace GALMETRA.DataManagement.ReportEditor
{
    partial class ReportPagePanel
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
            this.SuspendLayout();
            // 
            // ReportPagePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ReportPagePanel";
            this.Size = new System.Drawing.Size(292, 297);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ReportPagePanel_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ReportPagePanel_MouseClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ReportPagePanel_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ReportPagePanel_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ReportPagePanel_MouseUp);
            this.Resize += new System.EventHandler(this.ReportPagePanel_Resize);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
