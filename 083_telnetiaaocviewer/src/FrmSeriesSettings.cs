/*
 * A dialog for editing how one chart series is drawn across a list of value ranges. The left grid
 * lists each range's name and upper breaking value, and the tabs edit the label and marker
 * settings of the range in the grid's active row. The constructor clones the incoming
 * SeriesSettings into a working copy. Every control handler writes into the IntervalSettings at
 * the active row's index, then redraws a small TeeChart preview line through SetLineSettings.
 * Activating a row calls UpdatePreview, which pushes that range's settings back into all the
 * controls. Apply raises three events, each carrying its own clone of the working copy.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Collections;
using System.Windows.Forms;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using System.ComponentModel;
using Steema.TeeChart.Styles;
using Line	= Steema.TeeChart.Styles.Line;
using System.Drawing.Drawing2D;
using telnetia.aoc.business.internacionalization;
using telnetia.aoc.business;
using Infragistics.Win.UltraWinGrid;

namespace telnetia.aoc.viewer
{
	/// <summary>
	/// Summary description for FrmSeriesSettings.
	/// </summary>
	public class FrmSeriesSettings : Form
	{
		private Panel panel1;
		private TabPage tabLabel;
		private TabPage tabSymbol;
		private Button btnAddRange;
		private Button btnRemoveRange;
		private Button btnOk;
		private Button btnCancel;
		private TabControl tabSeries;
		private TabPage tabLine;
		private GroupBox gbText;
		private Button btnFont;
		private Button btnColor;
		private GroupBox gbCustom;
		private GroupBox gbPreview;
		private Label lblPreview;
		private Label lblSymbol;
		private Label lblHeight;
		private Label lblWidth;
		private CheckBox chbVisible;
		private Button btnSymbolColor;
		private ComboBox cbSymbol;
		private NumericUpDown UpDownHeight;
		private NumericUpDown upDownWidth;
		private GroupBox gbMarkerPreview;
		private Button btnLineColor;
		private Label lblLineWidth;
		private Label lblStyle;
		private NumericUpDown upDownLineWidth;
		private ComboBox cbLineStyle;
		/// <summary>
		/// Copy of the settings taken at construction and returned by Result; nothing in this class
		/// writes to it afterwards.
		/// </summary>
		private telnetia.aoc.business.SeriesSettings	result;
		/// <summary>
		/// Working copy that every handler edits; interval i in it backs grid row i, so grid row
		/// order and interval order must stay in step.
		/// </summary>
		private telnetia.aoc.business.SeriesSettings	newLineSettings;
		private Steema.TeeChart.TChart tChart_SblPreview;
		/// <summary>
		/// Single line series on tChart_SblPreview that all handlers restyle to show the active
		/// range's settings.
		/// </summary>
		private Steema.TeeChart.Styles.Line previewLine;
		private GroupBox gbLinePreview;
		private CheckBox chkDifferentLabelSource;
		private CheckBox chkPreFix;
		private CheckBox chkPostFix;
		private ComboBox cboLabelSource;
		private TextBox txtPreFix;
		private TextBox txtPostFix;
		private Label lblSource;
		private Label lblPreFix;
		private Label lblPostFix;
		private ComboBox cboTextAlignment;
		private Label lblTextAlignment;
		private GroupBox grbMarkerSize;
		private CheckBox chkProprtional;
		private Label lblMinHeight;
		private Label lblMinWidth;
		private Label lblMaxHeight;
		private Label lblMaxWidth;
		private Label lblMinSize;
		private Label lblMaxSize;
		private NumericUpDown nUpDownMinHeight;
		private NumericUpDown nUpDownMinWidth;
		private NumericUpDown nUpDownMaxHeight;
		private NumericUpDown nUpDownMaxWidth;
		private Label lblMinValue;
		private Label lblMaxValue;
		private TextBox txtMinValue;
		private TextBox txtMaxValue;
		private CheckBox chkLabelVisible;
		private UltraGrid GridSeriesRange;
		/// <summary>
		/// Grid data source with a Name column and a Breaking value column, one row per interval of
		/// newLineSettings.
		/// </summary>
		private System.Data.DataTable RangeSeriesDataTable;
		private ImageList imageList1;
		private Label lblMinYVal;
		private Label lblMaxYVal;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Lower end of the chart's Y range; used as the floor when validating breaking values and
		/// as the MinValue of newly added ranges.
		/// </summary>
		private double minY = 0.0;
		private double maximumY = 0.0;
		/// <summary>
		/// Upper end of the chart's Y range; the last range's breaking value must equal it, and
		/// open-ended upper limits are replaced by it.
		/// </summary>
		private double maxY1 = 0.0;

		public FrmSeriesSettings(telnetia.aoc.business.SeriesSettings settings, double minimumY, double maximumY)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			// The range must be stored before Load_GridSeriesRange runs, because that method
			// substitutes maxY1 for upper limits of Double.MaxValue.
			this.maxY1 = maximumY;
			this.minY = minimumY;
		
			// Two independent clones: result keeps the input as it was, while newLineSettings
			// takes all edits, so closing without Apply leaves the caller's object untouched.
			this.result = (telnetia.aoc.business.SeriesSettings) settings.Clone();
			this.newLineSettings = (telnetia.aoc.business.SeriesSettings) settings.Clone();
			// The preview line must exist before the grid is loaded, since activating the first
			// row leads to UpdatePreview, which restyles previewLine.
			CreateAndAddPreviewLine();

			this.Load_GridSeriesRange(newLineSettings);

			// Shows the Y range rounded to two decimals, for example 3.14159 is shown as "Min :
			// 3.14".
			this.lblMinYVal.Text = "Min : " + Math.Round(this.minY, 2).ToString();
			this.lblMaxYVal.Text = "Max : " + Math.Round(this.maxY1, 2).ToString();				
			// Label controls start enabled or disabled from the first range's LabelVisible flag.
			this.EnableDisableTabLabelControls(newLineSettings.GetSettings(0).LabelVisible);

			// Proportional sizing enables only the min/max value and size controls; fixed sizing
			// enables only the single height and width controls.
			if(this.chkProprtional.Checked)
			{
				this.EnableDisableTabSymbolControls(false, true);
			}
			else
			{
				this.EnableDisableTabSymbolControls(true , false);
			}

			// Only the Labels and Symbol tabs stay visible; the Line tab's controls still exist
			// and UpdatePreview keeps filling them.
			this.tabSeries.TabPages.Remove(this.tabLine);
		}

		/// <summary>
		/// Toggles the label-formatting controls together; the prefix and postfix text boxes are
		/// not touched here because their state follows their own check boxes.
		/// </summary>
		private void EnableDisableTabLabelControls(bool enable)
		{
			this.lblPreview.Enabled = enable;
			this.btnFont.Enabled = enable;
			this.btnColor.Enabled = enable;
			this.chkDifferentLabelSource.Enabled = enable;
			this.chkPostFix.Enabled = enable;
			this.chkPreFix.Enabled = enable;
			this.cboTextAlignment.Enabled = enable;
			this.lblPreview.Enabled = enable;
		}

		/// <summary>
		/// Enables the fixed-size controls when regular is true and the min/max controls when
		/// minMax is true; every caller passes opposite values, so exactly one group is active.
		/// </summary>
		private void EnableDisableTabSymbolControls(bool regular, bool minMax)
		{
			this.lblHeight.Enabled = regular;
			this.lblWidth.Enabled = regular;
			this.UpDownHeight.Enabled = regular;
			this.upDownWidth.Enabled = regular;

			this.lblMinSize.Enabled = minMax;
			this.lblMinValue.Enabled = minMax;
			this.lblMinHeight.Enabled = minMax;
			this.lblMinWidth.Enabled = minMax;
			this.txtMinValue.Enabled = minMax;
			this.nUpDownMinHeight.Enabled = minMax;
			this.nUpDownMinWidth.Enabled = minMax;

			this.lblMaxSize.Enabled = minMax;
			this.lblMaxValue.Enabled = minMax;
			this.lblMaxHeight.Enabled = minMax;
			this.lblMaxWidth.Enabled = minMax;
			this.txtMaxValue.Enabled = minMax;
			this.nUpDownMaxHeight.Enabled = minMax;
			this.nUpDownMaxWidth.Enabled = minMax;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmSeriesSettings));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.lblMaxYVal = new System.Windows.Forms.Label();
			this.lblMinYVal = new System.Windows.Forms.Label();
			this.tabSeries = new System.Windows.Forms.TabControl();
			this.tabLabel = new System.Windows.Forms.TabPage();
			this.chkLabelVisible = new System.Windows.Forms.CheckBox();
			this.gbPreview = new System.Windows.Forms.GroupBox();
			this.lblPreview = new System.Windows.Forms.Label();
			this.gbCustom = new System.Windows.Forms.GroupBox();
			this.lblPostFix = new System.Windows.Forms.Label();
			this.lblPreFix = new System.Windows.Forms.Label();
			this.lblSource = new System.Windows.Forms.Label();
			this.txtPostFix = new System.Windows.Forms.TextBox();
			this.txtPreFix = new System.Windows.Forms.TextBox();
			this.cboLabelSource = new System.Windows.Forms.ComboBox();
			this.chkPostFix = new System.Windows.Forms.CheckBox();
			this.chkPreFix = new System.Windows.Forms.CheckBox();
			this.chkDifferentLabelSource = new System.Windows.Forms.CheckBox();
			this.gbText = new System.Windows.Forms.GroupBox();
			this.lblTextAlignment = new System.Windows.Forms.Label();
			this.cboTextAlignment = new System.Windows.Forms.ComboBox();
			this.btnColor = new System.Windows.Forms.Button();
			this.btnFont = new System.Windows.Forms.Button();
			this.tabSymbol = new System.Windows.Forms.TabPage();
			this.grbMarkerSize = new System.Windows.Forms.GroupBox();
			this.txtMaxValue = new System.Windows.Forms.TextBox();
			this.txtMinValue = new System.Windows.Forms.TextBox();
			this.lblMaxValue = new System.Windows.Forms.Label();
			this.lblMinValue = new System.Windows.Forms.Label();
			this.nUpDownMaxWidth = new System.Windows.Forms.NumericUpDown();
			this.nUpDownMaxHeight = new System.Windows.Forms.NumericUpDown();
			this.nUpDownMinWidth = new System.Windows.Forms.NumericUpDown();
			this.nUpDownMinHeight = new System.Windows.Forms.NumericUpDown();
			this.lblMaxSize = new System.Windows.Forms.Label();
			this.lblMinSize = new System.Windows.Forms.Label();
			this.lblMaxWidth = new System.Windows.Forms.Label();
			this.lblMaxHeight = new System.Windows.Forms.Label();
			this.lblMinWidth = new System.Windows.Forms.Label();
			this.lblMinHeight = new System.Windows.Forms.Label();
			this.chkProprtional = new System.Windows.Forms.CheckBox();
			this.lblHeight = new System.Windows.Forms.Label();
			this.lblWidth = new System.Windows.Forms.Label();
			this.UpDownHeight = new System.Windows.Forms.NumericUpDown();
			this.upDownWidth = new System.Windows.Forms.NumericUpDown();
			this.gbMarkerPreview = new System.Windows.Forms.GroupBox();
			this.cbSymbol = new System.Windows.Forms.ComboBox();
			this.btnSymbolColor = new System.Windows.Forms.Button();
			this.chbVisible = new System.Windows.Forms.CheckBox();
			this.lblSymbol = new System.Windows.Forms.Label();
			this.tabLine = new System.Windows.Forms.TabPage();
			this.gbLinePreview = new System.Windows.Forms.GroupBox();
			this.cbLineStyle = new System.Windows.Forms.ComboBox();
			this.upDownLineWidth = new System.Windows.Forms.NumericUpDown();
			this.lblStyle = new System.Windows.Forms.Label();
			this.lblLineWidth = new System.Windows.Forms.Label();
			this.btnLineColor = new System.Windows.Forms.Button();
			this.tChart_SblPreview = new Steema.TeeChart.TChart();
			this.btnAddRange = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.btnRemoveRange = new System.Windows.Forms.Button();
			this.GridSeriesRange = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.panel1.SuspendLayout();
			this.tabSeries.SuspendLayout();
			this.tabLabel.SuspendLayout();
			this.gbPreview.SuspendLayout();
			this.gbCustom.SuspendLayout();
			this.gbText.SuspendLayout();
			this.tabSymbol.SuspendLayout();
			this.grbMarkerSize.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nUpDownMaxWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nUpDownMaxHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nUpDownMinWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nUpDownMinHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.UpDownHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.upDownWidth)).BeginInit();
			this.tabLine.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.upDownLineWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.GridSeriesRange)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Controls.Add(this.btnOk);
			this.panel1.Location = new System.Drawing.Point(-68, 351);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(704, 33);
			this.panel1.TabIndex = 2;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(622, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "Close";
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(544, 6);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 11;
			this.btnOk.Text = "Apply";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// lblMaxYVal
			// 
			this.lblMaxYVal.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblMaxYVal.Location = new System.Drawing.Point(103, 297);
			this.lblMaxYVal.Name = "lblMaxYVal";
			this.lblMaxYVal.Size = new System.Drawing.Size(99, 20);
			this.lblMaxYVal.TabIndex = 3;
			// 
			// lblMinYVal
			// 
			this.lblMinYVal.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblMinYVal.Location = new System.Drawing.Point(4, 297);
			this.lblMinYVal.Name = "lblMinYVal";
			this.lblMinYVal.Size = new System.Drawing.Size(99, 20);
			this.lblMinYVal.TabIndex = 2;
			// 
			// tabSeries
			// 
			this.tabSeries.Controls.Add(this.tabLabel);
			this.tabSeries.Controls.Add(this.tabSymbol);
			this.tabSeries.Controls.Add(this.tabLine);
			this.tabSeries.Location = new System.Drawing.Point(204, 6);
			this.tabSeries.Name = "tabSeries";
			this.tabSeries.SelectedIndex = 0;
			this.tabSeries.Size = new System.Drawing.Size(432, 342);
			this.tabSeries.TabIndex = 1;
			this.tabSeries.SelectedIndexChanged += new System.EventHandler(this.tabSeries_SelectedIndexChanged);
			// 
			// tabLabel
			// 
			this.tabLabel.Controls.Add(this.gbPreview);
			this.tabLabel.Controls.Add(this.gbCustom);
			this.tabLabel.Controls.Add(this.gbText);
			this.tabLabel.Location = new System.Drawing.Point(4, 22);
			this.tabLabel.Name = "tabLabel";
			this.tabLabel.Size = new System.Drawing.Size(424, 316);
			this.tabLabel.TabIndex = 0;
			this.tabLabel.Text = "Labels";
			// 
			// chkLabelVisible
			// 
			this.chkLabelVisible.Checked = true;
			this.chkLabelVisible.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkLabelVisible.Location = new System.Drawing.Point(6, -6);
			this.chkLabelVisible.Name = "chkLabelVisible";
			this.chkLabelVisible.TabIndex = 0;
			this.chkLabelVisible.Text = "Visible";
			this.chkLabelVisible.Visible = false;
			this.chkLabelVisible.CheckedChanged += new System.EventHandler(this.chkLabelVisible_CheckedChanged);
			// 
			// gbPreview
			// 
			this.gbPreview.Controls.Add(this.lblPreview);
			this.gbPreview.Location = new System.Drawing.Point(9, 231);
			this.gbPreview.Name = "gbPreview";
			this.gbPreview.Size = new System.Drawing.Size(405, 75);
			this.gbPreview.TabIndex = 2;
			this.gbPreview.TabStop = false;
			this.gbPreview.Text = "Preview";
			// 
			// lblPreview
			// 
			this.lblPreview.Location = new System.Drawing.Point(105, 33);
			this.lblPreview.Name = "lblPreview";
			this.lblPreview.Size = new System.Drawing.Size(204, 24);
			this.lblPreview.TabIndex = 0;
			this.lblPreview.Text = "Sample/Preview";
			this.lblPreview.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// gbCustom
			// 
			this.gbCustom.Controls.Add(this.lblPostFix);
			this.gbCustom.Controls.Add(this.lblPreFix);
			this.gbCustom.Controls.Add(this.lblSource);
			this.gbCustom.Controls.Add(this.txtPostFix);
			this.gbCustom.Controls.Add(this.txtPreFix);
			this.gbCustom.Controls.Add(this.cboLabelSource);
			this.gbCustom.Controls.Add(this.chkPostFix);
			this.gbCustom.Controls.Add(this.chkPreFix);
			this.gbCustom.Controls.Add(this.chkDifferentLabelSource);
			this.gbCustom.Location = new System.Drawing.Point(9, 69);
			this.gbCustom.Name = "gbCustom";
			this.gbCustom.Size = new System.Drawing.Size(405, 156);
			this.gbCustom.TabIndex = 1;
			this.gbCustom.TabStop = false;
			this.gbCustom.Text = "Custom";
			// 
			// lblPostFix
			// 
			this.lblPostFix.Enabled = false;
			this.lblPostFix.Location = new System.Drawing.Point(33, 126);
			this.lblPostFix.Name = "lblPostFix";
			this.lblPostFix.Size = new System.Drawing.Size(100, 18);
			this.lblPostFix.TabIndex = 8;
			this.lblPostFix.Text = "Post-fix";
			// 
			// lblPreFix
			// 
			this.lblPreFix.Enabled = false;
			this.lblPreFix.Location = new System.Drawing.Point(33, 81);
			this.lblPreFix.Name = "lblPreFix";
			this.lblPreFix.Size = new System.Drawing.Size(100, 18);
			this.lblPreFix.TabIndex = 7;
			this.lblPreFix.Text = "Pre-fix";
			// 
			// lblSource
			// 
			this.lblSource.Enabled = false;
			this.lblSource.Location = new System.Drawing.Point(33, 39);
			this.lblSource.Name = "lblSource";
			this.lblSource.Size = new System.Drawing.Size(100, 18);
			this.lblSource.TabIndex = 6;
			this.lblSource.Text = "Label Source";
			// 
			// txtPostFix
			// 
			this.txtPostFix.Enabled = false;
			this.txtPostFix.Location = new System.Drawing.Point(141, 123);
			this.txtPostFix.Name = "txtPostFix";
			this.txtPostFix.Size = new System.Drawing.Size(255, 20);
			this.txtPostFix.TabIndex = 9;
			this.txtPostFix.Text = "";
			this.txtPostFix.TextChanged += new System.EventHandler(this.txtPostFix_TextChanged);
			// 
			// txtPreFix
			// 
			this.txtPreFix.Enabled = false;
			this.txtPreFix.Location = new System.Drawing.Point(141, 78);
			this.txtPreFix.Name = "txtPreFix";
			this.txtPreFix.Size = new System.Drawing.Size(255, 20);
			this.txtPreFix.TabIndex = 7;
			this.txtPreFix.Text = "";
			this.txtPreFix.TextChanged += new System.EventHandler(this.txtPreFix_TextChanged);
			// 
			// cboLabelSource
			// 
			this.cboLabelSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLabelSource.Enabled = false;
			this.cboLabelSource.Location = new System.Drawing.Point(141, 36);
			this.cboLabelSource.Name = "cboLabelSource";
			this.cboLabelSource.Size = new System.Drawing.Size(255, 21);
			this.cboLabelSource.TabIndex = 5;
			// 
			// chkPostFix
			// 
			this.chkPostFix.Location = new System.Drawing.Point(15, 102);
			this.chkPostFix.Name = "chkPostFix";
			this.chkPostFix.TabIndex = 8;
			this.chkPostFix.Text = "Include Post-fix";
			this.chkPostFix.CheckedChanged += new System.EventHandler(this.chkPostFix_CheckedChanged);
			// 
			// chkPreFix
			// 
			this.chkPreFix.Location = new System.Drawing.Point(15, 60);
			this.chkPreFix.Name = "chkPreFix";
			this.chkPreFix.TabIndex = 6;
			this.chkPreFix.Text = "Include Pre-fix";
			this.chkPreFix.CheckedChanged += new System.EventHandler(this.chkPreFix_CheckedChanged);
			// 
			// chkDifferentLabelSource
			// 
			this.chkDifferentLabelSource.Enabled = false;
			this.chkDifferentLabelSource.Location = new System.Drawing.Point(15, 18);
			this.chkDifferentLabelSource.Name = "chkDifferentLabelSource";
			this.chkDifferentLabelSource.Size = new System.Drawing.Size(171, 21);
			this.chkDifferentLabelSource.TabIndex = 4;
			this.chkDifferentLabelSource.Text = "Use Different Label Source";
			this.chkDifferentLabelSource.CheckedChanged += new System.EventHandler(this.chkDifferentLabelSource_CheckedChanged);
			// 
			// gbText
			// 
			this.gbText.Controls.Add(this.cboTextAlignment);
			this.gbText.Controls.Add(this.lblTextAlignment);
			this.gbText.Controls.Add(this.btnColor);
			this.gbText.Controls.Add(this.btnFont);
			this.gbText.Controls.Add(this.chkLabelVisible);
			this.gbText.Location = new System.Drawing.Point(9, 6);
			this.gbText.Name = "gbText";
			this.gbText.Size = new System.Drawing.Size(405, 57);
			this.gbText.TabIndex = 0;
			this.gbText.TabStop = false;
			this.gbText.Text = "Text";
			// 
			// lblTextAlignment
			// 
			this.lblTextAlignment.Location = new System.Drawing.Point(186, 27);
			this.lblTextAlignment.Name = "lblTextAlignment";
			this.lblTextAlignment.Size = new System.Drawing.Size(57, 18);
			this.lblTextAlignment.TabIndex = 4;
			this.lblTextAlignment.Text = "Alignment";
			// 
			// cboTextAlignment
			// 
			this.cboTextAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTextAlignment.Enabled = false;
			this.cboTextAlignment.Items.AddRange(new object[] {
																  "Center",
																  "Left",
																  "Right"});
			this.cboTextAlignment.Location = new System.Drawing.Point(243, 24);
			this.cboTextAlignment.Name = "cboTextAlignment";
			this.cboTextAlignment.Size = new System.Drawing.Size(153, 21);
			this.cboTextAlignment.TabIndex = 3;
			// 
			// btnColor
			// 
			this.btnColor.Location = new System.Drawing.Point(105, 24);
			this.btnColor.Name = "btnColor";
			this.btnColor.TabIndex = 2;
			this.btnColor.Text = "Color...";
			this.btnColor.Click += new System.EventHandler(this.btnColor_Click);
			// 
			// btnFont
			// 
			this.btnFont.Location = new System.Drawing.Point(24, 24);
			this.btnFont.Name = "btnFont";
			this.btnFont.TabIndex = 1;
			this.btnFont.Text = "Font...";
			this.btnFont.Click += new System.EventHandler(this.btnFont_Click);
			// 
			// tabSymbol
			// 
			this.tabSymbol.Controls.Add(this.grbMarkerSize);
			this.tabSymbol.Controls.Add(this.gbMarkerPreview);
			this.tabSymbol.Controls.Add(this.cbSymbol);
			this.tabSymbol.Controls.Add(this.btnSymbolColor);
			this.tabSymbol.Controls.Add(this.chbVisible);
			this.tabSymbol.Controls.Add(this.lblSymbol);
			this.tabSymbol.Location = new System.Drawing.Point(4, 22);
			this.tabSymbol.Name = "tabSymbol";
			this.tabSymbol.Size = new System.Drawing.Size(424, 316);
			this.tabSymbol.TabIndex = 1;
			this.tabSymbol.Text = "Symbol";
			// 
			// grbMarkerSize
			// 
			this.grbMarkerSize.Controls.Add(this.txtMaxValue);
			this.grbMarkerSize.Controls.Add(this.txtMinValue);
			this.grbMarkerSize.Controls.Add(this.lblMaxValue);
			this.grbMarkerSize.Controls.Add(this.lblMinValue);
			this.grbMarkerSize.Controls.Add(this.nUpDownMaxWidth);
			this.grbMarkerSize.Controls.Add(this.nUpDownMaxHeight);
			this.grbMarkerSize.Controls.Add(this.nUpDownMinWidth);
			this.grbMarkerSize.Controls.Add(this.nUpDownMinHeight);
			this.grbMarkerSize.Controls.Add(this.lblMaxSize);
			this.grbMarkerSize.Controls.Add(this.lblMinSize);
			this.grbMarkerSize.Controls.Add(this.lblMaxWidth);
			this.grbMarkerSize.Controls.Add(this.lblMaxHeight);
			this.grbMarkerSize.Controls.Add(this.lblMinWidth);
			this.grbMarkerSize.Controls.Add(this.lblMinHeight);
			this.grbMarkerSize.Controls.Add(this.chkProprtional);
			this.grbMarkerSize.Controls.Add(this.lblHeight);
			this.grbMarkerSize.Controls.Add(this.lblWidth);
			this.grbMarkerSize.Controls.Add(this.UpDownHeight);
			this.grbMarkerSize.Controls.Add(this.upDownWidth);
			this.grbMarkerSize.Location = new System.Drawing.Point(9, 30);
			this.grbMarkerSize.Name = "grbMarkerSize";
			this.grbMarkerSize.Size = new System.Drawing.Size(405, 108);
			this.grbMarkerSize.TabIndex = 2;
			this.grbMarkerSize.TabStop = false;
			this.grbMarkerSize.Text = "Marker Size";
			// 
			// txtMaxValue
			// 
			this.txtMaxValue.Location = new System.Drawing.Point(66, 78);
			this.txtMaxValue.Name = "txtMaxValue";
			this.txtMaxValue.Size = new System.Drawing.Size(60, 20);
			this.txtMaxValue.TabIndex = 2;
			this.txtMaxValue.Text = "";
			this.txtMaxValue.Leave += new System.EventHandler(this.txtMaxValue_Leave);
			// 
			// txtMinValue
			// 
			this.txtMinValue.Location = new System.Drawing.Point(66, 51);
			this.txtMinValue.Name = "txtMinValue";
			this.txtMinValue.Size = new System.Drawing.Size(60, 20);
			this.txtMinValue.TabIndex = 1;
			this.txtMinValue.Text = "";
			this.txtMinValue.Leave += new System.EventHandler(this.txtMinValue_Leave);
			// 
			// lblMaxValue
			// 
			this.lblMaxValue.Location = new System.Drawing.Point(9, 81);
			this.lblMaxValue.Name = "lblMaxValue";
			this.lblMaxValue.Size = new System.Drawing.Size(60, 18);
			this.lblMaxValue.TabIndex = 7;
			this.lblMaxValue.Text = "Max Value";
			// 
			// lblMinValue
			// 
			this.lblMinValue.Location = new System.Drawing.Point(9, 54);
			this.lblMinValue.Name = "lblMinValue";
			this.lblMinValue.Size = new System.Drawing.Size(60, 18);
			this.lblMinValue.TabIndex = 5;
			this.lblMinValue.Text = "Min Value";
			// 
			// nUpDownMaxWidth
			// 
			this.nUpDownMaxWidth.Location = new System.Drawing.Point(351, 78);
			this.nUpDownMaxWidth.Name = "nUpDownMaxWidth";
			this.nUpDownMaxWidth.Size = new System.Drawing.Size(42, 20);
			this.nUpDownMaxWidth.TabIndex = 8;
			this.nUpDownMaxWidth.ValueChanged += new System.EventHandler(this.nUpDownMaxWidth_ValueChanged);
			// 
			// nUpDownMaxHeight
			// 
			this.nUpDownMaxHeight.Location = new System.Drawing.Point(264, 78);
			this.nUpDownMaxHeight.Name = "nUpDownMaxHeight";
			this.nUpDownMaxHeight.Size = new System.Drawing.Size(42, 20);
			this.nUpDownMaxHeight.TabIndex = 7;
			this.nUpDownMaxHeight.ValueChanged += new System.EventHandler(this.nUpDownMaxHeight_ValueChanged);
			// 
			// nUpDownMinWidth
			// 
			this.nUpDownMinWidth.Location = new System.Drawing.Point(351, 51);
			this.nUpDownMinWidth.Name = "nUpDownMinWidth";
			this.nUpDownMinWidth.Size = new System.Drawing.Size(42, 20);
			this.nUpDownMinWidth.TabIndex = 6;
			this.nUpDownMinWidth.ValueChanged += new System.EventHandler(this.nUpDownMinWidth_ValueChanged);
			// 
			// nUpDownMinHeight
			// 
			this.nUpDownMinHeight.Location = new System.Drawing.Point(264, 51);
			this.nUpDownMinHeight.Name = "nUpDownMinHeight";
			this.nUpDownMinHeight.Size = new System.Drawing.Size(42, 20);
			this.nUpDownMinHeight.TabIndex = 5;
			this.nUpDownMinHeight.ValueChanged += new System.EventHandler(this.nUpDownMinHeight_ValueChanged);
			// 
			// lblMaxSize
			// 
			this.lblMaxSize.Location = new System.Drawing.Point(162, 81);
			this.lblMaxSize.Name = "lblMaxSize";
			this.lblMaxSize.Size = new System.Drawing.Size(60, 18);
			this.lblMaxSize.TabIndex = 14;
			this.lblMaxSize.Text = "Maximum:";
			// 
			// lblMinSize
			// 
			this.lblMinSize.Location = new System.Drawing.Point(162, 54);
			this.lblMinSize.Name = "lblMinSize";
			this.lblMinSize.Size = new System.Drawing.Size(54, 18);
			this.lblMinSize.TabIndex = 9;
			this.lblMinSize.Text = "Minimum:";
			// 
			// lblMaxWidth
			// 
			this.lblMaxWidth.Location = new System.Drawing.Point(315, 81);
			this.lblMaxWidth.Name = "lblMaxWidth";
			this.lblMaxWidth.Size = new System.Drawing.Size(40, 18);
			this.lblMaxWidth.TabIndex = 17;
			this.lblMaxWidth.Text = "Width";
			// 
			// lblMaxHeight
			// 
			this.lblMaxHeight.Location = new System.Drawing.Point(225, 81);
			this.lblMaxHeight.Name = "lblMaxHeight";
			this.lblMaxHeight.Size = new System.Drawing.Size(40, 18);
			this.lblMaxHeight.TabIndex = 15;
			this.lblMaxHeight.Text = "Height";
			// 
			// lblMinWidth
			// 
			this.lblMinWidth.Location = new System.Drawing.Point(315, 54);
			this.lblMinWidth.Name = "lblMinWidth";
			this.lblMinWidth.Size = new System.Drawing.Size(40, 18);
			this.lblMinWidth.TabIndex = 12;
			this.lblMinWidth.Text = "Width";
			// 
			// lblMinHeight
			// 
			this.lblMinHeight.Location = new System.Drawing.Point(225, 54);
			this.lblMinHeight.Name = "lblMinHeight";
			this.lblMinHeight.Size = new System.Drawing.Size(40, 18);
			this.lblMinHeight.TabIndex = 10;
			this.lblMinHeight.Text = "Height";
			// 
			// chkProprtional
			// 
			this.chkProprtional.Location = new System.Drawing.Point(12, 21);
			this.chkProprtional.Name = "chkProprtional";
			this.chkProprtional.Size = new System.Drawing.Size(84, 24);
			this.chkProprtional.TabIndex = 0;
			this.chkProprtional.Text = "Proportional";
			this.chkProprtional.CheckedChanged += new System.EventHandler(this.chkProprtional_CheckedChanged);
			// 
			// lblHeight
			// 
			this.lblHeight.Location = new System.Drawing.Point(225, 27);
			this.lblHeight.Name = "lblHeight";
			this.lblHeight.Size = new System.Drawing.Size(39, 18);
			this.lblHeight.TabIndex = 1;
			this.lblHeight.Text = "Height";
			// 
			// lblWidth
			// 
			this.lblWidth.Location = new System.Drawing.Point(315, 27);
			this.lblWidth.Name = "lblWidth";
			this.lblWidth.Size = new System.Drawing.Size(36, 18);
			this.lblWidth.TabIndex = 3;
			this.lblWidth.Text = "Width";
			// 
			// UpDownHeight
			// 
			this.UpDownHeight.Location = new System.Drawing.Point(264, 24);
			this.UpDownHeight.Name = "UpDownHeight";
			this.UpDownHeight.Size = new System.Drawing.Size(42, 20);
			this.UpDownHeight.TabIndex = 3;
			this.UpDownHeight.ValueChanged += new System.EventHandler(this.UpDownHeight_ValueChanged);
			// 
			// upDownWidth
			// 
			this.upDownWidth.Location = new System.Drawing.Point(351, 24);
			this.upDownWidth.Name = "upDownWidth";
			this.upDownWidth.Size = new System.Drawing.Size(42, 20);
			this.upDownWidth.TabIndex = 4;
			this.upDownWidth.ValueChanged += new System.EventHandler(this.upDownWidth_ValueChanged);
			// 
			// gbMarkerPreview
			// 
			this.gbMarkerPreview.Location = new System.Drawing.Point(9, 171);
			this.gbMarkerPreview.Name = "gbMarkerPreview";
			this.gbMarkerPreview.Size = new System.Drawing.Size(405, 132);
			this.gbMarkerPreview.TabIndex = 8;
			this.gbMarkerPreview.TabStop = false;
			this.gbMarkerPreview.Text = "Preview";
			// 
			// cbSymbol
			// 
			this.cbSymbol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSymbol.Items.AddRange(new object[] {
														  "Circle",
														  "Cross",
														  "Diamond",
														  "Rectangle",
														  "Star",
														  "Triangle"});
			this.cbSymbol.Location = new System.Drawing.Point(105, 6);
			this.cbSymbol.Name = "cbSymbol";
			this.cbSymbol.Size = new System.Drawing.Size(309, 21);
			this.cbSymbol.TabIndex = 1;
			this.cbSymbol.SelectedIndexChanged += new System.EventHandler(this.cbSymbol_SelectedIndexChanged);
			// 
			// btnSymbolColor
			// 
			this.btnSymbolColor.Enabled = false;
			this.btnSymbolColor.Location = new System.Drawing.Point(18, 144);
			this.btnSymbolColor.Name = "btnSymbolColor";
			this.btnSymbolColor.TabIndex = 10;
			this.btnSymbolColor.Text = "Color...";
			this.btnSymbolColor.Visible = false;
			this.btnSymbolColor.Click += new System.EventHandler(this.btnSymbolColor_Click);
			// 
			// chbVisible
			// 
			this.chbVisible.Enabled = false;
			this.chbVisible.Location = new System.Drawing.Point(105, 141);
			this.chbVisible.Name = "chbVisible";
			this.chbVisible.Size = new System.Drawing.Size(60, 27);
			this.chbVisible.TabIndex = 9;
			this.chbVisible.Text = "Visible";
			this.chbVisible.Visible = false;
			this.chbVisible.CheckedChanged += new System.EventHandler(this.chbVisible_CheckedChanged);
			// 
			// lblSymbol
			// 
			this.lblSymbol.Location = new System.Drawing.Point(18, 9);
			this.lblSymbol.Name = "lblSymbol";
			this.lblSymbol.Size = new System.Drawing.Size(81, 18);
			this.lblSymbol.TabIndex = 0;
			this.lblSymbol.Text = "Marker Symbol";
			// 
			// tabLine
			// 
			this.tabLine.Controls.Add(this.gbLinePreview);
			this.tabLine.Controls.Add(this.cbLineStyle);
			this.tabLine.Controls.Add(this.upDownLineWidth);
			this.tabLine.Controls.Add(this.lblStyle);
			this.tabLine.Controls.Add(this.lblLineWidth);
			this.tabLine.Controls.Add(this.btnLineColor);
			this.tabLine.Location = new System.Drawing.Point(4, 22);
			this.tabLine.Name = "tabLine";
			this.tabLine.Size = new System.Drawing.Size(424, 316);
			this.tabLine.TabIndex = 2;
			this.tabLine.Text = "Line";
			// 
			// gbLinePreview
			// 
			this.gbLinePreview.Location = new System.Drawing.Point(9, 171);
			this.gbLinePreview.Name = "gbLinePreview";
			this.gbLinePreview.Size = new System.Drawing.Size(405, 132);
			this.gbLinePreview.TabIndex = 5;
			this.gbLinePreview.TabStop = false;
			this.gbLinePreview.Text = "Preview";
			// 
			// cbLineStyle
			// 
			this.cbLineStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLineStyle.Items.AddRange(new object[] {
															 "Dash",
															 "DashDot",
															 "DashDotDot",
															 "Dot",
															 "Solid"});
			this.cbLineStyle.Location = new System.Drawing.Point(75, 39);
			this.cbLineStyle.Name = "cbLineStyle";
			this.cbLineStyle.Size = new System.Drawing.Size(177, 21);
			this.cbLineStyle.TabIndex = 4;
			this.cbLineStyle.SelectedIndexChanged += new System.EventHandler(this.cbLineStyle_SelectedIndexChanged);
			// 
			// upDownLineWidth
			// 
			this.upDownLineWidth.Location = new System.Drawing.Point(75, 12);
			this.upDownLineWidth.Minimum = new System.Decimal(new int[] {
																			1,
																			0,
																			0,
																			0});
			this.upDownLineWidth.Name = "upDownLineWidth";
			this.upDownLineWidth.Size = new System.Drawing.Size(177, 20);
			this.upDownLineWidth.TabIndex = 3;
			this.upDownLineWidth.Value = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			this.upDownLineWidth.ValueChanged += new System.EventHandler(this.upDownLineWidth_ValueChanged);
			// 
			// lblStyle
			// 
			this.lblStyle.Location = new System.Drawing.Point(15, 42);
			this.lblStyle.Name = "lblStyle";
			this.lblStyle.Size = new System.Drawing.Size(57, 15);
			this.lblStyle.TabIndex = 2;
			this.lblStyle.Text = "Style";
			// 
			// lblLineWidth
			// 
			this.lblLineWidth.Location = new System.Drawing.Point(15, 15);
			this.lblLineWidth.Name = "lblLineWidth";
			this.lblLineWidth.Size = new System.Drawing.Size(57, 15);
			this.lblLineWidth.TabIndex = 1;
			this.lblLineWidth.Text = "Width";
			// 
			// btnLineColor
			// 
			this.btnLineColor.Location = new System.Drawing.Point(75, 66);
			this.btnLineColor.Name = "btnLineColor";
			this.btnLineColor.TabIndex = 5;
			this.btnLineColor.Text = "Color...";
			this.btnLineColor.Click += new System.EventHandler(this.btnLineColor_Click);
			// 
			// tChart_SblPreview
			// 
			this.tChart_SblPreview.Aspect.View3D = false;
			this.tChart_SblPreview.Axes.Bottom.MinorTicks.Length = 0;
			this.tChart_SblPreview.Axes.Bottom.TickOnLabelsOnly = false;
			this.tChart_SblPreview.Axes.Bottom.Ticks.Length = 0;
			this.tChart_SblPreview.Cursor = System.Windows.Forms.Cursors.Default;
			this.tChart_SblPreview.Header.AdjustFrame = false;
			this.tChart_SblPreview.Header.Lines = new string[] {
																   ""};
			this.tChart_SblPreview.Header.Visible = false;
			this.tChart_SblPreview.Legend.Title.Font.Bold = true;
			this.tChart_SblPreview.Legend.Title.Pen.Visible = false;
			this.tChart_SblPreview.Location = new System.Drawing.Point(63, 18);
			this.tChart_SblPreview.Name = "tChart_SblPreview";
			this.tChart_SblPreview.Panel.MarginBottom = 0;
			this.tChart_SblPreview.Panel.MarginTop = 0;
			this.tChart_SblPreview.Size = new System.Drawing.Size(321, 105);
			this.tChart_SblPreview.TabIndex = 0;
			// 
			// btnAddRange
			// 
			this.btnAddRange.ImageIndex = 0;
			this.btnAddRange.ImageList = this.imageList1;
			this.btnAddRange.Location = new System.Drawing.Point(6, 324);
			this.btnAddRange.Name = "btnAddRange";
			this.btnAddRange.Size = new System.Drawing.Size(96, 23);
			this.btnAddRange.TabIndex = 0;
			this.btnAddRange.Click += new System.EventHandler(this.btnAddRange_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// btnRemoveRange
			// 
			this.btnRemoveRange.ImageIndex = 1;
			this.btnRemoveRange.ImageList = this.imageList1;
			this.btnRemoveRange.Location = new System.Drawing.Point(102, 324);
			this.btnRemoveRange.Name = "btnRemoveRange";
			this.btnRemoveRange.Size = new System.Drawing.Size(96, 23);
			this.btnRemoveRange.TabIndex = 1;
			this.btnRemoveRange.Click += new System.EventHandler(this.btnRemoveRange_Click);
			// 
			// GridSeriesRange
			// 
			appearance1.BackColor = System.Drawing.SystemColors.Window;
			appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.GridSeriesRange.DisplayLayout.Appearance = appearance1;
			this.GridSeriesRange.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			this.GridSeriesRange.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.GridSeriesRange.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance2.BorderColor = System.Drawing.SystemColors.Window;
			this.GridSeriesRange.DisplayLayout.GroupByBox.Appearance = appearance2;
			appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
			this.GridSeriesRange.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
			this.GridSeriesRange.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.GridSeriesRange.DisplayLayout.GroupByBox.Hidden = true;
			appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance4.BackColor2 = System.Drawing.SystemColors.Control;
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
			this.GridSeriesRange.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
			this.GridSeriesRange.DisplayLayout.MaxColScrollRegions = 1;
			this.GridSeriesRange.DisplayLayout.MaxRowScrollRegions = 1;
			appearance5.BackColor = System.Drawing.SystemColors.Window;
			appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.GridSeriesRange.DisplayLayout.Override.ActiveCellAppearance = appearance5;
			this.GridSeriesRange.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.GridSeriesRange.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance6.BackColor = System.Drawing.SystemColors.Window;
			this.GridSeriesRange.DisplayLayout.Override.CardAreaAppearance = appearance6;
			appearance7.BorderColor = System.Drawing.Color.Silver;
			appearance7.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.GridSeriesRange.DisplayLayout.Override.CellAppearance = appearance7;
			this.GridSeriesRange.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.GridSeriesRange.DisplayLayout.Override.CellPadding = 0;
			this.GridSeriesRange.DisplayLayout.Override.ColumnSizingArea = Infragistics.Win.UltraWinGrid.ColumnSizingArea.EntireColumn;
			appearance8.BackColor = System.Drawing.SystemColors.Control;
			appearance8.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance8.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance8.BorderColor = System.Drawing.SystemColors.Window;
			this.GridSeriesRange.DisplayLayout.Override.GroupByRowAppearance = appearance8;
			appearance9.TextHAlign = Infragistics.Win.HAlign.Left;
			this.GridSeriesRange.DisplayLayout.Override.HeaderAppearance = appearance9;
			this.GridSeriesRange.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance10.BorderColor = System.Drawing.Color.Silver;
			this.GridSeriesRange.DisplayLayout.Override.RowAppearance = appearance10;
			this.GridSeriesRange.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
			this.GridSeriesRange.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.GridSeriesRange.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.GridSeriesRange.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
			appearance11.BackColor = System.Drawing.SystemColors.ControlLight;
			this.GridSeriesRange.DisplayLayout.Override.TemplateAddRowAppearance = appearance11;
			this.GridSeriesRange.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.GridSeriesRange.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.GridSeriesRange.ExitEditModeOnLeave = false;
			this.GridSeriesRange.Location = new System.Drawing.Point(4, 9);
			this.GridSeriesRange.Name = "GridSeriesRange";
			this.GridSeriesRange.Size = new System.Drawing.Size(198, 288);
			this.GridSeriesRange.TabIndex = 9;
			this.GridSeriesRange.Text = "GridStandard";
			this.GridSeriesRange.AfterRowActivate += new System.EventHandler(this.GridSeriesRange_AfterRowActivate);
			this.GridSeriesRange.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.GridSeriesRange_AfterCellUpdate);
			this.GridSeriesRange.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.GridSeriesRange_BeforeCellUpdate);
			this.GridSeriesRange.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GridSeriesRange_KeyDown);
			// 
			// FrmSeriesSettings
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(636, 383);
			this.Controls.Add(this.GridSeriesRange);
			this.Controls.Add(this.btnRemoveRange);
			this.Controls.Add(this.btnAddRange);
			this.Controls.Add(this.tabSeries);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.lblMinYVal);
			this.Controls.Add(this.lblMaxYVal);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmSeriesSettings";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Series Settings";
			this.panel1.ResumeLayout(false);
			this.tabSeries.ResumeLayout(false);
			this.tabLabel.ResumeLayout(false);
			this.gbPreview.ResumeLayout(false);
			this.gbCustom.ResumeLayout(false);
			this.gbText.ResumeLayout(false);
			this.tabSymbol.ResumeLayout(false);
			this.grbMarkerSize.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nUpDownMaxWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nUpDownMaxHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nUpDownMinWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nUpDownMinHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.UpDownHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.upDownWidth)).EndInit();
			this.tabLine.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.upDownLineWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.GridSeriesRange)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components such as the image list are released only on an explicit dispose, not from
			// the finalizer path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the preview series with six fixed points whose X and Y values all fall within 0
		/// to 10, so the fixed 0–10 axes show every point and marker.
		/// </summary>
		private void CreateAndAddPreviewLine()
		{
			this.previewLine = new Line();
		
			// Hooking GetSeriesMark lets the active range's prefix and postfix be wrapped around
			// each mark's text when the chart draws it.
			this.previewLine.GetSeriesMark +=new Steema.TeeChart.Styles.Series.GetSeriesMarkEventHandler(line_GetSeriesMark);
			this.previewLine.ShowInLegend = false;
			this.previewLine.Depth = 0;

			this.previewLine.Add(0.0, 7.0);
			this.previewLine.Add(2.0, 4.0);
			this.previewLine.Add(5.0, 6.0);
			this.previewLine.Add(6.0, 2.0);
			this.previewLine.Add(8.0, 10.0);
			this.previewLine.Add(10.0, 3.0);
			this.tChart_SblPreview.Axes.Bottom.Maximum = 10;
			this.tChart_SblPreview.Axes.Bottom.Minimum = 0;
			this.tChart_SblPreview.Axes.Left.Maximum = 10;
			this.tChart_SblPreview.Axes.Left.Minimum = 0;

			this.tChart_SblPreview.Series.Add(this.previewLine);
		}

		private void btnLineColor_Click(object sender, System.EventArgs e)
		{

		}

		private void cbLineStyle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The case numbers follow the item order of cbLineStyle; UpdatePreview maps the styles
			// back to the same indexes, so both must change together.
			switch(cbLineStyle.SelectedIndex)
			{
				case 0://Dash
					this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).LineStyle = DashStyle.Dash;
					break;
				case 1://DashDot
					this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).LineStyle = DashStyle.DashDot;
					break;
				case 2://DashDotDot
					this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).LineStyle = DashStyle.DashDotDot;
					break;
				case 3://Dot
					this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).LineStyle = DashStyle.Dot;
					break;
				case 4://Solid
					this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).LineStyle = DashStyle.Solid;
					break;
				default:
					break;
			}
			// Requires an active grid row; every handler below indexes newLineSettings by
			// GridSeriesRange.ActiveRow.Index.
			SetLineSettings(this.previewLine, this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index));
		}

		private void upDownLineWidth_ValueChanged(object sender, System.EventArgs e)
		{
			// The control's Minimum of 1 keeps the stored line width at one or more.
			this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).LineWidth = (int)this.upDownLineWidth.Value;
			SetLineSettings(this.previewLine, this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index));
		}

		private void btnAlignment_Click(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// The check box itself is hidden, but UpdatePreview still sets it from each range's
		/// LabelVisible, so this handler runs on every row change.
		/// </summary>
		private void chkLabelVisible_CheckedChanged(object sender, System.EventArgs e)
		{
			this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).LabelVisible = this.chkLabelVisible.Checked;
			this.EnableDisableTabLabelControls(this.chkLabelVisible.Checked);
			this.SetLineSettings(this.previewLine, newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index));
		}

		private void btnFont_Click(object sender, System.EventArgs e)
		{
			// The dialog starts from the preview label's current font; ShowColor is off because
			// text colour is chosen with the separate Color button.
			FontDialog fontDialog = new FontDialog();
			fontDialog.Font = this.lblPreview.Font;
			fontDialog.ShowColor = false;
			if (fontDialog.ShowDialog(this) == DialogResult.OK)
			{
				// The font is stored only when the user confirms; on cancel both the setting and
				// the preview label stay as they were.
				newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerFont = fontDialog.Font;
				this.lblPreview.Font = fontDialog.Font;
			
				SetLineSettings(this.previewLine, newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index));
			}
		}

		private void btnColor_Click(object sender, System.EventArgs e)
		{
			// Seeded from the preview label's colour, which UpdatePreview keeps equal to the
			// active range's MarkerFontColor.
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.Color = this.lblPreview.ForeColor;
			if (colorDialog.ShowDialog(this) == DialogResult.OK)
			{
				newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerFontColor = colorDialog.Color;
				this.lblPreview.ForeColor = colorDialog.Color;			
				SetLineSettings(this.previewLine, newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index));
			}
		}

		private void chkPreFix_CheckedChanged(object sender, System.EventArgs e)
		{
			this.txtPreFix.Enabled = ((CheckBox)sender).Checked;
			this.lblPreFix.Enabled = ((CheckBox)sender).Checked;

			// Unchecking stores an empty prefix but keeps the typed text in the box, so checking
			// again restores it into the setting.
			if(this.chkPreFix.Checked)
				this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerPreFix = this.txtPreFix.Text;
			else
				this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerPreFix = "";
		}

		private void chkPostFix_CheckedChanged(object sender, System.EventArgs e)
		{
			this.txtPostFix.Enabled = ((CheckBox)sender).Checked;
			this.lblPostFix.Enabled = ((CheckBox)sender).Checked;

			// Same as the prefix: unchecking stores an empty postfix while the text box keeps its
			// content.
			if(this.chkPostFix.Checked)
				this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerPosFix = this.txtPostFix.Text;
			else
				this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerPosFix = "";
		}

		private void chkDifferentLabelSource_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only switches the label-source controls on or off; no setting is stored from them
			// here.
			this.cboLabelSource.Enabled = ((CheckBox)sender).Checked;
			this.lblSource.Enabled = ((CheckBox)sender).Checked;
		}

		private void txtPreFix_TextChanged(object sender, System.EventArgs e)
		{
			newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerPreFix = this.txtPreFix.Text;
			// The preview label wraps the sample text with both affixes, for example "$" and "%"
			// give "$ Sample/Preview %".
			this.lblPreview.Text = this.txtPreFix.Text + " Sample/Preview " + this.txtPostFix.Text;
		}

		private void txtPostFix_TextChanged(object sender, System.EventArgs e)
		{
			newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerPosFix = this.txtPostFix.Text;
			this.lblPreview.Text = this.txtPreFix.Text + " Sample/Preview " + this.txtPostFix.Text;
		}

		private void cbSymbol_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Indexes follow the cbSymbol item list; the "Rectangle" item is stored as
			// MarkerSymbol.Square, which SetLineSettings turns back into a rectangle pointer.
			switch(cbSymbol.SelectedIndex)
			{
				case 0://"Circle
					this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerSymbol = MarkerSymbol.Circle;
					break;
				case 1://Cross
					this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerSymbol = MarkerSymbol.Cross;
					break;
				case 2://Diamond
					this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerSymbol = MarkerSymbol.Diamond;
					break;
				case 3://Rectangle
					this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerSymbol = MarkerSymbol.Square;
					break;
				case 4://Star
					this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerSymbol = MarkerSymbol.Star;
					break;
				case 5://Triangle
					this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerSymbol = MarkerSymbol.Triangle;
					break;
				default:
					break;
			}
			SetLineSettings(this.previewLine, this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index));
		}

		private void UpDownHeight_ValueChanged(object sender, System.EventArgs e)
		{
			// Height is assigned on MarkerSize in place, while the min and max sizes below are
			// replaced with a new Size each time.
			this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerSize.Height = (int)this.UpDownHeight.Value;
			SetLineSettings(this.previewLine, this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index));
		}

		private void chkProprtional_CheckedChanged(object sender, System.EventArgs e)
		{
			// Switches which size controls are usable before storing the flag, then redraws with
			// it.
			if(this.chkProprtional.Checked)
			{
				this.EnableDisableTabSymbolControls(false , true);
			}
			else
			{
				this.EnableDisableTabSymbolControls(true, false);
			}
			this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).ProportionalParameter = this.chkProprtional.Checked;
			SetLineSettings(this.previewLine, this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index));
		}

		private void nUpDownMinHeight_ValueChanged(object sender, System.EventArgs e)
		{
			// Builds a new Size that keeps the stored minimum width and takes the new height, then
			// stores it whole.
			Size size  = new Size(this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MinMarkerSize.Width, (int)this.nUpDownMinHeight.Value);
			this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MinMarkerSize = size;
			SetLineSettings(this.previewLine, this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index));
		}

		private void nUpDownMinWidth_ValueChanged(object sender, System.EventArgs e)
		{
			// Keeps the stored minimum height and takes the new width.
			Size size  = new Size((int)this.nUpDownMinWidth.Value, this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MinMarkerSize.Height);
			this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MinMarkerSize = size;
			SetLineSettings(this.previewLine, this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index));
		}

		private void nUpDownMaxHeight_ValueChanged(object sender, System.EventArgs e)
		{
			// Keeps the stored maximum width and takes the new height.
			Size size  = new Size(this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MaxMarkerSize.Width, (int)this.nUpDownMaxHeight.Value);
			this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MaxMarkerSize = size;
			SetLineSettings(this.previewLine, this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index));
		}

		private void nUpDownMaxWidth_ValueChanged(object sender, System.EventArgs e)
		{
			// Keeps the stored maximum height and takes the new width.
			Size size  = new Size((int)this.nUpDownMaxWidth.Value, this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MaxMarkerSize.Height);
			this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MaxMarkerSize = size;
			SetLineSettings(this.previewLine, this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index));
		}
		/// <summary>
		/// Runs when focus leaves the box rather than on each keystroke, so partial input such as
		/// "1." is not parsed mid-typing.
		/// </summary>
		private void txtMinValue_Leave(object sender, System.EventArgs e)
		{
			try
			{
				// Parsing uses the current culture; empty or non-numeric text throws
				// FormatException.
				double value = Convert.ToDouble(this.txtMinValue.Text);
				this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MinValue = value;
				SetLineSettings(this.previewLine, this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index));
			}
			catch(FormatException) 
			{  
				// On bad input the box is reset to the stored MinValue, so the setting never holds
				// an unparsed value.
				this.txtMinValue.Text = this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MinValue.ToString();
			}
		}

		private void txtMaxValue_Leave(object sender, System.EventArgs e)
		{
			try
			{
				// Same parse-or-restore rule as the minimum value box.
				double value = Convert.ToDouble(this.txtMaxValue.Text);
				this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MaxValue = value;
				SetLineSettings(this.previewLine, this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index));
			}
			catch(FormatException) 
			{  
				this.txtMaxValue.Text = this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MaxValue.ToString();
			}
		}
		private void upDownWidth_ValueChanged(object sender, System.EventArgs e)
		{
			this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerSize.Width = (int)this.upDownWidth.Value;
			SetLineSettings(this.previewLine, this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index));
		}

		/// <summary>
		/// The button is hidden and disabled by the designer; when used, its back colour mirrors
		/// the chosen marker colour.
		/// </summary>
		private void btnSymbolColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.Color = this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerColor;
			if (colorDialog.ShowDialog(this) == DialogResult.OK)
			{
				newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerColor = colorDialog.Color;
				SetLineSettings(this.previewLine, newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index));
				this.btnSymbolColor.BackColor = colorDialog.Color; 
			}
		}

		private void chbVisible_CheckedChanged(object sender, System.EventArgs e)
		{
			// Hidden and disabled like the colour button; UpdatePreview still sets it from
			// MarkerVisible.
			this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerVisible = this.chbVisible.Checked;
			SetLineSettings(this.previewLine, this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index));
		}
		#region Grid Functions
			/// <summary>
			/// Fills RangeSeriesDataTable from the settings and binds it to the grid; the
			/// constructor passes newLineSettings, so names and limits come from the same object.
			/// </summary>
			private void Load_GridSeriesRange(telnetia.aoc.business.SeriesSettings settings)
			{
				IList columns = new ArrayList();
				columns.Add("Name");
				columns.Add("Breaking value");
				IList columnsTypes = new ArrayList();
				columnsTypes.Add("String");
				columnsTypes.Add("String");
				this.RangeSeriesDataTable = DataManager.CreateSimpleDataTable(columns, columnsTypes);
				
				// Column-major: row[0] will hold every name and row[1] every upper limit, rather
				// than one entry per grid row.
				IList[] row = new ArrayList[2];
				IList firstColumn = new ArrayList();
				IList secondColumn = new ArrayList();
				
				for(int i = 0; i < settings.GetIntervalsCount(); i++)
				{
					firstColumn.Add(settings.GetInterval(i).Id);

					// An open-ended top limit of Double.MaxValue is rewritten to maxY1 in the
					// working settings themselves, not only in the grid.
					if (this.newLineSettings.GetInterval(i).UpperLimit == Double.MaxValue)
					{
						this.newLineSettings.GetInterval(i).UpperLimit = this.maxY1;
					}
					secondColumn.Add(this.newLineSettings.GetInterval(i).UpperLimit);
				}

				row[0] = firstColumn;
				row[1] = secondColumn;

				DataManager.AddRows(this.RangeSeriesDataTable, columns, row);			
				this.GridSeriesRange.DataSource = this.RangeSeriesDataTable; 
				// Needs at least one interval; activating the first row selects it and drives the
				// first UpdatePreview.
				this.GridSeriesRange.ActiveRow = this.GridSeriesRange.Rows[0];

				// The Name column is set to a plain edit style so range names can be typed
				// directly.
				this.GridSeriesRange.DisplayLayout.Bands[0].Columns[this.RangeSeriesDataTable.Columns[0].ColumnName].Style = ColumnStyle.Edit;			
		
			}
		#endregion

		#region Class Event Code
		/// <summary>
		/// Apply raises this and the two events below; each subscriber gets its own clone of the
		/// working settings.
		/// </summary>
		public event OnApplySeriesChangesEvent OnApplySeriesChanges;
		public delegate void OnApplySeriesChangesEvent(telnetia.aoc.business.SeriesSettings sett);

		public event OnApplyPlotLineChangesEvent OnApplyPlotLineChanges;
		public delegate void OnApplyPlotLineChangesEvent(telnetia.aoc.business.SeriesSettings sett);

		public event OnApplyMCLLineChangesEvent OnApplyMCLLineChanges;
		public delegate void OnApplyMCLLineChangesEvent(telnetia.aoc.business.SeriesSettings sett);

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Separate clones mean a subscriber that changes its copy cannot affect the other
				// subscribers or the dialog's working copy.
				if(this.OnApplySeriesChanges != null) this.OnApplySeriesChanges((telnetia.aoc.business.SeriesSettings)this.newLineSettings.Clone());
				if(this.OnApplyPlotLineChanges != null) this.OnApplyPlotLineChanges((telnetia.aoc.business.SeriesSettings)this.newLineSettings.Clone());
				if(this.OnApplyMCLLineChanges != null) this.OnApplyMCLLineChanges((telnetia.aoc.business.SeriesSettings)this.newLineSettings.Clone());
				// Pending grid edits are committed after the events are raised, so a value still
				// being typed is not part of this Apply.
				this.GridSeriesRange.UpdateData();
			}
			catch(AquaChartingException ex)
			{
				// Charting exceptions are published as they are; any other exception is wrapped
				// with the apply-settings message key.
				MessagePublisher.publish(ex);
			}
			catch(Exception ex)
			{
				MessagePublisher.publish(new AquaChartingException("designer.FrmLegend.ErrorApplingSeriesSettings", ex.Message));
			}
		}
		#endregion

		/// <summary>
		/// One preview chart is shared by two tabs; adding it to a group box's Controls takes it
		/// out of its previous parent, so it moves to the tab being shown.
		/// </summary>
		private void tabSeries_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.tabSeries.SelectedIndex == 1)
			{  
				this.gbMarkerPreview.Controls.Add(this.tChart_SblPreview);
			}
			else if(this.tabSeries.SelectedIndex == 2)
			{
				this.gbLinePreview.Controls.Add(this.tChart_SblPreview);
			}
		}
		#region Custom Label Functions

		private void line_GetSeriesMark(Series series, Steema.TeeChart.Styles.GetSeriesMarkEventArgs e)
		{
			// Wraps each mark with the active range's affixes, for example prefix "Lvl " and
			// postfix " m" turn a mark text of 7 into "Lvl 7 m".
			e.MarkText = this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerPreFix + e.MarkText + this.newLineSettings.GetSettings(this.GridSeriesRange.ActiveRow.Index).MarkerPosFix; 
		}
		/// <summary>
		/// Copies one range's IntervalSettings onto a TeeChart line: pointer colour, size and
		/// style, line pen, mark font, and visibility flags.
		/// </summary>
		public void SetLineSettings(Line line, IntervalSettings lSettings)
		{

			line.Marks.Style = Steema.TeeChart.Styles.MarksStyles.Label;
			line.Marks.Clip = true;
			line.Marks.Arrow.Visible = false;
			line.Pointer.Draw3D = false;
			line.Marks.Transparent = true;
			line.Pointer.Color = lSettings.MarkerColor;
			line.Marks.Arrow.Color = lSettings.MarkerColor;
			line.Pointer.Brush.Color = lSettings.MarkerColor;
			line.Pointer.VertSize = lSettings.MarkerSize.Height;
			line.Pointer.HorizSize = lSettings.MarkerSize.Width;
		
			line.Visible = lSettings.LineVisible;
			line.LinePen.Width = lSettings.LineWidth;
			line.LinePen.Style = lSettings.LineStyle;
			line.Brush.Color = lSettings.LineColor;

			line.Marks.Font.Brush.Color = lSettings.MarkerFontColor;
			line.Marks.Font.Name = lSettings.MarkerFont.Name;
			// The font size is truncated to whole points, for example 8.25 becomes 8.
			line.Marks.Font.Size = (int)lSettings.MarkerFont.Size;
			line.Marks.Font.Bold = lSettings.MarkerFont.Bold;
			line.Marks.Font.Italic = lSettings.MarkerFont.Italic;

			line.Marks.Visible = lSettings.LabelVisible;
		
			line.Pointer.Visible = lSettings.MarkerVisible;
			// The mark's arrow length follows the marker height plus one, for example a height of
			// 6 gives 7.
			line.Marks.ArrowLength = lSettings.MarkerSize.Height + 1;
			
			// A symbol without a case here leaves the pointer style as it was.
			switch(lSettings.MarkerSymbol)
			{
				case MarkerSymbol.Circle:
					line.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Circle;
					break;
				case MarkerSymbol.Star: 
					line.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Star;
					break;
				case MarkerSymbol.Triangle: 
					line.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Triangle;
					break;
				case MarkerSymbol.Square: 
					line.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
					break;
				case MarkerSymbol.Cross: 
					line.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Cross;
					break;
				case MarkerSymbol.Diamond: 
					line.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Diamond;
					break;
			}
		}
		#endregion

		/// <summary>
		/// Returns the unchanged copy of the settings passed in; edited settings leave the dialog
		/// only through the Apply events.
		/// </summary>
		public telnetia.aoc.business.SeriesSettings Result
		{
			get { return this.result; }
		}

		/// <summary>
		/// Loads range index's settings into the preview and every control; callers pass the active
		/// row's index, which must match because the handlers fired here use ActiveRow.
		/// </summary>
		private void UpdatePreview(int index)
		{
			try
			{
				telnetia.aoc.business.IntervalSettings settings = this.newLineSettings.GetSettings(index);

				// The preview is drawn first; the control assignments below each raise their
				// change handlers, which store the same values back and redraw.
				this.SetLineSettings(this.previewLine, settings);

				switch(settings.MarkerSymbol)
				{
					case MarkerSymbol.Circle:
						this.cbSymbol.SelectedIndex = 0; 
						break;
					case MarkerSymbol.Cross:
						this.cbSymbol.SelectedIndex = 1; 
						break;
					case MarkerSymbol.Diamond:
						this.cbSymbol.SelectedIndex = 2; 
						break;
					case MarkerSymbol.Square:
						this.cbSymbol.SelectedIndex = 3; 
						break;
					case MarkerSymbol.Star:
						this.cbSymbol.SelectedIndex = 4; 
						break;
					case MarkerSymbol.Triangle:
						this.cbSymbol.SelectedIndex = 5; 
						break;
					default:
						break;
				}

				// Set before the size values so the right group of size controls is enabled when
				// their values arrive.
				this.chkProprtional.Checked = settings.ProportionalParameter;
				// The size controls keep the default NumericUpDown range of 0 to 100; a stored
				// value outside it makes the assignment throw, and the catch below rewraps it.
				this.UpDownHeight.Value = settings.MarkerSize.Height; 
				this.upDownWidth.Value = settings.MarkerSize.Width;
				this.nUpDownMaxHeight.Value = settings.MaxMarkerSize.Height; 
				this.nUpDownMinHeight.Value = settings.MinMarkerSize.Height;
				this.nUpDownMaxWidth.Value = settings.MaxMarkerSize.Width;	 
				this.nUpDownMinWidth.Value = settings.MinMarkerSize.Width; 
				// Setting Text does not raise Leave, so these boxes are filled without reparsing.
				this.txtMinValue.Text = settings.MinValue.ToString();  
				this.txtMaxValue.Text = settings.MaxValue.ToString();  
				this.btnSymbolColor.BackColor = settings.MarkerColor;
				this.chbVisible.Checked = settings.MarkerVisible;
				
				this.chkLabelVisible.Checked = settings.LabelVisible;
				this.lblPreview.Font = settings.MarkerFont; 
				this.lblPreview.ForeColor = settings.MarkerFontColor;
			
				this.btnLineColor.BackColor = settings.LineColor;
				this.upDownLineWidth.Value = settings.LineWidth;

				// Reverse of the mapping in cbLineStyle_SelectedIndexChanged; both must follow the
				// combo's item order.
				switch(settings.LineStyle)
				{
					case DashStyle.Dash://Dash
						this.cbLineStyle.SelectedIndex = 0; 
						break;
					case DashStyle.DashDot://DashDot
						this.cbLineStyle.SelectedIndex = 1; 
						break;
					case DashStyle.DashDotDot://DashDotDot
						this.cbLineStyle.SelectedIndex = 2; 
						break;
					case DashStyle.Dot://Dot
						this.cbLineStyle.SelectedIndex = 3; 
						break;
					case DashStyle.Solid://Solid
						this.cbLineStyle.SelectedIndex = 4; 
						break;
					default:
						break;
				}
			}
			catch(AquaChartingException ex)
			{
				// Charting exceptions are reported here; any other exception is turned into a
				// charting exception and thrown to the caller, whose own catch shows it.
				MessagePublisher.publishError("viewer.FrmSeriesSettings.ErrorUpdateSeriesPreview", ex);
			}
			catch(Exception ex)
			{
				throw new AquaChartingException("viewer.FrmSeriesSettings.ErrorUpdateSeriesPreview", ex.Message);
			}
		}

		/// <summary>
		/// Removes the active range from the settings and the grid, refusing when only one range is
		/// left or when the active row is the last one, which holds the top limit.
		/// </summary>
		private void btnRemoveRange_Click(object sender, System.EventArgs e)
		{
			try
			{	
				int rowcount = this.GridSeriesRange.Rows.Count;
				if(rowcount>1)
				{
					if(this.GridSeriesRange.ActiveRow.Index == this.GridSeriesRange.Rows.Count-1)
						MessagePublisher.publishWarning("viewer.FrmSeriesSettings.CanNotRemoveLastRange");
					else
					{
						// The interval is removed before its grid row so indexes of both still
						// match while the row is deleted.
						this.newLineSettings.RemoveAt(this.GridSeriesRange.ActiveRow.Index);
						this.GridSeriesRange.ActiveRow.Selected=true;
						this.GridSeriesRange.DeleteSelectedRows(false);
						// After deletion the last row becomes active; for example, removing index
						// 1 of three rows leaves two rows and activates index 1, the former last
						// row.
						this.GridSeriesRange.ActiveRow = this.GridSeriesRange.Rows[this.GridSeriesRange.Rows.Count-1];
						this.GridSeriesRange.ActiveRow.Selected=true;
						this.UpdatePreview(this.GridSeriesRange.ActiveRow.Index);
					}
				}
				else
					MessagePublisher.publishWarning("viewer.FrmSeriesSettings.CanNotRemoveAllRanges");
			}
			catch (Exception ex)
			{
				MessageBox.Show (ex.Message);
			}
		}

		/// <summary>
		/// Appends a range named with the first free "RangeN", for example Range3 when Range1 and
		/// Range2 exist, with upper limit maxY1.
		/// </summary>
		private void btnAddRange_Click(object sender, System.EventArgs e)
		{
			try
			{
				int i = 1;
				string name = "Range" + i;
				
				while(this.RangeNameAlreadyExist(name))
				{
					i++;
					name = "Range" + i; 
				}

				// The new range takes the first range's line colour and the chart's Y range as its
				// MinValue and MaxValue.
				Color color = this.newLineSettings.GetSettings(0).LineColor;
				IntervalSettings settings = new IntervalSettings(true, color);
				settings.MinValue = minY;
				settings.MaxValue = maxY1;
				this.newLineSettings.AddInterval(new SeriesInterval(name, maxY1), settings);

				System.Data.DataRow temp = RangeSeriesDataTable.NewRow();
				// The grid row is built from the interval just added, so the name and limit shown
				// equal what was stored.
				temp[0] = this.newLineSettings.GetInterval(this.newLineSettings.GetIntervalsCount()-1).Id;
				temp[1] = Convert.ToString(this.newLineSettings.GetInterval(this.newLineSettings.GetIntervalsCount()-1).UpperLimit);
				this.RangeSeriesDataTable.Rows.Add(temp);
				// Activating the new last row shows its settings in the controls.
				this.GridSeriesRange.ActiveRow = this.GridSeriesRange.Rows[this.GridSeriesRange.Rows.Count-1];
			
			}

			catch (Exception ex)
			{
				MessageBox.Show (ex.Message);
			}
		}




		/// <summary>
		/// After a cell commit, clamps or reverts the breaking value against its neighbours and the
		/// Y range, then stores accepted values into the matching interval.
		/// </summary>
		private void GridSeriesRange_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			try
			{
                Console.WriteLine("Teste");
 
				int indexRow = this.GridSeriesRange.ActiveRow.Index;
				int numberOfRows = this.newLineSettings.GetIntervalsCount();

				// True only when the active row's index is beyond the interval count, a grid row
				// with no interval behind it.
				if(this.GridSeriesRange.ActiveRow.Index > this.newLineSettings.GetIntervalsCount())
				{
					// The value is capped at maxY1 and raised to at least the previous interval's
					// upper limit before a new interval is created from it.
					if(Convert.ToDouble(this.GridSeriesRange.ActiveRow.Cells[1].Value) > this.maxY1)
					{
						this.GridSeriesRange.ActiveRow.Cells[1].Value = Convert.ToString(this.maxY1);
					}
					if(this.GridSeriesRange.ActiveRow.Index>0)
					{
						if(Convert.ToDouble(this.GridSeriesRange.ActiveRow.Cells[1].Value) < this.newLineSettings.GetInterval(this.GridSeriesRange.ActiveRow.Index-1).UpperLimit)
						{
							this.GridSeriesRange.ActiveRow.Cells[1].Value = Convert.ToString(this.newLineSettings.GetInterval(this.GridSeriesRange.ActiveRow.Index-1).UpperLimit);				
						}
					}
					this.newLineSettings.AddInterval(new SeriesInterval((string)this.GridSeriesRange.ActiveRow.Cells[0].Value, Convert.ToDouble(this.GridSeriesRange.ActiveRow.Cells[1].Value)), new IntervalSettings(true));

					// The new interval inherits the previous interval's value range, proportional
					// flag and min/max marker sizes so its sizing matches its neighbour.
					this.newLineSettings.GetSettings(this.newLineSettings.GetIntervalsCount()-1).MinValue = this.newLineSettings.GetSettings(this.newLineSettings.GetIntervalsCount()-2).MinValue;
					this.newLineSettings.GetSettings(this.newLineSettings.GetIntervalsCount()-1).MaxValue = this.newLineSettings.GetSettings(this.newLineSettings.GetIntervalsCount()-2).MaxValue;
					this.newLineSettings.GetSettings(this.newLineSettings.GetIntervalsCount()-1).ProportionalParameter = this.newLineSettings.GetSettings(this.newLineSettings.GetIntervalsCount()-2).ProportionalParameter;
					this.newLineSettings.GetSettings(this.newLineSettings.GetIntervalsCount()-1).MinMarkerSize = this.newLineSettings.GetSettings(this.newLineSettings.GetIntervalsCount()-2).MinMarkerSize;
					this.newLineSettings.GetSettings(this.newLineSettings.GetIntervalsCount()-1).MaxMarkerSize = this.newLineSettings.GetSettings(this.newLineSettings.GetIntervalsCount()-2).MaxMarkerSize;
					this.UpdatePreview(this.GridSeriesRange.ActiveRow.Index);
	
				}
				else if(this.GridSeriesRange.ActiveRow == this.GridSeriesRange.Rows[this.GridSeriesRange.Rows.Count-1])
				{
					if(this.GridSeriesRange.ActiveRow == this.GridSeriesRange.Rows[0])
					{
						if(Convert.ToDouble(this.GridSeriesRange.ActiveRow.Cells[1].Value) < this.minY)
						{
							this.GridSeriesRange.ActiveRow.Cells[1].Value = Convert.ToString(this.newLineSettings.GetInterval(this.GridSeriesRange.ActiveRow.Index).UpperLimit);
						}
						else if(Convert.ToDouble(this.GridSeriesRange.ActiveRow.Cells[1].Value) > this.maxY1)
						{
							this.GridSeriesRange.ActiveRow.Cells[1].Value = Convert.ToString(this.newLineSettings.GetInterval(this.GridSeriesRange.ActiveRow.Index).UpperLimit);
						}
						else 
						{
							this.newLineSettings.GetInterval(this.GridSeriesRange.ActiveRow.Index).UpperLimit = Convert.ToDouble(this.GridSeriesRange.ActiveRow.Cells[1].Value);				
						}
					}
					else if(Convert.ToDouble(this.GridSeriesRange.ActiveRow.Cells[1].Value) < this.newLineSettings.GetInterval(this.GridSeriesRange.ActiveRow.Index-1).UpperLimit)
					{
						this.GridSeriesRange.ActiveRow.Cells[1].Value = Convert.ToString(this.newLineSettings.GetInterval(this.GridSeriesRange.ActiveRow.Index).UpperLimit);
					}
					else if(Convert.ToDouble(this.GridSeriesRange.ActiveRow.Cells[1].Value) > this.maxY1)
					{
						this.GridSeriesRange.ActiveRow.Cells[1].Value = Convert.ToString(this.maxY1);
					}					
					else 
					{
						this.newLineSettings.GetInterval(this.GridSeriesRange.ActiveRow.Index).UpperLimit = Convert.ToDouble(this.GridSeriesRange.ActiveRow.Cells[1].Value);				
					}
				}
				else
				{
					// First of several rows: the value must lie between minY and the next row's
					// cell value, otherwise the cell reverts.
					if(this.GridSeriesRange.ActiveRow == this.GridSeriesRange.Rows[0])
					{
						if((Convert.ToDouble(this.GridSeriesRange.ActiveRow.Cells[1].Value) < this.minY) || (Convert.ToDouble(this.GridSeriesRange.ActiveRow.Cells[1].Value) > Convert.ToDouble(this.GridSeriesRange.Rows[this.GridSeriesRange.ActiveRow.Index+1].Cells[1].Value)))				
						{
							this.GridSeriesRange.ActiveRow.Cells[1].Value = Convert.ToString(this.newLineSettings.GetInterval(this.GridSeriesRange.ActiveRow.Index).UpperLimit);
						}
						else
						{
							this.newLineSettings.GetInterval(this.GridSeriesRange.ActiveRow.Index).UpperLimit = Convert.ToDouble(this.GridSeriesRange.ActiveRow.Cells[1].Value);
						}
					}
					else if(Convert.ToDouble(this.GridSeriesRange.ActiveRow.Cells[1].Value) < Convert.ToDouble(this.GridSeriesRange.Rows[this.GridSeriesRange.ActiveRow.Index-1].Cells[1].Value) || Convert.ToDouble(this.GridSeriesRange.ActiveRow.Cells[1].Value) > Convert.ToDouble(this.GridSeriesRange.Rows[this.GridSeriesRange.ActiveRow.Index+1].Cells[1].Value))
					{
						this.GridSeriesRange.ActiveRow.Cells[1].Value = Convert.ToString(this.newLineSettings.GetInterval(this.GridSeriesRange.ActiveRow.Index).UpperLimit);
					}
					else 
					{
						this.newLineSettings.GetInterval(this.GridSeriesRange.ActiveRow.Index).UpperLimit = Convert.ToDouble(this.GridSeriesRange.ActiveRow.Cells[1].Value);
					}
				}		
				this.UpdatePreview(this.GridSeriesRange.ActiveRow.Index);
			}
			catch (Exception ex)
			{
				MessageBox.Show (ex.Message);
			}
		}
		/// <summary>
		/// Highlights the activated row and shows its settings, skipping rows whose index has no
		/// interval behind it.
		/// </summary>
		private void GridSeriesRange_AfterRowActivate(object sender, System.EventArgs e)
		{
			try
			{
				this.GridSeriesRange.ActiveRow.Selected=true;
				if(this.GridSeriesRange.ActiveRow.Index < this.newLineSettings.GetIntervalsCount())
				{
					this.UpdatePreview(this.GridSeriesRange.ActiveRow.Index);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show (ex.Message);
			}
		}

		/// <summary>
		/// Validates a grid edit before it commits; setting e.Cancel rejects it after a warning,
		/// and each check returns at the first failure.
		/// </summary>
		private void GridSeriesRange_BeforeCellUpdate(object sender, Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventArgs e)
		{
			try
			{
				if(e.Cell.Column.Index == 1)//Value Colmns
				{
					// Convert.ToString of a null value gives an empty string, so a cleared cell is
					// caught here too.
					if(Convert.ToString(e.NewValue).Equals(""))
					{
						MessagePublisher.publishWarning("viewer.FrmSeriesSettings.TheColumnValueCanNotbeEmpty");
						e.Cancel = true;
						return;
					}
					else
					{
						try
						{
							Convert.ToDouble(e.NewValue);
						}
						catch
						{
							MessagePublisher.publishWarning("viewer.FrmSeriesSettings.TheValueIsNotCorrectNumber");
							e.Cancel = true;
							return;
						}
					}

					// The last range must end exactly at maxY1; for example with maxY1 = 100,
					// entering 90 in the last row is rejected.
					if(e.Cell.Row.Index == this.GridSeriesRange.Rows.Count-1 && Convert.ToDouble(e.NewValue) != this.maxY1)
					{
						MessagePublisher.publishWarning("viewer.FrmSeriesSettings.TheLastRangeValueMustBeMaxLimitValue");
						e.Cancel = true;
						return;
					}
					// Any breaking value must lie within minY to maxY1.
					if(Convert.ToDouble(e.NewValue) > this.maxY1 || Convert.ToDouble(e.NewValue) < this.minY)
					{
						MessagePublisher.publishWarning("viewer.FrmSeriesSettings.TheValueCanNotMinerMinLimitOrBiggerMaxLimit");
						e.Cancel = true;
						return;
					}
					// Neighbours are read relative to the active row; with rows 10, 50, 100,
					// editing 50 to 5 fails this check and 120 already failed the range check.
					if(e.Cell.Row.Index != 0)
					{
						if(Convert.ToDouble(this.GridSeriesRange.Rows[this.GridSeriesRange.ActiveRow.Index-1].Cells[1].Value) > Convert.ToDouble(e.NewValue))
						{
							MessagePublisher.publishWarning("viewer.FrmSeriesSettings.TheValueCanNotMinerPreviousValue");
							e.Cancel = true;
							return;
						}						
					}
					
					if(e.Cell.Row.Index != this.GridSeriesRange.Rows.Count-1)
					{
						if(Convert.ToDouble(this.GridSeriesRange.Rows[this.GridSeriesRange.ActiveRow.Index+1].Cells[1].Value) < Convert.ToDouble(e.NewValue))
						{
							MessagePublisher.publishWarning("viewer.FrmSeriesSettings.TheValueCanNotBiggerNextValue");
							e.Cancel = true;
							return;
						}
					}
				}
				else
				{
					// Name column: names must be non-empty and differ from every other row's name,
					// compared with a case-sensitive string Equals.
					if(Convert.ToString(e.NewValue).Equals(""))
					{
						MessagePublisher.publishWarning("viewer.FrmSeriesSettings.TheColumnNameCanNotbeEmpty");
						e.Cancel = true;
						return;
					}

					for(int i = 0; i < this.GridSeriesRange.Rows.Count; i++)
					{
						// The edited cell itself is skipped so re-entering a row's own name is
						// accepted.
						if(e.Cell != this.GridSeriesRange.Rows[i].Cells[0] && e.NewValue.Equals(this.GridSeriesRange.Rows[i].Cells[0].Value))
						{
							MessagePublisher.publishWarning("viewer.FrmSeriesSettings.TheNameAlreadyExist");
							e.Cancel = true;
							return;
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show (ex.Message);
			}
		}

		/// <summary>
		/// Checks every grid row's name against name with a case-sensitive Equals; used by
		/// btnAddRange_Click to pick an unused default name.
		/// </summary>
		private bool RangeNameAlreadyExist(string name)
		{
			bool exist = false;
			for(int i = 0; i < this.GridSeriesRange.Rows.Count; i++)
			{
				if(name.Equals(this.GridSeriesRange.Rows[i].Cells[0].Value))
				{
					exist = true;
				}
			}
			return exist;
		}

		

		/// <summary>
		/// Enter commits the pending cell edit, which runs the Before/AfterCellUpdate checks
		/// without leaving the cell.
		/// </summary>
		private void GridSeriesRange_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Enter)
			{
				this.GridSeriesRange.UpdateData();
			}
			
		}
	}
}
