using Infragistics;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.Controls;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Controls.Forms;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Modeling;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Views;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.SampleModule.Properties;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using Resources = GALMETRA.DataManagement.SampleModule.Properties.Resources;

namespace GALMETRA.DataManagement.SampleModule
{
    /// <summary>
    /// Implements ISampleManagerView for the presenter and ICanCloseView so the host can refuse to
    /// close the view while the user cancels a save prompt (see CanCloseView).
    /// </summary>
    public class SampleManagerView : UserControl, ISampleManagerView, ICanCloseView
    {
        /// <summary>
        /// Set once through the Presenter setter in the constructor and set to null in Dispose;
        /// every handler calls through it without a null check.
        /// </summary>
        SampleManagerPresenter m_presenter;
        /// <summary>
        /// Combo index captured when the parameter-group box gains focus, so a group change the
        /// user refuses to commit can be rolled back to it; -1 until the box has been entered once.
        /// </summary>
        private int m_previousSelectedParameterGroup = -1;
        /// <summary>
        /// While true, UltraGrid_AfterSelectChange ignores selection changes.
        /// Samples_SampleSelected and ButtonWaterTypeSelection_Click set it while they select rows
        /// in code, so those selections are not pushed back into the samples service.
        /// </summary>
        bool m_disableActivateEvent;
        /// <summary>
        /// While true, Samples_SampleSelected returns at once. UltraGrid_AfterSelectChange sets it
        /// around its ReplaceSampleSelection call, so the event that call raises is not mirrored
        /// back into the grid.
        /// </summary>
        bool m_disableSelectionEvent;
        /// <summary>
        /// True once LoadSamplesGridSettings has run; SetSampleData only saves the current layout
        /// when this is set, and CanCloseView resets it after its final save.
        /// </summary>
        bool m_samplesGridSettingsLoaded;
        /// <summary>
        /// True once LoadSampleResultsGridSettings has run; SaveSampleResultsGridSettings writes
        /// nothing until then, so a layout that was never loaded is not written over the saved
        /// file.
        /// </summary>
        bool m_sampleResultsGridSettingsLoaded;
        /// <summary>
        /// Parameter ids whose measured Value cell was empty when an edit began, recorded by
        /// UltraGrid_BeforeCellUpdate; they are passed to the presenter on save and then cleared.
        /// Being a set, repeated edits of the same row store the id once.
        /// </summary>
        HashSet<int> m_parametersToAdd = new HashSet<int>();

        /// <summary>
        /// Write-only: assigning the presenter also points its View back at this control, so the
        /// two reference each other until Dispose detaches them.
        /// </summary>
        public SampleManagerPresenter Presenter
        {
            set
            {
                m_presenter = value;
                m_presenter.View = this;
            }
        }

        /// <summary>
        /// InitializeComponent has to run first because every following line uses controls it
        /// creates. The rest wires grid events, configures the three result grids, creates the
        /// presenter and subscribes to service events.
        /// </summary>
        public SampleManagerView()
        {
            InitializeComponent();

            // samples grid
            samplesGrid.UltraGrid.BeforeRowInsert += UltraGrid_BeforeRowInsert;
            // Sample deletions use the confirmation in UltraGridSamples_BeforeRowsDeleted, which
            // switches off the grid's own prompt.
            samplesGrid.UltraGrid.BeforeRowsDeleted += UltraGridSamples_BeforeRowsDeleted;
            // BeforeSelectChange can cancel a selection change when the user cancels the
            // measured-values save prompt; AfterSelectChange then publishes the accepted selection
            // to the samples service.
            samplesGrid.UltraGrid.BeforeSelectChange += UltraGrid_BeforeSelectChange;
            samplesGrid.UltraGrid.AfterSelectChange += UltraGrid_AfterSelectChange;
            samplesGrid.UltraGrid.InitializeLayout += UltraGrid_InitializeLayout;
            samplesGrid.UltraGrid.CellListSelect += UltraGrid_CellListSelect;
            samplesGrid.UltraGrid.AfterCellUpdate += UltraGrid_AfterCellUpdate;
            samplesGrid.AskToIncludeHiddenColumns = true;

            // measured results grid
            gridMeasuredResults.UltraGrid.BeforeRowsDeleted += UltraGridResult_BeforeRowsDeleted;
            // The measured grid is the only result grid the user edits; BeforeCellUpdate records
            // parameters that are getting their first value.
            gridMeasuredResults.UltraGrid.InitializeLayout += UltraGridResults_InitializeLayout;
            gridMeasuredResults.UltraGrid.InitializeRow += UltraGridResults_InitializeRow;
            gridMeasuredResults.UltraGrid.BeforeCellUpdate += UltraGrid_BeforeCellUpdate;
            gridMeasuredResults.StatusListener = CoreServices.Shell;
            gridMeasuredResults.Dock = DockStyle.Fill;
            gridMeasuredResults.AskToIncludeHiddenColumns = false;
            gridMeasuredResults.AllowShowHideColumns = false;

            // calculated results grid
            gridCalculatedResults.UltraGrid.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
            // The calculated and modeled grids are made read-only both on the underlying grid and
            // through the wrapper's add/remove flags below.
            gridCalculatedResults.UltraGrid.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
            gridCalculatedResults.UltraGrid.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            gridCalculatedResults.UltraGrid.InitializeLayout += UltraGridResults_InitializeLayout;
            gridCalculatedResults.UltraGrid.InitializeRow += UltraGridResults_InitializeRow;
            gridCalculatedResults.StatusListener = CoreServices.Shell;
            gridCalculatedResults.Dock = DockStyle.Fill;
            gridCalculatedResults.AllowAddNewRecord = false;
            gridCalculatedResults.AllowRemoveRecord = false;
            gridCalculatedResults.AllowShowHideColumns = false;
            gridCalculatedResults.AskToIncludeHiddenColumns = false;

            // modeled results grid
            gridModeledResults.UltraGrid.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
            gridModeledResults.UltraGrid.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
            gridModeledResults.UltraGrid.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            gridModeledResults.UltraGrid.InitializeLayout += UltraGridResults_InitializeLayout;
            gridModeledResults.UltraGrid.InitializeRow += UltraGridResults_InitializeRow;
            gridModeledResults.StatusListener = CoreServices.Shell;
            gridModeledResults.Dock = DockStyle.Fill;
            gridModeledResults.AllowAddNewRecord = false;
            gridModeledResults.AllowRemoveRecord = false;
            gridModeledResults.AllowShowHideColumns = false;
            gridModeledResults.AskToIncludeHiddenColumns = false;

            // Goes through the setter, so the new presenter's View is this control before any
            // service event can arrive.
            Presenter = new SampleManagerPresenter();

            // These service events are static-style subscriptions on shared services; Dispose
            // removes each one so the services stop calling into a disposed control.
            ChemistryServices.Samples.SampleSelected += Samples_SampleSelected;
            ChemistryServices.Samples.StandardsModified += Samples_StandardsModified;
            ChemicalServices.Symbols.SymbolsUpdated += Symbols_SymbolsUpdated;
            ChemicalServices.Parameters.ParameterGroupListUpdatedListUpdated += Parameter_ParameterGroupListUpdatedListUpdated;
            ChemistryServices.SampleList.ListRefreshed += SampleList_ListRefreshed;
            AddSampleContextMenuItems();

            samplesGrid.ShowDataGroupName = true;
            samplesGrid.DataGroupName = Resources.SampleSetLabel;

            // Paging in the grid is forwarded to the sample list service in
            // PageableGrid_PageChanged.
            samplesGrid.PageableGrid.PageChanged += PageableGrid_PageChanged;
        }

        /// <summary>
        /// Refills the group combo from the presenter and selects the first entry, which raises
        /// SelectedIndexChanged and so passes that group to the presenter. Nothing happens while
        /// the control has no parent form, so calls made before it is hosted leave the combo
        /// unchanged.
        /// </summary>
        public void PopulateParameterGroups()
        {
            if (ParentForm == null)
            {
                return;
            }

            toolStripComboBoxGroup.Items.Clear();
            foreach (var parameterGroup in m_presenter.GetParameterResultGroups())
            {
                toolStripComboBoxGroup.Items.Add(parameterGroup);
            }

            if (toolStripComboBoxGroup.Items.Count > 0)
            {
                toolStripComboBoxGroup.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Rebuilds the calculate-ion drop-down with one item per parameter; clearing first keeps
        /// repeated calls from piling up items. An empty list leaves the drop-down with no items.
        /// </summary>
        public void PopulateMajorIons(List<IParameter> parameters)
        {
            buttonCalculateIon.DropDownItems.Clear();
            foreach (IParameter parameter in parameters)
            {
                AddIonCalculationMenuItem(parameter);
            }
        }

        /// <summary>
        /// The lambda captures this call's parameter, so each menu item calculates its own ion; the
        /// item reuses the drop-down button's image.
        /// </summary>
        void AddIonCalculationMenuItem(IParameter parameter)
        {
            var menu = new ToolStripButton(string.Format(Properties.Resources.CalculateIon, parameter.Name));
            menu.Image = buttonCalculateIon.Image;
            menu.Click += (s, e) => { CalculateMissingIon(parameter); };
            buttonCalculateIon.DropDownItems.Add(menu);
        }

        /// <summary>
        /// Reads the presenter's result three ways: NaN shows the presenter's message; a positive
        /// value is offered for saving, formatted to three decimals (12.34567 shows as 12.346);
        /// zero or a negative value shows a cannot-calculate message, using the cation text when
        /// the parameter's Valency is positive and the anion text otherwise.
        /// </summary>
        void CalculateMissingIon(IParameter parameter)
        {
            var value = m_presenter.GetMissingMajorIon(parameter, out var message);
            if (double.IsNaN(value))
            {
                Messaging.ShowInformationMessage(message);
            }
            else if (value > 0)
            {
                if (Messaging.ShowYesNoMessage(string.Format(Properties.Resources.PromptToSaveCalculatedIon,
                    parameter.Name, string.Format("{0:F3}", value))) == DialogResult.Yes)
                {
                    // After saving, the sample list is reloaded so the stored value is reread, and
                    // the samples grid is updated as after any save.
                    m_presenter.SaveCalculatedIonValue(parameter, value);
                    ChemistryServices.SampleList.ReloadList();
                    samplesGrid.UpdateGuiAfterSave();
                }
            }
            else
            {
                if (parameter.Valency > 0)
                {
                    Messaging.ShowInformationMessage(string.Format(Properties.Resources.CannotCalculateCation, parameter.Name));
                }
                else
                {
                    Messaging.ShowInformationMessage(string.Format(Properties.Resources.CannotCalculateAnion, parameter.Name));
                }

            }
        }

        /// <summary>
        /// Each item is inserted at index 0, so they appear in reverse order of insertion above the
        /// grid's existing items: new sample set, add to sample set, then the separator.
        /// </summary>
        void AddSampleContextMenuItems()
        {
            samplesGrid.GridContextMenu.Items.Insert(0, new ToolStripSeparator());

            // add to sample set menu
            var addToSampleSetMenu = new ToolStripMenuItem(Properties.Resources.AddToSampleSet);
            addToSampleSetMenu.Click += AddToSampleSet_Click;
            samplesGrid.GridContextMenu.Items.Insert(0, addToSampleSetMenu);

            // new sample set menu
            var newSampleSetMenu = new ToolStripMenuItem(Resources.AddToNewSampleSet);
            newSampleSetMenu.Click += NewSampleSet_Click;
            samplesGrid.GridContextMenu.Items.Insert(0, newSampleSetMenu);
        }

        /// <summary>
        /// Formats the unit column and hides bookkeeping columns of band 0. Id is only hidden,
        /// while DisplayFormat, Sample_Id and every column whose key starts with
        /// SYS_SampleAnalysis. are also removed from the column chooser so the user cannot show
        /// them again. Columns that are absent are skipped, except Unit_ID, which FormatUnitColumn
        /// needs.
        /// </summary>
        void FormatGrid(UltraGrid grid)
        {
            UltraGridBand band = grid.DisplayLayout.Bands[0];
            FormatUnitColumn(grid);
            if (band.Columns.Exists("Id"))
            {
                band.Columns["Id"].Hidden = true;
            }

            if (band.Columns.Exists("DisplayFormat"))
            {
                band.Columns["DisplayFormat"].Hidden = true;
                band.Columns["DisplayFormat"].ExcludeFromColumnChooser = ExcludeFromColumnChooser.True;
            }

            if (band.Columns.Exists("Sample_Id"))
            {
                band.Columns["Sample_Id"].Hidden = true;
                band.Columns["Sample_Id"].ExcludeFromColumnChooser = ExcludeFromColumnChooser.True;
            }

            foreach (object item in band.Columns.All.Where(t => ((UltraGridColumn)t).Key.StartsWith("SYS_SampleAnalysis.")).ToList())
            {
                var column = item as UltraGridColumn;
                if (column != null)
                {
                    column.Hidden = true;
                    column.ExcludeFromColumnChooser = ExcludeFromColumnChooser.True;
                }
            }
        }

        /// <summary>
        /// Shows parameter ids as parameter names, applies FormatGrid, and colours each non-empty
        /// Value cell whose parameter the presenter reports an exceedance colour for. The finally
        /// block runs DisableColumns even when formatting throws, so key columns stay read-only;
        /// the exception still reaches the caller.
        /// </summary>
        void FormatResultsGrid(UltraGrid grid)
        {
            try
            {
                UltraGridFormatter.FormatColumn(grid, KnownFields.SampleAnalysis.ParameterId, FormatOptions.None, KnownFields.Parameter.Name);
                FormatGrid(grid);

                grid.DisplayLayout.Bands[0].Columns["Parameter_Id"].Header.Caption = Resources.Parameter;

                foreach (UltraGridRow row in grid.Rows)
                {
                    // White is only an initial value for the out argument; a cell is coloured only
                    // when GetExceedanceColor returns true, otherwise its appearance is left
                    // alone.
                    var backgroundColor = Color.White;
                    if (row.Cells["Value"].Value != DBNull.Value &&
                        m_presenter.GetExceedanceColor(Convert.ToInt32(row.Cells["Parameter_Id"].Value), out backgroundColor))
                    {
                        row.Cells["Value"].Appearance.BackColor = backgroundColor;
                    }
                }
            }
            finally
            {
                DisableColumns(grid);
            }
        }

        /// <summary>
        /// Gives the symbol column a drop-down of symbols with images. The active group's symbols
        /// are tried first and the symbols in use are the fallback; when both are null or empty the
        /// column keeps its existing editor.
        /// </summary>
        void AddSymbolDropDown(UltraGridColumn column)
        {
            DataTable symbolDataSource = ChemicalServices.Symbols.GetActiveGroupSymbols();
            if (symbolDataSource == null || symbolDataSource.Rows.Count == 0)
            {
                symbolDataSource = ChemicalServices.Symbols.GetSymbolsInUseData();
            }
            if (symbolDataSource == null || symbolDataSource.Rows.Count == 0)
            {
                return;
            }

            // An Image column is added to the fetched table; an id with no matching Symbol gets a
            // null image but stays in the list.
            symbolDataSource.Columns.Add("Image", typeof(Image));
            foreach (var symbol in symbolDataSource.Rows.Cast<DataRow>())
            {
                var sampleSymbol = ChemicalServices.Symbols.GetSymbol(Convert.ToInt32(symbol["Id"]));
                if (sampleSymbol == null)
                {
                    symbol["Image"] = null;
                }
                else
                {
                    symbol["Image"] = sampleSymbol.GetImage();
                }
            }

            // Label is shown and Id stored, so the cell value is the symbol id that SetSampleData
            // and UltraGrid_AfterCellUpdate turn back into an image.
            column.ValueList = UltraGridHelper.GetDropdownItems(symbolDataSource, "Label", "Id", false, "Image");
            column.Style = ColumnStyle.DropDownList;
        }

        /// <summary>
        /// Creates a sample from the dialog's station and name, then places it in the current view:
        /// a designed active set is replaced by the all-stations group, a plain set gets the new
        /// sample added, and a station group needs nothing. The list is then reloaded and the new
        /// sample becomes the only selection.
        /// </summary>
        void AddSample()
        {
            using (FormNewSample form = new FormNewSample())
            {
                if (form.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }

                var sample = ChemistryServices.Samples.AddSample(form.Station.Id, form.SampleName);
                if (ChemistryServices.Samples.ActiveSampleSet.IsDesigned)
                {
                    ChemistryServices.Samples.SetActiveSampleSet(BaseServices.Stations.AllStationsGroup);
                }
                else if (!ChemistryServices.Samples.ActiveSampleSet.IsStationGroup)
                {
                    ChemistryServices.Samples.AddSamplesToSet(ChemistryServices.Samples.ActiveSampleSet, new List<int> { sample.Id });
                }

                // since sample station may have been modified, we need to refresh list data
                ChemistryServices.SampleList.ReloadList();

                ChemistryServices.Samples.ReplaceSampleSelection(sample);
            }
        }

        /// <summary>
        /// Band 0 must have a Unit_ID column, because the caption assignment indexes it directly.
        /// </summary>
        void FormatUnitColumn(UltraGrid grid)
        {
            UltraGridFormatter.FormatUnitColumn(grid, KnownFields.Parameter.UnitId, FormatOptions.None);
            grid.DisplayLayout.Bands[0].Columns["Unit_ID"].Header.Caption = Resources.Unit;
        }

        /// <summary>
        /// True only when n has no fractional part: 3.0 % 1 is 0, so 3.0 gives true; 2.5 % 1 is
        /// 0.5, so 2.5 gives false. Since double.Epsilon is the smallest positive double, only a
        /// remainder of exactly zero passes.
        /// </summary>
        bool IsInteger(double n)
        {
            if (Math.Abs(n % 1) < double.Epsilon)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Replaces the calculated-results problem list. The panel and its splitter are shown only
        /// for at least one warning; null compares as false through the null-conditional Count, so
        /// null hides them like an empty list.
        /// </summary>
        void ShowCalculationWarnings(List<string> warnings)
        {
            problemsPanelCalc.ClearProblems();
            if (warnings?.Count > 0)
            {
                problemsPanelCalc.AddWarnings(warnings);
                problemsPanelCalc.Visible = true;
                splitterCalculated.Visible = true;
            }
            else
            {
                problemsPanelCalc.Visible = false;
                splitterCalculated.Visible = false;
            }
        }

        /// <summary>
        /// Rejects all pending edits of the grid only after the user confirms; answering No leaves
        /// them in place, which callers can detect through the grid's HasChanges.
        /// </summary>
        void CancelGridChanges(DataManagementGrid grid, string confirmationMsg)
        {
            if (Messaging.ShowYesNoMessage(confirmationMsg) == DialogResult.No)
            {
                return;
            }

            grid.RejectGridChanges();
        }

        // return true if save success or no input/change has been made
        bool SaveSamples()
        {
            // UpdateData commits the cell being edited. If that throws, the error is shown with
            // the cell's text and column caption, but the save below still runs with whatever was
            // already committed.
            UltraGridCell activeCell = samplesGrid.UltraGrid.ActiveCell;
            string message;
            try
            {
                samplesGrid.UltraGrid.UpdateData();
            }
            catch (Exception e)
            {
                Messaging.ShowInformationMessage(string.Format(Resources.GridInvalidInput, activeCell?.Text, activeCell?.Column.Header.Caption), e);
            }

            // The return value depends only on the presenter's message, not on the save result:
            // any non-blank message makes SaveSamples return false, and a blank one returns true.
            if (m_presenter.SaveSampleChanges(out message))
            {
                samplesGrid.UpdateGuiAfterSave();
            }
            else
            {
                Messaging.ShowInformationMessage(message);
            }

            return string.IsNullOrWhiteSpace(message);
        }


        // default show parameter name, unit, value and qualifier
        void SetDefaultSampleResultGridSettings()
        {
            // Used when no saved layout file exists. Places parameter, unit, qualifier and value
            // at positions 1 to 4, narrows the qualifier column to 25 and centres it, hides every
            // other column, then shows again any column whose key matches a selected standard's
            // ShortName.
            List<string> visibleColumnNames = new List<string>
            {
                "Parameter_Id", "Value", "Qualifier", "Unit_ID"
            };

            UltraGridBand resultBand = gridMeasuredResults.UltraGrid.DisplayLayout.Bands[0];

            if (resultBand.Columns.Exists("Parameter_Id"))
            {
                resultBand.Columns["Parameter_Id"].Header.VisiblePosition = 1;
                resultBand.Columns["Parameter_Id"].Width = 200;
            }

            if (resultBand.Columns.Exists("Unit_ID"))
            {
                resultBand.Columns["Unit_ID"].Header.VisiblePosition = 2;
            }

            if (resultBand.Columns.Exists("Qualifier"))
            {
                resultBand.Columns["Qualifier"].Header.VisiblePosition = 3;
                resultBand.Columns["Qualifier"].Width = 25;
                resultBand.Columns["Qualifier"].CellAppearance.TextHAlign = HAlign.Center;
            }

            if (resultBand.Columns.Exists("Value"))
            {
                resultBand.Columns["Value"].Header.VisiblePosition = 4;
            }

            // The order inside the loop matters: a standard's column is first hidden by the name
            // check and then shown again, and it is taken out of the column chooser.
            foreach (UltraGridColumn col in resultBand.Columns)
            {
                // hide all analyses fields except for those to display
                if (!visibleColumnNames.Contains(col.Key, StringComparer.CurrentCultureIgnoreCase))
                {
                    col.Hidden = true;
                }

                // show standard parameters
                if (m_presenter.SelectedStandards.Any(s => s.ShortName.Equals(col.Key, StringComparison.CurrentCultureIgnoreCase)))
                {
                    col.Hidden = false;
                    col.ExcludeFromColumnChooser = ExcludeFromColumnChooser.True;
                }
            }
        }

        /// <summary>
        /// The loaded flag is set first, so even the default path counts as loaded and later saves
        /// may write the file. Loads the measured grid layout from the project's settings file, or
        /// applies the defaults when there is none.
        /// </summary>
        void LoadSampleResultsGridSettings()
        {
            m_sampleResultsGridSettingsLoaded = true;
            // load grid settings
            string gridSettingFile = FilesAndFolders.GridSampleResultsListViewSettingsFilePath(CoreServices.Project.CurrentProject.Name);
            if (!File.Exists(gridSettingFile))
            {
                SetDefaultSampleResultGridSettings();
                return;
            }

            using (FileStream stream = new FileStream(gridSettingFile, FileMode.OpenOrCreate))
            {
                stream.Seek(0, SeekOrigin.Begin);
                try
                {
                    gridMeasuredResults.UltraGrid.DisplayLayout.Load(stream);
                    // need to reset this
                    gridMeasuredResults.UltraGrid.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.All;
                    // A loaded layout may hold standard columns as hidden, so they are shown again
                    // here as in the default layout.
                    foreach(UltraGridColumn col in gridMeasuredResults.UltraGrid.DisplayLayout.Bands[0].Columns)
                    {
                        // show standard parameters
                        if (m_presenter.SelectedStandards.Any(s => s.ShortName.Equals(col.Key, StringComparison.CurrentCultureIgnoreCase)))
                        {
                            col.Hidden = false;
                            col.ExcludeFromColumnChooser = ExcludeFromColumnChooser.True;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A load failure is logged and shown but not rethrown; the method still goes
                    // on to UpdateControls.
                    Messaging.LogAndShowErrorMessage(ex, string.Format(Resources.msgErrorProblemLoadignGridDefaults, "Sample results List"));
                }

                stream.Close();
            }

            gridMeasuredResults.UpdateControls();
        }

        /// <summary>
        /// Writes the measured grid layout to the project's settings file. Nothing is written
        /// without a data source, so an unbound grid never overwrites the saved layout.
        /// </summary>
        void SaveSampleResultsGridSettings()
        {
            if (gridMeasuredResults.UltraGrid.DataSource == null)
            {
                return;
            }

            // this could happen if user is switching between grid layout when grid is empty, and no grid settings has been loaded
            if (!m_sampleResultsGridSettingsLoaded)
            {
                return;
            }

            try
            {
                using (FileStream stream = new FileStream(FilesAndFolders.GridSampleResultsListViewSettingsFilePath(CoreServices.Project.CurrentProject.Name), FileMode.Create))
                {
                    stream.Seek(0, SeekOrigin.Begin);
                    gridMeasuredResults.UltraGrid.DisplayLayout.Save(stream);
                    stream.Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure while writing is logged and shown; the caller continues as if the
                // save had happened.
                Messaging.LogAndShowErrorMessage(ex, Resources.msgErrErrorSavingSampleListGridSettings);
            }
        }

        /// <summary>
        /// Unlike the results grid, no defaults are applied when the file is missing; the grid
        /// keeps the layout it was bound with. The loaded flag is set either way, so the next
        /// SetSampleData saves the current layout.
        /// </summary>
        void LoadSamplesGridSettings()
        {
            m_samplesGridSettingsLoaded = true;
            // load grid settings
            string gridSettingFile = FilesAndFolders.GridSampleListViewSettingsFilePath(CoreServices.Project.CurrentProject.Name);
            if (!File.Exists(gridSettingFile))
            {
                return;
            }

            using (FileStream stream = new FileStream(gridSettingFile, FileMode.OpenOrCreate))
            {
                stream.Seek(0, SeekOrigin.Begin);
                try
                {
                    samplesGrid.UltraGrid.DisplayLayout.Load(stream);
                    // need to reset this
                    samplesGrid.UltraGrid.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.All;
                }
                catch (Exception ex)
                {
                    // A load failure is reported without rethrowing; the method still calls
                    // UpdateControls.
                    Messaging.LogAndShowErrorMessage(ex, string.Format(Resources.msgErrorProblemLoadignGridDefaults, "Sample List"));
                }

                stream.Close();
            }

            samplesGrid.UpdateControls();
        }

        /// <summary>
        /// Before saving, columns listed in GridSettings.UnhiddenFields for the sample table are
        /// forced visible, so the saved layout keeps them shown. Each listed field is looked up by
        /// name as a column of band 0. Nothing is written while the grid has no data source.
        /// </summary>
        void SaveSamplesGridSettings()
        {
            if (samplesGrid.UltraGrid.DataSource == null)
            {
                return;
            }

            try
            {
                if (GridSettings.UnhiddenFields != null && GridSettings.UnhiddenFields.ContainsKey(KnownTables.Sample))
                {
                    foreach (Field f in GridSettings.UnhiddenFields[KnownTables.Sample])
                    {
                        samplesGrid.UltraGrid.DisplayLayout.Bands[0].Columns[f.Name].Hidden = false;
                    }
                }

                // FileMode.Create truncates the file, so a shorter layout leaves no old bytes
                // after the saved data.
                using (FileStream stream = new FileStream(FilesAndFolders.GridSampleListViewSettingsFilePath(CoreServices.Project.CurrentProject.Name), FileMode.Create))
                {
                    stream.Seek(0, SeekOrigin.Begin);
                    samplesGrid.UltraGrid.DisplayLayout.Save(stream);
                    stream.Close();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Resources.msgErrErrorSavingSampleListGridSettings);
            }
        }

        /// <summary>
        /// Commits the active edit, then hands pending measured changes and the newly valued
        /// parameter ids to the presenter. When committing the edit fails, the save is abandoned
        /// and m_parametersToAdd is kept for the next attempt.
        /// </summary>
        void SaveSampleMeasuredValues()
        {
            var cell = gridMeasuredResults.UltraGrid.ActiveCell;
            try
            {
                gridMeasuredResults.UltraGrid.UpdateData();
            }
            catch (Exception e)
            {
                Messaging.ShowInformationMessage(string.Format(Resources.GridInvalidInput, cell?.Text, cell?.Column.Header.Caption), e);
                return;
            }

            m_presenter.SaveMeasuredValuesChanges(m_parametersToAdd);
            // Cleared only after the presenter has the ids, so ids recorded before a failed commit
            // are still there on the next save.
            m_parametersToAdd.Clear();
            gridMeasuredResults.UpdateGuiAfterSave();
        }

        /// <summary>
        /// Has no error handling of its own; an exception from UpdateData or the presenter
        /// propagates to the caller.
        /// </summary>
        void SaveSampleModeledValues()
        {
            gridModeledResults.UltraGrid.UpdateData();
            m_presenter.SaveModeledValuesChanges();
            gridModeledResults.UpdateGuiAfterSave();
        }

        /// <summary>
        /// For the measured grid only, applies the template's visibility to columns defined for
        /// SYS_SampleAnalysis and hides Id, Sample_Id and SYS_SampleAnalysis* columns outside the
        /// chooser. For every grid, the parameter, unit and id key columns are made read-only.
        /// Unit_ID is matched ignoring case; the other keys must match exactly.
        /// </summary>
        void DisableColumns(UltraGrid grid)
        {
            foreach (UltraGridColumn col in grid.DisplayLayout.Bands[0].Columns)
            {
                if (grid == gridMeasuredResults.UltraGrid)
                {
                    var field = BaseServices.TemplateService.GetFieldByName("SYS_SampleAnalysis", col.Key);
                    if (field != null)
                    {
                        UltraGridFormatter.SetGridColumnVisibility(grid, field.Name, field, true);
                    }

                    if (col.Key.StartsWith("SYS_SampleAnalysis") || col.Key.Equals("Id") || col.Key.Equals("Sample_Id"))
                    {
                        col.ExcludeFromColumnChooser = ExcludeFromColumnChooser.True;
                        col.Hidden = true;
                    }
                }

                if (col.Key.Equals("column_unit") || col.Key.Equals("Parameter_Id") || col.Key.Equals("Id") ||
                    col.Key.Equals("Unit_ID", StringComparison.CurrentCultureIgnoreCase) || col.Key.Equals("Sample_Id"))
                {
                    UltraGridHelper.DisableColumn(col);
                }
            }
        }

        /// <summary>
        /// Puts the added unit column at the given visible position and keeps it out of the column
        /// chooser; the position is applied only when a Value column also exists. Without a
        /// column_unit column nothing changes.
        /// </summary>
        public void UpdateUnitColumnOrder(int unitColumnIndex)
        {
            var columns = gridMeasuredResults.UltraGrid.DisplayLayout.Bands[0].Columns;
            if (columns.Exists("column_unit"))
            {
                columns["column_unit"].ExcludeFromColumnChooser = ExcludeFromColumnChooser.True;
                if (columns.Exists("Value"))
                {
                    columns["column_unit"].Header.VisiblePosition = unitColumnIndex;
                }
                if (columns.Exists("Value"))
                {
                    columns["column_unit"].Header.VisiblePosition = unitColumnIndex;
                }
                if (columns.Exists("Value"))
                {
                    columns["column_unit"].Header.VisiblePosition = unitColumnIndex;
                }
            }
        }

        /// <summary>
        /// The add/remove-to-list buttons and their separators are shown only when the active set
        /// is neither designed nor a station group; the same flag drives all four items.
        /// </summary>
        void EnableDisableAddRemoveToListButtons()
        {
            toolStripButtonAddToList.Visible = !ChemistryServices.Samples.ActiveSampleSet.IsDesigned && !ChemistryServices.Samples.ActiveSampleSet.IsStationGroup;
            toolStripButtonRemoveFromList.Visible = toolStripButtonAddToList.Visible;
            toolStripSeparatorListLeft.Visible = toolStripButtonAddToList.Visible;
            toolStripSeparatorListRight.Visible = toolStripButtonAddToList.Visible;
        }
        #region Event Handlers

        //called when a cell has been modified by the user
        void DataManagementGridMeasuredResults_DataModified(object sender, EventArgs e)
        {
            // Only CellEventArgs carry the edited cell, so other DataModified notifications are
            // ignored. An edit of Value asks the presenter to ConvertToSelectedUnit for the row,
            // and an edit of column_unit asks it to ConvertToOriginalUnit. Failures are only
            // logged, so an edit never raises a message box here.
            try
            {
                if (!(e is CellEventArgs))
                {
                    return;
                }

                UltraGridRow row = ((CellEventArgs)e).Cell.Row;
                // Holds the column key of the edited cell, which selects the conversion below.
                var cellValue = ((CellEventArgs)e).Cell.Column.Key;

                //modified by user
                if (cellValue.Equals("Value"))
                {
                    if (row != null && row.IsDataRow)
                    {
                        DataRow drow = (row.ListObject as DataRowView).Row;
                        m_presenter.ConvertToSelectedUnit(drow);
                    }
                }
                else if (cellValue.Equals("column_unit"))
                {
                    if (row != null && row.IsDataRow)
                    {
                        DataRow drow = (row.ListObject as DataRowView).Row;
                        m_presenter.ConvertToOriginalUnit(drow);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Docks the results panel at the bottom with an expanded height of 30% of this control,
        /// rounded up (a 500-high control gives 150), swaps the expander arrows to up and down, and
        /// docks the splitter on the same side.
        /// </summary>
        void ToolStripButtonHorizontal_Click(object sender, EventArgs e)
        {
            try
            {
                ultraExpandableGroupBoxResults.Dock = DockStyle.Bottom;
                ultraExpandableGroupBoxResults.HeaderPosition = GroupBoxHeaderPosition.TopLeft;
                ultraExpandableGroupBoxResults.ExpansionIndicatorCollapsed = Resources.navigate_up2_16;
                ultraExpandableGroupBoxResults.ExpansionIndicatorExpanded = Resources.navigate_down2_16;
                ultraExpandableGroupBoxResults.ExpandedSize = new Size(Width, (int)Math.Ceiling(Height * .3));
                splitter1.Dock = DockStyle.Bottom;
                ResizeAnalysesPanel();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Docks the results panel on the right with an expanded width of 30% of this control,
        /// rounded up (853 wide gives 255.9, so 256), with left and right arrows and the splitter
        /// docked to match.
        /// </summary>
        void ToolStripButtonVertical_Click(object sender, EventArgs e)
        {
            try
            {
                ultraExpandableGroupBoxResults.Dock = DockStyle.Right;
                ultraExpandableGroupBoxResults.HeaderPosition = GroupBoxHeaderPosition.LeftTop;
                ultraExpandableGroupBoxResults.ExpansionIndicatorCollapsed = Resources.navigate_left2_16;
                ultraExpandableGroupBoxResults.ExpansionIndicatorExpanded = Resources.navigate_right2_16;
                ultraExpandableGroupBoxResults.ExpandedSize = new Size((int)Math.Ceiling(Width * .3), Height);
                splitter1.Dock = DockStyle.Right;
                ResizeAnalysesPanel();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void ToolStripButtonExportMeasured_Click(object sender, EventArgs e)
        {
            try
            {
                gridMeasuredResults.ExportGridData();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Pending measured edits are saved or discarded first, and cancelling that prompt cancels
        /// the export. Hidden columns are never offered, and the current sample label text is
        /// passed to the export.
        /// </summary>
        void ButtonExportAnlysesToExcel_Click(object sender, EventArgs e)
        {
            try
            {
                if (!AskToSaveMeasuredValues()) return;

                gridMeasuredResults.AskToIncludeHiddenColumns = false;
                gridMeasuredResults.ExportGridDataToExcel(labelCurrentSample.Text);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void ToolStripButtonExportCalculated_Click(object sender, EventArgs e)
        {
            try
            {
                gridCalculatedResults.ExportGridData();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void ToolStripButtonExportModelResult_Click(object sender, EventArgs e)
        {
            try
            {
                gridModeledResults.ExportGridData();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void ToolStripButtonExportSample_Click(object sender, EventArgs e)
        {
            try
            {
                samplesGrid.ExportGridData();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Pending sample edits are resolved first; here the user is asked whether to include
        /// hidden columns, and the selected data group name is passed to the export.
        /// </summary>
        void ButtonExportSamplesToExcel_Click(object sender, EventArgs e)
        {
            try
            {
                if (!AskToSaveSampleData()) return;

                samplesGrid.AskToIncludeHiddenColumns = true;
                samplesGrid.ExportGridDataToExcel(samplesGrid.SelectedDataGroupName);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The column chooser is only opened once the grid has a data source.
        /// </summary>
        void ToolStripButtonShowHideColumn_Click(object sender, EventArgs e)
        {
            try
            {
                if (samplesGrid.UltraGrid.DataSource == null)
                {
                    return;
                }

                samplesGrid.UltraGrid.ShowColumnChooser(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void ToolStripButtonNo_Click(object sender, EventArgs e)
        {
            try
            {
                toolStripMigrationWarning.Visible = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The banner is hidden whenever SampleDataMigration returns true, but data is refreshed
        /// only when its out flag also reports success; a false return leaves the banner showing.
        /// </summary>
        void ToolStripButtonYes_Click(object sender, EventArgs e)
        {
            try
            {
                bool success;

                if (ChemistryServices.Samples.SampleDataMigration(out success))
                {
                    toolStripMigrationWarning.Visible = false;
                    if (success)
                    {
                        m_presenter.RefreshData();
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void ToolStripButtonHelp_Click(object sender, EventArgs e)
        {
            try
            {
                CoreServices.Help.ShowHelpTopic(this, "zalnevex_upgrading-projects-to-hgap.htm");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void ToolStripButtonShowSettings_Click(object sender, EventArgs e)
        {
            try
            {
                CoreServices.Project.ShowSettings(Constants.ProjectSettings.FunctionSettings);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Each navigation button first resolves pending measured edits; cancelling that prompt
        /// leaves the current sample selected.
        /// </summary>
        void ButtonPreviousSample_Click(object sender, EventArgs e)
        {
            try
            {
                if (!AskToSaveMeasuredValues()) return;

                ChemistryServices.SampleList.SelectPreviousSample();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void ButtonNextSample_Click(object sender, EventArgs e)
        {
            try
            {
                if (!AskToSaveMeasuredValues()) return;

                ChemistryServices.SampleList.SelectNextSample();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void ButtonFirstSample_Click(object sender, EventArgs e)
        {
            try
            {
                if (!AskToSaveMeasuredValues()) return;

                ChemistryServices.SampleList.SelectFirstSample();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void ButtonLastSample_Click(object sender, EventArgs e)
        {
            try
            {
                if (!AskToSaveMeasuredValues()) return;

                ChemistryServices.SampleList.SelectLastSample();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Both measured and sample edits must be resolved first; then the water type is calculated
        /// for every sample in the active set. Unlike the selection variant, this handler does not
        /// reload the list itself.
        /// </summary>
        void ButtonWaterType_Click(object sender, EventArgs e)
        {
            try
            {
                if (!AskToSaveMeasuredValues()) return;
                if (!AskToSaveSampleData()) return;

                // set water type all samples in the sample set
                WaterTypeCalculator.CalculateSampleSet(ChemistryServices.Samples.ActiveSampleSet);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Keeps the selection across the reload: the selected samples are captured, the water type
        /// calculated, the list reloaded, and the same samples selected again.
        /// m_disableActivateEvent stays set throughout so grid selection events fired meanwhile are
        /// not pushed back to the service. The finally block resets layout, flag and cursor on
        /// every exit path.
        /// </summary>
        void ButtonWaterTypeSelection_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                if (!AskToSaveMeasuredValues()) return;
                if (!AskToSaveSampleData()) return;

                samplesGrid.SuspendLayout();
                m_disableActivateEvent = true;

                // set water type on selected samples
                var previousSelectedSamples = ChemistryServices.Samples.SelectedSamples;
                WaterTypeCalculator.CalculateSamples(ChemistryServices.Samples.SelectedSamples);
                ChemistryServices.SampleList.ReloadList();
                ChemistryServices.Samples.ClearSampleSelection();
                ChemistryServices.Samples.SelectSamples(previousSelectedSamples);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                samplesGrid.ResumeLayout();
                m_disableActivateEvent = false;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Records the index before the user changes it; ComboBoxGroup_SelectedIndexChanged
        /// restores it when the change is refused.
        /// </summary>
        void ToolStripComboBoxGroup_Enter(object sender, EventArgs e)
        {
            try
            {
                m_previousSelectedParameterGroup = toolStripComboBoxGroup.SelectedIndex;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Adds the samples chosen in a multi-select picker to the active set and reloads the list;
        /// closing the picker with anything but OK adds nothing.
        /// </summary>
        void ToolStripButtonAddToList_Click(object sender, EventArgs e)
        {
            try
            {
                if (!AskToSaveMeasuredValues()) return;
                if (!AskToSaveSampleData()) return;

                using (var pickerForm = new SamplePickerForm(true))
                {
                    pickerForm.AllowMultiSelection = true;
                    if (pickerForm.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    var samples = pickerForm.SelectedSamples.Select(s => s.Id).ToList();
                    ChemistryServices.Samples.AddSamplesToSet(ChemistryServices.Samples.ActiveSampleSet, samples);
                    ChemistryServices.SampleList.ReloadList();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The selection is checked before any save prompt, so an empty selection gets its message
        /// without asking to save. The confirmation shows the number of selected rows and the set
        /// name, and the ids come from each selected row's Id cell.
        /// </summary>
        void ToolStripButtonRemoveFromList_Click(object sender, EventArgs e)
        {
            try
            {
                if (samplesGrid.UltraGrid.Selected.Rows.Count <= 0)
                {
                    Messaging.ShowInformationMessage(Resources.NoSampleRecordsToBeRemoved);
                    return;
                }

                if (!AskToSaveMeasuredValues()) return;
                if (!AskToSaveSampleData()) return;

                var selectedRows = samplesGrid.UltraGrid.Selected.Rows.Count;
                if (Messaging.ShowOkCancelMessage(string.Format(Resources.ConfirmRemoveSamplesFromSet, selectedRows, ChemistryServices.Samples.ActiveSampleSet.Name)) != DialogResult.OK)
                {
                    return;
                }

                var sampleIds = new List<int>();
                foreach (UltraGridRow row in samplesGrid.UltraGrid.Selected.Rows)
                {
                    sampleIds.Add(Convert.ToInt32(row.Cells["Id"].Value));
                }

                ChemistryServices.Samples.RemoveSamplesFromSampleSet(ChemistryServices.Samples.ActiveSampleSet, sampleIds);
                ChemistryServices.SampleList.ReloadList();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void ToolStripButtonColumnChooser_Click(object sender, EventArgs e)
        {
            try
            {
                if (gridMeasuredResults.UltraGrid.DataSource == null)
                {
                    return;
                }

                gridMeasuredResults.UltraGrid.ShowColumnChooser(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void ButtonAutoSizeResults_Click(object sender, EventArgs e)
        {
            try
            {
                gridMeasuredResults.ToggleAutoFitColumns();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void ButtonAutoSizeSamples_Click(object sender, EventArgs e)
        {
            try
            {
                samplesGrid.ToggleAutoFitColumns();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The sample list is reloaded only when the dialog closes with OK.
        /// </summary>
        void ButtonCalcToSample_Click(object sender, EventArgs e)
        {
            try
            {
                using (var calcToSampleParamForm = new CalcToSampleParameterForm())
                {
                    if (calcToSampleParamForm.ShowDialog() == DialogResult.OK)
                    {
                        ChemistryServices.SampleList.ReloadList();
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void UltraExpandableGroupBoxResults_ExpandedStateChanged(object sender, EventArgs e)
        {
            try
            {
                ResizeAnalysesPanel();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Each resize reapplies the panel size limits in ResizeAnalysesPanel.
        /// </summary>
        void SampleManagerView_Resize(object sender, EventArgs e)
        {
            try
            {
                ResizeAnalysesPanel();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// HasChanges is checked again after the prompt: when the user declined, changes remain and
        /// the reload is skipped; the list is reloaded only after an actual rollback.
        /// </summary>
        void ButtonCancelChanges_Click(object sender, EventArgs e)
        {
            try
            {
                if (!samplesGrid.HasChanges) return;

                CancelGridChanges(samplesGrid, Resources.ConfirmationMsgCancelSampleChanges);
                if (samplesGrid.HasChanges) return;

                // since changes may involve sample station, refresh
                ChemistryServices.SampleList.ReloadList();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Nothing is prompted when the measured grid has no pending changes.
        /// </summary>
        void ButtonCancelMeasurementChanges_Click(object sender, EventArgs e)
        {
            try
            {
                if (!gridMeasuredResults.HasChanges) return;

                CancelGridChanges(gridMeasuredResults, Resources.ConfirmationMsgCancelMeasurementsChanges);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Records a usage action, runs the model through the presenter and, on failure, offers to
        /// open the output file, which Process.Start hands to the program associated with that file
        /// type.
        /// </summary>
        void ButtonPHREEQC_Click(object sender, EventArgs e)
        {
            try
            {
                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.WaterQualityData, "Execute", new Dictionary<string, string>
                {
                    ["Source"] = "Single sample"
                });

                var result = m_presenter.RunPHREEQC();
                if (!result.Success && Messaging.ShowYesNoMessage(result.Error + Environment.NewLine + Resources.PromptToViewOutputFile) == DialogResult.Yes)
                {
                    Process.Start(result.OutputFile);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void ToolStripButtonMeasuredProblems_Click(object sender, EventArgs e)
        {
            try
            {
                // The problems panel and its splitter are toggled together so a hidden panel
                // leaves no stray splitter.
                var show = !problemsPanelMeasured.Visible;
                problemsPanelMeasured.Visible = show;
                splitterMeasured.Visible = show;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void ToolStripButtonCaclProblems_Click(object sender, EventArgs e)
        {
            try
            {
                var show = !problemsPanelCalc.Visible;
                problemsPanelCalc.Visible = show;
                splitterCalculated.Visible = show;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion Event Handlers

        #region Presenter methods

        /// <summary>
        /// The migration banner is shown only while a project is opening and the samples service
        /// reports a migration candidate; any other call hides it.
        /// </summary>
        public void UpdateMigrateOption(bool isProjectOpening)
        {
            if (isProjectOpening)
            {
                toolStripMigrationWarning.Visible = ChemistryServices.Samples.IsMigrationCandidate();
            }
            else
            {
                toolStripMigrationWarning.Visible = false;
            }
        }

        /// <summary>
        /// With no active sample only the label changes; the result grids keep whatever data they
        /// already had.
        /// </summary>
        public void SetSampleResults(ISample activeSample, DataTable measuredResults, DataTable modeledResults)
        {
            if (activeSample == null)
            {
                labelCurrentSample.Text = Resources.NoSampleSelected;
                return;
            }

            labelCurrentSample.Text = activeSample.Name;
            SetMeasuredResults(measuredResults);
            SetModeledResults(modeledResults);
        }

        /// <summary>
        /// Order matters: the layout of the data being replaced is saved, the new table is bound,
        /// the layout is loaded for it, and formatting is applied last, so formatting overrides
        /// anything in the loaded layout.
        /// </summary>
        public void SetMeasuredResults(DataTable results)
        {
            SaveSampleResultsGridSettings();
            gridMeasuredResults.UltraGrid.DataSource = results;
            LoadSampleResultsGridSettings();

            FormatResultsGrid(gridMeasuredResults.UltraGrid);
            gridMeasuredResults.UpdateStatusBar();
        }

        /// <summary>
        /// Rebinds the samples grid to a new page of data. Pending measured edits are resolved
        /// first, and a cancel leaves the old data in place. The layout is saved only if one was
        /// loaded earlier, then loaded again after binding; station-name lookups, symbol images and
        /// the symbol drop-down follow.
        /// </summary>
        public void SetSampleData(DataTable data, Table table, string sampleSetName)
        {
            // asks to save, if there are analysesresults, will ask to save 1st
            if (!AskToSaveMeasuredValues()) return;

            if (m_samplesGridSettingsLoaded)
            {
                SaveSamplesGridSettings();
            }
            samplesGrid.SetDataSource(data, sampleSetName, ChemistryServices.SampleList.CurrentPage, ChemistryServices.SampleList.TotalPages);
            LoadSamplesGridSettings();
            UltraGridFormatter.Format(samplesGrid.UltraGrid, data, table);

            UltraGridFormatter.FormatColumn(samplesGrid.UltraGrid, KnownFields.Sample.StationId, FormatOptions.None, KnownFields.Station.Name);
            // When the samples service has a duplicate-id field, it is formatted with the same
            // station-name lookup as StationId.
            if (ChemicalServices.Samples.GetDuplicateIdField() != null)
            {
                UltraGridFormatter.FormatColumn(samplesGrid.UltraGrid, ChemicalServices.Samples.GetDuplicateIdField(), FormatOptions.None, KnownFields.Station.Name);
            }
            // StationId is made editable again after the formatter and the loaded layout have run.
            samplesGrid.UltraGrid.DisplayLayout.Bands[0].Columns[KnownFields.Sample.StationId.Name].CellActivation = Activation.AllowEdit;

            // Each non-empty symbol cell gets its symbol's image on the left; ids with no matching
            // symbol get no image.
            UltraGridColumn symbolColumn = samplesGrid.UltraGrid.DisplayLayout.Bands[0].Columns[KnownFields.Sample.Symbol.Name];
            if (symbolColumn != null)
            {
                foreach (UltraGridRow row in samplesGrid.UltraGrid.Rows)
                {
                    UltraGridCell cell = row.Cells[symbolColumn];
                    if (cell.Value != DBNull.Value)
                    {
                        Symbol symbol = ChemicalServices.Symbols.GetSymbol(Convert.ToInt32(cell.Value));
                        if (symbol != null)
                        {
                            cell.Appearance.Image = symbol.GetImage();
                            cell.Appearance.ImageHAlign = HAlign.Left;
                        }
                    }
                }

                AddSymbolDropDown(symbolColumn);
            }

            // The first row is selected when the page has rows; an empty page leaves nothing
            // selected.
            if (samplesGrid.UltraGrid.Rows.Count > 0)
            {
                samplesGrid.UltraGrid.Rows[0].Selected = true;
            }

            EnableDisableAddRemoveToListButtons();

            // force update grid
            samplesGrid.UpdateGuiAfterSave();

            samplesGrid.UpdateStatusBar();
        }

        /// <summary>
        /// Unlike the measured grid, no layout is saved or loaded for the modeled grid.
        /// </summary>
        public void SetModeledResults(DataTable results)
        {
            gridModeledResults.UltraGrid.DataSource = results;
            FormatResultsGrid(gridModeledResults.UltraGrid);
            gridModeledResults.UpdateStatusBar();
        }

        /// <summary>
        /// Uses FormatGrid rather than FormatResultsGrid, so calculated results get no
        /// parameter-name lookup and no exceedance colouring.
        /// </summary>
        public void SetCalculatedResults(DataTable results, List<string> warnings)
        {
            gridCalculatedResults.UltraGrid.DataSource = results;
            FormatGrid(gridCalculatedResults.UltraGrid);
            gridCalculatedResults.UpdateStatusBar();

            ShowCalculationWarnings(warnings);
        }

        /// <summary>
        /// Replaces the measured problem list; the panel and splitter are shown only for at least
        /// one warning, and null hides them.
        /// </summary>
        public void AddMeasuredWarnings(List<string> warnings)
        {
            problemsPanelMeasured.ClearProblems();
            if (warnings?.Count > 0)
            {
                problemsPanelMeasured.AddWarnings(warnings);
                problemsPanelMeasured.Visible = true;
                splitterMeasured.Visible = true;
            }
            else
            {
                problemsPanelMeasured.Visible = false;
                splitterMeasured.Visible = false;
            }
        }

        public void RefreshData()
        {
            m_presenter.RefreshData();
        }

        /// <summary>
        /// Disabling also clears and hides the calculated warnings; enabling leaves them as they
        /// are.
        /// </summary>
        public void EnableDisableControls(bool flag)
        {
            bindingNavigatorSample.Enabled = flag;
            toolStripResults.Enabled = flag;
            toolStripCalculated.Enabled = flag;
            toolStripModeled.Enabled = flag;
            toolStripSample.Enabled = flag;

            if (!flag)
            {
                ShowCalculationWarnings(null);
            }
        }

        /// <summary>
        /// Unbinds each grid only when it has a data source, and empties the sample label and the
        /// ion menu. Grid layouts are not saved here.
        /// </summary>
        public void Clear()
        {
            labelCurrentSample.Text = "";
            if (samplesGrid.UltraGrid.DataSource != null)
            {
                samplesGrid.UltraGrid.DataSource = null;
            }

            if (gridMeasuredResults.UltraGrid.DataSource != null)
            {
                gridMeasuredResults.UltraGrid.DataSource = null;
            }

            if (gridCalculatedResults.UltraGrid.DataSource != null)
            {
                gridCalculatedResults.UltraGrid.DataSource = null;
            }

            if (gridModeledResults.UltraGrid.DataSource != null)
            {
                gridModeledResults.UltraGrid.DataSource = null;
            }

            buttonCalculateIon.DropDownItems.Clear();
        }
        #endregion Presenter methods

        #region Form event handlers

        /// <summary>
        /// Runs before the new value is stored, so an empty Value cell means the parameter had no
        /// value yet and its id is recorded. Filter-row edits and rows without a parameter are
        /// ignored. The Value cell is checked whichever column is being edited.
        /// </summary>
        void UltraGrid_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            try
            {
                if (e.Cell.Row.IsFilterRow)
                {
                    return;
                }

                if (e.Cell.Row.Cells["Parameter_Id"].Value == DBNull.Value)
                {
                    return;
                }

                var parameterId = Convert.ToInt32(e.Cell.Row.Cells["Parameter_Id"].Value);
                if (e.Cell.Row.Cells["Value"].Value == DBNull.Value)
                {
                    m_parametersToAdd.Add(parameterId);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// When the service refuses the requested page, the pager is set back to the service's
        /// current page so both agree. Query permission errors are only logged, without a message
        /// box.
        /// </summary>
        void PageableGrid_PageChanged(object sender, EventArgs e)
        {
            try
            {
                if (!ChemistryServices.SampleList.GoToPage(samplesGrid.PageableGrid.CurrentPage))
                {
                    samplesGrid.PageableGrid.SetCurrentPage(ChemistryServices.SampleList.CurrentPage);
                }
            }
            catch (QueryPermissionException ex)
            {
                Logger.LogException(ex);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The grid's own new-row insert is always cancelled, even if the save prompts are
        /// cancelled; samples are added through the dialog in AddSample instead.
        /// </summary>
        void UltraGrid_BeforeRowInsert(object sender, BeforeRowInsertEventArgs e)
        {
            try
            {
                e.Cancel = true;
                if (!AskToSaveMeasuredValues()) return;
                if (!AskToSaveSampleData()) return;

                AddSample();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Keeps the old selection when the user cancels the save prompt for measured edits.
        /// </summary>
        void UltraGrid_BeforeSelectChange(object sender, BeforeSelectChangeEventArgs e)
        {
            try
            {
                if (!AskToSaveMeasuredValues())
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Ignored while no project is open; otherwise measured edits are resolved and the
        /// presenter reloads all data. If the user cancels the prompt, the refreshed list is not
        /// shown in this view.
        /// </summary>
        void SampleList_ListRefreshed(object sender, EventArgs e)
        {
            try
            {
                if (!CoreServices.Project.ProjectIsOpened)
                {
                    return;
                }

                if (!AskToSaveMeasuredValues()) return;

                m_presenter.RefreshData();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// A symbol change reloads the whole sample list rather than patching images in place.
        /// </summary>
        void Symbols_SymbolsUpdated(object sender, EventArgs e)
        {
            try
            {
                if (!CoreServices.Project.ProjectIsOpened)
                {
                    return;
                }

                if (!AskToSaveMeasuredValues()) return;

                ChemistryServices.SampleList.ReloadList();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void Parameter_ParameterGroupListUpdatedListUpdated(object sender, EventArgs e)
        {
            try
            {
                if (!CoreServices.Project.ProjectIsOpened)
                {
                    return;
                }

                // Refills the group combo, which selects its first group again.
                PopulateParameterGroups();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Station groups are excluded from the picker; the sample ids come from the Id column of
        /// the selected rows. The list is not reloaded here.
        /// </summary>
        void AddToSampleSet_Click(object sender, EventArgs e)
        {
            try
            {
                IStationGroup sampleSet;
                using (SampleSetPickerForm f = new SampleSetPickerForm())
                {
                    f.SampleSetType = SampleSetTypes.All;
                    f.IncludeStationGroups = false;
                    if (f.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    sampleSet = f.SelectedSampleSet;
                }

                var sampleIds = new List<int>();
                foreach (UltraGridRow row in samplesGrid.UltraGrid.Selected.Rows)
                {
                    sampleIds.Add(Convert.ToInt32(row.Cells[KnownFields.Sample.Id.Name].Value));
                }

                ChemistryServices.Samples.AddSamplesToSet(sampleSet, sampleIds);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// A blank suggested name aborts before any set is created. The new static set receives the
        /// selected rows and then becomes the active set.
        /// </summary>
        void NewSampleSet_Click(object sender, EventArgs e)
        {
            try
            {
                var suggestedName = ChemistryServices.Samples.GetNewSampleSetName(null);
                if (string.IsNullOrWhiteSpace(suggestedName))
                {
                    return;
                }

                IStationGroup sampleSet = ChemistryServices.Samples.CreateStaticSampleSet(suggestedName, null);

                var sampleIds = new List<int>();
                foreach (UltraGridRow row in samplesGrid.UltraGrid.Selected.Rows)
                {
                    sampleIds.Add(Convert.ToInt32(row.Cells[KnownFields.Sample.Id.Name].Value));
                }

                ChemistryServices.Samples.AddSamplesToSet(sampleSet, sampleIds);
                ChemistryServices.Samples.SetActiveSampleSet(sampleSet);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Measured results are reloaded for the new standards only after pending edits were saved
        /// or discarded.
        /// </summary>
        void Samples_StandardsModified(object sender, EventArgs e)
        {
            try
            {
                if (AskToSaveMeasuredValues())
                {
                    m_presenter.RefreshSampleMeasuredResults();
                    gridMeasuredResults.UpdateGuiAfterSave();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Mirrors the service's selection into the grid, and is skipped while
        /// UltraGrid_AfterSelectChange publishes its own. m_disableActivateEvent is set before any
        /// early return and reset in finally. Rows are matched by the value in the band's first
        /// cell, so the sample id has to be that column. The first selected sample found on the
        /// page goes to the presenter, or -1 when none is on the page.
        /// </summary>
        void Samples_SampleSelected(object sender, SampleSelectedEventArgs e)
        {
            try
            {
                if (m_disableSelectionEvent)
                {
                    return;
                }

                m_disableActivateEvent = true;

                // An event with no samples leaves the grid's current selection untouched.
                if (e == null || e.Samples == null || e.Samples.Count == 0 || samplesGrid.UltraGrid.Rows == null)
                {
                    return;
                }

                if (!AskToSaveMeasuredValues())
                {
                    return;
                }

                samplesGrid.UltraGrid.Selected.Rows.Clear();
                var idToSelect = -1;
                foreach (ISample sample in ChemistryServices.Samples.SelectedSamples)
                {
                    foreach (UltraGridRow row in samplesGrid.UltraGrid.Rows)
                    {
                        if (Convert.ToInt32(row.Cells[0].Value) == sample.Id)
                        {
                            row.Activate();
                            row.Selected = true;
                            if (idToSelect == -1)
                            {
                                idToSelect = sample.Id;
                            }
                        }
                    }
                }

                m_presenter.SelectSample(idToSelect);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                m_disableActivateEvent = false;
            }
        }


        /// <summary>
        /// Replaces the grid's built-in prompt with one that shows the row count; any answer but
        /// Yes cancels the deletion.
        /// </summary>
        void UltraGridSamples_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            try
            {
                e.DisplayPromptMsg = false;
                if (Messaging.ShowYesNoMessage(string.Format(Resources.msgConfirmSampleDeletion, e.Rows.Length)) != DialogResult.Yes)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Publishes the grid selection to the samples service. If the active row is not selected
        /// it is moved to the first selected row, and its id is the sample to show. Selected rows
        /// with an empty Id are skipped, and an empty active Id publishes nothing.
        /// </summary>
        void UltraGrid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            try
            {
                if(m_disableActivateEvent)
                {
                    return;
                }

                // Set before the early returns; the finally block clears it on every path.
                m_disableSelectionEvent = true;

                UltraGrid grid = sender as UltraGrid;
                var activateSampleId = -1;
                if (grid == null || grid.Selected?.Rows == null || grid.Selected?.Rows?.Count == 0)
                {
                    return;
                }

                if (grid.ActiveRow == null || !grid.ActiveRow.Selected)
                {
                    grid.ActiveRow = grid.Selected.Rows[0];
                }

                if (grid.ActiveRow.Cells[KnownFields.Sample.Id.Name].Value != DBNull.Value)
                {
                    activateSampleId = Convert.ToInt32(grid.ActiveRow.Cells[KnownFields.Sample.Id.Name].Value);
                }
                else
                {
                    return;
                }

                List<ISample> selectedSamples = new List<ISample>();
                foreach (UltraGridRow row in grid.Selected.Rows)
                {
                    if (row.Cells[KnownFields.Sample.Id.Name].Value != DBNull.Value)
                    {
                        var sampleId = Convert.ToInt32(row.Cells[KnownFields.Sample.Id.Name].Value);
                        selectedSamples.Add(ChemistryServices.Samples.GetSample(sampleId));
                    }
                }

                ChemistryServices.Samples.ReplaceSampleSelection(selectedSamples);

                // SelectSample is only called when exactly one sample was collected; selecting
                // several rows only replaces the service selection.
                if (selectedSamples.Count == 1)
                {
                    m_presenter.SelectSample(activateSampleId);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                m_disableSelectionEvent = false;
            }
        }

        /// <summary>
        /// Keeps a symbol cell's image in step with its value: the old image is removed first, so a
        /// cleared cell or an unknown id shows none.
        /// </summary>
        void UltraGrid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            try
            {
                if (e.Cell.IsFilterRowCell)
                {
                    return;
                }

                if (!e.Cell.Column.Key.Equals(KnownFields.Sample.Symbol.Name))
                {
                    return;
                }

                e.Cell.Appearance.Image = null;
                if (e.Cell.Value == DBNull.Value)
                {
                    return;
                }

                Symbol symbol = ChemicalServices.Symbols.GetSymbol(Convert.ToInt32(e.Cell.Value));
                e.Cell.Appearance.Image = symbol?.GetImage();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Choosing from the symbol drop-down leaves edit mode at once and applies the choice,
        /// instead of waiting for the user to leave the cell.
        /// </summary>
        void UltraGrid_CellListSelect(object sender, CellEventArgs e)
        {
            try
            {
                if (!e.Cell.Column.Key.Equals("Symbol"))
                {
                    return;
                }

                if (e.Cell.EditorResolved == null || !e.Cell.EditorResolved.IsInEditMode)
                {
                    return;
                }

                e.Cell.EditorResolved.ExitEditMode(true, true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// AddNew raises BeforeRowInsert, whose handler cancels the grid row and opens the
        /// new-sample dialog instead.
        /// </summary>
        void ToolStripButtonAddSample_Click(object sender, EventArgs e)
        {
            try
            {
                samplesGrid.UltraGrid.DisplayLayout.Bands[0].AddNew();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void ToolStripButtonSave_Click(object sender, EventArgs e)
        {
            try
            {
                SaveSamples();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The confirmation comes from UltraGridSamples_BeforeRowsDeleted, which turns off the
        /// built-in prompt requested here.
        /// </summary>
        void ToolStripButtonDeleteSamples_Click(object sender, EventArgs e)
        {
            try
            {
                if (samplesGrid.UltraGrid.Selected.Rows.Count <= 0)
                {
                    Messaging.ShowInformationMessage(Resources.msgSelectSamplesToBeDeleted);
                    return;
                }

                samplesGrid.UltraGrid.DeleteSelectedRows(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Both kinds of pending edits are resolved before the reload; cancelling either prompt
        /// skips it.
        /// </summary>
        void ButtonRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                if (!AskToSaveMeasuredValues()) return;
                if (!AskToSaveSampleData()) return;

                ChemistryServices.SampleList.ReloadList();
                samplesGrid.UpdateGuiAfterSave();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The selector is given the presenter's SelectedStandards; on OK the presenter reloads the
        /// sample data.
        /// </summary>
        void ButtonStandards_Click(object sender, EventArgs e)
        {
            try
            {
                if (!AskToSaveMeasuredValues()) return;

                using (var standardSelector = new StandardSelector(m_presenter.SelectedStandards))
                {
                    if (standardSelector.ShowDialog() == DialogResult.OK)
                    {
                        m_presenter.RefreshSampleData();
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// With no open project the controls are disabled and emptied. Otherwise the parameter
        /// groups are filled first, which selects the first group, then the presenter is told the
        /// view is ready and loads its data.
        /// </summary>
        void SampleManagerView_Load(object sender, EventArgs e)
        {
            try
            {
                if (!CoreServices.Project.ProjectIsOpened)
                {
                    EnableDisableControls(false);
                    Clear();
                    return;
                }

                PopulateParameterGroups();
                m_presenter.OnViewReady();
                m_presenter.RefreshData();

                toolStripMigrationWarning.Visible = ChemistryServices.Samples.IsMigrationCandidate();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// If the user cancels the save prompt, the combo is set back to the index recorded on
        /// Enter; the handler is detached around that assignment so the rollback does not re-enter
        /// this method and prompt again. Only ParameterGroup items reach the presenter.
        /// </summary>
        void ComboBoxGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (!AskToSaveMeasuredValues())
                {
                    toolStripComboBoxGroup.SelectedIndexChanged -= ComboBoxGroup_SelectedIndexChanged;
                    toolStripComboBoxGroup.SelectedIndex = m_previousSelectedParameterGroup;
                    toolStripComboBoxGroup.SelectedIndexChanged += ComboBoxGroup_SelectedIndexChanged;
                    return;
                }

                if (!(toolStripComboBoxGroup.SelectedItem is ParameterGroup selectedGroup))
                {
                    return;
                }

                m_presenter.SelectedParameterGroup = selectedGroup;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #region updated for selected units
        /// <summary>
        /// Shared by the unit buttons on all three result tabs. The picker is locked to its
        /// category, offers an empty unit, and on OK the presenter adds a unit column. Errors here
        /// are shown without the logging the other handlers use.
        /// </summary>
        void ButtonUnitPicker_Click(object sender, EventArgs e)
        {
            try
            {
                if (!AskToSaveMeasuredValues()) return;

                using (var unitPicker = new UnitPickerForm(UnitManager.GetUnitCategory(6)) { LockCategory = true, AddEmptyUnitOption = true, ShowGhostUnits = true })
                {
                    if (unitPicker.ShowDialog() == DialogResult.OK)
                    {
                        m_presenter.AddUnitColumn(unitPicker.SelectedUnit);
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Gives each row's Value cell its own decimal editor. A non-blank DisplayFormat on the row
        /// wins; otherwise a non-integer value gets two decimals with group separators (1234.5
        /// shows as 1,234.50), and an integer or empty value gets no format, so 42 stays 42. The
        /// same string is also the input mask.
        /// </summary>
        void UltraGridResults_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                DefaultEditorOwnerSettings editorSettings = new DefaultEditorOwnerSettings();
                editorSettings.DataType = typeof(decimal);

                string displayFormat = "";


                if (!string.IsNullOrWhiteSpace(e.Row.Cells["DisplayFormat"].Value?.ToString()))
                {
                    displayFormat = e.Row.Cells["DisplayFormat"].Value.ToString();
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(e.Row.Cells["Value"].Value?.ToString())
                        && !IsInteger(Convert.ToDouble(e.Row.Cells["Value"].Value)))
                    {
                        displayFormat = "#,##0.00";
                    }

                }

                editorSettings.Format = displayFormat;
                editorSettings.MaskInput = editorSettings.Format;

                var editor = new EditorWithText(new DefaultEditorOwner(editorSettings));
                e.Row.Cells["Value"].Editor = editor;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Puts Id, Name and Station first, in that order, when present, and lets rows size freely;
        /// a layout loaded afterwards by LoadSamplesGridSettings may change these positions.
        /// </summary>
        void UltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                if (!(sender is UltraGrid))
                {
                    return;
                }

                e.Layout.Override.RowSizing = RowSizing.AutoFree;

                var columns = e.Layout.Bands[0].Columns;
                if (columns.Exists("Id"))
                {
                    columns["Id"].Header.VisiblePosition = 0;
                }

                if (columns.Exists("Name"))
                {
                    columns["Name"].Header.VisiblePosition = 1;
                }

                if (columns.Exists("Station"))
                {
                    columns["Station"].Header.VisiblePosition = 2;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Same pattern as the samples grid: the built-in prompt is replaced by a count-based one,
        /// and any answer but Yes cancels.
        /// </summary>
        void UltraGridResult_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            try
            {
                e.DisplayPromptMsg = false;
                if (Messaging.ShowYesNoMessage(string.Format(Resources.msgConfirmAnalysisDeletion, e.Rows.Length)) != DialogResult.Yes)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Shared by the three result grids. Every result table must have DisplayFormat and
        /// Sample_Id columns, since they are indexed directly, and DisableColumns then applies the
        /// per-grid column rules.
        /// </summary>
        void UltraGridResults_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                e.Layout.Override.RowSizing = RowSizing.AutoFree;

                UltraGrid grid = sender as UltraGrid;
                if (grid == null)
                {
                    return;
                }

                e.Layout.Bands[0].Columns["DisplayFormat"].Hidden = true;
                e.Layout.Bands[0].Columns["Sample_Id"].Hidden = true;
                DisableColumns(grid);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Needs an active sample row. If the chosen parameter already has a measurement, that
        /// row's Value is overwritten; otherwise a new row gets sample, parameter, unit when the
        /// parameter has one, and value, committed to the grid's data with UpdateData. Nothing is
        /// written to storage until the measured values are saved.
        /// </summary>
        void ButtonAddMeasuredValues_Click(object sender, EventArgs e)
        {
            try
            {
                if (samplesGrid.UltraGrid.ActiveRow == null)
                {
                    return;
                }

                using (var form = new FormNewSampleResult())
                {
                    form.AlreadyUsedParameters = m_presenter.GetSelectedSampleAlreadyMeasuredParameters();
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        if (form.AlreadyUsedParameters.ContainsKey(form.SelectedParameter.Id))
                        {
                            //set value
                            foreach (UltraGridRow row in gridMeasuredResults.UltraGrid.Rows)
                            {
                                // If no grid row carries the parameter, the loop ends without
                                // setting anything and the entered value is dropped.
                                if (Convert.ToInt32(row.Cells["Parameter_Id"].Value) == form.SelectedParameter.Id)
                                {
                                    row.Cells["Value"].Value = form.Value;
                                    return;
                                }
                            }
                        }
                        else
                        {
                            //add new row
                            UltraGridRow row = gridMeasuredResults.UltraGrid.DisplayLayout.Bands[0].AddNew();
                            row.Cells["Sample_Id"].Value = samplesGrid.UltraGrid.ActiveRow.Cells["Id"].Value;
                            row.Cells["Parameter_Id"].Value = form.SelectedParameter.Id;
                            if (form.SelectedParameter.Unit != null)
                            {
                                row.Cells["Unit_ID"].Value = form.SelectedParameter.Unit.UnitId;
                            }
                            row.Cells["Value"].Value = form.Value;
                            gridMeasuredResults.UltraGrid.UpdateData();
                            FormatUnitColumn(gridMeasuredResults.UltraGrid);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void ButtonRemoveMeasuredValues_Click(object sender, EventArgs e)
        {
            try
            {
                gridMeasuredResults.DeleteRecord();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void ButtonSaveMeasuredValues_Click(object sender, EventArgs e)
        {
            try
            {
                SaveSampleMeasuredValues();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Measured results are reloaded only when pending edits were saved or discarded.
        /// </summary>
        void ButtonRefreshMeasuredValues_Click(object sender, EventArgs e)
        {
            try
            {
                if (AskToSaveMeasuredValues())
                {
                    m_presenter.RefreshSampleMeasuredResults();
                    gridMeasuredResults.UpdateGuiAfterSave();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        // return true if saved or nothing to save and, return false if proper action not taken by user
        bool AskToSaveSampleData()
        {
            // A Save answer defers to SaveSamples, so a save that yields a message stops the
            // caller; DontSaveIt rolls the edits back, and any other state lets the caller
            // continue. On invalid grid data, any answer but Yes rejects the edits and returns
            // true, while Yes returns false and stops the caller.
            try
            {
                var state = samplesGrid.AskUserToCommitChangesIfAny();
                if (state == DataManagementGrid.DataGridState.CancelOperation)
                {
                    return false;
                }

                if (state == DataManagementGrid.DataGridState.Save)
                {
                    // solve situation where save can be initiated via keyboard even though a cell is invalid
                    return SaveSamples();
                }

                if(state == DataManagementGrid.DataGridState.DontSaveIt)
                {
                    samplesGrid.RejectGridChanges();
                }

                return true;
            }
            catch (InvalidGridDataException ex)
            {
                Logger.LogException(ex);
                if (Messaging.ShowYesNoMessage(Resources.DiscardInvalidSampleValues) != DialogResult.Yes)
                {
                    samplesGrid.RejectGridChanges();
                    return true;
                }

                return false;
            }
        }

        // return true if saved or nothing to save and, return false if proper action not taken by user
        bool AskToSaveMeasuredValues()
        {
            // SaveSampleMeasuredValues returns nothing, so a Save answer always lets the caller
            // continue. DontSaveIt rolls back; on invalid data, any answer but Yes rejects the
            // edits and continues, while Yes stops the caller.
            try
            {
                var state = gridMeasuredResults.AskUserToCommitChangesIfAny();
                if (state == DataManagementGrid.DataGridState.CancelOperation)
                {
                    return false;
                }

                if (state == DataManagementGrid.DataGridState.Save)
                {
                    SaveSampleMeasuredValues();
                }
                else if(state == DataManagementGrid.DataGridState.DontSaveIt)
                {
                    gridMeasuredResults.RejectGridChanges();
                }

                return true;
            }
            catch (InvalidGridDataException ex)
            {
                Logger.LogException(ex);
                if (Messaging.ShowYesNoMessage(Resources.DiscardInvalidSampleMeasuredValues) != DialogResult.Yes)
                {
                    gridMeasuredResults.RejectGridChanges();
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Keeps the results panel within the control. Skipped while hidden, collapsed, or tiny:
        /// under 50 wide when docked right, under 70 high when docked at the bottom. Docked right,
        /// a panel wider than the control less 20, or narrower than 150 while the control exceeds
        /// 1000, is reset to a third of the width (a 1200-wide control gives 400). Docked at the
        /// bottom, a panel taller than the control less 45 gets half the height (300 for 600).
        /// </summary>
        void ResizeAnalysesPanel()
        {
            if (!Visible)
            {
                return;
            }

            // this ensures 1/3 page width
            var isLayoutVertical = ultraExpandableGroupBoxResults.Dock == DockStyle.Right;
            if (!ultraExpandableGroupBoxResults.Expanded || (isLayoutVertical && Width < 50) || !isLayoutVertical && Height < 70)
            {
                return;
            }

            if (isLayoutVertical)
            {
                if (ultraExpandableGroupBoxResults.Width > Width - 20 || (ultraExpandableGroupBoxResults.Width < 150 && Width > 1000))
                {
                    ultraExpandableGroupBoxResults.Size = new Size(Width / 3, ultraExpandableGroupBoxResults.Height);
                }
            }
            else
            {
                if (ultraExpandableGroupBoxResults.Height > Height - 45)
                {
                    ultraExpandableGroupBoxResults.Size = new Size(ultraExpandableGroupBoxResults.Width, Height / 2);
                }
            }
        }
        #endregion

        #region calculated results

        /// <summary>
        /// No save prompt is needed here because the calculated grid is read-only.
        /// </summary>
        void ButtonRefreshCalculatedResults_Click(object sender, EventArgs e)
        {
            try
            {
                m_presenter.RefreshSampleCalculatedResults();
                gridCalculatedResults.UpdateGuiAfterSave();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion

        #region modeled results
        void ButtonAddModeledResult_Click(object sender, EventArgs e)
        {

        }

        void ButtonRemoveModeledResult_Click(object sender, EventArgs e)
        {

        }

        void ButtonSaveModeledValue_Click(object sender, EventArgs e)
        {

        }

        void ButtonRefreshModeledResult_Click(object sender, EventArgs e)
        {
            try
            {
                // Modeled results are reloaded only when pending modeled edits were saved or
                // discarded.
                if (AskToSaveModeledValues())
                {
                    m_presenter.RefreshModeledResults();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        // return true if saved or nothing to save and, return false if proper action not taken by user
        bool AskToSaveModeledValues()
        {
            // Same rules as AskToSaveMeasuredValues, applied to the modeled grid and saved through
            // SaveSampleModeledValues.
            try
            {
                var state = gridModeledResults.AskUserToCommitChangesIfAny();
                if (state == DataManagementGrid.DataGridState.CancelOperation)
                {
                    return false;
                }

                if (state == DataManagementGrid.DataGridState.Save)
                {
                    SaveSampleModeledValues();
                }
                else if(state == DataManagementGrid.DataGridState.DontSaveIt)
                {
                    gridModeledResults.RejectGridChanges();
                }

                return true;
            }
            catch (InvalidGridDataException ex)
            {
                Logger.LogException(ex);
                if (Messaging.ShowYesNoMessage(Resources.DiscardInvalidSampleModeledValues) != DialogResult.Yes)
                {
                    gridModeledResults.RejectGridChanges();
                    return true;
                }

                return false;
            }
        }
        #endregion

        /// <summary>
        /// Returns false as soon as the user cancels any of the three save prompts, checked in the
        /// order measured, modeled, samples. Only when all pass are both layouts saved and their
        /// loaded flags reset, so a reopened view loads its layouts before saving them again.
        /// </summary>
        public bool CanCloseView()
        {
            if (!AskToSaveMeasuredValues()) return false;

            if (!AskToSaveModeledValues()) return false;

            if (!AskToSaveSampleData()) return false;

            SaveSamplesGridSettings();
            m_samplesGridSettingsLoaded = false;
            SaveSampleResultsGridSettings();
            m_sampleResultsGridSettingsLoaded = false;
            return true;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// The presenter is disposed and detached from the view before the reference is dropped,
        /// and the service event handlers are removed so the services no longer hold this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_presenter != null)
                {
                    m_presenter.Dispose();
                    m_presenter.View = null;
                }
                m_presenter = null;

                if (components != null)
                {
                    components.Dispose();
                }

                ChemistryServices.Samples.SampleSelected -= Samples_SampleSelected;
                ChemistryServices.Samples.StandardsModified -= Samples_StandardsModified;
                ChemicalServices.Symbols.SymbolsUpdated -= Symbols_SymbolsUpdated;
                ChemicalServices.Parameters.ParameterGroupListUpdatedListUpdated -= Parameter_ParameterGroupListUpdatedListUpdated;
                ChemistryServices.SampleList.ListRefreshed -= SampleList_ListRefreshed;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SampleManagerView));
            this.labelFilterWarning = new System.Windows.Forms.Label();
            this.bindingNavigatorSample = new System.Windows.Forms.BindingNavigator(this.components);
            this.toolStripButtonAddSample = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDeleteSamples = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparatorListLeft = new System.Windows.Forms.ToolStripSeparator();
            this.buttonCancelChanges = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAddToList = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRemoveFromList = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparatorListRight = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonShowHideColumn = new System.Windows.Forms.ToolStripButton();
            this.buttonAutoSizeSamples = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExportSample = new System.Windows.Forms.ToolStripButton();
            this.buttonExportSamplesToExcel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.buttonWaterTypeSelection = new System.Windows.Forms.ToolStripButton();
            this.buttonWaterTypeSet = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonHorizontal = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonVertical = new System.Windows.Forms.ToolStripButton();
            this.bindingSourceSampled = new System.Windows.Forms.BindingSource(this.components);
            this.tabControlResults = new System.Windows.Forms.TabControl();
            this.tabPageMeasured = new System.Windows.Forms.TabPage();
            this.splitterMeasured = new System.Windows.Forms.Splitter();
            this.gridMeasuredResults = new GALMETRA.DataManagement.Core.Controls.UserControls.DataManagementGrid();
            this.problemsPanelMeasured = new GALMETRA.Common.Controls.ProblemsPanel();
            this.toolStripResults = new System.Windows.Forms.ToolStrip();
            this.buttonAddMeasuredValues = new System.Windows.Forms.ToolStripButton();
            this.buttonRemoveMeasuredValues = new System.Windows.Forms.ToolStripButton();
            this.buttonSaveMeasuredValues = new System.Windows.Forms.ToolStripButton();
            this.buttonRefreshMeasuredValues = new System.Windows.Forms.ToolStripButton();
            this.buttonCancelMeasurementChanges = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonColumnChooser = new System.Windows.Forms.ToolStripButton();
            this.buttonAutoSizeResults = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExportMeasured = new System.Windows.Forms.ToolStripButton();
            this.buttonExportAnlysesToExcel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonUnits = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonMeasuredProblems = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonStandards = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBoxGroup = new System.Windows.Forms.ToolStripComboBox();
            this.tabPageCalculated = new System.Windows.Forms.TabPage();
            this.gridCalculatedResults = new GALMETRA.DataManagement.Core.Controls.UserControls.DataManagementGrid();
            this.splitterCalculated = new System.Windows.Forms.Splitter();
            this.problemsPanelCalc = new GALMETRA.Common.Controls.ProblemsPanel();
            this.toolStripCalculated = new System.Windows.Forms.ToolStrip();
            this.buttonRefreshCalculatedResults = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExportCalculated = new System.Windows.Forms.ToolStripButton();
            this.buttonCalcToSample = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonUnitPickerCalculated = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCaclProblems = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonShowSettings = new System.Windows.Forms.ToolStripButton();
            this.tabPageModeled = new System.Windows.Forms.TabPage();
            this.gridModeledResults = new GALMETRA.DataManagement.Core.Controls.UserControls.DataManagementGrid();
            this.toolStripModeled = new System.Windows.Forms.ToolStrip();
            this.buttonAddMedeledResult = new System.Windows.Forms.ToolStripButton();
            this.buttonRemoveModeledResult = new System.Windows.Forms.ToolStripButton();
            this.buttonSaveModeledValue = new System.Windows.Forms.ToolStripButton();
            this.buttonRefreshModeledResult = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExportModelResult = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonPHREEQC = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonUnits3 = new System.Windows.Forms.ToolStripButton();
            this.ultraExpandableGroupBoxResults = new Infragistics.Win.Misc.UltraExpandableGroupBox();
            this.ultraExpandableGroupBoxPanel1 = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
            this.panelResults = new System.Windows.Forms.Panel();
            this.toolStripSample = new System.Windows.Forms.ToolStrip();
            this.buttonFirstSample = new System.Windows.Forms.ToolStripButton();
            this.buttonPreviousSample = new System.Windows.Forms.ToolStripButton();
            this.labelCurrentSample = new System.Windows.Forms.ToolStripLabel();
            this.buttonNextSample = new System.Windows.Forms.ToolStripButton();
            this.buttonLastSample = new System.Windows.Forms.ToolStripButton();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.toolStripMigrationWarning = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelWarning = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonYes = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonNo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonAbout = new System.Windows.Forms.ToolStripButton();
            this.samplesGrid = new GALMETRA.DataManagement.Core.Controls.UserControls.DataManagementGrid();
            this.buttonCalculateIon = new System.Windows.Forms.ToolStripDropDownButton();
            ((System.ComponentModel.ISupportInitialize)(this.bindingNavigatorSample)).BeginInit();
            this.bindingNavigatorSample.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceSampled)).BeginInit();
            this.tabControlResults.SuspendLayout();
            this.tabPageMeasured.SuspendLayout();
            this.toolStripResults.SuspendLayout();
            this.tabPageCalculated.SuspendLayout();
            this.toolStripCalculated.SuspendLayout();
            this.tabPageModeled.SuspendLayout();
            this.toolStripModeled.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraExpandableGroupBoxResults)).BeginInit();
            this.ultraExpandableGroupBoxResults.SuspendLayout();
            this.ultraExpandableGroupBoxPanel1.SuspendLayout();
            this.panelResults.SuspendLayout();
            this.toolStripSample.SuspendLayout();
            this.toolStripMigrationWarning.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelFilterWarning
            // 
            resources.ApplyResources(this.labelFilterWarning, "labelFilterWarning");
            this.labelFilterWarning.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.funnel_16;
            this.labelFilterWarning.Name = "labelFilterWarning";
            // 
            // bindingNavigatorSample
            // 
            this.bindingNavigatorSample.AddNewItem = null;
            this.bindingNavigatorSample.CountItem = null;
            this.bindingNavigatorSample.DeleteItem = null;
            this.bindingNavigatorSample.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.bindingNavigatorSample.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAddSample,
            this.toolStripButtonDeleteSamples,
            this.toolStripButtonSave,
            this.toolStripButtonRefresh,
            this.toolStripSeparatorListLeft,
            this.buttonCancelChanges,
            this.toolStripButtonAddToList,
            this.toolStripButtonRemoveFromList,
            this.toolStripSeparatorListRight,
            this.toolStripButtonShowHideColumn,
            this.buttonAutoSizeSamples,
            this.toolStripButtonExportSample,
            this.buttonExportSamplesToExcel,
            this.toolStripSeparator8,
            this.toolStripLabel2,
            this.buttonWaterTypeSelection,
            this.buttonWaterTypeSet,
            this.toolStripSeparator5,
            this.toolStripButtonHorizontal,
            this.toolStripButtonVertical});
            resources.ApplyResources(this.bindingNavigatorSample, "bindingNavigatorSample");
            this.bindingNavigatorSample.MoveFirstItem = null;
            this.bindingNavigatorSample.MoveLastItem = null;
            this.bindingNavigatorSample.MoveNextItem = null;
            this.bindingNavigatorSample.MovePreviousItem = null;
            this.bindingNavigatorSample.Name = "bindingNavigatorSample";
            this.bindingNavigatorSample.PositionItem = null;
            // 
            // toolStripButtonAddSample
            // 
            this.toolStripButtonAddSample.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddSample.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.plus_16;
            resources.ApplyResources(this.toolStripButtonAddSample, "toolStripButtonAddSample");
            this.toolStripButtonAddSample.Name = "toolStripButtonAddSample";
            this.toolStripButtonAddSample.Click += new System.EventHandler(this.ToolStripButtonAddSample_Click);
            // 
            // toolStripButtonDeleteSamples
            // 
            this.toolStripButtonDeleteSamples.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDeleteSamples.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.delete_16;
            resources.ApplyResources(this.toolStripButtonDeleteSamples, "toolStripButtonDeleteSamples");
            this.toolStripButtonDeleteSamples.Name = "toolStripButtonDeleteSamples";
            this.toolStripButtonDeleteSamples.Click += new System.EventHandler(this.ToolStripButtonDeleteSamples_Click);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.floppy_disk_16;
            resources.ApplyResources(this.toolStripButtonSave, "toolStripButtonSave");
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Click += new System.EventHandler(this.ToolStripButtonSave_Click);
            // 
            // toolStripButtonRefresh
            // 
            this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRefresh.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.refresh_16;
            resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.ButtonRefresh_Click);
            // 
            // toolStripSeparatorListLeft
            // 
            this.toolStripSeparatorListLeft.Name = "toolStripSeparatorListLeft";
            resources.ApplyResources(this.toolStripSeparatorListLeft, "toolStripSeparatorListLeft");
            // 
            // buttonCancelChanges
            // 
            this.buttonCancelChanges.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonCancelChanges.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.undo_16;
            resources.ApplyResources(this.buttonCancelChanges, "buttonCancelChanges");
            this.buttonCancelChanges.Name = "buttonCancelChanges";
            this.buttonCancelChanges.Click += new System.EventHandler(this.ButtonCancelChanges_Click);
            // 
            // toolStripButtonAddToList
            // 
            this.toolStripButtonAddToList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddToList.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.jar_blue_add_16;
            resources.ApplyResources(this.toolStripButtonAddToList, "toolStripButtonAddToList");
            this.toolStripButtonAddToList.Name = "toolStripButtonAddToList";
            this.toolStripButtonAddToList.Click += new System.EventHandler(this.ToolStripButtonAddToList_Click);
            // 
            // toolStripButtonRemoveFromList
            // 
            this.toolStripButtonRemoveFromList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRemoveFromList.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.jar_blue_delete_16;
            resources.ApplyResources(this.toolStripButtonRemoveFromList, "toolStripButtonRemoveFromList");
            this.toolStripButtonRemoveFromList.Name = "toolStripButtonRemoveFromList";
            this.toolStripButtonRemoveFromList.Click += new System.EventHandler(this.ToolStripButtonRemoveFromList_Click);
            // 
            // toolStripSeparatorListRight
            // 
            this.toolStripSeparatorListRight.Name = "toolStripSeparatorListRight";
            resources.ApplyResources(this.toolStripSeparatorListRight, "toolStripSeparatorListRight");
            // 
            // toolStripButtonShowHideColumn
            // 
            this.toolStripButtonShowHideColumn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonShowHideColumn.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.table_selection_column_16;
            resources.ApplyResources(this.toolStripButtonShowHideColumn, "toolStripButtonShowHideColumn");
            this.toolStripButtonShowHideColumn.Name = "toolStripButtonShowHideColumn";
            this.toolStripButtonShowHideColumn.Click += new System.EventHandler(this.ToolStripButtonShowHideColumn_Click);
            // 
            // buttonAutoSizeSamples
            // 
            this.buttonAutoSizeSamples.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAutoSizeSamples.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.fit_to_width_16;
            resources.ApplyResources(this.buttonAutoSizeSamples, "buttonAutoSizeSamples");
            this.buttonAutoSizeSamples.Name = "buttonAutoSizeSamples";
            this.buttonAutoSizeSamples.Click += new System.EventHandler(this.ButtonAutoSizeSamples_Click);
            // 
            // toolStripButtonExportSample
            // 
            this.toolStripButtonExportSample.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExportSample.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.data_out_16;
            resources.ApplyResources(this.toolStripButtonExportSample, "toolStripButtonExportSample");
            this.toolStripButtonExportSample.Name = "toolStripButtonExportSample";
            this.toolStripButtonExportSample.Click += new System.EventHandler(this.ToolStripButtonExportSample_Click);
            // 
            // buttonExportSamplesToExcel
            // 
            this.buttonExportSamplesToExcel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonExportSamplesToExcel.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.export_16;
            resources.ApplyResources(this.buttonExportSamplesToExcel, "buttonExportSamplesToExcel");
            this.buttonExportSamplesToExcel.Name = "buttonExportSamplesToExcel";
            this.buttonExportSamplesToExcel.Click += new System.EventHandler(this.ButtonExportSamplesToExcel_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            // 
            // buttonWaterTypeSelection
            // 
            this.buttonWaterTypeSelection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonWaterTypeSelection.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.table_selection_row_16;
            resources.ApplyResources(this.buttonWaterTypeSelection, "buttonWaterTypeSelection");
            this.buttonWaterTypeSelection.Name = "buttonWaterTypeSelection";
            this.buttonWaterTypeSelection.Click += new System.EventHandler(this.ButtonWaterTypeSelection_Click);
            // 
            // buttonWaterTypeSet
            // 
            this.buttonWaterTypeSet.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonWaterTypeSet.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.table_selection_all_16;
            resources.ApplyResources(this.buttonWaterTypeSet, "buttonWaterTypeSet");
            this.buttonWaterTypeSet.Name = "buttonWaterTypeSet";
            this.buttonWaterTypeSet.Click += new System.EventHandler(this.ButtonWaterType_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripButtonHorizontal
            // 
            this.toolStripButtonHorizontal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonHorizontal.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.window_split_ver_16;
            resources.ApplyResources(this.toolStripButtonHorizontal, "toolStripButtonHorizontal");
            this.toolStripButtonHorizontal.Name = "toolStripButtonHorizontal";
            this.toolStripButtonHorizontal.Click += new System.EventHandler(this.ToolStripButtonHorizontal_Click);
            // 
            // toolStripButtonVertical
            // 
            this.toolStripButtonVertical.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonVertical.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.window_split_hor_16;
            resources.ApplyResources(this.toolStripButtonVertical, "toolStripButtonVertical");
            this.toolStripButtonVertical.Name = "toolStripButtonVertical";
            this.toolStripButtonVertical.Click += new System.EventHandler(this.ToolStripButtonVertical_Click);
            // 
            // tabControlResults
            // 
            this.tabControlResults.Controls.Add(this.tabPageMeasured);
            this.tabControlResults.Controls.Add(this.tabPageCalculated);
            this.tabControlResults.Controls.Add(this.tabPageModeled);
            resources.ApplyResources(this.tabControlResults, "tabControlResults");
            this.tabControlResults.Name = "tabControlResults";
            this.tabControlResults.SelectedIndex = 0;
            // 
            // tabPageMeasured
            // 
            this.tabPageMeasured.Controls.Add(this.splitterMeasured);
            this.tabPageMeasured.Controls.Add(this.gridMeasuredResults);
            this.tabPageMeasured.Controls.Add(this.problemsPanelMeasured);
            this.tabPageMeasured.Controls.Add(this.toolStripResults);
            resources.ApplyResources(this.tabPageMeasured, "tabPageMeasured");
            this.tabPageMeasured.Name = "tabPageMeasured";
            this.tabPageMeasured.UseVisualStyleBackColor = true;
            // 
            // splitterMeasured
            // 
            this.splitterMeasured.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitterMeasured.Cursor = System.Windows.Forms.Cursors.HSplit;
            resources.ApplyResources(this.splitterMeasured, "splitterMeasured");
            this.splitterMeasured.Name = "splitterMeasured";
            this.splitterMeasured.TabStop = false;
            // 
            // gridMeasuredResults
            // 
            this.gridMeasuredResults.AllowAddNewRecord = true;
            this.gridMeasuredResults.AllowRemoveRecord = true;
            this.gridMeasuredResults.AllowShowHideColumns = true;
            this.gridMeasuredResults.AskToIncludeHiddenColumns = true;
            this.gridMeasuredResults.Cursor = System.Windows.Forms.Cursors.Default;
            this.gridMeasuredResults.DataGroupName = "dataGroup";
            resources.ApplyResources(this.gridMeasuredResults, "gridMeasuredResults");
            this.gridMeasuredResults.Name = "gridMeasuredResults";
            this.gridMeasuredResults.SelectedDataGroupName = "dataGroupName";
            this.gridMeasuredResults.ShowDataGroupName = false;
            this.gridMeasuredResults.StatusListener = null;
            this.gridMeasuredResults.ToolStrip = null;
            this.gridMeasuredResults.DataModified += new System.EventHandler(this.DataManagementGridMeasuredResults_DataModified);
            // 
            // problemsPanelMeasured
            // 
            this.problemsPanelMeasured.AddToTheTop = true;
            this.problemsPanelMeasured.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.problemsPanelMeasured, "problemsPanelMeasured");
            this.problemsPanelMeasured.Name = "problemsPanelMeasured";
            // 
            // toolStripResults
            // 
            resources.ApplyResources(this.toolStripResults, "toolStripResults");
            this.toolStripResults.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripResults.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonAddMeasuredValues,
            this.buttonCalculateIon,
            this.buttonRemoveMeasuredValues,
            this.buttonSaveMeasuredValues,
            this.buttonRefreshMeasuredValues,
            this.buttonCancelMeasurementChanges,
            this.toolStripButtonColumnChooser,
            this.buttonAutoSizeResults,
            this.toolStripButtonExportMeasured,
            this.buttonExportAnlysesToExcel,
            this.toolStripSeparator10,
            this.toolStripButtonUnits,
            this.toolStripButtonMeasuredProblems,
            this.toolStripSeparator1,
            this.toolStripButtonStandards,
            this.toolStripLabel1,
            this.toolStripComboBoxGroup});
            this.toolStripResults.Name = "toolStripResults";
            // 
            // buttonAddMeasuredValues
            // 
            this.buttonAddMeasuredValues.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAddMeasuredValues.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.plus_16;
            resources.ApplyResources(this.buttonAddMeasuredValues, "buttonAddMeasuredValues");
            this.buttonAddMeasuredValues.Name = "buttonAddMeasuredValues";
            this.buttonAddMeasuredValues.Click += new System.EventHandler(this.ButtonAddMeasuredValues_Click);
            // 
            // buttonRemoveMeasuredValues
            // 
            this.buttonRemoveMeasuredValues.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonRemoveMeasuredValues.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.delete_16;
            resources.ApplyResources(this.buttonRemoveMeasuredValues, "buttonRemoveMeasuredValues");
            this.buttonRemoveMeasuredValues.Name = "buttonRemoveMeasuredValues";
            this.buttonRemoveMeasuredValues.Click += new System.EventHandler(this.ButtonRemoveMeasuredValues_Click);
            // 
            // buttonSaveMeasuredValues
            // 
            this.buttonSaveMeasuredValues.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonSaveMeasuredValues.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.floppy_disk_16;
            resources.ApplyResources(this.buttonSaveMeasuredValues, "buttonSaveMeasuredValues");
            this.buttonSaveMeasuredValues.Name = "buttonSaveMeasuredValues";
            this.buttonSaveMeasuredValues.Click += new System.EventHandler(this.ButtonSaveMeasuredValues_Click);
            // 
            // buttonRefreshMeasuredValues
            // 
            this.buttonRefreshMeasuredValues.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonRefreshMeasuredValues.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.refresh_16;
            resources.ApplyResources(this.buttonRefreshMeasuredValues, "buttonRefreshMeasuredValues");
            this.buttonRefreshMeasuredValues.Name = "buttonRefreshMeasuredValues";
            this.buttonRefreshMeasuredValues.Click += new System.EventHandler(this.ButtonRefreshMeasuredValues_Click);
            // 
            // buttonCancelMeasurementChanges
            // 
            this.buttonCancelMeasurementChanges.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonCancelMeasurementChanges.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.undo_16;
            resources.ApplyResources(this.buttonCancelMeasurementChanges, "buttonCancelMeasurementChanges");
            this.buttonCancelMeasurementChanges.Name = "buttonCancelMeasurementChanges";
            this.buttonCancelMeasurementChanges.Click += new System.EventHandler(this.ButtonCancelMeasurementChanges_Click);
            // 
            // toolStripButtonColumnChooser
            // 
            this.toolStripButtonColumnChooser.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonColumnChooser.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.table_selection_column_16;
            resources.ApplyResources(this.toolStripButtonColumnChooser, "toolStripButtonColumnChooser");
            this.toolStripButtonColumnChooser.Name = "toolStripButtonColumnChooser";
            this.toolStripButtonColumnChooser.Click += new System.EventHandler(this.ToolStripButtonColumnChooser_Click);
            // 
            // buttonAutoSizeResults
            // 
            this.buttonAutoSizeResults.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAutoSizeResults.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.fit_to_width_16;
            resources.ApplyResources(this.buttonAutoSizeResults, "buttonAutoSizeResults");
            this.buttonAutoSizeResults.Name = "buttonAutoSizeResults";
            this.buttonAutoSizeResults.Click += new System.EventHandler(this.ButtonAutoSizeResults_Click);
            // 
            // toolStripButtonExportMeasured
            // 
            this.toolStripButtonExportMeasured.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExportMeasured.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.data_out_16;
            resources.ApplyResources(this.toolStripButtonExportMeasured, "toolStripButtonExportMeasured");
            this.toolStripButtonExportMeasured.Name = "toolStripButtonExportMeasured";
            this.toolStripButtonExportMeasured.Click += new System.EventHandler(this.ToolStripButtonExportMeasured_Click);
            // 
            // buttonExportAnlysesToExcel
            // 
            this.buttonExportAnlysesToExcel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonExportAnlysesToExcel.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.export_16;
            resources.ApplyResources(this.buttonExportAnlysesToExcel, "buttonExportAnlysesToExcel");
            this.buttonExportAnlysesToExcel.Name = "buttonExportAnlysesToExcel";
            this.buttonExportAnlysesToExcel.Click += new System.EventHandler(this.ButtonExportAnlysesToExcel_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            // 
            // toolStripButtonUnits
            // 
            this.toolStripButtonUnits.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonUnits.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.scales_16;
            resources.ApplyResources(this.toolStripButtonUnits, "toolStripButtonUnits");
            this.toolStripButtonUnits.Name = "toolStripButtonUnits";
            this.toolStripButtonUnits.Click += new System.EventHandler(this.ButtonUnitPicker_Click);
            // 
            // toolStripButtonMeasuredProblems
            // 
            this.toolStripButtonMeasuredProblems.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonMeasuredProblems.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.sign_warning_16;
            resources.ApplyResources(this.toolStripButtonMeasuredProblems, "toolStripButtonMeasuredProblems");
            this.toolStripButtonMeasuredProblems.Name = "toolStripButtonMeasuredProblems";
            this.toolStripButtonMeasuredProblems.Click += new System.EventHandler(this.ToolStripButtonMeasuredProblems_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonStandards
            // 
            this.toolStripButtonStandards.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonStandards.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.clipboard_16;
            resources.ApplyResources(this.toolStripButtonStandards, "toolStripButtonStandards");
            this.toolStripButtonStandards.Name = "toolStripButtonStandards";
            this.toolStripButtonStandards.Click += new System.EventHandler(this.ButtonStandards_Click);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // toolStripComboBoxGroup
            // 
            this.toolStripComboBoxGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxGroup.Name = "toolStripComboBoxGroup";
            resources.ApplyResources(this.toolStripComboBoxGroup, "toolStripComboBoxGroup");
            this.toolStripComboBoxGroup.SelectedIndexChanged += new System.EventHandler(this.ComboBoxGroup_SelectedIndexChanged);
            this.toolStripComboBoxGroup.Enter += new System.EventHandler(this.ToolStripComboBoxGroup_Enter);
            // 
            // tabPageCalculated
            // 
            this.tabPageCalculated.Controls.Add(this.gridCalculatedResults);
            this.tabPageCalculated.Controls.Add(this.splitterCalculated);
            this.tabPageCalculated.Controls.Add(this.problemsPanelCalc);
            this.tabPageCalculated.Controls.Add(this.toolStripCalculated);
            resources.ApplyResources(this.tabPageCalculated, "tabPageCalculated");
            this.tabPageCalculated.Name = "tabPageCalculated";
            this.tabPageCalculated.UseVisualStyleBackColor = true;
            // 
            // gridCalculatedResults
            // 
            this.gridCalculatedResults.AllowAddNewRecord = true;
            this.gridCalculatedResults.AllowRemoveRecord = true;
            this.gridCalculatedResults.AllowShowHideColumns = true;
            this.gridCalculatedResults.AskToIncludeHiddenColumns = true;
            this.gridCalculatedResults.Cursor = System.Windows.Forms.Cursors.Default;
            this.gridCalculatedResults.DataGroupName = "dataGroup";
            resources.ApplyResources(this.gridCalculatedResults, "gridCalculatedResults");
            this.gridCalculatedResults.Name = "gridCalculatedResults";
            this.gridCalculatedResults.SelectedDataGroupName = "dataGroupName";
            this.gridCalculatedResults.ShowDataGroupName = false;
            this.gridCalculatedResults.StatusListener = null;
            this.gridCalculatedResults.ToolStrip = null;
            // 
            // splitterCalculated
            // 
            this.splitterCalculated.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitterCalculated.Cursor = System.Windows.Forms.Cursors.HSplit;
            resources.ApplyResources(this.splitterCalculated, "splitterCalculated");
            this.splitterCalculated.Name = "splitterCalculated";
            this.splitterCalculated.TabStop = false;
            // 
            // problemsPanelCalc
            // 
            this.problemsPanelCalc.AddToTheTop = true;
            this.problemsPanelCalc.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.problemsPanelCalc, "problemsPanelCalc");
            this.problemsPanelCalc.Name = "problemsPanelCalc";
            // 
            // toolStripCalculated
            // 
            resources.ApplyResources(this.toolStripCalculated, "toolStripCalculated");
            this.toolStripCalculated.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripCalculated.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonRefreshCalculatedResults,
            this.toolStripButtonExportCalculated,
            this.buttonCalcToSample,
            this.toolStripSeparator3,
            this.buttonUnitPickerCalculated,
            this.toolStripButtonCaclProblems,
            this.toolStripButtonShowSettings});
            this.toolStripCalculated.Name = "toolStripCalculated";
            // 
            // buttonRefreshCalculatedResults
            // 
            this.buttonRefreshCalculatedResults.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonRefreshCalculatedResults.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.refresh_16;
            resources.ApplyResources(this.buttonRefreshCalculatedResults, "buttonRefreshCalculatedResults");
            this.buttonRefreshCalculatedResults.Name = "buttonRefreshCalculatedResults";
            this.buttonRefreshCalculatedResults.Click += new System.EventHandler(this.ButtonRefreshCalculatedResults_Click);
            // 
            // toolStripButtonExportCalculated
            // 
            this.toolStripButtonExportCalculated.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExportCalculated.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.data_out_16;
            resources.ApplyResources(this.toolStripButtonExportCalculated, "toolStripButtonExportCalculated");
            this.toolStripButtonExportCalculated.Name = "toolStripButtonExportCalculated";
            this.toolStripButtonExportCalculated.Click += new System.EventHandler(this.ToolStripButtonExportCalculated_Click);
            // 
            // buttonCalcToSample
            // 
            this.buttonCalcToSample.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonCalcToSample.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.jar_blue_16;
            resources.ApplyResources(this.buttonCalcToSample, "buttonCalcToSample");
            this.buttonCalcToSample.Name = "buttonCalcToSample";
            this.buttonCalcToSample.Click += new System.EventHandler(this.ButtonCalcToSample_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // buttonUnitPickerCalculated
            // 
            this.buttonUnitPickerCalculated.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonUnitPickerCalculated.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.scales_16;
            resources.ApplyResources(this.buttonUnitPickerCalculated, "buttonUnitPickerCalculated");
            this.buttonUnitPickerCalculated.Name = "buttonUnitPickerCalculated";
            this.buttonUnitPickerCalculated.Click += new System.EventHandler(this.ButtonUnitPicker_Click);
            // 
            // toolStripButtonCaclProblems
            // 
            this.toolStripButtonCaclProblems.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCaclProblems.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.sign_warning_16;
            resources.ApplyResources(this.toolStripButtonCaclProblems, "toolStripButtonCaclProblems");
            this.toolStripButtonCaclProblems.Name = "toolStripButtonCaclProblems";
            this.toolStripButtonCaclProblems.Click += new System.EventHandler(this.ToolStripButtonCaclProblems_Click);
            // 
            // toolStripButtonShowSettings
            // 
            this.toolStripButtonShowSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonShowSettings.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.clipboard_checks_16;
            resources.ApplyResources(this.toolStripButtonShowSettings, "toolStripButtonShowSettings");
            this.toolStripButtonShowSettings.Name = "toolStripButtonShowSettings";
            this.toolStripButtonShowSettings.Click += new System.EventHandler(this.ToolStripButtonShowSettings_Click);
            // 
            // tabPageModeled
            // 
            this.tabPageModeled.Controls.Add(this.gridModeledResults);
            this.tabPageModeled.Controls.Add(this.toolStripModeled);
            resources.ApplyResources(this.tabPageModeled, "tabPageModeled");
            this.tabPageModeled.Name = "tabPageModeled";
            this.tabPageModeled.UseVisualStyleBackColor = true;
            // 
            // gridModeledResults
            // 
            this.gridModeledResults.AllowAddNewRecord = true;
            this.gridModeledResults.AllowRemoveRecord = true;
            this.gridModeledResults.AllowShowHideColumns = true;
            this.gridModeledResults.AskToIncludeHiddenColumns = true;
            this.gridModeledResults.Cursor = System.Windows.Forms.Cursors.Default;
            this.gridModeledResults.DataGroupName = "dataGroup";
            resources.ApplyResources(this.gridModeledResults, "gridModeledResults");
            this.gridModeledResults.Name = "gridModeledResults";
            this.gridModeledResults.SelectedDataGroupName = "dataGroupName";
            this.gridModeledResults.ShowDataGroupName = false;
            this.gridModeledResults.StatusListener = null;
            this.gridModeledResults.ToolStrip = null;
            // 
            // toolStripModeled
            // 
            resources.ApplyResources(this.toolStripModeled, "toolStripModeled");
            this.toolStripModeled.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripModeled.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonAddMedeledResult,
            this.buttonRemoveModeledResult,
            this.buttonSaveModeledValue,
            this.buttonRefreshModeledResult,
            this.toolStripButtonExportModelResult,
            this.toolStripSeparator4,
            this.buttonPHREEQC,
            this.toolStripSeparator2,
            this.toolStripButtonUnits3});
            this.toolStripModeled.Name = "toolStripModeled";
            // 
            // buttonAddMedeledResult
            // 
            this.buttonAddMedeledResult.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAddMedeledResult.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.plus_16;
            resources.ApplyResources(this.buttonAddMedeledResult, "buttonAddMedeledResult");
            this.buttonAddMedeledResult.Name = "buttonAddMedeledResult";
            this.buttonAddMedeledResult.Click += new System.EventHandler(this.ButtonAddModeledResult_Click);
            // 
            // buttonRemoveModeledResult
            // 
            this.buttonRemoveModeledResult.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonRemoveModeledResult.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.delete_16;
            resources.ApplyResources(this.buttonRemoveModeledResult, "buttonRemoveModeledResult");
            this.buttonRemoveModeledResult.Name = "buttonRemoveModeledResult";
            this.buttonRemoveModeledResult.Click += new System.EventHandler(this.ButtonRemoveModeledResult_Click);
            // 
            // buttonSaveModeledValue
            // 
            this.buttonSaveModeledValue.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonSaveModeledValue.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.floppy_disk_16;
            resources.ApplyResources(this.buttonSaveModeledValue, "buttonSaveModeledValue");
            this.buttonSaveModeledValue.Name = "buttonSaveModeledValue";
            this.buttonSaveModeledValue.Click += new System.EventHandler(this.ButtonSaveModeledValue_Click);
            // 
            // buttonRefreshModeledResult
            // 
            this.buttonRefreshModeledResult.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonRefreshModeledResult.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.refresh_16;
            resources.ApplyResources(this.buttonRefreshModeledResult, "buttonRefreshModeledResult");
            this.buttonRefreshModeledResult.Name = "buttonRefreshModeledResult";
            this.buttonRefreshModeledResult.Click += new System.EventHandler(this.ButtonRefreshModeledResult_Click);
            // 
            // toolStripButtonExportModelResult
            // 
            this.toolStripButtonExportModelResult.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExportModelResult.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.data_out_16;
            resources.ApplyResources(this.toolStripButtonExportModelResult, "toolStripButtonExportModelResult");
            this.toolStripButtonExportModelResult.Name = "toolStripButtonExportModelResult";
            this.toolStripButtonExportModelResult.Click += new System.EventHandler(this.ToolStripButtonExportModelResult_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // buttonPHREEQC
            // 
            this.buttonPHREEQC.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonPHREEQC.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.beaker2_16;
            resources.ApplyResources(this.buttonPHREEQC, "buttonPHREEQC");
            this.buttonPHREEQC.Name = "buttonPHREEQC";
            this.buttonPHREEQC.Click += new System.EventHandler(this.ButtonPHREEQC_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonUnits3
            // 
            this.toolStripButtonUnits3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonUnits3.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.scales_16;
            resources.ApplyResources(this.toolStripButtonUnits3, "toolStripButtonUnits3");
            this.toolStripButtonUnits3.Name = "toolStripButtonUnits3";
            this.toolStripButtonUnits3.Click += new System.EventHandler(this.ButtonUnitPicker_Click);
            // 
            // ultraExpandableGroupBoxResults
            // 
            resources.ApplyResources(this.ultraExpandableGroupBoxResults, "ultraExpandableGroupBoxResults");
            this.ultraExpandableGroupBoxResults.CaptionAlignment = Infragistics.Win.Misc.GroupBoxCaptionAlignment.Left;
            this.ultraExpandableGroupBoxResults.Controls.Add(this.ultraExpandableGroupBoxPanel1);
            this.ultraExpandableGroupBoxResults.ExpandedSize = new System.Drawing.Size(470, 393);
            this.ultraExpandableGroupBoxResults.ExpansionIndicatorCollapsed = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.navigate_left2_16;
            this.ultraExpandableGroupBoxResults.ExpansionIndicatorExpanded = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.navigate_right2_16;
            this.ultraExpandableGroupBoxResults.HeaderPosition = Infragistics.Win.Misc.GroupBoxHeaderPosition.LeftTop;
            this.ultraExpandableGroupBoxResults.Name = "ultraExpandableGroupBoxResults";
            this.ultraExpandableGroupBoxResults.VerticalTextOrientation = Infragistics.Win.Misc.GroupBoxVerticalTextOrientation.Up;
            this.ultraExpandableGroupBoxResults.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Trapezoid;
            this.ultraExpandableGroupBoxResults.ExpandedStateChanged += new System.EventHandler(this.UltraExpandableGroupBoxResults_ExpandedStateChanged);
            // 
            // ultraExpandableGroupBoxPanel1
            // 
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.panelResults);
            resources.ApplyResources(this.ultraExpandableGroupBoxPanel1, "ultraExpandableGroupBoxPanel1");
            this.ultraExpandableGroupBoxPanel1.Name = "ultraExpandableGroupBoxPanel1";
            // 
            // panelResults
            // 
            this.panelResults.Controls.Add(this.tabControlResults);
            this.panelResults.Controls.Add(this.toolStripSample);
            resources.ApplyResources(this.panelResults, "panelResults");
            this.panelResults.Name = "panelResults";
            // 
            // toolStripSample
            // 
            resources.ApplyResources(this.toolStripSample, "toolStripSample");
            this.toolStripSample.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripSample.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonFirstSample,
            this.buttonPreviousSample,
            this.labelCurrentSample,
            this.buttonNextSample,
            this.buttonLastSample});
            this.toolStripSample.Name = "toolStripSample";
            // 
            // buttonFirstSample
            // 
            this.buttonFirstSample.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonFirstSample.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.navigate_left2_16;
            resources.ApplyResources(this.buttonFirstSample, "buttonFirstSample");
            this.buttonFirstSample.Name = "buttonFirstSample";
            this.buttonFirstSample.Click += new System.EventHandler(this.ButtonFirstSample_Click);
            // 
            // buttonPreviousSample
            // 
            this.buttonPreviousSample.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonPreviousSample.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.navigate_left_16;
            resources.ApplyResources(this.buttonPreviousSample, "buttonPreviousSample");
            this.buttonPreviousSample.Name = "buttonPreviousSample";
            this.buttonPreviousSample.Click += new System.EventHandler(this.ButtonPreviousSample_Click);
            // 
            // labelCurrentSample
            // 
            this.labelCurrentSample.Name = "labelCurrentSample";
            resources.ApplyResources(this.labelCurrentSample, "labelCurrentSample");
            // 
            // buttonNextSample
            // 
            this.buttonNextSample.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonNextSample.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.navigate_right_16;
            resources.ApplyResources(this.buttonNextSample, "buttonNextSample");
            this.buttonNextSample.Name = "buttonNextSample";
            this.buttonNextSample.Click += new System.EventHandler(this.ButtonNextSample_Click);
            // 
            // buttonLastSample
            // 
            this.buttonLastSample.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonLastSample.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.navigate_right2_16;
            resources.ApplyResources(this.buttonLastSample, "buttonLastSample");
            this.buttonLastSample.Name = "buttonLastSample";
            this.buttonLastSample.Click += new System.EventHandler(this.ButtonLastSample_Click);
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // toolStripMigrationWarning
            // 
            resources.ApplyResources(this.toolStripMigrationWarning, "toolStripMigrationWarning");
            this.toolStripMigrationWarning.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripMigrationWarning.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStripMigrationWarning.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelWarning,
            this.toolStripButtonYes,
            this.toolStripSeparator6,
            this.toolStripButtonNo,
            this.toolStripSeparator7,
            this.toolStripButtonAbout});
            this.toolStripMigrationWarning.Name = "toolStripMigrationWarning";
            // 
            // toolStripLabelWarning
            // 
            resources.ApplyResources(this.toolStripLabelWarning, "toolStripLabelWarning");
            this.toolStripLabelWarning.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.sign_warning_16;
            this.toolStripLabelWarning.Name = "toolStripLabelWarning";
            this.toolStripLabelWarning.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            // 
            // toolStripButtonYes
            // 
            this.toolStripButtonYes.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonYes, "toolStripButtonYes");
            this.toolStripButtonYes.Name = "toolStripButtonYes";
            this.toolStripButtonYes.Click += new System.EventHandler(this.ToolStripButtonYes_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // toolStripButtonNo
            // 
            this.toolStripButtonNo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonNo, "toolStripButtonNo");
            this.toolStripButtonNo.Name = "toolStripButtonNo";
            this.toolStripButtonNo.Click += new System.EventHandler(this.ToolStripButtonNo_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // toolStripButtonAbout
            // 
            this.toolStripButtonAbout.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.speech_balloon_answer_16;
            resources.ApplyResources(this.toolStripButtonAbout, "toolStripButtonAbout");
            this.toolStripButtonAbout.Name = "toolStripButtonAbout";
            this.toolStripButtonAbout.Click += new System.EventHandler(this.ToolStripButtonHelp_Click);
            // 
            // samplesGrid
            // 
            this.samplesGrid.AllowAddNewRecord = true;
            this.samplesGrid.AllowRemoveRecord = true;
            this.samplesGrid.AllowShowHideColumns = true;
            this.samplesGrid.AskToIncludeHiddenColumns = true;
            this.samplesGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this.samplesGrid.DataGroupName = "dataGroup";
            resources.ApplyResources(this.samplesGrid, "samplesGrid");
            this.samplesGrid.Name = "samplesGrid";
            this.samplesGrid.SelectedDataGroupName = "dataGroupName";
            this.samplesGrid.ShowDataGroupName = false;
            this.samplesGrid.StatusListener = null;
            this.samplesGrid.ToolStrip = this.bindingNavigatorSample;
            // 
            // buttonCalculateIon
            // 
            this.buttonCalculateIon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonCalculateIon.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.calculator_16;
            resources.ApplyResources(this.buttonCalculateIon, "buttonCalculateIon");
            this.buttonCalculateIon.Name = "buttonCalculateIon";
            // 
            // SampleManagerView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.samplesGrid);
            this.Controls.Add(this.labelFilterWarning);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.ultraExpandableGroupBoxResults);
            this.Controls.Add(this.bindingNavigatorSample);
            this.Controls.Add(this.toolStripMigrationWarning);
            this.Name = "SampleManagerView";
            this.Load += new System.EventHandler(this.SampleManagerView_Load);
            this.Resize += new System.EventHandler(this.SampleManagerView_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.bindingNavigatorSample)).EndInit();
            this.bindingNavigatorSample.ResumeLayout(false);
            this.bindingNavigatorSample.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceSampled)).EndInit();
            this.tabControlResults.ResumeLayout(false);
            this.tabPageMeasured.ResumeLayout(false);
            this.tabPageMeasured.PerformLayout();
            this.toolStripResults.ResumeLayout(false);
            this.toolStripResults.PerformLayout();
            this.tabPageCalculated.ResumeLayout(false);
            this.tabPageCalculated.PerformLayout();
            this.toolStripCalculated.ResumeLayout(false);
            this.toolStripCalculated.PerformLayout();
            this.tabPageModeled.ResumeLayout(false);
            this.tabPageModeled.PerformLayout();
            this.toolStripModeled.ResumeLayout(false);
            this.toolStripModeled.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraExpandableGroupBoxResults)).EndInit();
            this.ultraExpandableGroupBoxResults.ResumeLayout(false);
            this.ultraExpandableGroupBoxPanel1.ResumeLayout(false);
            this.panelResults.ResumeLayout(false);
            this.panelResults.PerformLayout();
            this.toolStripSample.ResumeLayout(false);
            this.toolStripSample.PerformLayout();
            this.toolStripMigrationWarning.ResumeLayout(false);
            this.toolStripMigrationWarning.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label labelFilterWarning;
        private System.Windows.Forms.BindingNavigator bindingNavigatorSample;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddSample;
        private System.Windows.Forms.ToolStripButton toolStripButtonDeleteSamples;
        private System.Windows.Forms.ToolStripButton toolStripButtonSave;
        private System.Windows.Forms.BindingSource bindingSourceSampled;
        private System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
        private System.Windows.Forms.TabControl tabControlResults;
        private System.Windows.Forms.TabPage tabPageMeasured;
        private System.Windows.Forms.ToolStrip toolStripResults;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        /// <summary>
        /// Holds the ParameterGroup objects returned by the presenter; the first is selected after
        /// each refill.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxGroup;
        private System.Windows.Forms.ToolStripButton toolStripButtonStandards;
        private System.Windows.Forms.TabPage tabPageCalculated;
        private System.Windows.Forms.TabPage tabPageModeled;
        private Infragistics.Win.Misc.UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel1;
        private System.Windows.Forms.Panel panelResults;
        private Infragistics.Win.Misc.UltraExpandableGroupBox ultraExpandableGroupBoxResults;
        private System.Windows.Forms.ToolStripButton toolStripButtonUnits;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStrip toolStripCalculated;
        private System.Windows.Forms.ToolStripButton buttonUnitPickerCalculated;
        private System.Windows.Forms.ToolStrip toolStripModeled;
        private System.Windows.Forms.ToolStripButton toolStripButtonUnits3;
        /// <summary>
        /// The only result grid the user edits; its DataModified event is wired in
        /// InitializeComponent.
        /// </summary>
        private GALMETRA.DataManagement.Core.Controls.UserControls.DataManagementGrid gridMeasuredResults;
        private System.Windows.Forms.ToolStripButton buttonAddMeasuredValues;
        private System.Windows.Forms.ToolStripButton buttonRemoveMeasuredValues;
        private System.Windows.Forms.ToolStripButton buttonSaveMeasuredValues;
        private System.Windows.Forms.ToolStripButton buttonRefreshMeasuredValues;
        private System.Windows.Forms.ToolStripButton buttonRefreshCalculatedResults;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private GALMETRA.DataManagement.Core.Controls.UserControls.DataManagementGrid gridCalculatedResults;
        private GALMETRA.DataManagement.Core.Controls.UserControls.DataManagementGrid gridModeledResults;
        private System.Windows.Forms.ToolStripButton buttonAddMedeledResult;
        private System.Windows.Forms.ToolStripButton buttonRemoveModeledResult;
        private System.Windows.Forms.ToolStripButton buttonSaveModeledValue;
        private System.Windows.Forms.ToolStripButton buttonRefreshModeledResult;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        /// <summary>
        /// Its ToolStrip is the sample binding navigator, set in InitializeComponent.
        /// </summary>
        private GALMETRA.DataManagement.Core.Controls.UserControls.DataManagementGrid samplesGrid;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton toolStripButtonHorizontal;
        private System.Windows.Forms.ToolStripButton toolStripButtonVertical;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.ToolStripButton toolStripButtonShowHideColumn;
        private System.Windows.Forms.ToolStripButton toolStripButtonExportSample;
        private System.Windows.Forms.ToolStripButton toolStripButtonExportMeasured;
        private System.Windows.Forms.ToolStripButton toolStripButtonExportCalculated;
        private System.Windows.Forms.ToolStripButton toolStripButtonExportModelResult;
        /// <summary>
        /// Shown or hidden by UpdateMigrateOption, the Load handler and the Yes/No buttons.
        /// </summary>
        private System.Windows.Forms.ToolStrip toolStripMigrationWarning;
        private System.Windows.Forms.ToolStripLabel toolStripLabelWarning;
        private System.Windows.Forms.ToolStripButton toolStripButtonYes;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton toolStripButtonNo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton toolStripButtonAbout;
        /// <summary>
        /// Shown and hidden together with splitterCalculated.
        /// </summary>
        private GALMETRA.Common.Controls.ProblemsPanel problemsPanelCalc;
        private System.Windows.Forms.Splitter splitterCalculated;
        private System.Windows.Forms.ToolStripButton toolStripButtonShowSettings;
        private System.Windows.Forms.ToolStrip toolStripSample;
        private System.Windows.Forms.ToolStripButton buttonPreviousSample;
        /// <summary>
        /// Shows the active sample's name, or the no-sample text; its text is also passed to the
        /// measured Excel export.
        /// </summary>
        private System.Windows.Forms.ToolStripLabel labelCurrentSample;
        private System.Windows.Forms.ToolStripButton buttonNextSample;
        private System.Windows.Forms.ToolStripButton buttonFirstSample;
        private System.Windows.Forms.ToolStripButton buttonLastSample;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripButton buttonWaterTypeSet;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripButton buttonWaterTypeSelection;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorListLeft;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddToList;
        private System.Windows.Forms.ToolStripButton toolStripButtonRemoveFromList;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorListRight;
        private System.Windows.Forms.ToolStripButton buttonExportSamplesToExcel;
        private System.Windows.Forms.ToolStripButton buttonExportAnlysesToExcel;
        private System.Windows.Forms.ToolStripButton toolStripButtonColumnChooser;
        private System.Windows.Forms.ToolStripButton buttonAutoSizeResults;
        private System.Windows.Forms.ToolStripButton buttonAutoSizeSamples;
        private System.Windows.Forms.ToolStripButton buttonCalcToSample;
        private System.Windows.Forms.ToolStripButton buttonCancelChanges;
        private System.Windows.Forms.ToolStripButton buttonCancelMeasurementChanges;
        private System.Windows.Forms.ToolStripButton buttonPHREEQC;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Shown and hidden together with splitterMeasured.
        /// </summary>
        private GALMETRA.Common.Controls.ProblemsPanel problemsPanelMeasured;
        private System.Windows.Forms.Splitter splitterMeasured;
        private System.Windows.Forms.ToolStripButton toolStripButtonMeasuredProblems;
        private System.Windows.Forms.ToolStripButton toolStripButtonCaclProblems;
        /// <summary>
        /// Its drop-down items are rebuilt by PopulateMajorIons and cleared by Clear.
        /// </summary>
        private System.Windows.Forms.ToolStripDropDownButton buttonCalculateIon;

        #endregion

        /// <summary>
        /// Explicit interface member that exposes Control.Created, whether the control's window has
        /// been created, to the presenter.
        /// </summary>
        bool ISampleManagerView.Created => Created;
    }
}
