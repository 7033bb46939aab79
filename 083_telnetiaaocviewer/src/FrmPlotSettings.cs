/*
 * Edits a PlotSettings object through a fixed dialog. The constructor builds the controls, then
 * LoadSettings copies the plot, legend and title values into them, and selecting the first axis
 * fills the Axes tab. Apply copies the controls back into that same object in three steps (legend,
 * selected axis, plot) and then raises OnApplyChanges with it. Checkbox handlers enable or disable
 * the dependent inputs, and the font and colour buttons write straight into the settings without
 * waiting for Apply. Only one axis is shown at a time, chosen by cboAxis, and every axis read or
 * write goes through GetCurrentAxis.
 */
namespace telnetia.aoc.viewer
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using telnetia.aoc.business;
    using telnetia.aoc.business.internacionalization;

    public class FrmPlotSettings : Form
    {
        /// <summary>
        /// Handler signature for OnApplyChanges; it receives plotSettingsResult after Apply has
        /// written the controls into it.
        /// </summary>
        public delegate void OnApplyChangesEvent(PlotSettings sett);

        private ComboBox cboAlignment;
        private Button btnApply;
        private Label lblAlignment;
        private CheckBox chkVisible;
        private CheckBox chkCheckBox;
        private CheckBox chkInvert;
        private CheckBox chkSeriesFont;
        private Label lblStyle;
        private ComboBox cboStyle;
        private NumericUpDown txtVerticalSpacing;
        private Panel panel1;
        private Panel pnlLegend;
        private Button btnClose;
        private Label lblVerticalSpace;
        private Label lblPlotName;
        private TextBox txtPlotName;
        private TextBox txtPlotTitle;
        private Label lblOrigin;
        private Button btnTitleFont;
        private Label lblOriginX;
        private Label lblOriginY;
        private TabControl tabControl1;
        private TabPage tabLegend;
        private Label lblMinValue;
        private TextBox txtAxisTitle;
        private NumericUpDown txtAxisLineWidth;
        private Label lblAxisLineWidth;
        private ComboBox cboAxis;
        private CheckBox chkShowGrig;
        private Label lblMaxValue;
        private TabPage tabAxes;
        private Label lblAxis;
        private Button btnBackground;
        private CheckBox chkLogScale;
        private Label lblAngle;
        private Panel pnlAxisTitle;
        private CheckBox chkAxisVisible;
        private CheckBox chkAxisAutoMax;
        private CheckBox chkAxisAutoMin;
        private CheckBox chkAxisTitleVisible;
        private NumericUpDown txtAxisAngle;
        private CheckBox chkPlotTitleVisibility;
        private Label lblGridStyle;
        private ComboBox cboGridStyle;
        private GroupBox grpTick;
        private Button btnTickLabelFont;
        private Label lblTickLabelFormat;
        private Label lblTickLabelAngle;
        private NumericUpDown txtTickLabelAngle;
        private Button btnLegendFont;
        private NumericUpDown txtOriginX;
        private NumericUpDown txtOriginY;
        private Label lblSizeWidth;
        private NumericUpDown txtSizeWidth;
        private Label lblSize;
        private Label lblSizeHeight;
        private NumericUpDown txtSizeHeight;
        private Button btnAxisTitleFont;
        private TextBox txtTickLabelFormat;
        /// <summary>
        /// Object given to the constructor. Loading reads from it, and Apply and the font/colour
        /// buttons write into it; it is also the value OnApplyChanges passes on. It is public, so a
        /// caller can read it back after the dialog closes.
        /// </summary>
        public PlotSettings plotSettingsResult;
        private ComboBox cboTitleAlignment;
        private Label lblTitleAlignment;
        /// <summary>
        /// txtMinValue/txtMaxValue and the two date pickers below sit at the same positions on the
        /// Axes tab; LoadAxisSettings chooses which pair shows by hiding or showing the pickers.
        /// </summary>
        private TextBox txtMinValue;
        private TextBox txtMaxValue;
        private DateTimePicker DtMinValue;
        private DateTimePicker dtMaxValue;

        /// <summary>
        /// Raised only by btnApply_Click, after the legend, axis and plot steps have all run; with
        /// no subscribers, Apply still updates plotSettingsResult.
        /// </summary>
        public event OnApplyChangesEvent OnApplyChanges;

        /// <summary>
        /// Builds the layout and the starting state: legend visible, automatic min/max checked so
        /// the manual min/max inputs start disabled, axis title inputs and plot title inputs
        /// disabled until their checkboxes turn on. Each NumericUpDown keeps its designer range
        /// (origin and size 0..10000, angles 0..360, the others the default 0..100). txtPlotName is
        /// disabled here and nothing in this class enables it.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnApply = new System.Windows.Forms.Button();
            this.cboAlignment = new System.Windows.Forms.ComboBox();
            this.lblAlignment = new System.Windows.Forms.Label();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            this.chkCheckBox = new System.Windows.Forms.CheckBox();
            this.chkInvert = new System.Windows.Forms.CheckBox();
            this.chkSeriesFont = new System.Windows.Forms.CheckBox();
            this.lblStyle = new System.Windows.Forms.Label();
            this.cboStyle = new System.Windows.Forms.ComboBox();
            this.txtVerticalSpacing = new System.Windows.Forms.NumericUpDown();
            this.lblVerticalSpace = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.pnlLegend = new System.Windows.Forms.Panel();
            this.btnLegendFont = new System.Windows.Forms.Button();
            this.lblPlotName = new System.Windows.Forms.Label();
            this.txtPlotName = new System.Windows.Forms.TextBox();
            this.txtPlotTitle = new System.Windows.Forms.TextBox();
            this.lblOrigin = new System.Windows.Forms.Label();
            this.btnTitleFont = new System.Windows.Forms.Button();
            this.txtOriginX = new System.Windows.Forms.NumericUpDown();
            this.txtOriginY = new System.Windows.Forms.NumericUpDown();
            this.lblOriginX = new System.Windows.Forms.Label();
            this.lblOriginY = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabAxes = new System.Windows.Forms.TabPage();
            this.dtMaxValue = new System.Windows.Forms.DateTimePicker();
            this.DtMinValue = new System.Windows.Forms.DateTimePicker();
            this.txtMaxValue = new System.Windows.Forms.TextBox();
            this.txtMinValue = new System.Windows.Forms.TextBox();
            this.grpTick = new System.Windows.Forms.GroupBox();
            this.txtTickLabelFormat = new System.Windows.Forms.TextBox();
            this.txtTickLabelAngle = new System.Windows.Forms.NumericUpDown();
            this.lblTickLabelAngle = new System.Windows.Forms.Label();
            this.lblTickLabelFormat = new System.Windows.Forms.Label();
            this.btnTickLabelFont = new System.Windows.Forms.Button();
            this.chkAxisAutoMin = new System.Windows.Forms.CheckBox();
            this.chkAxisAutoMax = new System.Windows.Forms.CheckBox();
            this.chkAxisVisible = new System.Windows.Forms.CheckBox();
            this.pnlAxisTitle = new System.Windows.Forms.Panel();
            this.lblAngle = new System.Windows.Forms.Label();
            this.btnAxisTitleFont = new System.Windows.Forms.Button();
            this.txtAxisAngle = new System.Windows.Forms.NumericUpDown();
            this.txtAxisTitle = new System.Windows.Forms.TextBox();
            this.chkLogScale = new System.Windows.Forms.CheckBox();
            this.lblAxis = new System.Windows.Forms.Label();
            this.lblMinValue = new System.Windows.Forms.Label();
            this.txtAxisLineWidth = new System.Windows.Forms.NumericUpDown();
            this.lblAxisLineWidth = new System.Windows.Forms.Label();
            this.cboAxis = new System.Windows.Forms.ComboBox();
            this.chkAxisTitleVisible = new System.Windows.Forms.CheckBox();
            this.lblMaxValue = new System.Windows.Forms.Label();
            this.chkShowGrig = new System.Windows.Forms.CheckBox();
            this.cboGridStyle = new System.Windows.Forms.ComboBox();
            this.lblGridStyle = new System.Windows.Forms.Label();
            this.tabLegend = new System.Windows.Forms.TabPage();
            this.btnBackground = new System.Windows.Forms.Button();
            this.chkPlotTitleVisibility = new System.Windows.Forms.CheckBox();
            this.lblSizeWidth = new System.Windows.Forms.Label();
            this.lblSizeHeight = new System.Windows.Forms.Label();
            this.txtSizeWidth = new System.Windows.Forms.NumericUpDown();
            this.txtSizeHeight = new System.Windows.Forms.NumericUpDown();
            this.lblSize = new System.Windows.Forms.Label();
            this.cboTitleAlignment = new System.Windows.Forms.ComboBox();
            this.lblTitleAlignment = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtVerticalSpacing)).BeginInit();
            this.panel1.SuspendLayout();
            this.pnlLegend.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtOriginX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOriginY)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabAxes.SuspendLayout();
            this.grpTick.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTickLabelAngle)).BeginInit();
            this.pnlAxisTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtAxisAngle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAxisLineWidth)).BeginInit();
            this.tabLegend.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSizeWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSizeHeight)).BeginInit();
            this.SuspendLayout();
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnApply.Location = new System.Drawing.Point(324, 3);
            this.btnApply.Name = "btnApply";
            this.btnApply.TabIndex = 28;
            this.btnApply.Text = "Apply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // cboAlignment
            // 
            this.cboAlignment.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboAlignment.Items.AddRange(new object[] {
            "Bottom",
            "Left",
            "Right",
            "Top"});
            this.cboAlignment.Location = new System.Drawing.Point(6, 54);
            this.cboAlignment.Name = "cboAlignment";
            this.cboAlignment.Size = new System.Drawing.Size(180, 21);
            this.cboAlignment.TabIndex = 12;
            // 
            // lblAlignment
            // 
            this.lblAlignment.Location = new System.Drawing.Point(6, 36);
            this.lblAlignment.Name = "lblAlignment";
            this.lblAlignment.Size = new System.Drawing.Size(100, 18);
            this.lblAlignment.TabIndex = 9;
            this.lblAlignment.Text = "Alignment";
            // 
            // chkVisible
            // 
            this.chkVisible.Checked = true;
            this.chkVisible.CheckState = CheckState.Checked;
            this.chkVisible.Location = new System.Drawing.Point(12, 6);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.Size = new System.Drawing.Size(60, 21);
            this.chkVisible.TabIndex = 4;
            this.chkVisible.Text = "Visible";
            this.chkVisible.CheckedChanged += new System.EventHandler(this.chkVisible_CheckedChanged);
            // 
            // chkCheckBox
            // 
            this.chkCheckBox.Location = new System.Drawing.Point(123, 6);
            this.chkCheckBox.Name = "chkCheckBox";
            this.chkCheckBox.Size = new System.Drawing.Size(144, 24);
            this.chkCheckBox.TabIndex = 6;
            this.chkCheckBox.Text = "check box on the series";
            // 
            // chkInvert
            // 
            this.chkInvert.Location = new System.Drawing.Point(276, 6);
            this.chkInvert.Name = "chkInvert";
            this.chkInvert.Size = new System.Drawing.Size(66, 24);
            this.chkInvert.TabIndex = 7;
            this.chkInvert.Text = "Inverted";
            // 
            // chkSeriesFont
            // 
            this.chkSeriesFont.Location = new System.Drawing.Point(6, 6);
            this.chkSeriesFont.Name = "chkSeriesFont";
            this.chkSeriesFont.Size = new System.Drawing.Size(108, 24);
            this.chkSeriesFont.TabIndex = 5;
            this.chkSeriesFont.Text = "Font series color";
            // 
            // lblStyle
            // 
            this.lblStyle.Location = new System.Drawing.Point(192, 36);
            this.lblStyle.Name = "lblStyle";
            this.lblStyle.Size = new System.Drawing.Size(100, 18);
            this.lblStyle.TabIndex = 10;
            this.lblStyle.Text = "Style";
            // 
            // cboStyle
            // 
            this.cboStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboStyle.Items.AddRange(new object[] {
            "Automatic",
            "Series names",
            "Series values",
            "Last values",
            "Palette"});
            this.cboStyle.Location = new System.Drawing.Point(192, 54);
            this.cboStyle.Name = "cboStyle";
            this.cboStyle.Size = new System.Drawing.Size(177, 21);
            this.cboStyle.TabIndex = 13;
            // 
            // txtVerticalSpacing
            // 
            this.txtVerticalSpacing.Location = new System.Drawing.Point(372, 54);
            this.txtVerticalSpacing.Name = "txtVerticalSpacing";
            this.txtVerticalSpacing.Size = new System.Drawing.Size(84, 20);
            this.txtVerticalSpacing.TabIndex = 14;
            // 
            // lblVerticalSpace
            // 
            this.lblVerticalSpace.Location = new System.Drawing.Point(372, 36);
            this.lblVerticalSpace.Name = "lblVerticalSpace";
            this.lblVerticalSpace.Size = new System.Drawing.Size(84, 18);
            this.lblVerticalSpace.TabIndex = 11;
            this.lblVerticalSpace.Text = "Vertical spacing";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnClose);
            this.panel1.Controls.Add(this.btnApply);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 368);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(480, 30);
            this.panel1.TabIndex = 13;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(402, 3);
            this.btnClose.Name = "btnClose";
            this.btnClose.TabIndex = 29;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // pnlLegend
            // 
            this.pnlLegend.Controls.Add(this.btnLegendFont);
            this.pnlLegend.Controls.Add(this.txtVerticalSpacing);
            this.pnlLegend.Controls.Add(this.cboStyle);
            this.pnlLegend.Controls.Add(this.lblStyle);
            this.pnlLegend.Controls.Add(this.chkSeriesFont);
            this.pnlLegend.Controls.Add(this.chkInvert);
            this.pnlLegend.Controls.Add(this.chkCheckBox);
            this.pnlLegend.Controls.Add(this.lblAlignment);
            this.pnlLegend.Controls.Add(this.lblVerticalSpace);
            this.pnlLegend.Controls.Add(this.cboAlignment);
            this.pnlLegend.Location = new System.Drawing.Point(6, 27);
            this.pnlLegend.Name = "pnlLegend";
            this.pnlLegend.Size = new System.Drawing.Size(459, 81);
            this.pnlLegend.TabIndex = 14;
            // 
            // btnLegendFont
            // 
            this.btnLegendFont.Location = new System.Drawing.Point(372, 6);
            this.btnLegendFont.Name = "btnLegendFont";
            this.btnLegendFont.TabIndex = 8;
            this.btnLegendFont.Text = "Font...";
            this.btnLegendFont.Click += new System.EventHandler(this.btnLegendFont_Click);
            // 
            // lblPlotName
            // 
            this.lblPlotName.Location = new System.Drawing.Point(9, 6);
            this.lblPlotName.Name = "lblPlotName";
            this.lblPlotName.Size = new System.Drawing.Size(45, 15);
            this.lblPlotName.TabIndex = 15;
            this.lblPlotName.Text = "Name";
            // 
            // txtPlotName
            // 
            this.txtPlotName.Enabled = false;
            this.txtPlotName.Location = new System.Drawing.Point(9, 21);
            this.txtPlotName.Name = "txtPlotName";
            this.txtPlotName.Size = new System.Drawing.Size(366, 20);
            this.txtPlotName.TabIndex = 0;
            this.txtPlotName.Text = "";
            // 
            // txtPlotTitle
            // 
            this.txtPlotTitle.Enabled = false;
            this.txtPlotTitle.Location = new System.Drawing.Point(27, 63);
            this.txtPlotTitle.Name = "txtPlotTitle";
            this.txtPlotTitle.Size = new System.Drawing.Size(240, 20);
            this.txtPlotTitle.TabIndex = 3;
            this.txtPlotTitle.Text = "";
            // 
            // lblOrigin
            // 
            this.lblOrigin.Location = new System.Drawing.Point(6, 90);
            this.lblOrigin.Name = "lblOrigin";
            this.lblOrigin.Size = new System.Drawing.Size(45, 15);
            this.lblOrigin.TabIndex = 22;
            this.lblOrigin.Text = "Origin";
            // 
            // btnTitleFont
            // 
            this.btnTitleFont.Enabled = false;
            this.btnTitleFont.Location = new System.Drawing.Point(378, 63);
            this.btnTitleFont.Name = "btnTitleFont";
            this.btnTitleFont.Size = new System.Drawing.Size(93, 23);
            this.btnTitleFont.TabIndex = 5;
            this.btnTitleFont.Text = "Font...";
            this.btnTitleFont.Click += new System.EventHandler(this.btnTitleFont_Click);
            // 
            // txtOriginX
            // 
            this.txtOriginX.Location = new System.Drawing.Point(33, 105);
            this.txtOriginX.Maximum = new decimal(new Int32[] {
                                                                  10000,
                                                                  0,
                                                                  0,
                                                                  0});
            this.txtOriginX.Name = "txtOriginX";
            this.txtOriginX.Size = new System.Drawing.Size(80, 20);
            this.txtOriginX.TabIndex = 6;
            // 
            // txtOriginY
            // 
            this.txtOriginY.Location = new System.Drawing.Point(132, 105);
            this.txtOriginY.Maximum = new decimal(new Int32[] {
                                                                  10000,
                                                                  0,
                                                                  0,
                                                                  0});
            this.txtOriginY.Name = "txtOriginY";
            this.txtOriginY.Size = new System.Drawing.Size(80, 20);
            this.txtOriginY.TabIndex = 7;
            // 
            // lblOriginX
            // 
            this.lblOriginX.Location = new System.Drawing.Point(15, 108);
            this.lblOriginX.Name = "lblOriginX";
            this.lblOriginX.Size = new System.Drawing.Size(18, 15);
            this.lblOriginX.TabIndex = 27;
            this.lblOriginX.Text = "X";
            // 
            // lblOriginY
            // 
            this.lblOriginY.Location = new System.Drawing.Point(117, 108);
            this.lblOriginY.Name = "lblOriginY";
            this.lblOriginY.Size = new System.Drawing.Size(15, 15);
            this.lblOriginY.TabIndex = 28;
            this.lblOriginY.Text = "Y";
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabAxes);
            this.tabControl1.Controls.Add(this.tabLegend);
            this.tabControl1.Location = new System.Drawing.Point(0, 132);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(477, 234);
            this.tabControl1.TabIndex = 10;
            // 
            // tabAxes
            // 
            this.tabAxes.Controls.Add(this.dtMaxValue);
            this.tabAxes.Controls.Add(this.DtMinValue);
            this.tabAxes.Controls.Add(this.txtMaxValue);
            this.tabAxes.Controls.Add(this.txtMinValue);
            this.tabAxes.Controls.Add(this.grpTick);
            this.tabAxes.Controls.Add(this.chkAxisAutoMin);
            this.tabAxes.Controls.Add(this.chkAxisAutoMax);
            this.tabAxes.Controls.Add(this.chkAxisVisible);
            this.tabAxes.Controls.Add(this.pnlAxisTitle);
            this.tabAxes.Controls.Add(this.chkLogScale);
            this.tabAxes.Controls.Add(this.lblAxis);
            this.tabAxes.Controls.Add(this.lblMinValue);
            this.tabAxes.Controls.Add(this.txtAxisLineWidth);
            this.tabAxes.Controls.Add(this.lblAxisLineWidth);
            this.tabAxes.Controls.Add(this.cboAxis);
            this.tabAxes.Controls.Add(this.chkAxisTitleVisible);
            this.tabAxes.Controls.Add(this.lblMaxValue);
            this.tabAxes.Controls.Add(this.chkShowGrig);
            this.tabAxes.Controls.Add(this.cboGridStyle);
            this.tabAxes.Controls.Add(this.lblGridStyle);
            this.tabAxes.Location = new System.Drawing.Point(4, 22);
            this.tabAxes.Name = "tabAxes";
            this.tabAxes.Size = new System.Drawing.Size(469, 208);
            this.tabAxes.TabIndex = 1;
            this.tabAxes.Text = "Axes";
            // 
            // dtMaxValue
            // 
            this.dtMaxValue.Enabled = false;
            this.dtMaxValue.Format = DateTimePickerFormat.Time;
            this.dtMaxValue.Location = new System.Drawing.Point(246, 183);
            this.dtMaxValue.Name = "dtMaxValue";
            this.dtMaxValue.Size = new System.Drawing.Size(102, 20);
            this.dtMaxValue.TabIndex = 44;
            // 
            // DtMinValue
            // 
            this.DtMinValue.Enabled = false;
            this.DtMinValue.Format = DateTimePickerFormat.Time;
            this.DtMinValue.Location = new System.Drawing.Point(75, 183);
            this.DtMinValue.Name = "DtMinValue";
            this.DtMinValue.Size = new System.Drawing.Size(99, 20);
            this.DtMinValue.TabIndex = 43;
            // 
            // txtMaxValue
            // 
            this.txtMaxValue.Enabled = false;
            this.txtMaxValue.Location = new System.Drawing.Point(246, 183);
            this.txtMaxValue.Name = "txtMaxValue";
            this.txtMaxValue.Size = new System.Drawing.Size(99, 20);
            this.txtMaxValue.TabIndex = 18;
            this.txtMaxValue.Text = "";
            // 
            // txtMinValue
            // 
            this.txtMinValue.Enabled = false;
            this.txtMinValue.Location = new System.Drawing.Point(75, 183);
            this.txtMinValue.Name = "txtMinValue";
            this.txtMinValue.Size = new System.Drawing.Size(99, 20);
            this.txtMinValue.TabIndex = 17;
            this.txtMinValue.Text = "";
            // 
            // grpTick
            // 
            this.grpTick.Controls.Add(this.txtTickLabelFormat);
            this.grpTick.Controls.Add(this.txtTickLabelAngle);
            this.grpTick.Controls.Add(this.lblTickLabelAngle);
            this.grpTick.Controls.Add(this.lblTickLabelFormat);
            this.grpTick.Controls.Add(this.btnTickLabelFont);
            this.grpTick.Location = new System.Drawing.Point(354, 3);
            this.grpTick.Name = "grpTick";
            this.grpTick.Size = new System.Drawing.Size(111, 201);
            this.grpTick.TabIndex = 23;
            this.grpTick.TabStop = false;
            this.grpTick.Text = "Tick label";
            // 
            // txtTickLabelFormat
            // 
            this.txtTickLabelFormat.Location = new System.Drawing.Point(6, 36);
            this.txtTickLabelFormat.Name = "txtTickLabelFormat";
            this.txtTickLabelFormat.Size = new System.Drawing.Size(99, 20);
            this.txtTickLabelFormat.TabIndex = 20;
            this.txtTickLabelFormat.Text = "";
            // 
            // txtTickLabelAngle
            // 
            this.txtTickLabelAngle.Increment = new decimal(new Int32[] {
                                                                           90,
                                                                           0,
                                                                           0,
                                                                           0});
            this.txtTickLabelAngle.Location = new System.Drawing.Point(6, 78);
            this.txtTickLabelAngle.Maximum = new decimal(new Int32[] {
                                                                         360,
                                                                         0,
                                                                         0,
                                                                         0});
            this.txtTickLabelAngle.Name = "txtTickLabelAngle";
            this.txtTickLabelAngle.Size = new System.Drawing.Size(99, 20);
            this.txtTickLabelAngle.TabIndex = 22;
            // 
            // lblTickLabelAngle
            // 
            this.lblTickLabelAngle.Location = new System.Drawing.Point(9, 63);
            this.lblTickLabelAngle.Name = "lblTickLabelAngle";
            this.lblTickLabelAngle.Size = new System.Drawing.Size(60, 15);
            this.lblTickLabelAngle.TabIndex = 21;
            this.lblTickLabelAngle.Text = "Angle";
            // 
            // lblTickLabelFormat
            // 
            this.lblTickLabelFormat.Location = new System.Drawing.Point(9, 21);
            this.lblTickLabelFormat.Name = "lblTickLabelFormat";
            this.lblTickLabelFormat.Size = new System.Drawing.Size(63, 15);
            this.lblTickLabelFormat.TabIndex = 19;
            this.lblTickLabelFormat.Text = "Format";
            // 
            // btnTickLabelFont
            // 
            this.btnTickLabelFont.Location = new System.Drawing.Point(15, 108);
            this.btnTickLabelFont.Name = "btnTickLabelFont";
            this.btnTickLabelFont.TabIndex = 23;
            this.btnTickLabelFont.Text = "Font...";
            this.btnTickLabelFont.Click += new System.EventHandler(this.btnTickLabelFont_Click);
            // 
            // chkAxisAutoMin
            // 
            this.chkAxisAutoMin.Checked = true;
            this.chkAxisAutoMin.CheckState = CheckState.Checked;
            this.chkAxisAutoMin.Location = new System.Drawing.Point(6, 159);
            this.chkAxisAutoMin.Name = "chkAxisAutoMin";
            this.chkAxisAutoMin.TabIndex = 14;
            this.chkAxisAutoMin.Text = "Automatic min";
            this.chkAxisAutoMin.CheckedChanged += new System.EventHandler(this.chkAxisAutoMin_CheckedChanged);
            // 
            // chkAxisAutoMax
            // 
            this.chkAxisAutoMax.Checked = true;
            this.chkAxisAutoMax.CheckState = CheckState.Checked;
            this.chkAxisAutoMax.Location = new System.Drawing.Point(174, 159);
            this.chkAxisAutoMax.Name = "chkAxisAutoMax";
            this.chkAxisAutoMax.TabIndex = 15;
            this.chkAxisAutoMax.Text = "Automatic max";
            this.chkAxisAutoMax.CheckedChanged += new System.EventHandler(this.chkAxisAutoMax_CheckedChanged);
            // 
            // chkAxisVisible
            // 
            this.chkAxisVisible.Location = new System.Drawing.Point(6, 48);
            this.chkAxisVisible.Name = "chkAxisVisible";
            this.chkAxisVisible.Size = new System.Drawing.Size(57, 21);
            this.chkAxisVisible.TabIndex = 5;
            this.chkAxisVisible.Text = "Visible";
            // 
            // pnlAxisTitle
            // 
            this.pnlAxisTitle.Controls.Add(this.lblAngle);
            this.pnlAxisTitle.Controls.Add(this.btnAxisTitleFont);
            this.pnlAxisTitle.Controls.Add(this.txtAxisAngle);
            this.pnlAxisTitle.Controls.Add(this.txtAxisTitle);
            this.pnlAxisTitle.Location = new System.Drawing.Point(12, 93);
            this.pnlAxisTitle.Name = "pnlAxisTitle";
            this.pnlAxisTitle.Size = new System.Drawing.Size(336, 63);
            this.pnlAxisTitle.TabIndex = 42;
            // 
            // lblAngle
            // 
            this.lblAngle.Enabled = false;
            this.lblAngle.Location = new System.Drawing.Point(12, 21);
            this.lblAngle.Name = "lblAngle";
            this.lblAngle.Size = new System.Drawing.Size(36, 15);
            this.lblAngle.TabIndex = 41;
            this.lblAngle.Text = "Angle";
            // 
            // btnAxisTitleFont
            // 
            this.btnAxisTitleFont.Enabled = false;
            this.btnAxisTitleFont.Location = new System.Drawing.Point(87, 35);
            this.btnAxisTitleFont.Name = "btnAxisTitleFont";
            this.btnAxisTitleFont.TabIndex = 13;
            this.btnAxisTitleFont.Text = "Font...";
            this.btnAxisTitleFont.Click += new System.EventHandler(this.btnAxisTitleFont_Click);
            // 
            // txtAxisAngle
            // 
            this.txtAxisAngle.Enabled = false;
            this.txtAxisAngle.Increment = new decimal(new Int32[] {
                                                                      90,
                                                                      0,
                                                                      0,
                                                                      0});
            this.txtAxisAngle.Location = new System.Drawing.Point(13, 36);
            this.txtAxisAngle.Maximum = new decimal(new Int32[] {
                                                                    360,
                                                                    0,
                                                                    0,
                                                                    0});
            this.txtAxisAngle.Name = "txtAxisAngle";
            this.txtAxisAngle.Size = new System.Drawing.Size(69, 20);
            this.txtAxisAngle.TabIndex = 12;
            this.txtAxisAngle.Value = new decimal(new Int32[] {
                                                                  1,
                                                                  0,
                                                                  0,
                                                                  0});
            // 
            // txtAxisTitle
            // 
            this.txtAxisTitle.Enabled = false;
            this.txtAxisTitle.Location = new System.Drawing.Point(12, 0);
            this.txtAxisTitle.Name = "txtAxisTitle";
            this.txtAxisTitle.Size = new System.Drawing.Size(321, 20);
            this.txtAxisTitle.TabIndex = 11;
            this.txtAxisTitle.Text = "";
            // 
            // chkLogScale
            // 
            this.chkLogScale.Location = new System.Drawing.Point(66, 48);
            this.chkLogScale.Name = "chkLogScale";
            this.chkLogScale.Size = new System.Drawing.Size(72, 21);
            this.chkLogScale.TabIndex = 6;
            this.chkLogScale.Text = "Log scale";
            // 
            // lblAxis
            // 
            this.lblAxis.Location = new System.Drawing.Point(6, 6);
            this.lblAxis.Name = "lblAxis";
            this.lblAxis.Size = new System.Drawing.Size(63, 15);
            this.lblAxis.TabIndex = 1;
            this.lblAxis.Text = "Axis";
            // 
            // lblMinValue
            // 
            this.lblMinValue.Enabled = false;
            this.lblMinValue.Location = new System.Drawing.Point(21, 186);
            this.lblMinValue.Name = "lblMinValue";
            this.lblMinValue.Size = new System.Drawing.Size(54, 15);
            this.lblMinValue.TabIndex = 16;
            this.lblMinValue.Text = "Min value";
            // 
            // txtAxisLineWidth
            // 
            this.txtAxisLineWidth.Location = new System.Drawing.Point(261, 21);
            this.txtAxisLineWidth.Name = "txtAxisLineWidth";
            this.txtAxisLineWidth.Size = new System.Drawing.Size(87, 20);
            this.txtAxisLineWidth.TabIndex = 4;
            this.txtAxisLineWidth.Value = new decimal(new Int32[] {
                                                                      1,
                                                                      0,
                                                                      0,
                                                                      0});
            // 
            // lblAxisLineWidth
            // 
            this.lblAxisLineWidth.Location = new System.Drawing.Point(261, 6);
            this.lblAxisLineWidth.Name = "lblAxisLineWidth";
            this.lblAxisLineWidth.Size = new System.Drawing.Size(75, 15);
            this.lblAxisLineWidth.TabIndex = 2;
            this.lblAxisLineWidth.Text = "Line width";
            // 
            // cboAxis
            // 
            this.cboAxis.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboAxis.ItemHeight = 13;
            this.cboAxis.Items.AddRange(new object[] {
            "Left Axis",
            "Bottom Axis"});
            this.cboAxis.Location = new System.Drawing.Point(6, 21);
            this.cboAxis.Name = "cboAxis";
            this.cboAxis.Size = new System.Drawing.Size(252, 21);
            this.cboAxis.TabIndex = 3;
            this.cboAxis.SelectedIndexChanged += new System.EventHandler(this.cboAxis_SelectedIndexChanged);
            // 
            // chkAxisTitleVisible
            // 
            this.chkAxisTitleVisible.Location = new System.Drawing.Point(6, 75);
            this.chkAxisTitleVisible.Name = "chkAxisTitleVisible";
            this.chkAxisTitleVisible.Size = new System.Drawing.Size(48, 18);
            this.chkAxisTitleVisible.TabIndex = 9;
            this.chkAxisTitleVisible.Text = "Title";
            this.chkAxisTitleVisible.CheckedChanged += new System.EventHandler(this.chkAxisTitle_CheckedChanged);
            // 
            // lblMaxValue
            // 
            this.lblMaxValue.Enabled = false;
            this.lblMaxValue.Location = new System.Drawing.Point(189, 186);
            this.lblMaxValue.Name = "lblMaxValue";
            this.lblMaxValue.Size = new System.Drawing.Size(57, 15);
            this.lblMaxValue.TabIndex = 30;
            this.lblMaxValue.Text = "Max value";
            // 
            // chkShowGrig
            // 
            this.chkShowGrig.Location = new System.Drawing.Point(141, 48);
            this.chkShowGrig.Name = "chkShowGrig";
            this.chkShowGrig.Size = new System.Drawing.Size(75, 21);
            this.chkShowGrig.TabIndex = 7;
            this.chkShowGrig.Text = "Show grid";
            // 
            // cboGridStyle
            // 
            this.cboGridStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboGridStyle.ItemHeight = 13;
            this.cboGridStyle.Items.AddRange(new object[] {
            "Solid",
            "Dash",
            "Dot",
            "Dash Dot",
            "Dash Dot Dot"});
            this.cboGridStyle.Location = new System.Drawing.Point(219, 66);
            this.cboGridStyle.Name = "cboGridStyle";
            this.cboGridStyle.Size = new System.Drawing.Size(129, 21);
            this.cboGridStyle.TabIndex = 10;
            // 
            // lblGridStyle
            // 
            this.lblGridStyle.Location = new System.Drawing.Point(219, 51);
            this.lblGridStyle.Name = "lblGridStyle";
            this.lblGridStyle.Size = new System.Drawing.Size(63, 15);
            this.lblGridStyle.TabIndex = 8;
            this.lblGridStyle.Text = "Grid style";
            // 
            // tabLegend
            // 
            this.tabLegend.Controls.Add(this.pnlLegend);
            this.tabLegend.Controls.Add(this.chkVisible);
            this.tabLegend.Location = new System.Drawing.Point(4, 22);
            this.tabLegend.Name = "tabLegend";
            this.tabLegend.Size = new System.Drawing.Size(469, 208);
            this.tabLegend.TabIndex = 0;
            this.tabLegend.Text = "Legend";
            // 
            // btnBackground
            // 
            this.btnBackground.Location = new System.Drawing.Point(378, 20);
            this.btnBackground.Name = "btnBackground";
            this.btnBackground.Size = new System.Drawing.Size(93, 23);
            this.btnBackground.TabIndex = 1;
            this.btnBackground.Text = "Background...";
            this.btnBackground.Click += new System.EventHandler(this.btnBackground_Click);
            // 
            // chkPlotTitleVisibility
            // 
            this.chkPlotTitleVisibility.Location = new System.Drawing.Point(9, 48);
            this.chkPlotTitleVisibility.Name = "chkPlotTitleVisibility";
            this.chkPlotTitleVisibility.Size = new System.Drawing.Size(104, 15);
            this.chkPlotTitleVisibility.TabIndex = 2;
            this.chkPlotTitleVisibility.Text = "Title";
            this.chkPlotTitleVisibility.CheckedChanged += new System.EventHandler(this.chkPlotTitleVisibility_CheckedChanged);
            // 
            // lblSizeWidth
            // 
            this.lblSizeWidth.Location = new System.Drawing.Point(228, 108);
            this.lblSizeWidth.Name = "lblSizeWidth";
            this.lblSizeWidth.Size = new System.Drawing.Size(33, 15);
            this.lblSizeWidth.TabIndex = 33;
            this.lblSizeWidth.Text = "Width";
            // 
            // lblSizeHeight
            // 
            this.lblSizeHeight.Location = new System.Drawing.Point(345, 108);
            this.lblSizeHeight.Name = "lblSizeHeight";
            this.lblSizeHeight.Size = new System.Drawing.Size(39, 15);
            this.lblSizeHeight.TabIndex = 32;
            this.lblSizeHeight.Text = "Heigth";
            // 
            // txtSizeWidth
            // 
            this.txtSizeWidth.Location = new System.Drawing.Point(261, 105);
            this.txtSizeWidth.Maximum = new decimal(new Int32[] {
                                                                    10000,
                                                                    0,
                                                                    0,
                                                                    0});
            this.txtSizeWidth.Name = "txtSizeWidth";
            this.txtSizeWidth.Size = new System.Drawing.Size(80, 20);
            this.txtSizeWidth.TabIndex = 8;
            // 
            // txtSizeHeight
            // 
            this.txtSizeHeight.Location = new System.Drawing.Point(387, 105);
            this.txtSizeHeight.Maximum = new decimal(new Int32[] {
                                                                     10000,
                                                                     0,
                                                                     0,
                                                                     0});
            this.txtSizeHeight.Name = "txtSizeHeight";
            this.txtSizeHeight.Size = new System.Drawing.Size(80, 20);
            this.txtSizeHeight.TabIndex = 9;
            // 
            // lblSize
            // 
            this.lblSize.Location = new System.Drawing.Point(219, 90);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(45, 15);
            this.lblSize.TabIndex = 31;
            this.lblSize.Text = "Size";
            // 
            // cboTitleAlignment
            // 
            this.cboTitleAlignment.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboTitleAlignment.Items.AddRange(new object[] {
            "Center",
            "Left",
            "Right"});
            this.cboTitleAlignment.Location = new System.Drawing.Point(270, 63);
            this.cboTitleAlignment.Name = "cboTitleAlignment";
            this.cboTitleAlignment.Size = new System.Drawing.Size(105, 21);
            this.cboTitleAlignment.TabIndex = 4;
            // 
            // lblTitleAlignment
            // 
            this.lblTitleAlignment.Location = new System.Drawing.Point(270, 48);
            this.lblTitleAlignment.Name = "lblTitleAlignment";
            this.lblTitleAlignment.Size = new System.Drawing.Size(100, 15);
            this.lblTitleAlignment.TabIndex = 35;
            this.lblTitleAlignment.Text = "Alignment";
            // 
            // FrmPlotSettings
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(480, 398);
            this.Controls.Add(this.lblTitleAlignment);
            this.Controls.Add(this.cboTitleAlignment);
            this.Controls.Add(this.lblSizeWidth);
            this.Controls.Add(this.lblSizeHeight);
            this.Controls.Add(this.txtSizeWidth);
            this.Controls.Add(this.txtSizeHeight);
            this.Controls.Add(this.lblSize);
            this.Controls.Add(this.chkPlotTitleVisibility);
            this.Controls.Add(this.btnBackground);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lblOriginY);
            this.Controls.Add(this.lblOriginX);
            this.Controls.Add(this.txtOriginY);
            this.Controls.Add(this.txtOriginX);
            this.Controls.Add(this.btnTitleFont);
            this.Controls.Add(this.lblOrigin);
            this.Controls.Add(this.txtPlotTitle);
            this.Controls.Add(this.txtPlotName);
            this.Controls.Add(this.lblPlotName);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmPlotSettings";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Plot settings";
            ((System.ComponentModel.ISupportInitialize)(this.txtVerticalSpacing)).EndInit();
            this.panel1.ResumeLayout(false);
            this.pnlLegend.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtOriginX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOriginY)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabAxes.ResumeLayout(false);
            this.grpTick.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtTickLabelAngle)).EndInit();
            this.pnlAxisTitle.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtAxisAngle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAxisLineWidth)).EndInit();
            this.tabLegend.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtSizeWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSizeHeight)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Releases the components container when called with disposing true, then lets Form
        /// release the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        private Container components = null;

        /// <summary>
        /// Binds sett and fills every control from it before the form is shown.
        /// </summary>
        public FrmPlotSettings(Steema.TeeChart.TChart tchart, PlotSettings sett)
        {
            try
            {
                this.InitializeComponent();
                // Must be assigned before LoadSettings, which reads every value from this object.
                this.plotSettingsResult = sett;
                this.LoadSettings();
            }
            catch (AquaChartingException ex)
            {
                // An AquaChartingException, such as one from LoadLegendAlignment or
                // LoadLegendStyle, is only reported; the form is still created with whatever
                // controls were filled before the failure.
                MessagePublisher.publish(ex);
            }
            catch (Exception exception)
            {
                // Any other failure, for example a NumericUpDown rejecting an out-of-range value,
                // is wrapped and rethrown, so the constructor fails for the caller.
                throw new AquaChartingException("designer.FrmLegend.ErrorLoadLegendDialog", exception.Message);
            }
        }

        private void LoadSettings()
        {
            this.txtPlotName.Text = this.plotSettingsResult.PlotName;
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum;
            // origin and size allow 0 to 10000, so a location with X = -5 makes construction fail
            // through the wrapping catch.
            this.txtOriginX.Value = this.plotSettingsResult.PlotLocation.X;
            this.txtOriginY.Value = this.plotSettingsResult.PlotLocation.Y;
            this.txtSizeHeight.Value = this.plotSettingsResult.PlotSize.Height;
            this.txtSizeWidth.Value = this.plotSettingsResult.PlotSize.Width;
            this.txtPlotTitle.Text = this.plotSettingsResult.PlotTitle;
            // Setting Checked raises chkPlotTitleVisibility_CheckedChanged only when the value
            // differs from the designer default false, which is how the title box and font button
            // become enabled for a visible title.
            this.chkPlotTitleVisibility.Checked = this.plotSettingsResult.PlotTitleVisible;
            this.SetTitleAlignment(this.plotSettingsResult.PlotTitleAlignment);
            this.LoadLegendSettings();
            // Done last: moving the index from -1 to 0 fires cboAxis_SelectedIndexChanged, which
            // fills the Axes tab from LeftAxis; LoadSettings has no direct call for the axis
            // values.
            this.cboAxis.SelectedIndex = 0;
        }

        /// <summary>
        /// Toggles only the direct children of pnlLegend. chkVisible sits on tabLegend outside the
        /// panel, so it stays usable to turn the legend back on.
        /// </summary>
        private void EnableComponents(bool flag)
        {
            foreach (Control c in this.pnlLegend.Controls)
            {
                c.Enabled = flag;
            }
        }

        /// <summary>
        /// btnClose also has DialogResult.OK from the designer, so a modal caller sees OK whether
        /// or not Apply was pressed; closing writes no controls back.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                // Order is legend, then the axis selected in cboAxis, then the plot fields. An
                // exception that escapes any step skips the remaining steps and the event.
                // SetAxisSettings catches its own number errors, so bad min/max text does not stop
                // it.
                this.SetLegendSettings();
                this.SetAxisSettings();
                this.SetPlotSettings();


                if (this.OnApplyChanges != null)
                {
                    this.OnApplyChanges.Invoke(this.plotSettingsResult);
                }
            }
            catch (AquaChartingException ex)
            {
                MessagePublisher.publish(ex);
            }
            catch (Exception exception)
            {
                MessagePublisher.publish(new AquaChartingException("designer.FrmLegend.ErrorApplingPlotSettins", exception.Message));
            }
        }

        /// <summary>
        /// Fills the Axes tab from one axis object; it is called only through
        /// cboAxis_SelectedIndexChanged, including the first load.
        /// </summary>
        private void LoadAxisSettings(PlotAxis currentAxis)
        {
            this.txtAxisLineWidth.Value = currentAxis.AxisPenWidth;
            this.chkAxisVisible.Checked = currentAxis.AxisVisible;
            this.chkLogScale.Checked = currentAxis.AxisLogScale;
            this.chkShowGrig.Checked = currentAxis.AxisShowGrig;
            this.SetGridStyle(currentAxis.AxisGridStyle);
            this.txtAxisTitle.Text = currentAxis.AxisTitle;
            this.chkAxisTitleVisible.Checked = currentAxis.AxisTitleVisible;
            this.txtAxisAngle.Value = currentAxis.AxisTitleAngle;
            // The bottom axis edits min/max as plain numbers in the text boxes, so the date
            // pickers are hidden to uncover them.
            if (currentAxis.Axis == AxesLocation.BottomAxis)
            {
                dtMaxValue.Visible = false;
                DtMinValue.Visible = false;
                txtMaxValue.Text = currentAxis.AxisMaxValue.ToString();
                txtMinValue.Text = currentAxis.AxisMinValue.ToString();
            }
            else if (currentAxis.Axis == AxesLocation.LeftAxis)
            {
                try
                {
                    // The left axis holds min/max as OLE Automation dates, and the pickers cover
                    // the text boxes. FromOADate(0.25) is 30 Dec 1899 06:00; with Format = Time,
                    // only the time of day is shown.
                    dtMaxValue.Visible = true;
                    DtMinValue.Visible = true;
                    dtMaxValue.Value = DateTime.FromOADate(currentAxis.AxisMaxValue);
                    DtMinValue.Value = DateTime.FromOADate(currentAxis.AxisMinValue);
                }
                catch (InvalidCastException)
                {
                    // Fallback path that writes only the date part of each value into the text
                    // boxes; the pickers were already made visible above.
                    txtMaxValue.Text = DateTime.FromOADate(currentAxis.AxisMaxValue).Date.ToString();
                    txtMinValue.Text = DateTime.FromOADate(currentAxis.AxisMinValue).Date.ToString();                        
                }               
            }           
            // Changing these raises the AutoMax/AutoMin CheckedChanged handlers, which enable the
            // manual min/max inputs only when the automatic flag is false.
            this.chkAxisAutoMax.Checked = currentAxis.AxisAutoMax;
            this.chkAxisAutoMin.Checked = currentAxis.AxisAutoMin;
            this.txtTickLabelFormat.Text = currentAxis.TickLabelFormat;
            // The tick angle must lie in 0..360, the designer Maximum, or Value throws.
            this.txtTickLabelAngle.Value = currentAxis.TickLabelAngle;
        }

        /// <summary>
        /// Writes the Axes tab into the axis currently selected in cboAxis only; the other axis
        /// object is left as it is.
        /// </summary>
        private void SetAxisSettings()
        {
            PlotAxis currentAxis = this.GetCurrentAxis();
            currentAxis.AxisVisible = this.chkAxisVisible.Checked;
            currentAxis.AxisLogScale = this.chkLogScale.Checked;
            currentAxis.AxisShowGrig = this.chkShowGrig.Checked;
            currentAxis.AxisGridStyle = this.GetGridStyle();
            // Casting decimal to int truncates toward zero; these spinners show no decimal places,
            // so their values are already whole.
            currentAxis.AxisPenWidth = (int)this.txtAxisLineWidth.Value;
            currentAxis.AxisTitleVisible = this.chkAxisTitleVisible.Checked;
            currentAxis.AxisTitle = this.txtAxisTitle.Text;
            currentAxis.AxisTitleAngle = (int)this.txtAxisAngle.Value;
            currentAxis.AxisAutoMax = this.chkAxisAutoMax.Checked;
            currentAxis.AxisAutoMin = this.chkAxisAutoMin.Checked;
            if (currentAxis.Axis == AxesLocation.BottomAxis)
            {
                try
                {
                    currentAxis.AxisMaxValue = Convert.ToDouble(this.txtMaxValue.Text);
                }
                catch (Exception) { MessagePublisher.publishWarning("viewer.frmPlotSettings.InvalidMaxValue"); }
                try
                {
                    currentAxis.AxisMinValue = Convert.ToDouble(this.txtMinValue.Text);
                }
                catch (Exception) { MessagePublisher.publishWarning("viewer.frmPlotSettings.InvalidMinValue"); } 
                
                
            }
            else if (currentAxis.Axis == AxesLocation.LeftAxis)
            {
                // Left axis: the picker value, including the date part loaded earlier, goes back
                // as an OLE Automation number, so 30 Dec 1899 06:00 becomes 0.25.
                try
                {
                    currentAxis.AxisMaxValue = dtMaxValue.Value.ToOADate();
                }
                catch (Exception) {MessagePublisher.publishWarning("viewer.frmPlotSettings.InvalidMaxValue");}
                try
                {
                    currentAxis.AxisMinValue = DtMinValue.Value.ToOADate();
                }
                catch (Exception) { MessagePublisher.publishWarning("viewer.frmPlotSettings.InvalidMinValue"); }
                
            }
            currentAxis.TickLabelAngle = (int)this.txtTickLabelAngle.Value;
            currentAxis.TickLabelFormat = this.txtTickLabelFormat.Text;
        }

        /// <summary>
        /// Maps the cboAxis index to an axis object, following the designer list: 0 is Left Axis
        /// and 1 is Bottom Axis. Index -1 (nothing selected) falls back to LeftAxis.
        /// SetAxisSettings and the font buttons change the returned object in place.
        /// </summary>
        private PlotAxis GetCurrentAxis()
        {
            PlotAxis axis;
            switch (this.cboAxis.SelectedIndex)
            {
                case 0:
                    axis = this.plotSettingsResult.LeftAxis;
                    break;

                case 1:
                    axis = this.plotSettingsResult.BottomAxis;
                    break;

                default:
                    axis = this.plotSettingsResult.LeftAxis;
                    break;
            }
            return axis;
        }

        /// <summary>
        /// The index follows the designer list Solid, Dash, Dot, Dash Dot, Dash Dot Dot. Index 4
        /// and also -1 both reach DashDotDotGrid through the default branch.
        /// </summary>
        private GridStyle GetGridStyle()
        {
            GridStyle gs;
            switch (this.cboGridStyle.SelectedIndex)
            {
                case 0:
                    gs = GridStyle.SolidGrid;
                    break;

                case 1:
                    gs = GridStyle.DashGrid;
                    break;

                case 2:
                    gs = GridStyle.DotGrid;
                    break;

                case 3:
                    gs = GridStyle.DashDotGrid;
                    break;

                default:
                    gs = GridStyle.DashDotDotGrid;
                    break;
            }
            return gs;
        }

        /// <summary>
        /// Inverse of GetGridStyle. Any enum value not listed selects index 4, so a load-then-apply
        /// round trip turns it into DashDotDotGrid.
        /// </summary>
        private void SetGridStyle(GridStyle style)
        {
            switch (style)
            {
                case GridStyle.DashDotDotGrid:
                    this.cboGridStyle.SelectedIndex = 4;
                    break;

                case GridStyle.DashDotGrid:
                    this.cboGridStyle.SelectedIndex = 3;
                    break;

                case GridStyle.DashGrid:
                    this.cboGridStyle.SelectedIndex = 1;
                    break;

                case GridStyle.DotGrid:
                    this.cboGridStyle.SelectedIndex = 2;
                    break;

                case GridStyle.SolidGrid:
                    this.cboGridStyle.SelectedIndex = 0;
                    break;

                default:
                    this.cboGridStyle.SelectedIndex = 4;
                    break;
            }
        }

        /// <summary>
        /// Reloads the Axes tab from the newly selected axis without writing back the controls.
        /// Edits made for the previous axis reach plotSettingsResult only if Apply was pressed
        /// before switching.
        /// </summary>
        private void cboAxis_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.LoadAxisSettings(this.GetCurrentAxis());
        }

        /// <summary>
        /// Matches the combo Text against the English item strings. If nothing matches, for example
        /// Text is empty because no item is selected, LegendAlignment or LegendStyle keeps its
        /// current value.
        /// </summary>
        private void SetLegendSettings()
        {
            if (this.cboAlignment.Text == "Bottom")
            {
                this.plotSettingsResult.LegendAlignment = Alignment.Bottom;
            }
            else if (this.cboAlignment.Text == "Left")
            {
                this.plotSettingsResult.LegendAlignment = Alignment.Left;
            }
            else if (this.cboAlignment.Text == "Right")
            {
                this.plotSettingsResult.LegendAlignment = Alignment.Right;
            }
            else if (this.cboAlignment.Text == "Top")
            {
                this.plotSettingsResult.LegendAlignment = Alignment.Top;
            }
            if (this.cboStyle.Text == "Automatic")
            {
                this.plotSettingsResult.LegendStyle = LegendStyle.Automatic;
            }
            else if (this.cboStyle.Text == "Series names")
            {
                this.plotSettingsResult.LegendStyle = LegendStyle.SeriesNames;
            }
            else if (this.cboStyle.Text == "Series values")
            {
                this.plotSettingsResult.LegendStyle = LegendStyle.SeriesValues;
            }
            else if (this.cboStyle.Text == "Last values")
            {
                this.plotSettingsResult.LegendStyle = LegendStyle.LastValues;
            }
            else if (this.cboStyle.Text == "Palette")
            {
                this.plotSettingsResult.LegendStyle = LegendStyle.Palette;
            }
            // The vertical spacing spinner uses the NumericUpDown default range of 0..100.
            this.plotSettingsResult.VertSpacing = (int)this.txtVerticalSpacing.Value;
            this.plotSettingsResult.LegendInverted = this.chkInvert.Checked;
            this.plotSettingsResult.LegendCheckBoxes = this.chkCheckBox.Checked;
            this.plotSettingsResult.LegendVisible = this.chkVisible.Checked;
            this.plotSettingsResult.LegendFontSeriesColor = this.chkSeriesFont.Checked;
        }

        private void LoadLegendSettings()
        {
            this.LoadLegendStyle(this.plotSettingsResult.LegendStyle);
            this.LoadLegendAlignment(this.plotSettingsResult.LegendAlignment);
            this.chkCheckBox.Checked = this.plotSettingsResult.LegendCheckBoxes;
            this.chkInvert.Checked = this.plotSettingsResult.LegendInverted;
            this.chkSeriesFont.Checked = this.plotSettingsResult.LegendFontSeriesColor;
            // Setting false fires chkVisible_CheckedChanged and greys out the legend panel; true
            // matches the designer default and fires nothing.
            this.chkVisible.Checked = this.plotSettingsResult.LegendVisible;
            // Throws if VertSpacing lies outside 0..100, the spinner's default range.
            this.txtVerticalSpacing.Value = this.plotSettingsResult.VertSpacing;
        }

        /// <summary>
        /// The selected index follows the designer list Bottom, Left, Right, Top; any other
        /// Alignment value leaves the selection unchanged.
        /// </summary>
        private void LoadLegendAlignment(Alignment alignment)
        {
            try
            {
                if (alignment == Alignment.Bottom)
                {
                    this.cboAlignment.SelectedIndex = 0;
                }
                else if (alignment == Alignment.Left)
                {
                    this.cboAlignment.SelectedIndex = 1;
                }
                else if (alignment == Alignment.Right)
                {
                    this.cboAlignment.SelectedIndex = 2;
                }
                else if (alignment == Alignment.Top)
                {
                    this.cboAlignment.SelectedIndex = 3;
                }
            }
            catch (Exception cexception)
            {

                // Rewrapped as AquaChartingException so the constructor's first catch reports it
                // instead of rethrowing.
                throw new AquaChartingException("designer.FrmLegend.ErrorSettingLegendAlignment", cexception.Message);
            }
        }

        /// <summary>
        /// The index follows Automatic, Series names, Series values, Last values, Palette; any
        /// other LegendStyle value leaves the selection as it was.
        /// </summary>
        private void LoadLegendStyle(LegendStyle style)
        {
            try
            {
                if (style == LegendStyle.Automatic)
                {
                    this.cboStyle.SelectedIndex = 0;
                }
                else if (style == LegendStyle.SeriesNames)
                {
                    this.cboStyle.SelectedIndex = 1;
                }
                else if (style == LegendStyle.SeriesValues)
                {
                    this.cboStyle.SelectedIndex = 2;
                }
                else if (style == LegendStyle.LastValues)
                {
                    this.cboStyle.SelectedIndex = 3;
                }
                else if (style == LegendStyle.Palette)
                {
                    this.cboStyle.SelectedIndex = 4;
                }
            }
            catch (Exception cexception)
            {

                throw new AquaChartingException("designer.FrmLegend.ErrorSettingLegendStyle", cexception.Message);
            }
        }

        private void btnLegendFont_Click(object sender, EventArgs e)
        {
            FontDialog dialog = new FontDialog();
            dialog.ShowColor = true;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Copies the top area of the form into plotSettingsResult. PlotName comes from a text box
        /// that stays disabled, so it returns the loaded name.
        /// </summary>
        private void SetPlotSettings()
        {
            plotSettingsResult.PlotTitleVisible = chkPlotTitleVisibility.Checked;
            plotSettingsResult.PlotTitle = txtPlotTitle.Text;
            plotSettingsResult.PlotTitleAlignment = GetTitleAlignment();
            plotSettingsResult.PlotName = txtPlotName.Text;
            // Size and Point are built from truncated spinner values, each kept within 0..10000 by
            // the designer range.
            plotSettingsResult.PlotSize = new Size((int)txtSizeWidth.Value, (int)txtSizeHeight.Value);
            plotSettingsResult.PlotLocation = new Point((int)txtOriginX.Value, (int)txtOriginY.Value);
        }
        /// <summary>
        /// Index 0 is Center, 1 is Left and 2 is Right, as in the designer list; -1 falls back to
        /// Center.
        /// </summary>
        private TitleAlignment GetTitleAlignment()
        {
            TitleAlignment ta;
            switch (this.cboTitleAlignment.SelectedIndex)
            {
                case 0:
                    ta = TitleAlignment.Center;
                    break;

                case 1:
                    ta = TitleAlignment.Left;
                    break;

                case 2:
                    ta = TitleAlignment.Right;
                    break;

                default:
                    ta = TitleAlignment.Center;
                    break;
            }
            return ta;
        }

        /// <summary>
        /// Inverse of GetTitleAlignment; values not listed select Center.
        /// </summary>
        private void SetTitleAlignment(TitleAlignment align)
        {
            switch (align)
            {
                case TitleAlignment.Center:
                    this.cboTitleAlignment.SelectedIndex = 0;
                    break;

                case TitleAlignment.Left:
                    this.cboTitleAlignment.SelectedIndex = 1;
                    break;

                case TitleAlignment.Right:
                    this.cboTitleAlignment.SelectedIndex = 2;
                    break;

                default:
                    this.cboTitleAlignment.SelectedIndex = 0;
                    break;
            }
        }

        /// <summary>
        /// Manual min entry is enabled only while automatic min is off. Both the text box and the
        /// picker toggle, since which one is visible depends on the axis.
        /// </summary>
        private void chkAxisAutoMin_CheckedChanged(object sender, EventArgs e)
        {
            this.lblMinValue.Enabled = !this.chkAxisAutoMin.Checked;
            this.txtMinValue.Enabled = !this.chkAxisAutoMin.Checked;
            this.DtMinValue.Enabled = !this.chkAxisAutoMin.Checked;
        }

        /// <summary>
        /// Mirror of the min handler for the max label, text box and picker.
        /// </summary>
        private void chkAxisAutoMax_CheckedChanged(object sender, EventArgs e)
        {
            this.lblMaxValue.Enabled = !this.chkAxisAutoMax.Checked;
            this.txtMaxValue.Enabled = !this.chkAxisAutoMax.Checked;
            this.dtMaxValue.Enabled = !this.chkAxisAutoMax.Checked;
        }

        /// <summary>
        /// Every control on pnlAxisTitle (title text, angle label and spinner, font button) follows
        /// the title checkbox.
        /// </summary>
        private void chkAxisTitle_CheckedChanged(object sender, EventArgs e)
        {
            foreach (Control c in this.pnlAxisTitle.Controls)
            {
                c.Enabled = this.chkAxisTitleVisible.Checked;
            }
        }

        /// <summary>
        /// The plot title text and its font button are usable only while the title is set visible.
        /// </summary>
        private void chkPlotTitleVisibility_CheckedChanged(object sender, EventArgs e)
        {
            this.txtPlotTitle.Enabled = this.chkPlotTitleVisibility.Checked;
            this.btnTitleFont.Enabled = this.chkPlotTitleVisibility.Checked;
        }

        /// <summary>
        /// Reads the state from the sender; only chkVisible is wired to this handler.
        /// </summary>
        private void chkVisible_CheckedChanged(object sender, EventArgs e)
        {
            this.EnableComponents(((CheckBox)sender).Checked);
        }

        /// <summary>
        /// Font and colour go into plotSettingsResult as soon as the dialog returns OK, without
        /// Apply; OnApplyChanges fires only on the next Apply. Cancel leaves both unchanged.
        /// </summary>
        private void btnTitleFont_Click(object sender, EventArgs e)
        {
            FontDialog dialog = new FontDialog();
            dialog.ShowColor = true;
            dialog.ShowEffects = true;
            dialog.Color = this.plotSettingsResult.PlotTitleColor;
            dialog.Font = this.plotSettingsResult.PlotTitleFont;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                this.plotSettingsResult.PlotTitleFont = dialog.Font;
                this.plotSettingsResult.PlotTitleColor = dialog.Color;
            }
        }

        /// <summary>
        /// Writes the background colour at once, as the font buttons do; cancelling keeps the
        /// current colour.
        /// </summary>
        private void btnBackground_Click(object sender, EventArgs e)
        {
            ColorDialog cDialog = new ColorDialog();
            cDialog.Color = this.plotSettingsResult.BackGroundColor;
            if (cDialog.ShowDialog() == DialogResult.OK)
            {
                plotSettingsResult.BackGroundColor = cDialog.Color;
            }
        }

        /// <summary>
        /// Edits the axis selected in cboAxis at the moment of the click. GetCurrentAxis is called
        /// on each line, but it returns the same object while the dialog is modal.
        /// </summary>
        private void btnTickLabelFont_Click(object sender, EventArgs e)
        {
            FontDialog dialog = new FontDialog();
            dialog.Font = this.GetCurrentAxis().TickLabelFont;
            dialog.Color = this.GetCurrentAxis().TickLabelColor;
            dialog.ShowEffects = true;
            dialog.ShowColor = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                this.GetCurrentAxis().TickLabelFont = dialog.Font;
                this.GetCurrentAxis().TickLabelColor = dialog.Color;
            }
        }

        /// <summary>
        /// Same pattern as the tick label font, for the axis title font and colour of the selected
        /// axis.
        /// </summary>
        private void btnAxisTitleFont_Click(object sender, EventArgs e)
        {
            FontDialog dialog = new FontDialog();
            dialog.Font = this.GetCurrentAxis().AxisTitleFont;
            dialog.Color = this.GetCurrentAxis().AxisTitleColor;
            dialog.ShowColor = true;
            dialog.ShowEffects = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                this.GetCurrentAxis().AxisTitleFont = dialog.Font;
                this.GetCurrentAxis().AxisTitleColor = dialog.Color;
            }
        }
    }
}
