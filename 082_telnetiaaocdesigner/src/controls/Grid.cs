/*
 * Shows a one-row mapping table as a grid in which each plot column name sits beside a value cell,
 * so the user can pick a data source query and then bind plot columns to that query's columns.
 * FillDataSource loads the query names into a hidden drop-down, FillGrid builds MainDataTable and
 * lays out the name/value column pairs on stacked levels, and LoadMapping writes the current query
 * and its stored mapping into that table and loads AoColumns. The drop-down and cell-button
 * handlers read the plot column name from the cell left of the edited one, push the choice to the
 * shared TaoDesignController singleton, and raise events so the owning form can redraw. Row 0 of
 * MainDataTable is the state all handlers share. Its column 1 holds the query name, and while that
 * is empty the value drop-downs and cell buttons stop with a warning.
 */
namespace telnetia.aoc.designer.controls
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using Infragistics.Win.UltraWinGrid;
	using System.Resources;
	using Telnetia.Aoc.Storage;
	using Telnetia.Aoc.Units;
	using telnetia.aoc.business;
	using TE_Units = Telnetia.Aoc.Units.UnitConverter.TE_Units;
	using telnetia.aoc.business.internacionalization;
	using Infragistics.Win;
	using telnetia.ColorClassification;


	/// <summary>
	/// Grid that maps the plot columns to the columns of the selected data source.
	/// </summary>
	public class Grid : System.Windows.Forms.UserControl
	{
		#region Constantes
		/// <summary>
		/// Represents the Unit column of Variable and Axis Formatting.
		/// </summary>
		private const string UNIT = "Units";
		/// <summary>
		/// Represents the Standard column of Variable and Axis.
		/// </summary>
		private const string STAND = "Standards";
		/// <summary>
		/// Compared against the upper-cased plot column name in ultraGrid1_CellListSelect; a match
		/// raises onChangeXColumn.
		/// </summary>
		private const string AxTime = "AXTIME";
		/// <summary>
		/// Same upper-case comparison as AxTime, but a match raises onChangeYColumn.
		/// </summary>
		private const string AyValue = "AYVALUE";
		/// <summary>
		/// Matched case-sensitively in InitializeGrid; the value cell of a plot column with this
		/// name becomes read-only text instead of a drop-down.
		/// </summary>
		private const string YAXCONVERSIONFACTOR = "YaxConversionFactor";
		/// <summary>
		/// A plot column with exactly this name gets a cell button that opens the
		/// color-classification dialog in ultraGrid1_ClickCellButton.
		/// </summary>
		private const string CLASSIF = "Criteria";
		#endregion
		
		//! Private variables of class

		private System.Data.DataTable MainDataTable;
		/// <summary>
		/// Value of the active cell captured on KeyDown and written back on KeyUp, so typing or
		/// deleting with the keyboard does not change a mapping.
		/// </summary>
		private string CurrentCellValue = "";
		/// <summary>
		/// Set on KeyDown and cleared once KeyUp has restored the cell; KeyUp restores only while
		/// this is set.
		/// </summary>
		private bool IsKeyDown = false;
		/// <summary>
		/// Cell that was active when the key went down; KeyUp restores it only if the same cell is
		/// still active.
		/// </summary>
		private UltraGridCell currentCell = null;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Columns of the selected query, loaded by LoadMapping; null until LoadMapping has run,
		/// and an empty list after an empty query name.
		/// </summary>
		private IList AoColumns = null;
		/// <summary>
		/// Singleton controller that holds the plot model; each mapping change is pushed to it.
		/// </summary>
		TaoDesignController controller;
		/// <summary>
		/// Hidden drop-down used as the value list of the data source cell in column 1; its rows
		/// are the query schema names.
		/// </summary>
		private UltraDropDown cboDataSourceList;
		private UltraGrid GridMapping;
		/// <summary>
		/// Hidden drop-down used as the value list of ordinary mapping cells; it is refilled before
		/// each drop-down with the columns whose type fits the plot column.
		/// </summary>
		private UltraDropDown cboFields;

		//! Public variables of class
		public Point CellButtonLocation;
		/// <summary>
		/// Values last handed in through SetClassificationValues, passed to the color schema
		/// whenever its classification column changes.
		/// </summary>
		private double[] m_ClassificationValues = null;
		/// <summary>
		/// One date per distinct day, built by SetDateTimeValues and given to the classification
		/// dialog.
		/// </summary>
		private DateTime[] dateTimeValues = null;
		/// <summary>
		/// Color schema open in the classification dialog, shared with
		/// cSchema_OnClassificationChanged while the dialog is shown.
		/// </summary>
		private ColorSchema cSchema = null;

        //! Events
        /// <summary>
		/// Event delegate to trigger form modifications
		/// </summary>
		/// <param name="modify"></param>
		public delegate void ModifiedEvent(bool modify);
		/// <summary>
		/// the form modification trigger
		/// </summary>
		public event ModifiedEvent OnGridMappingModified;
		/// <summary>
		/// Event delegate to update Plots info
		/// </summary>
		/// <param name="PlotID"></param>
		public delegate void OnRemoveSelectPlotEvent(string PlotID);
		/// <summary>
		/// Removes itself from the Plot list
		/// </summary>
		public event OnRemoveSelectPlotEvent onRemoveSelectPlot;
		/// <summary>
		/// Event delegate to update the XAX column
		/// </summary>
		/// <param name="XColumn"></param>
		public delegate void OnChangeXColumnEvent(string XColumn);
		/// <summary>
		/// Raised with the chosen query column after a plot column whose upper-cased name is AXTIME
		/// is mapped.
		/// </summary>
		public event OnChangeXColumnEvent onChangeXColumn;
		/// <summary>
		/// Event delegate to update the YAX column
		/// </summary>
		/// <param name="YColumn"></param>
		public delegate void OnChangeYColumnEvent(string YColumn);
		/// <summary>
		/// Raised with the chosen query column after a plot column whose upper-cased name is
		/// AYVALUE is mapped.
		/// </summary>
		public event OnChangeYColumnEvent onChangeYColumn;
		/// <summary>
		/// Event delegate to update the grid
		/// </summary>
		public delegate void OnRefreshMappingEvent();
		/// <summary>
		/// Raised after a mapping change once the required value cells (columns 1, 5 and 9) are all
		/// filled.
		/// </summary>
		public event OnRefreshMappingEvent OnRefreshMapping;
		/// <summary>
		/// Event delegate to clear the plot view
		/// </summary>
		public delegate void OnClearPlotViewEvent();
		/// <summary>
		/// Raised before a new data source is loaded, after the user has confirmed replacing an
		/// existing mapping.
		/// </summary>
		public event OnClearPlotViewEvent OnClearPlotView;
		/// <summary>
		/// Event delegate to obtaining the criteria
		/// </summary>
		/// <param name="columnName"></param>
		public delegate void OnGetClassificationValuesEvent(string columnName);
		/// <summary>
		/// Raised with the newly chosen classification column, or an empty string for &lt;None&gt;,
		/// while the classification dialog is open.
		/// </summary>
		public event OnGetClassificationValuesEvent OnGetClassificationValues;
		public delegate void OnGetDateTimeValuesEvent();
		/// <summary>
		/// Raised just before the classification dialog opens, so the owner can supply dates
		/// through SetDateTimeValues.
		/// </summary>
		public event OnGetDateTimeValuesEvent onGetDateTimeValues;
	

		public Grid()
		{
			InitializeComponent();
			// The controller is taken after the layout is built; the handlers wired in
			// InitializeComponent use it only when the user acts.
			controller = TaoDesignController.Instance;
		}

		#region Initialization
		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
			Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance42 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance43 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance44 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance46 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand3 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
			Infragistics.Win.Appearance appearance47 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance48 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance50 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance51 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance52 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance53 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance54 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance55 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance56 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance57 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance58 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
			Infragistics.Win.Appearance appearance59 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance60 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance61 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance62 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance63 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance64 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance65 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance66 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance67 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance68 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance69 = new Infragistics.Win.Appearance();
			this.GridMapping = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.cboDataSourceList = new Infragistics.Win.UltraWinGrid.UltraDropDown();
			this.cboFields = new Infragistics.Win.UltraWinGrid.UltraDropDown();
			((System.ComponentModel.ISupportInitialize)(this.GridMapping)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cboDataSourceList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cboFields)).BeginInit();
			this.SuspendLayout();
			// 
			// GridMapping
			// 
			appearance1.BackColor = System.Drawing.SystemColors.Window;
			appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.GridMapping.DisplayLayout.Appearance = appearance1;
			this.GridMapping.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			ultraGridBand1.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.Edit;
			this.GridMapping.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
			this.GridMapping.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.GridMapping.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance36.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance36.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance36.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance36.BorderColor = System.Drawing.SystemColors.Window;
			this.GridMapping.DisplayLayout.GroupByBox.Appearance = appearance36;
			appearance37.ForeColor = System.Drawing.SystemColors.GrayText;
			this.GridMapping.DisplayLayout.GroupByBox.BandLabelAppearance = appearance37;
			this.GridMapping.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance38.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance38.BackColor2 = System.Drawing.SystemColors.Control;
			appearance38.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance38.ForeColor = System.Drawing.SystemColors.GrayText;
			this.GridMapping.DisplayLayout.GroupByBox.PromptAppearance = appearance38;
			this.GridMapping.DisplayLayout.MaxColScrollRegions = 1;
			this.GridMapping.DisplayLayout.MaxRowScrollRegions = 1;
			appearance39.BackColor = System.Drawing.SystemColors.Window;
			appearance39.ForeColor = System.Drawing.SystemColors.ControlText;
			this.GridMapping.DisplayLayout.Override.ActiveCellAppearance = appearance39;
			this.GridMapping.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.GridMapping.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance40.BackColor = System.Drawing.SystemColors.Window;
			this.GridMapping.DisplayLayout.Override.CardAreaAppearance = appearance40;
			appearance41.BorderColor = System.Drawing.Color.Silver;
			appearance41.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.GridMapping.DisplayLayout.Override.CellAppearance = appearance41;
			this.GridMapping.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.GridMapping.DisplayLayout.Override.CellPadding = 0;
			this.GridMapping.DisplayLayout.Override.ColumnSizingArea = Infragistics.Win.UltraWinGrid.ColumnSizingArea.EntireColumn;
			appearance42.BackColor = System.Drawing.SystemColors.Control;
			appearance42.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance42.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance42.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance42.BorderColor = System.Drawing.SystemColors.Window;
			this.GridMapping.DisplayLayout.Override.GroupByRowAppearance = appearance42;
			appearance43.TextHAlign = Infragistics.Win.HAlign.Left;
			this.GridMapping.DisplayLayout.Override.HeaderAppearance = appearance43;
			this.GridMapping.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
			this.GridMapping.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance44.BorderColor = System.Drawing.Color.Silver;
			this.GridMapping.DisplayLayout.Override.RowAppearance = appearance44;
			this.GridMapping.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.GridMapping.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.GridMapping.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.GridMapping.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
			appearance45.BackColor = System.Drawing.SystemColors.ControlLight;
			this.GridMapping.DisplayLayout.Override.TemplateAddRowAppearance = appearance45;
			this.GridMapping.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.GridMapping.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.GridMapping.Dock = System.Windows.Forms.DockStyle.Fill;
			this.GridMapping.Location = new System.Drawing.Point(0, 0);
			this.GridMapping.Name = "GridMapping";
			this.GridMapping.Size = new System.Drawing.Size(304, 296);
			this.GridMapping.TabIndex = 4;
			this.GridMapping.Text = "ultraGrid1";
			this.GridMapping.BeforeCellListDropDown += new CancelableCellEventHandler(this.ultraGrid1_BeforeCellListDropDown);
			this.GridMapping.MouseDown += new MouseEventHandler(this.GridMapping_MouseDown);
			this.GridMapping.ClickCellButton += new CellEventHandler(this.ultraGrid1_ClickCellButton);
			this.GridMapping.CellListSelect += new CellEventHandler(this.ultraGrid1_CellListSelect);
			this.GridMapping.KeyDown += new KeyEventHandler(this.GridMapping_KeyDown);
			this.GridMapping.KeyUp += new KeyEventHandler(this.GridMapping_KeyUp);
			// 
			// cboDataSourceList
			// 
			appearance46.BackColor = System.Drawing.SystemColors.Window;
			appearance46.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.cboDataSourceList.DisplayLayout.Appearance = appearance46;
			this.cboDataSourceList.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			ultraGridBand3.ColHeadersVisible = false;
			this.cboDataSourceList.DisplayLayout.BandsSerializer.Add(ultraGridBand3);
			this.cboDataSourceList.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.cboDataSourceList.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance47.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance47.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance47.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance47.BorderColor = System.Drawing.SystemColors.Window;
			this.cboDataSourceList.DisplayLayout.GroupByBox.Appearance = appearance47;
			appearance48.ForeColor = System.Drawing.SystemColors.GrayText;
			this.cboDataSourceList.DisplayLayout.GroupByBox.BandLabelAppearance = appearance48;
			this.cboDataSourceList.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance49.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance49.BackColor2 = System.Drawing.SystemColors.Control;
			appearance49.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance49.ForeColor = System.Drawing.SystemColors.GrayText;
			this.cboDataSourceList.DisplayLayout.GroupByBox.PromptAppearance = appearance49;
			this.cboDataSourceList.DisplayLayout.MaxColScrollRegions = 1;
			this.cboDataSourceList.DisplayLayout.MaxRowScrollRegions = 1;
			appearance50.BackColor = System.Drawing.SystemColors.Window;
			appearance50.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboDataSourceList.DisplayLayout.Override.ActiveCellAppearance = appearance50;
			appearance51.BackColor = System.Drawing.SystemColors.Highlight;
			appearance51.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.cboDataSourceList.DisplayLayout.Override.ActiveRowAppearance = appearance51;
			this.cboDataSourceList.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
			this.cboDataSourceList.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.cboDataSourceList.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance52.BackColor = System.Drawing.SystemColors.Window;
			this.cboDataSourceList.DisplayLayout.Override.CardAreaAppearance = appearance52;
			appearance53.BorderColor = System.Drawing.Color.Silver;
			appearance53.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.cboDataSourceList.DisplayLayout.Override.CellAppearance = appearance53;
			this.cboDataSourceList.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.cboDataSourceList.DisplayLayout.Override.CellPadding = 0;
			appearance54.BackColor = System.Drawing.SystemColors.Control;
			appearance54.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance54.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance54.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance54.BorderColor = System.Drawing.SystemColors.Window;
			this.cboDataSourceList.DisplayLayout.Override.GroupByRowAppearance = appearance54;
			appearance55.TextHAlign = Infragistics.Win.HAlign.Left;
			this.cboDataSourceList.DisplayLayout.Override.HeaderAppearance = appearance55;
			this.cboDataSourceList.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
			this.cboDataSourceList.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance56.BackColor = System.Drawing.SystemColors.Window;
			appearance56.BorderColor = System.Drawing.Color.Silver;
			this.cboDataSourceList.DisplayLayout.Override.RowAppearance = appearance56;
			this.cboDataSourceList.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.cboDataSourceList.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Free;
			appearance57.BackColor = System.Drawing.SystemColors.ControlLight;
			this.cboDataSourceList.DisplayLayout.Override.TemplateAddRowAppearance = appearance57;
			this.cboDataSourceList.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.cboDataSourceList.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.cboDataSourceList.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.cboDataSourceList.DisplayMember = "";
			this.cboDataSourceList.Location = new System.Drawing.Point(128, 168);
			this.cboDataSourceList.Name = "cboDataSourceList";
			this.cboDataSourceList.Size = new System.Drawing.Size(144, 88);
			this.cboDataSourceList.TabIndex = 5;
			this.cboDataSourceList.Text = "ultraDropDown1";
			this.cboDataSourceList.ValueMember = "";
			this.cboDataSourceList.Visible = false;
			// 
			// cboFields
			// 
			appearance58.BackColor = System.Drawing.SystemColors.Window;
			appearance58.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.cboFields.DisplayLayout.Appearance = appearance58;
			this.cboFields.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			ultraGridBand2.ColHeadersVisible = false;
			this.cboFields.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
			this.cboFields.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.cboFields.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance59.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance59.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance59.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance59.BorderColor = System.Drawing.SystemColors.Window;
			this.cboFields.DisplayLayout.GroupByBox.Appearance = appearance59;
			appearance60.ForeColor = System.Drawing.SystemColors.GrayText;
			this.cboFields.DisplayLayout.GroupByBox.BandLabelAppearance = appearance60;
			this.cboFields.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance61.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance61.BackColor2 = System.Drawing.SystemColors.Control;
			appearance61.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance61.ForeColor = System.Drawing.SystemColors.GrayText;
			this.cboFields.DisplayLayout.GroupByBox.PromptAppearance = appearance61;
			this.cboFields.DisplayLayout.MaxColScrollRegions = 1;
			this.cboFields.DisplayLayout.MaxRowScrollRegions = 1;
			appearance62.BackColor = System.Drawing.SystemColors.Window;
			appearance62.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboFields.DisplayLayout.Override.ActiveCellAppearance = appearance62;
			appearance63.BackColor = System.Drawing.SystemColors.Highlight;
			appearance63.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.cboFields.DisplayLayout.Override.ActiveRowAppearance = appearance63;
			this.cboFields.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
			this.cboFields.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.cboFields.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance64.BackColor = System.Drawing.SystemColors.Window;
			this.cboFields.DisplayLayout.Override.CardAreaAppearance = appearance64;
			appearance65.BorderColor = System.Drawing.Color.Silver;
			appearance65.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.cboFields.DisplayLayout.Override.CellAppearance = appearance65;
			this.cboFields.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.cboFields.DisplayLayout.Override.CellPadding = 0;
			appearance66.BackColor = System.Drawing.SystemColors.Control;
			appearance66.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance66.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance66.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance66.BorderColor = System.Drawing.SystemColors.Window;
			this.cboFields.DisplayLayout.Override.GroupByRowAppearance = appearance66;
			appearance67.TextHAlign = Infragistics.Win.HAlign.Left;
			this.cboFields.DisplayLayout.Override.HeaderAppearance = appearance67;
			this.cboFields.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
			this.cboFields.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance68.BackColor = System.Drawing.SystemColors.Window;
			appearance68.BorderColor = System.Drawing.Color.Silver;
			this.cboFields.DisplayLayout.Override.RowAppearance = appearance68;
			this.cboFields.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.cboFields.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Free;
			appearance69.BackColor = System.Drawing.SystemColors.ControlLight;
			this.cboFields.DisplayLayout.Override.TemplateAddRowAppearance = appearance69;
			this.cboFields.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.cboFields.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.cboFields.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.cboFields.DisplayMember = "";
			this.cboFields.Location = new System.Drawing.Point(136, 64);
			this.cboFields.Name = "cboFields";
			this.cboFields.Size = new System.Drawing.Size(144, 88);
			this.cboFields.TabIndex = 7;
			this.cboFields.Text = "ultraDropDown1";
			this.cboFields.ValueMember = "";
			this.cboFields.Visible = false;
			// 
			// Grid
			// 
			this.Controls.Add(this.cboFields);
			this.Controls.Add(this.cboDataSourceList);
			this.Controls.Add(this.GridMapping);
			this.Name = "Grid";
			this.Size = new System.Drawing.Size(304, 296);
			((System.ComponentModel.ISupportInitialize)(this.GridMapping)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cboDataSourceList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cboFields)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		#region Dispose
	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Fill the user control mapping grid with the TaoPlot DataSource
		/// </summary>
		public void FillDataSource()
		{
			// Order matters here: the query names must be in cboDataSourceList before FillGrid
			// binds that list to column 1, and FillGrid must create MainDataTable before
			// LoadMapping writes the query name into it. An AquaChartingException from any step is
			// published and not rethrown, so the grid can be left partly filled.
			try
			{
				//Fill the list of avaliable queries schemas
				PlotTypeSchemas PTS = this.controller.GetQueries();
				string[] QueriesList = PTS.SchemasNames;
				FillcboDataSourceList(QueriesList);
				FillGrid();
				LoadMapping(this.controller.GetCurrentQuery());
				this.Refresh();
			}
			catch (AquaChartingException exp)
			{
				//Publish the exception
				MessagePublisher.publish(exp);
				return;
			}
		}

		/// <summary>
		/// Clears the grid mapping.
		/// </summary>
		public void Clear()
		{
			// Only unbinds the grid; MainDataTable, AoColumns and both drop-down lists keep their
			// contents.
			this.GridMapping.DataSource = null;
		}

		/// <summary>
		/// Set the classification values to be applied to Military Symbols 
		/// (rings and quads).
		/// </summary>
		/// <param name="classifValues"></param>
		public void SetClassificationValues(double[] classifValues)
		{
			// The array reference is stored as given; cSchema_OnClassificationChanged reads it
			// later.
			this.m_ClassificationValues = classifValues;
		}

		public void SetDateTimeValues(DateTime[] dates)
		{
			// Keeps one DateTime per calendar day. The key is the day/month/year text, so two
			// times on the same day share a key and only the first one seen is kept.
			System.Collections.SortedList datesByDay = new SortedList();
			for (int i = 0; i < dates.Length; i++)
			{
				string keyByDay = ""+dates[i].Day + "/" + dates[i].Month + "/" + dates[i].Year;
				if (!datesByDay.ContainsKey(keyByDay))
				{
					datesByDay.Add(keyByDay, dates[i]);
				}
			}
			// The result follows the SortedList's ordering of the key text, not the order of the
			// input array.
			dateTimeValues = new DateTime[datesByDay.Count];
			datesByDay.Values.CopyTo(dateTimeValues, 0);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Gets the ao columns of selected query.
		/// </summary>
		/// <returns></returns>
		private string[] GetAoColumns()
		{
			// Names are copied in AoColumns order, and j always equals i. If LoadMapping has not
			// yet set AoColumns, the failure is wrapped in AquaChartingException.
			try
			{
				//Get Columns of selected Query
				string[] AoColumnList = new string[this.AoColumns.Count];				
				int j = 0;
				for (int i = 0; i < this.AoColumns.Count; i++)
				{
					AoColumnList[j] = (string)((TAoColumn)this.AoColumns[i]).Name.ToString();
					j++;
				}
				return AoColumnList;
			}
			catch (Exception exp)
			{
				//Publish the exception
				throw new AquaChartingException("designer.controls.Grid.ErrorGettingColumnsType", exp.Message);
			}
		}

		private string[] GetClassificationColumns()
		{
			try
			{
				//Get Columns of selected Query
				ArrayList columns = new ArrayList();
				// Index 0 is always "<None>", so the classification dialog can offer no column;
				// cSchema_OnClassificationChanged turns it back into an empty string.
				columns.Add("<None>");
				for (int i = 0; i < this.AoColumns.Count; i++)
				{
					// Only columns whose type value is exactly xs:double can drive a
					// classification.
					if (((TAoColumn)this.AoColumns[i]).GetType2().myValue.Equals("xs:double"))
					{
						columns.Add(((TAoColumn)this.AoColumns[i]).Name.ToString());
					}
				}
				return (string[])columns.ToArray(typeof(string));
			}
			catch (Exception exp)
			{
				//Publish the exception
				throw new AquaChartingException("designer.controls.Grid.ErrorGettingColumnsType", exp.Message);
			}
		}

		/// <summary>
		/// Fill the dropdownlist of grid mapping with the datasource items
		/// </summary>
		/// <param name="dataSourceItems"></param>
		private void FillcboDataSourceList(string[] dataSourceItems)
		{
			try
			{
				// Copied into an ArrayList so the drop-down gets a bindable list of names. A null
				// array fails here and is rethrown as AquaChartingException.
				IList dataSource = new ArrayList();
				for (int i = 0; i < dataSourceItems.GetLength(0); i++)
				{
					dataSource.Add((string)dataSourceItems[i]);
				}

				this.cboDataSourceList.DataSource = dataSource;
			}
			catch (Exception exp)
			{
				//Publish the exception
				throw new AquaChartingException("designer.controls.Grid.ErrorFillingTheAvaliablesQueries", exp.Message);
			}
		}
		
		/// <summary>
		/// Fill the main grid of mapping
		/// </summary>
		private void FillGrid()
		{
			try
			{
				//If exists selected Plots
				if (!controller.HasPlot())
				{
					// Without a plot, the grid keeps what it showed before and MainDataTable is
					// not rebuilt.
					return;
				}
				// The plot column list drives both the table schema built by DataManager and the
				// column layout built in InitializeGrid.
				IList AoPlotColumns = controller.GetAoPlotColumnList();

				//Create the new grid mapping		
				MainDataTable = DataManager.CreateDataMainDataTable(AoPlotColumns);

				//Fill the grid mapping
				DataManager.FillDataTable(MainDataTable, AoPlotColumns);

				//Show new mapping
				this.GridMapping.DataSource = this.MainDataTable;

				//Initialize Grid properties
				this.InitializeGrid(AoPlotColumns);
			}
			catch (AquaChartingException exp)
			{
				//Publish the exception
				throw exp;
			}
			catch (Exception exp)
			{
				// Other failures are wrapped, so the AquaChartingException handler in
				// FillDataSource publishes them.
				throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorFillingMapping", exp.Message);
			}
		}
		
		/// <summary>
		/// Sets the main grid properties.
		/// </summary>
		/// <param name="AoPlotColumns"></param>
		private void InitializeGrid(IList AoPlotColumns)
		{
			try
			{
				// Incremented once per name/value pair, so each pair gets its own row level. Three
				// fixed pairs plus one per plot column matches the LevelCount set below; for
				// example, four plot columns give levels 0 to 6.
				int levelCount = 0;
				//Initialize Grid
				if (this.GridMapping.DisplayLayout.Bands[0].Groups.Count == 0)
				{
					// The groups are created only on the first fill. Later fills reuse them and
					// just detach the old columns.
					this.GridMapping.DisplayLayout.Bands[0].Groups.Add("Colunas");
					this.GridMapping.DisplayLayout.Bands[0].Groups.Add("Data source");
					this.GridMapping.DisplayLayout.Bands[0].GroupHeadersVisible = false;
					// Group and column headers are hidden, so only the cell contents show.
					this.GridMapping.DisplayLayout.Bands[0].ColHeadersVisible = false;
				}
				else
				{
					// Columns of the previous layout are detached so the calls below can assign
					// the new ones.
					foreach (UltraGridGroup UGG in this.GridMapping.DisplayLayout.Bands[0].Groups)
					{
						UGG.Columns.Clear();
					}
				}

				//Add columns in new grid
				this.GridMapping.DisplayLayout.Bands[0].LevelCount = AoPlotColumns.Count + 3;
				//Add Plot column name's first row
				this.SetColumnPropertiesOngrid(0,1,true,false,false,ref levelCount);
				//Add Plot X column's first row
				this.SetColumnPropertiesOngrid(2,3,false,true, false, ref levelCount);
				//Add Plot connector column's first row
				this.SetColumnPropertiesOngrid(4, 5, false, true, false, ref levelCount);
				//Add new columns in Plot grid(Plot columns)	
				//The starting of index to set the Mapping Columns
				int ColumnIndex = 0;
				//The starting of index of the grid columns
				int ValueIndex = 6;
				// Each plot column takes a name cell at ColumnIndex+ValueIndex and its value cell
				// right after it. Both counters step by one, so the pairs fall on columns 6/7,
				// 8/9, 10/11 and so on.
				while (ColumnIndex != AoPlotColumns.Count)
				{
					// Names are matched exactly, so a case difference falls through to the plain
					// drop-down branch.
					string PlotColumnName = ((TAoPlotColumn)AoPlotColumns[ColumnIndex]).Name.Value;
					// Units and Standards are edited through a dialog, so their value cell gets a
					// button.
					if (PlotColumnName.Equals(STAND) || PlotColumnName.Equals(UNIT))
					{
						this.SetColumnPropertiesOngrid(ColumnIndex + ValueIndex,ColumnIndex+ValueIndex+1,false,true, false, ref levelCount);
					}
					else
					{
						if (PlotColumnName.Equals(YAXCONVERSIONFACTOR))
						{
							// The conversion factor is shown as read-only text with no value list.
							this.SetColumnPropertiesOngrid(ColumnIndex + ValueIndex, ColumnIndex + ValueIndex + 1, false, false, true, ref levelCount);
						}
						else if (PlotColumnName.Equals(CLASSIF))
						{
							// Criteria passes both the button and no-edit flags.
							// SetColumnPropertiesOngrid tests the button flag first, so this cell
							// gets a button.
							this.SetColumnPropertiesOngrid(ColumnIndex + ValueIndex, ColumnIndex + ValueIndex + 1, false, true, true, ref levelCount);
						}
						else
						{
							// Any other plot column is picked from cboFields.
							this.SetColumnPropertiesOngrid(ColumnIndex + ValueIndex, ColumnIndex + ValueIndex + 1, false, false, false, ref levelCount);
						}
					}
					ColumnIndex++;
					ValueIndex++;
				}
			}
			catch (Exception exp)
			{
				throw new AquaChartingException("designer.controls.Grid.ErrorInitializingGridMapping", exp.Message);
			}
		}

		/// <summary>
		/// Sets the grid propreties. (Columns and levels)
		/// </summary>
		/// <param name="columnIndex"></param>
		/// <param name="valueIndex"></param>
		/// <param name="IsDataSource"></param>
		/// <param name="IsButtonColumn"></param>
		/// <param name="IsNotEditColumn"></param>
		/// <param name="levelCount"></param>
		private void SetColumnPropertiesOngrid(int columnIndex,int valueIndex,bool IsDataSource,bool IsButtonColumn, bool IsNotEditColumn,ref int levelCount)
		{
			//Group
			//Column
			this.GridMapping.DisplayLayout.Bands[0].Columns[columnIndex].Group = this.GridMapping.DisplayLayout.Bands[0].Groups["Colunas"];
			//Level
			this.GridMapping.DisplayLayout.Bands[0].Columns[columnIndex].Level = levelCount;
			//Activation
			this.GridMapping.DisplayLayout.Bands[0].Columns[columnIndex].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			// The name cell goes into the Colunas group as read-only text. Its value partner
			// shares the same level, and only the value column's assignment advances levelCount.
			// For example, the first call puts columns 0 and 1 on level 0 and leaves levelCount at
			// 1.
			this.GridMapping.DisplayLayout.Bands[0].Columns[columnIndex].CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;

			//Group
			//Column
			this.GridMapping.DisplayLayout.Bands[0].Columns[valueIndex].Group = this.GridMapping.DisplayLayout.Bands[0].Groups["Data source"];
			//Level	
			this.GridMapping.DisplayLayout.Bands[0].Columns[valueIndex].Level = (levelCount++);
			
			//Style - ComboList
			this.GridMapping.DisplayLayout.Bands[0].Columns[valueIndex].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
			//Activation
			this.GridMapping.DisplayLayout.Bands[0].Columns[valueIndex].CellActivation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;

			// Every value cell starts as an editable drop-down list, and the branches below
			// override that. The flags are tested in this order, so when several are true only the
			// first one applies.
			if (IsDataSource)
			{
				//List Of avaliables data sources			
				this.GridMapping.DisplayLayout.Bands[0].Columns[valueIndex].ValueList = this.cboDataSourceList;
			}
			else if (IsButtonColumn)
			{
				// Button cells open the dialogs handled in ultraGrid1_ClickCellButton; the button
				// is drawn even when the cell is not active.
				this.GridMapping.DisplayLayout.Bands[0].Columns[valueIndex].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.EditButton;
				this.GridMapping.DisplayLayout.Bands[0].Columns[valueIndex].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
			}
			else if (IsNotEditColumn)
			{
				this.GridMapping.DisplayLayout.Bands[0].Columns[valueIndex].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Edit;
				// Read-only text cell with no value list.
				this.GridMapping.DisplayLayout.Bands[0].Columns[valueIndex].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			}
			else
			{
				//List columns of influenced query				
				this.GridMapping.DisplayLayout.Bands[0].Columns[valueIndex].ValueList = this.cboFields;
			}			
		}
		
		/// <summary>
		/// Load the grid mapping with the columns of chosen data sorce 
		/// </summary>
		/// <param name="QueryName"></param>
		private void LoadMapping(string QueryName)
		{
			try
			{
				//Remove all columns mapping
				if (QueryName.Equals(""))
				{
					// An empty query name means no data source: the column list is emptied and
					// MainDataTable is left unchanged.
					this.AoColumns = new ArrayList();
					return;
				}
				//Set the Plot QuerySchema
				PlotTypeSchemas PTS = this.controller.GetQueries();
				string[] QueriesList = PTS.SchemasNames;
				//Verify if the query exists
				bool QueryExists = false;
				int i;
				for (i = 0; i < QueriesList.Length; i++)
				{
					// Linear scan of the current schema names for an exact match.
					if (QueryName.Equals(QueriesList[i]))
					{
						QueryExists = true;
					}
				}									
				// When a stored query is no longer among the schemas, the controller drops every
				// mapping of the plot, while MainDataTable and AoColumns stay as they were.
				if (!QueryExists)
				{
					//Publish the information
					controller.RemoveAllMapTo();
					MessagePublisher.publishInformation("designer.controls.Grid.QueryNotExists");
					return;
				}
				//Set the query name value
				MainDataTable.Rows[0][1] = QueryName;
				//Set mapping
				string[,] AoPlotMapping = this.controller.GetMappingOfCurrentPlot();
				// Fills the value cells from the controller's stored mapping of the current plot.
				DataManager.SetCells(MainDataTable, AoPlotMapping);
				//Sets the current Ao columns
				AoColumns =  this.controller.GetAoColumns(QueryName);
			}
			catch (AquaChartingException exp)
			{
				//Publish the exception
				throw exp;
			}
			catch (Exception exp)
			{
				throw new AquaChartingException("designer.controls.Grid.ErrorLoadingGridMapping", exp.Message);
			}
		}
		
		#endregion

		#region Events

		/// <summary>
		/// OnBeforeCellListDropDown - loads list of selected cell
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ultraGrid1_BeforeCellListDropDown(object sender, Infragistics.Win.UltraWinGrid.CancelableCellEventArgs e)
		{
			try
			{
				// Column 1 is the data source cell. Its list was already set in FillDataSource, so
				// only the width is matched.
				if (e.Cell.Column.Index != 1)
				{
                    // Mapping cells cannot be filled before a query is chosen; the warning is
                    // shown and cboFields keeps its old list.
                    if (MainDataTable.Rows[0][1].Equals(""))
                    {
                        //Publish the information
                        MessagePublisher.publishWarning("designer.controls.Grid.SelectQuery");
                        return;
                    }
					//The width of the ComboBox the same of the Cell
					this.cboFields.DropDownWidth = e.Cell.Width;
					//Plot Column used at line		
					string PlotColumnName = MainDataTable.Rows[0][e.Cell.Column.Index - 1].ToString();
					//Returns the Ao Column name						
					string AoColumnName = controller.GetColumnName(PlotColumnName);	
					//The DataSource of ComboBox
					IList AoColumnList = new ArrayList();
					//Add a empty cell in the column of grid mapping
					AoColumnList.Add("");
					// The plot column name is read from the cell left of the value cell; for
					// example, value column 7 reads its name from column 6. The first list entry
					// is always an empty choice. ND_FACTOR offers only the fixed value 0.5 instead
					// of query columns.
					if (AoColumnName.ToUpper().Equals("ND_FACTOR"))
					{
						AoColumnList.Add("0.5");
					}
					else
					{
						TAoPlotColumn PlotColumn = controller.GetPlotColumnByName(AoColumnName);
						// Only query columns whose type matches the plot column's declared type
						// are offered.
						string[] AoColumns = controller.GetAoColumnByType(PlotColumn.Type2.Value);				
						for (int i = 0; i < AoColumns.GetLength(0); i++)
						{
							AoColumnList.Add((string)AoColumns[i]);
						}
					}
					//Load the list with Ao Column of influenced query
					this.cboFields.DataSource = AoColumnList;
				}
				else
				{
					//The width of the ComboBox the same of the Cell
					this.cboDataSourceList.DropDownWidth = e.Cell.Width;
				}
			}
			catch (AquaChartingException exp)
			{
				//Publish the exception
				MessagePublisher.publish(exp);
			}
			catch (Exception exp)
			{
                // Unexpected errors are wrapped and published instead of escaping the grid event.
                MessagePublisher.publish(
                    new AquaChartingException("designer.controls.Grid.ErrorBeforeSelectingColumnMapping", exp.Message));
			}
		}

		/// <summary>
		/// OnCellListSelect - updates with values selected in combos (List of values for Query or Mapping)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ultraGrid1_CellListSelect(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			try
			{
				//cell value selected
				int columnIndex = e.Cell.Column.Index;

				//If it's Data Source it is selected
				if (e.Cell.Column.Index == 1)
				{
					//Verify if Plot is mapped before set new DataSource
					if(controller.IsCurrentPlotMapped())
					{
						// Replacing the data source of an already mapped plot needs confirmation.
						// Answering No restores the cell, and nothing else changes.
						if (MessagePublisher.publishQuestionYesNo("designer.controls.grid.ChangeDataSource") == DialogResult.No)
						{
							//Cancel change
							e.Cell.CancelUpdate();
							// CancelUpdate puts the previous query name back in the cell.
							return;
						}
					}
					//Clear the plot view
					if (this.OnClearPlotView != null)
					{
						OnClearPlotView();
					}
					//Gets the new DataSource to set
					string QueryName = e.Cell.Text;
					//Update data source
					this.controller.UpdatePlotSrcSchema(QueryName);
					//Load new data source					 
					this.LoadMapping(QueryName);
					e.Cell.DroppedDown = false;
					// LoadMapping writes the name into row 0 only when the query is found, so it
					// is written here as well.
					MainDataTable.Rows[0][columnIndex] = QueryName;
					//Refresh the grid
					this.Refresh();
				}
				else 
				{				
					//Mapping Value
					IList Values = new ArrayList(1);
					// SetColumn takes a list, so the single choice is wrapped in a one-element
					// list.
					Values.Add(e.Cell.Text);
					//Put Value in DataTable
					MainDataTable.Rows[0][columnIndex] = Values[0];
					//Plot Column used at line					
					string PlotColumn = MainDataTable.Rows[0][columnIndex-1].ToString();
					//Returns the Ao Column name						
					string AoColumnName = controller.GetColumnName(PlotColumn);
					// ND_FACTOR is stored through SetNdFactor instead of as a column mapping;
					// every other plot column maps to the chosen query column.
					if (AoColumnName.ToUpper().Equals("ND_FACTOR"))
					{
						controller.SetNdFactor(Values[0].ToString());
					}
					else
					{
						//Call controller methods
						controller.SetColumn(AoColumnName, Values);
					}
					//Verify if it's XAX column name
					if (AoColumnName.ToUpper().Equals(AxTime))
					{
						//Verify if the event exists
						if(onChangeXColumn!= null)										
						{
							//Trigger the event
							onChangeXColumn(Values[0].ToString());
						}	
					}
					//Verify if it's YAX column name
					if (AoColumnName.ToUpper().Equals(AyValue))
					{
						//Verify if the event exists
						if(onChangeYColumn!= null)										
						{
							//Trigger the event
							onChangeYColumn(Values[0].ToString());
						}
					}
					//Collapse the combo
					e.Cell.DroppedDown = false;
				}
				//If all cells are filled
				if (VerifyAllRequirementColumnFilled())
				{
					//Must occur the ao components update
					this.Parent.Cursor = Cursors.WaitCursor;
					//refresh the preview
					if (this.OnRefreshMapping != null)
					{
						// OnRefreshMapping lets the owner rebuild the preview, and the wait cursor
						// covers that call.
						OnRefreshMapping();
						this.Parent.Cursor = Cursors.Default;
					}
				}
			}
			catch (AquaChartingException exp)
			{				
				//Cancel cell update
				e.Cell.CancelUpdate();
				//Publish the exception
				MessagePublisher.publish(exp);
			}
			catch (Exception exp)
			{				
				//Cancel cell update
				e.Cell.CancelUpdate();
				//Publish the exception
				MessagePublisher.publish(new AquaChartingException("designer.controls.Grid.ErrorSelectingColumnList", exp.Message));
			}
		}

		/// <summary>
		/// OnClickCellButton - Shows Units, Standards, Criteria or Connectors formatting form
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ultraGrid1_ClickCellButton(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			try
			{
				// Each button dialog needs the query's columns, so nothing opens until column 1
				// holds a query name.
				if (MainDataTable.Rows[0][1].Equals(""))
				{
					//Publish the information
					MessagePublisher.publishWarning("designer.controls.Grid.SelectQuery");
					return;
				}
				//Gets Ao columns of current data source
				string[] AvailableListValues = GetAoColumns();

				//Cell Column
				int ValueIndex = e.Cell.Column.Index;

				//Gets the Cell Mapping Values
				string MappingValues = e.Cell.Value.ToString();

				//Plot Column used at line					
				string PlotColumnName = MainDataTable.Rows[0][ValueIndex - 1].ToString();
				//Returns the Ao Column name						
				string AoColumnName = controller.GetColumnName(PlotColumnName);

				//Verify if it's Connector or Discrete Column
				if (ValueIndex == 3 || ValueIndex == 5)
				{
					// Column 3 (X/Y axes) and column 5 (connector) allow several query columns. On
					// OK, the checked-items string is stored in both the cell and MainDataTable.
					frmCheckBox FCB = new frmCheckBox();
					try
					{
						//Sets list of mapping columns values
						FCB.List.SetItemList(AvailableListValues);
						//If the cell Value is not empty sets the checked items in list
						if (!MappingValues.Equals(""))
						{
							// An existing cell value pre-checks its items; an empty cell skips
							// pre-checking.
							FCB.List.SetCheckList(MappingValues);
						}
						//If form returns yes - the mapping becomes the FCB result
						if (FCB.ShowDialog() == DialogResult.OK)
						{
							e.Cell.Value = (string)FCB.List.GetItemsCheckedInString();
							MainDataTable.Rows[0][ValueIndex] = FCB.List.GetItemsCheckedInString();
                            //XAX-YAX is set
							if (e.Cell.Column.Index == 3)
							{
								// The flag tells the controller whether the axes (true, column 3)
								// or the connector (false, column 5) were set, and the full query
								// column list is passed along.
								controller.SetColumn(true, FCB.List.GetCheckedItems(), AoColumns);
							}
                            //Connector is set
							else
							{
								controller.SetColumn(false, FCB.List.GetCheckedItems(), AoColumns);
							}							
							//If all cells are filled
							if(VerifyAllRequirementColumnFilled() && this.OnRefreshMapping != null)
							{
								OnRefreshMapping();
							}
						}
					}
					finally
					{
						// The dialog is disposed even when the controller call or the refresh
						// throws.
						FCB.Dispose();
					}
				}

                //Verify if it's Unit Column
				else if (AoColumnName == UNIT)
				{
                    //The PlotColumn
					TAoPlotColumn plotColumn = controller.GetPlotColumnByName(AoColumnName);
                    //The FormUnits is a frm that contains info about unity configuration.
					FormUnits fu = new FormUnits();
                    //Sets the form values.
					if (plotColumn.HasCategories() && plotColumn.HasIds())
					{
						// The unit caption is resolved only when both categories and ids exist.
						// The TE_Units is rebuilt from the stored categories, powers and ids
						// strings.
						fu.Category = plotColumn.Categories.ToString();
						string id = plotColumn.Ids.Value;
						string powers = plotColumn.Powers.Value;
						string serial = plotColumn.Categories.Value;
						controller = TaoDesignController.Instance;
						TE_Units u = new TE_Units(serial, powers, id);
						fu.Id = GetCaptionFromTE_Unit(u);
					}
					if (plotColumn.HasDescription())
					{
						fu.Description = plotColumn.Description.Value;
					}
					if (plotColumn.HasCoefficient())
					{
						fu.Coefficient = plotColumn.Coefficient.Value.ToString();
					}
					// The conversion factor comes from the last cell of the row and is written
					// back there on OK.
					fu.ConversionFactor = e.Cell.Row.Cells[e.Cell.Row.Cells.Count-1].Value.ToString();
					//If Form returns yes the mapping setted in form is the cell value
					if (fu.ShowDialog() == DialogResult.OK)
					{
						//Mapping value
						e.Cell.Value = (string)fu.StringMapping;
						e.Cell.Row.Cells[e.Cell.Row.Cells.Count - 1].Value = 
							(string)fu.ConversionFactor;
					}
					//If all cells are filled
					if(VerifyAllRequirementColumnFilled() && this.OnRefreshMapping != null)
					{
						// The refresh check runs even when the dialog was cancelled.
						OnRefreshMapping();		
					}
				}

                //Verify if it's Standard Column
				else if (AoColumnName == STAND)
				{
					if (MainDataTable.Rows[0][1].Equals(""))
					{
						MessagePublisher.publishWarning("designer.Grid.CanNotAddStandardWithOutDataSource");
					}
					else
					{
						//Form standard
						FormStandards FS = new FormStandards(AoColumnName, AoColumns, GetStandardAoColumns(MappingValues));
						// The existing cell text is split on ';' to preselect standards. The
						// mapping is read back after the dialog closes, with no check of its
						// result, and then copied into MainDataTable so the requirement check sees
						// it.
						FS.ShowDialog();
						//Mapping Value
						e.Cell.Value = FS.GetMapping();
						MainDataTable.Rows[0][ValueIndex] = e.Cell.Value;
						//If all cells are filled
						if (VerifyAllRequirementColumnFilled() && this.OnRefreshMapping != null)
						{
							OnRefreshMapping();
						}
					}
				}

                //Verify if it's Criteria Column
				else if (AoColumnName == CLASSIF)
				{
					//Initialize Classification Dialog --------------------------------------------	
					
					PlotSettings PS = controller.GetPlotSettings();
					// A plot without a bar color schema starts from a new one.
					cSchema = PS.BarColorSchema;
					if(cSchema == null)
					{
						cSchema = new ColorSchema();
					}
					string[] classifCols = GetClassificationColumns();
					// The starting selection is the schema's mapped column, replaced by the
					// position of the current cell text in classifCols when found. For example,
					// with classifCols {"<None>","depth","temp"} and the cell holding "temp",
					// index becomes 2.
					int index	 = cSchema.GetMappedColumn();
					for (int i = 0; i < classifCols.Length; i++)
					{
						if (classifCols[i].Equals((string)e.Cell.Value))
						{
							index = i;
							break;
						}
					}					

                    //Event to the classification values
					if (this.onGetDateTimeValues != null)
					{
						// The owner can answer this synchronously by calling SetDateTimeValues,
						// which fills dateTimeValues before the dialog reads it.
						onGetDateTimeValues();
					}
                    //The evant triggered
					cSchema.OnClassificationChanged += new ColorSchema.OnClassificationChangedEvent(cSchema_OnClassificationChanged);
					//The form called
					DialogResult dlgResult = cSchema.ShowDialog(dateTimeValues, classifCols, index);
					//Event to classification values.
					cSchema.OnClassificationChanged -= new ColorSchema.OnClassificationChangedEvent(cSchema_OnClassificationChanged);
					
					// The classification handler was attached only while the dialog was open. Its
					// removal matches because the new delegate names the same method on the same
					// target.
					if (dlgResult == DialogResult.OK)
					{
                        //Sets the it value
						if (cSchema.GetColorSchemaType() == ColorSchemaType.GRADUATED_COLOR)
						{
							// A graduated schema shows a fixed label; otherwise, the cell shows
							// the mapped column's name looked up in classifCols.
							e.Cell.Value = "Graduated Color";	
						}
						else
						{
							e.Cell.Value = classifCols[cSchema.GetMappedColumn()];	
						}

						// Copied into MainDataTable so VerifyAllRequirementColumnFilled sees the
						// new value.
						MainDataTable.Rows[0][ValueIndex] = e.Cell.Value;
						//Sets PlotSettings
						PS.BarColorSchema = cSchema;					
						// Writing the settings back stores the edited schema on the plot.
						controller.SetPlotSettings(PS);
						//sets Plot column
						IList columns = new ArrayList(1);						
						columns.Add(classifCols[cSchema.GetMappedColumn()]);

						// The plot column is mapped to classifCols at the schema's mapped index
						// even for the graduated type, so index 0 maps it to "<None>".
						controller.SetColumn(AoColumnName, columns);
					}
					//If all cells are filled
					if (VerifyAllRequirementColumnFilled() && this.OnRefreshMapping != null)
					{
						OnRefreshMapping();
					}
				}			
			}
			catch (AquaChartingException exp)
			{
				//Cancel change
				e.Cell.CancelUpdate();
				//Publish the exception
				MessagePublisher.publish(exp);
				
			}
			catch (Exception exp)
			{
				//Cancel change
				e.Cell.CancelUpdate();
				//Publish the exception
				MessagePublisher.publish(new AquaChartingException("designer.controls.Grid.ErrorMultSelectingColumnList", exp.Message));
			}
		}
		
		private string GetCaptionFromTE_Unit(TE_Units unit)
		{
			// Tries each caption of the unit's categories and builds the unit that caption names
			// with factor 1.0. It then compares the concatenated serialized categories, powers and
			// ids. The first exact match wins, and an empty string is returned when none matches.
			IList captions = controller.unitConverter.GetCategoryUnitsCaptions(unit.SerializedCategories,true);
			foreach (string caption in captions)
			{
				TE_Units multipliedUnit = UnitConverter.CreateKnownUnitByCaption(unit.SerializedCategories, caption, 1.0);
				String multipliedU = multipliedUnit.SerializedCategories + multipliedUnit.SerializedPowers + multipliedUnit.SerializedIds;
				String u = unit.SerializedCategories + unit.SerializedPowers + unit.SerializedIds;
				if (multipliedU.Equals(u))
				{
					return caption;
				}
			}
			return "";
		}

        /// <summary>
        /// Checks if all the mapping is set.
        /// </summary>
		private bool VerifyAllRequirementColumnFilled()
		{
			try
			{
				// Checks value columns 1, 5 and 9, because i runs 1, 3, 5, 7, 9 and skips 3 and 7.
				// A DBNull or empty cell in any of them makes the result false.
				bool acceptEnablePreview = true;
				//Verify if decoration column is filled
				for (int i = 1; i < 10; i+=2)
				{
					switch(i)
					{
							//The y2ax column is not required
						case 3:
							continue;
							//The measr column is not required
						case 7:
							continue;
					}
					//If cell is empty or doesn't has done updated
					if (MainDataTable.Rows[0][i].GetType() == typeof(DBNull) ||
						MainDataTable.Rows[0][i].Equals(""))
					{
						acceptEnablePreview = false;
					}
				}
				return acceptEnablePreview;
			}
			catch(Exception exp)
			{
				//publish the exception
				throw new AquaChartingException("designer.controls.Grid.ErrorSettingValuesInGridMappping", exp.Message);
			}
		}

		/// <summary>
		/// from a string get the values splitted by ";" to a IList 
		/// </summary>
		/// <param name="MappingValues"> Allways is the Cell value</param>
		/// <returns>Values splitteds</returns>
		private IList GetStandardAoColumns(string MappingValues)
		{
			// The local list hides the AoColumns field, which is left untouched. Splitting on ';'
			// trims each piece: "A; B ;C" gives A, B and C, "A;;B" keeps an empty middle entry, a
			// trailing ';' adds nothing, and whitespace-only text gives an empty list.
			IList AoColumns = new ArrayList();
			string remaining = (string)MappingValues.Clone();
			int index = -1;
			while (!remaining.Trim().Equals(""))
			{
				index = remaining.IndexOf(";");
				if (index == -1)
				{
					AoColumns.Add(remaining.Trim());
					remaining = "";
				}
				else
				{
					AoColumns.Add(remaining.Substring(0, index).Trim());
					remaining = remaining.Substring(index + 1);
				}
			}
			return AoColumns;
		}
		
		/// <summary>
		/// Used to select the cell but prevent its deletion
		/// </summary>
		private void GridMapping_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Snapshot of the active cell before the key acts; with no active cell, an empty
			// string is recorded.
			currentCell = ((UltraGrid)sender).ActiveCell;
			CurrentCellValue = currentCell != null ? currentCell.Value.ToString() : "";
			IsKeyDown = true;
		}

		private void GridMapping_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
				// Restores the snapshot only if the same cell is still active, so a key that moves
				// to another cell leaves both cells alone.
				if (IsKeyDown && currentCell != null && currentCell == ((UltraGrid)sender).ActiveCell)
				{
					// Writing the saved text back undoes anything the key typed or deleted.
					currentCell.Value = CurrentCellValue;
					IsKeyDown = false;
				}
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}

		private void GridMapping_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Last mouse-down point in the grid's client coordinates, exposed through the public
			// CellButtonLocation field.
			CellButtonLocation = new Point(e.X,e.Y);
		}
		
		private void cSchema_OnClassificationChanged(string field)
		{
			// Acts only while cSchema is set, which ultraGrid1_ClickCellButton does before opening
			// the dialog.
			if (cSchema != null)
			{
				if (field.Equals("<None>"))
				{
					// "<None>" is the placeholder at index 0 of GetClassificationColumns and means
					// no column.
					field = "";
				}
				if (this.OnGetClassificationValues != null)
				{
					OnGetClassificationValues(field);
				}
				// m_ClassificationValues holds whatever SetClassificationValues stored last, so an
				// event handler that calls it during the event makes the new values reach the
				// schema here.
				cSchema.SetClassificationValues(m_ClassificationValues);
			}
		}

		#endregion
	}
}
