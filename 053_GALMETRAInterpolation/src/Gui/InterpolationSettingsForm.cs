/*
 * Hosts an InterpolatorSettingsControl in a dialog with OK and Cancel buttons. OK calls
 * UpdateSettings on the control through ApplyVisualChanges, and Cancel calls ReturnSettings; each
 * then closes the form. Neither button sets a DialogResult, and closing from the title bar runs
 * neither call.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GALMETRA.Interpolation.Business.Model;

namespace GALMETRA.Interpolation.Gui
{
    internal class InterpolationSettingsForm : Form
    {
        private System.ComponentModel.IContainer components;
        private InterpolatorSettingsControl interpolatorSettingsControl1;
        private GroupBox groupBox1;
        private Button btnOk;
        private Button btnCancel;

        public InterpolationSettingsForm()
        {
            InitializeComponent();
        }
        #region Visual elements

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Both buttons close the form with Close(); they differ only in which method of the
            // control runs first.
            interpolatorSettingsControl1.ReturnSettings();
            this.Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            ApplyVisualChanges();
            this.Close();
        }

        #endregion

        /// <summary>
        /// Public, so the control's edits can be pushed without closing the form; btnOk_Click calls
        /// it right before Close.
        /// </summary>
        public void ApplyVisualChanges()
        {
            interpolatorSettingsControl1.UpdateSettings();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InterpolationSettingsForm));
            this.interpolatorSettingsControl1 = new GALMETRA.Interpolation.Gui.InterpolatorSettingsControl();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // interpolatorSettingsControl1
            // 
            resources.ApplyResources(this.interpolatorSettingsControl1, "interpolatorSettingsControl1");
            this.interpolatorSettingsControl1.Name = "interpolatorSettingsControl1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.interpolatorSettingsControl1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // InterpolationSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.groupBox1);
            this.Name = "InterpolationSettingsForm";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        
    }
}
