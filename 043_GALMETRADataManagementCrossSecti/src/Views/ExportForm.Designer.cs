using System.ComponentModel;
using System.Windows.Forms;

#region using

using GALMETRA.DataManagement.Core.Controls.UserControls;

#endregion using

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// Cross section export view.
    /// </summary>
    public partial class ExportForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private ExportControl exportControl;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this.exportControl = new GALMETRA.DataManagement.Core.Controls.UserControls.ExportControl();
            this.SuspendLayout();
            //
            // exportControl
            //
            this.exportControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.exportControl.Location = new System.Drawing.Point(0, 0);
            this.exportControl.MinimumSize = new System.Drawing.Size(280, 300);
            this.exportControl.Name = "exportControl";
            this.exportControl.OutputPath = "";
            this.exportControl.Printer = null;
            this.exportControl.Settings = null;
            this.exportControl.ShowFileTypeOption = true;
            this.exportControl.ShowLayout = true;
            this.exportControl.Size = new System.Drawing.Size(414, 653);
            this.exportControl.TabIndex = 0;
            this.exportControl.TemplateSourceFolder = null;
            //
            // ExportForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(414, 653);
            this.Controls.Add(this.exportControl);
            this.Name = "ExportForm";
            this.Text = "Export cross section";
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
