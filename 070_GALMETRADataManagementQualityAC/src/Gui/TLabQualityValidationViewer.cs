/*
 * A dialog that shows lab quality validation results in a grid bound to the controller's data
 * table while the controller runs the checks. The constructor subscribes to the controller's
 * progress, violation and completion events. On Load the form localises its text, binds the grid,
 * lists the requested operations in the combo box and starts validation. Violation events colour
 * single cells with named appearances built from the template highlight settings, and the
 * completion event enables the controls and selects the first result type. Choosing a result type
 * applies that operation's column visibility and quality-code filter; closing the form stops
 * validation.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Altova.Xml;

using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using GALMETRA.DataManagement.QualityAC.Business;
using GALMETRA.DataManagement.QualityAC.Business.Validation;
using GALMETRA.DataManagement.QualityAC.Persistence;

namespace GALMETRA.DataManagement.QualityAC.Gui 
{

	/// <summary>
	/// Handles the results viewing for the lab quality control. Is displayed
	/// in the main thread and runs the quality validations in a secondary
	/// thread.
	/// </summary>
	[ComVisible(false)]
	public class TLabQualityValidationViewer : Form 
	{
        public String m_config_file;
		private System.ComponentModel.Container components;
		private UltraGrid dataGrid;
		private Button closeButton;
		private ProgressBar progressBar;
		private Label labQualityValidationLabel;
		private Label labQualityValidationLine;
		private Button helpButton;
		private ComboBox resultsTypeComboBox;
		private Label lineLabel;
		private UltraGridExcelExporter gridExcelExporter;
		private System.Windows.Forms.Button buttonViewLog;
		private System.Windows.Forms.Button exportButton;

		#region -- Private Properties --
		/// <summary>
		/// Supplies the data set, the requested operations, the quality codes used for filtering
		/// and the events this view handles; every method here assumes it is still set.
		/// </summary>
		private TLabQualityController labQualityController;
		
		/// <summary>
		/// Maps operation type to results type.
		/// </summary>
		private Hashtable resultsTypesTable;
        /// <summary>
        /// Holds the path of the temporary log copy made by ButtonViewLog_Click, which
        /// LabQualityLogViewer_OnLogViewerClosing deletes.
        /// </summary>
        private String m_log_file_name;
		#endregion

		#region -- Constructors/Destructors --

		/// <summary>
		/// Subscribing happens before the controls are created, but validation does not start until
		/// the Load handler runs, so no event reaches a control that does not exist yet.
		/// </summary>
		public TLabQualityValidationViewer(TLabQualityController controller)
		{
			RegisterWithController(controller);
			InitializeComponent();
			Load += new EventHandler(TLabQualityValidationViewer_Load);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Component Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dataGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.closeButton = new System.Windows.Forms.Button();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.resultsTypeComboBox = new System.Windows.Forms.ComboBox();
			this.labQualityValidationLabel = new System.Windows.Forms.Label();
			this.labQualityValidationLine = new System.Windows.Forms.Label();
			this.lineLabel = new System.Windows.Forms.Label();
			this.helpButton = new System.Windows.Forms.Button();
			this.exportButton = new System.Windows.Forms.Button();
			this.gridExcelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter();
			this.buttonViewLog = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGrid
			// 
			this.dataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right))));
			this.dataGrid.DisplayLayout.MaxColScrollRegions = 1;
			this.dataGrid.DisplayLayout.MaxRowScrollRegions = 1;
			this.dataGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.dataGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.dataGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
			this.dataGrid.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
			this.dataGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.dataGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.Edit;
			this.dataGrid.DisplayLayout.Override.FixedRowIndicator = Infragistics.Win.UltraWinGrid.FixedRowIndicator.Button;
			this.dataGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.dataGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.dataGrid.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.None;
			this.dataGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.dataGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.dataGrid.Location = new System.Drawing.Point(20, 76);
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.Size = new System.Drawing.Size(520, 256);
			this.dataGrid.TabIndex = 0;
			// 
			// closeButton
			// 
			this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.closeButton.Location = new System.Drawing.Point(384, 372);
			this.closeButton.Name = "closeButton";
			this.closeButton.TabIndex = 1;
			this.closeButton.Text = "*Close";
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// progressBar
			// 
			this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar.Location = new System.Drawing.Point(20, 336);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(520, 16);
			this.progressBar.Step = 1;
			this.progressBar.TabIndex = 2;
			// 
			// resultsTypeComboBox
			// 
			this.resultsTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.resultsTypeComboBox.Location = new System.Drawing.Point(20, 44);
			this.resultsTypeComboBox.Name = "resultsTypeComboBox";
			this.resultsTypeComboBox.Size = new System.Drawing.Size(148, 21);
			this.resultsTypeComboBox.TabIndex = 3;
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
			// 
			// labQualityValidationLine
			// 
			this.labQualityValidationLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labQualityValidationLine.BackColor = System.Drawing.SystemColors.ControlDark;
			this.labQualityValidationLine.Location = new System.Drawing.Point(48, 23);
			this.labQualityValidationLine.Name = "labQualityValidationLine";
			this.labQualityValidationLine.Size = new System.Drawing.Size(502, 1);
			this.labQualityValidationLine.TabIndex = 5;
			// 
			// lineLabel
			// 
			this.lineLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lineLabel.BackColor = System.Drawing.SystemColors.ControlDark;
			this.lineLabel.Location = new System.Drawing.Point(10, 360);
			this.lineLabel.Name = "lineLabel";
			this.lineLabel.Size = new System.Drawing.Size(540, 1);
			this.lineLabel.TabIndex = 6;
			// 
			// helpButton
			// 
			this.helpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.helpButton.Location = new System.Drawing.Point(472, 372);
			this.helpButton.Name = "helpButton";
			this.helpButton.TabIndex = 7;
			this.helpButton.Text = "*Help";
			this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
			// 
			// exportButton
			// 
			this.exportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.exportButton.Location = new System.Drawing.Point(392, 43);
			this.exportButton.Name = "exportButton";
			this.exportButton.Size = new System.Drawing.Size(148, 23);
			this.exportButton.TabIndex = 8;
			this.exportButton.Text = "*Export Results...";
			this.exportButton.Click += new System.EventHandler(this.exportButton_Click);
			// 
			// buttonViewLog
			// 
			this.buttonViewLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonViewLog.Location = new System.Drawing.Point(284, 372);
			this.buttonViewLog.Name = "buttonViewLog";
			this.buttonViewLog.Size = new System.Drawing.Size(88, 23);
			this.buttonViewLog.TabIndex = 9;
			this.buttonViewLog.Text = "*View Log File";
			this.buttonViewLog.Click += new System.EventHandler(this.ButtonViewLog_Click);
			// 
			// TLabQualityValidationViewer
			// 
			this.AcceptButton = this.closeButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(564, 406);
			this.Controls.Add(this.buttonViewLog);
			this.Controls.Add(this.exportButton);
			this.Controls.Add(this.helpButton);
			this.Controls.Add(this.lineLabel);
			this.Controls.Add(this.labQualityValidationLabel);
			this.Controls.Add(this.resultsTypeComboBox);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.dataGrid);
			this.Controls.Add(this.labQualityValidationLine);
			this.Name = "TLabQualityValidationViewer";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "TLabQualityValidationViewer";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		#region -- Controller Registration --

		/// <summary>
		/// Registers this view with the specified controller.
		/// </summary>
		private void RegisterWithController(TLabQualityController controller)
		{
			// Does not own controller
			this.labQualityController = controller;

			// Register with controller
			this.labQualityController.ValidationDone += 
				new TLabQualityController.ValidationDoneEventHandler(
					this.labQualityController_ValidationDone);

			// Progress steps and violations are also routed here, so the progress bar and cell
			// highlights update while validation runs.
			this.labQualityController.ProgressStep +=
				new TLabQualityController.ProgressStepEventHandler(
					this.labQualityController_ProgressStep);

			this.labQualityController.ViolationFound +=
				new TLabQualityController.ViolationFoundEventHandler(
					this.labQualityController_ViolationFound);
		}

		/// <summary>
		/// Unregisters view from controller.
		/// </summary>
		private void UnRegisterFromController()
		{
			// Clear our reference to release the controller.
			this.labQualityController = null;
		}

		#endregion


		#region -- UI Setup Methods --

		/// <summary>
		/// Populates the results types with the requested operations.
		/// </summary>
		private void SetupResultsTypes() 
		{
			// Populate the combo box with the requested operations
			this.resultsTypeComboBox.Items.Clear();
			// The table is rebuilt on each call. Hashtable.Add throws on a duplicate key, so two
			// operations whose localized names are identical would make this method throw.
			this.resultsTypesTable = new Hashtable();

			if (null == this.labQualityController) 
			{
                GALMETRA.Common.Logger.LogWarning("SetupResultsTypes: Lab quality controller null");
				return;
			}

			// The list keeps the fixed order spikes, blanks, duplicates, dilution, MDL, because
			// enumerating the Hashtable would not give a defined order.
			ArrayList resultsTypesList = new ArrayList();
			TResourceManager resourceManager = TResourceManager.GetInstance();
			
			// Each entry is unboxed to bool, so the controller must supply a value for all five
			// operations; a missing key yields null and the cast throws.
			Hashtable requestedOperations = this.labQualityController.RequestedOperations;

			// Spikes
			if ((bool)requestedOperations[TLabQualityController.LabQualityOperations.SPIKES]) 
			{
				this.resultsTypesTable.Add(
					resourceManager.GetResource(TResourceManager.LanguageResources.VIEW_SPIKE_RESULTS),
					TLabQualityController.LabQualityOperations.SPIKES);
				resultsTypesList.Add(resourceManager.GetResource(TResourceManager.LanguageResources.VIEW_SPIKE_RESULTS));
			}

			// Blanks
			if ((bool)requestedOperations[TLabQualityController.LabQualityOperations.BLANKS]) 
			{
				this.resultsTypesTable.Add(
					resourceManager.GetResource(TResourceManager.LanguageResources.VIEW_BLANK_RESULTS),
					TLabQualityController.LabQualityOperations.BLANKS);
				resultsTypesList.Add(resourceManager.GetResource(TResourceManager.LanguageResources.VIEW_BLANK_RESULTS));
			}

            // Duplicates
			if ((bool)requestedOperations[TLabQualityController.LabQualityOperations.DUPLICATES]) 
			{
				this.resultsTypesTable.Add(
					resourceManager.GetResource(TResourceManager.LanguageResources.VIEW_DUPLICATE_RESULTS),
					TLabQualityController.LabQualityOperations.DUPLICATES);
				resultsTypesList.Add(resourceManager.GetResource(TResourceManager.LanguageResources.VIEW_DUPLICATE_RESULTS));
			}

			// Dilution
			if ((bool)requestedOperations[TLabQualityController.LabQualityOperations.DILUTION]) 
			{
				this.resultsTypesTable.Add(
					resourceManager.GetResource(TResourceManager.LanguageResources.VIEW_DILUTION_RESULTS),
					TLabQualityController.LabQualityOperations.DILUTION);
				resultsTypesList.Add(resourceManager.GetResource(TResourceManager.LanguageResources.VIEW_DILUTION_RESULTS));
			}
			
			// MDL
			if ((bool)requestedOperations[TLabQualityController.LabQualityOperations.MDL]) 
			{
				this.resultsTypesTable.Add(
					resourceManager.GetResource(TResourceManager.LanguageResources.VIEW_MDL_RESULTS),
					TLabQualityController.LabQualityOperations.MDL);
				resultsTypesList.Add(resourceManager.GetResource(TResourceManager.LanguageResources.VIEW_MDL_RESULTS));
			}

			// Populate the combo box...
			foreach(string itemName in resultsTypesList)
			{
				// The combo items are the same localized strings used as keys in
				// resultsTypesTable, which lets the selection handler map the chosen text back to
				// an operation.
				this.resultsTypeComboBox.Items.Add(itemName);
			}
		}

		/// <summary>
		/// Resets the grid to the baseline visible columns and clears all filters, then shows or
		/// hides the extra columns for the chosen operation and filters rows by quality code. The
		/// second argument of ShowColumnInResultsGrid means hide, so false shows a column.
		/// </summary>
		private void SetupResultsGrid(TLabQualityController.LabQualityOperations resultsFilter) 
		{
			ShowRequiredColumnsInResultsGrid();

			// Filter the spikes...
			UltraGridLayout layout = this.dataGrid.DisplayLayout;

			layout.Bands[0].ColumnFilters.ClearAllFilters();

			switch(resultsFilter) 
			{
				case TLabQualityController.LabQualityOperations.DUPLICATES:

					ShowColumnInResultsGrid(TLabQualityDataSet.DUPLICATE_RPD_COLUMN, false);
                    ShowColumnInResultsGrid(TLabQualityDataSet.DUPLICATE_COV_COLUMN, false);

					// Two Equals conditions joined by Or keep a row whose quality code matches
					// either the measured duplicate code or the original duplicate code, so both
					// halves of each pair stay visible.
					layout.Bands[0].ColumnFilters[TLabQualityController.LabQualityEntities.QualityCodeIDs].FilterConditions.Add(
						FilterComparisionOperator.Equals,
						this.labQualityController.DuplicateMeasuredQualityCode);

					layout.Bands[0].ColumnFilters[TLabQualityController.LabQualityEntities.QualityCodeIDs].FilterConditions.Add(
						FilterComparisionOperator.Equals, 
						this.labQualityController.DuplicateOriginalQualityCode);

					layout.Bands[0].ColumnFilters[TLabQualityController.LabQualityEntities.QualityCodeIDs].LogicalOperator =
						FilterLogicalOperator.Or;

					break;

				case TLabQualityController.LabQualityOperations.SPIKES:

					ShowColumnInResultsGrid(TLabQualityDataSet.SPIKE_PR_COLUMN, false);
                    ShowColumnInResultsGrid(TLabQualityDataSet.SPIKE_CONCENTRATION_COLUMN, false);

					layout.Bands[0].ColumnFilters[TLabQualityController.LabQualityEntities.QualityCodeIDs].FilterConditions.Add(
						FilterComparisionOperator.Equals, 
						this.labQualityController.SpikeMeasuredQualityCode);
					break;

				case TLabQualityController.LabQualityOperations.BLANKS:

					ShowColumnInResultsGrid(TLabQualityDataSet.BLANK_MEASUREMENT_COLUMN, false);
                    // The quality code column is hidden here even though the filter below still
                    // works on it, and the parameter values are shown.
                    ShowColumnInResultsGrid(TLabQualityController.LabQualityEntities.QualityCodeIDs, true);
                    ShowColumnInResultsGrid(TLabQualityController.LabQualityEntities.ParameterValues, false);

					layout.Bands[0].ColumnFilters[TLabQualityController.LabQualityEntities.QualityCodeIDs].FilterConditions.Add(
						FilterComparisionOperator.Equals, 
						this.labQualityController.BlankMeasuredQualityCode);
					break;

				case TLabQualityController.LabQualityOperations.DILUTION:

					// Dilution adds no column and no filter, so after the filters are cleared
					// every row appears with the baseline columns.
					break;

				case TLabQualityController.LabQualityOperations.MDL:

					// MDL only hides the dilution factor column and adds no filter.
					ShowColumnInResultsGrid(TLabQualityController.LabQualityEntities.DilutionFactor, true);
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Creates one grid Appearance per template highlight entry, keyed by violation name.
		/// labQualityController_ViolationFound finds these by ViolatedRuleID, so a rule is
		/// highlighted only if its ID matches one of these names.
		/// </summary>
		private void SetupViolationAppearances() 
		{
			if (null == this.labQualityController) 
			{
                GALMETRA.Common.Logger.LogWarning("SetupViolationAppearances: Lab quality controller null");
				return;
			}

			if (null == this.dataGrid)
			{
				GALMETRA.Common.Logger.LogWarning("SetupViolationAppearances: Data grid null");
				return;
			}

			Hashtable templateSettings = null;
			// The controller fills the table through the ref argument; it is used without a null
			// check, so GetEnumerator needs a non-null result.
			this.labQualityController.GetTemplateHighlightSettings(ref templateSettings);

			string violationName = "";
			string style = "";

			IDictionaryEnumerator enumerator = templateSettings.GetEnumerator();
			while (enumerator.MoveNext())
			{
				DictionaryEntry entry = (DictionaryEntry)enumerator.Current;
			
				violationName = entry.Key as string;
				THighlightSettings highlightSettings = entry.Value as THighlightSettings;

				// The appearance is registered under the violation name even when no setting below
				// applies, so the rule still gets an entry in the collection.
				Infragistics.Win.Appearance violationAppearance =
					this.dataGrid.DisplayLayout.Appearances.Add(violationName);

				// Font settings are used only when name, size, style and colour are all present;
				// background and outline colours are applied independently of this check.
				if (highlightSettings.HasFontName() &&
					highlightSettings.HasFontSize() &&
					highlightSettings.HasFontStyle() &&
					highlightSettings.HasFontColor()) 
				{
					violationAppearance.FontData.Name = highlightSettings.FontName.ToString();
					violationAppearance.FontData.SizeInPoints =
						(float)highlightSettings.FontSize.IntValue();

					if ( -1 != style.IndexOf("Bold") )
						violationAppearance.FontData.Bold = DefaultableBoolean.True;
					if ( -1 != style.IndexOf("Strikeout") )
						violationAppearance.FontData.Strikeout = DefaultableBoolean.True;
					if ( -1 != style.IndexOf("Italic") )
						violationAppearance.FontData.Italic = DefaultableBoolean.True;
					if ( -1 != style.IndexOf("Underline") )
						violationAppearance.FontData.Underline = DefaultableBoolean.True;

					// Color.FromArgb(int) reads the stored value as 32-bit ARGB, so the alpha byte
					// counts: 0x00FF0000 gives a fully transparent red, while 0xFFFF0000 gives
					// opaque red.
					violationAppearance.ForeColor = 
						Color.FromArgb(highlightSettings.FontColor.IntValue());
				}

				if (highlightSettings.HasBackgroundColor())
				{
					violationAppearance.BackColor = 
						Color.FromArgb(highlightSettings.BackgroundColor.IntValue());
				}

				if (highlightSettings.HasOutlineColor())
				{
					violationAppearance.BorderColor =
						Color.FromArgb(highlightSettings.OutlineColor.IntValue());
				}
				
			}
		}

		/// <summary>
		/// Hides every column, then unhides each one whose entity detail is marked visible in
		/// results. This is the baseline that both SetupResultsGrid and the InitializeLayout
		/// handler start from.
		/// </summary>
		private void ShowRequiredColumnsInResultsGrid() 
		{
            // Hide all columns first
			ColumnsCollection columns = 
				this.dataGrid.DisplayLayout.Bands[0].Columns;

            ColumnEnumerator aEnumerator = columns.GetEnumerator();
            try
            {
                while (aEnumerator.MoveNext())
                {
                    aEnumerator.Current.Hidden = true;
                }
            }
            finally
            {
                // The cast disposes the enumerator only if it implements IDisposable, the same
                // cleanup a foreach loop would do.
                IDisposable iDisposable = aEnumerator as IDisposable;

                if (iDisposable != null)
                    iDisposable.Dispose();
            }               

            foreach (TDataEntityDetail dataEntityDetail in this.labQualityController.DataEntityDetails.DataEntityDetails)
            {


                // Entity detail names without a matching grid column are skipped.
                if (dataEntityDetail.IsVisibleInResults && columns.Exists(dataEntityDetail.Name)) 
				{
					UltraGridColumn theNewColumn = columns[dataEntityDetail.Name];
					
					if (theNewColumn != null) 
					{
						theNewColumn.Hidden = false;
					}
				}
			}
		}

		/// <summary>
		/// Sets a column's Hidden flag to hideColumn, so true hides it and false shows it; a name
		/// the grid lacks is ignored.
		/// </summary>
		private void ShowColumnInResultsGrid(string columnName, bool hideColumn) 
		{
			if (null == columnName) 
			{
                GALMETRA.Common.Logger.LogWarning("ShowColumnInResultsGrid: Column name null");
				return;
			}

			ColumnsCollection columns =
				this.dataGrid.DisplayLayout.Bands[0].Columns;

			if (columns.Exists(columnName)) 
			{
                columns[columnName].Hidden = hideColumn;
			} 
		}			
		#endregion

		#region -- Event Handlers --

		private void LoadLanguageResources() 
		{
			TResourceManager resourceManager = TResourceManager.GetInstance();
			
			this.Text = resourceManager.GetResource(TResourceManager.LanguageResources.LAB_QUALITY_VALIDATION);
			this.closeButton.Text = resourceManager.GetResource(TResourceManager.LanguageResources.CLOSE);
			this.helpButton.Text = resourceManager.GetResource(TResourceManager.LanguageResources.HELP);
            this.exportButton.Text = resourceManager.GetResource(TResourceManager.LanguageResources.EXPORT_RESULTS);
			this.labQualityValidationLabel.Text = resourceManager.GetResource(TResourceManager.LanguageResources.LAB_QUALITY_VALIDATION_RESULTS);

			// This caption is fixed text rather than a resource lookup, so it is not localised.
			this.buttonViewLog.Text = "View Log File";

		}

		/// <summary>
		/// Uses the icon path from the lab quality defaults configuration if that file exists;
		/// otherwise it loads the embedded resource named relative to this type's namespace.
		/// defaultIcon is true only when the configured icon was loaded.
		/// </summary>
		private void LoadApplicationIcon() 
		{
			// Set an application icon...
			bool defaultIcon = false;

			NameValueCollection configuration = 
                (NameValueCollection)TConfigurationSettings.GetInstance().GetConfig(TLabQualityController.LabQualityIDs.LabQualityDefaults);

			if (null != configuration) 
			{
				string iconPath = configuration["Defaults.LabQualityIconPath"];

				if (null != iconPath && File.Exists(iconPath)) 
				{
					this.Icon = new System.Drawing.Icon(iconPath);
			
					defaultIcon = true;
				}
			}

			if (!defaultIcon) 
			{
				this.Icon = new Icon(this.GetType(), "Gui.DefaultLabQualityIcon.ico");
			}
		}

		/// <summary>
		/// The InitializeLayout handler is attached before DataSource is set, so binding creates
		/// the appearances and baseline columns. The combo box is filled before validation starts,
		/// so it has items when ValidationDone enables it.
		/// </summary>
		private void TLabQualityValidationViewer_Load(object sender, System.EventArgs e)
		{
			this.LoadLanguageResources();
			this.LoadApplicationIcon();

			this.dataGrid.InitializeLayout += new InitializeLayoutEventHandler(dataSourcesUltraGrid_InitializeLayout);
            this.dataGrid.DataSource = this.labQualityController.labQualityDataSet.LabQualityDataTable;

			this.SetupResultsTypes();

			// Make sure controls have the correct state
			this.dataGrid.Enabled = true;
			// Result type, export and help stay disabled until labQualityController_ValidationDone
			// enables them.
			this.resultsTypeComboBox.Enabled = false;
			this.exportButton.Enabled = false;
			this.helpButton.Enabled = false;
			this.closeButton.Enabled = true;

			// Setup validation...
			this.labQualityController.StartDataValidation();
		}

		private void closeButton_Click(object sender, System.EventArgs e)
		{
			// Closing the form reaches OnClosed, which stops the controller's validation.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		#region -- Validation Engine Events --

		private void labQualityController_ProgressStep(
			int currentStep,
			int totalSteps) 
		{
            // Maximum is set before Value because ProgressBar.Value throws when outside
            // Minimum..Maximum; step 5 of 10 sets the range 0..10 first, then the value 5.
            this.progressBar.Maximum = totalSteps;
            this.progressBar.Minimum = 0;
            this.progressBar.Value = currentStep;
        }

		private void labQualityController_ViolationFound(
			object sender, 
			TViolationFoundEvent e) 
		{
			if (null == e)
			{
				Logger.LogWarning("labQualityController_ViolationFound: Violation event null");
				return;
			}

			if (null == e.ViolatingRow)
			{
				Logger.LogWarning("labQualityController_ViolationFound: Violation row null");
				return;
			}

			if (null == this.dataGrid)
			{
				Logger.LogWarning("labQualityController_ViolationFound: Data grid null");
				return;
			}

			// The index column is unboxed to long, so it must hold Int64 values. The index is used
			// as a position in dataGrid.Rows, and a value that is negative or not below the row
			// count is ignored.
			long dataIndex = (long)e.ViolatingRow[TLabQualityDataSet.LAB_QUALITY_DATA_INDEX_COLUMN];

			if ((0 <= dataIndex) && (dataIndex < this.dataGrid.Rows.Count) ) 
			{
				UltraGridRow gridRow = this.dataGrid.Rows[(int)dataIndex];

				if (gridRow.Cells.Exists(e.ViolatingColumnName)) 
				{
					UltraGridCell gridCell = gridRow.Cells[e.ViolatingColumnName];

					// Check whether violating column has an appearance in gird
					AppearancesCollection collection = this.dataGrid.DisplayLayout.Appearances;

					// Only rules with an appearance built by SetupViolationAppearances change the
					// cell; any other rule leaves it as it was.
					if (collection.Exists(e.ViolatedRuleID)) 
					{
						// In the detection limits column a violation clears the cell's appearance
						// instead, removing any earlier highlight on that cell.
						if (e.ViolatingColumnName == TLabQualityController.LabQualityEntities.DetectionLimits)
						{
							// Special case for non-detect ...
							gridCell.Appearance = null;
							return;
						}

						// Highlight !
						gridCell.Appearance = collection[e.ViolatedRuleID];
					}
				}
			}

		}

		/// <summary>
		/// Setting SelectedIndex to 0 raises SelectedIndexChanged, which filters the grid to the
		/// first listed operation; with no requested operations the grid stays unfiltered.
		/// </summary>
		private void labQualityController_ValidationDone() 
		{
			this.progressBar.Visible = false;
			this.dataGrid.Enabled = true;
			this.exportButton.Enabled = true;
			this.helpButton.Enabled = true;
			this.closeButton.Enabled = true;

			// Only enable categories if it makes sense
			if (0 < this.resultsTypeComboBox.Items.Count) 
			{
				this.resultsTypeComboBox.Enabled = true;
				this.resultsTypeComboBox.SelectedIndex = 0;
			} 
			else 
			{
				this.resultsTypeComboBox.Enabled = false;
			}
		}

		protected override void OnClosed(EventArgs e)
		{
			// Runs however the form closes, by the Close button or the window itself, so
			// validation stops in both cases.
			this.labQualityController.StopDataValidation();
			base.OnClosed (e);
		}

		#endregion

		#region -- Help Handling --

		private void helpButton_Click(object sender, System.EventArgs e)
		{
            ((IHelpProvider)CoreServices.Help).ShowHelpTopic(this, "Quality_Control.htm");
        }

		/// <summary>
		/// Writes the grid to the chosen .xls file only when the user confirms the dialog;
		/// cancelling writes nothing.
		/// </summary>
		private void exportButton_Click(object sender, System.EventArgs e)
		{
			// Show file dialog to get the temp file name...
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.AddExtension = true;
			sfd.CheckPathExists = true;
			sfd.FileName = "*.xls";
			sfd.Filter = "Excel (*.xls)|*.xls";
			sfd.FilterIndex = 0;

			DialogResult result = sfd.ShowDialog();

			if (DialogResult.OK == result) 
			{
				this.gridExcelExporter.Export(this.dataGrid, sfd.FileName);
			}
		}
		#endregion

		private void resultsTypeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			
			// The selected text is looked up in resultsTypesTable and the result is unboxed to an
			// operation. This only works while an item is selected, since a null key makes the
			// Hashtable indexer throw.
			string itemName = this.resultsTypeComboBox.SelectedItem as string;

			TLabQualityController.LabQualityOperations filterType =
				(TLabQualityController.LabQualityOperations)this.resultsTypesTable[itemName];

			this.SetupResultsGrid(filterType);
		}

		public void dataSourcesUltraGrid_InitializeLayout(
			object sender,
			Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e) 
		{
			// Appearances are built before the baseline columns are shown; no operation filter
			// applies until a result type is selected.
			this.SetupViolationAppearances();
			this.ShowRequiredColumnsInResultsGrid();
		}

        private void ButtonViewLog_Click(object sender, EventArgs e)
        {
            try
            {


                // If the log file exists, it is copied to the temporary folder, overwriting any
                // earlier copy, and the copy is opened in the log viewer. A missing log does
                // nothing, and any error is logged and shown.
                string log_file_name = Logger.LogFile;
                if (File.Exists(log_file_name))
                {
                    String wh_folder = FilesAndFolders.TemporaryFolderPath;
                    if (!Directory.Exists(wh_folder))
                    {
                        Directory.CreateDirectory(wh_folder);
                    }
                    // The file name is fixed, so every view overwrites the same temporary copy.
                    String m_log_file_name_temp = wh_folder + "\\GALMETRA.DataManagement.QualityAC.Log_temp.txt";
                    m_log_file_name = m_log_file_name_temp;
                    System.IO.File.Copy(log_file_name, m_log_file_name_temp, true);


                    TLabQualityLogViewer labQualityLogViewer = new TLabQualityLogViewer();
                    labQualityLogViewer.LogFile = m_log_file_name_temp;
                    labQualityLogViewer.Execute();
                }
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void LabQualityLogViewer_OnLogViewerClosing(object sender, EventArgs e)
        {
            try
            {
                // Deletes the temporary copy recorded in m_log_file_name; a failure is logged and
                // shown to the user.
                System.IO.File.Delete(m_log_file_name);
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
	}
}
#endregion
