/*
 * Edits a RadialSettings object through a form. LoadSettings copies its fill and outline flags,
 * colors and line thickness into the widgets, and ApplySettings copies the widget values back. The
 * two color panels act as swatches that hold the chosen colors in between, so picking a color
 * changes only a panel and reaches the settings only when ApplySettings runs. The settings object
 * is given once to the constructor and exposed to the base class through Settings.
 */
using System;
using System.Windows.Forms;

using GALMETRA.Common;


namespace GALMETRA.DataManagement.PlotModule.Plots
{
	public class RadialSettingsControl : CustomSettingsControl
	{
		protected override CustomPlotSettings Settings
		{
			get
			{
				return m_settings;
			}
		}
		public RadialSettingsControl(RadialSettings settings)
		{
			InitializeComponent();

			m_settings = settings;
		}


		#region Control Event Handling


		protected override void ApplySettings()
		{
			m_settings.ShowFill = checkBoxShowFill.Checked;
			m_settings.FillColor = panelFillColor.BackColor;
			m_settings.ShowLine = checkBoxShowOutline.Checked;
			m_settings.LineColor = panelOutlineColor.BackColor;
			// The up-down is limited to 1 through 20 by the designer code, so the stored thickness
			// stays within that range.
			m_settings.LineThickness = Convert.ToSingle(upDownThickness.Value);
		}

		/// <summary>
		/// The data argument is not read, and values come only from the settings given to the
		/// constructor.
		/// </summary>
		public override void LoadSettings(IPlotDataSettings data)
		{
			checkBoxShowFill.Checked = m_settings.ShowFill;
			panelFillColor.BackColor = m_settings.FillColor;
			checkBoxShowOutline.Checked = m_settings.ShowLine;
			panelOutlineColor.BackColor = m_settings.LineColor;
			// NumericUpDown throws ArgumentOutOfRangeException if LineThickness falls outside 1 to
			// 20.
			upDownThickness.Value = Convert.ToDecimal(m_settings.LineThickness);
		}
		
		private void ButtonFillColor_Click(object sender, EventArgs e)
		{
			try
			{
				// The dialog opens on the current swatch color, and cancelling leaves the swatch
				// unchanged. Any failure is logged and shown rather than thrown out of the click
				// event.
				using (var dlg = new Infragistics.UltraColorDialog())
				{
					dlg.Color = panelFillColor.BackColor;
					dlg.StartPosition = FormStartPosition.CenterParent;
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						panelFillColor.BackColor = dlg.Color;
					}
				}
			}
			catch (Exception ex)
			{
				Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}
		
		private void ButtonOutlineColor_Click(object sender, EventArgs e)
		{
			try
			{
				// Works like the fill picker, but for the outline swatch.
				using (var dlg = new Infragistics.UltraColorDialog())
				{
					dlg.Color = panelOutlineColor.BackColor;
					dlg.StartPosition = FormStartPosition.CenterParent;
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						panelOutlineColor.BackColor = dlg.Color;
					}
				}
			}
			catch (Exception ex)
			{
				Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}

		#endregion Control Event Handling


		#region Designer stuff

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

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RadialSettingsControl));
			this.label1 = new System.Windows.Forms.Label();
			this.upDownThickness = new System.Windows.Forms.NumericUpDown();
			this.buttonFillColor = new System.Windows.Forms.Button();
			this.panelFillColor = new System.Windows.Forms.Panel();
			this.checkBoxShowFill = new System.Windows.Forms.CheckBox();
			this.checkBoxShowOutline = new System.Windows.Forms.CheckBox();
			this.buttonOutlineColor = new System.Windows.Forms.Button();
			this.panelOutlineColor = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.upDownThickness)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// upDownThickness
			// 
			resources.ApplyResources(this.upDownThickness, "upDownThickness");
			this.upDownThickness.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.upDownThickness.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.upDownThickness.Name = "upDownThickness";
			this.upDownThickness.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
			// 
			// buttonFillColor
			// 
			resources.ApplyResources(this.buttonFillColor, "buttonFillColor");
			this.buttonFillColor.Name = "buttonFillColor";
			this.buttonFillColor.UseVisualStyleBackColor = true;
			this.buttonFillColor.Click += new System.EventHandler(this.ButtonFillColor_Click);
			// 
			// panelFillColor
			// 
			this.panelFillColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.panelFillColor, "panelFillColor");
			this.panelFillColor.Name = "panelFillColor";
			// 
			// checkBoxShowFill
			// 
			resources.ApplyResources(this.checkBoxShowFill, "checkBoxShowFill");
			this.checkBoxShowFill.Name = "checkBoxShowFill";
			this.checkBoxShowFill.UseVisualStyleBackColor = true;
			// 
			// checkBoxShowOutline
			// 
			resources.ApplyResources(this.checkBoxShowOutline, "checkBoxShowOutline");
			this.checkBoxShowOutline.Name = "checkBoxShowOutline";
			this.checkBoxShowOutline.UseVisualStyleBackColor = true;
			// 
			// buttonOutlineColor
			// 
			resources.ApplyResources(this.buttonOutlineColor, "buttonOutlineColor");
			this.buttonOutlineColor.Name = "buttonOutlineColor";
			this.buttonOutlineColor.UseVisualStyleBackColor = true;
			this.buttonOutlineColor.Click += new System.EventHandler(this.ButtonOutlineColor_Click);
			// 
			// panelOutlineColor
			// 
			this.panelOutlineColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.panelOutlineColor, "panelOutlineColor");
			this.panelOutlineColor.Name = "panelOutlineColor";
			// 
			// RadialSettingsControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonOutlineColor);
			this.Controls.Add(this.checkBoxShowOutline);
			this.Controls.Add(this.panelOutlineColor);
			this.Controls.Add(this.checkBoxShowFill);
			this.Controls.Add(this.buttonFillColor);
			this.Controls.Add(this.panelFillColor);
			this.Controls.Add(this.upDownThickness);
			this.Controls.Add(this.label1);
			this.Name = "RadialSettingsControl";
			((System.ComponentModel.ISupportInitialize)(this.upDownThickness)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown upDownThickness;
		private System.Windows.Forms.Button buttonFillColor;
		private System.Windows.Forms.Panel panelFillColor;
		private System.Windows.Forms.CheckBox checkBoxShowFill;
		private System.Windows.Forms.CheckBox checkBoxShowOutline;
		private System.Windows.Forms.Button buttonOutlineColor;
		private System.Windows.Forms.Panel panelOutlineColor;
		private RadialSettings m_settings;
		private System.ComponentModel.IContainer components;
	}
}
