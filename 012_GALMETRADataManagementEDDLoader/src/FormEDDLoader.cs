/*
 * Runs a Windows Forms dialog that checks one or more EDD files and imports them into the open
 * project, showing each check's outcome as a row in a grid. Each file in the list box has an
 * EDDValidator at the same index, and the validator count decides between two paths. With one
 * file, Validate runs the checks and keeps the result pending, Preview shows it, and Import
 * commits it or a five-minute timer rolls it back. With several files, Import checks and commits
 * each file in turn, collecting per-file logs for a text summary. UpdateForm sets the buttons and
 * status bar after each step, and every rollback path calls Rollback on the validators.
 */
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;
using System.Text;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.Projection.Design;

namespace GALMETRA.DataManagement.EDDLoader
{
    public class FormEDDLoader : Form
    {
        /// <summary>
        /// Stages of the dialog. UpdateForm maps each stage to which buttons are enabled and what
        /// the status bar says.
        /// </summary>
        public enum FormState
        {
            Initial,
            Validating,
            ValidationSucceeded,
            ValidationFailed,
            ImportSucceeded,
            ImportFailed,
            ImportCancelled
        }
        /// <summary>
        /// Seconds left before a pending single-file validation is rolled back. UpdateForm resets
        /// it to 300 and the timer tick counts it down.
        /// </summary>
        int m_timeRemainingInSeconds;
        /// <summary>
        /// Connection string and project id passed to each validator before checking; both are
        /// empty unless the constructor gets two or more arguments.
        /// </summary>
        string m_projectConnectionString;
        string m_projectId;
        /// <summary>
        /// One reusable dialog that allows several files at once; ButtonBrowse_Click reads all of
        /// its FileNames.
        /// </summary>
        OpenFileDialog m_fileDialog;
        /// <summary>
        /// Backing table for the result grid, with an image column, a check-name column and a
        /// log-text column. It is cleared by CleanPreviousValidation and filled by
        /// AddValidationToGrid.
        /// </summary>
        DataTable m_validationTable;
        /// <summary>
        /// Stage last applied by UpdateForm. Browse and Remove pass it back in so they refresh the
        /// buttons without changing the stage, and FormClosing reads it to spot an import that is
        /// checked but not yet committed.
        /// </summary>
        public FormState m_formStatus;
        /// <summary>
        /// Data-content controls produced by the latest ValidateDataContent call. They feed
        /// ImportPreview and are cleared by ClearMemory after an unexpected error.
        /// </summary>
        List<UserControlValidateData> m_userControlValidateDataInstances;
        /// <summary>
        /// Column names shared by the table, the grid layout handler and AddValidationToGrid.
        /// </summary>
        private const string ColumnValidation = "ColumnValidation";
        private const string ColumnValidationResult = "ColumnValidationResult";
        private const string ColumnValidationLog = "ColumnLog";
        /// <summary>
        /// Length of the rollback countdown; the tick handler turns the text red once 60 seconds or
        /// fewer remain.
        /// </summary>
        private const int FiveMinutesInSeconds = 300;
        private const int OneMinuteInSeconds = 60;
        private const int OneSecondInMilliseconds = 1000;

        /// <summary>
        /// Coordinate system of the current project, read once from the projection service at
        /// start-up.
        /// </summary>
        private GALMETRA.DataManagement.Core.Services.ICoordinateSystem m_projectCoordinateSystem;
        private IProjectionService _projectionService;

        /// <summary>
        /// Coordinate system the data is read in, chosen by the radio buttons. The project button
        /// returns the project system, lat/long returns the World system, and any other choice uses
        /// the projection selector. The designer checks the project button, so the project system
        /// is the default.
        /// </summary>
        private ICoordinateSystem SelectedCoordinateSystem
        {
            get
            {
                if (radioButtonProject.Checked)
                {
                    return m_projectCoordinateSystem;
                }
                if (radioButtonLatLong.Checked)
                {
                    return GALMETRA.DataManagement.Core.Services.CoordinateSystems.World;
                }
                return projectionSelector.SelectedCoordinateSystem;
            }
        }

        /// <summary>
        /// One validator per listed file, kept at the same index as listBoxFiles.Items so that a
        /// selected index works for both lists.
        /// </summary>
        private List<EDDValidator> m_eddValidators = new List<EDDValidator>();
        /// <summary>
        /// True when more than one file is listed. This switches the dialog into per-file commit
        /// mode with the summary, the duplicate-handling choice and a progress bar counted in
        /// files.
        /// </summary>
        private bool MultiFile => m_eddValidators.Count > 1;
        /// <summary>
        /// Per-file log entries collected in multi-file mode. A file counts as imported in the
        /// summary only if its last entry is Ok.
        /// </summary>
        private Dictionary<EDDValidator, List<ValidationLog>> _validationLogs = new Dictionary<EDDValidator, List<ValidationLog>>();
        /// <summary>
        /// Validator being processed by the multi-file loop, so the shared Validated handler knows
        /// which file a log entry belongs to.
        /// </summary>
        private EDDValidator _currentImporter;

        /// <summary>
        /// Sets up the dialog from the command-line style arguments. No arguments leaves the
        /// project and file empty, and one argument is a file path. Three arguments are connection
        /// string, project id and file path, and they start validation at once. Any other count
        /// sets only connection string and project id. Exceptions are shown to the user rather than
        /// thrown, and the wait cursor is always restored.
        /// </summary>
        public FormEDDLoader(GALMETRA.DataManagement.Core.Services.IProjectionService projectionService, string[] pars)
        {
            Cursor = Cursors.WaitCursor;

            bool validate = false;
            _projectionService = projectionService;

            try
            {

                InitializeComponent();
                // The duplicate-handling choices are bound as key/value pairs so that
                // SelectedValue gives the ValidationUserSelection and the list shows the resource
                // text.
                comboBoxDuplicates.DataSource = new Dictionary<ValidationUserSelection, string>
                {
                    { ValidationUserSelection.Replace, Properties.Resources.DuplicateResolutionReplace },
                    { ValidationUserSelection.Reject, Properties.Resources.DuplicateResolutionReject },
                    { ValidationUserSelection.SkipFile, Properties.Resources.DuplicateResolutionSkipFile },
                }.ToList();
                comboBoxDuplicates.ValueMember = "Key";
                comboBoxDuplicates.DisplayMember = "Value";
                // Index 2 picks the third pair of the list built above as the default duplicate
                // handling.
                comboBoxDuplicates.SelectedIndex = 2;

                CreateOpenFileDialog();
                CreateValidationTable();
                // Must run after InitializeComponent, because it configures the projection
                // selector and hides the location panel that browsing may show again.
                SetProjectProjectionData();  
                if (pars.Length == 0)
                {
                    m_projectConnectionString = string.Empty;
                    m_projectId = string.Empty;
                }
                else if (pars.Length == 1)
                {
                    m_projectConnectionString = string.Empty;
                    m_projectId = string.Empty;
                    listBoxFiles.Items.Add(pars[0]);
                    m_eddValidators.Add(new EDDValidator(pars[0]));
                }
                else if (pars.Length == 3)
                {
                    m_projectConnectionString = pars[0];
                    m_projectId = pars[1];
                    listBoxFiles.Items.Add(pars[2]);
                    m_eddValidators.Add(new EDDValidator(pars[2]));
                    // Browse is switched off here, but the UpdateForm calls that follow set
                    // buttonBrowse.Enabled again according to the stage.
                    buttonBrowse.Enabled = false;
                    validate = true;
                }
                else
                {
                    m_projectConnectionString = pars[0];
                    m_projectId = pars[1];
                }

                // Applies the Initial stage so that the buttons match the file count just loaded.
                // For example, one file enables Validate, and several files enable Import and the
                // multi-file panel.
                UpdateForm(FormState.Initial);

                if (validate)
                {
                    // Runs validation directly, with no sender, for the three-argument case where
                    // the file was supplied by the caller.
                    ButtonValidate_Click(null, null);
                }


            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }



        /// <summary>
        /// Receives each log entry raised by a validator during checking. In multi-file mode the
        /// entry is stored under _currentImporter for the summary; with a single file it goes
        /// straight into the grid.
        /// </summary>
        private void EDDValidator_Validated(GALMETRA.DataManagement.ImportChemicalData.ValidationLog log)
        {
            try
            {
                if (MultiFile)
                {
                    AddValidationLog(_currentImporter, log);
                }
                else
                {
                    AddValidationToGrid(log.ValidationIssue, log.ValidationLogDescription, log.ValidationLogIcon);
                }
            }
            catch (Exception ex)
            {   
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CreateOpenFileDialog()
        {
            m_fileDialog = new OpenFileDialog();
            m_fileDialog.CheckFileExists = true;
            m_fileDialog.CheckPathExists = true;
            m_fileDialog.Filter = Properties.Resources.openFileDialogFilter;
            m_fileDialog.Multiselect = true;
            m_fileDialog.Title = Properties.Resources.openFileDialogTitle;
        }

        /// <summary>
        /// Builds the three-column table bound to the grid; the column order here sets the grid's
        /// column order, with the result image first.
        /// </summary>
        private void CreateValidationTable()
        {
            m_validationTable = new DataTable();
            m_validationTable.Columns.Add(ColumnValidationResult, typeof(Image));
            m_validationTable.Columns.Add(ColumnValidation, typeof(string));
            m_validationTable.Columns.Add(ColumnValidationLog, typeof(string));
        }

        /// <summary>
        /// Copies the project coordinate system into the selector. A NonEarth (local) project locks
        /// the selector so that another system cannot be chosen, and the location panel stays
        /// hidden until a browsed file reports XY fields.
        /// </summary>
        private void SetProjectProjectionData()
        {
            m_projectCoordinateSystem = _projectionService.ProjectCoordinateSystem;
            projectionSelector.SelectCoordinateSystem(m_projectCoordinateSystem);

            bool isLocal = m_projectCoordinateSystem.CoordinateType == GALMETRA.DataManagement.Core.Services.CoordinateType.NonEarth;
            projectionSelector.EnableCoordinateSystemChange(!isLocal);
            panelLocation.Visible = false;
        }

        #region Event Handling

        /// <summary>
        /// Runs once a second while a single-file validation waits for Import. The post-decrement
        /// shows the value before counting down, so the first tick shows 00h:05m:00s and leaves
        /// 299. Text turns red at 60 seconds or fewer, and at 0 every validator is rolled back and
        /// the user is told.
        /// </summary>
        private void TimerShowTimeLeft_Tick(object sender, System.EventArgs e)
        {
            try
            {
                TimeSpan time = TimeSpan.FromSeconds(m_timeRemainingInSeconds--);
                this.toolStripStatusLabelTimer.Text = string.Format("{0:D2}h:{1:D2}m:{2:D2}s", time.Hours, time.Minutes, time.Seconds);
                if (m_timeRemainingInSeconds <= OneMinuteInSeconds)
                {
                    toolStripStatusLabelTimer.ForeColor = Color.Red;
                }

                if (m_timeRemainingInSeconds <= 0)
                {
                    CancelValidation();
                    MessageBox.Show("Time out! Transaction was canceled...");
                    buttonValidate.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Sets up the grid as a read-only single band. It uses a 20-pixel centred image column, a
        /// 60-pixel check column and a multi-line formatted-text log column, with rows sized to
        /// their content.
        /// </summary>
        private void UltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                ultraGrid.DisplayLayout.ViewStyle = ViewStyle.SingleBand;
                e.Layout.Bands[0].Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
                e.Layout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.Bands[0].Columns[ColumnValidationLog].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
                e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                e.Layout.Override.RowSizing = RowSizing.AutoFree;
                e.Layout.Bands[0].Columns[ColumnValidationResult].Width = 20;
                e.Layout.Bands[0].Columns[ColumnValidationResult].CellAppearance.ImageHAlign = Infragistics.Win.HAlign.Center;
                e.Layout.Bands[0].Columns[ColumnValidationResult].Header.Caption = Properties.Resources.gridHeaderResults;
                e.Layout.Bands[0].Columns[ColumnValidation].Width = OneMinuteInSeconds;
                e.Layout.Bands[0].Columns[ColumnValidation].Header.Caption = Properties.Resources.gridHeaderValidation;
                e.Layout.Bands[0].Columns[ColumnValidationLog].Header.Caption = Properties.Resources.gridHeaderLog;
                e.Layout.Bands[0].Columns[ColumnValidationLog].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
                e.Layout.Bands[0].Columns[ColumnValidationLog].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
                e.Layout.Bands[0].Columns[ColumnValidationLog].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.FormattedText;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Opens the import topic of the application help next to this form.
        /// </summary>
        private void ButtonHelp_Click(object sender, System.EventArgs e)
        {
            try
            {
                CoreServices.Help.ShowHelpTopic(this, "import_data.htm");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Rolls back every validator and shows the cancelled stage; nothing committed earlier is
        /// undone by this form beyond what Rollback does.
        /// </summary>
        private void ButtonCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                CancelValidation();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Adds the chosen files to the existing list. Before that, it rolls back every pending
        /// validation and clears old results, so stale grid rows and logs never mix with the new
        /// list.
        /// </summary>
        private void ButtonBrowse_Click(object sender, System.EventArgs e)
        {
            try
            {
                DialogResult result = m_fileDialog.ShowDialog();

                if (result == DialogResult.OK)
                {
                    CancelValidation();
                    CleanPreviousValidation();
                    foreach (var fileName in m_fileDialog.FileNames)
                    {
                        listBoxFiles.Items.Add(fileName);
                        var validator = new EDDValidator(fileName);
                        // A file with XY fields brings up the location panel. If its coordinates
                        // are valid it switches to lat/long, which changes
                        // SelectedCoordinateSystem to World.
                        if (validator.HasXYFields(out bool validCoordinates)) {
                            panelLocation.Visible = true;

                            if (validCoordinates) {
                                radioButtonLatLong.Checked = true;
                            }
                        }
                        m_eddValidators.Add(validator);
                    }
                    // Re-applies the current stage so that buttons follow the new file count, for
                    // example enabling Import once two or more files are listed.
                    UpdateForm(m_formStatus);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Removes the selected file and its validator at the same index, after rolling back all
        /// pending work. It then reselects the nearest remaining row; with three files and index 2
        /// removed, two remain and Math.Min(2, 1) selects index 1.
        /// </summary>
        private void ButtonRemove_Click(object sender, System.EventArgs e)
        {
            try
            {
                CancelValidation();

                int pos = listBoxFiles.SelectedIndex;
                if (listBoxFiles.SelectedIndex >= 0)
                {
                    m_eddValidators.RemoveAt(listBoxFiles.SelectedIndex);
                    listBoxFiles.Items.RemoveAt(listBoxFiles.SelectedIndex);

                    if (listBoxFiles.Items.Count > 0)
                    {
                        listBoxFiles.SelectedIndex = Math.Min(pos, listBoxFiles.Items.Count - 1);
                    }
   
                    UpdateForm(m_formStatus);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Times the single-file validation and shows the elapsed time in hours, minutes, seconds
        /// and hundredths. For example, 1 second 234 ms gives 00:00:01.23, since milliseconds are
        /// divided by 10.
        /// </summary>
        private void ButtonValidate_Click(object sender, System.EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            toolStripStatusLabelTime.Text = "";
            Stopwatch sw = new Stopwatch();
            sw.Start();

            try
            {
                DOValidation();
            }
            catch (Exception ex)
            {
                // Errors that DOValidation does not handle itself are only logged; the user sees
                // the failed stage in the status bar.
                UpdateForm(FormState.ValidationFailed);
                Logger.LogException(ex, "Import failed at " + DateTime.Now.ToString());
            }
            finally
            {
                sw.Stop();
                var ts = sw.Elapsed;
                var tr = String.Format("{0:00}:{1:00}:{2:00}.{3:00}",
                    ts.Hours, ts.Minutes, ts.Seconds,
                    ts.Milliseconds / 10);
                toolStripStatusLabelTime.Text = "Validation Time " + tr;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Commits the pending work. In multi-file mode this runs the whole check-and-commit loop;
        /// with a single file it commits the validator that DOValidation left pending. A failure
        /// adds a grid row and sets the ImportFailed stage.
        /// </summary>
        private void ButtonImport_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                if (MultiFile)
                {
                    DoMultiFileImport();
                }
                else
                {
                    m_eddValidators[0].Commit();
                    UpdateForm(FormState.ImportSucceeded);
                }
            }
            catch (Exception ex)
            {
                AddValidationToGrid(Properties.Resources.msgImportFailed, ex.Message, Properties.Resources.sign_stop);
                UpdateForm(FormState.ImportFailed);
                Logger.LogException(ex);
            }
            finally {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Writes a plain-text report of the last multi-file run to a file the user picks;
        /// cancelling the save dialog returns without writing.
        /// </summary>
        private void ButtonSummary_Click(object sender, EventArgs e)
        {
            try
            {
                string targetFile = null;
                using (var sfd = new SaveFileDialog()) {
                    sfd.FileName = "EDD import summary.txt";
                    if (sfd.ShowDialog() != DialogResult.OK) { return; }
                    targetFile = sfd.FileName;
                }

                var text = new StringBuilder();

                // A file counts as skipped when it has no log entry or its last entry is not Ok.
                // For example, with three files where one committed, one failed and one logged
                // nothing, the report gives 1 imported and 2 skipped.
                int filesSkipped = 0;
                foreach (var importer in m_eddValidators)
                {
                    if (!_validationLogs.ContainsKey(importer))
                    {
                        filesSkipped++;
                    }
                    else if (_validationLogs[importer].Last().ValidationResultType != ValidationResultType.Ok)
                    {
                        filesSkipped++;
                    }
                }

                text.AppendLine($"{DateTime.Now}");
                text.AppendLine($"Total files:   \t{m_eddValidators.Count}");
                text.AppendLine($"Files imported:\t{m_eddValidators.Count - filesSkipped}");
                text.AppendLine($"Files skipped: \t{filesSkipped}");

                for (int i = 0; i < m_eddValidators.Count; i++)
                {
                    var importer = m_eddValidators[i];

                    text.AppendLine();
                    text.AppendLine($"-= File {i +1} - {Path.GetFileName(importer.SourceFile)} =-");
                    text.AppendLine("Full path: " + importer.SourceFile);

                    if (_validationLogs.ContainsKey(importer))
                    {
                        foreach (var log in _validationLogs[importer])
                        {
                            // Marks each log line with a cross for errors, a tick for Ok and an
                            // exclamation mark for any other result type.
                            string icon;
                            switch (log.ValidationResultType)
                            {
                                case ValidationResultType.Error:    icon = "✘"; break;
                                case ValidationResultType.Ok:  icon = "✔"; break;
                                default:                            icon = "!"; break;
                            }
                            text.AppendLine($"\t{icon} {log.ValidationIssue} \t{log.ValidationLogDescription}");
                        }
                    }
                }
                File.WriteAllText(targetFile, text.ToString());
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// In multi-file mode, checks the template and data of the selected file only to build the
        /// preview, then rolls it back so that nothing stays pending. With a single file it reuses
        /// the controls from the last validation, and disables the button if there are none yet.
        /// </summary>
        private void ButtonPreview_Click(object sender, System.EventArgs e)
        {
            try {
                if (MultiFile)
                {
                    if (listBoxFiles.SelectedIndex < 0)
                    {
                        Messaging.ShowInformationMessage("Select an EDD file from the list to preview.");
                        return;
                    }
                    var selectedValidatorFile = m_eddValidators[listBoxFiles.SelectedIndex];
                    // Duplicate handling is set before the data check so that the preview reflects
                    // the choice in the combo box.
                    AssignAutoResolution(selectedValidatorFile);
                    selectedValidatorFile.ValidateEDDTemplate();
                    selectedValidatorFile.ValidateDataContent(SelectedCoordinateSystem, out m_userControlValidateDataInstances);

                    var preview = new ImportPreview(m_userControlValidateDataInstances);
                    preview.ShowDialog();

                    selectedValidatorFile.Rollback();
                }
                else
                {
                    if (m_userControlValidateDataInstances == null)
                    {
                        buttonPreview.Enabled = false;
                        return;
                    }
                    var preview = new ImportPreview(m_userControlValidateDataInstances);
                    preview.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Guards against closing with a checked but uncommitted single-file import. Yes commits
        /// it, No rolls it back, and Cancel keeps the form open by setting e.Cancel.
        /// </summary>
        private void FormEDDLoader_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (m_formStatus == FormState.ValidationSucceeded)
                {
                    DialogResult result = Messaging.ShowYesNoCancelMessage(Properties.Resources.msgConfirmationUnsavedImport, false);
                    if (result == DialogResult.Yes)
                    {
                        ButtonImport_Click(sender, e);
                    }
                    else if (result == DialogResult.No)
                    {
                        ButtonCancel_Click(sender, e);
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Shows the projection selector only while the "other" option is chosen, since only then
        /// does SelectedCoordinateSystem read from it.
        /// </summary>
        private void RadioButtonOther_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                projectionSelector.Visible = radioButtonOther.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Appends one result row. AcceptChanges marks the table as unchanged, so the bound grid
        /// treats the row as plain data rather than a pending edit.
        /// </summary>
        private void AddValidationToGrid(string validation, string validationLog, System.Drawing.Image validationResult)
        {
            DataRow row = m_validationTable.NewRow();
            row[ColumnValidation] = validation; 
            row[ColumnValidationResult] = validationResult;
            row[ColumnValidationLog] = validationLog;
            m_validationTable.Rows.Add(row);
            m_validationTable.AcceptChanges();
        }

        /// <summary>
        /// Replaces any previous automatic answers with a single one: duplicates found in a table
        /// are resolved by the value chosen in the combo box.
        /// </summary>
        private void AssignAutoResolution(EDDValidator validator)
        {
            validator.AutoResolutions.Clear();
            validator.AutoResolutions.Add(
                ValidationLogActionRequiredType.TableContainsDuplication_ReplaceOrReject,
                (ValidationUserSelection)comboBoxDuplicates.SelectedValue);
        }

        /// <summary>
        /// Rolls back every listed validator, not only the current one, and then shows the
        /// cancelled stage, which also stops the countdown.
        /// </summary>
        private void CancelValidation()
        {
            foreach (EDDValidator validator in m_eddValidators) {
                validator.Rollback();
            }
            
            UpdateForm(FormState.ImportCancelled);
        }

        /// <summary>
        /// Resets the controls to a baseline and then applies the changes for the given stage. The
        /// baseline stops the timer and resets it to 300 seconds, enables Validate only for exactly
        /// one file and Import only for several, and hides the progress bar. It ends by recording
        /// the stage in m_formStatus.
        /// </summary>
        private void UpdateForm(FormState formStatus)
        {
            m_timeRemainingInSeconds = FiveMinutesInSeconds;
            toolStripStatusLabelTimer.Text = "";
            timerShowTimeLeft.Stop();
            timerShowTimeLeft.Interval = OneSecondInMilliseconds;

            buttonClose.Enabled = true;
            buttonCancel.Enabled = false;
            buttonImport.Enabled = MultiFile;
            buttonBrowse.Enabled = true;
            buttonValidate.Enabled = listBoxFiles.Items.Count == 1;
            panelLocation.Enabled = true;
            toolStripProgressBar.Visible = false;
            toolStripStatusLoading.Text = string.Empty;            
            buttonCancel.Text = Properties.Resources.buttonCancelLabel;
            buttonClose.DialogResult = DialogResult.Cancel;
            panelMultiFile.Visible = MultiFile;

            switch (formStatus)
            {
                case FormState.Validating:
                    buttonClose.Enabled = false;
                    buttonCancel.Enabled = true;
                    buttonBrowse.Enabled = false;
                    panelLocation.Enabled = false;
                    buttonValidate.Enabled = false;
                    toolStripStatusLoading.Text = Properties.Resources.msgValidating;
                    toolStripProgressBar.Visible = true;
                    toolStripProgressBar.Value = 0;
                    // In multi-file mode the bar counts files, so it ends at the file count. With
                    // a single file it counts percent, starting at 40 so that the five steps of 10
                    // in DOValidation reach 90.
                    if (MultiFile)
                        toolStripProgressBar.Maximum = m_eddValidators.Count;
                    else
                    {
                        toolStripProgressBar.Maximum = 100; 
                        toolStripProgressBar.Value = 40;
                    }
                    break;
                case FormState.ValidationSucceeded:
                    buttonClose.Enabled = false;
                    buttonCancel.Enabled = true;
                    buttonImport.Enabled = true;
                    buttonBrowse.Enabled = false;
                    panelLocation.Enabled = false;
                    buttonValidate.Enabled = false;
                    toolStripStatusLoading.Text = Properties.Resources.msgValidationSucceed;
                    // Only the single-file path leaves work pending and therefore starts the
                    // rollback countdown; in multi-file mode each file is already committed.
                    if (!MultiFile)
                    {
                        timerShowTimeLeft.Start();
                    }
                    break;
                case FormState.ImportCancelled:
                    toolStripStatusLoading.Text = Properties.Resources.msgErrImportCancelled;
                    break;
                case FormState.ValidationFailed:
                    toolStripStatusLoading.Text = Properties.Resources.msgValidationFailed;
                    break;
                case FormState.ImportSucceeded:
                    if (MultiFile)
                    {
                        toolStripStatusLoading.Text = Properties.Resources.MultiFileImportComplete;
                    }
                    else
                    {
                        toolStripStatusLoading.Text = Properties.Resources.msgImportSuccessfully;
                    }
                    // After a successful import, the Close button (also the form's CancelButton)
                    // returns OK to the caller.
                    buttonClose.DialogResult = DialogResult.OK;
                    buttonImport.Enabled = false;
                    buttonSummary.Visible = MultiFile;
                    break;
                case FormState.ImportFailed:
                    toolStripStatusLoading.Text = Properties.Resources.msgImportFailed;
                    break;
                case FormState.Initial:
                default:
                    break;
            }
            // Preview is available in multi-file mode, where it checks the file on demand, or once
            // a single-file validation has produced data controls.
            buttonPreview.Enabled = MultiFile || m_userControlValidateDataInstances != null;
            m_formStatus = formStatus;
        }

        /// <summary>
        /// Empties the result grid and the per-file logs, so the next run starts with no rows and
        /// no summary data.
        /// </summary>
        private void CleanPreviousValidation()
        {
            m_validationTable.Rows.Clear();
            _validationLogs.Clear();
        }

        /// <summary>
        /// Shows the step text and moves the bar up by 10 unless it is already above 90, so it
        /// never passes 100. From the starting value of 40, five calls give 50, 60, 70, 80 and 90.
        /// </summary>
        private void IncreaseProgressBarBy10(string text)
        {
            toolStripStatusLoading.Text = text;
            
            if (toolStripProgressBar.Value <= 90)
            {
                toolStripProgressBar.Value = toolStripProgressBar.Value + 10;
            }
        }

        /// <summary>
        /// Checks the first file step by step and leaves it pending for Import. The steps are:
        /// file, then format-specific checks, then template, project information and data content.
        /// Because of the &amp;&amp; chaining, a failed step makes every later step skip. Known
        /// exceptions roll back the file, set the failed stage and add a grid row that explains the
        /// failure.
        /// </summary>
        public void DOValidation()
        {
            UpdateForm(FormState.Validating);
            CleanPreviousValidation();

            // Need to do the project validation last as other parts could fail if testing for it earlier...
            var importer = m_eddValidators[0];
            // No automatic answers are set here, unlike the multi-file path, so this single-file
            // run starts with an empty AutoResolutions map.
            importer.AutoResolutions.Clear();
            importer.ProjectCoordinateType = CoreServices.Project.GetCurrentProjectCoordinateType();
            importer.ProjectCoordinateSystemId = CoreServices.Project.GetCurrentProjectCoordinateSystemId();
            importer.ProjectConnectionString = m_projectConnectionString;
            importer.OpenProjectID = m_projectId;
            importer.ImportProjectIntoCurrentProject = true;
            // Detaching before attaching keeps exactly one subscription when the same validator is
            // checked more than once.
            importer.Validated -= EDDValidator_Validated;
            importer.Validated += EDDValidator_Validated;
            ultraGrid.DataSource = m_validationTable;

            bool bOK = false;
            toolStripProgressBar.Maximum = 100; 
            try
            {
                IncreaseProgressBarBy10(Properties.Resources.msgValidating);
                bOK = importer.ValidateSelectedFile();

                IncreaseProgressBarBy10(Properties.Resources.msgValidating);
                // JSON data is checked together with its template file. Excel data is first
                // checked as a pack, and its file integrity is checked only if that passes.
                if (importer.DataFileType == typeof(JsonFileFormat))
                {
                    bOK = bOK && importer.ValidateJsonAndTmplFiles();
                }
                else if (importer.DataFileType == typeof(ExcelFileFormat))
                {
                    bOK = bOK && importer.ValidateEDDPackContent();
                    if (bOK)
                    {
                        bOK = bOK && importer.ValidateExcelFileIntegrity();
                    }
                }

                IncreaseProgressBarBy10(Properties.Resources.msgValidating);
                bOK = bOK && importer.ValidateEDDTemplate();

                IncreaseProgressBarBy10(Properties.Resources.msgValidating);
                if (bOK && importer.ValidateProjectInformation(false))
                {
                    IncreaseProgressBarBy10(Properties.Resources.msgValidating);
                    // Failed data content rolls back and shows the cancelled stage rather than a
                    // failed one. Success leaves the changes pending and starts the countdown
                    // through ValidationSucceeded.
                    if (!importer.ValidateDataContent(SelectedCoordinateSystem, out m_userControlValidateDataInstances))
                    {
                        importer.Rollback();
                        UpdateForm(FormState.ImportCancelled);
                    }
                    else
                    {
                        UpdateForm(FormState.ValidationSucceeded);
                    }
                    toolStripProgressBar.Value = toolStripProgressBar.Maximum;
                }
                else
                {
                    UpdateForm(FormState.ValidationFailed);
                }

            }
            catch (InvalidTemplateVersionException itexc)
            {
                importer.Rollback();
                UpdateForm(FormState.ValidationFailed);
                // Builds the row title from the table named in the exception, and the log text
                // from the missing field names joined with commas.
                string validation = string.Format(Properties.Resources.msgValidationTableN, itexc.TemplateTableName);
                string validationLog = itexc.Message;
                string missingFields = "";
                missingFields = string.Join(",", itexc.MissingFieldNames);
                validationLog = string.Format(Properties.Resources.InvalidTemplateVersion, missingFields, itexc.TemplateTableName);
                AddValidationToGrid(validation, validationLog, Properties.Resources.sign_stop);
                Logger.LogException(itexc, "FormEDDLoader.DOValidate - Import failed at " + DateTime.Now.ToString());
            }
            catch (ParentTableHasRequiredFieldException ex)
            {
                importer.Rollback();
                UpdateForm(FormState.ValidationFailed);
                string validation = string.Format(Properties.Resources.msgValidationTableN, ex.SelectedTableName);
                string validationLog = ex.Message;
                string requiredFields = "";
                requiredFields = string.Join(",", ex.RequiredFieldNames);
                validationLog = string.Format(Properties.Resources.ParentTableHasRequiredFields, ex.ParentTableName, requiredFields);
                AddValidationToGrid(validation, validationLog, Properties.Resources.sign_stop);
                Logger.LogException(ex, "FormEDDLoader.DOValidate - Import failed at " + DateTime.Now.ToString());
            }
            catch (InvalidStationNameFormatException inStationException)
            {
                importer.Rollback();
                UpdateForm(FormState.ValidationFailed);
                AddValidationToGrid(Properties.Resources.msgErrorImportFailed, inStationException.Message, Properties.Resources.sign_stop);
                Logger.LogException(inStationException, "FormEDDLoader.DOValidate - Import failed at " + DateTime.Now.ToString()); 
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                importer.Rollback();
                UpdateForm(FormState.ValidationFailed);
                string errMsg = Properties.Resources.FailedToUpdateDatabase + Environment.NewLine + ex.Message;
                AddValidationToGrid(Properties.Resources.msgErrorImportFailed, errMsg, Properties.Resources.sign_stop);
                Logger.LogException(ex, "FormEDDLoader.DOValidate - Import failed at " + DateTime.Now.ToString());
            }
            catch (Exception ex)
            {
                importer.Rollback();
                UpdateForm(FormState.ValidationFailed);
                string errMsg = ex.Message;
                // An error whose message contains this marker text is shown as the resource
                // message about invalid X and Y values instead of the raw text.
                if (ex.Message.Contains("System.FormatException: 24201"))
                {
                    errMsg = Properties.Resources.msgErrInvalidXandY;
                }
                AddValidationToGrid(Properties.Resources.msgErrValidationFailed, errMsg, Properties.Resources.sign_stop);
                // Releases the data held by the data controls, since this run produced nothing
                // usable.
                ClearMemory();
                Logger.LogException(ex, "FormEDDLoader.DOValidation");
            }
        }


        /// <summary>
        /// Checks each listed file in turn and commits it at once when its data content passes. A
        /// failure in one file rolls back only that file, records an Error log entry and a grid
        /// row, and the loop moves on to the next file. The stage always ends as ImportSucceeded,
        /// and the summary then shows which files were skipped.
        /// </summary>
        public void DoMultiFileImport()
        {
            UpdateForm(FormState.Validating);
            CleanPreviousValidation();

            foreach (var importer in m_eddValidators)
            {
                _currentImporter = importer;

                // Need to do the project validation last as other parts could fail if testing for it earlier...
                importer.ProjectCoordinateType = CoreServices.Project.GetCurrentProjectCoordinateType();
                importer.ProjectCoordinateSystemId = CoreServices.Project.GetCurrentProjectCoordinateSystemId();
                importer.ProjectConnectionString = m_projectConnectionString;
                importer.OpenProjectID = m_projectId;
                importer.ImportProjectIntoCurrentProject = true;
                importer.Validated -= EDDValidator_Validated;
                importer.Validated += EDDValidator_Validated;
                // Each file gets the current duplicate-handling choice before checking, so every
                // file in the run uses the same choice.
                AssignAutoResolution(importer);
                ultraGrid.DataSource = m_validationTable;

                bool bOK = false;
                // The file name without its extension prefixes this file's grid rows so that
                // results from several files can be told apart.
                string fileName = Path.GetFileNameWithoutExtension(importer.SourceFile);
                try
                {
                    bOK = importer.ValidateSelectedFile();
                    if (importer.DataFileType == typeof(JsonFileFormat))
                    {
                        bOK = bOK && importer.ValidateJsonAndTmplFiles();
                    }
                    else if (importer.DataFileType == typeof(ExcelFileFormat))
                    {
                        bOK = bOK && importer.ValidateEDDPackContent();
                        if (bOK)
                        {
                            bOK = bOK && importer.ValidateExcelFileIntegrity();
                        }
                    }
                    bOK = bOK && importer.ValidateEDDTemplate();

                    if (bOK && importer.ValidateProjectInformation(true))
                    {
                        if (!importer.ValidateDataContent(SelectedCoordinateSystem, out m_userControlValidateDataInstances))
                        {
                            importer.Rollback();
                            // The last entry that the Validated handler logged for this file
                            // explains the failure, and is copied into the grid under the file
                            // name.
                            var lastIssue = _validationLogs[importer].Last();
                            AddValidationToGrid(fileName + " - " + lastIssue.ValidationIssue, lastIssue.ValidationLogDescription, Properties.Resources.sign_stop);
                        }
                        else
                        {
                            importer.Commit();
                            // An Ok entry is appended after the commit. This makes it the file's
                            // last entry, which is what the summary counts as imported.
                            _validationLogs[importer].Add(new ValidationLog(ValidationResultType.Ok, Properties.Resources.MultiFileImportFileImported));
                            AddValidationToGrid(fileName, Properties.Resources.MultiFileImportFileImported, Properties.Resources.check);
                        }
                        // Advances the bar by one file only when the project check passed, so
                        // files that fail earlier do not move it.
                        toolStripProgressBar.Value++;
                    }
                }
                catch (InvalidTemplateVersionException itexc)
                {
                    importer.Rollback();

                    string validationLog = itexc.Message;
                    string missingFields = "";
                    missingFields = string.Join(",", itexc.MissingFieldNames);
                    validationLog = string.Format(Properties.Resources.InvalidTemplateVersion, missingFields, itexc.TemplateTableName);
                    // Exceptions are logged as Error entries, so that the summary counts the file
                    // as skipped and lists the reason.
                    AddValidationLog(importer, new ValidationLog(ValidationResultType.Error, validationLog));
                    AddValidationToGrid(fileName, validationLog, Properties.Resources.sign_stop);
                    Logger.LogException(itexc, "FormEDDLoader.DOValidate - Import failed at " + DateTime.Now.ToString());
                }
                catch (ParentTableHasRequiredFieldException ex)
                {
                    importer.Rollback();

                    string validationLog = ex.Message;
                    string requiredFields = "";
                    requiredFields = string.Join(",", ex.RequiredFieldNames);
                    validationLog = string.Format(Properties.Resources.ParentTableHasRequiredFields, ex.ParentTableName, requiredFields);
                    AddValidationLog(importer, new ValidationLog(ValidationResultType.Error, validationLog));
                    AddValidationToGrid(fileName, validationLog, Properties.Resources.sign_stop);
                    Logger.LogException(ex, "FormEDDLoader.DOValidate - Import failed at " + DateTime.Now.ToString());
                }
                catch (InvalidStationNameFormatException inStationException)
                {
                    importer.Rollback();
                    AddValidationLog(importer, new ValidationLog(ValidationResultType.Error, inStationException.Message));
                    AddValidationToGrid(fileName, inStationException.Message, Properties.Resources.sign_stop);
                    Logger.LogException(inStationException, "FormEDDLoader.DOValidate - Import failed at " + DateTime.Now.ToString());
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    importer.Rollback();
                    string errMsg = Properties.Resources.FailedToUpdateDatabase + Environment.NewLine + ex.Message;
                    AddValidationLog(importer, new ValidationLog(ValidationResultType.Error, errMsg));
                    AddValidationToGrid(fileName, errMsg, Properties.Resources.sign_stop);
                    Logger.LogException(ex, "FormEDDLoader.DOValidate - Import failed at " + DateTime.Now.ToString());
                }
                catch (Exception ex)
                {
                    importer.Rollback();
                    string errMsg = ex.Message;
                    if (ex.Message.Contains("System.FormatException: 24201"))
                    {
                        errMsg = Properties.Resources.msgErrInvalidXandY;
                    }
                    AddValidationLog(importer, new ValidationLog(ValidationResultType.Error, errMsg));
                    AddValidationToGrid(fileName, errMsg, Properties.Resources.sign_stop);
                    ClearMemory();
                    Logger.LogException(ex, "FormEDDLoader.DOValidation");
                }
            }
            UpdateForm(FormState.ImportSucceeded);
        }

        /// <summary>
        /// Clears each data control from the last validation; when no validation has produced
        /// controls yet, it does nothing.
        /// </summary>
        private void ClearMemory()
        {
            if (m_userControlValidateDataInstances == null)
            {
                return;
            }
            foreach (var validateDataTypeInstance in m_userControlValidateDataInstances)
            {
                validateDataTypeInstance.Clear();
            }
        }

        /// <summary>
        /// Adds an entry to the file's log list, creating the list on the file's first entry so
        /// that later reads by key find it.
        /// </summary>
        private void AddValidationLog(EDDValidator importer, ValidationLog log)
        {
            if (!_validationLogs.ContainsKey(importer))
            {
                _validationLogs.Add(importer, new List<ValidationLog>());
            }
            _validationLogs[importer].Add(log);
        }
        #endregion

        #region Designer

        /// <summary>
        /// Designer-created controls. The components container owns the tooltip and the timer and
        /// disposes them with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Panel panelGrid;
        private Panel panelBotton;
        private Button buttonHelp;
        private Button buttonCancel;
        private Button buttonImport;
        private Panel panel1StatusBar;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLoading;
        private ToolStripProgressBar toolStripProgressBar;
        private UltraGrid ultraGrid;
        private Panel panelEddFile;
        private Button buttonBrowse;
        private Label labelEDDFile;
        private ToolTip toolTip;
        private Button buttonPreview;
        private Button buttonClose;
        private ToolStripStatusLabel toolStripStatusLabelTimer;
        private Timer timerShowTimeLeft;
        private ToolStripStatusLabel toolStripStatusLabelTime;
        private ProjectionSelector projectionSelector;
        private Panel panelLocation;
        private RadioButton radioButtonProject;
        private Label label1;
        private RadioButton radioButtonLatLong;
        private RadioButton radioButtonOther;
        private Button buttonValidate;
        private Button buttonRemove;
        private ListBox listBoxFiles;
        private Panel panelMultiFile;
        private ComboBox comboBoxDuplicates;
        private Label label2;
        private Splitter splitterFiles;
        private Button buttonSummary;

        /// <summary>
        /// Disposes the designer's component container when the form is disposed explicitly, then
        /// lets the base Form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places every control, with text and layout read from the form's resources.
        /// It wires the click, timer, layout and closing handlers, makes the project radio button
        /// the default location choice, and sets Close as the form's CancelButton so that Escape
        /// closes the form. Layout is suspended during setup and resumed at the end so that it runs
        /// once.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEDDLoader));
            this.panelGrid = new Panel();
            this.ultraGrid = new UltraGrid();
            this.panelMultiFile = new Panel();
            this.comboBoxDuplicates = new ComboBox();
            this.label2 = new Label();
            this.panelBotton = new Panel();
            this.buttonSummary = new Button();
            this.buttonValidate = new Button();
            this.buttonClose = new Button();
            this.buttonPreview = new Button();
            this.buttonHelp = new Button();
            this.buttonCancel = new Button();
            this.buttonImport = new Button();
            this.panel1StatusBar = new Panel();
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLoading = new ToolStripStatusLabel();
            this.toolStripStatusLabelTimer = new ToolStripStatusLabel();
            this.toolStripStatusLabelTime = new ToolStripStatusLabel();
            this.toolStripProgressBar = new ToolStripProgressBar();
            this.panelEddFile = new Panel();
            this.buttonRemove = new Button();
            this.listBoxFiles = new ListBox();
            this.buttonBrowse = new Button();
            this.labelEDDFile = new Label();
            this.toolTip = new ToolTip(this.components);
            this.timerShowTimeLeft = new Timer(this.components);
            this.panelLocation = new Panel();
            this.radioButtonOther = new RadioButton();
            this.radioButtonLatLong = new RadioButton();
            this.radioButtonProject = new RadioButton();
            this.label1 = new Label();
            this.projectionSelector = new ProjectionSelector();
            this.splitterFiles = new Splitter();
            this.panelGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
            this.panelMultiFile.SuspendLayout();
            this.panelBotton.SuspendLayout();
            this.panel1StatusBar.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panelEddFile.SuspendLayout();
            this.panelLocation.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelGrid
            // 
            this.panelGrid.Controls.Add(this.ultraGrid);
            this.panelGrid.Controls.Add(this.panelMultiFile);
            resources.ApplyResources(this.panelGrid, "panelGrid");
            this.panelGrid.Name = "panelGrid";
            // 
            // ultraGrid
            // 
            resources.ApplyResources(this.ultraGrid, "ultraGrid");
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.InitializeLayout += new InitializeLayoutEventHandler(this.UltraGrid_InitializeLayout);
            // 
            // panelMultiFile
            // 
            this.panelMultiFile.Controls.Add(this.comboBoxDuplicates);
            this.panelMultiFile.Controls.Add(this.label2);
            resources.ApplyResources(this.panelMultiFile, "panelMultiFile");
            this.panelMultiFile.Name = "panelMultiFile";
            // 
            // comboBoxDuplicates
            // 
            this.comboBoxDuplicates.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxDuplicates.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxDuplicates, "comboBoxDuplicates");
            this.comboBoxDuplicates.Name = "comboBoxDuplicates";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panelBotton
            // 
            this.panelBotton.Controls.Add(this.buttonSummary);
            this.panelBotton.Controls.Add(this.buttonValidate);
            this.panelBotton.Controls.Add(this.buttonClose);
            this.panelBotton.Controls.Add(this.buttonPreview);
            this.panelBotton.Controls.Add(this.buttonHelp);
            this.panelBotton.Controls.Add(this.buttonCancel);
            this.panelBotton.Controls.Add(this.buttonImport);
            resources.ApplyResources(this.panelBotton, "panelBotton");
            this.panelBotton.Name = "panelBotton";
            // 
            // buttonSummary
            // 
            resources.ApplyResources(this.buttonSummary, "buttonSummary");
            this.buttonSummary.Name = "buttonSummary";
            this.buttonSummary.UseVisualStyleBackColor = true;
            this.buttonSummary.Click += new EventHandler(this.ButtonSummary_Click);
            // 
            // buttonValidate
            // 
            resources.ApplyResources(this.buttonValidate, "buttonValidate");
            this.buttonValidate.Name = "buttonValidate";
            this.buttonValidate.UseVisualStyleBackColor = true;
            this.buttonValidate.Click += new EventHandler(this.ButtonValidate_Click);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // buttonPreview
            // 
            resources.ApplyResources(this.buttonPreview, "buttonPreview");
            this.buttonPreview.Name = "buttonPreview";
            this.buttonPreview.UseVisualStyleBackColor = true;
            this.buttonPreview.Click += new EventHandler(this.ButtonPreview_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new EventHandler(this.ButtonHelp_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.ButtonCancel_Click);
            // 
            // buttonImport
            // 
            resources.ApplyResources(this.buttonImport, "buttonImport");
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.UseVisualStyleBackColor = true;
            this.buttonImport.Click += new EventHandler(this.ButtonImport_Click);
            // 
            // panel1StatusBar
            // 
            this.panel1StatusBar.Controls.Add(this.statusStrip1);
            resources.ApplyResources(this.panel1StatusBar, "panel1StatusBar");
            this.panel1StatusBar.Name = "panel1StatusBar";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripStatusLoading,
                this.toolStripStatusLabelTimer,
                this.toolStripStatusLabelTime,
                this.toolStripProgressBar});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripStatusLoading
            // 
            this.toolStripStatusLoading.Name = "toolStripStatusLoading";
            resources.ApplyResources(this.toolStripStatusLoading, "toolStripStatusLoading");
            this.toolStripStatusLoading.Spring = true;
            // 
            // toolStripStatusLabelTimer
            // 
            this.toolStripStatusLabelTimer.Name = "toolStripStatusLabelTimer";
            resources.ApplyResources(this.toolStripStatusLabelTimer, "toolStripStatusLabelTimer");
            // 
            // toolStripStatusLabelTime
            // 
            this.toolStripStatusLabelTime.Name = "toolStripStatusLabelTime";
            resources.ApplyResources(this.toolStripStatusLabelTime, "toolStripStatusLabelTime");
            // 
            // toolStripProgressBar
            // 
            this.toolStripProgressBar.Name = "toolStripProgressBar";
            resources.ApplyResources(this.toolStripProgressBar, "toolStripProgressBar");
            this.toolStripProgressBar.Value = 40;
            // 
            // panelEddFile
            // 
            this.panelEddFile.Controls.Add(this.buttonRemove);
            this.panelEddFile.Controls.Add(this.listBoxFiles);
            this.panelEddFile.Controls.Add(this.buttonBrowse);
            this.panelEddFile.Controls.Add(this.labelEDDFile);
            resources.ApplyResources(this.panelEddFile, "panelEddFile");
            this.panelEddFile.Name = "panelEddFile";
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Image = Properties.Resources.delete_16;
            this.buttonRemove.Name = "buttonRemove";
            this.toolTip.SetToolTip(this.buttonRemove, resources.GetString("buttonRemove.ToolTip"));
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new EventHandler(this.ButtonRemove_Click);
            // 
            // listBoxFiles
            // 
            resources.ApplyResources(this.listBoxFiles, "listBoxFiles");
            this.listBoxFiles.FormattingEnabled = true;
            this.listBoxFiles.Name = "listBoxFiles";
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Image = Properties.Resources.folder_document;
            this.buttonBrowse.Name = "buttonBrowse";
            this.toolTip.SetToolTip(this.buttonBrowse, resources.GetString("buttonBrowse.ToolTip"));
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new EventHandler(this.ButtonBrowse_Click);
            // 
            // labelEDDFile
            // 
            resources.ApplyResources(this.labelEDDFile, "labelEDDFile");
            this.labelEDDFile.Name = "labelEDDFile";
            // 
            // timerShowTimeLeft
            // 
            this.timerShowTimeLeft.Tick += new EventHandler(this.TimerShowTimeLeft_Tick);
            // 
            // panelLocation
            // 
            this.panelLocation.Controls.Add(this.radioButtonOther);
            this.panelLocation.Controls.Add(this.radioButtonLatLong);
            this.panelLocation.Controls.Add(this.radioButtonProject);
            this.panelLocation.Controls.Add(this.label1);
            this.panelLocation.Controls.Add(this.projectionSelector);
            resources.ApplyResources(this.panelLocation, "panelLocation");
            this.panelLocation.Name = "panelLocation";
            // 
            // radioButtonOther
            // 
            resources.ApplyResources(this.radioButtonOther, "radioButtonOther");
            this.radioButtonOther.Name = "radioButtonOther";
            this.radioButtonOther.UseVisualStyleBackColor = true;
            this.radioButtonOther.CheckedChanged += new EventHandler(this.RadioButtonOther_CheckedChanged);
            // 
            // radioButtonLatLong
            // 
            resources.ApplyResources(this.radioButtonLatLong, "radioButtonLatLong");
            this.radioButtonLatLong.Name = "radioButtonLatLong";
            this.radioButtonLatLong.TabStop = true;
            this.radioButtonLatLong.UseVisualStyleBackColor = true;
            // 
            // radioButtonProject
            // 
            resources.ApplyResources(this.radioButtonProject, "radioButtonProject");
            this.radioButtonProject.Checked = true;
            this.radioButtonProject.Name = "radioButtonProject";
            this.radioButtonProject.TabStop = true;
            this.radioButtonProject.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // projectionSelector
            // 
            resources.ApplyResources(this.projectionSelector, "projectionSelector");
            this.projectionSelector.EnableLocalOption = true;
            this.projectionSelector.Name = "projectionSelector";
            // 
            // splitterFiles
            // 
            resources.ApplyResources(this.splitterFiles, "splitterFiles");
            this.splitterFiles.Name = "splitterFiles";
            this.splitterFiles.TabStop = false;
            // 
            // FormEDDLoader
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.Controls.Add(this.panelGrid);
            this.Controls.Add(this.panelLocation);
            this.Controls.Add(this.panelBotton);
            this.Controls.Add(this.panel1StatusBar);
            this.Controls.Add(this.splitterFiles);
            this.Controls.Add(this.panelEddFile);
            this.Name = "FormEDDLoader";
            this.FormClosing += new FormClosingEventHandler(this.FormEDDLoader_FormClosing);
            this.panelGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            this.panelMultiFile.ResumeLayout(false);
            this.panelMultiFile.PerformLayout();
            this.panelBotton.ResumeLayout(false);
            this.panel1StatusBar.ResumeLayout(false);
            this.panel1StatusBar.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panelEddFile.ResumeLayout(false);
            this.panelEddFile.PerformLayout();
            this.panelLocation.ResumeLayout(false);
            this.panelLocation.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
