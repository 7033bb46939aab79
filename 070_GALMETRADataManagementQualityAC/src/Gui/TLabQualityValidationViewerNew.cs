/*
 * Shows lab quality validation results as one read-only grid per requested check (spikes, blanks,
 * duplicates, dilutions, MDL, holding time). All grids are bound to the controller's single lab
 * quality data table and differ only in their visible columns and quality-code filters. On load
 * the form titles and tags the six designer tabs by LabQualityReportsOrder, drops the tabs of
 * checks that were not requested, binds the remaining grids, starts validation on the controller
 * and then configures each grid. While validation runs, controller events move the progress bar,
 * paint violating cells with highlight appearances keyed by rule ID and switch a tab's icon to the
 * error image; the done event re-enables the buttons. The localized VIEW_* resource strings are
 * the shared key across tab tags, grid tags, resultsTypesTable, m_table_rules and the export XML.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Documents.Excel;
using GALMETRA.DataManagement.QualityAC.Business;
using GALMETRA.DataManagement.QualityAC.Business.Validation;

namespace GALMETRA.DataManagement.QualityAC.Gui
{
	/// <summary>
	/// Summary description for LabQualityValidationViewer.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TLabQualityValidationViewerNew : System.Windows.Forms.Form
	{
		#region Private member vars

		//Below strings should never be translated. These are rule names and should match the rule names in XML file and not language specific
		private const string ViolatedRuleDuplicates	= "LabQuality.Duplicates";
		/// <summary>
		/// Each of these is compared, through m_table_rules, with the ViolatedRuleID of a violation
		/// event to decide which tab gets the error icon.
		/// </summary>
		private const string ViolatedRuleSpikes		= "LabQuality.Spikes";
		private const string ViolatedRuleBlanks		= "LabQuality.Blanks";
		private const string ViolatedRuleDilutions	= "LabQuality.Dilutions";
		private const string ViolatedRuleMDL		= "LabQuality.MDL";
		private const string ViolatedRuleHoldingTime = "LabQuality.HoldingTime";

		/// <summary>
		/// LabQualityReportsOrder keys of m_table_reports_order, copied and reversed by
		/// MakeReportsOrder and walked by SetTabsByreportsOrder.
		/// </summary>
		private System.Collections.ArrayList m_list_report_order_keys;
		/// <summary>
		/// VIEW_* resource strings of the requested checks, filled by SetupResultsTypes; a tab
		/// survives Load only if its tag is in this list.
		/// </summary>
		private System.Collections.ArrayList m_list_report = new ArrayList();
		/// <summary>
		/// Grids on the tabs kept by Load; the violation handler and the export loop iterate this
		/// list.
		/// </summary>
		private System.Collections.ArrayList m_list_grids = new ArrayList();
		/// <summary>
		/// Export description: a Root element with one Grid element (Text, Tag, Report) per kept
		/// tab, handed as XML to the export dialog.
		/// </summary>
		private System.Xml.XmlDocument m_export_doc = new XmlDocument();
		/// <summary>
		/// Maps each LabQualityReportsOrder value to its localized tab title.
		/// </summary>
		private System.Collections.Hashtable m_table_reports_order = new Hashtable();
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.ProgressBar progressBar;		
		private System.Windows.Forms.Label labQualityValidationLabel;
		private System.Windows.Forms.Label labQualityValidationLine;
		/// <summary>
		/// Maps a VIEW_* resource string to the rule name constant above, so a violation's rule ID
		/// can be matched to its tab.
		/// </summary>
		private System.Collections.Hashtable m_table_rules = new Hashtable();

		#endregion

		#region Components

		private System.Windows.Forms.Button helpButton;
		private System.Windows.Forms.ComboBox resultsTypeComboBox;
		private System.Windows.Forms.Label lineLabel;
		private UltraGridExcelExporter gridExcelExporter;
		private System.Windows.Forms.Button buttonViewLog;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		private UltraGrid dataGrid;
		private UltraGrid dataGrid1;
		private UltraGrid dataGrid2;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabPage tabPage4;
		private UltraGrid dataGrid3;
		private System.Windows.Forms.TabPage tabPage5;
		private UltraGrid dataGrid4;
		private System.Windows.Forms.TabPage tabPage6;
		private UltraGrid dataGrid5;
		private Button buttonFlag;
		private Infragistics.Win.SupportDialogs.FilterUIProvider.UltraGridFilterUIProvider ultraGridFilterUIProvider1;
		private Button exportButton;

		#endregion

		#region Private data members
		/// <summary>
		/// Grid currently being configured; Load sets it before binding each grid and again in its
		/// setup loop, and SetupResultsGrid, SetupViolationAppearances and the column helpers act
		/// on it. After Load it refers to the last grid in m_list_grids.
		/// </summary>
		private UltraGrid m_data_grid;

		private TLabQualityController labQualityController = null;
		/// <summary>
		/// Maps VIEW_* resource strings to LabQualityOperations for the requested checks; rebuilt
		/// on every call to SetupResultsTypes.
		/// </summary>
		private Hashtable resultsTypesTable = null;
		/// <summary>
		/// Set by the violation handler when a violating cell exists in any grid; decides whether
		/// the flag button is enabled when validation ends.
		/// </summary>
		private bool m_is_false_reports = false;
		/// <summary>
		/// Path of the log copy opened by ButtonViewLog_Click and deleted when the log viewer
		/// closes.
		/// </summary>
		private string m_log_file_name; //it is temporary log file name
		public string m_config_file;
		/// <summary>
		/// Signature used to re-invoke SetControlPropertyValue on the control's own thread.
		/// </summary>
		private delegate void SetControlValueCallback(Control oControl, string propName, object propValue);
		#endregion

		#region Construction, Initialization, Load and Close
		/// <summary>
		/// The controller is attached before the designer code runs, so a null controller throws
		/// before any control is created.
		/// </summary>
		public TLabQualityValidationViewerNew(TLabQualityController controller)
		{
			RegisterWithController(controller);
			InitializeComponent();
			this.Load += new System.EventHandler(this.TLabQualityValidationViewer_Load);
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds six tab pages, each holding one read-only grid docked to fill it; the page order
		/// here is the position that LabQualityReportsOrder values index (Spike 0, Blank 1,
		/// Duplicate 2, Dilution 3, MDL 4, Holding Time 5). The image list gives tab icons 0 ok, 1
		/// error, 2 unknown. The asterisk-prefixed button and tab texts are overwritten at load
		/// from resources.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TLabQualityValidationViewerNew));
			this.closeButton = new System.Windows.Forms.Button();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.resultsTypeComboBox = new System.Windows.Forms.ComboBox();
			this.labQualityValidationLabel = new System.Windows.Forms.Label();
			this.labQualityValidationLine = new System.Windows.Forms.Label();
			this.lineLabel = new System.Windows.Forms.Label();
			this.helpButton = new System.Windows.Forms.Button();
			this.exportButton = new System.Windows.Forms.Button();
			this.gridExcelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
			this.buttonViewLog = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.dataGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.dataGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.dataGrid2 = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.dataGrid3 = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.dataGrid4 = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.tabPage6 = new System.Windows.Forms.TabPage();
			this.dataGrid5 = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.buttonFlag = new System.Windows.Forms.Button();
			this.ultraGridFilterUIProvider1 = new Infragistics.Win.SupportDialogs.FilterUIProvider.UltraGridFilterUIProvider(this.components);
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			this.tabPage2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.tabPage3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid2)).BeginInit();
			this.tabPage4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid3)).BeginInit();
			this.tabPage5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid4)).BeginInit();
			this.tabPage6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid5)).BeginInit();
			this.SuspendLayout();
			// 
			// closeButton
			// 
			this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.closeButton.Location = new System.Drawing.Point(464, 376);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(75, 23);
			this.closeButton.TabIndex = 1;
			this.closeButton.Text = "*Close";
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// progressBar
			// 
			this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar.Location = new System.Drawing.Point(20, 336);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(588, 16);
			this.progressBar.Step = 1;
			this.progressBar.TabIndex = 2;
			// 
			// resultsTypeComboBox
			// 
			this.resultsTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.resultsTypeComboBox.Location = new System.Drawing.Point(8, 376);
			this.resultsTypeComboBox.Name = "resultsTypeComboBox";
			this.resultsTypeComboBox.Size = new System.Drawing.Size(44, 21);
			this.resultsTypeComboBox.TabIndex = 3;
			this.resultsTypeComboBox.Visible = false;
			this.resultsTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.resultsTypeComboBox_SelectedIndexChanged);
			// 
			// labQualityValidationLabel
			// 
			this.labQualityValidationLabel.Location = new System.Drawing.Point(8, 12);
			this.labQualityValidationLabel.Name = "labQualityValidationLabel";
			this.labQualityValidationLabel.Size = new System.Drawing.Size(160, 23);
			this.labQualityValidationLabel.TabIndex = 4;
			this.labQualityValidationLabel.Text = "*Lab Quality Validation Results";
			this.labQualityValidationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labQualityValidationLabel.Visible = false;
			// 
			// labQualityValidationLine
			// 
			this.labQualityValidationLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.labQualityValidationLine.BackColor = System.Drawing.SystemColors.ControlDark;
			this.labQualityValidationLine.Location = new System.Drawing.Point(48, 23);
			this.labQualityValidationLine.Name = "labQualityValidationLine";
			this.labQualityValidationLine.Size = new System.Drawing.Size(570, 1);
			this.labQualityValidationLine.TabIndex = 5;
			this.labQualityValidationLine.Visible = false;
			// 
			// lineLabel
			// 
			this.lineLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lineLabel.BackColor = System.Drawing.SystemColors.ControlDark;
			this.lineLabel.Location = new System.Drawing.Point(10, 360);
			this.lineLabel.Name = "lineLabel";
			this.lineLabel.Size = new System.Drawing.Size(608, 1);
			this.lineLabel.TabIndex = 6;
			// 
			// helpButton
			// 
			this.helpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.helpButton.Location = new System.Drawing.Point(544, 376);
			this.helpButton.Name = "helpButton";
			this.helpButton.Size = new System.Drawing.Size(75, 23);
			this.helpButton.TabIndex = 7;
			this.helpButton.Text = "*Help";
			this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
			// 
			// exportButton
			// 
			this.exportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.exportButton.Location = new System.Drawing.Point(359, 376);
			this.exportButton.Name = "exportButton";
			this.exportButton.Size = new System.Drawing.Size(100, 23);
			this.exportButton.TabIndex = 8;
			this.exportButton.Text = "*Export Results...";
			this.exportButton.Click += new System.EventHandler(this.exportButton_Click);
			// 
			// buttonViewLog
			// 
			this.buttonViewLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonViewLog.Location = new System.Drawing.Point(264, 376);
			this.buttonViewLog.Name = "buttonViewLog";
			this.buttonViewLog.Size = new System.Drawing.Size(88, 23);
			this.buttonViewLog.TabIndex = 9;
			this.buttonViewLog.Text = "*View Log File";
			this.buttonViewLog.Click += new System.EventHandler(this.ButtonViewLog_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Controls.Add(this.tabPage4);
			this.tabControl1.Controls.Add(this.tabPage5);
			this.tabControl1.Controls.Add(this.tabPage6);
			this.tabControl1.ImageList = this.imageList1;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(632, 332);
			this.tabControl1.TabIndex = 11;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.dataGrid);
			this.tabPage1.Location = new System.Drawing.Point(4, 23);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(624, 305);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Tag = "";
			this.tabPage1.Text = "**Spike results";
			// 
			// dataGrid
			// 
			this.dataGrid.DisplayLayout.MaxColScrollRegions = 1;
			this.dataGrid.DisplayLayout.MaxRowScrollRegions = 1;
			this.dataGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.dataGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.dataGrid.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
			this.dataGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.dataGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.dataGrid.DisplayLayout.Override.FixedRowIndicator = Infragistics.Win.UltraWinGrid.FixedRowIndicator.None;
			this.dataGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
			this.dataGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.None;
			this.dataGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
			this.dataGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid.Location = new System.Drawing.Point(0, 0);
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.Size = new System.Drawing.Size(624, 305);
			this.dataGrid.TabIndex = 1;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.dataGrid1);
			this.tabPage2.Location = new System.Drawing.Point(4, 23);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(624, 305);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Tag = "";
			this.tabPage2.Text = "**Blank results";
			// 
			// dataGrid1
			// 
			this.dataGrid1.DisplayLayout.MaxColScrollRegions = 1;
			this.dataGrid1.DisplayLayout.MaxRowScrollRegions = 1;
			this.dataGrid1.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.dataGrid1.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.dataGrid1.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
			this.dataGrid1.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.dataGrid1.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.dataGrid1.DisplayLayout.Override.FixedRowIndicator = Infragistics.Win.UltraWinGrid.FixedRowIndicator.None;
			this.dataGrid1.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
			this.dataGrid1.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid1.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid1.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid1.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.None;
			this.dataGrid1.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
			this.dataGrid1.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid1.Location = new System.Drawing.Point(0, 0);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.Size = new System.Drawing.Size(624, 305);
			this.dataGrid1.TabIndex = 2;
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.dataGrid2);
			this.tabPage3.Location = new System.Drawing.Point(4, 23);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(624, 305);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Tag = "";
			this.tabPage3.Text = "**Duplicate results";
			// 
			// dataGrid2
			// 
			this.dataGrid2.DisplayLayout.MaxColScrollRegions = 1;
			this.dataGrid2.DisplayLayout.MaxRowScrollRegions = 1;
			this.dataGrid2.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.dataGrid2.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.dataGrid2.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
			this.dataGrid2.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.dataGrid2.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.dataGrid2.DisplayLayout.Override.FixedRowIndicator = Infragistics.Win.UltraWinGrid.FixedRowIndicator.None;
			this.dataGrid2.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
			this.dataGrid2.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid2.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid2.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid2.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.None;
			this.dataGrid2.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
			this.dataGrid2.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.dataGrid2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid2.Location = new System.Drawing.Point(0, 0);
			this.dataGrid2.Name = "dataGrid2";
			this.dataGrid2.Size = new System.Drawing.Size(624, 305);
			this.dataGrid2.TabIndex = 2;
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.dataGrid3);
			this.tabPage4.Location = new System.Drawing.Point(4, 23);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Size = new System.Drawing.Size(624, 305);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Tag = "";
			this.tabPage4.Text = "**Dilution results";
			// 
			// dataGrid3
			// 
			this.dataGrid3.DisplayLayout.MaxColScrollRegions = 1;
			this.dataGrid3.DisplayLayout.MaxRowScrollRegions = 1;
			this.dataGrid3.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.dataGrid3.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.dataGrid3.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
			this.dataGrid3.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.dataGrid3.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.dataGrid3.DisplayLayout.Override.FixedRowIndicator = Infragistics.Win.UltraWinGrid.FixedRowIndicator.None;
			this.dataGrid3.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
			this.dataGrid3.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid3.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid3.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid3.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.None;
			this.dataGrid3.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
			this.dataGrid3.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.dataGrid3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid3.Location = new System.Drawing.Point(0, 0);
			this.dataGrid3.Name = "dataGrid3";
			this.dataGrid3.Size = new System.Drawing.Size(624, 305);
			this.dataGrid3.TabIndex = 3;
			// 
			// tabPage5
			// 
			this.tabPage5.Controls.Add(this.dataGrid4);
			this.tabPage5.Location = new System.Drawing.Point(4, 23);
			this.tabPage5.Name = "tabPage5";
			this.tabPage5.Size = new System.Drawing.Size(624, 305);
			this.tabPage5.TabIndex = 4;
			this.tabPage5.Text = "**MDL results";
			// 
			// dataGrid4
			// 
			this.dataGrid4.DisplayLayout.MaxColScrollRegions = 1;
			this.dataGrid4.DisplayLayout.MaxRowScrollRegions = 1;
			this.dataGrid4.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.dataGrid4.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.dataGrid4.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
			this.dataGrid4.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.dataGrid4.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.dataGrid4.DisplayLayout.Override.FixedRowIndicator = Infragistics.Win.UltraWinGrid.FixedRowIndicator.None;
			this.dataGrid4.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
			this.dataGrid4.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid4.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid4.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid4.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.None;
			this.dataGrid4.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
			this.dataGrid4.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.dataGrid4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid4.Location = new System.Drawing.Point(0, 0);
			this.dataGrid4.Name = "dataGrid4";
			this.dataGrid4.Size = new System.Drawing.Size(624, 305);
			this.dataGrid4.TabIndex = 4;
			// 
			// tabPage6
			// 
			this.tabPage6.Controls.Add(this.dataGrid5);
			this.tabPage6.Location = new System.Drawing.Point(4, 23);
			this.tabPage6.Name = "tabPage6";
			this.tabPage6.Size = new System.Drawing.Size(624, 305);
			this.tabPage6.TabIndex = 5;
			this.tabPage6.Text = "**Holding Time results";
			// 
			// dataGrid5
			// 
			this.dataGrid5.DisplayLayout.MaxColScrollRegions = 1;
			this.dataGrid5.DisplayLayout.MaxRowScrollRegions = 1;
			this.dataGrid5.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.dataGrid5.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.dataGrid5.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
			this.dataGrid5.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.dataGrid5.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.dataGrid5.DisplayLayout.Override.FixedRowIndicator = Infragistics.Win.UltraWinGrid.FixedRowIndicator.None;
			this.dataGrid5.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
			this.dataGrid5.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid5.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid5.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid5.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.None;
			this.dataGrid5.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
			this.dataGrid5.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.dataGrid5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid5.Location = new System.Drawing.Point(0, 0);
			this.dataGrid5.Name = "dataGrid5";
			this.dataGrid5.Size = new System.Drawing.Size(624, 305);
			this.dataGrid5.TabIndex = 5;
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "ok.png");
			this.imageList1.Images.SetKeyName(1, "error.png");
			this.imageList1.Images.SetKeyName(2, "unknown.png");
			// 
			// buttonFlag
			// 
			this.buttonFlag.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonFlag.Enabled = false;
			this.buttonFlag.Location = new System.Drawing.Point(112, 376);
			this.buttonFlag.Name = "buttonFlag";
			this.buttonFlag.Size = new System.Drawing.Size(147, 23);
			this.buttonFlag.TabIndex = 12;
			this.buttonFlag.Text = "*Write Flags to Database...";
			this.buttonFlag.Click += new System.EventHandler(this.ButtonWriteFlags_Click);
			// 
			// TLabQualityValidationViewerNew
			// 
			this.AcceptButton = this.closeButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(632, 406);
			this.Controls.Add(this.buttonFlag);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.buttonViewLog);
			this.Controls.Add(this.exportButton);
			this.Controls.Add(this.helpButton);
			this.Controls.Add(this.lineLabel);
			this.Controls.Add(this.labQualityValidationLabel);
			this.Controls.Add(this.resultsTypeComboBox);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.labQualityValidationLine);
			this.Name = "TLabQualityValidationViewerNew";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "TLabQualityValidationViewer";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TLabQualityValidationViewerNew_FormClosing);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.tabPage2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.tabPage3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid2)).EndInit();
			this.tabPage4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid3)).EndInit();
			this.tabPage5.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid4)).EndInit();
			this.tabPage6.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid5)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Subscribes the three handlers that drive this form during validation; throws on null, so
		/// the rest of the form can rely on having a controller.
		/// </summary>
		private void RegisterWithController(TLabQualityController controller)
		{
			if(controller == null)
			{
				throw(new Exception("Something wrong... lab quality Controller is Null"));
			}

			labQualityController = controller;
			labQualityController.ValidationDone += new TLabQualityController.ValidationDoneEventHandler(labQualityController_ValidationDone);
			labQualityController.ProgressStep += new TLabQualityController.ProgressStepEventHandler(labQualityController_ProgressStep);
			labQualityController.ViolationFound += new TLabQualityController.ViolationFoundEventHandler(labQualityController_ViolationFound);
		}

		/// <summary>
		/// Drops the reference to the controller; the handlers added in RegisterWithController are
		/// left attached.
		/// </summary>
		private void UnRegisterFromController()
		{
			labQualityController = null;
		}
		
		/// <summary>
		/// Builds the lookup tables for the requested checks from the controller's
		/// RequestedOperations. For each check flagged true, its localized VIEW_* string becomes a
		/// key in resultsTypesTable (to the operation), an entry in m_list_report and a key in
		/// m_table_rules (to the rule name). Each of the six operations needs a bool value in
		/// RequestedOperations, because unboxing a missing entry throws. Example: with only SPIKES
		/// and MDL true, two tabs survive Load and their grids map to SPIKES and MDL.
		/// </summary>
		private void SetupResultsTypes()
		{
			resultsTypeComboBox.Items.Clear();
			resultsTypesTable = new Hashtable();

			if(labQualityController == null)
			{
				Common.Logger.LogMessage("SetupResultsTypes: Lab quality controller null", Common.LoggingLevel.Information);
				throw(new Exception("SetupResultsTypes: Lab quality controller null"));
			}

			TResourceManager resources = TResourceManager.GetInstance();
			Hashtable requested_operations = labQualityController.RequestedOperations;
						
			if((bool)requested_operations[TLabQualityController.LabQualityOperations.DUPLICATES])
			{
				resultsTypesTable.Add(resources.GetResource(TResourceManager.LanguageResources.VIEW_DUPLICATE_RESULTS), TLabQualityController.LabQualityOperations.DUPLICATES);
				//binding report name and report type with a temp string for finding report and report type
				m_list_report.Add(resources.GetResource(TResourceManager.LanguageResources.VIEW_DUPLICATE_RESULTS));
				//binding report name and violated rule id to find if any violation occurs
				m_table_rules.Add(resources.GetResource(TResourceManager.LanguageResources.VIEW_DUPLICATE_RESULTS), ViolatedRuleDuplicates);
			}
			if((bool)requested_operations[TLabQualityController.LabQualityOperations.SPIKES])
			{
				resultsTypesTable.Add(resources.GetResource(TResourceManager.LanguageResources.VIEW_SPIKE_RESULTS), TLabQualityController.LabQualityOperations.SPIKES);
				//binding report name and report type with a temp string for finding report and report type
				m_list_report.Add(resources.GetResource(TResourceManager.LanguageResources.VIEW_SPIKE_RESULTS));
				//binding report name and violated rule id to find if any violation occurs
				m_table_rules.Add(resources.GetResource(TResourceManager.LanguageResources.VIEW_SPIKE_RESULTS), ViolatedRuleSpikes);
			}
			if((bool)requested_operations[TLabQualityController.LabQualityOperations.BLANKS])
			{
				resultsTypesTable.Add(resources.GetResource(TResourceManager.LanguageResources.VIEW_BLANK_RESULTS), TLabQualityController.LabQualityOperations.BLANKS);
				//binding report name and report type with a temp string for finding report and report type
				m_list_report.Add(resources.GetResource(TResourceManager.LanguageResources.VIEW_BLANK_RESULTS));
				//binding report name and violated rule id to find if any violation occurs
				m_table_rules.Add(resources.GetResource(TResourceManager.LanguageResources.VIEW_BLANK_RESULTS), ViolatedRuleBlanks);
			}
			if((bool)requested_operations[TLabQualityController.LabQualityOperations.DILUTION])
			{
				resultsTypesTable.Add(resources.GetResource(TResourceManager.LanguageResources.VIEW_DILUTION_RESULTS), TLabQualityController.LabQualityOperations.DILUTION);
				//binding report name and report type with a temp string for finding report and report type
				m_list_report.Add(resources.GetResource(TResourceManager.LanguageResources.VIEW_DILUTION_RESULTS));
				//binding report name and violated rule id to find if any violation occurs
				m_table_rules.Add(resources.GetResource(TResourceManager.LanguageResources.VIEW_DILUTION_RESULTS), ViolatedRuleDilutions);
			}
			if((bool)requested_operations[TLabQualityController.LabQualityOperations.MDL])
			{
				resultsTypesTable.Add(resources.GetResource(TResourceManager.LanguageResources.VIEW_MDL_RESULTS), TLabQualityController.LabQualityOperations.MDL);
				//binding report name and report type with a temp string for finding report and report type
				m_list_report.Add(resources.GetResource(TResourceManager.LanguageResources.VIEW_MDL_RESULTS));
				//binding report name and violated rule id to find if any violation occurs
				m_table_rules.Add(resources.GetResource(TResourceManager.LanguageResources.VIEW_MDL_RESULTS), ViolatedRuleMDL);
			}
			if ((bool)requested_operations[TLabQualityController.LabQualityOperations.HOLDINGTIME])
			{
				resultsTypesTable.Add(resources.GetResource(TResourceManager.LanguageResources.VIEW_HOLDING_TIME_RESULTS), TLabQualityController.LabQualityOperations.HOLDINGTIME);
				//binding report name and report type with a temp string for finding report and report type
				m_list_report.Add(resources.GetResource(TResourceManager.LanguageResources.VIEW_HOLDING_TIME_RESULTS));
				//binding report name and violated rule id to find if any violation occurs
				m_table_rules.Add(resources.GetResource(TResourceManager.LanguageResources.VIEW_HOLDING_TIME_RESULTS), ViolatedRuleHoldingTime);
			}

			// Items appear in the hashtable's enumeration order, not in the order of the checks
			// above.
			foreach (string resultsType in resultsTypesTable.Keys)
			{
				resultsTypeComboBox.Items.Add(resultsType);
			}
		}

		/// <summary>
		/// Configures m_data_grid for one check: it first shows the template's visible columns,
		/// then clears all filters, then the check adjusts its own columns and adds a
		/// QualityCodeIDs filter. The second argument of ShowColumnInResultsGrid hides the column
		/// when true, so for duplicates the RPD and COV columns are shown while dilution factor,
		/// analysis date and method name are hidden.
		/// </summary>
		private void SetupResultsGrid(TLabQualityController.LabQualityOperations resultsFilter)
		{
			// Show/Hide columns to be shown in results grid
			ShowRequiredColumnsInResultsGrid();
			UltraGridLayout dataLayout = m_data_grid.DisplayLayout;
			ColumnsCollection gridColumns = dataLayout.Bands[0].Columns;

			// Remove all the filters that are being used
			dataLayout.Bands[0].ColumnFilters.ClearAllFilters();

			// Add results filter capability
			switch(resultsFilter)
			{
				// Rows carrying either the duplicate measured or the duplicate original code pass,
				// because the two Equals conditions are joined with Or.
				case TLabQualityController.LabQualityOperations.DUPLICATES:
					ShowColumnInResultsGrid(TLabQualityDataSet.DUPLICATE_RPD_COLUMN, false);
					ShowColumnInResultsGrid(TLabQualityDataSet.DUPLICATE_COV_COLUMN, false);
                    ShowColumnInResultsGrid(TLabQualityController.LabQualityEntities.DilutionFactor, true);
                    ShowColumnInResultsGrid(TLabQualityController.LabQualityEntities.AnalysisDate, true);
                    ShowColumnInResultsGrid(TLabQualityController.LabQualityEntities.MethodName, true);

					dataLayout.Bands[0].ColumnFilters[TLabQualityController.LabQualityEntities.QualityCodeIDs].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.Equals, labQualityController.DuplicateMeasuredQualityCode);
					dataLayout.Bands[0].ColumnFilters[TLabQualityController.LabQualityEntities.QualityCodeIDs].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.Equals, labQualityController.DuplicateOriginalQualityCode);
					dataLayout.Bands[0].ColumnFilters[TLabQualityController.LabQualityEntities.QualityCodeIDs].LogicalOperator = FilterLogicalOperator.Or;
					break;
				// Only rows carrying the spike measured quality code remain visible.
				case TLabQualityController.LabQualityOperations.SPIKES:
					ShowColumnInResultsGrid(TLabQualityDataSet.SPIKE_PR_COLUMN, false);
					ShowColumnInResultsGrid(TLabQualityDataSet.SPIKE_CONCENTRATION_COLUMN, false);
                    ShowColumnInResultsGrid(TLabQualityController.LabQualityEntities.DilutionFactor, true);
                    ShowColumnInResultsGrid(TLabQualityController.LabQualityEntities.AnalysisDate, true);
                    ShowColumnInResultsGrid(TLabQualityController.LabQualityEntities.MethodName, true);
					dataLayout.Bands[0].ColumnFilters[TLabQualityController.LabQualityEntities.QualityCodeIDs].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.Equals, labQualityController.SpikeMeasuredQualityCode);
					break;
				// Blanks hide the quality code and dilution columns but show parameter values and
				// the blank measurement.
				case TLabQualityController.LabQualityOperations.BLANKS:
					ShowColumnInResultsGrid(TLabQualityDataSet.BLANK_MEASUREMENT_COLUMN, false);
                    ShowColumnInResultsGrid(TLabQualityController.LabQualityEntities.QualityCodeIDs, true);
                    ShowColumnInResultsGrid(TLabQualityController.LabQualityEntities.ParameterValues, false);
                    ShowColumnInResultsGrid(TLabQualityController.LabQualityEntities.DilutionFactor, true);
                    ShowColumnInResultsGrid(TLabQualityController.LabQualityEntities.AnalysisDate, true);
                    ShowColumnInResultsGrid(TLabQualityController.LabQualityEntities.MethodName, true);
					dataLayout.Bands[0].ColumnFilters[TLabQualityController.LabQualityEntities.QualityCodeIDs].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.Equals, labQualityController.BlankMeasuredQualityCode);
					break;
				// Dilution adds no filter, so every row of the shared table stays visible.
				case TLabQualityController.LabQualityOperations.DILUTION:
                    ShowColumnInResultsGrid(TLabQualityController.LabQualityEntities.AnalysisDate, true);
                    ShowColumnInResultsGrid(TLabQualityController.LabQualityEntities.MethodName, true);
					break;
				// MDL and holding time, like dilution, set no quality-code filter and only adjust
				// columns.
				case TLabQualityController.LabQualityOperations.MDL:
                    ShowColumnInResultsGrid(TLabQualityController.LabQualityEntities.DilutionFactor, true);
                    ShowColumnInResultsGrid(TLabQualityController.LabQualityEntities.AnalysisDate, true);
					ShowColumnInResultsGrid(TLabQualityDataSet.MDL_COLUMN, false);
					break;
				case TLabQualityController.LabQualityOperations.HOLDINGTIME:
                    ShowColumnInResultsGrid(TLabQualityController.LabQualityEntities.DilutionFactor, true);
					ShowColumnInResultsGrid(TLabQualityDataSet.HOLDING_TIME_MEASUREMENT_COLUMN, false);
					ShowColumnInResultsGrid(TLabQualityDataSet.STANDARD_HOLDING_TIME_COLUMN, false);
					break;
				// NONE and any unlisted value leave the template columns and an empty filter.
				case TLabQualityController.LabQualityOperations.NONE:
				default:
					break;
			}

		}

		/// <summary>
		/// Adds one named appearance per template highlight setting to m_data_grid's layout, keyed
		/// by the setting's key. The violation handler later looks appearances up by the violated
		/// rule ID, so only keys equal to a rule ID are ever applied. A missing controller or grid
		/// is logged and nothing is added.
		/// </summary>
		private void SetupViolationAppearances()
		{
			if(labQualityController == null)
			{
				Common.Logger.LogMessage("SetupViolationAppearances: Lab quality controller null", Common.LoggingLevel.Information);
				return;
			}
			if(m_data_grid == null)
			{
				Common.Logger.LogMessage("SetupViolationAppearances: Data grid null", Common.LoggingLevel.Information);
				return;
			}

			// Get Highlight Settings
			Hashtable highlightSettingsList = null;
			labQualityController.GetTemplateHighlightSettings(ref highlightSettingsList);
			
			string settingKey = "";
			string fontStyle = "";

			foreach(DictionaryEntry entry in highlightSettingsList)
			{
				settingKey = entry.Key as String;
				GALMETRA.DataManagement.QualityAC.Persistence.THighlightSettings highlightSettings = entry.Value as GALMETRA.DataManagement.QualityAC.Persistence.THighlightSettings;
				Infragistics.Win.Appearance ap = m_data_grid.DisplayLayout.Appearances.Add(settingKey);

				// Font settings apply only when name, size, style and colour are all present;
				// background and outline colours are set independently.
				if(highlightSettings.HasFontName() && highlightSettings.HasFontSize() && highlightSettings.HasFontStyle() && highlightSettings.HasFontColor())
				{
					ap.FontData.Name = highlightSettings.FontName.ToString();
					ap.FontData.SizeInPoints = highlightSettings.FontSize.IntValue();

					fontStyle = highlightSettings.FontStyle.ToString();
					// Styles are matched by substring, so a style text containing both Bold and
					// Italic sets both flags.
					if(fontStyle.IndexOf("Bold") >= 0)
						ap.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
					if(fontStyle.IndexOf("Strikeout") >= 0)
						ap.FontData.Strikeout = Infragistics.Win.DefaultableBoolean.True;
					if(fontStyle.IndexOf("Italic") >= 0)
						ap.FontData.Italic = Infragistics.Win.DefaultableBoolean.True;
					if(fontStyle.IndexOf("Underline") >= 0)
						ap.FontData.Underline = Infragistics.Win.DefaultableBoolean.True;
					
					// Color.FromArgb(int) reads the stored integer as packed ARGB, so its alpha
					// byte comes from the stored value too.
					ap.ForeColor = Color.FromArgb(highlightSettings.FontColor.IntValue());
				}

				if(highlightSettings.HasBackgroundColor())
				{
					ap.BackColor = Color.FromArgb(highlightSettings.BackgroundColor.IntValue());
				}

				if(highlightSettings.HasOutlineColor())
				{
					ap.BorderColor = Color.FromArgb(highlightSettings.OutlineColor.IntValue());
				}

			}
		}

		// Function to select the columns to be shown in the results grid based on EntityPlacementDetails
		private void ShowRequiredColumnsInResultsGrid()
		{
			// Hides every column, then reveals only those the template marks visible in results
			// that also exist in the grid; names with no matching column are skipped.
			ColumnsCollection grid_columns = m_data_grid.DisplayLayout.Bands[0].Columns;

			foreach(UltraGridColumn col in grid_columns)
			{
				col.Hidden = true;
			}

			// Go through the grid columns and unhide the ones that need to be seen based on the template
			foreach(TDataEntityDetail detail in labQualityController.DataEntityDetails.DataEntityDetails)
			{
				string column_name = detail.Name;
				if(!detail.IsVisibleInResults)
					continue;
					
				if(!grid_columns.Exists(column_name))
					continue;
					
				UltraGridColumn data_column = grid_columns[column_name];
				if(null != data_column)
				{
					data_column.Hidden = false;
				}
			}
		}

		/// <summary>
		/// Sets Hidden to hideColumn on an existing column, so true hides it and false shows it; a
		/// null or unknown name changes nothing.
		/// </summary>
		private void ShowColumnInResultsGrid(string columnName, bool hideColumn)
		{
			if(null == columnName)
			{
				Common.Logger.LogMessage("ShowColumnInResultsGrid: Column name null", Common.LoggingLevel.Information);
				return;
			}

			ColumnsCollection grid_columns = m_data_grid.DisplayLayout.Bands[0].Columns;
			
			if(!grid_columns.Exists(columnName))
				return;

			grid_columns[columnName].Hidden = hideColumn;
		}

		/// <summary>
		/// This function loads the language resources for the buttons and labels on the form.
		/// </summary>
		private void LoadLanguageResources()
		{
			TResourceManager resources = TResourceManager.GetInstance();

			this.Text = resources.GetResource(TResourceManager.LanguageResources.LAB_QUALITY_VALIDATION);
			closeButton.Text = resources.GetResource(TResourceManager.LanguageResources.CLOSE);
			helpButton.Text = resources.GetResource(TResourceManager.LanguageResources.HELP);
			exportButton.Text = resources.GetResource(TResourceManager.LanguageResources.EXPORT_RESULTS);
			labQualityValidationLabel.Text = resources.GetResource(TResourceManager.LanguageResources.LAB_QUALITY_VALIDATION_RESULTS);
			// This caption is a fixed English string rather than a resource lookup.
			buttonViewLog.Text = "View Log File";
			buttonFlag.Text = resources.GetResource(TResourceManager.LanguageResources.WRITE_FLAGS_TO_DATABASE);
		}

		/// <summary>
		/// This function loads the application icon for the form.
		/// </summary>
		private void LoadApplicationIcon()
		{
			bool iconloaded = false;

			TConfigurationSettings configSettings = TConfigurationSettings.GetInstance();
			// Uses the Defaults.LabQualityIconPath entry of the LabQualityDefaults config section
			// when it names an existing file.
			System.Collections.Specialized.NameValueCollection labqualitydefaults = labqualitydefaults = (System.Collections.Specialized.NameValueCollection) configSettings.GetConfig(TLabQualityController.LabQualityIDs.LabQualityDefaults);
			if (labqualitydefaults != null)
			{
				string iconpath = labqualitydefaults["Defaults.LabQualityIconPath"];
				if (iconpath != null)
				{
					if (System.IO.File.Exists(iconpath))
					{
						this.Icon = new System.Drawing.Icon(iconpath);
						iconloaded = true;
					}
				}
			}

			// If no path found in config file:
			if (!iconloaded)
			{		
				// Falls back to the icon embedded in this assembly under the
				// Gui.DefaultLabQualityIcon.ico resource name.
				this.Icon = new System.Drawing.Icon(this.GetType(), "Gui.DefaultLabQualityIcon.ico");
			}
		}	

		/// <summary>
		/// Runs setup in a fixed order. Tab titles and tags come first, because SetupResultsTypes
		/// and the tab filter compare tab tags with the VIEW_* strings. Grids are bound before
		/// validation starts so violations can be painted on their rows. Per-grid column and filter
		/// setup runs after StartDataValidation returns.
		/// </summary>
		private void TLabQualityValidationViewer_Load(object sender, System.EventArgs e)
		{
			//to void repeated tab. when user opens and closes validation result viewer couples of time...
			m_list_report.Clear();
			m_list_grids.Clear();
			m_table_rules.Clear();
			LoadLanguageResources();

			LoadApplicationIcon();

            MakeReportsOrder();
            SetTabsByreportsOrder();

            SetupResultsTypes();
			// Create a blank XML document
			string default_xml = @"<?xml version='1.0'?>
									<Root/>";
			
			// Resets the export document to an empty Root element before Grid entries are
			// appended.
			m_export_doc.LoadXml(default_xml);
			XmlNode doc_root = m_export_doc.CreateNode(XmlNodeType.Element, "Root", "");
			
			// Over a copy: tabs are removed on the way (Mono's collection skips the tab after one
			// removed while it is enumerated).
			foreach(TabPage tp in new ArrayList(tabControl1.TabPages))
			{
                
                string tabTag = tp.Tag.ToString();
				// Every tab starts with image 0 (ok); the violation handler switches a tab to
				// image 1 (error).
				tp.ImageIndex = 0;
				// Tabs of unrequested checks are removed; for example, the tab tagged with the
				// VIEW_BLANK_RESULTS string is dropped when BLANKS was false.
				if(!m_list_report.Contains(tabTag))
				{
					tabControl1.TabPages.Remove(tp);
					continue;
				}
				foreach(Control ctrl in tp.Controls)
				{
					// Matches the exact type name, so only controls whose runtime type is
					// UltraGrid itself are collected.
					if(ctrl.GetType().ToString() == "Infragistics.Win.UltraWinGrid.UltraGrid")
					{
						(ctrl as UltraGrid).Tag = tp.Tag;
						m_list_grids.Add(ctrl);
                        
						// Insert this tab into our export doc
						XmlElement grid_description = m_export_doc.CreateElement("Grid");
						grid_description.SetAttribute("Text", tp.Text);
						grid_description.SetAttribute("Tag", tabTag);
						// Report starts as false; the export dialog sets it per grid and
						// export_form_OnExportSettingsDone reads it back by Tag.
						grid_description.SetAttribute("Report", "false");
						m_export_doc.DocumentElement.AppendChild(grid_description);
					}
				}
			}

			// With no tabs left the form reports that no report was selected and closes before
			// validation starts.
			if(0 == m_list_grids.Count)
			{
                MessageBox.Show("No report was selected from Quality control template.\nPlease select at least one report and try again",null,MessageBoxButtons.OK,MessageBoxIcon.Information);
				this.DialogResult = DialogResult.OK;
				this.Close();
				return;
			}

			for(int i = 0; i < m_list_grids.Count; i++)
			{
				// m_data_grid is set before binding because the InitializeLayout handler adds
				// appearances through m_data_grid. All grids share one data table, so a row
				// position means the same record in each.
				m_data_grid = m_list_grids[i] as UltraGrid;
				m_data_grid.InitializeLayout +=new InitializeLayoutEventHandler(this.dataGrid_InitializeLayout);
				m_data_grid.DataSource = labQualityController.labQualityDataSet.LabQualityDataTable;				
			}

			// These stay disabled until labQualityController_ValidationDone re-enables them.
			dataGrid.Enabled = true;
			resultsTypeComboBox.Enabled = false;
			exportButton.Enabled = false;
			helpButton.Enabled = false;
			closeButton.Enabled = false;

			if(labQualityController == null)
			{
				throw new Exception("labQualityController == null");
			}
			labQualityController.StartDataValidation();

			for(int i = 0; i < m_list_grids.Count; i++)
			{
				m_data_grid = m_list_grids[i] as UltraGrid;

				// Setup result tab
				string gridType = m_data_grid.Tag.ToString();
				// Grid tags are the same VIEW_* strings used as keys in resultsTypesTable, so each
				// kept grid finds its operation.
				TLabQualityController.LabQualityOperations operation = (TLabQualityController.LabQualityOperations)resultsTypesTable[gridType];
				SetupResultsGrid(operation);
			}
			// Shows the first remaining tab.
			tabControl1.SelectedIndex = 0;
			//send user usage data
			Core.AnonymousUsageAPI.SendUserAction(Core.AnonymousUsageAPI.Module.LabQAQC, "Opened", new System.Collections.Generic.Dictionary<string, string> { { "Window", "Lab Quality Control - Lab Quality Validation Results" } });
		}

		/// <summary>
		/// FormClosing still cancels this close while validation is running.
		/// </summary>
		private void closeButton_Click(object sender, System.EventArgs e)
		{
		    this.DialogResult = DialogResult.OK;
			this.Close();
		}
		#endregion

		#region TLabQualityController Event handling
		/// <summary>
		/// Forwards progress to the bar through SetControlPropertyValue, which copes with being
		/// called off the UI thread.
		/// </summary>
		private void labQualityController_ProgressStep(int currentStep, int totalSteps)
		{
			SetControlPropertyValue(progressBar, "Maximum", totalSteps);
			SetControlPropertyValue(progressBar, "Minumum", 0);
			SetControlPropertyValue(progressBar, "Value", currentStep);
		}

		/// <summary>
		/// Sets a property by name through reflection, comparing names case-insensitively. When
		/// called from another thread it re-invokes itself synchronously on the control's thread. A
		/// name that matches no public property sets nothing and raises no error.
		/// </summary>
		private void SetControlPropertyValue(Control oControl, string propName, object propValue)
		{
			if (oControl.InvokeRequired)
			{
				var d = new SetControlValueCallback(SetControlPropertyValue);
				oControl.Invoke(d, new object[] { oControl, propName, propValue });
			}
			else
			{
				var t = oControl.GetType();
				var props = t.GetProperties();
				foreach (var prop in props)
				{
					if (prop.Name.ToUpper() == propName.ToUpper())
					{
						prop.SetValue(oControl, propValue, null);
					}
				}
			}
		}

		/// <summary>
		/// Paints the violating cell in every grid and marks each tab whose rule matches. The row
		/// is located by the value in LAB_QUALITY_DATA_INDEX_COLUMN, used as a row position in each
		/// grid, and positions outside 0 to Rows.Count minus 1 are skipped. Example: index 7 in a
		/// grid of 5 rows is skipped there but still checked in the other grids.
		/// </summary>
		private void labQualityController_ViolationFound(object sender, TViolationFoundEvent e)
		{
			TResourceManager resourceManager = TResourceManager.GetInstance();

			if(null == e)
			{
				Common.Logger.LogMessage("labQualityController_ViolationFound: Violation event null", Common.LoggingLevel.Information);
				return;
			}
			if(null == e.ViolatingRow)
			{
				Common.Logger.LogMessage("labQualityController_ViolationFound: Violation event null", Common.LoggingLevel.Information);
				return;
			}
			// A null m_data_grid means Load has not bound any grid yet, so there is nothing to
			// paint.
			if(m_data_grid == null)
			{
				Common.Logger.LogMessage("labQualityController_ViolationFound: Data grid null", Common.LoggingLevel.Information);
				return;
			}
			
			int row_index = Convert.ToInt32(e.ViolatingRow[TLabQualityDataSet.LAB_QUALITY_DATA_INDEX_COLUMN]);
            
			foreach(UltraGrid violationDetailsGrid in m_list_grids)
			{
				// Violated column name
				if(0<=row_index && violationDetailsGrid.Rows.Count>row_index)
				{
					UltraGridRow violatingRow = violationDetailsGrid.Rows[row_index];
				
					KeyedSubObjectsCollectionBase violatingRowCells = violatingRow.Cells;
					if(violatingRowCells.Exists(e.ViolatingColumnName))
					{
						// Any violation that lands on an existing cell enables the flag button
						// once validation is done.
						m_is_false_reports = true;
						UltraGridCell violatingRowCell = violatingRow.Cells[e.ViolatingColumnName];
                        
						// Cells are restyled only when that grid has an appearance whose key is
						// the rule ID.
						if(violationDetailsGrid.DisplayLayout.Appearances.Exists(e.ViolatedRuleID))
						{
							// Detection limit cells are left unstyled on every tab except MDL,
							// where they are the only highlighted column.
							if(e.ViolatingColumnName==TLabQualityController.LabQualityEntities.DetectionLimits)
							{
								violatingRowCell.Appearance = null;
							}
							else
							{
							violatingRowCell.Appearance = violationDetailsGrid.DisplayLayout.Appearances[e.ViolatedRuleID];
							}
                            
							if(violationDetailsGrid.Tag.ToString()==resourceManager.GetResource(TResourceManager.LanguageResources.VIEW_MDL_RESULTS))
							{
								if(e.ViolatingColumnName==TLabQualityController.LabQualityEntities.DetectionLimits)
								{
									violatingRowCell.Appearance = violationDetailsGrid.DisplayLayout.Appearances[e.ViolatedRuleID];
								}
								else
								{
									violatingRowCell.Appearance = null;
								}
							}
							// On the holding time tab only the holding time measurement column
							// keeps the highlight.
							if(violationDetailsGrid.Tag.ToString()==resourceManager.GetResource(TResourceManager.LanguageResources.VIEW_HOLDING_TIME_RESULTS))
							{
								if(e.ViolatingColumnName == TLabQualityDataSet.HOLDING_TIME_MEASUREMENT_COLUMN)
								{
									violatingRowCell.Appearance = violationDetailsGrid.DisplayLayout.Appearances[e.ViolatedRuleID];
								}
								else
								{
									violatingRowCell.Appearance = null;
								}
							}
						}
					}
				}
				// The grid's tag, its VIEW_* string, selects the rule name for its tab.
				string type =(violationDetailsGrid.Tag as string);

				string rule = null;
				rule = m_table_rules[type] as string;

				if(rule != null  && rule == e.ViolatedRuleID)
				{
						// The icon is switched once per tab; the marshaled set and the 100 ms
						// pause happen only the first time a tab is marked.
						if(!((violationDetailsGrid.Parent as TabPage).ImageIndex == 1))
						{
							SetControlPropertyValue(violationDetailsGrid.Parent,"ImageIndex",1);
							Thread.Sleep(100);
						}
				}
				
			}
            
		}

		/// <summary>
		/// Restores the controls disabled in Load; the flag button is enabled only if some
		/// violation hit a cell. Selecting index 0 in the combo box raises its SelectedIndexChanged
		/// handler.
		/// </summary>
		private void labQualityController_ValidationDone()
		{	
			progressBar.Visible = false;
			dataGrid.Enabled = true;
			exportButton.Enabled = true;
			helpButton.Enabled = true;
			closeButton.Enabled = true;
			if(m_is_false_reports == true)
			{
			buttonFlag.Enabled = true;
			}
			else
			{
			buttonFlag.Enabled = false;
			}
			if(resultsTypeComboBox.Items.Count > 0)
			{
				resultsTypeComboBox.Enabled = true;
				resultsTypeComboBox.SelectedIndex = 0;
			}
			else
			{
				resultsTypeComboBox.Enabled = false;
			}

		}

		/// <summary>
		/// Stops the controller's validation whenever the form closes.
		/// </summary>
		protected override void OnClosed (EventArgs e)
		{
			labQualityController.StopDataValidation();
			base.OnClosed (e);
		}

		#endregion

		#region "On Click" event handlers for the form components
		private void helpButton_Click(object sender, System.EventArgs e)
		{
			Core.Services.CoreServices.Help.ShowHelpTopic(this, "Quality_Control_perform_assessment.htm");
		}

		#region Export Buttons
		/// <summary>
		/// Passes the export document's XML to the dialog, which reports the chosen grids and
		/// target file through OnExportSettingsDone.
		/// </summary>
		private void exportButton_Click(object sender, System.EventArgs e)
		{
			// Bring up dialog asking which tables and sheets to export
			TLabQualityExportForm exportForm = new TLabQualityExportForm(m_export_doc.OuterXml);
			exportForm.OnExportSettingsDone +=new TLabQualityExportForm.ExportSettingsDone(export_form_OnExportSettingsDone);

			exportForm.ShowDialog();
		}

		/// <summary>
		/// This event is called after the user has chosen what sheets to export
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <param name="report_settings"></param>
		/// <param name="file_name"></param>
		/// <param name="file_exists"></param>
		private void export_form_OnExportSettingsDone(object sender, System.EventArgs e, string report_settings, string file_name, bool file_exists)
		{
			// Delete previous file, if it exists
			if(file_exists)
			{
				// An existing target file is deleted first; if that fails, a warning names the
				// file and nothing is exported.
				try
				{
					File.Delete(file_name);
				}
				catch
				{
                    MessageBox.Show(string.Format(TResourceManager.GetInstance().GetResource(TResourceManager.LanguageResources.EXPORT_REPORT_UNABLE_DEL_FILE), file_name), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
			}

			// Load the report settings into an XML document
			XmlDocument report_settings_doc = new XmlDocument();
			report_settings_doc.LoadXml(report_settings);
			
			// Create our excel workbook to store our sheets
			Workbook wb = new Workbook();

			// Each grid is looked up in the returned settings by its Tag; only those whose Report
			// attribute is true get a worksheet named after their tab's text, filled by the grid
			// exporter.
			foreach(UltraGrid next_grid in m_list_grids)
			{
				// Get the tag and the name
				string grid_tag = next_grid.Tag.ToString();
				string grid_name = next_grid.Parent.Text;
				
				// Look for this grid in our export settings document
				string search_string = string.Format("Grid[@Tag='{0}']", grid_tag);
				XmlElement export_settings = report_settings_doc.DocumentElement.SelectSingleNode(search_string) as XmlElement;
				
				if(export_settings.GetAttribute("Report") == "true")
				{

					// Create a new sheet for this grid
					Worksheet new_sheet = wb.Worksheets.Add(grid_name);
					
					// Export to the sheet
					gridExcelExporter.Export(next_grid, new_sheet);
				}
				
			}

			// Save our workbook to the file
			if(wb.Worksheets.Count > 0)
			{
				// Nothing is written when no grid was chosen, so an already deleted file is not
				// recreated.
				wb.Save(file_name);
			}
		}
		#endregion

		#region ComboBox events

		private void resultsTypeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string currentSelection = resultsTypeComboBox.SelectedItem as string;
            TLabQualityController.LabQualityOperations resultsFilter = (TLabQualityController.LabQualityOperations)resultsTypesTable[currentSelection];
		}
		#endregion

		#region UltraGrid initlayout event
		public void dataSourcesUltraGrid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
		}
		#endregion

		#endregion

		#region ButtonViewLog_Click method

		/// <summary>
		/// Copies the current log to a fixed file name in the temporary folder, overwriting any
		/// earlier copy, and opens the viewer on that copy. Nothing happens if the log file does
		/// not exist; errors are logged and shown.
		/// </summary>
		private void ButtonViewLog_Click(object sender, EventArgs e)
		{
			try
			{
				string logFile = Common.Logger.LogFile;
				if (File.Exists(logFile))
				{	
					//Create a copy of the log file and open it
					string tempPath = Infrastructure.Library.FilesAndFolders.TemporaryFolderPath;
					if(!Directory.Exists(tempPath))
					{
						Directory.CreateDirectory(tempPath);
					}

					string tempFile = tempPath + "\\GALMETRA.DataManagement.QualityAC.Log_temp.txt";
					m_log_file_name = tempFile;
					File.Copy(logFile, tempFile, true);

					TLabQualityLogViewer logViewer = new TLabQualityLogViewer();
					logViewer.OnLogViewerClosing +=new TLabQualityLogViewer.LogViewerClosing(Lab_quality_log_viewer_OnLogViewerClosing);
					logViewer.LogFile = tempFile;
					logViewer.Execute();

				}
			}
			catch(Exception ex)
			{
				Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Deletes the copy named by m_log_file_name once the viewer closes; errors are logged and
		/// shown.
		/// </summary>
		private void Lab_quality_log_viewer_OnLogViewerClosing(object sender, EventArgs e)
		{
			try
			{
				//after log file closed delete temporary log file
				string tempFile = m_log_file_name;
				File.Delete(tempFile);
			}
			catch(Exception ex)
			{
				Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}

		#endregion

        /// <summary>
        /// Each value is the position of the designer tab page for that check, since
        /// SetTabsByreportsOrder uses it to index TabPages.
        /// </summary>
        private enum LabQualityReportsOrder
        {
            DUPLICATE = 2,
            SPIKE = 0,
            BLANK = 1,
            DILUTION = 3,
            MDL = 4,
            HT = 5
        }

        /// <summary>
        /// Fills m_table_reports_order with the localized tab title for each check and stores its
        /// keys, reversed, for SetTabsByreportsOrder. Titles come from the *_RESULTS resources,
        /// while tab tags use the separate VIEW_* resources.
        /// </summary>
        private void MakeReportsOrder()
        {
            TResourceManager resources = TResourceManager.GetInstance();
			string str="";

            //making reports order
            str = resources.GetResource(TResourceManager.LanguageResources.SPIKE_RESULTS);
            m_table_reports_order.Add(LabQualityReportsOrder.SPIKE, str);

            str = resources.GetResource(TResourceManager.LanguageResources.BLANK_RESULTS);
            m_table_reports_order.Add(LabQualityReportsOrder.BLANK, str);


            str = resources.GetResource(TResourceManager.LanguageResources.DUPLICATE_RESULTS);
            m_table_reports_order.Add(LabQualityReportsOrder.DUPLICATE, str);


            str = resources.GetResource(TResourceManager.LanguageResources.DILUTION_RESULTS);
            m_table_reports_order.Add(LabQualityReportsOrder.DILUTION, str);

            str = resources.GetResource(TResourceManager.LanguageResources.MDL_RESULTS);
            m_table_reports_order.Add(LabQualityReportsOrder.MDL, str);

            str = resources.GetResource(TResourceManager.LanguageResources.HOLDING_TIME_RESULTS);
            m_table_reports_order.Add(LabQualityReportsOrder.HT, str);

            //taking this list for later use and reversing the keys
            m_list_report_order_keys = new ArrayList(m_table_reports_order.Keys);
            m_list_report_order_keys.Reverse();

        }

        /// <summary>
        /// Retitles and tags the six tab pages by position. Example: key BLANK has value 1, so
        /// TabPages[1], the designer's second page, gets the BLANK_RESULTS title and the
        /// VIEW_BLANK_RESULTS tag. It must run before Load removes any tab, since it indexes pages
        /// by their designer positions.
        /// </summary>
        private void SetTabsByreportsOrder()
        {
            TResourceManager resources = TResourceManager.GetInstance();

            //setting report according to report order
            foreach (Object key in m_list_report_order_keys)
            {
                {
                    int reportKey = (int)key;
                    string tag = "";

                    TabPage tabpage = tabControl1.TabPages[reportKey];

                    // changing tabpage text with value from resource manager
                    tabpage.Text = m_table_reports_order[key].ToString();

                    // setting up tab tag according to tab text "resourcename tag text"
                    if (key.ToString() == LabQualityReportsOrder.SPIKE.ToString())
                    {
                        tag = resources.GetResource(TResourceManager.LanguageResources.VIEW_SPIKE_RESULTS);
                    }
                    else if (key.ToString() == LabQualityReportsOrder.BLANK.ToString())
                    {
                        tag = resources.GetResource(TResourceManager.LanguageResources.VIEW_BLANK_RESULTS);
                    }
                    else if (key.ToString() == LabQualityReportsOrder.DUPLICATE.ToString())
                    {
                        tag = resources.GetResource(TResourceManager.LanguageResources.VIEW_DUPLICATE_RESULTS);
                    }
                    else if (key.ToString() == LabQualityReportsOrder.DILUTION.ToString())
                    {
                        tag = resources.GetResource(TResourceManager.LanguageResources.VIEW_DILUTION_RESULTS);
                    }
                    else if (key.ToString() == LabQualityReportsOrder.MDL.ToString())
                    {
                        tag = resources.GetResource(TResourceManager.LanguageResources.VIEW_MDL_RESULTS);
                    }
                    else
                    {
                        // The only remaining key, HT, gets the holding time tag.
                        tag = resources.GetResource(TResourceManager.LanguageResources.VIEW_HOLDING_TIME_RESULTS);
                    }


                    tabpage.Tag = tag;
                }
            }
        }

		#region WriteFlags button click
		/// <summary>
		/// Writes flags through TLabQualityWriter using the controller's field names and template.
		/// Chemical mode is on only when the current project's chemical_name field id maps to the
		/// parameter short-name field and the chemistry feature is licensed; errors are logged and
		/// shown.
		/// </summary>
		private void ButtonWriteFlags_Click(object sender, EventArgs e)
		{
			try
			{
				//Only users with chemistry license and who have chosen chemical template can write flags to database
				object id = DataManagement.Core.Services.CoreServices.QueryExecuter.ExecuteScalar(
					DataManagement.Data.Query.Select(Core.Data.KnownTables.Project["chemical_name"]).Where(DataManagement.Data.Condition.Equal(
					Core.Data.KnownFields.Project.Id, DataManagement.Core.Services.CoreServices.Project.CurrentProject.Id)));
				bool chemical_template_chosen = 
							Core.Services.BaseServices.TemplateService.GetFieldByID(Convert.ToInt32(id)) == Core.Data.KnownFields.Parameter.ShortName &&
                            Core.Licensing.Instance.ChemistryFeatureAvailable();
				TLabQualityWriter writer = new TLabQualityWriter(chemical_template_chosen);
				writer.Execute( labQualityController.ResultValName, 
								 labQualityController.ChemName, 
								 labQualityController.SampleIDName, 
								 labQualityController.StationName, 
								 this.labQualityController.SelectedTemplate.Name.ToString(),
								 this.labQualityController);
			}
			catch(Exception ex)
			{
				Common.Messaging.LogAndShowErrorMessage(ex);
			}

		}
		#endregion

		#region FormClosing
		/// <summary>
		/// Cancels any close while the controller reports that it is running and tells the user to
		/// wait; otherwise sends the closed usage event.
		/// </summary>
		private void TLabQualityValidationViewerNew_FormClosing(object sender, FormClosingEventArgs e)
		{
			if(labQualityController.IsRunning)
			{
				MessageBox.Show("Please wait until validation is complete.");
				e.Cancel = true;
			}
			else
			{
					//anonymous usage usage stats send
					Core.AnonymousUsageAPI.SendUserAction(Core.AnonymousUsageAPI.Module.LabQAQC, "Closed", new System.Collections.Generic.Dictionary<string, string> { { "Window", "Lab Quality Control - Lab Quality Validation Results" } });
			}

		}
		#endregion
		/// <summary>
		/// Runs as each grid is bound in Load: sets a single-band, fixed-row layout with a filter
		/// row, then adds the highlight appearances through SetupViolationAppearances on
		/// m_data_grid. The column chooser tooltip is set through a library-wide customizer, so it
		/// applies to all grids. Exceptions are logged and shown rather than rethrown.
		/// </summary>
		private void dataGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			try
			{
				e.Layout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
                e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
				e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;
				e.Layout.Override.RowSizing = RowSizing.Fixed;
				e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
				e.Layout.Override.AllowMultiCellOperations = AllowMultiCellOperation.All;
				e.Layout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
				e.Layout.Override.FilterRowAppearance.BackColor = Color.FromArgb(192,192,255);
				e.Layout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
				e.Layout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
				Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("ColumnChooserButtonToolTip", "Show/Hide Columns...");

				SetupViolationAppearances();
			}
			catch(Exception ex)
			{
				Common.Messaging.LogAndShowErrorMessage(ex);
			}
			}
	}
}
