/*
 * Shows analysis results in a paged grid, filtered by DataSource to the active station, the
 * selected samples or the active sample set. RefreshData is the main path. It checks that a
 * project is open and updates the source labels. It then builds a query from the exposed, visible
 * fields of the station, sample and analysis tables, runs it for the grid's current page, and
 * groups and colors the result columns. The page buttons change pageableGrid.CurrentPage before
 * calling RefreshData, and every full refresh ends in UpdateControls, which decides which toolbar
 * buttons are enabled.
 */
namespace GALMETRA.DataManagement.SampleModule
{
    using Chemistry.Services;
    using Core;
    using Core.Data;
    using Core.Services;
    using Data;
    using Infragistics;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using GALMETRA.Common;

    public partial class SampleDataView: UserControl, ISampleDataView
    {
        #region Members

        /// <summary>
        /// Presenter created in the constructor and given this control as its view.
        /// </summary>
        SampleDataViewPresenter m_presenter;

        #endregion

        #region Properties

        /// <summary>
        /// Chooses the filter in RefreshData: Station filters on the active station, Sample on the
        /// selected samples, and any other value on the active sample set.
        /// </summary>
        public SampleDataSource DataSource { get; set; }

        /// <summary>
        /// When true, RefreshData puts the station table's columns first and drops the sample's
        /// station id column so it does not appear twice.
        /// </summary>
        public bool ShowStationData { get; set; }

        /// <summary>
        /// When true, the sample columns come after any station columns, and the analysis table's
        /// sample id column is dropped.
        /// </summary>
        public bool ShowSampleData { get; set; }

        /// <summary>
        /// Controls whether RefreshData paints the group and column headers with the three colors
        /// below; when false, every header is set back to SystemColors.Control.
        /// </summary>
        public bool HighlightColumnHeaders { get; set; } = true;

        public Color StationColor { get; set; } = Color.FromArgb(110, 193, 137);

        public Color SampleColor { get; set; } = Color.FromArgb(118, 179, 231);

        public Color AnalysisColor { get; set; } = Color.FromArgb(181, 120, 167);

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SampleDataView"/> class.
        /// </summary>
        public SampleDataView()
        {
            // Must run first so that the toolbar items and the grid exist before the presenter or
            // any handler touches them.
            InitializeComponent();

            m_presenter = new SampleDataViewPresenter();
            m_presenter.View = this;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resets only the source label and the grid contents. The header label and the button
        /// states keep their values until the next RefreshData.
        /// </summary>
        public void ClearView()
        {
            this.labelSelectedSource.Text = Properties.Resources.None;
            this.pageableGrid.Clear();
        }
        /// <summary>
        /// Determines whether this instance [can close view].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance [can close view]; otherwise, <c>false</c>.
        /// </returns>
        public bool CanCloseView()
        {
            // Closing is never blocked by this view.
            return true;
        }

        /// <summary>
        /// Asks the user to commit changes if any.
        /// </summary>
        /// <returns>DialogResult.Cancel if changes were not commited, DialogResult.Yes otherwise</returns>
        DialogResult AskUserToCommitChangesIfAny()
        {
            // Changes not applicable to viewer.
            return DialogResult.None;
        }

        /// <summary>
        /// Sets the selected source label.
        /// </summary>
        private void SetSelectedSourceLabel()
        {
            // All three selections are read up front, whichever source is active. Only the branch
            // for the current DataSource uses its value.
            IStation activeStation = BaseServices.Stations.ActiveStation;
            List<ISample> selectedModels = ChemistryServices.Samples.SelectedSamples;
            IStationGroup selectedGroup = ChemistryServices.Samples.ActiveSampleSet;

            if (this.DataSource == SampleDataSource.Station)
            {
                this.labelSourceHeader.Text = Properties.Resources.CurrentStation;

                // With no active station the grid is cleared and the method returns early.
                // RefreshData then makes the same null check and disables the controls.
                if (activeStation == null)
                {
                    this.labelSelectedSource.Text = Properties.Resources.None;
                    this.pageableGrid.Clear();
                    return;
                }

                this.labelSelectedSource.Text = activeStation.Name;
            }
            else if (this.DataSource == SampleDataSource.Sample)
            {
                this.labelSourceHeader.Text = Properties.Resources.CurrentSample;

                // Unlike the station case, this branch does not return. RefreshData still builds a
                // query whose id list is empty.
                if (selectedModels.Count == 0)
                {
                    this.labelSelectedSource.Text = Properties.Resources.None;
                    this.pageableGrid.Clear();
                }
                else if (selectedModels.Count == 1)
                {
                    this.labelSelectedSource.Text = selectedModels[0].Name;
                }
                else if (selectedModels.Count > 1)
                {
                    // For example, three selected samples put the count 3 into the NSamples format
                    // string instead of listing names.
                    this.labelSelectedSource.Text = string.Format(Properties.Resources.NSamples, selectedModels.Count);
                }
            }
            else
            {
                // Any DataSource other than Station or Sample is treated as the active sample set.
                this.labelSourceHeader.Text = Properties.Resources.CurrentSampleSet;
                this.labelSelectedSource.Text = selectedGroup.Name;
            }
        }
        #region Paging

        /// <summary>
        /// Shows or hides the paging items, then enables them from the grid's zero-based
        /// CurrentPage and TotalPages. It is called at the end of UpdateControls.
        /// </summary>
        private void UpdatePageControls()
        {
            // Show or hide paging.
            this.toolStripButtonPreviousPage.Visible = PageableGrid.ShowPagingControls;
            // ShowPagingControls is read from the PageableGrid type rather than from this
            // instance, so one setting applies to every grid.
            this.toolStripButtonFirstPage.Visible = PageableGrid.ShowPagingControls;
            this.toolStripButtonLastPage.Visible = PageableGrid.ShowPagingControls;
            this.toolStripButtonNextPage.Visible = PageableGrid.ShowPagingControls;
            this.toolStripLabelPage.Visible = PageableGrid.ShowPagingControls;
            this.separatorPaging.Visible = PageableGrid.ShowPagingControls;
            if (!PageableGrid.ShowPagingControls)
                return;

            // Example: CurrentPage 2 with TotalPages 3 gives currentPage 3. Previous and first
            // stay enabled, while next and last are disabled because 3 >= 3.
            int currentPage = this.pageableGrid.CurrentPage + 1; // to 1 based index
            int totalPages = this.pageableGrid.TotalPages;
            // An empty result reports zero pages. It is shown as page 1 of 1, which disables all
            // four navigation buttons.
            if (totalPages == 0)
                totalPages = 1;

            // First page is already selected, so disable previous buttons.
            if (currentPage <= 1)
            {
                this.toolStripButtonPreviousPage.Enabled = false;
                this.toolStripButtonFirstPage.Enabled = false;
            }
            else
            {
                this.toolStripButtonPreviousPage.Enabled = true;
                this.toolStripButtonFirstPage.Enabled = true;
            }

            // Last page is already selected, so disable next buttons.
            if (currentPage >= totalPages)
            {
                this.toolStripButtonNextPage.Enabled = false;
                this.toolStripButtonLastPage.Enabled = false;
            }
            else
            {
                this.toolStripButtonNextPage.Enabled = true;
                this.toolStripButtonLastPage.Enabled = true;
            }

            this.toolStripLabelPage.Text = string.Format(Properties.Resources.PageXOfY, currentPage, totalPages);
        }

        #endregion

        #region Events

        /// <summary>
        /// Buttons the refresh click.
        /// </summary>
        private void ButtonRefresh_Click(object sender, EventArgs e)
        {
            // A permission failure is only logged, with no message box. Any other failure is shown
            // to the user.
            try
            {
                this.RefreshData();
            }
            catch (QueryPermissionException permissionException)
            {
                Logger.LogException(permissionException);
            }
            catch (Exception exe)
            {
                Messaging.ShowErrorMessage(exe);
                return;
            }
        }

        /// <summary>
        /// Buttons the column chooser.
        /// </summary>
        private void ButtonColumnChooser_Click(object sender, EventArgs e)
        {
            try
            {
                // The true argument is passed straight to the Infragistics column chooser dialog.
                this.pageableGrid.UltraGrid.ShowColumnChooser(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Buttons the export.
        /// </summary>
        private void ToolStripButtonExport_Click(object sender, EventArgs e)
        {
            try
            {
                // AskUserToCommitChangesIfAny returns DialogResult.None, so this check does not
                // stop the export.
                if (AskUserToCommitChangesIfAny() == DialogResult.Cancel)
                    return;

                // An empty grid is not exported and no prompt is shown. UpdateControls also
                // disables this button when there are no rows.
                if (this.pageableGrid.UltraGrid.Rows.Count > 0)
                {
                    // The user's answer decides whether hidden columns go into the exported file.
                    bool includeHiddenColumns = this.pageableGrid.UltraGrid.AskToIncludeHiddenColumnsToFile();

                    CoreServices.Export.Export(this.pageableGrid.UltraGrid, includeHiddenColumns);
                }
            }
            catch (QueryPermissionException permissionException)
            {
                Logger.LogException(permissionException);
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ToolStripButtonExportToExcel_Click(object sender, EventArgs e)
        {
            try
            {
                if (AskUserToCommitChangesIfAny() == DialogResult.Cancel)
                    return;

                // Exports the grid's DataTable rather than the UltraGrid, so it uses the query's
                // column names and not the captions set in RefreshData.
                CoreServices.Export.ExportToExcelTemplate(this.pageableGrid.DataTable, "Analysis data");
            }
            catch(Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Bindings the navigator first page_ click.
        /// </summary>
        private void BindingNavigatorFirstPage_Click(object sender, EventArgs e)
        {
            // The wait cursor is restored in the finally block even when RefreshData throws.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Pages are zero-based, so 0 is the first page. RefreshData then reloads that page
                // and updates the buttons.
                this.pageableGrid.CurrentPage = 0;
                this.RefreshData();
            }
            catch (Exception exe)
            {
                Messaging.LogAndShowErrorMessage(exe);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Bindings the navigator previous page_ click.
        /// </summary>
        private void BindingNavigatorPreviousPage_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // This button is disabled on the first page by UpdatePageControls, which keeps
                // CurrentPage from going below zero through the toolbar.
                this.pageableGrid.CurrentPage--;
                this.RefreshData();
            }
            catch (Exception exe)
            {
                Messaging.LogAndShowErrorMessage(exe);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Bindings the navigator next page_ click.
        /// </summary>
        private void BindingNavigatorNextPage_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // This button is disabled on the last page by UpdatePageControls, which keeps
                // CurrentPage below TotalPages through the toolbar.
                this.pageableGrid.CurrentPage++;
                this.RefreshData();
            }
            catch (Exception exe)
            {
                Messaging.LogAndShowErrorMessage(exe);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Bindings the navigator last page_ click.
        /// </summary>
        private void BindingNavigatorLastPage_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // For example, TotalPages 5 selects zero-based page 4.
                this.pageableGrid.CurrentPage = this.pageableGrid.TotalPages - 1;
                this.RefreshData();
            }
            catch (Exception exe)
            {
                Messaging.LogAndShowErrorMessage(exe);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        #endregion

        /// <summary>
        /// Updates the controls.
        /// </summary>
        public virtual void UpdateControls(bool enabled)
        {
            // The export buttons need both the enabled flag and at least one row. The navigator
            // and the column chooser follow only the flag.
            bool enableTable = this.pageableGrid.UltraGrid.Rows.Count > 0;
            this.bindingNavigatorPage.Enabled = enabled;
            this.toolStripButtonColumnChooser.Enabled = enabled;

            this.toolStripButtonExport.Enabled = enabled && enableTable;
            this.toolStripButtonExportToExcel.Enabled = enabled && enableTable;

            this.toolStripLabelPage.Enabled = enabled;

            // Runs after the navigator is enabled or disabled, so page buttons hidden or shown
            // here keep their own first, last, previous and next states.
            this.UpdatePageControls();
        }

        public void RefreshData()
        {
            // Without an open project no query is run. The label shows None and the toolbar is
            // disabled, but the grid keeps its old rows.
            if (!CoreServices.Project.ProjectIsOpened)
            {
                this.labelSelectedSource.Text = Properties.Resources.None;
                this.UpdateControls(false);
                return;
            }

            // Updates the labels before the checks below. For a station source with no active
            // station, it has already cleared the grid.
            this.SetSelectedSourceLabel();

            if (this.DataSource == SampleDataSource.Station && BaseServices.Stations.ActiveStation == null)
            {
                this.UpdateControls(false);
                return;
            }

            // The order in which fields are added here must match the order of columns in the
            // result. The layout below assigns columns to groups by index: station columns first,
            // then sample columns, then analysis columns.
            List<IQueryField> queryFields = new List<IQueryField>();
            List<string> stationFieldHeaders = new List<string>();
            List<string> sampleFieldHeaders = new List<string>();

            if (this.ShowStationData)
            {
                foreach (Field f in KnownTables.Station.Fields)
                {
                    if (f.Exposed && f.Visible)
                    {
                        // Station and sample fields are queried under a "Table-Field" name, so
                        // columns from different tables stay distinct. The alias is kept in the
                        // header list and later set as the column caption.
                        queryFields.Add(f.As(f.Table.Name + "-" + f.Name));
                        stationFieldHeaders.Add(f.Alias);
                    }
                }
            }

            if (this.ShowSampleData)
            {
                foreach (Field f in KnownTables.Sample.Fields)
                {
                    if (f.Exposed && f.Visible)
                    {
                        if (this.ShowStationData) 
                            // if showing both station and sample data, skip the stationId field so it doesn't appear twice
                            if (f == KnownFields.Sample.StationId) { continue; }

                        // Without station columns, the sample's station id is replaced by the
                        // station name from the joined Station table. Its header is still counted
                        // in sampleFieldHeaders, so the index ranges stay aligned.
                        if(!this.ShowStationData && f == KnownFields.Sample.StationId)
                        {
                            queryFields.Add(KnownFields.Station.Name.As(Properties.Resources.StationName));
                            sampleFieldHeaders.Add(Properties.Resources.StationName);
                        }
                        else
                        {
                            queryFields.Add(f.As(f.Table.Name + "-" + f.Name));
                            sampleFieldHeaders.Add(f.Alias);
                        }
                    }
                }
            }

            foreach(Field f in KnownTables.SampleAnalysis.Fields)
            {
                if(f.Exposed && f.Visible)
                {
                    // if showing sample data, skip the sample id field.
                    if (this.ShowSampleData && f == KnownFields.SampleAnalysis.SampleId)
                    {
                        continue;
                    }

                    // The raw id columns are replaced by readable values from the joined tables:
                    // the sample name, and the parameter short name followed at once by its unit.
                    if(f == KnownFields.SampleAnalysis.SampleId)
                    {
                        queryFields.Add(KnownFields.Sample.Name.As(Properties.Resources.SampleName));
                    }
                    else if (f == KnownFields.SampleAnalysis.ParameterId)
                    {
                        queryFields.Add(KnownFields.Parameter.ShortName.As(Properties.Resources.Parameter));
                    }
                    else
                    {
                        // Analysis fields are queried under their alias, so their captions need no
                        // rewrite in the layout code.
                        queryFields.Add(f.As(f.Alias));
                    }

                    if(f == KnownFields.SampleAnalysis.ParameterId)
                    {
                        queryFields.Add(KnownFields.Unit.ShortName.As(Properties.Resources.Unit));
                    }
                }
            }

            // Left joins keep each analysis row even where a linked sample, parameter, unit or
            // station is missing. The Station table is reached through Sample and the Unit table
            // through Parameter.
            JoinableQuery query = ((JoinableQuery)Query.Select(queryFields.ToArray()))
                .LeftJoin(KnownTables.SampleAnalysis, KnownTables.Sample,
                    Condition.Equal(KnownFields.SampleAnalysis.SampleId, KnownFields.Sample.Id))
                .LeftJoin(KnownTables.SampleAnalysis, KnownTables.Parameter,
                    Condition.Equal(KnownFields.SampleAnalysis.ParameterId, KnownFields.Parameter.Id))
                .LeftJoin(KnownTables.Parameter, KnownTables.Unit,
                    Condition.Equal(KnownFields.Parameter.UnitId, KnownFields.Unit.Id))

                .LeftJoin(KnownTables.Sample, KnownTables.Station,
                    Condition.Equal(KnownFields.Sample.StationId, KnownFields.Station.Id)); 

            string viewName = string.Empty;
            if (this.DataSource == SampleDataSource.Station) // active station
            {
                IStation activeStation = BaseServices.Stations.ActiveStation;
                // Reaching this line needs a non-null active station, which the early return above
                // ensures.
                query.Where(Condition.Equal(KnownFields.Station.Id, activeStation.Id));

                viewName = BaseServices.Stations.ActiveStation.Name + " " + Properties.Resources.Analysis;
            }
            else if (this.DataSource == SampleDataSource.Sample)
            {
                // Ids are boxed to object for Condition.In. An empty selection yields an empty
                // list.
                var sampleIds = ChemistryServices.Samples.SelectedSamples.Select(s => (object)s.Id);
                query.Where(Condition.In(KnownFields.Sample.Id, sampleIds));

                viewName = Properties.Resources.ActiveSamples + " " + Properties.Resources.Analysis;
            }
            else
            {
                // Filters through a sample subquery built from the active sample set instead of a
                // list of ids.
                query.Where(Condition.In(KnownFields.Sample.Id, ChemistryServices.Samples.ActiveSampleSet.ToSampleQuery()));

                viewName = ChemistryServices.Samples.ActiveSampleSet.Name + " " + Properties.Resources.Analysis;
            }

            //
            // Execute
            //
            CoreServices.QueryExecuter.ParseQuery(query);
            int totalPages;
            // Only the current page is fetched, and the total page count comes back through the
            // out parameter to drive the page buttons.
            DataTable dt = CoreServices.QueryExecuter.ExecuteDataTable(query, this.pageableGrid.CurrentPage, out totalPages);

            this.pageableGrid.SetDataSource(dt, Properties.Resources.Analysis, this.pageableGrid.CurrentPage, totalPages);

            //
            // Layout
            //
            var band = this.pageableGrid.UltraGrid.DisplayLayout.Bands[0];
            // Band 0 is taken as the single band holding all query columns.
            this.pageableGrid.UltraGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.pageableGrid.UltraGrid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;

            // Clear group data and populate again
            band.Groups.Clear();

            // GroupLayout is needed for the ParentGroup assignments below to place columns under
            // group headers. Groups are cleared first so repeated refreshes do not stack duplicate
            // groups.
            band.RowLayoutStyle = Infragistics.Win.UltraWinGrid.RowLayoutStyle.GroupLayout;

            if (this.ShowStationData)
            {
                var sampleLocationGroup = band.Groups.Add(KnownTables.Station.Alias);
                if (this.HighlightColumnHeaders)
                {
                    sampleLocationGroup.Header.Appearance.BackColor = StationColor;
                }
                // Example: 3 station headers and 4 sample headers put the station group on columns
                // 0–2 and the sample group on columns 3–6. The analysis group gets column 7 up to
                // the last column.
                for(int i = 0; i < stationFieldHeaders.Count; i++)
                {
                    band.Columns[i].RowLayoutColumnInfo.ParentGroup = sampleLocationGroup;
                    // ActivateOnly lets a cell be selected and copied but not edited.
                    band.Columns[i].CellActivation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;
                    band.Columns[i].Header.Caption = stationFieldHeaders[i];

                    if (this.HighlightColumnHeaders)
                    {
                        band.Columns[i].Header.Appearance.BackColor = StationColor;
                    }
                }
            }

            if (this.ShowSampleData)
            {
                var sampleGroup = band.Groups.Add(KnownTables.Sample.Alias);
                if (this.HighlightColumnHeaders)
                {
                    sampleGroup.Header.Appearance.BackColor = SampleColor;
                }
                for(int i = stationFieldHeaders.Count; i < stationFieldHeaders.Count + sampleFieldHeaders.Count; i++)
                {
                    band.Columns[i].RowLayoutColumnInfo.ParentGroup = sampleGroup;
                    band.Columns[i].CellActivation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;
                    // Subtracting the station count turns the column index back into a position in
                    // sampleFieldHeaders. With 3 station headers, column 3 takes
                    // sampleFieldHeaders[0].
                    band.Columns[i].Header.Caption = sampleFieldHeaders[i - stationFieldHeaders.Count];

                    if (this.HighlightColumnHeaders)
                    {
                        band.Columns[i].Header.Appearance.BackColor = SampleColor;
                    }
                }
            }

            // add analysis group
            if (this.ShowSampleData || this.ShowStationData)
            {
                var analysisGroup = band.Groups.Add(KnownTables.SampleAnalysis.Alias);
                if (this.HighlightColumnHeaders)
                {
                    analysisGroup.Header.Appearance.BackColor = AnalysisColor;
                }
                // This range runs to band.Columns.Count, not to a header count, because the
                // analysis columns, including the extra unit column, were never recorded in a
                // header list.
                for(int i = stationFieldHeaders.Count + sampleFieldHeaders.Count; i < band.Columns.Count; i++)
                {
                    band.Columns[i].RowLayoutColumnInfo.ParentGroup = analysisGroup;
                    band.Columns[i].CellActivation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;

                    if (this.HighlightColumnHeaders)
                    {
                        band.Columns[i].Header.Appearance.BackColor = AnalysisColor;
                    }
                }
            }
            else
            {
                // With neither station nor sample data, no groups are created. Every column is
                // still made read-only and colored as analysis data.
                for (int i = 0; i < band.Columns.Count; i++)
                {
                    band.Columns[i].CellActivation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;
                    if (this.HighlightColumnHeaders)
                    {
                        band.Columns[i].Header.Appearance.BackColor = AnalysisColor;
                    }
                }
            }

            // reset header colors if unchecked
            if (!this.HighlightColumnHeaders)
            {
                // Overwrites every header color, so no color from the branches above or from an
                // earlier refresh remains when highlighting is off.
                for(int i = 0; i < band.Columns.Count; i++)
                {
                    band.Columns[i].Header.Appearance.BackColor = SystemColors.Control;
                }
            }

            // A header click sorts by that one column only.
            band.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;

            this.UpdateControls(true);
        }

        /// <summary>
        /// Rebuilds the query so that a changed column selection takes effect. Errors are logged
        /// and shown instead of thrown into the event loop.
        /// </summary>
        private void CheckBoxShowSample_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                RefreshData();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxShowStation_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                RefreshData();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The first load of the grid. If no project is open yet, RefreshData only disables the
        /// toolbar.
        /// </summary>
        private void SampleDataView_Load(object sender, EventArgs e)
        {
            try
            {
                RefreshData();
            }
            catch(Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonSettings_Click(object sender, EventArgs e)
        {
            try
            {
                // The form receives this view so it can read and change its display properties.
                // The using block disposes the form after the dialog closes.
                using (SettingsForm form = new SettingsForm(this))
                {
                    // Changes applied while the dialog is still open refresh the grid at once.
                    // Closing with OK refreshes it once more.
                    form.OnChangesApplied += this.Form_OnChangesApplied;
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        this.RefreshData();
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Raised by SettingsForm whenever it applies changes. The grid is rebuilt without waiting
        /// for the dialog to close.
        /// </summary>
        private void Form_OnChangesApplied(object sender, EventArgs e)
        {
            try
            {
                this.RefreshData();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion
    }
}
