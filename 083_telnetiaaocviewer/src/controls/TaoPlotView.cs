/*
 * Shows one plot as a Windows Forms user control built on a TeeChart chart. Data series are read
 * from a TAoPlot's plot data by following the source-to-target column mappings in its plot
 * template; derived lines (formula, best-fit and standard "MCL" lines) are drawn on top of them.
 * Three shared collections track what is on the chart: seriesList for data series, lines for
 * derived lines, and seriesSettings keyed by series key, and chart series are matched back to
 * their entries by GetHashCode. A right-click stores the clicked series in lineToWorkOn, and every
 * context-menu action then works on it, opening settings dialogs whose apply callbacks write into
 * the template's series-settings entries and raise events for the host. DrawSeries must run before
 * DrawLines and DrawMCLLines because both read seriesList, and before each repaint the axis limits
 * are recomputed from the series data unless the user has zoomed.
 */
namespace telnetia.aoc.viewer.controls {
    using telnetia.aoc.viewer;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using telnetia.aoc.business;

    using Steema.TeeChart;
    using Steema.TeeChart.Drawing;
    using Steema.TeeChart.Export;
    using Steema.TeeChart.Functions;
    using Steema.TeeChart.Styles;
    using Telnetia.Aoc.Storage;
    using telnetia.aoc.business.internacionalization;
    
    using telnetia.ColorClassification;
    using System.Data;
    using System;

    /// <summary>
    /// Placed absolutely by its host: size and location come from the plot settings, and the
    /// regular* fields keep the last values applied.
    /// </summary>
    public class TaoPlotView:UserControl {
		// used to complete the caption of the error line
		private const string ErrNameExt = "ErrLine";

        #region TAoPlotView EventDelegates

        /// <summary>
        /// Raised after a derived line has been removed from both the plot template and the chart.
        /// </summary>
        public delegate void PlotLineDeleted(string plotId, string lineId);

        /// <summary>
        /// Raised after the add-line dialog has written a new line into the template; nothing is
        /// drawn at that point.
        /// </summary>
        public delegate void PlotLineAdded();

        /// <summary>
        /// Raised with the plot name (not the template id), the line id, the new settings and
        /// whether they should be applied to every line.
        /// </summary>
        public delegate void PlotLineSettingsChanged(string plotId, string lineId, SeriesSettings settings, bool applyToAll);

        /// <summary>
        /// Raised from the change-type menu items with null settings; the chart series itself is
        /// not converted by that path.
        /// </summary>
        public delegate void SeriesTypeChanged(string plotId, string seriesId, ISeriesSettings settings);

        /// <summary>
        /// Raised by the general and range settings dialogs with the template id and the series
        /// key; the control does not restyle the series itself.
        /// </summary>
        public delegate void SeriesSettingsChanged(string plotId, string seriesId, ISeriesSettings settings, bool applyToAll);

        public delegate void TChartMouseDownEvent(object sender, MouseEventArgs e);

        public delegate void TChartMouseMoveEvent(object sender, MouseEventArgs e);

        public delegate void TChartMouseUpEvent(object sender, MouseEventArgs e);

        /// <summary>
        /// Raised when the plot settings dialog applies its changes.
        /// </summary>
        public delegate void PlotSettingsChangedEvent(PlotSettings sett);

        public delegate void PlotSettingsNeedRefreshEvent(PlotSettings sett);
        
        /// <summary>
        /// Carries the plot name so the host can mark this plot as the selected one.
        /// </summary>
        public delegate void SelectPlotEvent(string PlotID);

        public delegate void OnKeyDownEvent(object sender, KeyEventArgs e);
        #endregion

        #region membervariables
        /// <summary>
        /// Maps the hash code of a bar series to a Color array holding one color per point.
        /// AddColorPalette fills it for piece schemas, the bar draw callbacks read it, and
        /// RemoveSeries deletes the entry.
        /// </summary>
        private System.Collections.Hashtable m_colorPalettes = new  System.Collections.Hashtable();
        private IContainer components;
        private System.Windows.Forms.Splitter splitter1;
        

        /// <summary>
        /// The chart series last right-clicked, or the one chosen by RemoveLine(string). Every
        /// edit, delete, axis and change-type action uses it, so it is null until such a click.
        /// </summary>
        private Steema.TeeChart.Styles.Series lineToWorkOn = null;
        /// <summary>
        /// Set by line_BeforeDrawValues just before a line draws and read by the mark and pointer
        /// callbacks for that line's points. Those callbacks therefore depend on BeforeDrawValues
        /// having run first for the same series.
        /// </summary>
        private ISeriesSettings settingsToWorkOn = null;
        /// <summary>
        /// Back color saved while the chart is transparent; Color.Empty means it is not
        /// transparent.
        /// </summary>
        private System.Drawing.Color tChartBackColor = Color.Empty;
        /// <summary>
        /// Set once the user zooms. While it is true, tChart_BeforeDraw skips the automatic axis
        /// fitting so the zoomed range is kept, and only tChartUndoZoom clears it.
        /// </summary>
        private bool tChartZoomed = false;
        private PlotSettings currSettings = null;
		public double Zoom = 1;
        /// <summary>
        /// When it is anything but NoMove, the mouse handlers stop forwarding events to the host
        /// and the zoom-undo actions work.
        /// </summary>
        private ZoomMovePlot m_zoom_move_plot = ZoomMovePlot.NoMove;
        public bool IsEditMode = false;
        /// <summary>
        /// When true, series titles show the legend label (column or parameter name) instead of the
        /// series key. SetLegendSettings toggles it, and every Add*Serie method reads it when
        /// naming a new series.
        /// </summary>
        private bool m_useColNameInLegend = false;
        /// <summary>
        /// Chart type passed to the last DrawSeries. UpdatePlotSettings compares it with
        /// DefaultSeriesType to decide whether to rebuild the chart.
        /// </summary>
        private SeriesType seriesTypeFlag = SeriesType.LINESERIES;
        /// <summary>
        /// Criteria value of the line being drawn, set in line_BeforeDrawValues. NaN turns off the
        /// classification colors in line_GetPointerStyle.
        /// </summary>
        private double m_criteria = Double.NaN;
        /// <summary>
        /// Unit-conversion state shared by DrawSeries, DrawMCLLines and GetConversionFactorsArray.
        /// The *To fields describe the target units column, the *From fields the chosen source
        /// column, and tgt_/src_YaxConverter name the converter column on each side.
        /// </summary>
        private string tgt_YaxConverter = "";
        private string unitCaption = "";
        /// <summary>
        /// False when the target units column has no coefficient; conversion then falls back to
        /// unit categories.
        /// </summary>
        private bool useCoef = true;
        private double unitCoefficient = 1;
        private string categoryTo = "";
        private string powerTo = "";
        private string idTo = "";
        /// <summary>
        /// Source column mapped to the converter target. When it is not empty, its per-row values
        /// are used as conversion factors.
        /// </summary>
        private string src_YaxConverter = "";
        private string categoryFrom = "";
        private string powerFrom = "";
        private string idFrom = "";
        /// <summary>
        /// Static, so it is shared by every instance. It is set to true when source and target
        /// units belong to different categories and there is neither a converter column nor a
        /// coefficient, and it is never reset here.
        /// </summary>
        public static bool HasDifferentCategories = false;
        #endregion

        /// <summary>
        /// Takes its title, size and location from the plot's settings. plotGroupKey selects which
        /// plot group's data DrawSeries and DrawMCLLines read.
        /// </summary>
        public TaoPlotView(TAoPlot plot, TAoMultiField plotGroupKey) {
            InitializeComponent();
            this.m_plot = plot;
            this.plotGroupKey = plotGroupKey;
            // Temporary header; DrawSeries replaces it with the plot title and the grouping
            // values.
            this.tChart.Header.Lines = new string[] { plot.Name };
            this.seriesList = new ArrayList();
            this.lines = new ArrayList();
            this.seriesSettings = new Hashtable();
            this.Width = plot.PlotSettings.PlotSize.Width;
            this.Height = plot.PlotSettings.PlotSize.Height;
            // The regular* fields keep the configured geometry separately from the control's live
            // Width, Height and Location.
            this.regularHeight = plot.PlotSettings.PlotSize.Height;
            this.regularWidth = plot.PlotSettings.PlotSize.Width;
            this.Location = new Point(plot.PlotSettings.PlotLocation.X, plot.PlotSettings.PlotLocation.Y);
            this.regularLocationX = plot.PlotSettings.PlotLocation.X;
            this.regularLocationY = plot.PlotSettings.PlotLocation.Y;
            this.menuItem11.Checked = false;
        }

        /// <summary>
        /// Only builds the designer layout. m_plot, seriesList, lines and seriesSettings stay
        /// unset, so the drawing methods need the other constructor.
        /// </summary>
        public TaoPlotView() {
            InitializeComponent();
        }

        #region EVENTS

        /// <summary>
        /// Host-facing events; each is raised only if a handler is attached.
        /// </summary>
        public event PlotLineDeleted OnPlotLineDeleted;

        public event PlotLineAdded OnPlotLineAdded;

        /// <summary>
        /// Raised by the line dialogs and the Apply*LineChanges methods after the template has been
        /// updated.
        /// </summary>
        public event PlotLineSettingsChanged OnPlotLineSettingsChanged;

        public event SeriesTypeChanged OnSeriesTypeChanged;

        /// <summary>
        /// Raised with PlotId (the template id), unlike the line events, which carry the plot name.
        /// </summary>
        public event SeriesSettingsChanged OnSeriesSettingsChanged;

        /// <summary>
        /// The three mouse events forward chart mouse activity with this control as sender, and
        /// only while zoom and move modes are off.
        /// </summary>
        public event TChartMouseDownEvent TChartMouseDownHandler;

        public event TChartMouseMoveEvent TChartMouseMoveHandler;

        public event TChartMouseUpEvent TChartMouseUpHandler;

        public event PlotSettingsChangedEvent OnPlotSettingsChanged;
        
        public event PlotSettingsNeedRefreshEvent OnPlotSettingsNeedRefresh;

        /// <summary>
        /// Raised on a series click, on a chart click in zoom or move mode, and when the chart
        /// context menu opens.
        /// </summary>
        public event SelectPlotEvent OnSelectPlot;

        /// <summary>
        /// The KeyDown events go to tChart_KeyDown, which uses Space to undo a zoom.
        /// </summary>
        public event OnKeyDownEvent OnKeyDown;
        #endregion

        #region MOUSE_EVENTS_HANDLERS
        /// <summary>
        /// In zoom or move mode the event is not passed on, leaving the drag to the chart.
        /// </summary>
        protected virtual void tChart_MouseDown(object sender, MouseEventArgs e) {
            if (m_zoom_move_plot != ZoomMovePlot.NoMove) {
                return;
            }

            if (TChartMouseDownHandler != null) {
                TChartMouseDownHandler(this, e);
            }
        }
        /// <summary>
        /// Same rule as MouseDown: move events reach the host only when neither zoom nor move mode
        /// is on.
        /// </summary>
        protected virtual void tChart_MouseMove(object sender, MouseEventArgs e) {
            if (m_zoom_move_plot != ZoomMovePlot.NoMove) {
                return;
            }

            if (TChartMouseMoveHandler != null) {
                TChartMouseMoveHandler(this, e);
            }
        }

        /// <summary>
        /// Same rule as MouseDown for releasing the button.
        /// </summary>
        protected virtual void tChart_MouseUp(object sender, MouseEventArgs e) {
            if (m_zoom_move_plot != ZoomMovePlot.NoMove) {
                return;
            }
            if (TChartMouseUpHandler != null) {
                TChartMouseUpHandler(this, e);
            }
        }
        #endregion

        /// <summary>
        /// Disposes the designer components container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.linesContextMenu = new System.Windows.Forms.ContextMenu();
            this.mniDeleteLine = new System.Windows.Forms.MenuItem();
            this.mniEditLine = new System.Windows.Forms.MenuItem();
            this.mniEditRangeSettings = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem15 = new System.Windows.Forms.MenuItem();
            this.LinesmenuItemZoom_out = new System.Windows.Forms.MenuItem();
            this.LinesmenuItemmove_plot = new System.Windows.Forms.MenuItem();
            this.menuItemLinesSecondAxis = new System.Windows.Forms.MenuItem();
            this.lineSeriesContextMenu = new System.Windows.Forms.ContextMenu();
            this.mniChangeSeriesType = new System.Windows.Forms.MenuItem();
            this.mniLineCtxtMenu_ChangeToLine = new System.Windows.Forms.MenuItem();
            this.mniLineCtxtMenu_ChangeToBar = new System.Windows.Forms.MenuItem();
            this.mniEditSeries = new System.Windows.Forms.MenuItem();
            this.mniEditRange = new System.Windows.Forms.MenuItem();
            this.mniAddLine = new System.Windows.Forms.MenuItem();
            this.menuItem14 = new System.Windows.Forms.MenuItem();
            this.SeriesmenuItemZoom_out = new System.Windows.Forms.MenuItem();
            this.SeriesmenuItemMove_plot = new System.Windows.Forms.MenuItem();
            this.menuItemSeriesSecondAxis = new System.Windows.Forms.MenuItem();
            this.tChart = new Steema.TeeChart.TChart();
            this.contextMenuTeeChart = new System.Windows.Forms.ContextMenu();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuItem10 = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.barSeriesContextMenu = new System.Windows.Forms.ContextMenu();
            this.mniChangeSeriesType1 = new System.Windows.Forms.MenuItem();
            this.mniBarCtxtMenu_ChangeToLine = new System.Windows.Forms.MenuItem();
            this.mniBarCtxtMenu_ChangeToBar = new System.Windows.Forms.MenuItem();
            this.mniEditGeneralSettings1 = new System.Windows.Forms.MenuItem();
            this.menuItem16 = new System.Windows.Forms.MenuItem();
            this.mniMovePlot1 = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(0, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 216);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // linesContextMenu
            // 
            this.linesContextMenu.MenuItems.AddRange(new MenuItem[] {
																			this.mniDeleteLine,
																			this.mniEditLine,
																			this.mniEditRangeSettings,
																			this.menuItem1,
																			this.menuItem2,
																			this.menuItem15,
																			this.LinesmenuItemZoom_out,
																			this.LinesmenuItemmove_plot,
																			this.menuItemLinesSecondAxis});
            // 
            // mniDeleteLine
            // 
            this.mniDeleteLine.Index = 0;
            this.mniDeleteLine.Text = "Delete";
            this.mniDeleteLine.Click += new System.EventHandler(this.mniDeleteLine_Click);
            // 
            // mniEditLine
            // 
            this.mniEditLine.Index = 1;
            this.mniEditLine.Text = "Edit General Settings";
            this.mniEditLine.Click += new System.EventHandler(this.mnuLineContext_mniEdit_Click);
            // 
            // mniEditRangeSettings
            // 
            this.mniEditRangeSettings.Index = 2;
            this.mniEditRangeSettings.Text = "Edit Range Settings";
            this.mniEditRangeSettings.Click += new System.EventHandler(this.mnuLineContext_mniEditRange_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 3;
            this.menuItem1.Text = "-";
            this.menuItem1.Visible = false;
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 4;
            this.menuItem2.Text = "Prop";
            this.menuItem2.Visible = false;
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // menuItem15
            // 
            this.menuItem15.Index = 5;
            this.menuItem15.Text = "-";
            // 
            // LinesmenuItemZoom_out
            // 
            this.LinesmenuItemZoom_out.Index = 6;
            this.LinesmenuItemZoom_out.Text = "Zoom Undo";
            this.LinesmenuItemZoom_out.Click += new System.EventHandler(this.LinesmenuItemZoom_out_Click);
            // 
            // LinesmenuItemmove_plot
            // 
            this.LinesmenuItemmove_plot.Checked = true;
            this.LinesmenuItemmove_plot.Index = 7;
            this.LinesmenuItemmove_plot.Text = "Move plot";
            this.LinesmenuItemmove_plot.Click += new System.EventHandler(this.LinesmenuItemmove_plot_Click);
            // 
            // menuItemLinesSecondAxis
            // 
            this.menuItemLinesSecondAxis.Index = 8;
            this.menuItemLinesSecondAxis.Text = "Secondary Y axis";
            this.menuItemLinesSecondAxis.Click += new System.EventHandler(this.menuItemLinesSecondAxis_Click);
            // 
            // lineSeriesContextMenu
            // 
            this.lineSeriesContextMenu.MenuItems.AddRange(new MenuItem[] {
																			  this.mniChangeSeriesType,
																			  this.mniEditSeries,
																			  this.mniEditRange,
																			  this.mniAddLine,
																			  this.menuItem14,
																			  this.SeriesmenuItemZoom_out,
																			  this.SeriesmenuItemMove_plot,
																			  this.menuItemSeriesSecondAxis});
            // 
            // mniChangeSeriesType
            // 
            this.mniChangeSeriesType.Index = 0;
            this.mniChangeSeriesType.MenuItems.AddRange(new MenuItem[] {
                                                                           this.mniLineCtxtMenu_ChangeToLine,
                                                                           this.mniLineCtxtMenu_ChangeToBar});
            this.mniChangeSeriesType.Text = "Change Series Type";
            // 
            // mniLineCtxtMenu_ChangeToLine
            // 
            this.mniLineCtxtMenu_ChangeToLine.Index = 0;
            this.mniLineCtxtMenu_ChangeToLine.Text = "Line";
            this.mniLineCtxtMenu_ChangeToLine.Click += new System.EventHandler(this.mniLineCtxtMenu_ChangeToLine_Click);
            // 
            // mniLineCtxtMenu_ChangeToBar
            // 
            this.mniLineCtxtMenu_ChangeToBar.Index = 1;
            this.mniLineCtxtMenu_ChangeToBar.Text = "Bar";
            this.mniLineCtxtMenu_ChangeToBar.Click += new System.EventHandler(this.mniLineCtxtMenu_ChangeToBar_Click);
            // 
            // mniEditSeries
            // 
            this.mniEditSeries.Index = 1;
            this.mniEditSeries.Text = "Edit General Settings";
            this.mniEditSeries.Click += new System.EventHandler(this.mnuSeriesContext_EditSeries_Click);
            // 
            // mniEditRange
            // 
            this.mniEditRange.Index = 2;
            this.mniEditRange.Text = "Edit Range Settings";
            this.mniEditRange.Click += new System.EventHandler(this.mnuSeriesContext_mniEditRange_Click);
            // 
            // mniAddLine
            // 
            this.mniAddLine.Index = 3;
            this.mniAddLine.Text = "Add Line";
            this.mniAddLine.Click += new System.EventHandler(this.mnuSeriesContext_mniAddLine_Click);
            // 
            // menuItem14
            // 
            this.menuItem14.Index = 4;
            this.menuItem14.Text = "-";
            // 
            // SeriesmenuItemZoom_out
            // 
            this.SeriesmenuItemZoom_out.Index = 5;
            this.SeriesmenuItemZoom_out.Text = "Zoom Undo";
            this.SeriesmenuItemZoom_out.Click += new System.EventHandler(this.SeriesmenuItemZoom_out_Click);
            // 
            // SeriesmenuItemMove_plot
            // 
            this.SeriesmenuItemMove_plot.Checked = true;
            this.SeriesmenuItemMove_plot.Index = 6;
            this.SeriesmenuItemMove_plot.Text = "Move plot";
            this.SeriesmenuItemMove_plot.Click += new System.EventHandler(this.SeriesmenuItemMove_plot_Click);
            // 
            // menuItemSeriesSecondAxis
            // 
            this.menuItemSeriesSecondAxis.Index = 7;
            this.menuItemSeriesSecondAxis.Text = "Secondary Y axis";
            this.menuItemSeriesSecondAxis.Click += new System.EventHandler(this.menuItemSeriesSecondAxis_Click);
            // 
            // tChart
            // 
            this.tChart.Aspect.ElevationFloat = 345;
            this.tChart.Aspect.RotationFloat = 345;
            this.tChart.Aspect.View3D = false;
            this.tChart.Axes.Bottom.Automatic = true;
            this.tChart.Axes.Bottom.Grid.ZPosition = 0;
            this.tChart.Axes.Bottom.Labels.Font.Shadow.Visible = false;
            this.tChart.Axes.Bottom.Labels.Shadow.Visible = false;
            this.tChart.Axes.Bottom.Title.Font.Shadow.Visible = false;
            this.tChart.Axes.Bottom.Title.Shadow.Visible = false;
            this.tChart.Axes.Depth.Automatic = true;
            this.tChart.Axes.Depth.Grid.ZPosition = 0;
            this.tChart.Axes.Depth.Labels.Font.Shadow.Visible = false;
            this.tChart.Axes.Depth.Labels.Shadow.Visible = false;
            this.tChart.Axes.Depth.Title.Font.Shadow.Visible = false;
            this.tChart.Axes.Depth.Title.Shadow.Visible = false;
            this.tChart.Axes.DepthTop.Automatic = true;
            this.tChart.Axes.DepthTop.Grid.ZPosition = 0;
            this.tChart.Axes.DepthTop.Labels.Font.Shadow.Visible = false;
            this.tChart.Axes.DepthTop.Labels.Shadow.Visible = false;
            this.tChart.Axes.DepthTop.Title.Font.Shadow.Visible = false;
            this.tChart.Axes.DepthTop.Title.Shadow.Visible = false;
            this.tChart.Axes.Left.Automatic = true;
            this.tChart.Axes.Left.Grid.ZPosition = 0;
            this.tChart.Axes.Left.Labels.Font.Shadow.Visible = false;
            this.tChart.Axes.Left.Labels.Shadow.Visible = false;
            this.tChart.Axes.Left.Title.Font.Shadow.Visible = false;
            this.tChart.Axes.Left.Title.Shadow.Visible = false;
            this.tChart.Axes.Right.Automatic = true;
            this.tChart.Axes.Right.Grid.ZPosition = 0;
            this.tChart.Axes.Right.Labels.Font.Shadow.Visible = false;
            this.tChart.Axes.Right.Labels.Shadow.Visible = false;
            this.tChart.Axes.Right.Title.Font.Shadow.Visible = false;
            this.tChart.Axes.Right.Title.Shadow.Visible = false;
            this.tChart.Axes.Top.Automatic = true;
            this.tChart.Axes.Top.Grid.ZPosition = 0;
            this.tChart.Axes.Top.Labels.Font.Shadow.Visible = false;
            this.tChart.Axes.Top.Labels.Shadow.Visible = false;
            this.tChart.Axes.Top.Title.Font.Shadow.Visible = false;
            this.tChart.Axes.Top.Title.Shadow.Visible = false;
            this.tChart.BackColor = System.Drawing.Color.White;
            this.tChart.ContextMenu = this.contextMenuTeeChart;
            this.tChart.Cursor = System.Windows.Forms.Cursors.Default;
            this.tChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tChart.Footer.Font.Shadow.Visible = false;
            this.tChart.Footer.Shadow.Visible = false;

            this.tChart.Header.Font.Shadow.Visible = false;
            this.tChart.Header.Lines = new string[] {
                                                        "TeeChart"};
            this.tChart.Header.Shadow.Visible = false;
            this.tChart.Legend.Font.Shadow.Visible = false;
            this.tChart.Legend.Title.Font.Bold = true;
            this.tChart.Legend.Title.Font.Shadow.Visible = false;
            this.tChart.Legend.Title.Pen.Visible = false;
            this.tChart.Legend.Title.Shadow.Visible = false;
            this.tChart.Location = new System.Drawing.Point(3, 0);
            this.tChart.Name = "tChart";
            this.tChart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;
            this.tChart.Panel.Brush.Color = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.tChart.Panel.ImageBevel.Width = 1;
            this.tChart.Panel.Shadow.Visible = false;
            this.tChart.Size = new System.Drawing.Size(282, 216);
            this.tChart.SubFooter.Font.Shadow.Visible = false;
            this.tChart.SubFooter.Shadow.Visible = false;
            this.tChart.SubHeader.Font.Shadow.Visible = false;
            this.tChart.SubHeader.Shadow.Visible = false;
            this.tChart.TabIndex = 2;
            this.tChart.Walls.Back.AutoHide = false;
            this.tChart.Walls.Back.Shadow.Visible = false;
            this.tChart.Walls.Bottom.AutoHide = false;
            this.tChart.Walls.Bottom.Shadow.Visible = false;
            this.tChart.Walls.Left.AutoHide = false;
            this.tChart.Walls.Left.Shadow.Visible = false;
            this.tChart.Walls.Right.AutoHide = false;
            this.tChart.Walls.Right.Shadow.Visible = false;
            this.tChart.Zoom.Allow = false;
            this.tChart.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tChart_KeyDown);
            this.tChart.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tChart_MouseDown);
            this.tChart.Click += new System.EventHandler(this.tChart_Click);
            this.tChart.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tChart_MouseUp);
            this.tChart.AfterDraw += new PaintChartEventHandler(this.tChart_AfterDraw);
            this.tChart.ClickSeries += new Steema.TeeChart.TChart.SeriesEventHandler(this.tChart_ClickSeries);
            this.tChart.Zoomed += new System.EventHandler(this.tChart_Zoomed);
            this.tChart.UndoneZoom += new System.EventHandler(this.tChart_UndoneZoom);
            this.tChart.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tChart_MouseMove);
            this.tChart.BeforeDraw += new PaintChartEventHandler(this.tChart_BeforeDraw);
            this.tChart.ClickLegend += new System.Windows.Forms.MouseEventHandler(this.tChart_ClickLegend);
            // 
            // contextMenuTeeChart
            // 
            this.contextMenuTeeChart.MenuItems.AddRange(new MenuItem[] {
                                                                           this.menuItem3,
                                                                           this.menuItem4,
                                                                           this.menuItem5,
                                                                           this.menuItem6,
                                                                           this.menuItem7,
                                                                           this.menuItem8,
                                                                           this.menuItem9,
                                                                           this.menuItem10,
                                                                           this.menuItem11});
            this.contextMenuTeeChart.Popup += new System.EventHandler(this.contextMenuTeeChart_Popup);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 0;
            this.menuItem3.Text = "Edit General Settings";
            this.menuItem3.Visible = false;
            this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 1;
            this.menuItem4.Text = "Edit Range Settings";
            this.menuItem4.Visible = false;
            this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 2;
            this.menuItem5.Text = "Add Line";
            this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 3;
            this.menuItem6.Text = "-";
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 4;
            this.menuItem7.Text = "Copy plot to clipboard";
            this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 5;
            this.menuItem8.Text = "Export plot page to image";
            this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
            // 
            // menuItem9
            // 
            this.menuItem9.Index = 6;
            this.menuItem9.Text = "-";
            // 
            // menuItem10
            // 
            this.menuItem10.Index = 7;
            this.menuItem10.Text = "Zoom out";
            this.menuItem10.Click += new System.EventHandler(this.menuItem10_Click);
            // 
            // menuItem11
            // 
            this.menuItem11.Index = 8;
            this.menuItem11.Text = "Move plot";
            this.menuItem11.Click += new System.EventHandler(this.menuItem11_Click);
            // 
            // barSeriesContextMenu
            // 
            this.barSeriesContextMenu.MenuItems.AddRange(new MenuItem[] {
                                                   this.mniChangeSeriesType1,
                                                                          this.mniEditGeneralSettings1,
                                                                          this.menuItem16,
                                                                          this.mniMovePlot1});
            this.barSeriesContextMenu.Popup += new System.EventHandler(this.barSeriesContextMenu_Popup);
            // 
            // mniChangeSeriesType1
            // 
            this.mniChangeSeriesType1.Index = 0;
            this.mniChangeSeriesType1.MenuItems.AddRange(new MenuItem[] {
                                                                           this.mniBarCtxtMenu_ChangeToLine,
                                                                           this.mniBarCtxtMenu_ChangeToBar});
            this.mniChangeSeriesType1.Text = "Change Series Type";
            // 
            // mniBarCtxtMenu_ChangeToLine
            // 
            this.mniBarCtxtMenu_ChangeToLine.Index = 0;
            this.mniBarCtxtMenu_ChangeToLine.Text = "Line";
            this.mniBarCtxtMenu_ChangeToLine.Click += new System.EventHandler(this.mniBarCtxtMenu_ChangeToLine_Click);
            // 
            // mniBarCtxtMenu_ChangeToBar
            // 
            this.mniBarCtxtMenu_ChangeToBar.Index = 1;
            this.mniBarCtxtMenu_ChangeToBar.Text = "Bar";
            this.mniBarCtxtMenu_ChangeToBar.Click += new System.EventHandler(this.mniBarCtxtMenu_ChangeToBar_Click);
            // 
            // mniEditGeneralSettings1
            // 
            this.mniEditGeneralSettings1.Index = 1;
            this.mniEditGeneralSettings1.Text = "Edit General Settings";
            this.mniEditGeneralSettings1.Click += new System.EventHandler(this.mniEditGeneralSettings1_Click);
            // 
            // menuItem16
            // 
            this.menuItem16.Index = 2;
            this.menuItem16.Text = "-";
            // 
            // mniMovePlot1
            // 
            this.mniMovePlot1.Checked = true;
            this.mniMovePlot1.Index = 3;
            this.mniMovePlot1.Text = "Move Plot";
            this.mniMovePlot1.Click += new System.EventHandler(this.mniMovePlot1_Click);
            // 
            // TaoPlotView
            // 
            this.AllowDrop = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tChart);
            this.Controls.Add(this.splitter1);
            this.Name = "TaoPlotView";
            this.Size = new System.Drawing.Size(285, 216);
            this.Click += new System.EventHandler(this.TaoPlotView_Click);
            this.ResumeLayout(false);

        }
		#endregion

        #region EVENT_HANDLERS

        /// <summary>
        /// Sets the text and look of each point mark on a line. It uses the first interval whose
        /// UpperLimit is at least the point's Y value, so the intervals are expected in ascending
        /// order; with limits 10 and 20, a value of 15 picks interval 1. A value above every limit
        /// leaves the mark unchanged, and bar settings are ignored because only SeriesSettings are
        /// handled.
        /// </summary>
        private void line_GetSeriesMark(Steema.TeeChart.Styles.Series series, GetSeriesMarkEventArgs e) {
            try {
                SeriesSettings settings = null;

                if (settingsToWorkOn is SeriesSettings) {
                    settings = (SeriesSettings)settingsToWorkOn;
                }

                if (settings != null) {
                    // Get the y value for the corresponding mark
                    double yValue = series.YValues[e.ValueIndex];

                    for (int i = 0; i < settings.GetIntervalsCount(); i++) {
                        if (settings.GetInterval(i).UpperLimit >= yValue) {
                            // Prefix and suffix are wrapped around the text TeeChart has already
                            // produced for the mark.
                            e.MarkText = settings.GetSettings(i).MarkerPreFix + e.MarkText + settings.GetSettings(i).MarkerPosFix;
                            // These are series-wide Marks properties, set again for each mark as
                            // it is requested so that each mark takes the look of its own
                            // interval.
                            series.Marks.Visible = settings.GetSettings(i).LabelVisible;
                            series.Marks.Font.Name = settings.GetSettings(i).MarkerFont.Name;
                            series.Marks.Font.Brush.Color = settings.GetSettings(i).MarkerFontColor;
                            series.Marks.Font.Size = (int)settings.GetSettings(i).MarkerFont.Size;
                            series.Marks.Font.Bold = settings.GetSettings(i).MarkerFont.Bold;
                            series.Marks.Font.Italic = settings.GetSettings(i).MarkerFont.Italic;
                            series.Marks.Callout.Brush.Color = settings.GetSettings(i).MarkerColor;
                            break;
                        }
                    }
                }
            }
            catch (AquaChartingException ex) {
                // Chart errors propagate unchanged; any other exception is wrapped under the
                // series-markers key.
                throw ex;
            }
            catch (Exception ex) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorGettingSeriesMarkers", ex.Message);
            }
            return;
        }

        /// <summary>
        /// Styles each point of a line from the interval that matches its Y value, using the same
        /// first-UpperLimit-at-least rule as the mark callback. It sets pointer visibility, a size
        /// proportional to the value, the line color, pen width and style, and the marker shape. A
        /// symbol not listed in the switch keeps the style TeeChart supplied.
        /// </summary>
        private void line_GetPointerStyle(Steema.TeeChart.Styles.CustomPoint series, CustomPoint.GetPointerStyleEventArgs e) {
            try {
                ColorSchema classificationSchema = null;
                try {
                    // A NullReferenceException here, such as when the plot has no settings, is
                    // swallowed and leaves classificationSchema null.
                    classificationSchema = this.m_plot.PlotSettings.BarColorSchema;
                } catch (NullReferenceException) {
                }

                SeriesSettings settings = null;

                if (settingsToWorkOn is SeriesSettings) {
                    settings = (SeriesSettings)settingsToWorkOn;
                }

                if (settings != null) {
                    // Get the y value for the corresponding mark
                    double yValue = series.YValues[e.ValueIndex];

                    for (int i = 0; i < settings.GetIntervalsCount(); i++) {
                        if (settings.GetInterval(i).UpperLimit >= yValue) {
                            series.Pointer.Visible = settings.GetSettings(i).MarkerVisible;
                            series.Pointer.VertSize = settings.GetSettings(i).GetProportionalSize(series.YValues[e.ValueIndex]).Height;
                            series.Pointer.HorizSize = settings.GetSettings(i).GetProportionalSize(series.YValues[e.ValueIndex]).Width;

                            bool useClassificationColors = false;
                            if (classificationSchema != null) {
                                // With a compare schema and a criteria value, the color set by
                                // SetClassifiedColor is kept; otherwise the interval's line color
                                // is used.
                                useClassificationColors = (classificationSchema != null && ((classificationSchema.GetColorSchemaType() == ColorSchemaType.COMPARESCHEMA) && (!double.IsNaN(this.m_criteria))));
                            }
                            if (!useClassificationColors) {
                                series.Color = settings.GetSettings(i).LineColor;
                            }
                            series.LinePen.Width = settings.GetSettings(i).LineWidth;
                            series.LinePen.Style = settings.GetSettings(i).LineStyle;
                            switch (settings.GetSettings(i).MarkerSymbol) {
                                case MarkerSymbol.TRIANGLE:
                                    e.Style = PointerStyles.Triangle;
                                    break;
                                case MarkerSymbol.STAR:
                                    e.Style = PointerStyles.Star;
                                    break;
                                case MarkerSymbol.CIRCLE:
                                    e.Style = PointerStyles.Circle;
                                    break;
                                case MarkerSymbol.SQUARE:
                                    e.Style = PointerStyles.Rectangle;
                                    break;
                                case MarkerSymbol.DIAMOND:
                                    e.Style = PointerStyles.Diamond;
                                    break;
                                case MarkerSymbol.PLUS:
                                    e.Style = PointerStyles.Cross;
                                    break;
                            }
                            break;
                        }
                    }
                }
            }
            catch (AquaChartingException ex) {
                // Chart errors are published as messages here instead of thrown, unlike in the
                // mark callback.
                MessagePublisher.publish(ex);
            }
            catch (Exception ex) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorGettingPointStyle", ex.Message);
            }
            return;

        }

        /// <summary>
        /// Handles a click on any chart series. It first selects the plot, then looks for the
        /// series among the data series and then among the derived lines. A right-click stores the
        /// series in lineToWorkOn and shows the menu for its kind, and a left-click shows the
        /// point's X and Y values.
        /// </summary>
        private void tChart_ClickSeries(object sender, Steema.TeeChart.Styles.Series s, int valueIndex, MouseEventArgs e) {
            if (OnSelectPlot != null) {
                OnSelectPlot(m_plot.Name);
            }

            bool found = false;
            foreach (TaoPlotSeries plotSeries in this.seriesList) {
                // Series are identified by hash code, the same key used by
                // GetTaoPlotSeriesFromLists and m_colorPalettes.
                if (plotSeries.series.GetHashCode() == s.GetHashCode()) {
                    if (e.Button == System.Windows.Forms.MouseButtons.Right) {
                        this.lineToWorkOn = s;
                        // The Secondary Y axis item mirrors the axis the clicked series is on.
                        if (this.lineToWorkOn.VertAxis == Steema.TeeChart.Styles.VerticalAxis.Right) {
                            this.menuItemSeriesSecondAxis.Checked = true;
                        }
                        else {
                            this.menuItemSeriesSecondAxis.Checked = false;
                        }
                        if (s is Bar) {
                            this.ContextMenu = barSeriesContextMenu;
                            // The item for the current type is checked so that
                            // ChangeSeriesType_Click ignores a choice of the type the series
                            // already has.
                            this.mniBarCtxtMenu_ChangeToBar.Checked = true;
                            this.mniLineCtxtMenu_ChangeToBar.Checked = true;
                            this.mniBarCtxtMenu_ChangeToLine.Checked = false;
                            this.mniLineCtxtMenu_ChangeToLine.Checked = false;
                        }
                        else {
                            this.ContextMenu = lineSeriesContextMenu;
                            this.mniBarCtxtMenu_ChangeToBar.Checked = false;
                            this.mniLineCtxtMenu_ChangeToBar.Checked = false;
                            this.mniBarCtxtMenu_ChangeToLine.Checked = true;
                            this.mniLineCtxtMenu_ChangeToLine.Checked = true;
                        }
                        // The menu is attached to the control only long enough to show it at the
                        // click point.
                        this.ContextMenu.Show(this.tChart, new System.Drawing.Point(e.X, e.Y));
                        found = true;
                    }
                    break;
                }
            }
            // Runs for any series, data or derived. Any failure while formatting the values is
            // swallowed.
            if (e.Button == System.Windows.Forms.MouseButtons.Left) {
                try {
                    string stringVal = "Point value of Y: " + s.YValues[valueIndex].ToString();
                    // X values are read as dates, so the message assumes a date-time X axis.
                    string stringVal1 = "Point value of X: " + s.XValues.AsDateTime(valueIndex).ToShortDateString();
                    string stringVal2 = " " + s.XValues.AsDateTime(valueIndex).ToShortTimeString() + "\n";
                    string stringVal3 = stringVal1 + stringVal2 + stringVal;
                    MessageBox.Show(stringVal3, tChart.Header.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch {
                }
            }
            // Derived lines get the lines menu, which adds delete but has no change-type entry.
            if (!found) {
                foreach (TaoPlotSeries tseries in this.lines) {
                    if (tseries.series.GetHashCode() == s.GetHashCode()) {
                        if (e.Button == System.Windows.Forms.MouseButtons.Right) {
                            this.lineToWorkOn = s;
                            if (this.lineToWorkOn.VertAxis == Steema.TeeChart.Styles.VerticalAxis.Right) {
                                this.menuItemLinesSecondAxis.Checked = true;
                            }
                            else {
                                this.menuItemLinesSecondAxis.Checked = false;
                            }
                            this.ContextMenu = linesContextMenu;
                            this.ContextMenu.Show(this.tChart, new System.Drawing.Point(e.X, e.Y));
                            found = true;
                        }
                        break;
                    }
                }
            }
            // Detaching the menu again keeps a right-click on the empty control from showing the
            // last series menu.
            this.ContextMenu = null;
        }

        /// <summary>
        /// Restyles every drawn line whose key equals the line id or starts with it. For example, a
        /// standard line "Std" drawn per series group as "StdA" and "StdB" matches both. The
        /// settings are stored under the line id, not under the drawn keys.
        /// </summary>
        private void SetChangeSeriesSettings(PlotLine plotLine) {
            foreach (TaoPlotSeries lin in lines) {
                if (lin.Key.Equals(plotLine.LineId) || IsSubstring(plotLine.LineId, lin.Key)) {
                    // Entries in lines are always Line series, since AddLine, AddStdLine and
                    // AddBestFitLine create only lines.
                    TaoPlotView.SetSeriesSettings((Steema.TeeChart.Styles.Line)lin.series, plotLine.LineSettings);
                    SeriesSettings[plotLine.LineId] = plotLine.LineSettings;
                }
            }
        }

        /// <summary>
        /// Returns true only when Value starts with partValue and is strictly longer. For example,
        /// "Std" and "StdA" give true, while "Std" and "Std" give false; callers test equality
        /// separately.
        /// </summary>
        private bool IsSubstring(String partValue, String Value) {
            bool result = false;
            if ((partValue.Length < Value.Length) && Value.Substring(0, partValue.Length).Equals(partValue)) {
                result = true;
            }
            return result;
        }


        /// <summary>
        /// Adapter for dialogs whose apply event has no applyToAll flag; it passes false.
        /// </summary>
        private void frmLineSettings_OnApplyPlotLineChanges(SeriesSettings sett) {
            this.frmSettings_OnApplyPlotLineChanges(sett, false);
        }

        /// <summary>
        /// Finds the lines entry for lineToWorkOn, then the template line with the same id, and
        /// stores a clone of the dialog's settings so later edits in the dialog do not change the
        /// stored copy. It writes the line back to the template and raises the change event.
        /// Nothing happens if the series is not a template line, and the chart series is not
        /// restyled here.
        /// </summary>
        private void frmSettings_OnApplyPlotLineChanges(SeriesSettings sett, bool applyToAll) {
            foreach (TaoPlotSeries plotSerie in lines) {
                if (plotSerie.series.GetHashCode() == lineToWorkOn.GetHashCode()) {
                    foreach (PlotLine plotLine in GetPlotTemplateLines(m_plot)) {
                        if (plotLine.LineId.Equals(plotSerie.Key)) {
                            plotLine.LineSettings = (SeriesSettings)sett.Clone();
                            this.CreatePlotTemplateLine(this.m_plot, plotLine);
                            if (this.OnPlotLineSettingsChanged != null) {
                                this.OnPlotLineSettingsChanged(m_plot.Name, plotLine.LineId, plotLine.LineSettings, applyToAll);
                            }
                            return;
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Adapter for the MCL apply event without applyToAll; it passes false.
        /// </summary>
        private void frmLineSettings_OnApplyMCLLineChanges(SeriesSettings sett) {
            this.frmSettings_OnApplyMCLLineChanges(sett, false);
        }

        /// <summary>
        /// MCL counterpart of the template-line handler. The line is found by the drawn key through
        /// GetMCLLine's prefix match, the settings are stored without cloning, and the event
        /// carries the drawn key rather than the MCL line id.
        /// </summary>
        private void frmSettings_OnApplyMCLLineChanges(SeriesSettings sett, bool applyToAll) {
            MCLLine lineSettings;
            foreach (TaoPlotSeries plotSerie in lines) {
                if (plotSerie.series.GetHashCode() == lineToWorkOn.GetHashCode()) {
                    lineSettings = GetMCLLine(plotSerie.Key);
                    if (lineSettings != null) {
                        lineSettings.LineSettings = sett;
                        this.CreateMCLLineSettings(lineSettings);
                        if (this.OnPlotLineSettingsChanged != null) {
                            this.OnPlotLineSettingsChanged(m_plot.Name, plotSerie.Key, sett, applyToAll);
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Opens the general settings dialog for lineToWorkOn. It starts from the series' stored
        /// settings, or from new defaults matching the chart series type when none are stored. The
        /// dialog's apply raises OnSeriesSettingsChanged, and the settings are not saved here.
        /// </summary>
        private void EditGeneralSettings() {
			try {
				ISeriesSettings seriesSettings = null;

				TaoPlotSeries item = GetTaoPlotSeriesFromLists(this.lineToWorkOn.GetHashCode());
				if (item != null) {
					try {
						// A missing key gives null from the Hashtable, so this catch only swallows
						// a failed cast.
						seriesSettings = (ISeriesSettings)this.SeriesSettings[item.Key];
					}
					catch (Exception) {
					}

					if (seriesSettings == null) {
                        if (this.lineToWorkOn is Line)
                        {
                            seriesSettings = new SeriesSettings(new IntervalSettings(true));
                        }
                        else
                        {
                            seriesSettings = new BarSeriesSettings();
                        }
					}

                    FrmAbstractSeriesSettings frmSettings = null;
                    // Line settings get the general form; anything else is treated as bar settings
                    // and gets the bar form with the series' Y range.
                    if (seriesSettings is SeriesSettings)
                    {
                        frmSettings = new FrmGeneralSeriesSettings((SeriesSettings)seriesSettings, true);
                    }
                    else
                    {
                        frmSettings = new FrmBarSeriesSettings((BarSeriesSettings)seriesSettings, this.lineToWorkOn.YValues.Minimum, this.lineToWorkOn.YValues.Maximum, true);
                    }

                    // The handler is attached only while the modal dialog is open and is detached
                    // in finally, even when ShowDialog throws.
                    frmSettings.OnApplySeriesChanges += new FrmAbstractSeriesSettings.OnApplySeriesChangesEvent(this.frmSettings_OnApplySeriesChanges);
                    try
                    {
                        frmSettings.ShowDialog();
                    }
                    catch (Exception ex)
                    {
                        throw new AquaChartingException("designer.controls.Viewer.ErrorChangeSeriesSettings", ex.Message);
                    }
                    finally
                    {
                        frmSettings.OnApplySeriesChanges -= new FrmAbstractSeriesSettings.OnApplySeriesChangesEvent(this.frmSettings_OnApplySeriesChanges);
                    }
				}
			}
			catch (Exception ex) {
				throw ex;
			}
		}

        /// <summary>
        /// Looks up a series first among data series, then among derived lines, by comparing hash
        /// codes. Returns null when the series is in neither list.
        /// </summary>
        private TaoPlotSeries GetTaoPlotSeriesFromLists(int hashCode) {
            foreach (TaoPlotSeries item in seriesList) {
                if (item.series.GetHashCode() == hashCode) {
                    return item;
                }
            }

            foreach (TaoPlotSeries item in lines) {
                if (item.series.GetHashCode() == hashCode) {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Opens the range dialog for lineToWorkOn, starting from its stored interval settings.
        /// Open-ended limits are replaced by the series' actual Y range so the dialog shows real
        /// bounds; an interval with MinValue double.MinValue on a series whose lowest Y is 2.5 gets
        /// MinValue 2.5. The stored settings object is changed in place.
        /// </summary>
        private void EditRangeSettings() {
            try {
                SeriesSettings oldSettings = new SeriesSettings(new IntervalSettings(true));

				TaoPlotSeries item = GetTaoPlotSeriesFromLists(this.lineToWorkOn.GetHashCode());
				if (item != null) {
					try {
						// If the stored entry is a BarSeriesSettings, the cast throws and is
						// ignored, and the default settings built above are kept.
						oldSettings = (SeriesSettings)this.SeriesSettings[item.Key];
					}
					catch (Exception) {
					}
                    // series limits as the default limits
                    for(int i = 0; i < oldSettings.GetIntervalsCount(); i++) {
                        if(oldSettings.GetSettings(i).MinValue == double.MinValue) {
                            oldSettings.GetSettings(i).MinValue = lineToWorkOn.MinYValue();
                        }
                        if(oldSettings.GetSettings(i).MaxValue == double.MaxValue) {
                            oldSettings.GetSettings(i).MaxValue = lineToWorkOn.MaxYValue();
                        }
                    }
                    FrmSeriesSettings frmSettings = new FrmSeriesSettings(oldSettings, this.lineToWorkOn.YValues.Minimum, this.lineToWorkOn.YValues.Maximum);
					// Apply raises OnSeriesSettingsChanged through
					// frmSeriesSettings_OnApplySeriesChanges, with applyToAll false.
					frmSettings.OnApplySeriesChanges += new FrmSeriesSettings.OnApplySeriesChangesEvent(this.frmSeriesSettings_OnApplySeriesChanges);
					try {
						frmSettings.ShowDialog();
					}
					catch (Exception ex) {
						throw new AquaChartingException("designer.controls.Viewer.ErrorChangeSeriesSettings", ex.Message);
					}
				}
            }
            catch (Exception ex) {
                throw ex;
            }
        }

		/// <summary>
		/// Removes a data series from seriesList, the chart, the settings table, the palette map
		/// and the plot template.
		/// </summary>
		private void RemoveSeries(Steema.TeeChart.Styles.Series series) {
            foreach (TaoPlotSeries plotSerie in this.seriesList) {
                if (plotSerie.series.GetHashCode() == series.GetHashCode()) {
                    this.seriesList.Remove(plotSerie);
                    this.tChart.Series.Remove(series);
                    this.SeriesSettings.Remove(plotSerie.Key);
                    this.m_colorPalettes.Remove(plotSerie.series.GetHashCode());
                    RemoveSeriesSettings(m_plot.PlotTemplate, plotSerie.Key);
                    // The break is needed because seriesList has just been changed, and continuing
                    // the foreach would throw.
                    break;
                }
            }
        }

        /// <summary>
        /// Removes the first template settings entry whose id equals seriesId and reports whether
        /// one was found.
        /// </summary>
        public static bool RemoveSeriesSettings(TAoPlotTemplate plotTemplate, string seriesId) {
            if (plotTemplate.HasAoSeriesSettings()) {
                for (int i = 0; i < plotTemplate.AoSeriesSettingsCount; i++) {
                    if ((plotTemplate.GetAoSeriesSettingsAt(i) != null) && plotTemplate.GetAoSeriesSettingsAt(i).Id.Value.ToString().Equals(seriesId)) {
                        plotTemplate.RemoveAoSeriesSettingsAt(i);
                        return true;
                    }
                }
            }
            return false;
        }

		/// <summary>
		/// Converts a data series between line and bar in place. It saves the old settings and
		/// point values, removes the series, and re-adds it as the other type with new settings
		/// that keep only color and label properties. It then stores those settings in the
		/// template.
		/// </summary>
		public void ChangeSeriesType(string seriesId) {
			/* Remove the serie */
            TaoPlotSeries plotSerie = null;
            for (int i = 0; i < this.seriesList.Count; i++) {
                // The loop does not stop, so with duplicate keys the last matching entry is used.
                if (((TaoPlotSeries)this.seriesList[i]).Key.Equals(seriesId)) {
                    plotSerie = ((TaoPlotSeries)this.seriesList[i]);
                }
            }

            if (plotSerie != null) {
                // The settings are read before RemoveSeries, which deletes this key from the
                // table.
                ISeriesSettings settings = (ISeriesSettings)((ISeriesSettings)this.SeriesSettings[seriesId]);
                Steema.TeeChart.Styles.Series serie = plotSerie.series;
                RemoveSeries(serie);

			    // Convert the serie
                int xCount = serie.XValues.Count;
                object[] xVals = new object[xCount];
                object[] yVals = new object[xCount];

                for (int i = 0; i < xCount; i++) {
                    // X values are copied as dates and Y values as already converted numbers.
                    xVals[i] = serie.XValues.AsDateTime(i);
                    yVals[i] = serie.YValues[i];
                }

                ISeriesSettings newSettings = null;
                if (serie is Line) {
                    newSettings = new BarSeriesSettings(settings.SeriesColor);
                    // Add succeeds because RemoveSeries has just removed this key.
                    this.SeriesSettings.Add(plotSerie.Key, newSettings);
                    newSettings.SeriesColor = settings.SeriesColor;
                    newSettings.LabelFont = settings.LabelFont;
                    newSettings.LabelVisible = settings.LabelVisible;
                    newSettings.LabelColor = settings.LabelColor;
                    // Passing no conversion factors and no filter copies the already converted and
                    // filtered points as they are.
                    SetSerieValues(this.AddBarSerie(plotSerie.Key, newSettings, plotSerie.LegendLabel, plotSerie.Criteria), xVals, yVals, null, false, 0);
                }
                else {
                    newSettings = new SeriesSettings(new IntervalSettings(true));
                    this.SeriesSettings.Add(plotSerie.Key, newSettings);
                    newSettings.SeriesColor = settings.SeriesColor;
                    newSettings.LabelFont = settings.LabelFont;
                    newSettings.LabelVisible = settings.LabelVisible;
                    newSettings.LabelColor = settings.LabelColor;
                    SetSerieValues(this.AddLineSerie(plotSerie.Key, newSettings, plotSerie.LegendLabel, plotSerie.Criteria), xVals, yVals, null, null, false, 0);
                }
                // The new series is appended at the end of seriesList and of the chart's series.
                UpdateSeriesSettings(m_plot.PlotTemplate, newSettings, plotSerie.Key);
			}
		}
		
		private void mnuSeriesContext_mniEditRange_Click(object sender, System.EventArgs e) {
			this.EditRangeSettings();
		}
				
		private void mnuSeriesContext_EditSeries_Click(object sender, System.EventArgs e) {
			EditGeneralSettings();
		}

		private void mnuSeriesContext_mniAddLine_Click(object sender, System.EventArgs e) {
			this.ShowAddLineForm();
		}

		/// <summary>
		/// Deletes lineToWorkOn after a confirmation; only OK continues.
		/// </summary>
		private void mniDeleteLine_Click(object sender, System.EventArgs e) {
            if (!MessagePublisher.publishQuestionOKCancel("viewer.TaoPlotView.DeleteLineQuestion").Equals(System.Windows.Forms.DialogResult.OK)) {
                return;
            }

            string plotId = null;
			TaoPlotSeries item = GetTaoPlotSeriesFromLists(this.lineToWorkOn.GetHashCode());
			if (item != null) {
				
				// Removes the line from the template and from the chart before the host is told.
				this.RemoveLine(this.lineToWorkOn);
                
                if (this.OnPlotLineDeleted != null) {
                    this.OnPlotLineDeleted(this.PlotId, plotId);
                }
			}
		}

		private void mnuLineContext_mniEdit_Click(object sender, System.EventArgs e) {
			EditLineSettings();
		}

		private void mnuLineContext_mniEditRange_Click(object sender, System.EventArgs e) {
			EditLineRanges();
		}

		/// <summary>
		/// Handler of the hidden "Prop" item; it opens TeeChart's own chart editor.
		/// </summary>
		private void menuItem2_Click(object sender, System.EventArgs e) {
			this.tChart.ShowEditor();
		}
		#endregion
        
        #region OTHER_METHODS

        /// <summary>
        /// Runs on a legend click, which can change series visibility when the legend has check
        /// boxes. For each chart series it copies the current visibility into the stored settings,
        /// so the visibility survives a redraw. Data series also pass their visibility to their
        /// uncertainty series.
        /// </summary>
        private void tChart_ClickLegend(object sender, MouseEventArgs e) {
            TaoPlotSeries plotSerie;
            ISeriesSettings newSettings;
            foreach (Steema.TeeChart.Styles.Series serie in tChart.Series) {
                plotSerie = null;
                // Series found in neither list, such as the uncertainty series, are skipped by the
                // branches below.
                foreach (TaoPlotSeries plSerie in this.seriesList) {
                    if (serie.GetHashCode() == plSerie.series.GetHashCode()) {
                        plotSerie = plSerie;
                        break;
                    }
                }
                if (plotSerie != null) {
                    newSettings = null;
                    // Hide the error series
                    foreach (Steema.TeeChart.Styles.Series errSerie in tChart.Series) {
                        // The uncertainty series is found by title, made from the legend label
                        // plus the ErrLine suffix.
                        if (errSerie.Title.Equals(plotSerie.LegendLabel + TaoPlotView.ErrNameExt)) {
                            errSerie.Visible = plotSerie.series.Visible;
                        }
                    }

                    // get settings from data base
                    newSettings = TaoPlotView.GetSeriesSettings(m_plot.PlotTemplate, plotSerie.Key);

                    // if not found on db get form 
                    if (newSettings == null) {
                        newSettings = (ISeriesSettings)this.SeriesSettings[plotSerie.Key];
                    }

                    // Only line settings carry per-interval visibility; bar settings are not saved
                    // here.
                    if (newSettings is SeriesSettings) {
                        for(int i = 0; i < ((SeriesSettings)newSettings).GetIntervalsCount(); i++) {
                            ((SeriesSettings)newSettings).GetSettings(i).LineVisible = plotSerie.series.Visible;                            
                        }
                        // Settings are saved under the series key, whatever the legend shows.
                        UpdateSeriesSettings(m_plot.PlotTemplate, newSettings, plotSerie.Key);
                    }
                }
                else {
                    SeriesSettings settings = null;
                    foreach (TaoPlotSeries mclLine in this.lines) {
                        if (serie.GetHashCode() == mclLine.series.GetHashCode()) {
                            plotSerie = mclLine;
                            break;
                        }
                    }
                    if (plotSerie == null) {
                        continue;
                    }
                    // Derived lines are first looked up as MCL lines in the template, then as
                    // template lines.
                    settings = PlotLine.GetMCLLineSettings(m_plot.PlotTemplate, plotSerie.Key);
                    if (settings != null) {
                        for (int i = 0; i < settings.GetIntervalsCount(); i++) {
                            settings.GetSettings(i).LineVisible = plotSerie.series.Visible;
                        }
                        // The MCL line is rebuilt with the series title as id before it is written
                        // back.
                        MCLLine line = new MCLLine(plotSerie.series.Title, "", settings);
                        CreateMCLLineSettings(line);
                    }
                    else {
                        IList PlotTemplateLines = TaoPlotView.GetPlotTemplateLines(m_plot);
                        foreach (PlotLine line in PlotTemplateLines) {
                            if (line.LineId.Equals(plotSerie.Key)) {
                                for (int i = 0; i < line.LineSettings.GetIntervalsCount(); i++) {
                                    line.LineSettings.GetSettings(i).LineVisible = serie.Visible;
                                }
                                // Every template line with this id is updated and written back.
                                CreatePlotTemplateLine(m_plot, line);
                            }
                        }

                    }
                }
            }
        }

		/// <summary>
		/// Colors a series from the plot's compare schema using its criteria value. Nothing changes
		/// for other schema types, for no schema, or for a NaN criteria. DrawSeries passes 0 when
		/// every criteria value is empty, so such series are still colored.
		/// </summary>
		private void SetClassifiedColor(Steema.TeeChart.Styles.Series s, double criteria) {
			ColorSchema schema = m_plot.PlotSettings.BarColorSchema;
            if ((schema != null) && (schema.GetColorSchemaType() == ColorSchemaType.COMPARESCHEMA) && (!double.IsNaN(criteria))) {
				s.Color = schema.GetColor(criteria);
			}
		}

        /// <summary>
        /// Creates an empty line for a data series, fills in its callbacks and title, registers it,
        /// and applies its settings; points are added afterwards by SetSerieValues. The three
        /// callbacks give per-point styling: BeforeDrawValues picks the settings and criteria that
        /// the mark and pointer callbacks then use.
        /// </summary>
        private Steema.TeeChart.Styles.Line AddLineSerie(string seriesId, ISeriesSettings lSettings, string parameterName, double criteria) {
            try {
				Steema.TeeChart.Styles.Line newLine = new Steema.TeeChart.Styles.Line();
                newLine.GetSeriesMark += new Steema.TeeChart.Styles.Series.GetSeriesMarkEventHandler(this.line_GetSeriesMark);
                newLine.GetPointerStyle += new Steema.TeeChart.Styles.CustomPoint.GetPointerStyleEventHandler(this.line_GetPointerStyle);
                newLine.BeforeDrawValues += new PaintChartEventHandler(this.line_BeforeDrawValues);
                newLine.ShowInLegend = true;
                newLine.Depth = 0;
				if (m_useColNameInLegend) {
                	newLine.Title = parameterName;
				}
				else {
					newLine.Title = seriesId;
				}
				// DataMember names the X and Y value lists used if the series is ever bound to a
				// data source.
				newLine.XValues.DataMember = "X";
				newLine.YValues.DataMember = "Y";
				// The seriesList entry keeps the key, legend label and criteria used later for
				// retitling, coloring and lookups.
				this.seriesList.Add(new TaoPlotSeries(seriesId, parameterName, newLine, criteria));
				this.tChart.Series.Add(newLine);
                // The cast requires line settings; bar settings throw here and are wrapped.
                TaoPlotView.SetSeriesSettings((Steema.TeeChart.Styles.Line)newLine, (SeriesSettings)lSettings);

                // Applied last, so the classification color wins over the color from the settings.
                SetClassifiedColor(newLine, criteria);

                newLine.Cursor = System.Windows.Forms.Cursors.Hand;

                return newLine;
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorAddLineSettings", ex.Message);
            }
        }

        /// <summary>
        /// Bar counterpart of AddLineSerie. It has no mark or pointer callbacks; instead it hooks
        /// the palette callbacks that color each bar from m_colorPalettes.
        /// </summary>
        private Steema.TeeChart.Styles.Bar AddBarSerie(string seriesId, ISeriesSettings lSettings, string parameterName, double criteria) {
            try {
                Steema.TeeChart.Styles.Bar bar = new Steema.TeeChart.Styles.Bar();
                bar.BeforeDrawValues += new PaintChartEventHandler(this.bar_BeforeDrawValues);
                bar.GetBarStyle += new CustomBar.GetBarStyleEventHandler(this.bar_GetBarStyle);
                bar.ShowInLegend = true;
                bar.Depth = 0;
				if (m_useColNameInLegend) {
	                bar.Title = parameterName;
				}
				else {
					bar.Title = seriesId;
				}
                bar.XValues.DataMember = "X";
                bar.YValues.DataMember = "Y";
				this.seriesList.Add(new TaoPlotSeries(seriesId, parameterName, bar, criteria));
				this.tChart.Series.Add(bar);
				// The cast requires bar settings; line settings throw here and are wrapped.
				TaoPlotView.SetSeriesSettings((Steema.TeeChart.Styles.Bar)bar, (BarSeriesSettings)lSettings);
                SetClassifiedColor(bar, criteria);

                bar.Cursor = System.Windows.Forms.Cursors.Hand;

                return bar;
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorAddLineSettings", ex.Message);
            }
        }

		/// <summary>
		/// Builds the uncertainty series for a line: one error bar per kept point, on the same x
		/// values. Rows where x, y or the uncertainty is DBNull are skipped. Its filter matches
		/// SetSerieValues so both series keep the same points. It is added to the chart only, not
		/// to seriesList or lines.
		/// </summary>
		private void AddErrorLine(Steema.TeeChart.Styles.Line line, object[] xValues, object[] yValues, object[] uncerts, object[] convFactors, bool filterActive, double filter) {
            try {
                Steema.TeeChart.Styles.Error errorSerie = new Steema.TeeChart.Styles.Error();
                errorSerie.ShowInLegend = false;
                // Named from the line title plus the ErrLine suffix, which is how
                // tChart_ClickLegend finds it later.
                errorSerie.Title = line.Title + TaoPlotView.ErrNameExt;
                errorSerie.Brush.Color = System.Drawing.Color.DarkGreen;
                errorSerie.Visible = line.Visible;


                // pos counts the points added so far, so ErrorValues[pos] belongs to the point
                // just added. Any failure only shows a message box.
                int pos = 0;
                double previousValue = Double.NaN;
                for (int i = 0; i < xValues.Length; i++) {
                    if (xValues[i].GetType() != typeof(System.DBNull) && yValues[i].GetType() != typeof(System.DBNull) && uncerts[i].GetType() != typeof(System.DBNull)) {
                        double value = (double)yValues[i];
                        double uncert = (double)uncerts[i];
                        // The value and its uncertainty are scaled by the same row factor, so the
                        // bar stays proportional.
                        if (convFactors != null && convFactors[i].GetType() != typeof(System.DBNull)) {
                            value = (double)yValues[i] * (double)convFactors[i];
                            uncert = (double)uncerts[i] * (double)convFactors[i];
                        }

                        bool first = Double.IsNaN(previousValue);
                        // With the filter on, the first value is always kept, and after that only
                        // values that differ from the last kept one by more than filter. With
                        // filter 0.5, the values 1.0, 1.3 and 2.0 keep 1.0 and 2.0.
                        if ((!filterActive) || (filterActive && ((first) || (!first && Math.Abs(value - previousValue) > filter)))) {
                            errorSerie.Add((DateTime)xValues[i], value);
                            ((Steema.TeeChart.Styles.CustomError)errorSerie).ErrorValues[pos] = uncert;
                            previousValue = value;
                            pos++;
                        }
                    }
                }

                this.tChart.Series.Add(errorSerie);
            }
            catch (Exception ex) {
                MessageBox.Show("AddErrorLine " + ex.Message);
            }
        }

        /// <summary>
        /// Applies a line's series-wide look from interval 0, so the settings need at least one
        /// interval. Per-point differences between intervals are applied while drawing by
        /// line_GetSeriesMark and line_GetPointerStyle.
        /// </summary>
        public static void SetSeriesSettings(Steema.TeeChart.Styles.Line line, SeriesSettings lSettings) {
            line.Marks.Style = MarksStyles.Label;
            line.Marks.Clip = true;
            line.Marks.Arrow.Visible = false;
            line.Pointer.Draw3D = false;
            line.Marks.Transparent = true;
            line.Pointer.Color = lSettings.GetSettings(0).MarkerColor;
            line.Marks.Arrow.Color = lSettings.GetSettings(0).MarkerColor;
            line.Pointer.Brush.Color = lSettings.GetSettings(0).MarkerColor;
            line.Pointer.VertSize = lSettings.GetSettings(0).MarkerSize.Height;
            line.Pointer.HorizSize = lSettings.GetSettings(0).MarkerSize.Width;
            line.Visible = lSettings.GetSettings(0).LineVisible;
            line.LinePen.Width = lSettings.GetSettings(0).LineWidth;
            line.LinePen.Style = lSettings.GetSettings(0).LineStyle;
            line.Brush.Color = lSettings.GetSettings(0).LineColor;
            line.Marks.Font.Brush.Color = lSettings.GetSettings(0).MarkerFontColor;
            line.Marks.Font.Name = lSettings.GetSettings(0).MarkerFont.Name;
            line.Marks.Font.Size = (int)lSettings.GetSettings(0).MarkerFont.Size;
            line.Marks.Font.Bold = lSettings.GetSettings(0).MarkerFont.Bold;
            line.Marks.Font.Italic = lSettings.GetSettings(0).MarkerFont.Italic;
            line.Marks.Visible = lSettings.GetSettings(0).LabelVisible;
            line.Pointer.Visible = lSettings.GetSettings(0).MarkerVisible;
            // The mark sits one pixel beyond the marker height, so labels clear the pointer.
            line.Marks.ArrowLength = lSettings.GetSettings(0).MarkerSize.Height + 1;

            // A symbol not listed keeps the current pointer style.
            switch (lSettings.GetSettings(0).MarkerSymbol) {
                case MarkerSymbol.TRIANGLE:
                    line.Pointer.Style = PointerStyles.Triangle;
                    break;
                case MarkerSymbol.STAR:
                    line.Pointer.Style = PointerStyles.Star;
                    break;
                case MarkerSymbol.CIRCLE:
                    line.Pointer.Style = PointerStyles.Circle;
                    break;
                case MarkerSymbol.SQUARE:
                    line.Pointer.Style = PointerStyles.Rectangle;
                    break;
                case MarkerSymbol.DIAMOND:
                    line.Pointer.Style = PointerStyles.Diamond;
                    break;
                case MarkerSymbol.PLUS:
                    line.Pointer.Style = PointerStyles.Cross;
                    break;
            }
        }

        /// <summary>
        /// Gives bars a fixed look: side by side, half the slot wide and 30 percent transparent.
        /// Only color and label properties come from the settings.
        /// </summary>
        public static void SetSeriesSettings(Steema.TeeChart.Styles.Bar bar, BarSeriesSettings lSettings) {
            bar.MultiBar = MultiBars.Side;
            bar.OffsetPercent = 0;
            bar.Marks.Style = MarksStyles.Label;
            bar.Marks.Clip = true;
            bar.Marks.Arrow.Visible = false;
            bar.Marks.ArrowLength = 0;
            bar.Marks.Transparent = true;
            bar.Marks.Brush.Color = System.Drawing.Color.White;
            bar.Marks.Callout.ArrowHead = ArrowHeadStyles.None;
            bar.Visible = true;
            bar.BarWidthPercent = 50;
            bar.Brush.Color = lSettings.SeriesColor;
            bar.Brush.Transparency = 30;
            bar.AutoMarkPosition = true;
            bar.Pen.Color = lSettings.SeriesColor;
            bar.Marks.Visible = lSettings.LabelVisible;
            System.Drawing.Font font = new Font(System.Drawing.FontFamily.GenericSansSerif.Name, 8);
            bar.Marks.Font.Brush.Color = lSettings.LabelColor;
            bar.Marks.Font.Name = lSettings.LabelFont.Name;
            bar.Marks.Font.Size = (int)lSettings.LabelFont.Size;
            bar.Marks.Font.Bold = lSettings.LabelFont.Bold;
            bar.Marks.Font.Italic = lSettings.LabelFont.Italic;
        }

        /// <summary>
        /// Builds a new template settings entry for a series. The id is set at index 0, inserted
        /// when there is none and replaced otherwise, and the settings are written into the entry.
        /// </summary>
        public static TAoSeriesSettings CreateTaoSeriesSettings(ISeriesSettings settings, string seriesId) {
            TAoSeriesSettings tSet = new TAoSeriesSettings();
            if (tSet.IdCount == 0) {
                tSet.InsertIdAt(new Altova.Types.SchemaString(seriesId), 0);
            }
            else {
                tSet.ReplaceIdAt(new Altova.Types.SchemaString(seriesId), 0);
            }            
            UpdateSeriesSettings(tSet, settings);
            return tSet;
        }

        /// <summary>
        /// Writes the settings into the entry through TaoDesignController.CreateProperty, keyed by
        /// the entry's id value.
        /// </summary>
        public static void UpdateSeriesSettings(TAoSeriesSettings lSettings, ISeriesSettings settings) {
            TaoDesignController.CreateProperty(lSettings.Id.Value, lSettings, settings);
        }

        /// <summary>
        /// Reloads settings from the template and applies them to the chart, so the template must
        /// already hold an entry for each affected key. With applyToAll it updates every data
        /// series whose current settings are of seriesType; otherwise only the series with the
        /// given key. The chart is refreshed after each series.
        /// </summary>
        public void UpdateSeriesSettings(string seriesId, SeriesType seriesType, bool applyToAll) {
            ISeriesSettings newSettings;
            if (applyToAll) {
                foreach (TaoPlotSeries tSerie in this.seriesList) {
                    if (((ISeriesSettings)this.SeriesSettings[tSerie.Key]).GetSeriesType() == seriesType) {
                        newSettings = TaoPlotView.GetSeriesSettings(m_plot.PlotTemplate, tSerie.Key);
                        this.SeriesSettings.Remove(tSerie.Key);
                        // Remove followed by Add replaces the entry, because Add alone would throw
                        // for an existing key.
                        this.SeriesSettings.Add(tSerie.Key, newSettings);
                        if (tSerie.series is Line) {
                            TaoPlotView.SetSeriesSettings((Line)tSerie.series, (SeriesSettings)newSettings);
                        }
                        else {
                            TaoPlotView.SetSeriesSettings((Bar)tSerie.series, (BarSeriesSettings)newSettings);
                        }
                        // Classification coloring is applied again, since reapplying the settings
                        // overwrites the series color.
                        SetClassifiedColor(tSerie.series, tSerie.Criteria);
                        this.tChart.Refresh();
                    }
                }
            }
            else {
                foreach (TaoPlotSeries tSerie in this.seriesList) {
                    if (tSerie.Key.Equals(seriesId)) {
                        newSettings = TaoPlotView.GetSeriesSettings(m_plot.PlotTemplate, tSerie.Key);
                        this.SeriesSettings.Remove(seriesId);
                        this.SeriesSettings.Add(seriesId, newSettings);
                        if (tSerie.series is Line) {
                            TaoPlotView.SetSeriesSettings((Line)tSerie.series, (SeriesSettings)newSettings);
                        }
                        else {
                            TaoPlotView.SetSeriesSettings((Bar)tSerie.series, (BarSeriesSettings)newSettings);
                        }
                        SetClassifiedColor(tSerie.series, tSerie.Criteria);
                        this.tChart.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Updates every template entry whose id equals seriesId, not just the first. When none
        /// matches, a new entry is appended.
        /// </summary>
        public static void UpdateSeriesSettings(TAoPlotTemplate plotTemplate, ISeriesSettings settings, String seriesId) {
            bool found = false;
            if (plotTemplate.HasAoSeriesSettings()) {
                foreach (TAoSeriesSettings tSet in plotTemplate.MyAoSeriesSettingss) {
                    if (tSet.IdCount > 0 && seriesId.Equals(tSet.Id.ToString())) {
                        UpdateSeriesSettings(tSet, settings);
                        found = true;
                    }
                }
            }
            if(!found) {
                plotTemplate.AddAoSeriesSettings(TaoPlotView.CreateTaoSeriesSettings(settings, seriesId));
            }            
        }

        /// <summary>
        /// Restyles the drawn lines matching the line id or its prefix, then writes the line into
        /// the template's line container.
        /// </summary>
        public void UpdateSeriesSettings(PlotLine line) {
            SetChangeSeriesSettings(line);
            ReplacePlotTemplateLine(this.M_Plot, line);
        }

        /// <summary>
        /// Reads every series-settings entry in the template except the one that holds the template
        /// lines.
        /// </summary>
        public static IList GetSeriesSettings(TAoPlotTemplate plotTemplate) {
            IList seriesSettingsList = new ArrayList();
            if (plotTemplate.HasAoSeriesSettings()) {
                foreach (TAoSeriesSettings tSet in plotTemplate.MyAoSeriesSettingss) {
                    if (tSet.IdCount > 0 && !tSet.Id.ToString().Equals("PlotTemplate_Lines")) {
                        seriesSettingsList.Add(GetSeriesSettings(tSet));
                    }
                }
            }
            return seriesSettingsList;
        }

        /// <summary>
        /// Returns the first entry whose id matches, or null when the template has none.
        /// </summary>
        public static ISeriesSettings GetSeriesSettings(TAoPlotTemplate plotTemplate, string seriesId) {
            if (plotTemplate.HasAoSeriesSettings()) {
                foreach (TAoSeriesSettings tSet in plotTemplate.MyAoSeriesSettingss) {
                    if (tSet.IdCount > 0 && seriesId.Equals(tSet.Id.ToString())) {
                        return TaoPlotView.GetSeriesSettings(tSet);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the settings object back from the entry through TaoDesignController.GetProperty,
        /// naming the business assembly as the source of its type.
        /// </summary>
        public static ISeriesSettings GetSeriesSettings(TAoSeriesSettings seriesSettings) {
            return (ISeriesSettings)TaoDesignController.GetProperty(seriesSettings.Id.Value, seriesSettings, "telnetia.aoc.business.dll");
        }

        /// <summary>
        /// Fills a line. When uncertainties are given, the error series is built first, then the
        /// line's own points are added. Any exception is shown in a message box and also published,
        /// so callers never see it.
        /// </summary>
        private void SetSerieValues(Steema.TeeChart.Styles.Line line, object[] xValues, object[] yValues, object[] uncerts, object[] convFactors, bool filterActive, double filter) {
            try {
                if (uncerts != null && uncerts.Length > 0) {
                    this.AddErrorLine(line, xValues, yValues, uncerts, convFactors, filterActive, filter);
                }
                this.SetSerieValues((Steema.TeeChart.Styles.Series)line, xValues, yValues, convFactors, filterActive, filter);
            }
            catch (Exception ex) {
                MessageBox.Show("Exception: " + ex.ToString());
                MessagePublisher.publish(new AquaChartingException("Viewer.TaoPlotView.ErrorSettingSeriesValues", ex.Message));
            }
        }

        /// <summary>
        /// Fills a bar, builds its palette, then refreshes. Exceptions other than chart errors are
        /// not caught here and reach the caller.
        /// </summary>
        private void SetSerieValues(Steema.TeeChart.Styles.Bar bar, object[] xValues, object[] yValues, object[] convFactors, bool filterActive, double filter) {
            this.SetSerieValues((Steema.TeeChart.Styles.Series)bar, xValues, yValues, convFactors, filterActive, filter);
            this.AddColorPalette(bar);

            this.tChart.Refresh();
        }

        /// <summary>
        /// For a piece schema, switches the legend to palette style and stores one color per point.
        /// Each point starts with the bar's color and takes the color of the first month entry that
        /// matches its date. For any other schema, the legend settings are restored from the plot
        /// settings.
        /// </summary>
        private void AddColorPalette(Steema.TeeChart.Styles.Bar bar) {
            if ((m_plot.PlotSettings.BarColorSchema != null) && (m_plot.PlotSettings.BarColorSchema.GetColorSchemaType() == ColorSchemaType.PIECESCHEMA)) {
                
                this.tChart.Legend.LegendStyle = LegendStyles.Palette;

                Color[] colors = new Color[bar.XValues.Count];
                for (int i = 0; i < bar.XValues.Count; i++) {
                    colors[i] = bar.Color;
                    DateTime date = bar.XValues.AsDateTime(i);
                    foreach (MonthColor mc in m_plot.PlotSettings.BarColorSchema.MonthList) {
                        if (mc.CompareTo(date)) {
                            colors[i] = mc.color;
                            break;
                        }
                    }
                }
                // The stored array is replaced when the bar already has one, as happens when a bar
                // is filled again.
                if (m_colorPalettes.ContainsKey(bar.GetHashCode())) {
                    m_colorPalettes[bar.GetHashCode()] = colors;
                }
                else {
                    m_colorPalettes.Add(bar.GetHashCode(), colors);
                }
            }
            else {
                this.SetLegendSettings(this.m_plot.PlotSettings);
            }
        }

        /// <summary>
        /// Shared point filler for lines and bars. Rows whose x or y is DBNull are skipped, the y
        /// value is multiplied by the row's conversion factor when one exists, and the filter rule
        /// of AddErrorLine is applied. X values must be DateTime and y values doubles; only chart
        /// errors are caught and published here.
        /// </summary>
        private void SetSerieValues(Steema.TeeChart.Styles.Series series, object[] xValues, object[] yValues, object[] convFactors, bool filterActive, double filter) {

            try {
                double previousValue = Double.NaN;
                int pos = 0;
                for (int i = 0; i < xValues.Length; i++) {
                    if (xValues[i].GetType() != typeof(System.DBNull) && (yValues[i].GetType() != typeof(System.DBNull))) {
                        double value = (double)yValues[i];
                        if (convFactors != null && convFactors[i].GetType() != typeof(System.DBNull)) {
                            value = (double)yValues[i] * (double)convFactors[i];
                        }

                        bool first = Double.IsNaN(previousValue);
                        if ((!filterActive) || (filterActive && ((first) || (!first && Math.Abs(value - previousValue) > filter)))) {
                            series.Add((DateTime)xValues[i], value);
                            
                            previousValue = value;
                            pos++;
                        }
                    }
                }
            }
            catch (AquaChartingException ex) {
                MessagePublisher.publish(ex);
            }
        }

        /// <summary>
        /// Settings per series, keyed by the series key string or a line id, with ISeriesSettings
        /// values. The setter replaces the whole table, as UpdatePlotSettings does when the series
        /// type changes.
        /// </summary>
        public Hashtable SeriesSettings {
            get { return this.seriesSettings; }
            set { this.seriesSettings = value; }
        }

        /// <summary>
        /// Forwards dialog changes for lineToWorkOn to the host with the template id and the series
        /// key; nothing is applied here.
        /// </summary>
        private void frmSettings_OnApplySeriesChanges(ISeriesSettings sett, bool applyToAll) {
            TaoPlotSeries tplotSeries = GetTaoPlotSeriesFromLists(lineToWorkOn.GetHashCode());
            if (OnSeriesSettingsChanged != null) {
                OnSeriesSettingsChanged(PlotId, tplotSeries.Key, sett,applyToAll);
            }
        }

        /// <summary>
        /// Adapter for the range dialog's apply event; it passes applyToAll false.
        /// </summary>
        private void frmSeriesSettings_OnApplySeriesChanges(SeriesSettings sett) {
            this.frmSettings_OnApplySeriesChanges(sett, false);
        }

        /// <summary>
        /// Shows the FormAddPlotLine form and if ok, creates the
        /// corresponding line.
        /// </summary>
        /// <exception cref="AquaChartingException"></exception>
        public void ShowAddLineForm() {
            try {
                // Needs at least one data series, because lines are built from a source series;
                // the dialog lists the series keys.
                if (this.seriesList.Count > 0) {
                    string[] seriesNames = new string[this.seriesList.Count];
                    int pos = 0;
                    foreach (TaoPlotSeries plotSerie in this.seriesList) {
                        seriesNames[pos] = plotSerie.Key;
                        pos++;
                    }
                    FormAddPlotLine line = new FormAddPlotLine(seriesNames);
                    bool flag = true;
                    // The dialog reopens until the user cancels or gives a name that no MCL line
                    // or template line uses.
                    while (flag) {
                        if (line.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
                            PlotLine plotLine = line.result;
                            if (!VerifyLineNameExist(plotLine.LineId)) {
                                flag = false;
                                for (int i = 0; i < plotLine.LineSettings.GetIntervalsCount(); i++)
                                {
                                        // A new line starts visible with markers on every
                                        // interval, whatever the dialog set.
                                        plotLine.LineSettings.GetSettings(i).LineVisible = true;
                                        plotLine.LineSettings.GetSettings(i).MarkerVisible = true;
                                }
                                // Only the template is changed; the line is drawn the next time
                                // DrawLines runs.
                                CreatePlotTemplateLine(this.m_plot, plotLine);
                                if (OnPlotLineAdded != null) {
                                    OnPlotLineAdded();
                                }
                            }
                            else {
                                MessagePublisher.publishInformation("viewer.taoPlotView.LineNameExist");
                            }
                        }
                        else {
                            flag = false;
                        }
                    }
                }
                else {
                    MessagePublisher.publishInformation("viewer.taoPlotView.NoSeriesToPlotALine");
                }
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorShowAddLineForm", ex.Message);
            }
        }

        /// <summary>
        /// Checks the name against MCL line ids and, when the template has settings entries,
        /// against template line ids, comparing exactly.
        /// </summary>
        private bool VerifyLineNameExist(string name) {
            IList MCLLines = PlotLine.GetMCLLines(this.m_plot.PlotTemplate);
            foreach (MCLLine MCLLine in MCLLines) {
                if (MCLLine.LineId.Equals(name)) {
                    return true;
                }
            }
            if (this.m_plot.PlotTemplate.HasAoSeriesSettings()) {
                MCLLines = PlotLine.GetPlotTemplateLines(this.m_plot);
                foreach (PlotLine MCLLine in MCLLines) {
                    if (MCLLine.LineId.Equals(name)) {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the first derived line whose key starts with lineId. With lineId "Std" and keys
        /// "StdA" and "StdB", only "StdA" goes. lineToWorkOn is left pointing at the removed
        /// series, and errors are published instead of thrown.
        /// </summary>
        public void RemoveLine(string lineId) {
            try {
                for (int i = 0; i < this.lines.Count; i++) {
                    if (((TaoPlotSeries)this.lines[i]).Key.Length >= lineId.Length) {
                        string str = ((TaoPlotSeries)this.lines[i]).Key.Substring(0, lineId.Length);
                        if (str.Equals(lineId)) {
                            this.lineToWorkOn = ((TaoPlotSeries)this.lines[i]).series;
                            this.RemoveLine(this.lineToWorkOn);
                            // Setting i to Count ends the loop right after the removal, before the
                            // shortened list is indexed again.
                            i = this.lines.Count;
                        }
                    }
                }
            }
            catch (AquaChartingException ex) {
                MessagePublisher.publish(ex);
            }
            catch (Exception ex) {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorRemovingLine", ex.Message));
            }
        }

        /// <summary>
        /// Removes a derived line from the template and then from the chart. It tries the source
        /// schema first and falls back to the template lines only when no source column matched.
        /// </summary>
        private void RemoveLine(Steema.TeeChart.Styles.Series line) {
            if (!this.removeMCLLineFromPlotTemplate(line)) {
                this.removeLineFromPlotTemplate(line);
            }
            // lines holds TaoPlotSeries, so the entry that wraps this chart series is removed.
            this.lines.Remove(GetTaoPlotSeriesFromLists(line.GetHashCode()));
            this.tChart.Series.Remove(line);
        }

        /// <summary>
        /// Opens the general dialog for the derived line in lineToWorkOn. It looks up the template
        /// line by exact key and the MCL line by key prefix; when both exist, the MCL line wins. An
        /// MCL line without settings gets defaults first.
        /// </summary>
        private void EditLineSettings() {
            PlotLine plotLine = null;
            bool isMCLLine = false;
            TaoPlotSeries serie = GetTaoPlotSeriesFromLists(this.lineToWorkOn.GetHashCode());
            foreach (PlotLine line in GetPlotTemplateLines(m_plot)) {
                if (line.LineId.Equals(serie.Key)) {
                    plotLine = line;
                    break;
                }
            }
            MCLLine mclLine = GetMCLLine(serie.Key);
            if (mclLine != null) {
                if (mclLine.LineSettings == null) {
                    mclLine.LineSettings = new SeriesSettings(new IntervalSettings(true));
                }
                plotLine = mclLine;
                isMCLLine = true;
            }
            if (plotLine != null) {
                FrmGeneralSeriesSettings seriesSettingsForm = new FrmGeneralSeriesSettings(plotLine.LineSettings, false);
                if (isMCLLine) {
                    // The dialog's apply event is routed to the MCL or the template-line handler,
                    // depending on where the line was found.
                    seriesSettingsForm.OnApplyMCLLineChanges += new FrmAbstractSeriesSettings.OnApplyMCLLineChangesEvent(this.frmSettings_OnApplyMCLLineChanges);
                }
                else {
                    seriesSettingsForm.OnApplyPlotLineChanges += new FrmAbstractSeriesSettings.OnApplyPlotLineChangesEvent(this.frmSettings_OnApplyPlotLineChanges);
                }
                seriesSettingsForm.ShowDialog(this);
            }

        }

        /// <summary>
        /// Opens the range dialog for a derived line. A template line is looked up by exact key
        /// first; its open-ended limits are replaced by the series' Y range in the stored settings
        /// before the dialog opens.
        /// </summary>
        private void EditLineRanges() {
            TaoPlotSeries serie = GetTaoPlotSeriesFromLists(this.lineToWorkOn.GetHashCode());
            foreach (PlotLine line in GetPlotTemplateLines(m_plot)) {
                if (line.LineId.Equals(serie.Key)) {
                    for(int i=0;i<line.LineSettings.GetIntervalsCount();i++) {
                        // adjust to the max/min of the serie but don't change the dialog value
                        if(line.LineSettings.GetSettings(i).MinValue == double.MinValue) {
                            line.LineSettings.GetSettings(i).MinValue = lineToWorkOn.MinYValue();
                        }
                        if(line.LineSettings.GetSettings(i).MaxValue == double.MaxValue) {
                            line.LineSettings.GetSettings(i).MaxValue = lineToWorkOn.MaxYValue();
                        }
                    }
                    FrmSeriesSettings seriesSettingsForm = new FrmSeriesSettings(line.LineSettings, lineToWorkOn.YValues.Minimum, lineToWorkOn.YValues.Maximum);
                    seriesSettingsForm.OnApplyPlotLineChanges += new FrmSeriesSettings.OnApplyPlotLineChangesEvent(this.frmLineSettings_OnApplyPlotLineChanges);
                    seriesSettingsForm.ShowDialog(this);                    
                    return;
                }
            }
            // MCL lines are looked up by title. The dialog is given the Y minimum and maximum as
            // the value range.
            MCLLine mclLine = GetMCLLine(lineToWorkOn.Title);
            if (mclLine != null) {
                SeriesSettings settings;
                if (mclLine.LineSettings == null) {
                    settings = new SeriesSettings(new IntervalSettings(true));
                }
                else {
                    settings = mclLine.LineSettings;
                }
                
                FrmSeriesSettings seriesSettingsForm = new FrmSeriesSettings(settings, lineToWorkOn.YValues.Minimum, lineToWorkOn.YValues.Maximum);
                seriesSettingsForm.OnApplyMCLLineChanges += new FrmSeriesSettings.OnApplyMCLLineChangesEvent(this.frmLineSettings_OnApplyMCLLineChanges);
                seriesSettingsForm.ShowDialog(this);
            }
        }

        /// <summary>
        /// removes a MCL line from the plot template
        /// when the line correspond to one of the series
        /// used in the generation of the plot
        /// </summary>
        /// <param name="s">series to remove</param>
        /// <returns></returns>
        private bool removeMCLLineFromPlotTemplate(Steema.TeeChart.Styles.Series s) {
            // Removes an MCL line from the template by dropping its source column's caption and
            // its mapping to the standard target column. The caption is compared with the series
            // key cut to the caption's length, so caption "Std" matches key "StdA". Returns true
            // on the first match, and false when no column matches.
            TaoPlotSeries serie = GetTaoPlotSeriesFromLists(s.GetHashCode());
            // search the series to be deleted in the Plot Template source schema
            for (int i = 0; i < this.m_plot.PlotTemplate.AoSrcSchema.AoColumnCount; i++) {
                try {
                    string seriesName = this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).Caption.ToString();
                    string lineName = serie.Key;
                    // When the caption is longer than the key, the whole key is compared instead.
                    if (seriesName.Length < serie.Key.Length) {
                        lineName = serie.Key.Substring(0, seriesName.Length);
                    }
                    // Any exception raised for a column is swallowed and the scan continues with
                    // the next one.
                    if (lineName.Equals(seriesName)) {
                        // serie found, remove the caption attribute
                        this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).RemoveCaption();
                        // remove the mapping to the serie tag
                        String tgtColName = this.m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.tgtStdIdx).Name.ToString();
                        for (int j = 0; j < this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).MapToCount; j++) {
                            if (this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).GetMapToAt(j).TgtName.ToString().Equals(tgtColName)) {
                                this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).RemoveMapToAt(j);
                            }
                        }
                        return true;
                    }
                }
                catch (Exception) {
                }
            }
            return false;
        }

        /// <summary>
        /// removes a non MCL Line line from the plot template
        /// </summary>
        /// <param name="s">series to remove</param>
        /// <returns></returns>
        private bool removeLineFromPlotTemplate(Steema.TeeChart.Styles.Series s) {
            // Removes a template line from the template's line container using its drawn key.
            // Returns false when the template has no such container.
            if (m_plot == null) {
                throw new System.NullReferenceException("TaoPlotTemplate instance in TAoPlotView is null!!");
            }
            if (m_plot.PlotTemplate.HasAoSeriesSettings()) {
                foreach (TAoSeriesSettings lSettings in m_plot.PlotTemplate.MyAoSeriesSettingss) {
                    if (lSettings.Id.ToString().Equals("PlotTemplate_Lines")) {
                        TaoPlotSeries serie = GetTaoPlotSeriesFromLists(s.GetHashCode());
                        return PlotLine.RemoveMCLLineSettings(lSettings, serie.Key);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the MCL line for a line id. MCL lines are source columns mapped to the standard
        /// target column, and their caption is the line id or its prefix. A mapped column without a
        /// caption throws; that exception is caught by the outer handler and rethrown under the
        /// ErrorGettingMCLines key.
        /// </summary>
        public MCLLine GetMCLLine(string lineId) {
            try {
                string tgtColumnName = this.m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.tgtStdIdx).Name.ToString();
                for (int i = 0; i < this.m_plot.PlotTemplate.AoSrcSchema.AoColumnCount; i++) {
                    for (int j = 0; j < this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).MapToCount; j++) {
                        if (this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).GetMapToAt(j).TgtName.ToString().Equals(tgtColumnName)) {
                            if (this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).HasCaption()) {
                                // A line id shorter than the caption cannot start with it, so the
                                // column is skipped.
                                if (lineId.Length < this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).Caption.Value.Length) {
                                    continue;
                                }
                                string subString = lineId.Substring(0, this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).Caption.ToString().Length);
                                if (this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).Caption.ToString().Equals(subString)) {
                                    // The returned line uses the caption as its id, the column
                                    // name as its data column, and whatever settings the template
                                    // stores (possibly null).
                                    return new MCLLine(subString, this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).Name.ToString(), PlotLine.GetMCLLineSettings(this.m_plot.PlotTemplate, subString));
                                }
                            }
                            else {
                                throw new AquaChartingException("viewer.TAoPlotViewer.StandardColumnCanNotEmpty");
                            }
                        }
                    }
                }
                return null;
            }
            catch (Exception ex) {
                throw new AquaChartingException("viewer.TAoPlotViewer.ErrorGettingMCLines", ex.Message);
            }
        }

        /// <summary>
        /// Returns every template line stored in the line container, or an empty list when there is
        /// none.
        /// </summary>
        public static IList GetPlotTemplateLines(TAoPlot m_Plot) {
            if (m_Plot == null) {
                throw new System.NullReferenceException("TaoPlotTemplate instance in TAoPlotView is null!!");
            }
            if (m_Plot.PlotTemplate.HasAoSeriesSettings()) {
                foreach (TAoSeriesSettings lSettings in m_Plot.PlotTemplate.MyAoSeriesSettingss) {
                    if (lSettings.Id.ToString().Equals("PlotTemplate_Lines")) {
                        return PlotLine.GetPlotTemplateLines(lSettings);
                    }
                }
            }
            return new ArrayList();
        }

        /// <summary>
        /// Same as GetPlotTemplateLines, but reads the container that holds MCL line settings.
        /// </summary>
        public static IList GetPlotMCLines(TAoPlot m_Plot) {
            if (m_Plot == null) {
                throw new System.NullReferenceException("TaoPlotTemplate instance in TAoPlotView is null!!");
            }
            if (m_Plot.PlotTemplate.HasAoSeriesSettings()) {
                foreach (TAoSeriesSettings lSettings in m_Plot.PlotTemplate.MyAoSeriesSettingss) {
                    if (lSettings.Id.ToString().Equals("MCL_LineSettings")) {
                        return PlotLine.GetPlotTemplateLines(lSettings);
                    }
                }
            }
            return new ArrayList();
        }

        /// <summary>
        /// Public counterpart of the MCL dialog handler: it stores the settings on the line found
        /// by id and raises the change event.
        /// </summary>
        public void ApplyMCLLineChanges(SeriesSettings sett, string LineID) {
            try {
                MCLLine line = this.GetMCLLine(LineID);
                if (line != null) {
                    line.LineSettings = sett;
                    CreateMCLLineSettings(line);
                    if (this.OnPlotLineSettingsChanged != null) {
                        this.OnPlotLineSettingsChanged(m_plot.Name,LineID, sett, false);
                    }
                }
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorApplyMCLLineChanges", ex.Message);
            }
        }

        /// <summary>
        /// Public counterpart of the template-line dialog handler. It stores a clone of the
        /// settings on the first line with this id; an unknown id does nothing.
        /// </summary>
        public void ApplyPlotLineChanges(SeriesSettings sett, string LineID) {
            try {
                foreach (PlotLine plotLine in GetPlotTemplateLines(m_plot)) {
                    if (plotLine.LineId.Equals(LineID)) {
                        plotLine.LineSettings = (SeriesSettings)sett.Clone();
                        this.CreatePlotTemplateLine(this.m_plot, plotLine);
                        if (this.OnPlotLineSettingsChanged != null) {
                            this.OnPlotLineSettingsChanged(m_plot.Name, plotLine.LineId, plotLine.LineSettings, false);
                        }
                        return;
                    }
                }
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorApplyPlotLineChanges", ex.Message);
            }
        }

        /// <summary>
        /// method to modify the tao plot template. Creates a new plot template line
        /// </summary>
        private void CreatePlotTemplateLine(TAoPlot m_plot, PlotLine line) {
            // Finds or creates the template's line container and hands the line to
            // PlotLine.CreatePlotTemplateLines. The parameter hides the field of the same name.
            try {
                TAoSeriesSettings lSettings = new TAoSeriesSettings();
                if (!m_plot.PlotTemplate.HasAoSeriesSettings()) {
                    lSettings.AddId(new Altova.Types.SchemaString("PlotTemplate_Lines"));
                    m_plot.PlotTemplate.AddAoSeriesSettings(lSettings);
                }
                else {
                    bool found = false;
                    foreach (TAoSeriesSettings tset in m_plot.PlotTemplate.MyAoSeriesSettingss) {
                        if (tset.Id.ToString().Equals("PlotTemplate_Lines")) {
                            lSettings = tset;
                            found = true;
                            break;
                        }
                    }
                    if (!found) {
                        lSettings.AddId(new Altova.Types.SchemaString("PlotTemplate_Lines"));
                        m_plot.PlotTemplate.AddAoSeriesSettings(lSettings);
                    }
                }
                PlotLine.CreatePlotTemplateLines(lSettings, line);
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorCreatePlotTemplateLine", ex.Message);
            }
        }

        /// <summary>
        /// method to modify the tao plot template. Replaces a plot template line
        /// </summary>
        private void ReplacePlotTemplateLine(TAoPlot m_plot, PlotLine line) {
            // Writes a line into the existing line container. If there is no container, the line
            // goes into a new entry that is never added to the template.
            try {
                TAoSeriesSettings lSettings = new TAoSeriesSettings();
                for (int i = 0; i < m_plot.PlotTemplate.GetAoSeriesSettingsCount(); i++) {
                    if (m_plot.PlotTemplate.GetAoSeriesSettingsAt(i).Id.ToString().Equals("PlotTemplate_Lines")) {
                        lSettings = m_plot.PlotTemplate.GetAoSeriesSettingsAt(i);
                        // Setting i to the count stops the scan at the first container.
                        i = m_plot.PlotTemplate.GetAoSeriesSettingsCount();
                    }
                }
                PlotLine.CreatePlotTemplateLines(lSettings, line);
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorReplacePlotTemplateLine", ex.Message);
            }
        }

        /// <summary>
        /// method that registers the new MCL line as a AoSeriesSettings within the
        /// plot template
        /// </summary>
        /// <param name="line">MCL line to be created</param>
        private void CreateMCLLineSettings(MCLLine line) {
            // Finds or creates the template's MCL container and hands the line to
            // PlotLine.CreateMCLLineSettings.
            try {
                TAoSeriesSettings lSettings = new TAoSeriesSettings();
                if (!m_plot.PlotTemplate.HasAoSeriesSettings()) {
                    lSettings.AddId(new Altova.Types.SchemaString("MCL_LineSettings"));
                    m_plot.PlotTemplate.AddAoSeriesSettings(lSettings);
                }
                else {
                    bool found = false;
                    foreach (TAoSeriesSettings tset in m_plot.PlotTemplate.MyAoSeriesSettingss) {
                        if (tset.Id.ToString().Equals("MCL_LineSettings")) {
                            lSettings = tset;
                            found = true;
                            break;
                        }
                    }
                    if (!found) {
                        lSettings.AddId(new Altova.Types.SchemaString("MCL_LineSettings"));
                        m_plot.PlotTemplate.AddAoSeriesSettings(lSettings);
                    }
                }
                PlotLine.CreateMCLLineSettings(lSettings, line);
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorCreateMCLLineSettings", ex.Message);
            }
        }

        /// <summary>
        /// Removes a MCL Line from the plot
        /// </summary>
        /// <param name="lineId">Line Identifier</param>
        /// <returns>true if successfull, false otherwise</returns>
        private bool RemoveMCLLineSettings(string lineId) {
            // Looks for the settings entry with the id compared below and removes lineId from it.
            // Returns false when there is no such entry.
            try {
                if (m_plot == null) {
                    throw new System.NullReferenceException("TaoPlotTemplate instance in TAoPlotView is null!!");
                }
                if (m_plot.PlotTemplate.HasAoSeriesSettings()) {
                    foreach (TAoSeriesSettings lSettings in m_plot.PlotTemplate.MyAoSeriesSettingss) {
                        if (lSettings.Id.ToString().Equals("MCL_LineSttings")) {
                            return PlotLine.RemoveMCLLineSettings(lSettings, lineId);
                        }
                    }
                }
                return false;
            }
            catch (AquaChartingException exc) {
                throw exc;
            }
            catch (Exception exc) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorRemoveMCLLineSettings", exc.Message);
            }
        }

        /// <summary>
        /// Removes a Plot template Line from the plot
        /// </summary>
        /// <param name="lineId">Line Identifier</param>
        /// <returns>true if successfull, false otherwise</returns>
        public static bool RemovePlotTemplateLine(string lineId, TAoPlot m_plot) {
            // Static form used without a view: removes lineId from the plot's line container.
            try {
                if (m_plot == null) {
                    throw new System.NullReferenceException("TaoPlotTemplate instance in TAoPlotView is null!!");
                }
                if (m_plot.PlotTemplate.HasAoSeriesSettings()) {
                    foreach (TAoSeriesSettings lSettings in m_plot.PlotTemplate.MyAoSeriesSettingss) {
                        if (lSettings.Id.ToString().Equals("PlotTemplate_Lines")) {
                            return PlotLine.RemoveMCLLineSettings(lSettings, lineId);
                        }
                    }
                }
                return false;
            }
            catch (AquaChartingException exc) {
                throw exc;
            }
            catch (Exception exc) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorRemovePlotTemplateLine", exc.Message);
            }
        }

        /// <summary>
        /// This clears all the Lines, both MCL and from plotLines
        /// </summary>
        public void ClearLines() {
            // Removes every derived line from the chart and from lines; the template and the data
            // series are left untouched.
            try {
                if (m_plot == null) {
                    throw new System.NullReferenceException("TaoPlotTemplate instance in TAoPlotView is null!!");
                }
                while (this.lines.Count > 0) {
                    // Index 0 is always removed, so the loop ends once the list is empty.
                    this.tChart.Series.Remove(((TaoPlotSeries)this.lines[0]).series);
                    this.lines.RemoveAt(0);
                }
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorClearLines", ex.Message);
            }
        }

        /// <summary>
        /// Method to adjust the TChart to the new settings adn update plot.
        /// </summary>
        public void DrawLines() {
            // Draws every template line over the current data series. Each call adds new chart
            // lines, which is why UpdatePlotSettings clears the chart first. Best-fit lines are
            // drawn for every data series whose key matches their source; any other line is
            // treated as a formula line and drawn once, for the first matching series.
            try {
            if (m_plot == null) {
                throw new System.NullReferenceException("TaoPlotTemplate instance in TAoPlotView is null!!");
            }
            IList PlotTemplateLines = GetPlotTemplateLines(m_plot);
            double[] resultValues;
            object[] xValues;
            object[] yValues;

            foreach (PlotLine line in PlotTemplateLines) {
                if (line.GetType() == typeof(BestFitLine)) {
                    foreach (TaoPlotSeries serie in this.seriesList) {
                        if (((BestFitLine)line).SourceSeries.Equals(serie.Key)) {
                            // A best-fit line stays bound to its source series, so TeeChart
                            // recomputes it from that data.
                            AddBestFitLine((BestFitLine)line, serie.series);
                        }
                    }
                }
                else {
                    foreach (TaoPlotSeries serie in this.seriesList) {
                        if (((FormulaLine)line).SourceSeriesId.Equals(serie.Key)) {
                            // The formula gets the source Y values and the left axis' current
                            // maximum and minimum, so its result depends on the axis range at call
                            // time.
                            resultValues = ((FormulaLine)line).Calculate(serie.series.YValues.Value,
                                tChart.Axes.Left.MaxYValue, tChart.Axes.Left.MinYValue);

                            xValues = new Object[serie.series.XValues.Count];
                            yValues = new Object[serie.series.XValues.Count];

                            for (int i = 0; i < serie.series.XValues.Count; i++) {
                                xValues[i] = serie.series.XValues.AsDateTime(i);
                                // resultValues must hold at least one value per source point.
                                yValues[i] = resultValues[i];
                            }
                            Steema.TeeChart.Styles.Line newLine = AddLine(xValues, yValues, line.LineId, line.LineSettings, null);
                            newLine.XValues.DateTime = true;

                            break;
                        }
                    }
                }
            }
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorDrawLines", ex.Message);
            }
        }

        /// <summary>
        /// Reads the target units column: caption, coefficient, and unit category, power and id.
        /// The fields are reset first, so values from an earlier call do not carry over; without a
        /// coefficient, useCoef becomes false.
        /// </summary>
        private void GetUnitsTo_Details() {

            tgt_YaxConverter = m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.tgtYaxConvIdx).Name.ToString();

            unitCaption = "";
            useCoef = true;
            unitCoefficient = 1;
            categoryTo = "";
            powerTo = "";
            idTo = "";

            if (m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.tgtUnitsIdx).HasDescription()) {
                unitCaption = m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.tgtUnitsIdx).Description.ToString();
            }

            if(m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.tgtUnitsIdx).HasCoefficient()) {
                unitCoefficient = m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.tgtUnitsIdx).Coefficient.DoubleValue();
            }
            else {
                useCoef = false;
            }

            if (m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.tgtUnitsIdx).HasCategories()) {
                categoryTo = m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.tgtUnitsIdx).Categories.ToString();
            }
            if (m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.tgtUnitsIdx).HasPowers()) {
                powerTo = m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.tgtUnitsIdx).Powers.Value;
            }
            if (m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.tgtUnitsIdx).HasIds()) {
                idTo = m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.tgtUnitsIdx).Ids.Value;
            }
        }

        /// <summary>
        /// Reads the unit category, power and id of source column i; a missing property stays
        /// empty.
        /// </summary>
        private void GetUnitsFrom_Details(int i) {
            categoryFrom = "";
            powerFrom = "";
            idFrom = "";
            if (m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).HasCategories()) {
                categoryFrom = m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).Categories.Value;
            }
            if (m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).HasPowers()) {
                powerFrom = m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).Powers.Value;
            }
            if (m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).HasIds()) {
                idFrom = m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).Ids.Value;
            }
        }

        /// <summary>
        /// Builds one conversion factor per row. A converter column wins, giving each row its own
        /// factor; otherwise the target's coefficient is used for every row, for example 1000
        /// turning 0.5 into 500. Without a coefficient, a unit-converter factor is used when both
        /// sides are fully described and share a category, and 1 otherwise.
        /// </summary>
        private object[] GetConversionFactorsArray(object[] xValues, TAoMultiField seriesGroupKey) {
            object[] convFactors = null;
            if (!src_YaxConverter.Equals("")) {
                convFactors = m_plot.GetData(plotGroupKey, seriesGroupKey, this.src_YaxConverter);
            }
            else {
                if (useCoef) {
                    convFactors = new Object[xValues.Length];
                    // Only the length of xValues is used here, so it must not be null.
                    for (int j = 0; j < xValues.Length; j++) {
                        convFactors[j] = unitCoefficient;
                    }
                }
                else {
                    // get coefficient for conversion
                    double factor = 1;
                    bool proceed = true;
                    if (categoryFrom.Equals("") || powerFrom.Equals("") || idFrom.Equals("")) {
                        proceed = false;
                    }
                    if (categoryTo.Equals("") || powerTo.Equals("") || idTo.Equals("")) {
                        proceed = false;
                    }

                    // A conversion between different categories is not attempted; the factor stays
                    // 1.
                    if (proceed && categoryFrom.Equals(categoryTo)) {
                        Telnetia.Aoc.Units.UnitConverter.TE_Units units1 = new Telnetia.Aoc.Units.UnitConverter.TE_Units(categoryFrom, powerFrom, idFrom);
                        Telnetia.Aoc.Units.UnitConverter.TE_Units units2 = new Telnetia.Aoc.Units.UnitConverter.TE_Units(categoryTo, powerTo, idTo);
                        factor = Telnetia.Aoc.Units.UnitConverter.ConvertUnitsCoefficient(units1, units2);
                    }

                    convFactors = new Object[xValues.Length];
                    for (int j = 0; j < xValues.Length; j++) {
                        convFactors[j] = factor;
                    }
                }
            }

            return convFactors;
        }

        /// <summary>
        /// Function to plot all the MCL lines
        /// </summary>
        public void DrawMCLLines() {
            // Draws the standard (MCL) lines for every series group of the current plot group. It
            // resolves the x, y and converter source columns and collects every source column
            // mapped to the standard target as an MCL line. Each such line is then drawn once per
            // series group, filtered on that group's own y values.
            try {
                if (!m_plot.PlotTemplate.HasAoSrcSchema()) {
                    return;
                }
                if (m_plot == null) {
                    throw new System.NullReferenceException("TaoPlotTemplate instance in TAoPlotView is null!!");
                }
                string standardTgtName = this.m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.tgtStdIdx).Name.ToString();

                string xTgtColumnName = this.m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.xTgtIdx).Name.ToString();
                string yTgtColumnName = this.m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.yTgtIdx).Name.ToString();
                // Target units are read before the scan so that the converter name compared below
                // is known.
                this.GetUnitsTo_Details();

                string xTgtColumnNameSrc = "";
                string yTgtColumnNameSrc = "";
                // Cleared so a converter found by an earlier draw is not reused.
                src_YaxConverter = "";

                bool checkUnits = false;

                ArrayList stdLines = new System.Collections.ArrayList();

                for (int j = 0; j < this.m_plot.PlotTemplate.AoSrcSchema.AoColumnCount; j++) {
                    for (int k = 0; k < this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).MapToCount; k++) {
                        if (this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).GetMapToAt(k).TgtName.ToString().Equals(xTgtColumnName)) {
                            xTgtColumnNameSrc = this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).Name.ToString();
                        }
                        if (this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).GetMapToAt(k).TgtName.ToString().Equals(yTgtColumnName)) {
                            yTgtColumnNameSrc = this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).Name.ToString();
                        }
                        if (this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).GetMapToAt(k).TgtName.ToString().Equals(tgt_YaxConverter)) {
                            src_YaxConverter = this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).Name.ToString();
                        }

                        if (this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).GetMapToAt(k).TgtName.ToString().Equals(standardTgtName)) {
                            checkUnits = true;
                            MCLLine line = GetMCLLine(this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).Caption.Value);
                            // Units are taken from the standard column that is mapped; when
                            // several are mapped, the last one wins.
                            stdLines.Add(line);

                            GetUnitsFrom_Details(j);
                        }
                    }
                }
                // The flag is raised only if at least one standard column is mapped.
                if (src_YaxConverter.Equals("") && !useCoef && !categoryTo.Equals("") && !categoryFrom.Equals(categoryTo)) {
                    if (checkUnits) {
                        HasDifferentCategories = true;
                    }
                }


                TAoPlotGroup plotGroup = null;
                // There is no break, so the last group whose key matches is used; a null
                // plotGroupKey matches none and nothing is drawn.
                for (int i = 0; i < m_plot.PlotData.PlotGroupCollection.Count; i++) {
                    if (plotGroupKey != null) {
                        if (m_plot.PlotData.PlotGroupCollection[i].PlotKey.CompareTo(plotGroupKey) == 0) {
                            plotGroup = m_plot.PlotData.PlotGroupCollection[i];
                        }
                    }
                }

                int count = plotGroup == null ? 0 : plotGroup.SeriesCollection.Count;
                for (int i = 0; i < count; i++) {
                    TAoSeriesGroup seriesGroup = plotGroup.SeriesCollection[i];
                    object[] xColumn = m_plot.GetData(plotGroupKey, seriesGroup.SeriesKey, xTgtColumnNameSrc);
                    object[] yColumn = m_plot.GetData(plotGroupKey, seriesGroup.SeriesKey, yTgtColumnNameSrc);

                    object[] convFactors = GetConversionFactorsArray(xColumn, seriesGroup.SeriesKey);

                    if (xColumn != null) {
                        foreach (MCLLine line in stdLines) {
                            object[] stdColumn = m_plot.GetData(plotGroupKey, seriesGroup.SeriesKey, line.ColumnName);

                            // A line without stored settings gets a visible yellow default, which
                            // is saved to the template once.
                            if (line.LineSettings == null) {
                                line.LineSettings = new SeriesSettings(new IntervalSettings(true));
                                line.LineSettings.GetSettings(0).LineVisible = true;
                                line.LineSettings.GetSettings(0).LineColor = System.Drawing.Color.Yellow;
                                CreateMCLLineSettings(line);
                            }
                            AddStdLine(xColumn, yColumn, stdColumn, line.LineId, seriesGroup.SeriesKey.ToString(), line.LineSettings, convFactors,m_plot.PlotSettings.FilterActive,M_Plot.PlotSettings.Filter);
                        }
                    }
                    else {
                        throw new AquaChartingException("viewer.TAoPlotViewer.NoAoColumnData", xTgtColumnNameSrc, "Error in TaoPlotView Class, DrawSeries method, line");
                    }
                }
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
			catch (Exception ex) {
				throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorDrawMCLLines", ex.Message);
            }
        }

        /// <summary>
        ///  Adds a best Fit Line
        /// </summary>
        /// <param name="line"></param>  
        /// <param name="sourceLine"></param>        
        private Steema.TeeChart.Styles.Line AddBestFitLine(BestFitLine line, Steema.TeeChart.Styles.Series sourceLine) {
            // Adds a moving-average style line computed by TeeChart from a source series. Its type
            // picks the function and its Period sets the window. It is registered in lines with a
            // NaN criteria, so classification colors never apply to it.
            try {
                Steema.TeeChart.Styles.Line newLine = new Line();
                newLine.GetSeriesMark += new Steema.TeeChart.Styles.Series.GetSeriesMarkEventHandler(this.line_GetSeriesMark);
                newLine.GetPointerStyle += new Steema.TeeChart.Styles.CustomPoint.GetPointerStyleEventHandler(this.line_GetPointerStyle);
                newLine.BeforeDrawValues += new PaintChartEventHandler(this.line_BeforeDrawValues);
                newLine.ShowInLegend = true;
                newLine.Depth = 0;
                newLine.Title = line.LineId;
                newLine.XValues.DataMember = "X";
                newLine.YValues.DataMember = "Y";
                // Binding to the source series makes the line follow that series' data instead of
                // holding its own points.
                newLine.DataSource = sourceLine;
                switch (line.Type) {
                    case BestFitType.BOLLINGER:
                        newLine.Function = new StdDeviation();
                        break;
                    case BestFitType.EXPONENTIAL_MOVING_AVERAGE:
                        newLine.Function = new ExpMovAverage();
                        break;
                    case BestFitType.MOVING_AVERAGE:
                        newLine.Function = new MovingAverage();
                        break;
                }
                newLine.Function.Period = line.Period;
				TaoPlotView.SetSeriesSettings((Steema.TeeChart.Styles.Line)newLine, (SeriesSettings)line.LineSettings);
                lines.Add(new TaoPlotSeries(line.LineId, newLine.Title, newLine, Double.NaN));
                newLine.Cursor = System.Windows.Forms.Cursors.Hand;
                tChart.Series.Add(newLine);

                return newLine;
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorAddBestFitLine", ex.Message);
            }
        }

        /// <summary>
        /// Adds a derived line with precomputed points. Rows where x or y is DBNull are skipped,
        /// and each value is scaled by its row factor when one exists. X values that are not
        /// DateTime are converted to doubles. The line is registered in lines under standardName.
        /// </summary>
        private Steema.TeeChart.Styles.Line AddLine(object[] xValues, object[] lineValues, String standardName, SeriesSettings lSettings, object[] convFactors) {
            try {
                Steema.TeeChart.Styles.Line newLine = new Line();
                newLine.GetSeriesMark += new Steema.TeeChart.Styles.Series.GetSeriesMarkEventHandler(this.line_GetSeriesMark);
                newLine.GetPointerStyle += new Steema.TeeChart.Styles.CustomPoint.GetPointerStyleEventHandler(this.line_GetPointerStyle);
                newLine.BeforeDrawValues += new PaintChartEventHandler(this.line_BeforeDrawValues);
                newLine.ShowInLegend = true;
                newLine.Depth = 0;
                newLine.Title = standardName;
                newLine.XValues.DataMember = "X";
                newLine.YValues.DataMember = "Y";
                TaoPlotView.SetSeriesSettings((Steema.TeeChart.Styles.Line)newLine, (SeriesSettings)lSettings);
                lines.Add(new TaoPlotSeries(standardName, newLine.Title, newLine, Double.NaN));


                tChart.Series.Add(newLine);
                for (int i = 0; i < xValues.Length; i++) {
                    if (xValues[i].GetType() != typeof(System.DBNull) && lineValues[i].GetType() != typeof(System.DBNull)) {
                        double value = (double)lineValues[i];
                        if (convFactors != null && convFactors[i].GetType() != typeof(System.DBNull)) {
                            value = (double)lineValues[i] * (double)convFactors[i];
                        }
                        if (xValues[i].GetType() == typeof(DateTime)) {
                            newLine.Add(Convert.ToDateTime(xValues[i]), value);
                        }
                        else {
                            newLine.Add(Convert.ToDouble(xValues[i]), value);
                        }
                    }
                }
                return newLine;
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorAddingLine", ex.Message);
            }
        }

        /// <summary>
        /// Adds one standard line for one series group. Its key is standardName plus the group key,
        /// and the title drops the group key when column names are shown in the legend. Rows are
        /// kept by the same filter rule as the data series, applied to the group's own y values, so
        /// the standard line has the same x points as the data series it belongs to.
        /// </summary>
        private Steema.TeeChart.Styles.Line AddStdLine(object[] xValues, object[] yVals, object[] lineValues, String standardName, string seriesKey, SeriesSettings lSettings, object[] convFactors, bool filterActive, double filter) {
            try {
                Steema.TeeChart.Styles.Line newLine = new Line();
                newLine.GetSeriesMark += new Steema.TeeChart.Styles.Series.GetSeriesMarkEventHandler(this.line_GetSeriesMark);
                newLine.GetPointerStyle += new Steema.TeeChart.Styles.CustomPoint.GetPointerStyleEventHandler(this.line_GetPointerStyle);
                newLine.BeforeDrawValues += new PaintChartEventHandler(this.line_BeforeDrawValues);
                newLine.ShowInLegend = true;
                newLine.Depth = 0;
                if (m_useColNameInLegend) {
                    newLine.Title = standardName;
                }
                else {
                    newLine.Title = standardName + seriesKey;
                }
                newLine.XValues.DataMember = "X";
                newLine.YValues.DataMember = "Y";
                TaoPlotView.SetSeriesSettings((Steema.TeeChart.Styles.Line)newLine, (SeriesSettings)lSettings);

                lines.Add(new TaoPlotSeries(standardName + seriesKey, standardName, newLine, Double.NaN));

                tChart.Series.Add(newLine);
                double previousValue = Double.NaN;
                for (int i = 0; i < xValues.Length; i++) {
                    // A row needs x, standard and y values, since the y value decides the filter.
                    if (xValues[i].GetType() != typeof(System.DBNull) && lineValues[i].GetType() != typeof(System.DBNull) && yVals[i].GetType() != typeof(System.DBNull)) {
                        double lineValue = (double)lineValues[i];
                        double normValue = (double)yVals[i];
                        if (convFactors != null && convFactors[i].GetType() != typeof(System.DBNull)) {
                            normValue = (double)yVals[i] * (double)convFactors[i];
                            lineValue = (double)lineValues[i] * (double)convFactors[i];
                        }
                        // filtering
                        bool first = Double.IsNaN(previousValue);
                        // With filter 0.5, group y values 1.0, 1.2 and 2.0 keep rows 0 and 2,
                        // whatever the standard values are.
                        if ((!filterActive) || (filterActive && ((first) || (!first && Math.Abs(normValue-previousValue) > filter)))) {
                            if (xValues[i].GetType() == typeof(DateTime)) {
                                newLine.Add(Convert.ToDateTime(xValues[i]), lineValue);
                            }
                            else {
                                newLine.Add(Convert.ToDouble(xValues[i]), lineValue);
                            }
                            previousValue = normValue;
                        }
                    }
                }
                return newLine;
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorAddingLine", ex.Message);
            }
        }
        #endregion

        #region DRAW_PLOT

        private void menuItem7_Click(object sender, EventArgs e) {
            CopyToClipBoard();
        }

        /// <summary>
        /// Uses the static viewer, which must be set before this item is clicked.
        /// </summary>
        private void menuItem8_Click(object sender, EventArgs e) {
            m_viewer.ExportPlotPageToImage();
        }

        #endregion
        #region METHODS_FROM_OLDER_VERSION

        /// <summary>
        /// Shared by every instance; set by the owning viewer.
        /// </summary>
        public static Viewer m_viewer;
        #endregion

        /// <summary>
        /// The plot whose template and data this view draws; see M_Plot.
        /// </summary>
        TAoPlot m_plot;
        TAoMultiField plotGroupKey;
        /// <summary>
        /// Data series entries (TaoPlotSeries) created by AddLineSerie and AddBarSerie.
        /// </summary>
        ArrayList seriesList;
        /// <summary>
        /// Derived line entries created by AddLine, AddStdLine and AddBestFitLine.
        /// </summary>
        ArrayList lines;
        public TChart tChart;
        Hashtable seriesSettings;
        /// <summary>
        /// The size and location last applied from the plot settings.
        /// </summary>
        public int regularLocationX, regularLocationY, regularWidth, regularHeight;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.ContextMenu linesContextMenu;
        private System.Windows.Forms.MenuItem mniDeleteLine;
        private System.Windows.Forms.MenuItem mniEditLine;
        private System.Windows.Forms.MenuItem menuItemSeriesSecondAxis;
        private System.Windows.Forms.MenuItem menuItemLinesSecondAxis;
        private System.Windows.Forms.ContextMenu lineSeriesContextMenu;
        private System.Windows.Forms.MenuItem mniAddLine;
        private System.Windows.Forms.MenuItem mniEditRange;
        private System.Windows.Forms.MenuItem mniEditSeries;
        private MenuItem mniEditRangeSettings;
		private ContextMenu contextMenuTeeChart;
        private MenuItem menuItem3;
        private MenuItem menuItem4;
        private MenuItem menuItem5;
        private MenuItem menuItem6;
        private MenuItem menuItem7;
        private MenuItem menuItem8;
        private MenuItem menuItem9;
        private MenuItem menuItem10;
        private MenuItem menuItem11;
        private MenuItem SeriesmenuItemZoom_out;
        private MenuItem SeriesmenuItemMove_plot;
        private MenuItem menuItem14;
        private MenuItem menuItem15;
        private MenuItem LinesmenuItemZoom_out;
        private MenuItem LinesmenuItemmove_plot;
        private MenuItem mniChangeSeriesType;
        private ContextMenu barSeriesContextMenu;
        private MenuItem menuItem16;
        private MenuItem mniChangeSeriesType1;
        private MenuItem mniEditGeneralSettings1;
        private MenuItem mniLineCtxtMenu_ChangeToLine;
        private MenuItem mniLineCtxtMenu_ChangeToBar;
        private MenuItem mniBarCtxtMenu_ChangeToLine;
        private MenuItem mniBarCtxtMenu_ChangeToBar;
        private MenuItem mniMovePlot1;

        /// <summary>
        /// Removes every chart series, including uncertainty series, and empties both lists. The
        /// settings table is kept, so a redraw reuses the stored settings.
        /// </summary>
        public void ClearAll() {
            try {
                this.seriesList.Clear();
                this.lines.Clear();
                this.tChart.Series.Clear();
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorClearAllLines", ex.Message);
            }
        }

        /// <summary>
        /// Setting the plot only resizes and moves the control; nothing is cleared or redrawn.
        /// </summary>
        public TAoPlot M_Plot {
            get { return m_plot; }
            set {
                this.m_plot = value;
                this.Width = m_plot.PlotSettings.PlotSize.Width;
                this.Height = m_plot.PlotSettings.PlotSize.Height;
                this.regularHeight = m_plot.PlotSettings.PlotSize.Height;
                this.regularWidth = m_plot.PlotSettings.PlotSize.Width;
                this.Location = new Point(m_plot.PlotSettings.PlotLocation.X, m_plot.PlotSettings.PlotLocation.Y);
                this.regularLocationX = m_plot.PlotSettings.PlotLocation.X;
                this.regularLocationY = m_plot.PlotSettings.PlotLocation.Y;
            }
        }

        /// <summary>
        /// Template id of the plot; some events carry this, others the plot name.
        /// </summary>
        public string PlotId {
            get {return this.m_plot.PlotTemplate.Id.Value;}
        }
        public TAoMultiField PlotGroupKey {
            get { return this.plotGroupKey; }
            set { this.plotGroupKey = value; }
        }

        /// <summary>
        /// Returns the source column mapped to the x target, meaning the first match. Returns null
        /// when there is no source schema or no mapping.
        /// </summary>
        public string GetDateTimeMappedCol() {
            if (!m_plot.PlotTemplate.HasAoSrcSchema()) {
                return null;
            }
            string xTgtColumnName = this.m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.xTgtIdx).Name.ToString();

            for (int j = 0; j < this.m_plot.PlotTemplate.AoSrcSchema.AoColumnCount; j++) {
                for (int k = 0; k < this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).MapToCount; k++) {
                    if (this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).GetMapToAt(k).TgtName.ToString().Equals(xTgtColumnName)) {
                        return this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).Name.ToString();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Method to adjust the TChart to the new settings adn update plot.
        /// </summary>
        public void DrawSeries(SeriesType chartType) {
            // Draws one data series per series group of the current plot group. It resolves the
            // source columns mapped to the criteria, x, y, detection-limit, uncertainty and
            // converter targets, then fetches each group's data. It substitutes detection-limit
            // values for missing y values, chooses each series' type from its stored settings,
            // adds the series, and saves the settings to the template. Finally it sets the header
            // from the plot title and the group's grouping values.
            try {
                if (!m_plot.PlotTemplate.HasAoSrcSchema()) {
                    return;
                }
                string yCriteriaTgtColumnName = this.m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.tgtCritIdx).Name.ToString();
                string xTgtColumnName = this.m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.xTgtIdx).Name.ToString();
                string yTgtColumnName = this.m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.yTgtIdx).Name.ToString();
                string detectionLimitTgt = this.m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.tgtDetLmtIdx).Name.ToString();
                string detectionLimitUncert = this.m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(TAoStorageFactory.tgtUncertIdx).Name.ToString();

                this.GetUnitsTo_Details();

                string criteria = "";
                string xTgtColumnNameSrc = "";
                string yTgtColumnNameSrc = "";
                string detectionLimit = "";
                string detectionLimitUncertCol = "";
                // There is no break, so when several columns map to the same target, the last one
                // wins.
                for (int j = 0; j < this.m_plot.PlotTemplate.AoSrcSchema.AoColumnCount; j++) {
                    for (int k = 0; k < this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).MapToCount; k++) {
                        if (this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).GetMapToAt(k).TgtName.ToString().Equals(yCriteriaTgtColumnName)) {
                            criteria = this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).Name.ToString();
                        }
                        if (this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).GetMapToAt(k).TgtName.ToString().Equals(xTgtColumnName)) {
                            xTgtColumnNameSrc = this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).Name.ToString();
                        }
                        if (this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).GetMapToAt(k).TgtName.ToString().Equals(yTgtColumnName)) {
                            yTgtColumnNameSrc = this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).Name.ToString();
                            // Units are read from the y source column here, unlike DrawMCLLines,
                            // which reads them from the standard column.
                            this.GetUnitsFrom_Details(j);
                        }
                        if (this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).GetMapToAt(k).TgtName.ToString().Equals(detectionLimitTgt)) {
                            detectionLimit = this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).Name.ToString();
                        }
                        if (this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).GetMapToAt(k).TgtName.ToString().Equals(detectionLimitUncert)) {
                            detectionLimitUncertCol = this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).Name.ToString();
                        }
                        if (this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).GetMapToAt(k).TgtName.ToString().Equals(this.tgt_YaxConverter)) {
                            this.src_YaxConverter = this.m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(j).Name.ToString();
                        }
                    }
                }
                if (this.src_YaxConverter.Equals("") && !useCoef && !categoryTo.Equals("") && !categoryFrom.Equals(categoryTo)) {
                    HasDifferentCategories = true;
                }

                TAoPlotGroup plotGroup = null;
                for (int i = 0; i < m_plot.PlotData.PlotGroupCollection.Count; i++) {
                    if (plotGroupKey != null) {
                        // The last group with a matching key is used; a null plotGroupKey leaves
                        // no group and nothing is drawn.
                        if (m_plot.PlotData.PlotGroupCollection[i].PlotKey.CompareTo(plotGroupKey) == 0) plotGroup = m_plot.PlotData.PlotGroupCollection[i];
                    }
                }

                // Get the default detection limit for this plot
                string detLmt = TaoDesignController.GetNdFactor(m_plot.PlotTemplate);
                double detectionLimitVal = 0;
                if(!detLmt.Equals("")) {
                    // Parsed with the current culture; a value that cannot be parsed throws and is
                    // wrapped.
                    detectionLimitVal = Convert.ToDouble(detLmt);
                }
                // Draw the plot
                this.seriesTypeFlag = chartType;
                // count is 0 when no group was found.
                int count = plotGroup == null ? 0 : plotGroup.SeriesCollection.Count;
                for (int i = 0; i < count; i++) {
                    TAoSeriesGroup seriesGroup = plotGroup.SeriesCollection[i];
                    // Without a criteria column, the single NaN entry is picked below, so the
                    // criteria stays NaN and no classification coloring happens.
                    object[] criteriaColumn = {Double.NaN};
                    if (!criteria.Equals("")) {
                        criteriaColumn = m_plot.GetData(plotGroupKey, seriesGroup.SeriesKey, criteria);
                    }
                    object[] xColumn = m_plot.GetData(plotGroupKey, seriesGroup.SeriesKey, xTgtColumnNameSrc);

                    if (xColumn == null) {
                        throw new AquaChartingException("designer.controls.Viewer.QueryNoDataThisMapping");
					}
					object[] yColumn = m_plot.GetData(plotGroupKey, seriesGroup.SeriesKey, yTgtColumnNameSrc);
					// Missing y data is allowed only when a detection-limit column exists to stand
					// in for it.
					if (yColumn == null && detectionLimit.Equals("")) {
						throw new AquaChartingException("designer.controls.Viewer.QueryNoDataThisMapping");
					}
					object[] lDetectedColumn = null;
                    if (!detectionLimit.Equals("")) {
                        lDetectedColumn = m_plot.GetData(plotGroupKey, seriesGroup.SeriesKey, detectionLimit);
                    }
                    object[] convFactors = GetConversionFactorsArray(xColumn, seriesGroup.SeriesKey);

                    // Groups with no usable data get a warning and are skipped.
                    if (xColumn == null || (yColumn == null && lDetectedColumn == null)) {
                        MessagePublisher.publishWarning("viewer.TAoPlotViewer.NoAoColumnData", "x values or y values e detection Limit values");
                    }
                    else {
                        object[] uncertColumn = null;
                        if (!detectionLimitUncertCol.Equals("")) {
                            uncertColumn = m_plot.GetData(plotGroupKey, seriesGroup.SeriesKey, detectionLimitUncertCol);
                            if (uncertColumn == null) {
                                MessagePublisher.publishWarning("viewer.TAoPlotViewer.NoAoColumnData", "uncert values");
                            }
                        }
                        
                        SeriesType lSeriesType = chartType;
                        ISeriesSettings lSettings = null;
                        try {
                            // A key with no stored settings returns null, and the GetSeriesType
                            // call then throws the NullReferenceException handled below. Stored
                            // settings decide the type and override chartType.
                            lSettings = (ISeriesSettings)seriesSettings[seriesGroup.SeriesKey.ToString()];
                            lSeriesType = lSettings.GetSeriesType();
                        }
                        catch (System.NullReferenceException) {
                            // New settings follow chartType and are stored under the group key.
                            if (lSeriesType == SeriesType.BARSERIES) {
                                lSettings = new BarSeriesSettings();
                            }
                            else {
                                lSettings = new SeriesSettings(new IntervalSettings(true));
                            }
                            seriesSettings.Add(seriesGroup.SeriesKey.ToString(), lSettings);
                        }

                        // Check for the detection limit values
                        for (int j = 0; j < xColumn.Length; j++) {
                            // If the interpretation column is not specified in the plot template
                            // fake the values with N/D values.
                            if (yColumn == null || yColumn == lDetectedColumn) {
                                // Without a y column, the detection column becomes the y column;
                                // it is the same array, so this branch keeps being taken for later
                                // rows. Values are scaled by the plot factor, so with a factor of
                                // 0.5 a detection value of 4 becomes 2, while a factor of 0 keeps
                                // the raw values.
                                yColumn = lDetectedColumn;
                                if ((yColumn[j].GetType() != typeof(System.DBNull)) && detectionLimitVal != 0) {
                                    yColumn[j] = detectionLimitVal*Convert.ToDouble(yColumn[j]);
                                }

                            }
                            else if (lDetectedColumn != null && yColumn[j].GetType() == typeof(System.DBNull)) {
                                yColumn[j] = lDetectedColumn[j];  
                                if((yColumn[j].GetType() != typeof(System.DBNull)) && detectionLimitVal != 0) {
                                    yColumn[j] = detectionLimitVal * Convert.ToDouble(yColumn[j]);
                                }
                            }
                        }
                        double criteriaDouble = Double.NaN;
                        int idxCriteria = 0;
                        // Finds the first criteria value that is neither null nor DBNull.
                        for (; idxCriteria < criteriaColumn.Length && (criteriaColumn[idxCriteria] == null || criteriaColumn[idxCriteria].GetType() == typeof(System.DBNull)); idxCriteria++) {
                        }
                        if (idxCriteria < criteriaColumn.Length) {
                            criteriaDouble = (double)criteriaColumn[idxCriteria];
                        }
                        else {
                            // A criteria column with no values gives 0, not NaN, so
                            // SetClassifiedColor still colors the series.
                            criteriaDouble = 0;
                        }

                        // Only line series get the uncertainty column; bars are drawn without
                        // error bars.
                        if (lSeriesType == SeriesType.LINESERIES) {
                            SetSerieValues(AddLineSerie(seriesGroup.SeriesKey.ToString(), lSettings, yTgtColumnNameSrc, criteriaDouble), xColumn, yColumn, uncertColumn, convFactors, m_plot.PlotSettings.FilterActive , M_Plot.PlotSettings.Filter);
                        }
                        else {
                            SetSerieValues(AddBarSerie(seriesGroup.SeriesKey.ToString(), lSettings, yTgtColumnNameSrc, criteriaDouble), xColumn, yColumn, convFactors, m_plot.PlotSettings.FilterActive, M_Plot.PlotSettings.Filter);
                        }
                        // Saves the settings used, including newly created defaults, so the
                        // template stays in step.
                        UpdateSeriesSettings(m_plot.PlotTemplate, lSettings, seriesGroup.SeriesKey.ToString());
                    }
                }
                TAoPlotGroup plotGroup2 = null;
                string str2 = string.Empty;
                // Header lines are added only when there is a plot group key; each grouping
                // field's value goes on its own line.
                if (plotGroupKey != null) {
                    for (int i = 0; i < m_plot.PlotData.PlotGroupCollection.Count; i++) {
                        if (m_plot.PlotData.PlotGroupCollection[i].PlotKey.CompareTo(plotGroupKey) == 0) plotGroup2 = m_plot.PlotData.PlotGroupCollection[i];
                    }
                    foreach (DataColumn column in plotGroup2.PlotGroupingFields.Columns) {
                        str2 = str2 + plotGroup2.PlotKey[column.ColumnName] + System.Environment.NewLine;
                    }

                }

                this.tChart.Header.Text = m_plot.PlotSettings.PlotTitle + System.Environment.NewLine + str2;

            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                MessageBox.Show(ex.ToString());
                throw new AquaChartingException("designer.controls.Viewer.ErrorDrawSeries", ex.Message);
            }

        }
        #region DrawPlot
        /// <summary>
        /// copies the plot to the clipboard
        /// </summary>
        public void CopyToClipBoard() {
            try {
                this.tChart.Export.Image.Bitmap.CopyToClipboard();
                MessagePublisher.publishInformation("viewer.taoPlotView.AddedClipBoard");
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorCopyToClipBoard", ex.Message);
            }
        }

        #region DrawSettings
        /// <summary>
        /// Applies the plot settings held by the TaoDesignController instance, not the plot's own
        /// settings: title and background first, then legend, then the bottom and left axes.
        /// </summary>
        public void DrawSettings() {
            try {
                PlotSettings sett = TaoDesignController.Instance.GetPlotSettings();

                SetPlotSettings(sett);

                SetLegendSettings(sett);

                SetAxisSettings(sett, sett.BottomAxis);
                SetAxisSettings(sett, sett.LeftAxis);
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorDrawPlotSettings", ex.Message);
            }
        }
        #endregion

        #endregion
        #region GetImage
        /// <summary>
        /// Returns the metafile TeeChart produces for the chart.
        /// </summary>
        public System.Drawing.Imaging.Metafile GetMetaFileImage() {
            return this.tChart.Metafile;
        }

        public System.Drawing.Bitmap GetBitmapImage() {
            return this.tChart.Bitmap;
        }

        /// <summary>
        /// Builds a metafile from the EMF bytes produced by DrawChart.
        /// </summary>
        public System.Drawing.Imaging.Metafile GetMetaFileImage2() {
            System.Drawing.Imaging.Metafile newMetafile = null;
            byte[] metafileBytes = this.DrawChart();
            using (System.IO.MemoryStream returnStream = new System.IO.MemoryStream(metafileBytes)) {
                newMetafile = new System.Drawing.Imaging.Metafile(returnStream);
            }

            return newMetafile;
        }

        /// <summary>
        /// Draw the plot to a MemoryStream and returns its bytes
        /// </summary>
        /// <returns>Plot as bytes</returns>
        private byte[] DrawChart() {
            // Records the chart as an EMF in memory. A 1x1 bitmap supplies the reference device
            // context the metafile needs, and the chart is drawn into a Graphics over that
            // metafile.
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            using (Bitmap bmp = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb)) {
                using (Graphics g = Graphics.FromImage(bmp)) {
                    IntPtr ptr = g.GetHdc();
                    using (System.Drawing.Imaging.Metafile metafile = new System.Drawing.Imaging.Metafile(memoryStream, ptr, System.Drawing.Imaging.EmfType.EmfOnly)) {
                        using (Graphics graphics = Graphics.FromImage(metafile)) {
                            tChart.Draw(graphics);
                        }
                    }

                    // The metafile and its Graphics are disposed before the device context is
                    // released and before the stream is read.
                    g.ReleaseHdc(ptr);
                }
            }
            memoryStream.Close();
            // GetBuffer returns the whole internal buffer, which can be longer than the bytes
            // written.
            return memoryStream.GetBuffer();
        }
        #endregion

        #region PLOT_SETTINGS_METHODS
        /// <summary>
        /// Relays the plot settings dialog's apply to the host.
        /// </summary>
        private void FrmPlotSettings_OnApplyChanges(PlotSettings sett) {
            if (this.OnPlotSettingsChanged != null) {
                this.OnPlotSettingsChanged(sett);
            }
        }

        /// <summary>
        /// Applies the bottom axis tick increment, the title's visibility, alignment and font, and
        /// the chart background.
        /// </summary>
        private void SetPlotSettings(PlotSettings sett) {
            try {
                this.tChart.Axes.Bottom.Increment = PlotAxis.GetIntValue(sett.BottomAxis.TickInterval);
                this.tChart.Header.Visible = sett.PlotTitleVisible;
                // An alignment other than the three listed leaves the header alignment as it was.
                if (sett.PlotTitleAlignment == TitleAlignment.LEFT) {
                    this.tChart.Header.Alignment = StringAlignment.Near;
                }
                else if (sett.PlotTitleAlignment == TitleAlignment.RIGHT) {
                    this.tChart.Header.Alignment = StringAlignment.Far;
                }
                else if (sett.PlotTitleAlignment == TitleAlignment.CENTER) {
                    this.tChart.Header.Alignment = StringAlignment.Center;
                }
                this.SetChartFont(this.tChart.Header.Font, sett.PlotTitleFont, sett.PlotTitleColor);

                tChart.BackColor = sett.BackGroundColor;
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorSetPlotSettings", ex.Message);
            }
        }

        /// <summary>
        /// Opens the plot settings dialog for this chart with the TaoDesignController instance's
        /// settings; the dialog is disposed when it closes.
        /// </summary>
        public void PlotSettings() {
            PlotSettings lSett = TaoDesignController.Instance.GetPlotSettings();
            using(FrmPlotSettings f = new FrmPlotSettings(this.tChart, lSett)) {
                f.OnApplyChanges += new FrmPlotSettings.OnApplyChangesEvent(FrmPlotSettings_OnApplyChanges);
                try {
                    f.ShowDialog();
                }
                catch(Exception ex) {
                    throw new AquaChartingException("Viewer.TaoPlotView.OnPlotSettingsChanged", ex.Message);
                }
            }
        }

        /// <summary>
        /// Only acts when a plot is being added: it copies the chart's current axis ranges into the
        /// settings and sets the left axis title angle to 90.
        /// </summary>
        public void UpdatePlotSettings(PlotSettings settings, bool OnAddPlot, double Zoom) {
            if (OnAddPlot) {
                double maxX = this.tChart.Axes.Bottom.MaxXValue;
                double minX = this.tChart.Axes.Bottom.MinXValue;
                double maxY = this.tChart.Axes.Left.MaxYValue;
                double minY = this.tChart.Axes.Left.MinYValue;

                settings.BottomAxis.AxisMaxValue = maxX;
                settings.BottomAxis.AxisMinValue = minX;
                settings.LeftAxis.AxisMaxValue = maxY;
                settings.LeftAxis.AxisMinValue = minY;
                settings.LeftAxis.AxisTitleAngle = 90;
            }
        }

        /// <summary>
        /// Applies settings to the chart and the control's geometry, and saves them through
        /// TaoDesignController under the plot name. When the default series type differs from the
        /// drawn one, every series' settings are replaced by new ones of the new type keeping only
        /// the series color, and the whole chart is rebuilt.
        /// </summary>
        public void UpdatePlotSettings(PlotSettings settings, double Zoom) {
            try {
                this.SetLegendSettings(settings);

                this.SetAxisSettings(settings, settings.LeftAxis);
                this.SetAxisSettings(settings, settings.BottomAxis);

                this.SetPlotSettings(settings);
                currSettings = settings;
                TaoDesignController.Instance.SetPlotSettings(settings, this.m_plot.Name);
                this.regularHeight = settings.PlotSize.Height;
                this.regularWidth = settings.PlotSize.Width;
                this.Size = new Size(Convert.ToInt32(settings.PlotSize.Width), Convert.ToInt32(settings.PlotSize.Height));
                this.regularLocationX = settings.PlotLocation.X;
                this.regularLocationY = settings.PlotLocation.Y;
                this.Location = new Point(Convert.ToInt32(settings.PlotLocation.X), Convert.ToInt32(settings.PlotLocation.Y));

                if (settings.DefaultSeriesType != this.seriesTypeFlag) {
                    // Change the settings
                    IEnumerator ienum = this.SeriesSettings.Keys.GetEnumerator();
                    // The enumerator is advanced once before the loop, and each pass reads Current
                    // and then advances. With two keys: first MoveNext gives key 1 for pass 0, the
                    // next gives key 2 for pass 1, and the last returns false and is not read.
                    ienum.MoveNext();
                    Hashtable newSettings = new Hashtable();
                    if (settings.DefaultSeriesType == SeriesType.BARSERIES) {
                        for (int i = 0; i < this.SeriesSettings.Count; i++) {
                            BarSeriesSettings bSettings = new BarSeriesSettings();
                            bSettings.SeriesColor = ((ISeriesSettings)this.seriesSettings[ienum.Current]).SeriesColor;
                            newSettings.Add(ienum.Current, bSettings);
                            ienum.MoveNext();
                        }
                    }
                    else {
                        for (int i = 0; i < this.SeriesSettings.Keys.Count; i++) {
                            SeriesSettings lSettings = new SeriesSettings(new IntervalSettings(true, ((ISeriesSettings)this.seriesSettings[ienum.Current]).SeriesColor));
                            newSettings.Add(ienum.Current, lSettings);
                            ienum.MoveNext();
                        }

                    }
                    // The new table must be in place before DrawSeries, because stored settings
                    // decide each series' type there.
                    this.SeriesSettings = newSettings;

                    // Cleared first because each Draw call adds series instead of replacing them.
                    this.ClearAll();
                    this.DrawSeries(settings.DefaultSeriesType);
                    this.DrawLines();
                    this.DrawMCLLines();
                    this.seriesTypeFlag = settings.DefaultSeriesType;
                }
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                throw new AquaChartingException("viewer.taoPlotPage.ErrorRefreshing", ex.Message);
            }
        }
        #region ZOOM_AND_MOVE_PLOT

        /// <summary>
        /// switches the chart to zoom mode
        /// </summary>
        /// <param name="zoomPercent"></param>
        public void SetTChartZoomPercent(double zoomPercent) {
            // Turns on zoom mode. Marking the chart as zoomed also stops the automatic axis
            // fitting until tChartUndoZoom runs.
            m_zoom_move_plot = ZoomMovePlot.DoZoom;
            this.menuItem11.Checked = false;
            tChart.Zoom.Allow = true;
            tChartZoomed = true;
        }

        /// <summary>
        /// get the current size of the legend
        /// </summary>
        /// <returns></returns>
        public Rectangle GetLegendBounds() {
            // Current bounds of the legend as laid out by the chart.
            return this.tChart.Legend.ShapeBounds;
        }

        /// <summary>
        /// sets the backgorund color to transparent
        /// so it shows just the series
        /// </summary>
        /// <param name="transparent"></param>
        public void SetTransparent(bool transparent) {
            // Saves the back color only when going transparent from opaque and restores it only
            // when going back, so repeated calls with the same value do nothing.
            if (transparent && this.tChartBackColor == Color.Empty) {
                this.tChartBackColor = this.tChart.BackColor;
                this.tChart.BackColor = Color.Transparent;
            }
            else if (!transparent && this.tChartBackColor != Color.Empty) {
                this.tChart.BackColor = this.tChartBackColor;
                this.tChartBackColor = Color.Empty;
            }
        }

        #endregion

        #region legend settings methods
        /// <summary>
        /// method to set the Plot Legend Settings
        /// </summary>
        /// <param name="sett"></param>
        private void SetLegendSettings(PlotSettings sett) {
            // Applies the legend settings. Switching to the column-name style retitles every
            // series and line with its legend label, and switching away retitles them with their
            // key. Uncertainty series keep their titles.
            try {
                if (sett.LegendAlignment == Alignment.RIGHT) {
                    this.tChart.Legend.Alignment = LegendAlignments.Right;
                }
                else if (sett.LegendAlignment == Alignment.LEFT) {
                    this.tChart.Legend.Alignment = LegendAlignments.Left;
                }
                else if (sett.LegendAlignment == Alignment.BOTTOM) {
                    this.tChart.Legend.Alignment = LegendAlignments.Bottom;
                }
                else if (sett.LegendAlignment == Alignment.TOP) {
                    this.tChart.Legend.Alignment = LegendAlignments.Top;
                }

                // The column-name style maps to the series legend style; it has no branch in the
                // chain below.
                if (!m_useColNameInLegend && sett.LegendStyle == LegendStyle.COLUMN_NAME) {
                            this.tChart.Legend.LegendStyle = LegendStyles.Series;
                            this.m_useColNameInLegend = true;
					foreach (TaoPlotSeries tS in this.seriesList) {
						tS.series.Title = tS.LegendLabel;
					}
					foreach (TaoPlotSeries tS in this.lines) {
						tS.series.Title = tS.LegendLabel;
					}
				}
				else {
					if (m_useColNameInLegend && sett.LegendStyle != LegendStyle.COLUMN_NAME) {
						this.m_useColNameInLegend = false;
						foreach (TaoPlotSeries tS in this.seriesList) {
							tS.series.Title = tS.Key;
						}
						foreach (TaoPlotSeries tS in this.lines) {
							tS.series.Title = tS.Key;
						}
					}
				}
                // Styles not listed keep the legend style set earlier.
                if (sett.LegendStyle == LegendStyle.SERIES) {
                    this.tChart.Legend.LegendStyle = LegendStyles.Series;
                }
                else if (sett.LegendStyle == LegendStyle.SERIES_VALUES) {
                    this.tChart.Legend.LegendStyle = LegendStyles.Auto;
                }
                else if (sett.LegendStyle == LegendStyle.VALUES) {
                    this.tChart.Legend.LegendStyle = LegendStyles.Values;
                }
                else if (sett.LegendStyle == LegendStyle.VALUES_LAST) {
                    this.tChart.Legend.LegendStyle = LegendStyles.LastValues;
                }
                else if (sett.LegendStyle == LegendStyle.COLORS) {
                    this.tChart.Legend.LegendStyle = LegendStyles.Palette;
                }

                this.tChart.Legend.VertSpacing = sett.VertSpacing;
                this.tChart.Legend.Inverted = sett.LegendInverted;
                this.tChart.Legend.CheckBoxes = sett.LegendCheckBoxes;
                this.tChart.Legend.Visible = sett.LegendVisible;
                this.tChart.Legend.FontSeriesColor = sett.LegendFontSeriesColor;
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorSetLegendSettings", ex.Message);
            }
        }
        #endregion

        #region axis settings methods
        /// <summary>
        /// method to select the axis to modify the settings
        /// </summary>
        /// <param name="sett"></param>
        /// <param name="currentAxis"></param>
        private void SetAxisSettings(PlotSettings sett, PlotAxis currentAxis) {
            // Applies one axis's settings. The left axis is chosen when currentAxis is the same
            // object as sett.LeftAxis; anything else goes to the bottom axis. Chart errors stop
            // here and are rethrown, while other exceptions are only published.
            try {
                currSettings = sett;

                Steema.TeeChart.Axis lAxis;
                if (currentAxis == sett.LeftAxis) {
                    lAxis = this.tChart.Axes.Left;
                }
                else {
                    lAxis = this.tChart.Axes.Bottom;
                }

                lAxis.Visible = currentAxis.AxisVisible;
                lAxis.Inverted = currentAxis.AxisInverted;

                // If log scale cannot be set, both the axis and the settings fall back to linear
                // and an error is raised, so the remaining properties are not applied.
                try {
                    lAxis.Logarithmic = currentAxis.AxisLogScale;
                }
                catch (System.Exception) {
                    lAxis.Logarithmic = false;
                    currentAxis.AxisLogScale = false;
                    throw new AquaChartingException("business.PlotAxis.ErrorSetLogarithimcAxis");
                }

                lAxis.Grid.Visible = currentAxis.AxisShowGrig;
                if (currentAxis.AxisGridStyle == GridStyle.DASH_LINE) {
                    lAxis.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
                }
                else if (currentAxis.AxisGridStyle == GridStyle.SOLID_LINE) {
                    lAxis.Grid.Style = System.Drawing.Drawing2D.DashStyle.Solid;
                }
                else if (currentAxis.AxisGridStyle == GridStyle.DOUBLE_DASH_LINE) {
                    lAxis.Grid.Style = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                }
                else if (currentAxis.AxisGridStyle == GridStyle.DOT_LINE) {
                    lAxis.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dot;
                }
                else {
                    // Any other grid style is drawn dash-dot.
                    lAxis.Grid.Style = System.Drawing.Drawing2D.DashStyle.DashDot;
                }

                lAxis.AxisPen.Width = currentAxis.AxisPenWidth;

                lAxis.Title.Visible = currentAxis.AxisTitleVisible;
                lAxis.Title.Text = currentAxis.AxisTitle;
                lAxis.Title.Angle = currentAxis.AxisTitleAngle;
                lAxis.Title.Font.Brush.Color = currentAxis.AxisTitleColor;
                lAxis.Title.Font.Name = currentAxis.AxisTitleFont.Name;
                lAxis.Title.Font.Size = (int)currentAxis.AxisTitleFont.Size;
                lAxis.Title.Font.Italic = currentAxis.AxisTitleFont.Italic;
                lAxis.Title.Font.Strikeout = currentAxis.AxisTitleFont.Strikeout;
                lAxis.Title.Font.Bold = currentAxis.AxisTitleFont.Bold;
                lAxis.Title.Font.Underline = currentAxis.AxisTitleFont.Underline;

                lAxis.AutomaticMaximum = currentAxis.AxisAutoMax;
                // Fixed limits are applied only when automatic scaling is off, using the
                // AxisAuto*Value fields as the manual limits.
                if (!currentAxis.AxisAutoMax) {
                    lAxis.Maximum = (Double)currentAxis.AxisAutoMaxValue;
                }
                lAxis.AutomaticMinimum = currentAxis.AxisAutoMin;
                if (!currentAxis.AxisAutoMin) {
                    lAxis.Minimum = (Double)currentAxis.AxisAutoMinValue;
                }

                lAxis.Labels.Angle = currentAxis.TickLabelAngle;
                lAxis.Labels.ValueFormat = currentAxis.TickLabelFormat;
                lAxis.Labels.Font.Brush.Color = currentAxis.TickLabelColor;
                lAxis.Labels.Font.Name = currentAxis.TickLabelFont.Name;
                lAxis.Labels.Font.Size = (int)currentAxis.TickLabelFont.Size;
                lAxis.Labels.DateTimeFormat = currentAxis.DateTimeFormat;
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
            catch (Exception ex) {
                MessagePublisher.publish(new AquaChartingException("Viewer.TaoPlotView.ErrorSettingAxisSettings", ex.Message));
            }
        }
        #endregion

        #region general methods
        /// <summary>
        /// Sets the font color, then copies the other properties through the overload below.
        /// </summary>
        private void SetChartFont(Steema.TeeChart.Drawing.ChartFont font, Font newFont, Color newColor) {
            font.Brush.Color = newColor;
            this.SetChartFont(font, newFont);
        }

        /// <summary>
        /// Size is truncated to whole points.
        /// </summary>
        private void SetChartFont(Steema.TeeChart.Drawing.ChartFont font, Font newFont) {
            font.Bold = newFont.Bold;
            font.Name = newFont.Name;
            font.Size = (int)newFont.Size;
            font.Strikeout = newFont.Strikeout;
            font.Underline = newFont.Underline;
        }

        /// <summary>
        /// method to set the flag that allows to Zoom or Move the plot
        /// </summary>
        /// <param name="zoom_move_flag"></param>
        private void MoveZoomPlotSettings(bool zoom_move_flag) {
            // The argument is the menu item's Checked state before the click. Checked turns move
            // mode off and unchecks all four Move plot items; unchecked turns move mode on, checks
            // them all and disables chart zooming. All four items therefore always show the same
            // state.
            if (zoom_move_flag == true) {
                this.menuItem11.Checked = false;
                this.SeriesmenuItemMove_plot.Checked = false;
                this.LinesmenuItemmove_plot.Checked = false;
                this.mniMovePlot1.Checked = false;
                m_zoom_move_plot = ZoomMovePlot.NoMove;
            }
            else {
                this.menuItem11.Checked = true;
                this.SeriesmenuItemMove_plot.Checked = true;
                this.LinesmenuItemmove_plot.Checked = true;
                this.mniMovePlot1.Checked = true;
                m_zoom_move_plot = ZoomMovePlot.Move;
                this.tChart.Zoom.Allow = false;
            }
        }

        /// <summary>
        /// method to show the main y axis or the secondary y axis
        /// </summary>
        /// <param name="show_line"></param>
        private void ShowSecondaryYAxis(bool show_line) {
            // Moves lineToWorkOn to the right or left axis. The right axis is shown or hidden from
            // this one series' choice, even if other series are still on it.
            if (show_line) {
                this.lineToWorkOn.VertAxis = Steema.TeeChart.Styles.VerticalAxis.Right;
                this.lineToWorkOn.Chart.Axes.Right.Visible = true;
            }
            else {
                this.lineToWorkOn.VertAxis = Steema.TeeChart.Styles.VerticalAxis.Left;
                this.lineToWorkOn.Chart.Axes.Right.Visible = false;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Takes focus on a click so key presses reach the chart.
        /// </summary>
        private void TaoPlotView_Click(object sender, EventArgs e) {
            this.Focus();
        }

        /// <summary>
        /// In zoom or move mode the mouse events are not forwarded, so a click selects the plot
        /// instead.
        /// </summary>
        private void tChart_Click(object sender, EventArgs e) {
            this.Focus();
            if(m_zoom_move_plot != ZoomMovePlot.NoMove && OnSelectPlot != null) {
                OnSelectPlot(m_plot.Name);
            }
        }

        /// <summary>
        /// Returns the source column mapped to the target column at ColIndex, meaning the last
        /// match. Returns an empty string when there is none or when reading the mappings fails.
        /// </summary>
        private string GetValueOfColumnByIndex(int ColIndex) {
            try {
                string lRetValue = "";
                string lColumnName = M_Plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(ColIndex).Name.Value;
                try {
                    foreach (TAoColumn lColumn in M_Plot.PlotTemplate.AoSrcSchema.MyAoColumns) {
                        for (int lMapToIndex = 0; lMapToIndex < lColumn.MapToCount; lMapToIndex++) {
                            if (lColumn.GetMapToAt(lMapToIndex).TgtName.Value.Equals(lColumnName)) {
                                lRetValue = lColumn.Name.Value;
                            }
                        }
                    }
                }
                catch (System.Exception) {
                    lRetValue = "";
                }
                return lRetValue;
            }
            catch(AquaChartingException ex) {
                throw ex;
			}
			catch(Exception ex) {
				throw new AquaChartingException("Viewer.TaoPlotViewer.ErrorGetNameColumn", ex.Message);
            }
        }

		#region CONTEXT_MENU_EVENT_HANDLERS
		/// <summary>
		/// The chart-wide menu items reuse the series actions, which act on lineToWorkOn.
		/// </summary>
		private void menuItem3_Click(object sender, EventArgs e) {
            EditGeneralSettings();
		}

		private void menuItem4_Click(object sender, EventArgs e) {
            EditRangeSettings();
		}

		private void menuItem5_Click(object sender, EventArgs e) {
            ShowAddLineForm();
		}

        /// <summary>
        /// Opening the chart menu selects this plot.
        /// </summary>
        private void contextMenuTeeChart_Popup(object sender, EventArgs e) {
            if (OnSelectPlot != null) {
                OnSelectPlot(m_plot.Name);
            }
        }

        /// <summary>
        /// Toggles move mode through MoveZoomPlotSettings, which keeps the Move plot items in step.
        /// </summary>
        private void menuItem11_Click(object sender, EventArgs e) {
            MoveZoomPlotSettings(this.menuItem11.Checked);
        }

        /// <summary>
        /// Zoom undo only works in zoom or move mode, and it leaves tChartZoomed set; only
        /// tChartUndoZoom clears it.
        /// </summary>
        private void menuItem10_Click(object sender, EventArgs e) {
            if(m_zoom_move_plot != ZoomMovePlot.NoMove) {
                tChart.Zoom.Undo();
            }
        }

        private void SeriesmenuItemMove_plot_Click(object sender, EventArgs e) {
            MoveZoomPlotSettings(this.SeriesmenuItemMove_plot.Checked);
        }

        private void LinesmenuItemmove_plot_Click(object sender, EventArgs e) {
            MoveZoomPlotSettings(this.LinesmenuItemmove_plot.Checked);
        }

        private void LinesmenuItemZoom_out_Click(object sender, EventArgs e) {
            if (m_zoom_move_plot != ZoomMovePlot.NoMove) {
                tChart.Zoom.Undo();
            }
        }

        private void SeriesmenuItemZoom_out_Click(object sender, EventArgs e) {
            if (m_zoom_move_plot != ZoomMovePlot.NoMove) {
                tChart.Zoom.Undo();
            }
        }

        /// <summary>
        /// The item's check is toggled here, then the series is moved to the matching axis. Any
        /// failure, such as no series having been right-clicked, is swallowed.
        /// </summary>
        private void menuItemSeriesSecondAxis_Click(object sender, EventArgs e) {
            try {
                if (this.menuItemSeriesSecondAxis.Checked) {
                    this.menuItemSeriesSecondAxis.Checked = false;
                }
                else {
                    this.menuItemSeriesSecondAxis.Checked = true;
                }
                this.ShowSecondaryYAxis(this.menuItemSeriesSecondAxis.Checked);
            }
            catch (Exception) {
            }

        }

        /// <summary>
        /// Same toggle for a derived line's menu.
        /// </summary>
        private void menuItemLinesSecondAxis_Click(object sender, EventArgs e) {
            try {
                if (this.menuItemLinesSecondAxis.Checked) {
                    this.menuItemLinesSecondAxis.Checked = false;
                }
                else {
                    this.menuItemLinesSecondAxis.Checked = true;
                }
                this.ShowSecondaryYAxis(this.menuItemLinesSecondAxis.Checked);
            }
            catch (Exception) {
            }
        }
		#endregion

        /// <summary>
        /// Space undoes a zoom step, but only in zoom or move mode.
        /// </summary>
        private void tChart_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
            if(e.KeyCode == Keys.Space && m_zoom_move_plot != ZoomMovePlot.NoMove) {
                tChart.Zoom.Undo();
            }
        }

        /// <summary>
        /// Runs before each line draws its points. It turns off per-point palette coloring so the
        /// line uses one color, records the line's criteria, and picks the settings the mark and
        /// pointer callbacks will use. The settings come from a template line with the exact key,
        /// then an MCL line whose id is a prefix of the key, then the series' stored template
        /// settings.
        /// </summary>
        private void line_BeforeDrawValues(object sender, Steema.TeeChart.Drawing.Graphics3D g) {
            this.tChart.Aspect.ColorPaletteIndex = -1;
            ((Line)sender).ColorEach = false;

            TaoPlotSeries serie = GetTaoPlotSeriesFromLists(((Line)sender).GetHashCode());
            this.m_criteria = serie.Criteria;

            this.settingsToWorkOn = null;
            foreach (PlotLine line in GetPlotTemplateLines(m_plot)) {
                if (line.LineId.Equals(serie.Key)) {
                    this.settingsToWorkOn = line.LineSettings;
                    break;
                }
            }
            if (this.settingsToWorkOn == null) {
                foreach (MCLLine line in PlotLine.GetMCLLines(m_plot.PlotTemplate)) {
                    string subString = serie.Key;
                    // The key is cut to the MCL id's length, so MCL id "Std" matches key "StdA".
                    if (serie.Key.Length > line.LineId.Length) {
                        subString = serie.Key.Substring(0, line.LineId.Length);
                    }
                    if (line.LineId.Equals(subString)) {
                        this.settingsToWorkOn = line.LineSettings;
                        break;
                    }
                }
            }

            if (this.settingsToWorkOn == null) {
                this.settingsToWorkOn = TaoPlotView.GetSeriesSettings(m_plot.PlotTemplate, serie.Key);
            }
        }

        /// <summary>
        /// Fits the axes before each draw unless the user has zoomed. The parent shows a wait
        /// cursor until tChart_AfterDraw restores it.
        /// </summary>
        private void tChart_BeforeDraw(object sender, Steema.TeeChart.Drawing.Graphics3D g) {
            if (tChartZoomed) {
                // dont adjust limits
                return;
            }

            if (this.Parent != null) {
                Parent.Cursor = Cursors.WaitCursor;
            }
            AdjustTChartAndPlotSettings();
        }

        /// <summary>
        /// Restores the cursor set in tChart_BeforeDraw.
        /// </summary>
        private void tChart_AfterDraw(object sender, Steema.TeeChart.Drawing.Graphics3D g) {
            if (this.Parent != null) {
                Parent.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Fits both axes to the data of every chart series, including uncertainty series and
        /// derived lines, with 5 percent padding on each side. When any series shows marks, 2 more
        /// padding steps are added at the top so labels fit. For Y from 0 to 100 the padding is 5,
        /// giving -5 to 105, or -5 to 115 with marks.
        /// </summary>
        private void AdjustTChartAndPlotSettings() {
            if ((this.m_plot != null) && (this.m_plot.PlotSettings != null)) {
                PlotSettings sett = this.m_plot.PlotSettings;

                // Starts from the opposite extremes so the first series always replaces them. With
                // no series at all, the axes are left as they are.
                double minY = Double.MaxValue;
                double maxY = Double.MinValue;
                double minX = Double.MaxValue;
                double maxX = Double.MinValue;
                bool firstCycle = false;
                // Compute minimum and maximum values of each series
                foreach (Steema.TeeChart.Styles.Series serie in this.tChart.Series) {
                    if (serie.YValues.Minimum < minY) {
                        minY = serie.YValues.Minimum;
                    }
                    if (serie.YValues.Maximum > maxY) {
                        maxY = serie.YValues.Maximum;
                    }
                    if (serie.XValues.Minimum < minX) {
                        minX = serie.XValues.Minimum;
                    }
                    if (serie.XValues.Maximum > maxX) {
                        maxX = serie.XValues.Maximum;
                    }
                    // firstCycle ends up true if any series has visible marks.
                    if (serie.Marks.Visible) {
                        firstCycle = true;
                    }

                }
                
                if (this.tChart.Series.Count == 0) {
                    return;
                }
                double xOffset = (maxX - minX) * 0.05;
                
                double yOffset = (maxY - minY) * 0.05;

                if (firstCycle) {
                    maxY = maxY + yOffset + 2 * yOffset;
                }
                else {
                    maxY = maxY + yOffset;
                }
                minY = minY - yOffset;
                maxX = maxX + xOffset;
                minX = minX - xOffset;

                // Both axes are switched off TeeChart's full automatic scaling; each limit is then
                // set below.
                this.tChart.Axes.Left.Automatic = false;
                this.tChart.Axes.Bottom.Automatic = false;

                PlotAxis lAxisY = sett.LeftAxis;
                PlotAxis lAxisX = sett.BottomAxis;

                    // An automatic limit gets the computed value and a manual one gets the stored
                    // value; either way the value is written back into the plot settings.
                    if (lAxisY.AxisAutoMin) {
                        this.tChart.Axes.Left.AutomaticMinimum = true;
                        this.tChart.Axes.Left.Minimum = minY;
                        sett.LeftAxis.AxisMinValue = minY;
                    }
                    else {
                        this.tChart.Axes.Left.AutomaticMinimum = false;
                        this.tChart.Axes.Left.Minimum = lAxisY.AxisAutoMinValue;
                        sett.LeftAxis.AxisMinValue = lAxisY.AxisAutoMinValue;
                    }
                    if (lAxisY.AxisAutoMax) {
                        this.tChart.Axes.Left.AutomaticMaximum = true;
                        this.tChart.Axes.Left.Maximum = maxY;
                        sett.LeftAxis.AxisMaxValue = maxY;
                    }
                    else {
                        this.tChart.Axes.Left.AutomaticMaximum = false;
                        this.tChart.Axes.Left.Maximum = lAxisY.AxisAutoMaxValue;
                        sett.LeftAxis.AxisMaxValue = lAxisY.AxisAutoMaxValue;
                    }
                    System.Console.WriteLine("BEfore Draw - Axis max: " + lAxisY.AxisMaxValue);

                    if (lAxisX.AxisAutoMin) {
                        this.tChart.Axes.Bottom.AutomaticMinimum = true;
                        this.tChart.Axes.Bottom.Minimum = minX;
                        sett.BottomAxis.AxisMinValue = minX;
                    }
                    else {
                        this.tChart.Axes.Bottom.AutomaticMinimum = false;
                        this.tChart.Axes.Bottom.Minimum = lAxisX.AxisAutoMinValue;
                        sett.BottomAxis.AxisMinValue = lAxisX.AxisAutoMinValue;
                    }
                    if (lAxisX.AxisAutoMax) {
                        this.tChart.Axes.Bottom.AutomaticMaximum = true;
                        this.tChart.Axes.Bottom.Maximum = maxX;
                        sett.BottomAxis.AxisMaxValue = maxX;
                    }
                    else {
                        this.tChart.Axes.Bottom.AutomaticMaximum = false;
                        this.tChart.Axes.Bottom.Maximum = lAxisX.AxisAutoMaxValue;
                        sett.BottomAxis.AxisMaxValue = lAxisX.AxisAutoMaxValue;
                    }
                    // Writes back the same settings object, so PlotSettings holds the limits used
                    // for this draw.
                    this.m_plot.PlotSettings = sett;
            }
        }

        /// <summary>
        /// Menu items are checked for the series' current type (set in tChart_ClickSeries), so
        /// choosing that type does nothing. Otherwise the host is told with null settings and the
        /// item is checked; the series is not converted here.
        /// </summary>
        private void ChangeSeriesType_Click(MenuItem mni) {
            // avoid to do this operation twice in the same series
            if(!mni.Checked) {
                string seriesId = GetTaoPlotSeriesFromLists(lineToWorkOn.GetHashCode()).Key;
                if(this.OnSeriesTypeChanged != null) {
                    this.OnSeriesTypeChanged(this.PlotId, seriesId, null);
                }
                mni.Checked = true;
            }
        }

        /// <summary>
        /// The four change-type items share one handler; each passes its own menu item.
        /// </summary>
        private void mniLineCtxtMenu_ChangeToLine_Click(object sender, EventArgs e) {
            this.ChangeSeriesType_Click(((MenuItem)sender));
		}

		private void mniLineCtxtMenu_ChangeToBar_Click(object sender, EventArgs e) {
            this.ChangeSeriesType_Click(((MenuItem)sender));
        }

		private void mniBarCtxtMenu_ChangeToLine_Click(object sender, EventArgs e) {
            this.ChangeSeriesType_Click(((MenuItem)sender));
        }

		private void mniBarCtxtMenu_ChangeToBar_Click(object sender, EventArgs e) {
            this.ChangeSeriesType_Click(((MenuItem)sender));
        }

        /// <summary>
        /// Applies settings to the chart and geometry like UpdatePlotSettings, but saves nothing
        /// and never rebuilds the series.
        /// </summary>
        public void UpdateChartLitePlotSettings(PlotSettings settings) {
            try {
                this.SetLegendSettings(settings);

                this.SetAxisSettings(settings, settings.LeftAxis);
                this.SetAxisSettings(settings, settings.BottomAxis);

                this.SetPlotSettings(settings);

                this.regularHeight = settings.PlotSize.Height;
                this.regularWidth = settings.PlotSize.Width;
                this.Size = new Size(Convert.ToInt32(settings.PlotSize.Width), Convert.ToInt32(settings.PlotSize.Height));
                this.regularLocationX = settings.PlotLocation.X;
                this.regularLocationY = settings.PlotLocation.Y;
                this.Location = new Point(Convert.ToInt32(settings.PlotLocation.X), Convert.ToInt32(settings.PlotLocation.Y));
            }
            catch (AquaChartingException ex) {
                throw ex;
            }
			catch (Exception ex) {
				throw new AquaChartingException("viewer.taoPlotPage.ErrorRefreshing", ex.Message);
			}
		}

		private void mniEditGeneralSettings1_Click(object sender, System.EventArgs e) {
			EditGeneralSettings();
		}

        /// <summary>
        /// Reads the series item's state, which equals this item's because MoveZoomPlotSettings
        /// keeps all four Move plot items in step.
        /// </summary>
        private void mniMovePlot1_Click(object sender, EventArgs e) {
            MoveZoomPlotSettings(this.SeriesmenuItemMove_plot.Checked);
        }

        /// <summary>
        /// For a piece schema with a stored palette, the bar starts drawing with palette entry 0.
        /// </summary>
        private void bar_BeforeDrawValues(object sender, Graphics3D g) {
            Steema.TeeChart.Styles.Series serie = (Steema.TeeChart.Styles.Series)sender;
            if(m_plot.PlotSettings.BarColorSchema != null && 
                m_plot.PlotSettings.BarColorSchema.GetColorSchemaType() == ColorSchemaType.PIECESCHEMA &&
                this.m_colorPalettes.ContainsKey(serie.GetHashCode())) {
                    serie.Color = ((Color[])this.m_colorPalettes[sender.GetHashCode()])[0];
            }
        }

        /// <summary>
        /// Recolors the bar with the next palette entry as each bar is styled: index i uses entry i
        /// + 1, and the last index leaves the color as is. With three points, the draw starts with
        /// c0, then index 0 sets c1, index 1 sets c2, and index 2 changes nothing.
        /// </summary>
        private void bar_GetBarStyle(CustomBar sender, CustomBar.GetBarStyleEventArgs e) {
            int atValue = e.ValueIndex;
            if(m_plot.PlotSettings.BarColorSchema != null && 
                m_plot.PlotSettings.BarColorSchema.GetColorSchemaType() == ColorSchemaType.PIECESCHEMA &&
                this.m_colorPalettes.ContainsKey(sender.GetHashCode()) &&
                atValue < ((Color[])this.m_colorPalettes[sender.GetHashCode()]).Length - 1) {
                    ((Steema.TeeChart.Styles.Series)sender).Color = ((Color[])this.m_colorPalettes[sender.GetHashCode()])[atValue + 1];
                }
        }

        /// <summary>
        /// Undoes the zoom and resets all zoom state, so automatic axis fitting resumes on the next
        /// draw.
        /// </summary>
        public void tChartUndoZoom() {
            this.tChart.Zoom.Undo();
            m_zoom_move_plot = ZoomMovePlot.NoMove;
            menuItem11.Checked = false;
            tChartZoomed = false;
        }

        /// <summary>
        /// Marks the chart as zoomed so tChart_BeforeDraw keeps the zoomed range.
        /// </summary>
        private void tChart_Zoomed(object sender, EventArgs e) {
            this.tChartZoomed = true;
        }

        private void tChart_UndoneZoom(object sender, EventArgs e) {
        }

        private void barSeriesContextMenu_Popup(object sender, EventArgs e) {
        }
    }
}
