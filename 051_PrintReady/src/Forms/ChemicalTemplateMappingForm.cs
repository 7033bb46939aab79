/*
 * Lets the user choose an Excel template and its data and chart sheets, then copies the template
 * to a temporary file and fills that copy from the query table on a BackgroundWorker. Template
 * paths come from the constructor's folder scan or from the browse dialog, and are kept in
 * templateFiles under the text shown in the combo box. Choosing a template reads its sheet names
 * into both sheet boxes, and OK is enabled only when all three boxes have a selection.
 * ButtonOK_Click sets the column-name fields and m_tempFilePath before it starts the worker,
 * because DoWork reads them from the worker thread. On success the completed handler sets
 * DialogResult to OK, and CreatedTempExcelFile then gives the filled copy.
 */
using Infragistics.Win.UltraWinDataSource;
using PrintReady.Properties;
using PrintReady.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using System.ComponentModel;

namespace PrintReady.Forms
{
    public partial class ChemicalTemplateMappingForm : Form
    {
        /// <summary>
        /// Null until OK is first clicked. The path is set before the in-use check and before the
        /// copy, so after a refused click it names a file that was never written.
        /// </summary>
        public string CreatedTempExcelFile
        {
            get
            {
                return m_tempFilePath;
            }
        }

        /// <summary>
        /// Keyed by the text shown in comboBoxTemplates: the file name, or the full path when that
        /// name is already listed. ButtonOK_Click and the sheet lookup find the full path through
        /// that text.
        /// </summary>
        private Dictionary<string, string> templateFiles = new Dictionary<string, string>();
        /// <summary>
        /// Filled by ButtonOK_Click just before the worker starts, and only read by
        /// BackgroundWorker_DoWork while it runs.
        /// </summary>
        private string xAxisColumn = null;
        private string yAxisColumn = null;
        private string seriesGroupingColumn = null;
        private string chartGroupingColumn = null;
        private bool useMultipleDataSheets = false;
        private string dataSheetName = null;
        private string chartSheetName = null;
        private string nondetectColumn = null;

        /// <summary>
        /// Source rows passed to SheetUtil.MakeSheets and to the non-detect resizing step.
        /// </summary>
        private DataTable m_queryTable = null;
        private DataTable m_parametersTable = null;

        /// <summary>
        /// An empty value is replaced with the system temp path on the first OK click.
        /// </summary>
        private string m_tempFolderPath = null;
        private Placeholder[] m_chartPlaceholders = null;

        private string m_tempFilePath = null;

        /// <summary>
        /// A new worker is created on every OK click. Stays null until then, which is why
        /// buttonCancel_Click checks it.
        /// </summary>
        private BackgroundWorker bgWorker;

        /// <summary>
        /// The "*.xls?" pattern picks up Excel extensions such as .xlsx and .xlsm. Files in one
        /// folder have unique names, so keying by file name cannot collide here.
        /// </summary>
        public ChemicalTemplateMappingForm(DataTable queryTable, string templateFolderPath = "", string tempFolderPath = "", Placeholder[] chartPlaceholders = null, bool hasNondetectColumn = false)
        {
            InitializeComponent();
            
            m_queryTable = queryTable;
            m_tempFolderPath = tempFolderPath;
            m_chartPlaceholders = chartPlaceholders;

            if (!string.IsNullOrEmpty(templateFolderPath) && Directory.Exists(templateFolderPath))
            {
                foreach (string templateFile in Directory.GetFiles(templateFolderPath, "*.xls?"))
                {
                    templateFiles.Add(Path.GetFileName(templateFile), templateFile);
                    comboBoxTemplates.Items.Add(Path.GetFileName(templateFile));
                }
            }
        }

        /// <summary>
        /// An exception thrown in DoWork arrives here as e.Error. Both a failure and a cancel
        /// re-enable the controls so the user can try again. Only success sets DialogResult, which
        /// closes the modal form.
        /// </summary>
        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled || e.Error != null)
            {
                ToggleControls(true);
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// The designer sets Maximum to 1000, so ProgressPercentage is read on that scale. Stepping
        /// Value down one and back up leaves it where it was. The &gt; 0 guard keeps Value from
        /// going below the minimum of 0. Examples: 1200 is clamped to 1000, then 999, then 1000; 0
        /// ends at 1.
        /// </summary>
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null)
                toolStripStatusLabel.Text = e.UserState as string;

            if (e.ProgressPercentage > toolStripProgressBar.Maximum)
            {
                toolStripProgressBar.Value = toolStripProgressBar.Maximum;
                toolStripProgressBar.Value -= 1;
                toolStripProgressBar.Value += 1;
            }
            else
            {
                toolStripProgressBar.Value = e.ProgressPercentage;
                if (e.ProgressPercentage > 0)
                {
                    toolStripProgressBar.Value -= 1;
                }
                toolStripProgressBar.Value += 1;
            }
        }

        /// <summary>
        /// Three ways to finish. If MakeSheets returns null, or AddSheets returns false, or the
        /// non-detect resize fails, e.Cancel is set. The failure cases also report progress with a
        /// single space, which blanks the status label. The non-detect step runs only when the
        /// checkbox filled nondetectColumn.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PrintReadySheet[] pr_sheets = SheetUtil.MakeSheets(m_tempFilePath, dataSheetName, chartSheetName, m_queryTable, xAxisColumn, seriesGroupingColumn, yAxisColumn, chartGroupingColumn, useMultipleDataSheets, m_chartPlaceholders, sender as BackgroundWorker);

            if (pr_sheets == null)
            {
                e.Cancel = true;
                return;
            }

            if (SheetUtil.AddSheets(m_tempFilePath, pr_sheets, sender as BackgroundWorker))
            {
                if (!string.IsNullOrEmpty(nondetectColumn))
                {
                    AquaChemUtil aquaChemUtil = new AquaChemUtil(m_tempFilePath, pr_sheets, chartGroupingColumn, xAxisColumn, seriesGroupingColumn, nondetectColumn);
                    if (aquaChemUtil.ResizeAllNondetectPoints(m_queryTable, bgWorker))
                        return;
                    else
                    {
                        e.Cancel = true;
                        bgWorker.ReportProgress(0, " ");
                    }
                }
                else
                    return;
            }
            else
            {
                e.Cancel = true;
                bgWorker.ReportProgress(0, " ");
            }
        }

        /// <summary>
        /// With no templates found in the folder, the browse dialog opens straight away.
        /// ToggleControls(true) then sets the enabled state and hides the progress items.
        /// </summary>
        private void TemplateMappingForm_Shown(object sender, EventArgs e)
        {
            if (comboBoxTemplates.Items.Count <= 0)
                ButtonBrowse_Click(buttonBrowse, new EventArgs());
            ToggleControls(true);
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // The designer gives buttonOK DialogResult.OK, which would close the form on this
            // click. Resetting it keeps the form open until the worker completes.
            this.DialogResult = DialogResult.None;
            // The selected text is the templateFiles key, so this gives the full path.
            string templateFile = templateFiles[comboBoxTemplates.SelectedItem.ToString()];
            // The column names are fixed, not chosen by the user. They are passed on to SheetUtil
            // and AquaChemUtil.
            xAxisColumn = "Sample Date";
            yAxisColumn = "Value";
            seriesGroupingColumn = "Parameter";
            useMultipleDataSheets = false;
            dataSheetName = comboBoxDataSheet.Text;
            chartSheetName = comboBoxChartSheet.Text;
            chartGroupingColumn = "Station";
            
            if (checkBoxNonDetect.Checked)
                nondetectColumn = "Non-detect";
            else
                nondetectColumn = null;

            if (string.IsNullOrEmpty(m_tempFolderPath))
                m_tempFolderPath = Path.GetTempPath();

            // The random part keeps repeated runs from clashing. For example, "Report.xlsx" with
            // random "k2f4q1zb.3mx" gives "Reportk2f4q1zb.3mx.xlsx".
            m_tempFilePath = Path.Combine(m_tempFolderPath, Path.GetFileNameWithoutExtension(templateFile) + Path.GetRandomFileName() + Path.GetExtension(templateFile));

            // IsFileInUse has already shown the warning. The form stays open with its controls
            // unchanged.
            if (IsFileInUse(templateFile))
            {
                return; // do not copy the template file, exit this event handler, and remain on this form.
            }

            // Overwrite is allowed.
            File.Copy(templateFile, m_tempFilePath, true);

            // Controls are disabled before the worker starts, so the chosen settings cannot change
            // mid-run.
            ToggleControls(false);

            bgWorker = new BackgroundWorker();
            bgWorker.WorkerReportsProgress = true;
            bgWorker.WorkerSupportsCancellation = true;
            bgWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
            bgWorker.ProgressChanged += new ProgressChangedEventHandler(BackgroundWorker_ProgressChanged);
            bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorker_RunWorkerCompleted);
            bgWorker.RunWorkerAsync();
        }

        /// <summary>
        /// buttonCancel carries DialogResult.Cancel and is the form's CancelButton. While the
        /// worker is busy, cancellation is requested and the result is reset, so the form stays
        /// open until RunWorkerCompleted. Otherwise the click closes the form.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (bgWorker != null)
            {
                if (bgWorker.IsBusy)
                {
                    bgWorker.CancelAsync();
                    this.DialogResult = DialogResult.None;
                }
            }
        }

        /// <summary>
        /// Browsing to a file that is already listed selects its existing entry. A new file is
        /// keyed by its file name, or by its full path when a different file already uses that
        /// name. Selecting the new entry raises comboBoxTemplates_SelectedIndexChanged, which loads
        /// the sheet names.
        /// </summary>
        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog browseDialog = new OpenFileDialog();
            browseDialog.Title = Resources.SelectExcelTemplate;
            browseDialog.Multiselect = false;
            browseDialog.DefaultExt = "xlsx";
            browseDialog.Filter = Resources.ExcelFilter;
            browseDialog.FileOk += new System.ComponentModel.CancelEventHandler(browse_FileOk);
            DialogResult result = browseDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                if (templateFiles.ContainsValue(browseDialog.FileName))
                {
                    comboBoxTemplates.SelectedIndex = comboBoxTemplates.Items.IndexOf(templateFiles.First(kv => kv.Value == browseDialog.FileName).Key);
                }
                else
                {
                    string templateKey = Path.GetFileName(browseDialog.FileName);
                    if (templateFiles.ContainsKey(templateKey))
                        templateKey = browseDialog.FileName;
                    templateFiles.Add(templateKey, browseDialog.FileName);
                    comboBoxTemplates.Items.Add(templateKey);
                    comboBoxTemplates.SelectedIndex = comboBoxTemplates.Items.Count - 1;
                }
            }
        }

        // click OKay on the file dialog, and this executes. We check if the file is locked (stop the form from continuing) here.
        private static void browse_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            OpenFileDialog senderForm = (OpenFileDialog)sender;

            // A missing file is left to the dialog's own handling.
            if (!File.Exists(senderForm.FileName))
            {
                return;
            }

            // Cancelling the FileOk event keeps the dialog open so another file can be picked.
            if (IsFileInUse(senderForm.FileName))
            {
                e.Cancel = true; //stop click handled so the DialogResult is not returned
                return;
            }
        }


        /// <summary>
        /// Opening with FileShare.None fails if any other handle is open. Any IOException,
        /// including a missing file, counts as in use and shows the warning here, so callers only
        /// need to return.
        /// </summary>
        private static bool IsFileInUse(string filePath)
        {
            try
            {
                using (FileStream openFile = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    openFile.Close();
                }

                return false;
            }
            catch (IOException)
            {
                var result = MessageBox.Show("The file selected is currently in use. Close the file and try again or choose a different file.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return true;
            }
        }

        /// <summary>
        /// Shared by both sheet boxes, so a change in either one re-checks the OK button.
        /// </summary>
        private void requiredComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetOKButtonEnabledStatus();
        }

        /// <summary>
        /// Both sheet lists are rebuilt on each template change. If the file is in use they are
        /// left empty, so OK cannot be enabled. While filling, a name containing "Data" is
        /// preselected as the data sheet, and one containing "Time" or "Chart" as the chart sheet.
        /// The last match wins and the test is case-sensitive. For example, sheets "Data", "Chart"
        /// and "Time Series" give data "Data" and chart "Time Series".
        /// </summary>
        private void comboBoxTemplates_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetOKButtonEnabledStatus();
            // fill in the chart and data sheet combo boxes
            comboBoxChartSheet.Enabled = true;
            comboBoxChartSheet.Items.Clear();
            comboBoxDataSheet.Enabled = true;
            comboBoxDataSheet.Items.Clear();

            if (IsFileInUse(templateFiles[comboBoxTemplates.SelectedItem.ToString()]))
            {
                return;// File is in use, DO NOT continue
            }

            try
            {
                using (SpreadsheetDocument package = SpreadsheetDocument.Open(templateFiles[comboBoxTemplates.SelectedItem.ToString()], false))//open the template read-only
                {
                    DocumentFormat.OpenXml.Spreadsheet.Sheets sheets = package.WorkbookPart.Workbook.Sheets;
                    foreach (DocumentFormat.OpenXml.Spreadsheet.Sheet sheet in sheets)
                    {
                        comboBoxDataSheet.Items.Add(sheet.Name.Value);
                        if (sheet.Name.Value.Contains("Data"))
                            comboBoxDataSheet.SelectedIndex = comboBoxDataSheet.Items.IndexOf(sheet.Name.Value);
                        comboBoxChartSheet.Items.Add(sheet.Name.Value);
                        if (sheet.Name.Value.Contains("Time") || sheet.Name.Value.Contains("Chart"))
                            comboBoxChartSheet.SelectedIndex = comboBoxChartSheet.Items.IndexOf(sheet.Name.Value);
                    }
                }
            }
            catch (Exception)
            {
                // Any failure to read the package lands here, so the sheet lists stay as far as
                // they were filled.
                MessageBox.Show("The selected template could not be opened as an Open XML workbook. Choose a different file.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void SetOKButtonEnabledStatus()
        {
            // Each of the three boxes needs a selection, meaning SelectedIndex is 0 or more.
            this.buttonOK.Enabled = (this.comboBoxTemplates.SelectedIndex >= 0 && this.comboBoxDataSheet.SelectedIndex >= 0 && this.comboBoxChartSheet.SelectedIndex >= 0);
        }

        /// <summary>
        /// The sheet boxes can be enabled only once a template is selected. The progress bar and
        /// status label are visible only while the controls are disabled, that is, while the worker
        /// runs.
        /// </summary>
        private void ToggleControls(bool enabledValue)
        {
            this.comboBoxTemplates.Enabled = enabledValue;
            if (comboBoxTemplates.SelectedIndex >= 0)
            {
                this.comboBoxChartSheet.Enabled = enabledValue;
                this.comboBoxDataSheet.Enabled = enabledValue;
            }
            else
            {
                this.comboBoxChartSheet.Enabled = false;
                this.comboBoxDataSheet.Enabled = false;
            }
            this.buttonBrowse.Enabled = enabledValue;
            if (enabledValue)
                SetOKButtonEnabledStatus();
            else
                this.buttonOK.Enabled = false;
            this.toolStripProgressBar.Visible = !enabledValue;
            this.toolStripStatusLabel.Visible = !enabledValue;

        }
    }
}
