/*
 * Runs a data import on a background worker and then shows the outcome as one step of a wizard.
 * UpdateView locks the wizard buttons and starts the worker, which calls the presenter's Import
 * with this view passed as both disambiguator arguments; the picker dialogs those callbacks open
 * are marshalled back to the UI thread. When the worker ends, RunWorkerCompleted either shows the
 * cancellation or error text, or stores the ImportSummary and fills the file tree with one node
 * per file. Selecting a node rebuilds the result tabs for that file. PerformValidation blocks
 * leaving the step while the worker runs, and offers to save the summary when files of a
 * multi-file import failed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ImportData.Interfaces;
using GALMETRA.DataManagement.ImportData.Views.SamplesImport;
using GALMETRA.DataManagement.Infrastructure.Library;
using Infragistics.Win.UltraWinGrid;
using System.Drawing;
using GALMETRA.DataManagement.ImportData.Properties;
using Resources = GALMETRA.DataManagement.ImportData.Properties.Resources;

namespace GALMETRA.DataManagement.ImportData
{
    public class ImportExecutionView : WizardUserControl, IImportExecutionView, IStationDisambiguator, ISampleDisambiguator
    {
        /// <summary>
        /// Created in the constructor around the same importer and given this view; it performs the
        /// import and the cancel request, and is disposed with the control.
        /// </summary>
        private ImportExecutionViewPresenter m_presenter;
        private readonly BackgroundWorker m_backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Supplies IsMultiFileImport and CancelOnFailure, which decide the layout, the save prompt
        /// and how table errors are shown.
        /// </summary>
        private IDataImport _importer;
        /// <summary>
        /// Null until a successful run completes, when it is taken from the worker's result; it
        /// feeds the file tree, the save prompt and the saved report.
        /// </summary>
        private ImportSummary _importSummary;
        /// <summary>
        /// Set only after a report file has been written, so a later PerformValidation no longer
        /// prompts for it.
        /// </summary>
        private bool _summarySaved;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.ProgressBar progressBarImport;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TabControl tabControlResults;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelPleaseWait;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.TreeView treeViewFiles;
        private System.Windows.Forms.Panel panelSaveButton;
        private System.Windows.Forms.Button buttonSaveSummary;

        public ImportExecutionView(IDataImport importer)
            : base()
        {
            InitializeComponent();
            _importer = importer;
            m_presenter = new ImportExecutionViewPresenter(_importer) { View = this };

            // The three icons are added in a fixed order: 0 ok, 1 error, 2 warning. The tree and
            // the tabs select these icons by index, so reordering them changes every status icon.
            imageList.Images.Clear();
            imageList.Images.Add(Resources.ok_16);
            imageList.Images.Add(Resources.error_16);
            imageList.Images.Add(Resources.sign_warning_16);

            m_backgroundWorker.WorkerReportsProgress = true;
            m_backgroundWorker.WorkerSupportsCancellation = true;
            m_backgroundWorker.DoWork += BackgroundWorker_DoWork;
            m_backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
        }

        public override void UpdateView()
        {
            try
            {
                // Pending UI messages are processed before the label and the layout change and the
                // worker starts.
                Application.DoEvents();

                labelPleaseWait.Text = Resources.ImportingPleaseWait;
                labelPleaseWait.ForeColor = Color.Black;
                labelPleaseWait.Visible = true;
                // A single-file import has no file list to choose from, so the tree panel is
                // hidden and only the results are shown.
                splitContainer.Panel1Collapsed = !_importer.IsMultiFileImport;

                EnableDisableControls(false);

                // RunWorkerAsync throws if the worker is still busy; that case ends in the catch
                // below rather than starting a second import.
                m_backgroundWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public override string Title => Resources.ImportResultViewTitle;

        /// <summary>
        /// Perform some logic that should take place before going to the next step.
        /// </summary>
        public override bool PerformValidation()
        {
            // Returning false keeps the wizard on this step until the worker has finished.
            if (m_backgroundWorker.IsBusy)
                return false;

            // The prompt only appears for a multi-file import with at least one failed file whose
            // summary has not been saved yet; a single-file import never prompts.
            if (!_summarySaved && _importer.IsMultiFileImport && _importSummary.FilesFailed > 0)
            {
                DialogResult res = Messaging.ShowYesNoCancelMessage(Resources.PromptToSaveImportSummary, false);
                // Cancel keeps the user on this step, Yes saves first, and No continues without
                // saving.
                if (res == DialogResult.Cancel)
                    return false;

                if (res == DialogResult.Yes)
                {
                    SaveImportSummary();
                    // The user closed the save dialog without choosing a file, so the flag is
                    // still false and the step is not left.
                    if (!_summarySaved) return false;
                }
            }

            return true;
        }

        public void UpdateProgressBar(int currentValue, int maximum)
        {
            // The import reports progress from the worker thread, so the update is run
            // synchronously on the UI thread through Invoke.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(()=>
                {
                    // Maximum is set before Value because Value must lie within the range. For
                    // example, if the maximum is 100 and the new values are 150 of 200, setting
                    // Value first would be out of range.
                    progressBarImport.Maximum = maximum;
                    progressBarImport.Value = currentValue;
                }));
                return;
            }

            progressBarImport.Maximum = maximum;
            progressBarImport.Value = currentValue;
        }

        private void SaveImportSummary()
        {
            using (SaveFileDialog saveFileDialog = new SaveFileDialog { FileName = "import summary.txt" })
            {
                // Closing the dialog without OK leaves the flag false, which PerformValidation
                // reads as not saved.
                if (saveFileDialog.ShowDialog() != DialogResult.OK) return;

                File.WriteAllText(saveFileDialog.FileName, _importSummary.GenerateReport());
                // The flag is set only after the write returns, so a failed write leaves it false.
                _summarySaved = true;
            }
        }

        private DataTable GetImportSummaryDataTable()
        {
            var dataTable = new DataTable();
            dataTable.Columns.Add("TableName").Caption = Resources.TableName;
            dataTable.Columns.Add("SourceRecords", typeof(int)).Caption = Resources.SourceRecords;
            // This column has no type, so it holds text: it receives the imported-rows caption
            // that is built for each table's tab.
            dataTable.Columns.Add("TotalRecordsImported").Caption = Resources.TotalRecordsImported;

            return dataTable;
        }

        private UltraGrid GetSummaryGrid(DataTable dataTable)
        {
            // Builds a read-only grid (no adding, editing or deleting) that fills its tab and
            // shows the given table.
            UltraGrid grid = new UltraGrid();
            grid.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToLastItem;
            grid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            grid.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            grid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            grid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            grid.Dock = DockStyle.Fill;
            grid.DataSource = dataTable;

            return grid;
        }

        /// <summary>
        /// Called each time a file is selected in the tree; it discards all tabs and rebuilds a
        /// Summary tab plus one tab per imported table of that file.
        /// </summary>
        private void UpdateImportResults(ImportFileResult importResults)
        {
            DataTable dataTable = GetImportSummaryDataTable();
            tabControlResults.TabPages.Clear();

            // Add 'Summary' tab
            TabPage summaryTab = new TabPage();
            summaryTab.Text = Resources.Summary;
            tabControlResults.TabPages.Add(summaryTab);

            // Add other tabs
            if (importResults.Result == FileImportResult.MappingError)
            {
                // A mapping error has no table results, so the summary grid is reshaped into one
                // row with the error description and the first validation issue only.
                dataTable.Columns.Clear();
                dataTable.Columns.Add("Error");
                dataTable.Columns.Add("Details");

                DataRow dataRow = dataTable.NewRow();
                dataRow["Error"] = importResults.Result.GetDescription();
                if (importResults.ValidationErrors.Count > 0)
                    dataRow["Details"] = importResults.ValidationErrors[0].ValidationIssue;

                dataTable.Rows.Add(dataRow);
            }
            else
            {
                // True when any table has at least one error row and the import cancels on
                // failure. In that case every table's tab shows the error icon and the
                // nothing-imported caption, not just the tables that failed.
                bool importErrors = importResults.TableResults.Where(r => r.Value.ImportingErrors?.Rows.Count > 0).Any()
                    && _importer.CancelOnFailure;

                foreach (var table in importResults.TableResults)
                {
                    ITableImportResult tableResult = table.Value;
                    TabPage tabPage = new TabPage();
                    tabPage.Text = table.Key;
                    tabPage.ImageIndex = importErrors ? 1 : 0;

                    TableSummaryControl summaryControl = new TableSummaryControl
                    {
                        SourceRows = tableResult.NumberOfSourceRecords,
                        Dock = DockStyle.Fill
                    };
                    tabPage.Controls.Add(summaryControl);

                    // If any table has error, no data will be imported because of transaction
                    if (importErrors)
                    {
                        summaryControl.ImportedCaption = string.Format(Resources.NothingImported,
                            tableResult.NumberOfInserts + tableResult.NumberOfUpdates, tableResult.NumberOfImportedRecords);
                    }
                    else
                    {
                        summaryControl.ImportedCaption = string.Format(Resources.ActualImportedRows,
                            tableResult.NumberOfImportedRecords, tableResult.NumberOfInserts, tableResult.NumberOfUpdates);
                    }

                    if (tableResult.ImportingErrors != null)
                    {
                        // This checks only for a non-null error table, so a table whose error
                        // table has zero rows still gets the error icon and a visible, empty error
                        // grid.
                        tabPage.ImageIndex = 1;
                        summaryControl.ErrorData = tableResult.ImportingErrors;
                    }

                    tabControlResults.TabPages.Add(tabPage);

                    // Add row to Summary Tab
                    DataRow dataRow = dataTable.NewRow();
                    dataRow["TableName"] = table.Key;
                    dataRow["SourceRecords"] = tableResult.NumberOfSourceRecords;
                    // The summary row repeats the tab's caption text, which is why this column is
                    // not numeric.
                    dataRow["TotalRecordsImported"] = summaryControl.ImportedCaption;
                    dataTable.Rows.Add(dataRow);
                }
            }

            // Marks the built rows as unchanged before the table is bound to the grid.
            dataTable.AcceptChanges();
            var gridSummary = GetSummaryGrid(dataTable);
            summaryTab.Controls.Add(gridSummary);
        }


        private void Grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                // Make error messages visible on import wizard as extra rows
                e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Passing false means the import is running: the wizard cannot be closed or navigated, and
        /// only this view's own Cancel button is visible. Passing true reverses each of these.
        /// </summary>
        private void EnableDisableControls(bool enable)
        {
            // Enable/disable wizard buttons depending on whether the import is running
            FormWizard.CanClose = enable;
            FormWizard.BackEnabled = enable;
            FormWizard.NextEnabled = enable;
            FormWizard.CancelEnabled = enable;

            buttonCancel.Visible = !enable;

            // An indeterminate marquee is shown while the import runs, and solid blocks after it
            // ends.
            if (enable)
                progressBarImport.Style = ProgressBarStyle.Blocks;
            else
                progressBarImport.Style = ProgressBarStyle.Marquee;

        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (!m_backgroundWorker.IsBusy)
                {
                    EnableDisableControls(true);

                    // DoWork stores exceptions in Result instead of rethrowing them, so failures
                    // are found here by the type of Result and not through e.Error.
                    if (e.Result is Exception)
                    {
                        progressBarImport.Value = 0;
                        labelPleaseWait.ForeColor = Color.Red;
                        if (e.Result is OperationCanceledException)
                        {
                            labelPleaseWait.Text = Resources.ImportWasCanceled;
                        }
                        else
                        {
                            labelPleaseWait.Text = ((Exception)e.Result).Message;
                        }
                        labelPleaseWait.Visible = true;
                        // After a failure or cancellation Next stays disabled, so the user can
                        // only go Back or close the wizard.
                        FormWizard.NextEnabled = false;
                    }
                    else
                    {
                        // After a successful import only Next is left enabled, so the import
                        // cannot be returned to or cancelled from this step.
                        FormWizard.CancelEnabled = false;
                        FormWizard.BackEnabled = false;

                        progressBarImport.Value = 100;
                        labelPleaseWait.Visible = false;

                        _importSummary = e.Result as ImportSummary;
                        treeViewFiles.Nodes.Clear();
                        // The new samples of a samples import take the symbols the symbol step chose.
                        (FormWizard.GetStepOfType<SymbolAssignmentStep>() as SymbolAssignmentStep)?.AssignSymbols();

                        if (_importSummary != null)
                        {
                            foreach (ImportFileResult import in _importSummary.Results)
                            {
                                TreeNode node = new TreeNode(Path.GetFileName(import.File)) { Tag = import };
                                // Success shows the ok icon (0), DataError the warning icon (2),
                                // and every other result the error icon (1).
                                node.ImageIndex = import.Result == FileImportResult.Success ? 0 : import.Result == FileImportResult.DataError ? 2 : 1;
                                node.SelectedImageIndex = node.ImageIndex;
                                treeViewFiles.Nodes.Add(node);
                            }

                            // Selecting the first node raises AfterSelect, which fills the result
                            // tabs for that file.
                            treeViewFiles.SelectedNode = treeViewFiles.Nodes[0];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Runs on the worker thread. The result is either the ImportSummary or the exception
        /// caught here; a cancellation is not logged, but any other exception is.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                e.Result = m_presenter.Import(this, this);
            }
            catch (OperationCanceledException ex)
            {
                e.Result = ex;
            }
            catch (Exception ex)
            {
                e.Result = ex;
                Logger.LogException(ex);
            }
        }

        public IStation GetUnambiguousStation(List<IStation> stationDisambiguator)
        {
            // The import calls this from the worker thread; the picker is shown on the UI thread.
            if (InvokeRequired)
            {
                // Invoke blocks the worker until the user has chosen. The nested call then runs on
                // the UI thread, where InvokeRequired is false.
                return (IStation)Invoke(new Func<IStation>(() => GetUnambiguousStation(stationDisambiguator)));
            }
            using (AmbiguousDataPickerForm dialog = new AmbiguousDataPickerForm())
            {
                dialog.SetDataSource(stationDisambiguator);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    return dialog.GetSelectedRow<IStation>();
                }
            }
            // Null is returned when the picker is closed without OK.
            return null;
        }

        /// <summary>
        /// Works the same way as GetUnambiguousStation, but sets a sample-specific title and
        /// warning and returns null when the picker is not confirmed.
        /// </summary>
        public ISample GetUnambiguousSample(List<ISample> sampleDisambiguator)
        {
            if (InvokeRequired)
            {
                return (ISample)Invoke(new Func<ISample>(() => GetUnambiguousSample(sampleDisambiguator)));
            }
            using (AmbiguousDataPickerForm dialog = new AmbiguousDataPickerForm())
            {
                dialog.Title = Resources.SampleSelection;
                dialog.WarningMessage = Resources.DuplicatedSamples;
                dialog.SetDataSource(sampleDisambiguator);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    return dialog.GetSelectedRow<ISample>();
                }
            }
            return null;
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the request is made here; the worker's outcome still arrives through
                // RunWorkerCompleted, which shows the canceled text when the result is an
                // OperationCanceledException.
                m_presenter.CancelImport();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TreeViewFiles_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // The Tag holds the ImportFileResult that was attached when the node was created
                // in RunWorkerCompleted.
                UpdateImportResults(e.Node.Tag as ImportFileResult);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonSaveSummary_Click(object sender, EventArgs e)
        {
            try
            {
                SaveImportSummary();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The presenter is created by this view, so it is disposed here together with the
                // designer components.
                if (m_presenter != null)
                    m_presenter.Dispose();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportExecutionView));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.treeViewFiles = new System.Windows.Forms.TreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.tabControlResults = new System.Windows.Forms.TabControl();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.progressBarImport = new System.Windows.Forms.ProgressBar();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelPleaseWait = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.panelSaveButton = new System.Windows.Forms.Panel();
            this.buttonSaveSummary = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panelSaveButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.treeViewFiles);
            this.splitContainer.Panel1.Controls.Add(this.panelSaveButton);
            resources.ApplyResources(this.splitContainer.Panel1, "splitContainer.Panel1");
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.tabControlResults);
            // 
            // treeViewFiles
            // 
            resources.ApplyResources(this.treeViewFiles, "treeViewFiles");
            this.treeViewFiles.HideSelection = false;
            this.treeViewFiles.ImageList = this.imageList;
            this.treeViewFiles.Name = "treeViewFiles";
            this.treeViewFiles.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewFiles_AfterSelect);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "check.png");
            this.imageList.Images.SetKeyName(1, "error.png");
            // 
            // tabControlResults
            // 
            resources.ApplyResources(this.tabControlResults, "tabControlResults");
            this.tabControlResults.ImageList = this.imageList;
            this.tabControlResults.Name = "tabControlResults";
            this.tabControlResults.SelectedIndex = 0;
            // 
            // openFileDialog
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // progressBarImport
            // 
            resources.ApplyResources(this.progressBarImport, "progressBarImport");
            this.progressBarImport.Name = "progressBarImport";
            this.progressBarImport.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelPleaseWait);
            this.groupBox1.Controls.Add(this.buttonCancel);
            this.groupBox1.Controls.Add(this.progressBarImport);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // labelPleaseWait
            // 
            resources.ApplyResources(this.labelPleaseWait, "labelPleaseWait");
            this.labelPleaseWait.Name = "labelPleaseWait";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panelSaveButton
            // 
            this.panelSaveButton.Controls.Add(this.buttonSaveSummary);
            resources.ApplyResources(this.panelSaveButton, "panelSaveButton");
            this.panelSaveButton.Name = "panelSaveButton";
            // 
            // buttonSaveSummary
            // 
            resources.ApplyResources(this.buttonSaveSummary, "buttonSaveSummary");
            this.buttonSaveSummary.Name = "buttonSaveSummary";
            this.buttonSaveSummary.UseVisualStyleBackColor = true;
            this.buttonSaveSummary.Click += new System.EventHandler(this.ButtonSaveSummary_Click);
            // 
            // ImportExecutionView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Name = "ImportExecutionView";
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panelSaveButton.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
