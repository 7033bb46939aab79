/*
 * Edits a bar series' settings in a dialog: bar color, label visibility, label font and label
 * color. It builds on the base settings form and passes it a TeeChart Bar as the preview series.
 * LoadSettings copies stored values into the controls, and each handler writes one choice back to
 * SeriesSettings and refreshes the preview. Every cast assumes the settings object is a
 * BarSeriesSettings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using telnetia.aoc.business;

namespace telnetia.aoc.viewer
{
	public class FrmBarSeriesSettings : FrmAbstractSeriesSettings
	{
		private double m_min = 0;
		private double m_max = 0;
		private System.Windows.Forms.Button btnBarColor;
		private System.Windows.Forms.GroupBox gpbLabel;
		private System.Windows.Forms.CheckBox ckbLabelVisible;
		private System.Windows.Forms.Button btnLabelColor;
		private System.Windows.Forms.Label lblBarColor;
		private System.Windows.Forms.Button btnLabelFont;

		public FrmBarSeriesSettings()
		{
		}

		/// <summary>
		/// When showApplyToAll is false, the base form's apply-to-all button is hidden; min and max
		/// are only stored here.
		/// </summary>
		public FrmBarSeriesSettings( business.ISeriesSettings settings,
			double min, double max, bool showApplyToAll )
			: base( settings, new Steema.TeeChart.Styles.Bar() )
		{
			btnApplyToAll.Visible = showApplyToAll;
			m_min = min;
			m_max = max;
		}

		protected override void LoadSettings( business.ISeriesSettings lsettings )
		{
			base.LoadSettings(lsettings);
			// Throws InvalidCastException if settings of another type are passed in.
			business.BarSeriesSettings barSettings = ((business.BarSeriesSettings)lsettings);
			
			// A black swatch gets a white foreground so the button stays readable; other colors
			// keep the current foreground.
			if( barSettings.LabelColor == Color.Black )
				btnLabelColor.ForeColor = Color.White;
			 
			btnLabelColor.BackColor = barSettings.LabelColor;
			if( barSettings.SeriesColor == Color.Black )
				btnBarColor.ForeColor = Color.White;
			btnBarColor.BackColor = barSettings.SeriesColor;
			// Seeds the preview bar with the stored color before any edit.
			PreviewSeries.Color = barSettings.SeriesColor;
			ckbLabelVisible.Checked = barSettings.LabelVisible;
		}

		protected override void Initialize()
		{
			base.Initialize ();

			// InitializeComponent positions btnApplyToAll, btnOk and btnCancel but never creates
			// them, so base initialization must run first.
			InitializeComponent();
		}

		/// <summary>
		/// Cancel leaves settings, preview and button unchanged; on OK the foreground becomes white
		/// on black and black on any other color.
		/// </summary>
		private void btnBarColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog dlg = new ColorDialog();
			dlg.Color = SeriesSettings.SeriesColor;
			
			if( DialogResult.OK == dlg.ShowDialog( this ) )
			{
				SeriesSettings.SeriesColor = dlg.Color;
				UpdatePreview( (business.BarSeriesSettings)SeriesSettings );

				if( SeriesSettings.SeriesColor == Color.Black )
					btnBarColor.ForeColor = Color.White;
				else
					btnBarColor.ForeColor= Color.Black;
				btnBarColor.BackColor = SeriesSettings.SeriesColor;
			}
		}

		/// <summary>
		/// Also raised when LoadSettings changes Checked, which writes the same value back.
		/// </summary>
		private void ckbLabelVisible_CheckedChanged(object sender, System.EventArgs e)
		{
			((BarSeriesSettings)SeriesSettings).LabelVisible =
				ckbLabelVisible.Checked;
			UpdatePreview(SeriesSettings);
		}

		private void btnLabelFont_Click(object sender, System.EventArgs e)
		{
			FontDialog dlg = new FontDialog();
			dlg.Font = ((BarSeriesSettings)SeriesSettings).LabelFont;
			
			if( DialogResult.OK == dlg.ShowDialog( this ) )
			{
				((BarSeriesSettings)SeriesSettings).LabelFont = dlg.Font;
				UpdatePreview( (business.BarSeriesSettings)SeriesSettings );
			}
		}

		/// <summary>
		/// Same flow as the bar color button, applied to the label color.
		/// </summary>
		private void btnLabelColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog dlg = new ColorDialog();
			dlg.Color = ((business 
				.BarSeriesSettings)SeriesSettings).LabelColor;
			
			if( DialogResult.OK == dlg.ShowDialog( this ) )
			{
				((business.BarSeriesSettings)SeriesSettings).LabelColor
					= dlg.Color;
				UpdatePreview( (business.BarSeriesSettings)SeriesSettings );

				if( dlg.Color == Color.Black )
					btnLabelColor.ForeColor = Color.White;
				else
					btnLabelColor.ForeColor= Color.Black;

				btnLabelColor.BackColor = dlg.Color;
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnBarColor = new System.Windows.Forms.Button();
            this.gpbLabel = new System.Windows.Forms.GroupBox();
            this.btnLabelColor = new System.Windows.Forms.Button();
            this.btnLabelFont = new System.Windows.Forms.Button();
            this.ckbLabelVisible = new System.Windows.Forms.CheckBox();
            this.lblBarColor = new System.Windows.Forms.Label();
            this.gpbLabel.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnApplyToAll
            // 
            this.btnApplyToAll.Location = new System.Drawing.Point(93, 270);
            this.btnApplyToAll.Name = "btnApplyToAll";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(180, 270);
            this.btnOk.Name = "btnOk";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(263, 270);
            this.btnCancel.Name = "btnCancel";
            // 
            // btnBarColor
            // 
            this.btnBarColor.Location = new System.Drawing.Point(78, 69);
            this.btnBarColor.Name = "btnBarColor";
            this.btnBarColor.Size = new System.Drawing.Size(27, 23);
            this.btnBarColor.TabIndex = 12;
            this.btnBarColor.Click += new System.EventHandler(this.btnBarColor_Click);
            // 
            // gpbLabel
            // 
            this.gpbLabel.Controls.Add(this.btnLabelColor);
            this.gpbLabel.Controls.Add(this.btnLabelFont);
            this.gpbLabel.Controls.Add(this.ckbLabelVisible);
            this.gpbLabel.Location = new System.Drawing.Point(8, 12);
            this.gpbLabel.Name = "gpbLabel";
            this.gpbLabel.Size = new System.Drawing.Size(208, 48);
            this.gpbLabel.TabIndex = 13;
            this.gpbLabel.TabStop = false;
            this.gpbLabel.Text = "Label";
            // 
            // btnLabelColor
            // 
            this.btnLabelColor.Location = new System.Drawing.Point(168, 15);
            this.btnLabelColor.Name = "btnLabelColor";
            this.btnLabelColor.Size = new System.Drawing.Size(27, 23);
            this.btnLabelColor.TabIndex = 2;
            this.btnLabelColor.Click += new System.EventHandler(this.btnLabelColor_Click);
            // 
            // btnLabelFont
            // 
            this.btnLabelFont.Location = new System.Drawing.Point(72, 15);
            this.btnLabelFont.Name = "btnLabelFont";
            this.btnLabelFont.TabIndex = 1;
            this.btnLabelFont.Text = "Font";
            this.btnLabelFont.Click += new System.EventHandler(this.btnLabelFont_Click);
            // 
            // ckbLabelVisible
            // 
            this.ckbLabelVisible.Location = new System.Drawing.Point(8, 15);
            this.ckbLabelVisible.Name = "ckbLabelVisible";
            this.ckbLabelVisible.Size = new System.Drawing.Size(64, 24);
            this.ckbLabelVisible.TabIndex = 0;
            this.ckbLabelVisible.Text = "Visible";
            this.ckbLabelVisible.CheckedChanged += new System.EventHandler(this.ckbLabelVisible_CheckedChanged);
            // 
            // lblBarColor
            // 
            this.lblBarColor.Location = new System.Drawing.Point(15, 72);
            this.lblBarColor.Name = "lblBarColor";
            this.lblBarColor.Size = new System.Drawing.Size(57, 18);
            this.lblBarColor.TabIndex = 14;
            this.lblBarColor.Text = "Bar Color:";
            // 
            // FrmBarSeriesSettings
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(351, 299);
            this.Controls.Add(this.lblBarColor);
            this.Controls.Add(this.gpbLabel);
            this.Controls.Add(this.btnBarColor);
            this.Name = "FrmBarSeriesSettings";
            this.Text = "General Bar Series Settings";
            this.Controls.SetChildIndex(this.btnApplyToAll, 0);
            this.Controls.SetChildIndex(this.btnOk, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.btnBarColor, 0);
            this.Controls.SetChildIndex(this.gpbLabel, 0);
            this.Controls.SetChildIndex(this.lblBarColor, 0);
            this.gpbLabel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
