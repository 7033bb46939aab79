/*
 * Walks the user through picking a spreadsheet template, matching its data and chart sheets to
 * columns of a query table, and then exporting into a copy of that template. The constructor lists
 * templates from a folder, the Shown handler fills the axis and grouping combos by column type,
 * and picking a template reads its sheet names. OK copies the template to a temp file and starts a
 * BackgroundWorker whose DoWork fills that copy through SheetUtil. RunWorkerCompleted closes the
 * dialog with OK only on success; otherwise the controls are re-enabled. The caller then reads
 * CreatedTempExcelFile.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using PrintReady.Properties;
using PrintReady.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace PrintReady.Forms
{
    public class TemplateMappingForm : Form
    {
        #region Fields

        /// <summary>
        /// Maps combo-box display text to full template path; the key is the file name, or the full
        /// path when that name is already taken.
        /// </summary>
        private Dictionary<string, string> m_templateFiles = new Dictionary<string, string>();
        private string m_xAxisColumn = null;
        private string m_yAxisColumn = null;
        private string m_seriesGroupingColumn = null;
        private string m_chartGroupingColumn = null;
        private bool m_useMultipleDataSheets = false;
        private string m_dataSheetName = null;
        private string m_chartSheetName = null;
        private string m_nondetectColumn = null;
        /// <summary>
        /// Set per selected template by ComboBoxTemplates_SelectedIndexChanged; true sends DoWork
        /// down the MakeSingleChartSheets path and keeps the multiple-data-sheets option disabled.
        /// </summary>
        private bool m_zalnevex2013Template = false;
        /// <summary>
        /// Source rows for the export; must be non-null before the form is shown, because
        /// TemplateMappingForm_Shown walks its columns.
        /// </summary>
        private DataTable m_queryTable = null;
        private string m_tempFolderPath = null;
        /// <summary>
        /// Passed only to SheetUtil.MakeSheets; the single-chart path does not use it.
        /// </summary>
        private Placeholder[] m_chartPlaceholders = null;
        /// <summary>
        /// Path of the template copy that the worker writes into; it is built in ButtonOK_Click, so
        /// the template file itself is never modified.
        /// </summary>
        private string m_tempFilePath = null;
        /// <summary>
        /// Created anew on each OK click; DoWork uses it both through sender and directly for
        /// progress reports.
        /// </summary>
        private BackgroundWorker m_backgroundWorker;
        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBoxTemplateSelection;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMappings;
        private System.Windows.Forms.GroupBox groupBoxRequired;
        private System.Windows.Forms.Label labelValue;
        private System.Windows.Forms.ComboBox comboBoxYAxisData;
        private System.Windows.Forms.Label labelTime;
        private System.Windows.Forms.ComboBox comboBoxXAxisData;
        private System.Windows.Forms.Label labelSeriesGrouping;
        private System.Windows.Forms.ComboBox comboBoxSeriesGrouping;
        private System.Windows.Forms.GroupBox groupBoxOptional;
        private System.Windows.Forms.CheckBox checkBoxMultipleDataSheets;
        private System.Windows.Forms.ComboBox comboBoxChartGrouping;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Label labelData;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.ComboBox comboBoxDataSheet;
        private System.Windows.Forms.ComboBox comboBoxChartSheet;
        private System.Windows.Forms.Label labelChart;
        private System.Windows.Forms.ComboBox comboBoxTemplates;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar;
        private System.Windows.Forms.CheckBox checkBoxGrouping;

        /// <summary>
        /// Meaningful only after the dialog returns OK; before ButtonOK_Click it is null.
        /// </summary>
        public string CreatedTempExcelFile
        {
            get { return m_tempFilePath; }
        }

        public TemplateMappingForm(
            DataTable queryTable,
            string templateFolderPath = "",
            string tempFolderPath = "",
            Placeholder[] chartPlaceholders = null,
            bool hasNondetectColumn = false)
        {
            InitializeComponent();
            m_queryTable = queryTable;
            m_tempFolderPath = tempFolderPath;
            m_chartPlaceholders = chartPlaceholders;

            // An empty or missing folder leaves the list empty, which makes
            // TemplateMappingForm_Shown open the browse dialog.
            if (!string.IsNullOrEmpty(templateFolderPath) && Directory.Exists(templateFolderPath))
            {
                foreach (string file in Directory.GetFiles(templateFolderPath, "*.xls?"))
                {
                    // Keys are the text shown in the combo box: the file name, or the full path
                    // when that name is already listed (see ButtonBrowse_Click), so every lookup goes
                    // through SelectedItem.ToString().
                    m_templateFiles.Add(Path.GetFileName(file), file);
                    comboBoxTemplates.Items.Add(Path.GetFileName(file));
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread. Error is checked before Cancelled because DoWork sets e.Cancel
        /// and then rethrows, so a failure carries both. Only success sets DialogResult, which
        /// closes the modal form.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                string error = Resources.ExportError + Environment.NewLine + e.Error.Message;
                MessageBox.Show(error, Resources.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ToggleControls(true);
            }
            else if (e.Cancelled)
            {
                ToggleControls(true);
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Only a string UserState changes the label; any other object becomes null through the
            // as cast.
            if (e.UserState != null) toolStripStatusLabel.Text = e.UserState as string;

            // This is a hack to get the progress bar to animate to the value instead of jumping to it
            if (e.ProgressPercentage > toolStripProgressBar.Maximum)
            {
                // Values above Maximum (1000, set in InitializeComponent) are clamped. For
                // example, 1500 sets 1000, then 999, then 1000.
                toolStripProgressBar.Value = toolStripProgressBar.Maximum;
                toolStripProgressBar.Value -= 1;
                toolStripProgressBar.Value += 1;
            }
            else
            {
                // Example: 500 sets 500, then 499, then 500. A report of 0 skips the decrement and
                // leaves the bar at 1.
                toolStripProgressBar.Value = e.ProgressPercentage;
                if (e.ProgressPercentage > 0) toolStripProgressBar.Value -= 1;
                toolStripProgressBar.Value += 1;
            }
        }

        /// <summary>
        /// Runs on the worker thread, so it reads only the fields captured in ButtonOK_Click and
        /// does not touch controls. Returning without setting e.Cancel is the only way to signal
        /// success.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                PrintReadySheet[] sheets = null;
                if (m_zalnevex2013Template)
                {
                    sheets = SheetUtil.MakeSingleChartSheets(
                        m_tempFilePath,
                        m_dataSheetName,
                        m_chartSheetName,
                        m_queryTable,
                        m_chartGroupingColumn,
                        m_xAxisColumn,
                        m_seriesGroupingColumn,
                        m_yAxisColumn);
                    // A null result means no sheets could be built; cancelling leaves the dialog
                    // open with controls restored.
                    if (sheets == null)
                    {
                        e.Cancel = true;
                        return;
                    }
                    SheetUtil.AddSingleChartSheets(m_tempFilePath, sheets);
                    return;
                }
                else
                {
                    sheets = SheetUtil.MakeSheets(
                        m_tempFilePath,
                        m_dataSheetName,
                        m_chartSheetName,
                        m_queryTable,
                        m_xAxisColumn,
                        m_seriesGroupingColumn,
                        m_yAxisColumn,
                        m_chartGroupingColumn,
                        m_useMultipleDataSheets,
                        m_chartPlaceholders,
                        sender as BackgroundWorker);
                    if (sheets == null)
                    {
                        e.Cancel = true;
                        return;
                    }
                    // A false result from AddSheets falls through to the e.Cancel below. So does a
                    // false result from the nondetect resize.
                    if (SheetUtil.AddSheets(
                        m_tempFilePath,
                        sheets,
                        sender as BackgroundWorker))
                    {
                        // With no nondetect column, a successful AddSheets returns at once as
                        // success.
                        if (!string.IsNullOrEmpty(m_nondetectColumn))
                        {
                            AquaChemUtil util = new AquaChemUtil(
                                m_tempFilePath,
                                sheets,
                                m_chartGroupingColumn,
                                m_xAxisColumn,
                                m_seriesGroupingColumn,
                                m_nondetectColumn);
                            if (util.ResizeAllNondetectPoints(m_queryTable, m_backgroundWorker)) return;
                        }
                        else return;
                    }
                    e.Cancel = true;
                }
                // Reached only after the cancel above; the zero report with a blank status resets
                // the bar and label before the controls come back.
                m_backgroundWorker.ReportProgress(0, " ");
            }
            catch (Exception)
            {
                // The rethrow hands the exception to RunWorkerCompleted as e.Error, which shows it
                // in an error box.
                e.Cancel = true;
                m_backgroundWorker.ReportProgress(0, " ");
                throw;
            }
        }

        private void TemplateMappingForm_Shown(object sender, EventArgs e)
        {
            if (comboBoxTemplates.Items.Count <= 0) ButtonBrowse_Click(buttonBrowse, new EventArgs()); // if no templates are configured, show the browse dialog

            // Columns are sorted by type: text columns can group charts or series, DateTime
            // columns feed the x axis, and any other non-boolean type feeds the y axis. A column
            // fits at most one of these groups.
            foreach (DataColumn col in m_queryTable.Columns)
            {
                if (col.DataType == typeof(string))
                {
                    comboBoxChartGrouping.Items.Add(col.ColumnName);
                    comboBoxSeriesGrouping.Items.Add(col.ColumnName);
                }
                if (col.DataType == typeof(DateTime))
                    comboBoxXAxisData.Items.Add(col.ColumnName);
                if (col.DataType != typeof(DateTime) && col.DataType != typeof(string) && col.DataType != typeof(bool?) && col.DataType != typeof(bool))
                    comboBoxYAxisData.Items.Add(col.ColumnName);
            }

            // Set the series grouping combobox to the first result if there is only one available.
            if (comboBoxSeriesGrouping.Items.Count == 1) comboBoxSeriesGrouping.SelectedIndex = 0;

            // Set the x-axis combobox to the first result if there is only one available.
            if (comboBoxXAxisData.Items.Count == 1) comboBoxXAxisData.SelectedIndex = 0;

            // Set the y-axis combobox to the first result if there is only one available.
            if (comboBoxYAxisData.Items.Count == 1) comboBoxYAxisData.SelectedIndex = 0;

            // Pick default item in the chart grouping combobox.
            if (comboBoxChartGrouping.Items.Count > 0)
                comboBoxChartGrouping.SelectedIndex = 0;
            else
            {
                //If no Chart grouping is available, hide the chart grouping combobox.
                comboBoxChartGrouping.Visible = false;
                // With no text column there is nothing to group charts by, so the grouping
                // controls stay hidden. ToggleControls also keeps them disabled.
                checkBoxGrouping.Visible = false;
            }

            // Runs last so the enabled state of OK and the sheet combos reflects the selections
            // made above.
            ToggleControls(true);
        }

        /// <summary>
        /// Captures every selection into fields before the worker starts, because DoWork must not
        /// read controls from its thread.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog stays open while the worker runs; RunWorkerCompleted closes it with OK.
                // buttonOK carries no DialogResult: Mono closes a modal form as soon as a button's
                // result is set, before this reset could keep it open.
                DialogResult = DialogResult.None;

                // SelectedItem is non-null here because OK is enabled only while a template is
                // selected.
                var templateFilePath = m_templateFiles[comboBoxTemplates.SelectedItem.ToString()];

                m_xAxisColumn = comboBoxXAxisData.Text;
                m_yAxisColumn = comboBoxYAxisData.Text;
                m_seriesGroupingColumn = comboBoxSeriesGrouping.Text;
                // An unchecked grouping box sends null rather than the combo text, so SheetUtil
                // receives no chart grouping.
                if (checkBoxGrouping.Checked) m_chartGroupingColumn = comboBoxChartGrouping.Text;
                else m_chartGroupingColumn = null;
                m_useMultipleDataSheets = checkBoxMultipleDataSheets.Checked;
                m_dataSheetName = comboBoxDataSheet.Text;
                m_chartSheetName = comboBoxChartSheet.Text;

                if (string.IsNullOrEmpty(m_tempFolderPath))
                    m_tempFolderPath = Path.GetTempPath();
                // The random part keeps repeated exports from colliding. For example, Report.xlsx
                // becomes Reportw3fx1k2a.q0p.xlsx in the temp folder.
                m_tempFilePath = Path.Combine(m_tempFolderPath, Path.GetFileNameWithoutExtension(templateFilePath) + Path.GetRandomFileName() + Path.GetExtension(templateFilePath));

                // IsFileInUse has already shown the warning, so the dialog simply stays open.
                if (IsFileInUse(templateFilePath)) return;
                File.Copy(templateFilePath, m_tempFilePath, true);

                // Disabling the controls prevents a second OK click or a selection change while
                // the worker reads the fields.
                ToggleControls(false);

                m_backgroundWorker = new BackgroundWorker();
                m_backgroundWorker.WorkerReportsProgress = true;
                m_backgroundWorker.WorkerSupportsCancellation = true;
                m_backgroundWorker.DoWork += BackgroundWorker_DoWork;
                m_backgroundWorker.ProgressChanged += BackgroundWorker_ProgressChanged;
                m_backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
                m_backgroundWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// buttonCancel carries DialogResult.Cancel, so when no export runs the click closes the
        /// dialog. During an export it only requests cancellation and resets the result, so the
        /// form stays open until RunWorkerCompleted.
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            if (m_backgroundWorker != null && m_backgroundWorker.IsBusy)
            {
                m_backgroundWorker.CancelAsync();
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Also called directly from TemplateMappingForm_Shown. Choosing a file already listed
        /// selects its entry instead of adding a duplicate.
        /// </summary>
        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = Resources.SelectExcelTemplate;
            dialog.Multiselect = false;
            dialog.DefaultExt = "xlsx";
            dialog.Filter = Resources.ExcelFilter;
            dialog.FileOk += Browse_FileOk;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                if (m_templateFiles.ContainsValue(dialog.FileName))
                    comboBoxTemplates.SelectedIndex = comboBoxTemplates.Items.IndexOf(m_templateFiles.First(kv => kv.Value == dialog.FileName).Key);
                else
                {
                    // A file whose name is already listed from another folder is listed by its
                    // full path.
                    string key = Path.GetFileName(dialog.FileName);
                    if (m_templateFiles.ContainsKey(key)) key = dialog.FileName;
                    m_templateFiles.Add(key, dialog.FileName);
                    comboBoxTemplates.Items.Add(key);
                    comboBoxTemplates.SelectedIndex = comboBoxTemplates.Items.Count - 1;
                }
            }
        }

        /// <summary>
        /// Setting e.Cancel keeps the file dialog open so another file can be picked. A name that
        /// does not exist is passed on without the lock check.
        /// </summary>
        private static void Browse_FileOk(object sender, CancelEventArgs e)
        {
            OpenFileDialog dialog = (OpenFileDialog)sender;
            if (!File.Exists(dialog.FileName)) return;
            if (IsFileInUse(dialog.FileName)) e.Cancel = true;
        }

        private void RequiredComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetOKButtonEnabledStatus();
        }

        /// <summary>
        /// Sheet lists are rebuilt from scratch on every template change, so sheet selections from
        /// the previous template never carry over.
        /// </summary>
        private void ComboBoxTemplates_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetOKButtonEnabledStatus();

            comboBoxChartSheet.Enabled = true;
            comboBoxChartSheet.Items.Clear();
            comboBoxDataSheet.Enabled = true;
            comboBoxDataSheet.Items.Clear();

            if (IsFileInUse(m_templateFiles[comboBoxTemplates.SelectedItem.ToString()])) return;

            SpreadsheetDocument document;
            try
            {
                // Opened read-only; the using block below closes it before the method returns.
                document = SpreadsheetDocument.Open(m_templateFiles[comboBoxTemplates.SelectedItem.ToString()], false);
            }
            catch (Exception ex)
            {
                // An unreadable template leaves both sheet lists empty, so OK stays disabled.
                MessageBox.Show(ex.Message);
                return;
            }
            using (document)
            {
                Sheets sheets = document.WorkbookPart.Workbook.Sheets;
                foreach (Sheet sheet in sheets)
                {
                    comboBoxDataSheet.Items.Add(sheet.Name.Value);
                    // Preselects a data sheet by name; when several sheets contain "Data", the
                    // last one listed stays selected.
                    if (sheet.Name.Value.Contains("Data")) comboBoxDataSheet.SelectedIndex = comboBoxDataSheet.Items.IndexOf(sheet.Name.Value);

                    WorkbookPart workbookPart = document.WorkbookPart;
                    // A shared string table with exactly one item marks the template as the
                    // single-chart kind. The result is the same for every sheet in the loop.
                    SharedStringItem[] sharedStrings = workbookPart.SharedStringTablePart == null ? null : workbookPart.SharedStringTablePart.SharedStringTable.Descendants<SharedStringItem>().ToArray();
                    if (sharedStrings != null && sharedStrings.Length == 1)
                    {
                        m_zalnevex2013Template = true;
                        checkBoxMultipleDataSheets.Enabled = false;
                    }
                    else
                    {
                        m_zalnevex2013Template = false;
                        checkBoxMultipleDataSheets.Enabled = true;
                    }
                    // The multiple-data-sheets box is then made to follow the grouping box, both
                    // checked and enabled, overriding the enabled value set just above.
                    checkBoxMultipleDataSheets.Checked = checkBoxGrouping.Checked;
                    checkBoxMultipleDataSheets.Enabled = checkBoxGrouping.Checked;

                    comboBoxChartSheet.Items.Add(sheet.Name.Value);
                    // Same rule for the chart sheet: the last sheet whose name contains "Time" or
                    // "Chart" wins.
                    if (sheet.Name.Value.Contains("Time") || sheet.Name.Value.Contains("Chart"))
                        comboBoxChartSheet.SelectedIndex = comboBoxChartSheet.Items.IndexOf(sheet.Name.Value);
                } // foreach sheet...
            }
        }

        /// <summary>
        /// Multiple data sheets only make sense with chart grouping and are never offered for the
        /// single-chart kind. The checked state is forced to that kind's flag.
        /// </summary>
        private void CheckBoxGrouping_CheckedChanged(object sender, EventArgs e)
        {
            comboBoxChartGrouping.Enabled = checkBoxGrouping.Checked;
            checkBoxMultipleDataSheets.Enabled = checkBoxGrouping.Checked && !m_zalnevex2013Template;
            checkBoxMultipleDataSheets.Checked = m_zalnevex2013Template;
        }

        /// <summary>
        /// An exclusive open fails with an IOException while another process holds the file. A
        /// missing file raises FileNotFoundException, an IOException subclass, so it is reported as
        /// in use too. The method shows the warning itself, so callers only return.
        /// </summary>
        private static bool IsFileInUse(string filePath)
        {
            try
            {
                // Open the file in exclusive mode. If succeeded, it's not opened by any other process
                FileStream fileInfo = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.None);
                fileInfo.Close();
                return false;
            }
            catch (IOException)
            {
                MessageBox.Show(Resources.FileInUseWarning, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return true;
            }
        }

        /// <summary>
        /// Chart grouping and the two check boxes are optional, so they are not part of this test.
        /// </summary>
        private void SetOKButtonEnabledStatus()
        {
            buttonOK.Enabled = comboBoxTemplates.SelectedIndex >= 0 &&
                               comboBoxSeriesGrouping.SelectedIndex >= 0 &&
                               comboBoxXAxisData.SelectedIndex >= 0 &&
                               comboBoxYAxisData.SelectedIndex >= 0 &&
                               comboBoxDataSheet.SelectedIndex >= 0 &&
                               comboBoxChartSheet.SelectedIndex >= 0;
        }

        /// <summary>
        /// Called with false when an export starts and with true after load, failure or cancel. The
        /// sheet combos stay disabled until a template is chosen, and the status strip is shown
        /// only while the controls are disabled.
        /// </summary>
        private void ToggleControls(bool enabledValue)
        {
            comboBoxTemplates.Enabled = enabledValue;
            if (comboBoxTemplates.SelectedIndex >= 0)
            {
                comboBoxChartSheet.Enabled = enabledValue;
                comboBoxDataSheet.Enabled = enabledValue;
            }
            else
            {
                comboBoxChartSheet.Enabled = false;
                comboBoxDataSheet.Enabled = false;
            }

            comboBoxSeriesGrouping.Enabled = enabledValue;
            comboBoxXAxisData.Enabled = enabledValue;
            comboBoxYAxisData.Enabled = enabledValue;

            buttonBrowse.Enabled = enabledValue;

            if (enabledValue) SetOKButtonEnabledStatus();
            else buttonOK.Enabled = false;

            // Chart grouping exists only when the table has text columns, matching what
            // TemplateMappingForm_Shown hides.
            if (comboBoxChartGrouping.Items.Count > 0)
            {
                checkBoxGrouping.Enabled = enabledValue;
                comboBoxChartGrouping.Enabled = enabledValue && checkBoxGrouping.Checked;
                checkBoxMultipleDataSheets.Enabled = enabledValue && !m_zalnevex2013Template;
            }
            else
            {
                comboBoxChartGrouping.Enabled = false;
                checkBoxGrouping.Enabled = false;
                checkBoxMultipleDataSheets.Enabled = false;
            }

            toolStripProgressBar.Visible = !enabledValue;
            toolStripStatusLabel.Visible = !enabledValue;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout from the form's resources and wires the events. All four required
        /// combos share RequiredComboBox_SelectedIndexChanged, the progress bar maximum is 1000,
        /// and Enter and Escape map to OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateMappingForm));
            this.groupBoxTemplateSelection = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxDataSheet = new System.Windows.Forms.ComboBox();
            this.labelData = new System.Windows.Forms.Label();
            this.comboBoxTemplates = new System.Windows.Forms.ComboBox();
            this.labelChart = new System.Windows.Forms.Label();
            this.comboBoxChartSheet = new System.Windows.Forms.ComboBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.tableLayoutPanelMappings = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxRequired = new System.Windows.Forms.GroupBox();
            this.labelValue = new System.Windows.Forms.Label();
            this.comboBoxYAxisData = new System.Windows.Forms.ComboBox();
            this.labelTime = new System.Windows.Forms.Label();
            this.comboBoxXAxisData = new System.Windows.Forms.ComboBox();
            this.labelSeriesGrouping = new System.Windows.Forms.Label();
            this.comboBoxSeriesGrouping = new System.Windows.Forms.ComboBox();
            this.groupBoxOptional = new System.Windows.Forms.GroupBox();
            this.checkBoxGrouping = new System.Windows.Forms.CheckBox();
            this.checkBoxMultipleDataSheets = new System.Windows.Forms.CheckBox();
            this.comboBoxChartGrouping = new System.Windows.Forms.ComboBox();
            this.groupBoxTemplateSelection.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.tableLayoutPanelMappings.SuspendLayout();
            this.groupBoxRequired.SuspendLayout();
            this.groupBoxOptional.SuspendLayout();
            this.SuspendLayout();
            //
            // groupBoxTemplateSelection
            //
            this.groupBoxTemplateSelection.Controls.Add(this.tableLayoutPanel);
            resources.ApplyResources(this.groupBoxTemplateSelection, "groupBoxTemplateSelection");
            this.groupBoxTemplateSelection.Name = "groupBoxTemplateSelection";
            this.groupBoxTemplateSelection.TabStop = false;
            //
            // tableLayoutPanel
            //
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.comboBoxDataSheet, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.labelData, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.comboBoxTemplates, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.labelChart, 2, 1);
            this.tableLayoutPanel.Controls.Add(this.comboBoxChartSheet, 2, 2);
            this.tableLayoutPanel.Controls.Add(this.buttonBrowse, 3, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            //
            // comboBoxDataSheet
            //
            this.tableLayoutPanel.SetColumnSpan(this.comboBoxDataSheet, 2);
            resources.ApplyResources(this.comboBoxDataSheet, "comboBoxDataSheet");
            this.comboBoxDataSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDataSheet.FormattingEnabled = true;
            this.comboBoxDataSheet.Name = "comboBoxDataSheet";
            this.comboBoxDataSheet.SelectedIndexChanged += new System.EventHandler(this.RequiredComboBox_SelectedIndexChanged);
            //
            // labelData
            //
            resources.ApplyResources(this.labelData, "labelData");
            this.tableLayoutPanel.SetColumnSpan(this.labelData, 2);
            this.labelData.Name = "labelData";
            //
            // comboBoxTemplates
            //
            this.tableLayoutPanel.SetColumnSpan(this.comboBoxTemplates, 3);
            resources.ApplyResources(this.comboBoxTemplates, "comboBoxTemplates");
            this.comboBoxTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTemplates.FormattingEnabled = true;
            this.comboBoxTemplates.Name = "comboBoxTemplates";
            this.comboBoxTemplates.SelectedIndexChanged += new System.EventHandler(this.ComboBoxTemplates_SelectedIndexChanged);
            //
            // labelChart
            //
            resources.ApplyResources(this.labelChart, "labelChart");
            this.tableLayoutPanel.SetColumnSpan(this.labelChart, 2);
            this.labelChart.Name = "labelChart";
            //
            // comboBoxChartSheet
            //
            this.tableLayoutPanel.SetColumnSpan(this.comboBoxChartSheet, 2);
            resources.ApplyResources(this.comboBoxChartSheet, "comboBoxChartSheet");
            this.comboBoxChartSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxChartSheet.FormattingEnabled = true;
            this.comboBoxChartSheet.Name = "comboBoxChartSheet";
            this.comboBoxChartSheet.SelectedIndexChanged += new System.EventHandler(this.RequiredComboBox_SelectedIndexChanged);
            //
            // buttonBrowse
            //
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
            //
            // panelButtons
            //
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.buttonOK);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            //
            // buttonCancel
            //
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            //
            // buttonOK
            //
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            //
            // statusStrip
            //
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.BackColor = System.Drawing.SystemColors.Control;
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripProgressBar});
            this.statusStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.SizingGrip = false;
            this.statusStrip.Stretch = false;
            //
            // toolStripStatusLabel
            //
            this.toolStripStatusLabel.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripStatusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripStatusLabel, "toolStripStatusLabel");
            this.toolStripStatusLabel.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            //
            // toolStripProgressBar
            //
            this.toolStripProgressBar.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripProgressBar.Maximum = 1000;
            this.toolStripProgressBar.Name = "toolStripProgressBar";
            resources.ApplyResources(this.toolStripProgressBar, "toolStripProgressBar");
            //
            // tableLayoutPanelMappings
            //
            resources.ApplyResources(this.tableLayoutPanelMappings, "tableLayoutPanelMappings");
            this.tableLayoutPanelMappings.Controls.Add(this.groupBoxRequired, 0, 0);
            this.tableLayoutPanelMappings.Controls.Add(this.groupBoxOptional, 1, 0);
            this.tableLayoutPanelMappings.Name = "tableLayoutPanelMappings";
            //
            // groupBoxRequired
            //
            this.groupBoxRequired.Controls.Add(this.labelValue);
            this.groupBoxRequired.Controls.Add(this.comboBoxYAxisData);
            this.groupBoxRequired.Controls.Add(this.labelTime);
            this.groupBoxRequired.Controls.Add(this.comboBoxXAxisData);
            this.groupBoxRequired.Controls.Add(this.labelSeriesGrouping);
            this.groupBoxRequired.Controls.Add(this.comboBoxSeriesGrouping);
            resources.ApplyResources(this.groupBoxRequired, "groupBoxRequired");
            this.groupBoxRequired.Name = "groupBoxRequired";
            this.groupBoxRequired.TabStop = false;
            //
            // labelValue
            //
            resources.ApplyResources(this.labelValue, "labelValue");
            this.labelValue.Name = "labelValue";
            //
            // comboBoxYAxisData
            //
            resources.ApplyResources(this.comboBoxYAxisData, "comboBoxYAxisData");
            this.comboBoxYAxisData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxYAxisData.FormattingEnabled = true;
            this.comboBoxYAxisData.Name = "comboBoxYAxisData";
            this.comboBoxYAxisData.SelectedIndexChanged += new System.EventHandler(this.RequiredComboBox_SelectedIndexChanged);
            //
            // labelTime
            //
            resources.ApplyResources(this.labelTime, "labelTime");
            this.labelTime.Name = "labelTime";
            //
            // comboBoxXAxisData
            //
            resources.ApplyResources(this.comboBoxXAxisData, "comboBoxXAxisData");
            this.comboBoxXAxisData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxXAxisData.FormattingEnabled = true;
            this.comboBoxXAxisData.Name = "comboBoxXAxisData";
            this.comboBoxXAxisData.SelectedIndexChanged += new System.EventHandler(this.RequiredComboBox_SelectedIndexChanged);
            //
            // labelSeriesGrouping
            //
            resources.ApplyResources(this.labelSeriesGrouping, "labelSeriesGrouping");
            this.labelSeriesGrouping.Name = "labelSeriesGrouping";
            //
            // comboBoxSeriesGrouping
            //
            resources.ApplyResources(this.comboBoxSeriesGrouping, "comboBoxSeriesGrouping");
            this.comboBoxSeriesGrouping.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSeriesGrouping.FormattingEnabled = true;
            this.comboBoxSeriesGrouping.Name = "comboBoxSeriesGrouping";
            this.comboBoxSeriesGrouping.SelectedIndexChanged += new System.EventHandler(this.RequiredComboBox_SelectedIndexChanged);
            //
            // groupBoxOptional
            //
            this.groupBoxOptional.Controls.Add(this.checkBoxGrouping);
            this.groupBoxOptional.Controls.Add(this.checkBoxMultipleDataSheets);
            this.groupBoxOptional.Controls.Add(this.comboBoxChartGrouping);
            resources.ApplyResources(this.groupBoxOptional, "groupBoxOptional");
            this.groupBoxOptional.Name = "groupBoxOptional";
            this.groupBoxOptional.TabStop = false;
            //
            // checkBoxGrouping
            //
            resources.ApplyResources(this.checkBoxGrouping, "checkBoxGrouping");
            this.checkBoxGrouping.Name = "checkBoxGrouping";
            this.checkBoxGrouping.UseVisualStyleBackColor = true;
            this.checkBoxGrouping.CheckedChanged += new System.EventHandler(this.CheckBoxGrouping_CheckedChanged);
            //
            // checkBoxMultipleDataSheets
            //
            resources.ApplyResources(this.checkBoxMultipleDataSheets, "checkBoxMultipleDataSheets");
            this.checkBoxMultipleDataSheets.Name = "checkBoxMultipleDataSheets";
            this.checkBoxMultipleDataSheets.UseVisualStyleBackColor = true;
            //
            // comboBoxChartGrouping
            //
            resources.ApplyResources(this.comboBoxChartGrouping, "comboBoxChartGrouping");
            this.comboBoxChartGrouping.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxChartGrouping.FormattingEnabled = true;
            this.comboBoxChartGrouping.Name = "comboBoxChartGrouping";
            //
            // TemplateMappingForm
            //
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.tableLayoutPanelMappings);
            this.Controls.Add(this.groupBoxTemplateSelection);
            this.Controls.Add(this.panelButtons);
            this.MaximizeBox = false;
            this.Name = "TemplateMappingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Shown += new System.EventHandler(this.TemplateMappingForm_Shown);
            this.groupBoxTemplateSelection.ResumeLayout(false);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.tableLayoutPanelMappings.ResumeLayout(false);
            this.groupBoxRequired.ResumeLayout(false);
            this.groupBoxRequired.PerformLayout();
            this.groupBoxOptional.ResumeLayout(false);
            this.groupBoxOptional.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
