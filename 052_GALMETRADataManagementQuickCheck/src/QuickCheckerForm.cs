/*
 * Runs the quick checker's main window as the view of a QuickCheckerPresenter. Opening a template
 * or checker file loads the template in the presenter, reads the spreadsheet's structure and
 * auto-maps it, and asks the user to finish any incomplete sheet mappings. Each template sheet
 * then becomes a tab holding a SheetControl. Every menu command is wrapped in Run so an exception
 * is logged and shown rather than leaving the handler. Validation errors reach the list at the
 * bottom through each sheet's InvalidData event, and double-clicking one jumps to its cell.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.EDDTemplate;
using Infragistics.Documents.Excel;

namespace GALMETRA.DataManagement.QuickChecker
{
    /// <summary>
    /// Main window of the quick checker: one tab per template sheet, the errors found below, and
    /// the file, check and help commands of the presenter.
    /// </summary>
    public class QuickCheckerForm : Form, IQuickChecker
    {
        private const string QuickCheckerFilter = "Quick checker files (*.qck)|*.qck";

        private readonly QuickCheckerPresenter m_presenter = new QuickCheckerPresenter();
        private readonly string m_projectFolder;
        private readonly TabControl tabControlSheets = new TabControl();
        private readonly ListBox listBoxErrors = new ListBox();
        /// <summary>
        /// Item i of this list is always the sheet on tab i, because both are filled and cleared
        /// together; CurrentSheet and the error double-click rely on that.
        /// </summary>
        private readonly List<SheetControl> m_sheets = new List<SheetControl>();

        public QuickCheckerForm(string projectFolder)
        {
            m_projectFolder = projectFolder;
            // The form hands itself to the presenter as its IQuickChecker view before any command
            // can run.
            m_presenter.View = this;

            Text = "Quick Checker";
            ClientSize = new System.Drawing.Size(900, 600);

            var menu = new MenuStrip();
            var file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("&New...", null, (s, e) => Run(OpenNew));
            file.DropDownItems.Add("&Save", null, (s, e) => Run(() => SaveFile(false)));
            file.DropDownItems.Add("Save &As...", null, (s, e) => Run(() => SaveFile(true)));
            file.DropDownItems.Add("Save Su&bmission...", null, (s, e) => Run(SaveSubmission));
            file.DropDownItems.Add("E&xit", null, (s, e) => Close());
            var check = new ToolStripMenuItem("&Check");
            check.DropDownItems.Add("&Validate", null, (s, e) => Run(ValidateAll));
            // With no tab selected, CurrentSheet is null and the command does nothing.
            check.DropDownItems.Add("&Find and Replace...", null, (s, e) => Run(() => CurrentSheet?.FindAndReplace()));
            var help = new ToolStripMenuItem("&Help");
            help.DropDownItems.Add("&Template Details", null, (s, e) => Run(m_presenter.DisplayTemplateDetails));
            help.DropDownItems.Add("&Help", null, (s, e) => Run(m_presenter.ShowHelp));
            menu.Items.AddRange(new ToolStripItem[] { file, check, help });

            tabControlSheets.Dock = DockStyle.Fill;
            listBoxErrors.Dock = DockStyle.Bottom;
            listBoxErrors.Height = 140;
            listBoxErrors.DoubleClick += (s, e) =>
            {
                // Only log entries that carry a cell error can be followed; the tab is selected
                // before the cell is picked on the sheet of the same index.
                if (listBoxErrors.SelectedItem is ValidationLog log && log.CellError != null)
                {
                    tabControlSheets.SelectedIndex = log.CellError.TabPageIndex;
                    m_sheets[log.CellError.TabPageIndex].SelectErrorCell(log.CellError);
                }
            };
            listBoxErrors.FormattingEnabled = true;
            // The list shows each log's description instead of the object's ToString text.
            listBoxErrors.Format += (s, e) => e.Value = ((ValidationLog)e.ListItem).ValidationLogDescription;

            // The filling tab control is added before the bottom list and the menu, so WinForms
            // docks those two first and the tabs take the space left.
            Controls.Add(tabControlSheets);
            Controls.Add(listBoxErrors);
            Controls.Add(menu);
            MainMenuStrip = menu;
            // The presenter is closed whenever the window closes, including through Exit.
            FormClosed += (s, e) => m_presenter.Close();
        }

        private void ClearSheets()
        {
            tabControlSheets.TabPages.Clear();
            listBoxErrors.Items.Clear();
            m_sheets.Clear();
        }

        /// <summary>
        /// Returns null when no tab is selected, which is the case after ClearSheets.
        /// </summary>
        private SheetControl CurrentSheet => tabControlSheets.SelectedIndex < 0 ? null : m_sheets[tabControlSheets.SelectedIndex];

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void OpenNew()
        {
            using (var dialog = new TemplateOpenDialog())
            {
                if (dialog.ShowDialog(this) != DialogResult.OK) return;

                // The presenter forgets the open file as the new one loads: its sheets go too.
                ClearSheets();
                string excelFilePath = dialog.ExcelFileName;
                // If the chosen file opens as a quick checker file, its stored spreadsheet path
                // replaces the one from the dialog. Otherwise, the file is loaded as a plain
                // template.
                if (m_presenter.OpenQuickCheckerFile(dialog.TemplateFileName))
                {
                    excelFilePath = m_presenter.CurrentQckFile.ExcelFilePath;
                }
                else
                {
                    m_presenter.LoadTemplate(dialog.TemplateFileName);
                }

                // Without a spreadsheet path, every sheet starts empty with the template's
                // columns.
                if (string.IsNullOrWhiteSpace(excelFilePath))
                {
                    PopulateView(null);
                    return;
                }
                DataSet excelStructure = m_presenter.ReadExcelStructure(excelFilePath);
                TemplateExcelMappingCollection mapping = m_presenter.GetAutoMapExcelAndTemplate(excelStructure);
                // Cancelling the mapping leaves no sheets, since they were cleared above.
                if (GetMappingConfirmation(ref mapping, excelStructure))
                {
                    PopulateView(mapping);
                }
            }
        }

        private void SaveFile(bool askPath)
        {
            // Saving is skipped while no sheets are open.
            if (m_sheets.Count == 0) return;
            string path = string.Empty;
            // An empty path goes to the presenter only for Save when a checker file is already
            // open; Save As, or no open file, asks for a path.
            if (askPath || m_presenter.CurrentQckFile == null)
            {
                path = AskSavePath(QuickCheckerFilter);
                // A cancelled dialog gives null and nothing is saved.
                if (path == null) return;
            }
            m_presenter.Save(path);
        }

        private void SaveSubmission()
        {
            if (m_sheets.Count == 0) return;
            string path = AskSavePath("Zip files (*.zip)|*.zip");
            if (path != null) m_presenter.SaveFileSubmission(path);
        }

        private string AskSavePath(string filter)
        {
            using (var dialog = new SaveFileDialog { Filter = filter })
            {
                // The project folder is the starting folder only when it is set and exists.
                if (!string.IsNullOrWhiteSpace(m_projectFolder) && Directory.Exists(m_projectFolder))
                {
                    dialog.InitialDirectory = m_projectFolder;
                }
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : null;
            }
        }

        private void ValidateAll()
        {
            // The list is cleared first; each ValidateData call refills it through the InvalidData
            // handler attached in PopulateView.
            listBoxErrors.Items.Clear();
            foreach (var sheet in m_sheets)
            {
                sheet.ValidateData(sheet.TemplateSheet);
            }
        }

        #region IQuickChecker

        /// <summary>
        /// One tab per template sheet: mapped sheets are imported from the spreadsheet, the
        /// others start empty with the template's columns.
        /// </summary>
        public void PopulateView(TemplateExcelMappingCollection mapping)
        {
            ClearSheets();
            foreach (TemplateSheet templateSheet in m_presenter.TemplateSheets)
            {
                // Mappings are matched to template sheets by table name; a null mapping gives no
                // match.
                var tableMapping = mapping?.Mappings?.FirstOrDefault(m => m.TemplateTableName == templateSheet.TableName);
                // A sheet without a matching mapping, or mapped to no spreadsheet table, gets an
                // empty table with the template's columns.
                DataTable table = tableMapping != null && !string.IsNullOrWhiteSpace(tableMapping.ExcelTableName)
                    ? m_presenter.ImportData(tableMapping)
                    : QuickCheckerPresenter.GetTemplateColumns(templateSheet);

                // SheetTabIndex is set to the index the sheet and its tab will take, which is the
                // index later cell errors point back to.
                var sheet = new SheetControl(false) { SheetTabIndex = m_sheets.Count, TemplateSheet = templateSheet, Dock = DockStyle.Fill };
                // Log entries go straight into the error list, which the double-click handler
                // reads back as ValidationLog.
                sheet.InvalidData += log => listBoxErrors.Items.Add(log);
                sheet.SetData(table);
                var page = new TabPage(templateSheet.Name);
                page.Controls.Add(sheet);
                tabControlSheets.TabPages.Add(page);
                m_sheets.Add(sheet);
            }
        }

        /// <summary>
        /// Each sheet whose mapping is incomplete is mapped by hand; Cancel stops the opening.
        /// </summary>
        public bool GetMappingConfirmation(ref TemplateExcelMappingCollection mappings, DataSet excelStructure)
        {
            foreach (var tableMapping in mappings.Mappings)
            {
                // Mappings already complete are skipped; only incomplete ones open the mapping
                // dialog.
                if (tableMapping.MappingCompleted(out string error)) continue;
                // The dialog gets a callback that re-reads the presenter's spreadsheet with a
                // different header row and first data row.
                using (var form = new TemplateMappingForm((headerRow, startDataRow) => m_presenter.ReadExcelStructure(m_presenter.ExcelFileName, headerRow, startDataRow)))
                {
                    form.UpdateMappingView(tableMapping, excelStructure, tableMapping.ExcelHeaderRow, tableMapping.ExcelStartDataRow, tableMapping.TemplateTableAlias, tableMapping.ExcelTableName);
                    // Cancelling any one sheet's mapping stops the whole opening and returns
                    // false.
                    if (form.ShowDialog(this) != DialogResult.OK) return false;
                    form.GetTableMapping();
                }
            }
            return true;
        }

        /// <summary>
        /// Writes one worksheet per sheet tab, headed by the template's full column names or by
        /// the grid captions.
        /// </summary>
        public bool ExportGridsToExcel(string workbookPath, bool useDBNameInsteadOfHeader, bool exportValueList)
        {
            // Returns false, and writes nothing, when no sheets are open.
            if (m_sheets.Count == 0) return false;
            var workbook = new Workbook(WorkbookFormat.Excel2007);
            foreach (var sheet in m_sheets)
            {
                // Each sheet's SaveChanges runs before its table is read for export.
                sheet.SaveChanges();
                DataTable table = sheet.GetGridDataTable();
                // Each sheet's worksheet is named after its template sheet.
                Worksheet worksheet = workbook.Worksheets.Add(sheet.TemplateSheet.Name);
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    // Row 0 holds the headers, so data row r goes to worksheet row r + 1; for
                    // example, the first data row lands in row 1.
                    worksheet.Rows[0].Cells[c].Value = useDBNameInsteadOfHeader ? table.Columns[c].ColumnName : table.Columns[c].Caption;
                    for (int r = 0; r < table.Rows.Count; r++)
                    {
                        object value = table.Rows[r][c];
                        // DBNull values are written as null, which leaves the cell empty.
                        worksheet.Rows[r + 1].Cells[c].Value = value is DBNull ? null : value;
                    }
                }
            }
            workbook.Save(workbookPath);
            return true;
        }

        #endregion
    }
}
