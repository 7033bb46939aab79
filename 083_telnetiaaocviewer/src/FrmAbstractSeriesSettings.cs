/*
 * Provides a base dialog for editing a chart series' display settings, with a small live preview
 * chart. The constructor copies the incoming settings, builds the preview series and then hands
 * the working copy to the virtual LoadSettings. Subclasses edit that copy through SeriesSettings
 * and can call UpdatePreview to redraw the sample. Apply and Apply to All both go through
 * ApplyChanges, which raises the change events. Only Close sets a DialogResult, so only Close
 * dismisses the form.
 */
using System;
using Steema.TeeChart.Styles;
using Steema.TeeChart;
using telnetia.aoc.business;

namespace telnetia.aoc.viewer
{
	/// <summary>
	/// Summary description for FrmAbstractSeriesSettings.
	/// </summary>
	public class FrmAbstractSeriesSettings : System.Windows.Forms.Form
	{
		#region Eventos
		public delegate void OnApplySeriesChangesEvent(ISeriesSettings sett, bool applyToAll);
		public event OnApplySeriesChangesEvent OnApplySeriesChanges;

		/// <summary>
		/// Raised only when the working copy is a SeriesSettings, after OnApplySeriesChanges.
		/// </summary>
		public delegate void OnApplyPlotLineChangesEvent(SeriesSettings sett, bool applyToAll);
		public event OnApplyPlotLineChangesEvent OnApplyPlotLineChanges;

		public delegate void OnApplyMCLLineChangesEvent(SeriesSettings sett, bool applyToAll);
		public event OnApplyMCLLineChangesEvent OnApplyMCLLineChanges;
		#endregion Eventos

		protected System.ComponentModel.Container components = null;

		protected System.Windows.Forms.Button btnApplyToAll;
		protected System.Windows.Forms.Button btnOk;
		protected System.Windows.Forms.Button btnCancel;

		private ISeriesSettings result = null;
		private ISeriesSettings newLineSettings = null;
		
		private System.Windows.Forms.GroupBox gpbPreview;
		private Steema.TeeChart.TChart tChart_Preview;
		protected Series previewSeries;

		#region Constructores
		/// <summary>
		/// Builds only the controls, so newLineSettings and previewSeries stay null until a
		/// subclass sets them.
		/// </summary>
		protected FrmAbstractSeriesSettings()
		{
			Initialize();
		}
		
		protected FrmAbstractSeriesSettings(ISeriesSettings settings, Series series)
		{
			Initialize();
            // Separate clones keep edits to the working copy away from the caller's object and
            // from result.
            result = settings.Clone();

			newLineSettings = settings.Clone();
			// Runs before LoadSettings so that an override can already read PreviewSeries.
			AddPreviewSeries(series);

			LoadSettings(newLineSettings);
		}
		
		protected ISeriesSettings SeriesSettings
		{
			get{return newLineSettings;}
			set{newLineSettings = value;}
		}

		protected Series PreviewSeries
		{
			get{return previewSeries;}
		}

		/// <summary>
		/// Called from both constructors, so an override runs before the derived constructor's
		/// body.
		/// </summary>
		protected virtual void Initialize()
		{
			InitializeComponent();
		}
		#endregion Constructores

		#region Generated Code
		private void InitializeComponent()
		{
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.gpbPreview = new System.Windows.Forms.GroupBox();
			this.tChart_Preview = new Steema.TeeChart.TChart();
			this.btnApplyToAll = new System.Windows.Forms.Button();
			this.gpbPreview.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.Location = new System.Drawing.Point(180, 267);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(80, 23);
			this.btnOk.TabIndex = 10;
			this.btnOk.Text = "Apply";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(263, 267);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 23);
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "Close";
			// 
			// gpbPreview
			// 
			this.gpbPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.gpbPreview.Controls.Add(this.tChart_Preview);
			this.gpbPreview.Location = new System.Drawing.Point(6, 99);
			this.gpbPreview.Name = "gpbPreview";
			this.gpbPreview.Size = new System.Drawing.Size(339, 160);
			this.gpbPreview.TabIndex = 9;
			this.gpbPreview.TabStop = false;
			this.gpbPreview.Text = "Preview";
			// 
			// tChart_Preview
			// 
			this.tChart_Preview.Aspect.ElevationFloat = 345F;
			this.tChart_Preview.Aspect.RotationFloat = 345F;
			this.tChart_Preview.Aspect.View3D = false;
			this.tChart_Preview.Axes.Bottom.Automatic = true;
			this.tChart_Preview.Axes.Bottom.Grid.ZPosition = 0;
			this.tChart_Preview.Axes.Bottom.Labels.Font.Shadow.Visible = false;
			this.tChart_Preview.Axes.Bottom.Labels.Shadow.Visible = false;
			this.tChart_Preview.Axes.Bottom.Title.Font.Shadow.Visible = false;
			this.tChart_Preview.Axes.Bottom.Title.Shadow.Visible = false;
			this.tChart_Preview.Axes.Depth.Automatic = true;
			this.tChart_Preview.Axes.Depth.Grid.ZPosition = 0;
			this.tChart_Preview.Axes.Depth.Labels.Font.Shadow.Visible = false;
			this.tChart_Preview.Axes.Depth.Labels.Shadow.Visible = false;
			this.tChart_Preview.Axes.Depth.Title.Font.Shadow.Visible = false;
			this.tChart_Preview.Axes.Depth.Title.Shadow.Visible = false;
			this.tChart_Preview.Axes.DepthTop.Automatic = true;
			this.tChart_Preview.Axes.DepthTop.Grid.ZPosition = 0;
			this.tChart_Preview.Axes.DepthTop.Labels.Font.Shadow.Visible = false;
			this.tChart_Preview.Axes.DepthTop.Labels.Shadow.Visible = false;
			this.tChart_Preview.Axes.DepthTop.Title.Font.Shadow.Visible = false;
			this.tChart_Preview.Axes.DepthTop.Title.Shadow.Visible = false;
			this.tChart_Preview.Axes.Left.Automatic = true;
			this.tChart_Preview.Axes.Left.Grid.ZPosition = 0;
			this.tChart_Preview.Axes.Left.Labels.Font.Shadow.Visible = false;
			this.tChart_Preview.Axes.Left.Labels.Shadow.Visible = false;
			this.tChart_Preview.Axes.Left.Title.Font.Shadow.Visible = false;
			this.tChart_Preview.Axes.Left.Title.Shadow.Visible = false;
			this.tChart_Preview.Axes.Right.Automatic = true;
			this.tChart_Preview.Axes.Right.Grid.ZPosition = 0;
			this.tChart_Preview.Axes.Right.Labels.Font.Shadow.Visible = false;
			this.tChart_Preview.Axes.Right.Labels.Shadow.Visible = false;
			this.tChart_Preview.Axes.Right.Title.Font.Shadow.Visible = false;
			this.tChart_Preview.Axes.Right.Title.Shadow.Visible = false;
			this.tChart_Preview.Axes.Top.Automatic = true;
			this.tChart_Preview.Axes.Top.Grid.ZPosition = 0;
			this.tChart_Preview.Axes.Top.Labels.Font.Shadow.Visible = false;
			this.tChart_Preview.Axes.Top.Labels.Shadow.Visible = false;
			this.tChart_Preview.Axes.Top.Title.Font.Shadow.Visible = false;
			this.tChart_Preview.Axes.Top.Title.Shadow.Visible = false;
			this.tChart_Preview.Cursor = System.Windows.Forms.Cursors.Default;
			this.tChart_Preview.Footer.Font.Shadow.Visible = false;
			this.tChart_Preview.Footer.Shadow.Visible = false;
			this.tChart_Preview.Header.Font.Shadow.Visible = false;
			this.tChart_Preview.Header.Lines = new string[] {
																""};
			this.tChart_Preview.Header.Shadow.Visible = false;
			this.tChart_Preview.Header.Visible = false;
			this.tChart_Preview.Legend.Font.Shadow.Visible = false;
			this.tChart_Preview.Legend.Title.Font.Bold = true;
			this.tChart_Preview.Legend.Title.Font.Shadow.Visible = false;
			this.tChart_Preview.Legend.Title.Pen.Visible = false;
			this.tChart_Preview.Legend.Title.Shadow.Visible = false;
			this.tChart_Preview.Legend.Visible = false;
			this.tChart_Preview.Location = new System.Drawing.Point(8, 16);
			this.tChart_Preview.Name = "tChart_Preview";
			this.tChart_Preview.Panel.Shadow.Visible = false;
			this.tChart_Preview.Size = new System.Drawing.Size(322, 136);
			this.tChart_Preview.SubFooter.Font.Shadow.Visible = false;
			this.tChart_Preview.SubFooter.Shadow.Visible = false;
			this.tChart_Preview.SubHeader.Font.Shadow.Visible = false;
			this.tChart_Preview.SubHeader.Shadow.Visible = false;
			this.tChart_Preview.TabIndex = 0;
			this.tChart_Preview.Walls.Back.AutoHide = false;
			this.tChart_Preview.Walls.Back.Shadow.Visible = false;
			this.tChart_Preview.Walls.Bottom.AutoHide = false;
			this.tChart_Preview.Walls.Bottom.Shadow.Visible = false;
			this.tChart_Preview.Walls.Left.AutoHide = false;
			this.tChart_Preview.Walls.Left.Shadow.Visible = false;
			this.tChart_Preview.Walls.Right.AutoHide = false;
			this.tChart_Preview.Walls.Right.Shadow.Visible = false;
			this.tChart_Preview.Zoom.Allow = false;
			// 
			// btnApplyToAll
			// 
			this.btnApplyToAll.Location = new System.Drawing.Point(96, 267);
			this.btnApplyToAll.Name = "btnApplyToAll";
			this.btnApplyToAll.Size = new System.Drawing.Size(80, 23);
			this.btnApplyToAll.TabIndex = 12;
			this.btnApplyToAll.Text = "Apply to All";
			this.btnApplyToAll.Click += new System.EventHandler(this.btnApplyToAll_Click);
			// 
			// FrmAbstractSeriesSettings
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(351, 293);
			this.Controls.Add(this.btnApplyToAll);
			this.Controls.Add(this.gpbPreview);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmAbstractSeriesSettings";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "General Series Settings";
			this.gpbPreview.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		protected virtual void LoadSettings(ISeriesSettings settings)
		{
		}

		/// <summary>
		/// Label style, clipping and transparency are fixed here; a font size such as 8.25 is
		/// truncated to 8.
		/// </summary>
		protected virtual void UpdatePreview(ISeriesSettings lSettings)
		{
			previewSeries.Marks.Style = MarksStyles.Value;
			previewSeries.Marks.Clip = true;
			previewSeries.Marks.Transparent = true;

			previewSeries.Color = lSettings.SeriesColor;
			previewSeries.Marks.Font.Brush.Color = lSettings.LabelColor;
			previewSeries.Marks.Font.Name = lSettings.LabelFont.Name;
			previewSeries.Marks.Font.Size = (int)lSettings.LabelFont.Size;
			previewSeries.Marks.Font.Bold = lSettings.LabelFont.Bold;
			previewSeries.Marks.Font.Italic = lSettings.LabelFont.Italic;
			previewSeries.Marks.Visible = lSettings.LabelVisible;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Six sample points lie inside axes fixed at 0 to 10, so the preview does not rescale as
		/// settings change.
		/// </summary>
		private void AddPreviewSeries(Series series)
		{
			previewSeries = series;
			this.previewSeries.ShowInLegend = false;
			this.PreviewSeries.Marks.ArrowLength = 0;
			this.previewSeries.Depth = 0;
			this.previewSeries.Add(0, 7);
			this.previewSeries.Add(2, 4);
			this.previewSeries.Add(5, 6);
			this.previewSeries.Add(6, 2);
			this.previewSeries.Add(8, 10);
			this.previewSeries.Add(10, 3);

			this.tChart_Preview.Axes.Bottom.Maximum = 10;
			this.tChart_Preview.Axes.Bottom.Minimum = 0;
			this.tChart_Preview.Axes.Left.Maximum = 10;
			this.tChart_Preview.Axes.Left.Minimum = 0;
			
			this.tChart_Preview.Series.Add(previewSeries);
		}

		private void ApplyChanges(bool applyToAll)
		{
			try
			{
                // result now refers to the working copy itself, not to a clone.
                result = newLineSettings;

				if (OnApplySeriesChanges != null)
				{
					// Each handler gets its own clone, so later edits in the dialog do not reach
					// already-applied settings.
					OnApplySeriesChanges(newLineSettings.Clone(), applyToAll);
				}

				// For other ISeriesSettings types this is null, and both specialised events are
				// skipped.
				SeriesSettings tmp = newLineSettings as SeriesSettings;

				if (OnApplyPlotLineChanges != null && tmp != null)
				{
					OnApplyPlotLineChanges((SeriesSettings)tmp.Clone(), applyToAll);
				}

				if (OnApplyMCLLineChanges != null && tmp != null)
				{
					OnApplyMCLLineChanges((SeriesSettings)tmp.Clone(), applyToAll);
				}
			}
            catch (AquaChartingException ex)
            {
                telnetia.aoc.business.internacionalization.MessagePublisher.publish(ex);
            }
            catch (Exception ex)
            {
                // Other errors are wrapped with a message key so they are published the same way.
                telnetia.aoc.business.internacionalization.MessagePublisher.publish(new AquaChartingException("designer.FrmLegend.ErrorApplingSeriesSettings", ex.Message));
            }
		}

		private void btnOk_Click(object sender, System.EventArgs e) 
		{
			// Applies without closing the dialog; the user can keep editing and apply again.
			ApplyChanges(false);
		}

		private void btnApplyToAll_Click(object sender, System.EventArgs e) 
		{
			ApplyChanges(true);
		}
	}
}
