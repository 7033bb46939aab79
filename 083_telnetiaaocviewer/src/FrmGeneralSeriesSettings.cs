/*
 * Edits a line series' settings in a dialog: its colour and label visibility, plus a line width,
 * dash style and marker visibility that are applied to every interval at once. LoadSettings fills
 * the controls from the SeriesSettings object, taking the line values from interval 0. Each
 * control's change handler writes its value straight back to that same shared object and then
 * calls UpdatePreview. UpdatePreview copies interval 0's pen width, style and marker state onto
 * the preview series, a TeeChart Line. Edits land in the settings object as soon as they are made,
 * not when the form closes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using telnetia.aoc.business;

namespace telnetia.aoc.viewer
{
	/// <summary>
	/// The general settings of a line series (or of a plot line): its colour, labels, and the
	/// style, width and markers of its line, which are set on every interval at once.
	/// </summary>
	public class FrmGeneralSeriesSettings : FrmAbstractSeriesSettings
	{
		private Button btnLineColor;
		private Label lblLineColor;
		private Label lblLineWidth;
		private NumericUpDown numLineWidth;
		private Label lblLineStyle;
		private ComboBox cboLineStyle;
		private CheckBox ckbMarkerVisible;
		private CheckBox ckbLabelVisible;

		public FrmGeneralSeriesSettings()
		{
		}

		public FrmGeneralSeriesSettings(SeriesSettings settings, bool showApplyToAll)
			: base(settings, new Steema.TeeChart.Styles.Line())
		{
			// Assigned after the base constructor has run, so the Apply-to-all button exists.
			btnApplyToAll.Visible = showApplyToAll;
		}

		protected override void Initialize()
		{
			base.Initialize();
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lblLineColor = new Label();
			this.btnLineColor = new Button();
			this.lblLineWidth = new Label();
			this.numLineWidth = new NumericUpDown();
			this.lblLineStyle = new Label();
			this.cboLineStyle = new ComboBox();
			this.ckbMarkerVisible = new CheckBox();
			this.ckbLabelVisible = new CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.numLineWidth)).BeginInit();
			this.SuspendLayout();

			this.lblLineColor.Location = new Point(8, 12);
			this.lblLineColor.Size = new Size(70, 20);
			this.lblLineColor.Text = "Line color";
			this.btnLineColor.Location = new Point(80, 8);
			this.btnLineColor.Size = new Size(80, 23);
			this.btnLineColor.Click += new EventHandler(this.btnLineColor_Click);

			this.lblLineWidth.Location = new Point(176, 12);
			this.lblLineWidth.Size = new Size(70, 20);
			this.lblLineWidth.Text = "Line width";
			this.numLineWidth.Location = new Point(250, 9);
			this.numLineWidth.Size = new Size(90, 20);
			this.numLineWidth.Minimum = 0;
			this.numLineWidth.Maximum = 20;
			this.numLineWidth.ValueChanged += new EventHandler(this.numLineWidth_ValueChanged);

			this.lblLineStyle.Location = new Point(8, 42);
			this.lblLineStyle.Size = new Size(70, 20);
			this.lblLineStyle.Text = "Line style";
			this.cboLineStyle.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboLineStyle.Location = new Point(80, 38);
			this.cboLineStyle.Size = new Size(80, 21);
			this.cboLineStyle.Items.AddRange(new object[] { DashStyle.Solid, DashStyle.Dash, DashStyle.Dot, DashStyle.DashDot, DashStyle.DashDotDot });
			this.cboLineStyle.SelectedIndexChanged += new EventHandler(this.cboLineStyle_SelectedIndexChanged);

			this.ckbMarkerVisible.Location = new Point(176, 40);
			this.ckbMarkerVisible.Size = new Size(160, 20);
			this.ckbMarkerVisible.Text = "Markers visible";
			this.ckbMarkerVisible.CheckedChanged += new EventHandler(this.ckbMarkerVisible_CheckedChanged);

			this.ckbLabelVisible.Location = new Point(8, 68);
			this.ckbLabelVisible.Size = new Size(160, 20);
			this.ckbLabelVisible.Text = "Labels visible";
			this.ckbLabelVisible.CheckedChanged += new EventHandler(this.ckbLabelVisible_CheckedChanged);

			this.Controls.AddRange(new Control[] { this.lblLineColor, this.btnLineColor, this.lblLineWidth, this.numLineWidth,
				this.lblLineStyle, this.cboLineStyle, this.ckbMarkerVisible, this.ckbLabelVisible });
			this.Text = "General Series Settings";
			((System.ComponentModel.ISupportInitialize)(this.numLineWidth)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// A typed view of the base SeriesSettings property; the cast throws InvalidCastException
		/// if the form was given some other ISeriesSettings.
		/// </summary>
		private SeriesSettings LineSettings
		{
			get { return (SeriesSettings)SeriesSettings; }
		}

		/// <summary>
		/// Shows the series colour and the line of the first interval.
		/// </summary>
		protected override void LoadSettings(ISeriesSettings lsettings)
		{
			base.LoadSettings(lsettings);
			SeriesSettings settings = (SeriesSettings)lsettings;
			btnLineColor.BackColor = settings.SeriesColor;
			// Only exact black gets a white fore colour; every other colour, dark ones included,
			// gets black.
			btnLineColor.ForeColor = settings.SeriesColor == Color.Black ? Color.White : Color.Black;
			ckbLabelVisible.Checked = settings.LabelVisible;
			// The controls show interval 0 only, even when later intervals differ; with no
			// intervals the line controls keep whatever they showed before. Assigning these
			// controls raises their change handlers, so once SeriesSettings is set, loading copies
			// interval 0's width, style and marker state onto every interval.
			if (settings.GetIntervalsCount() > 0)
			{
				IntervalSettings first = settings.GetSettings(0);
				// NumericUpDown.Value throws outside Minimum..Maximum, so the width is clamped to
				// 0..20 first; a stored width of 25 shows as 20, and the handler then writes 20 to
				// all intervals.
				numLineWidth.Value = Math.Max(numLineWidth.Minimum, Math.Min(numLineWidth.Maximum, first.LineWidth));
				// The list holds boxed DashStyle values, which compare by value, so the stored
				// style selects the matching entry.
				cboLineStyle.SelectedItem = first.LineStyle;
				ckbMarkerVisible.Checked = first.MarkerVisible;
			}
			UpdatePreview(settings);
		}

		/// <summary>
		/// Reads only interval 0, matching what LoadSettings shows; with no intervals, the preview
		/// keeps its pen and pointer as they were.
		/// </summary>
		protected override void UpdatePreview(ISeriesSettings lSettings)
		{
			base.UpdatePreview(lSettings);
			SeriesSettings settings = (SeriesSettings)lSettings;
			Steema.TeeChart.Styles.Line line = (Steema.TeeChart.Styles.Line)PreviewSeries;
			if (settings.GetIntervalsCount() > 0)
			{
				line.LinePen.Width = settings.GetSettings(0).LineWidth;
				line.LinePen.Style = settings.GetSettings(0).LineStyle;
				line.Pointer.Visible = settings.GetSettings(0).MarkerVisible;
			}
		}

		private void btnLineColor_Click(object sender, EventArgs e)
		{
			ColorDialog dlg = new ColorDialog();
			dlg.Color = LineSettings.SeriesColor;
			// The settings change only on OK; Cancel leaves both the colour and the preview as
			// they were.
			if (DialogResult.OK == dlg.ShowDialog(this))
			{
				LineSettings.SeriesColor = dlg.Color;
				btnLineColor.BackColor = dlg.Color;
				btnLineColor.ForeColor = dlg.Color == Color.Black ? Color.White : Color.Black;
				UpdatePreview(LineSettings);
			}
		}

		private void numLineWidth_ValueChanged(object sender, EventArgs e)
		{
			// Returns when no settings are attached, so a change to the control then writes
			// nothing.
			if (SeriesSettings == null) return;
			// Every interval gets the same width; with zero intervals nothing is written, but the
			// preview is still refreshed.
			for (int i = 0; i < LineSettings.GetIntervalsCount(); i++)
				LineSettings.GetSettings(i).LineWidth = (int)numLineWidth.Value;
			UpdatePreview(LineSettings);
		}

		private void cboLineStyle_SelectedIndexChanged(object sender, EventArgs e)
		{
			// SelectedItem is null while nothing is selected, and the cast to DashStyle would then
			// throw, so such a change is skipped.
			if (SeriesSettings == null || cboLineStyle.SelectedItem == null) return;
			for (int i = 0; i < LineSettings.GetIntervalsCount(); i++)
				LineSettings.GetSettings(i).LineStyle = (DashStyle)cboLineStyle.SelectedItem;
			UpdatePreview(LineSettings);
		}

		private void ckbMarkerVisible_CheckedChanged(object sender, EventArgs e)
		{
			if (SeriesSettings == null) return;
			for (int i = 0; i < LineSettings.GetIntervalsCount(); i++)
				LineSettings.GetSettings(i).MarkerVisible = ckbMarkerVisible.Checked;
			UpdatePreview(LineSettings);
		}

		private void ckbLabelVisible_CheckedChanged(object sender, EventArgs e)
		{
			if (SeriesSettings == null) return;
			// Label visibility belongs to the whole series, not to each interval, so no loop is
			// needed here.
			LineSettings.LabelVisible = ckbLabelVisible.Checked;
			UpdatePreview(LineSettings);
		}
	}
}
