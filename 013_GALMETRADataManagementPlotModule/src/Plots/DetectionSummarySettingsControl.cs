/*
 * Lets a user edit a DetectionSummarySettings object through a bar-width spinner, three color
 * swatches and two check boxes. LoadSettings copies the object's values into the controls and
 * ApplySettings copies them back, so the controls hold pending edits in between. Each color
 * panel's BackColor is the stored color: its button opens a dialog seeded from the panel and
 * writes the choice back. The base class reaches the edited object through Settings.
 */
namespace GALMETRA.DataManagement.PlotModule.Plots
{
    using System;
    using System.Windows.Forms;
    using GALMETRA.Common;
    using GALMETRA.DataManagement.Infrastructure.Library;
    using Infragistics;

    public class DetectionSummarySettingsControl : CustomSettingsControl
    {
        /// <summary>
        /// The edited object; it changes only when ApplySettings runs.
        /// </summary>
        private DetectionSummarySettings m_settings;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown upDownWidth;
        private System.Windows.Forms.Button buttonMDLColor;
        private System.Windows.Forms.Panel panelMDLColor;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonBelowColor;
        private System.Windows.Forms.Panel panelBelowColor;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button buttonAboveColor;
        private System.Windows.Forms.Panel panelAboveColor;
        private System.Windows.Forms.CheckBox checkBoxShowCount;
        private System.Windows.Forms.CheckBox checkBoxCountAxis;

        protected override CustomPlotSettings Settings => m_settings;

        /// <summary>
        /// Controls keep their designer defaults until LoadSettings is called; the constructor does
        /// not copy the settings in.
        /// </summary>
        public DetectionSummarySettingsControl(DetectionSummarySettings settings) : base()
        {
            InitializeComponent();
            m_settings = settings;
        }

        protected override void ApplySettings()
        {
            // Convert.ToInt32 rounds a decimal to the nearest integer, ties to even.
            m_settings.BarWidth = Convert.ToInt32(upDownWidth.Value);
            m_settings.MDLColor = panelMDLColor.BackColor;
            m_settings.BelowStandardColor = panelBelowColor.BackColor;
            m_settings.ExceedanceColor = panelAboveColor.BackColor;
            m_settings.ShowCount = checkBoxShowCount.Checked;
            m_settings.ShowCountOnAxis = checkBoxCountAxis.Checked;
        }

        /// <summary>
        /// The data argument is not read; values come only from the settings given to the
        /// constructor. BarWidth must lie within the spinner's range, minimum 10, or assigning
        /// Value throws ArgumentOutOfRangeException.
        /// </summary>
        public override void LoadSettings(IPlotDataSettings data)
        {
            upDownWidth.Value = m_settings.BarWidth;
            panelMDLColor.BackColor = m_settings.MDLColor;
            panelBelowColor.BackColor = m_settings.BelowStandardColor;
            panelAboveColor.BackColor = m_settings.ExceedanceColor;
            checkBoxShowCount.Checked = m_settings.ShowCount;
            checkBoxCountAxis.Checked = m_settings.ShowCountOnAxis;
        }

        /// <summary>
        /// Any exception from the dialog is logged and shown instead of escaping the click event.
        /// </summary>
        private void ButtonMDLColor_Click(object sender, EventArgs e)
        {
            try
            {
                EditColor(panelMDLColor);
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonBelowColor_Click(object sender, EventArgs e)
        {
            try
            {
                EditColor(panelBelowColor);
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonAboveColor_Click(object sender, EventArgs e)
        {
            try
            {
                EditColor(panelAboveColor);
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Cancelling leaves the panel, and so the pending color, unchanged; the dialog is disposed
        /// either way.
        /// </summary>
        private void EditColor(Panel panel)
        {
            using (UltraColorDialog colorDialog = new UltraColorDialog())
            {
                colorDialog.Color = panel.BackColor;
                colorDialog.StartPosition = FormStartPosition.CenterParent;
                if (colorDialog.ShowDialog() == DialogResult.OK)
                {
                    panel.BackColor = colorDialog.Color;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Positions and text come from the resource file, while the spinner's minimum of 10 and
        /// starting value of 20 are set here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetectionSummarySettingsControl));
            this.label1 = new System.Windows.Forms.Label();
            this.upDownWidth = new System.Windows.Forms.NumericUpDown();
            this.buttonMDLColor = new System.Windows.Forms.Button();
            this.panelMDLColor = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonBelowColor = new System.Windows.Forms.Button();
            this.panelBelowColor = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonAboveColor = new System.Windows.Forms.Button();
            this.panelAboveColor = new System.Windows.Forms.Panel();
            this.checkBoxShowCount = new System.Windows.Forms.CheckBox();
            this.checkBoxCountAxis = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.upDownWidth)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // upDownWidth
            // 
            resources.ApplyResources(this.upDownWidth, "upDownWidth");
            this.upDownWidth.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.upDownWidth.Name = "upDownWidth";
            this.upDownWidth.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // buttonMDLColor
            // 
            resources.ApplyResources(this.buttonMDLColor, "buttonMDLColor");
            this.buttonMDLColor.Name = "buttonMDLColor";
            this.buttonMDLColor.UseVisualStyleBackColor = true;
            this.buttonMDLColor.Click += new System.EventHandler(this.ButtonMDLColor_Click);
            // 
            // panelMDLColor
            // 
            this.panelMDLColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelMDLColor, "panelMDLColor");
            this.panelMDLColor.Name = "panelMDLColor";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buttonBelowColor
            // 
            resources.ApplyResources(this.buttonBelowColor, "buttonBelowColor");
            this.buttonBelowColor.Name = "buttonBelowColor";
            this.buttonBelowColor.UseVisualStyleBackColor = true;
            this.buttonBelowColor.Click += new System.EventHandler(this.ButtonBelowColor_Click);
            // 
            // panelBelowColor
            // 
            this.panelBelowColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelBelowColor, "panelBelowColor");
            this.panelBelowColor.Name = "panelBelowColor";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // buttonAboveColor
            // 
            resources.ApplyResources(this.buttonAboveColor, "buttonAboveColor");
            this.buttonAboveColor.Name = "buttonAboveColor";
            this.buttonAboveColor.UseVisualStyleBackColor = true;
            this.buttonAboveColor.Click += new System.EventHandler(this.ButtonAboveColor_Click);
            // 
            // panelAboveColor
            // 
            this.panelAboveColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelAboveColor, "panelAboveColor");
            this.panelAboveColor.Name = "panelAboveColor";
            // 
            // checkBoxShowCount
            // 
            resources.ApplyResources(this.checkBoxShowCount, "checkBoxShowCount");
            this.checkBoxShowCount.Name = "checkBoxShowCount";
            this.checkBoxShowCount.UseVisualStyleBackColor = true;
            // 
            // checkBoxCountAxis
            // 
            resources.ApplyResources(this.checkBoxCountAxis, "checkBoxCountAxis");
            this.checkBoxCountAxis.Name = "checkBoxCountAxis";
            this.checkBoxCountAxis.UseVisualStyleBackColor = true;
            // 
            // DetectionSummarySettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxCountAxis);
            this.Controls.Add(this.checkBoxShowCount);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.buttonAboveColor);
            this.Controls.Add(this.panelAboveColor);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonBelowColor);
            this.Controls.Add(this.panelBelowColor);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.buttonMDLColor);
            this.Controls.Add(this.panelMDLColor);
            this.Controls.Add(this.upDownWidth);
            this.Controls.Add(this.label1);
            this.Name = "DetectionSummarySettingsControl";
            ((System.ComponentModel.ISupportInitialize)(this.upDownWidth)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
