/*
 * Runs a data import on a background worker and shows the results for each stage as tabs on a
 * wizard page. UpdateView locks the wizard buttons and starts the worker. On its own thread the
 * worker calls the presenter's Import, passing this view as both the station and the sample
 * disambiguator, and returns either a dictionary of stage results or the exception it caught.
 * RunWorkerCompleted, back on the UI thread, unlocks the controls and then either shows the error
 * text or builds a summary tab plus one tab per stage. Progress updates and the two pickers can
 * arrive from the worker thread; they are moved onto the UI thread with Invoke, which blocks the
 * worker until they return.
 */
namespace GALMETRA.DataManagement.ImportData
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using global::GALMETRA.Common;
    using global::GALMETRA.DataManagement.Chemistry;
    using global::GALMETRA.DataManagement.Chemistry.Services;
    using global::GALMETRA.DataManagement.Core;
    using global::GALMETRA.DataManagement.Core.BusinessObjects;
    using global::GALMETRA.DataManagement.Core.Configuration;
    using global::GALMETRA.DataManagement.Core.Services;
    using global::GALMETRA.DataManagement.ImportData;
    using global::GALMETRA.DataManagement.ImportData.Interfaces;
    using global::GALMETRA.DataManagement.Infrastructure.Library;
    using Infragistics.Win.UltraWinGrid;
    using GALMETRA.Common.WinForms;

    /// <summary>
    /// For viewing results of import data wizard.
    /// </summary>
    public partial class ImportExecutionView : WizardUserControl,
                                                IImportExecutionView,
                                                IStationDisambiguator,
                                                ISampleDisambiguator
    {
        /// <summary>
        /// Built in the constructor from the same importer this view keeps. Import and CancelImport
        /// are called through it, and it is owned by this view and disposed in Dispose.
        /// </summary>
        private ImportExecutionViewPresenter m_presenter = null;

        /// <summary>
        /// Defines background worker for second process on a second worker thread for importing data.
        /// </summary>
        private BackgroundWorker m_backgroundWorker = new BackgroundWorker();

        /// <summary>
        /// Defines an implementation of data importer
        /// </summary>
        private IDataImport _importer;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportExecutionView" /> class.
        /// </summary>
        public ImportExecutionView(IDataImport importer)
        {
            InitializeComponent();

            this._importer = importer;

            // The presenter gets this view through View, so it can call back into
            // UpdateProgressBar.
            this.m_presenter = new ImportExecutionViewPresenter(_importer) { View = this };

            // No ProgressChanged handler is attached, so progress reaches the bar only through
            // UpdateProgressBar.
            this.m_backgroundWorker.WorkerReportsProgress      = true;
            this.m_backgroundWorker.WorkerSupportsCancellation = true;
            this.m_backgroundWorker.DoWork                    += new DoWorkEventHandler(this.BackgroundWorker_DoWork);
            // DoWork runs on a thread-pool thread, while RunWorkerCompleted is raised back on the
            // thread that called RunWorkerAsync, here the UI thread.
            this.m_backgroundWorker.RunWorkerCompleted        += new RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// Updates the view, typically by performing a re-rendering.
        /// </summary>
        public override void UpdateView()
        {
            try
            {
                // Handles pending window messages so the page can paint before its controls are
                // locked and the import starts.
                Application.DoEvents();

                this.labelPleaseWait.Text = Properties.Resources.ImportingPleaseWait;
                this.labelPleaseWait.ForeColor = System.Drawing.Color.Black;
                this.labelPleaseWait.Visible = true;
                this.EnableDisableControls(false);
                // If the worker is still busy, RunWorkerAsync throws InvalidOperationException,
                // which the catch below logs and shows instead of starting a second import.
                this.m_backgroundWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                ex.LogAndShowErrorMessage();
            }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        public override string Title
        {
            get
            {
                return Properties.Resources.ImportResultViewTitle;
            }
        }

        /// <summary>
        /// Performs the validation.
        /// </summary>
        /// <returns>boolean.</returns>
        public override bool PerformValidation()
        {
            // Reports the page as invalid while the import is still running on the worker.
            if (this.m_backgroundWorker.IsBusy)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Method call by presenter.
        /// </summary>
        /// <param name="currentValue">Represent current process value.</param>
        /// <param name="maximum">Represent maximum process value.</param>
        public void UpdateProgressBar(int currentValue,  int maximum)
        {
            // The progress bar may only be accessed from the UI thread.
            if (InvokeRequired)
            {
                // Invoke is synchronous, so the worker thread waits until the UI thread has
                // applied both values.
                this.Invoke(new MethodInvoker(
                    // Load the current row count value into the progress bar
                    () =>
                    {
                        // Maximum is set before Value because a Value above the current Maximum
                        // throws ArgumentOutOfRangeException. For example, with Maximum 100, a
                        // call with (250, 500) would fail if Value were set first.
                        this.progressBarImport.Maximum = maximum;
                        this.progressBarImport.Value   = currentValue;
                    }));
            }
            else
            {
                this.progressBarImport.Maximum = maximum;
                this.progressBarImport.Value   = currentValue;
            }
        }

        /// <summary>
        /// Cancel button click event.
        /// </summary>
        /// <param name="sender">ButtonCancel(Object).</param>
        /// <param name="e">EventArgs.</param>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // A cancelled import surfaces later as an OperationCanceledException in DoWork,
                // and RunWorkerCompleted then shows the cancelled message.
                this.m_presenter.CancelImport();
            }
            catch (Exception ex)
            {
                ex.LogAndShowErrorMessage();
            }
        }

        /// <summary>
        /// Generates the import result summary data table.
        /// </summary>
        private DataTable GetImportSummaryDataTable()
        {
            // The summary table has one row per stage. SourceRecords is typed int; the other two
            // columns default to string, because TotalRecordsImported holds the same formatted
            // text shown on the stage tab, not a number.
            var dataTable = new DataTable();
            dataTable.Columns.Add("TableName").Caption = Properties.Resources.TableName;
           
            dataTable.Columns.Add("SourceRecords", typeof(int)).Caption = Properties.Resources.SourceRecords;
            dataTable.Columns.Add("TotalRecordsImported").Caption = Properties.Resources.TotalRecordsImported;
            return dataTable;
        }

        /// <summary>
        /// Generates the grid view that will display the summary of import results.
        /// </summary>
        private UltraGrid GetSummaryGrid(DataTable dataTable)
        {
            // Setup the grid for the summary
            var grid = new UltraGrid();
            // The summary grid fills its tab page and is read-only: no adding, editing or deleting
            // rows.
            grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            grid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            grid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            grid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            grid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            grid.Dock   = System.Windows.Forms.DockStyle.Fill;
            grid.DataSource = dataTable;

            return grid;
        }

        /// <summary>
        /// Update the import results as a tab pages for each stage of the import process.
        /// </summary>
        /// <param name="importResults">A dictionary of import stage names and result values.</param>
        private void UpdateImportResults(Dictionary<string, IDataImportResult> importResults)
        {
            // Rebuilds every tab from scratch on each call, with the summary tab first and one tab
            // per dictionary entry after it, in enumeration order.
            var dataTable = GetImportSummaryDataTable();

            // Remove all existing tabs
            this.tabControlResults.TabPages.Clear();
            var summaryPage = new TabPage()
            {
                Text = Properties.Resources.Summary,
            };
            this.tabControlResults.TabPages.Add(summaryPage);
            // True only when at least one stage has an errors table with rows and the importer is
            // set to cancel on failure. A null ImportingErrors makes the comparison false. When
            // true, every stage tab, not only the failing one, gets the error icon and the
            // nothing-imported text.
            bool hasError = importResults.Where(r  => (r.Value.ImportingErrors?.Rows.Count > 0)).Any() && this._importer.CancelOnFailure;

            // Loop for each stage of import process and add the results to its tab page
            foreach (var stageResult in importResults)
            {
                var stageName        = stageResult.Key;
                var resultsPerStage  = stageResult.Value;

                // ImageIndex 0 and 1 select the check and error images of the tab control's image
                // list.
                var tabPage = new TabPage()
                {
                    Width  = 597,
                    Text = stageName,
                    ImageIndex = hasError? 1 : 0
                };

                var lblNumberOfSource = new Label()
                {
                    Text = Properties.Resources.NumberOfSource,
                    Location  = new System.Drawing.Point(8, 8),
                    Anchor    = AnchorStyles.Top|AnchorStyles.Left
                };
                // The label is sized to twice the measured width of its text, leaving room for
                // longer wording in other languages or fonts.
                lblNumberOfSource.Width = GetTextWith(lblNumberOfSource.Text, lblNumberOfSource.Font) * 2;

                // Placed directly under the source caption, 2 pixels below its bottom edge.
                var lblNumberOfSourceValue = new Label()
                {
                    Text      = resultsPerStage.NumberOfSourceRecords.ToString(),
                    Location  = new System.Drawing.Point(8, lblNumberOfSource.Location.Y + lblNumberOfSource.Height + 2),
                    Width = 123,
                    Anchor    = AnchorStyles.Top | AnchorStyles.Left
                };

                // Starts 40 pixels to the right of the source caption, whatever width that caption
                // ended up with.
                var lblNumberOfImported = new Label()
                {
                    Text      = Properties.Resources.NumberOfImported,
                    Location  = new System.Drawing.Point(lblNumberOfSource.Location.X + lblNumberOfSource.Width + 40, 8),
                    Anchor    = AnchorStyles.Top | AnchorStyles.Left
                };
                lblNumberOfImported.Width = GetTextWith(lblNumberOfImported.Text, lblNumberOfImported.Font) * 2;

                // Shares the row of the source-count value, aligned under the imported caption.
                var lblNumberOfImpotedValue = new Label()
                {
                    Location  = new System.Drawing.Point(lblNumberOfImported.Location.X, lblNumberOfSourceValue.Location.Y),
                    Anchor    = AnchorStyles.Top | AnchorStyles.Left
                };

                if (hasError)
                {
                    // The two resources take different arguments. With 3 inserts, 2 updates and 5
                    // imported records, the failure text gets (5, 5) and the success text below
                    // gets (5, 3, 2).
                    lblNumberOfImpotedValue.Text = string.Format(Properties.Resources.NothingImported, resultsPerStage.NumberOfInserts + resultsPerStage.NumberOfUpdates, resultsPerStage.NumberOfImportedRecords);
                }
                else
                {
                    lblNumberOfImpotedValue.Text = string.Format(Properties.Resources.ActualImportedRows, resultsPerStage.NumberOfImportedRecords, resultsPerStage.NumberOfInserts, resultsPerStage.NumberOfUpdates);
                }

                // AutoSize lets the label grow to fit the formatted text, which varies with the
                // counts.
                lblNumberOfImpotedValue.AutoSize = true;

                tabPage.Controls.Add(lblNumberOfSource);
                tabPage.Controls.Add(lblNumberOfSourceValue);
                tabPage.Controls.Add(lblNumberOfImported);
                tabPage.Controls.Add(lblNumberOfImpotedValue);

                // Check what we have any import validation errors
                if (resultsPerStage.ImportingErrors != null)
                {
                    // Set the tabpage icon to indicate we have errors
                    tabPage.ImageIndex = 1;

                    //Setup the grid for import errors
                    UltraGrid errorsGrid = new UltraGrid();
                    // The handler is attached before DataSource is set so it runs when the grid
                    // binds and builds its layout.
                    errorsGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.Grid_InitializeLayout);
                    // The grid is not yet on a form, so it gets its own BindingContext. Without
                    // one it could not bind, and Bands[0] would not exist for the next lines.
                    errorsGrid.BindingContext = new System.Windows.Forms.BindingContext();
                    errorsGrid.DataSource = resultsPerStage.ImportingErrors;
                    // Needs the errors table to have at least one column. Otherwise the indexer
                    // throws, and the exception reaches the catch in RunWorkerCompleted.
                    errorsGrid.DisplayLayout.Bands[0].Columns[0].Width = 300;
                    errorsGrid.DisplayLayout.Override.AllowUpdate  = Infragistics.Win.DefaultableBoolean.False;
                    errorsGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
                    // Sits just below the source-count value. It starts 45 pixels tall, but
                    // anchoring on all four sides makes it grow with the tab page.
                    errorsGrid.Location = new System.Drawing.Point(8, lblNumberOfSourceValue.Location.Y + lblNumberOfSourceValue.Height);
                    errorsGrid.Width = tabPage.Width - 10;
                    errorsGrid.Height = 45;
                    errorsGrid.Anchor = AnchorStyles.Bottom | AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

                    tabPage.Controls.Add(errorsGrid);
                }

                this.tabControlResults.TabPages.Add(tabPage);

                var dataRow = dataTable.NewRow();

                dataRow["TableName"]            = stageName;
                dataRow["SourceRecords"]        = resultsPerStage.NumberOfSourceRecords;
                // Copies the label's formatted text, so the summary row reads the same as the
                // stage tab.
                dataRow["TotalRecordsImported"] = lblNumberOfImpotedValue.Text;
               
                dataTable.Rows.Add(dataRow);
            }
            // Marks the added rows as unchanged before the table is bound to the read-only summary
            // grid.
            dataTable.AcceptChanges();

            // The summary grid is created only after all stages are added, so it binds to the
            // complete table.
            var gridSummaryResults = GetSummaryGrid(dataTable);
            summaryPage.Controls.Add(gridSummaryResults);
        }

        /// <summary>
        ///  Format the error messages.
        /// </summary>
        private void Grid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            try
            {
                // Lets the grid show error text set on the bound rows and cells of the
                // importing-errors table.
                e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            }
            catch (Exception ex)
            {
                ex.LogAndShowErrorMessage();
            }
        }

        /// <summary>
        /// Enable or disable control buttons.
        /// </summary>
        /// <param name="enable">True or False.</param>
        private void EnableDisableControls(bool enable)
        {
            // With enable false, the wizard's own buttons and closing are blocked, and this page's
            // cancel button is the only way to stop the import.
            this.FormWizard.CanClose      = enable;
            this.FormWizard.BackEnabled   = enable;
            this.FormWizard.NextEnabled   = enable;
            this.FormWizard.CancelEnabled = enable;

            this.buttonCancel.Visible = !enable;

            // Blocks style shows the actual value once finished; Marquee style shows ongoing
            // activity while the import runs.
            if (enable)
            {
                this.progressBarImport.Style = System.Windows.Forms.ProgressBarStyle.Blocks;
            }
            else
            {
                this.progressBarImport.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            }
        }

        /// <summary>
        /// Gets the with of the specify text
        /// </summary>
        /// <param name="text">string text</param>
        /// <param name="font">Font font</param>
        /// <returns>int with</returns>
        private int GetTextWith(string text, System.Drawing.Font font)
        {
            int width = 0;

            // A 1x1 bitmap supplies a Graphics object for measuring text without drawing to any
            // visible surface. Both objects are disposed once the width is taken.
            using (var objBitmap = new System.Drawing.Bitmap(1, 1))
            {
                using (var objGraphics = System.Drawing.Graphics.FromImage(objBitmap))
                {
                    // MeasureString returns a float width; the cast truncates it, so 57.8 becomes
                    // 57.
                    width = (int)objGraphics.MeasureString(text, font).Width;
                }
            }

            return width;
            
        }

        /// <summary>
        /// Call after worker_DoWork is done.
        /// </summary>
        /// <param name="sender">Backgroundworker.</param>
        /// <param name="e">RunWorkerComplete(EventArgs).</param>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Work is done only when the worker is no longer busy.
                if (!this.m_backgroundWorker.IsBusy)
                {
                    // Unlocks the wizard buttons and hides the page's cancel button before either
                    // outcome adjusts them further.
                    this.EnableDisableControls(true);
                    // DoWork catches every exception and stores it in Result, so failures arrive
                    // here through Result rather than e.Error.
                    if (e.Result is Exception)
                    {
                        this.progressBarImport.Value = 0;
                        this.labelPleaseWait.ForeColor  = System.Drawing.Color.Red;

                        if (e.Result is OperationCanceledException)
                        {
                            this.labelPleaseWait.Text     = Properties.Resources.ImportWasCanceled;
                        }
                        else
                        {
                            // Any other failure shows the exception's own message in red in place
                            // of the please-wait text.
                            this.labelPleaseWait.Text = ((Exception)e.Result).Message;
                        }

                        this.labelPleaseWait.Visible  = true;
                        // After a failure Next stays disabled, while Back and Cancel remain
                        // enabled from EnableDisableControls.
                        this.FormWizard.NextEnabled   = false;
                    }
                    else
                    {
                        // After success only Next remains enabled, so the wizard can move forward
                        // but not go back.
                        this.FormWizard.CancelEnabled = false;
                        this.FormWizard.BackEnabled   = false;
                        this.progressBarImport.Value  = 100;
                        this.labelPleaseWait.Visible  = false;

                        // If Result is not a dictionary of stage results, the tabs are left as
                        // they were.
                        var results = e.Result as Dictionary<string, IDataImportResult>;
                        if (results != null)
                        {
                            UpdateImportResults(results);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogAndShowErrorMessage();
            }
        }

        /// <summary>
        /// Runs the import on the background worker thread.
        /// </summary>
        /// <param name="sender">Backgroundworker.</param>
        /// <param name="e">Worker(EventArgs).</param>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Passing this view as both disambiguators means the pickers below are called from
                // the worker thread; they marshal themselves onto the UI thread.
                var importResults = this.m_presenter.Import(this, this);
                e.Result = importResults;
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is passed on without logging, unlike other failures.
                e.Result = ex;
            }
            catch (Exception ex)
            {
                e.Result = ex;
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Disambiguate the stations base on station id
        /// </summary>
        /// <param name="stationDisambiguator">List of stations</param>
        /// <returns>Station Object</returns>
        public IStation GetUnambiguousStation(List<IStation> stationDisambiguator)
        {
            // When called from the worker thread during Import, this method re-enters itself on
            // the UI thread. The worker waits until the user closes the picker.
            if (this.InvokeRequired)
            {
                return (IStation)this.Invoke(new Func<IStation>(() => this.GetUnambiguousStation(stationDisambiguator)));
            }

            // The picker keeps its default title and warning text for stations. It is disposed
            // when the block exits, after the selected row has been read.
            using (var form = new AmbiguousDataPickerForm())
            {
                form.SetDataSource(stationDisambiguator);

                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    return form.GetSelectedRow<IStation>();
                }
            }

            // Returns null when the dialog closes with anything other than OK.
            return null;
        }

        /// <summary>
        /// Disambiguate the samples base on sample id
        /// </summary>
        /// <param name="sampleDisambiguator">Ambiguious Matched Sample</param>
        /// <returns>sample</returns>
        public ISample GetUnambiguousSample(List<ISample> sampleDisambiguator)
        {
            if (this.InvokeRequired)
            {
                // Same marshalling as the station picker: the worker blocks until the user answers
                // on the UI thread.
                return (ISample)this.Invoke(new Func<ISample>(() => this.GetUnambiguousSample(sampleDisambiguator)));
            }

            using (var form = new AmbiguousDataPickerForm())
            {
                // Unlike the station picker, this one sets a title and warning specific to
                // duplicated samples.
                form.Title          = Properties.Resources.SampleSelection;
                form.WarningMessage = Properties.Resources.DuplicatedSamples;

                form.SetDataSource(sampleDisambiguator);

                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    return form.GetSelectedRow<ISample>();
                }
            }

            // Returns null when the user does not confirm a sample with OK.
            return null;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The presenter and the designer components are released only when disposing is true,
            // that is, through Dispose rather than finalization.
            if (disposing)
            {
                if (this.m_presenter != null)
                {
                    this.m_presenter.Dispose();
                }

                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

    }
}
