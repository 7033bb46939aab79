/*
 * Lets the user choose an Excel template and one of its sheets, then copies that template under a
 * new random name so the caller can work on the copy. The constructor fills the template list from
 * a folder. The list is backed by m_templateFiles, a map from file name to path that both the
 * browse path and the OK handler look up by the selected name. Choosing a template reloads the
 * sheet list through the OpenXML SDK, and every change re-evaluates whether OK is enabled. Each
 * step that reads or copies the template first checks, through IsFileInUse, that no other process
 * holds it open.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using PrintReady.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace PrintReady.Forms
{
    /// <summary>
    /// Dialog that picks an Excel template (from the templates folder or by browsing) and the
    /// sheet to fill, and copies the template to a temporary workbook when OK is clicked.
    /// </summary>
    public class OpenOfficeTemplateForm : Form
    {
        #region Fields

        /// <summary>
        /// Keyed by file name alone, so files of the same name from different folders share one
        /// entry; the combo box lists these keys.
        /// </summary>
        private Dictionary<string, string> m_templateFiles = new Dictionary<string, string>();
        /// <summary>
        /// Folder for the working copy; ButtonOK_Click replaces an empty value with the system temp
        /// path.
        /// </summary>
        private string m_tempFolderPath = null;
        private string m_tempFilePath = null;
        private string m_sheetName = null;
        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Label labelTemplate;
        private System.Windows.Forms.ComboBox comboBoxTemplates;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Label labelSheet;
        private System.Windows.Forms.ComboBox comboBoxSheets;
        private System.Windows.Forms.FlowLayoutPanel panelButtons;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        /// <summary>
        /// Raised when the Help button is clicked.
        /// </summary>
        public event EventHandler OnHelpButtonClicked;

        /// <summary>
        /// The working copy of the template; null until OK is clicked.
        /// </summary>
        public string CreatedTempExcelFile
        {
            get { return m_tempFilePath; }
        }

        /// <summary>
        /// The sheet chosen to receive the data; null until OK is clicked.
        /// </summary>
        public string SheetName
        {
            get { return m_sheetName; }
        }

        /// <summary>
        /// An empty or missing templateFolderPath leaves the list empty, and Shown then opens the
        /// browse dialog. An empty tempFolderPath falls back to the system temp folder.
        /// </summary>
        public OpenOfficeTemplateForm(string templateFolderPath, string tempFolderPath, string title)
        {
            InitializeComponent();
            Text = title;
            m_tempFolderPath = tempFolderPath;

            if (!string.IsNullOrEmpty(templateFolderPath) && Directory.Exists(templateFolderPath))
            {
                // "*.xls?" lists .xls, .xlsx and .xlsm files.
                foreach (string file in Directory.GetFiles(templateFolderPath, "*.xls?"))
                {
                    // Dictionary.Add throws on a duplicate key, but names within one folder
                    // listing are distinct, so the key does not repeat here.
                    m_templateFiles.Add(Path.GetFileName(file), file);
                    comboBoxTemplates.Items.Add(Path.GetFileName(file));
                }
            }
        }

        /// <summary>
        /// Runs once, when the dialog is first shown. Selecting the only template raises
        /// SelectedIndexChanged, which loads its sheets before the OK state is computed.
        /// </summary>
        private void OpenOfficeTemplateForm_Shown(object sender, EventArgs e)
        {
            if (comboBoxTemplates.Items.Count <= 0) ButtonBrowse_Click(buttonBrowse, EventArgs.Empty); // if no templates are configured, show the browse dialog
            else if (comboBoxTemplates.Items.Count == 1) comboBoxTemplates.SelectedIndex = 0;
            SetOKButtonEnabledStatus();
        }

        private void ComboBoxTemplates_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing first drops the previous template's sheets and resets the sheet selection
            // before the new file is read.
            comboBoxSheets.Items.Clear();
            string templateFilePath = m_templateFiles[comboBoxTemplates.SelectedItem.ToString()];

            // A locked template leaves the sheet list empty, so OK stays disabled.
            if (!IsFileInUse(templateFilePath))
            {
                // Opened read-only; sheets are listed in workbook order, and the first one is
                // preselected below.
                using (SpreadsheetDocument document = SpreadsheetDocument.Open(templateFilePath, false))
                {
                    foreach (Sheet sheet in document.WorkbookPart.Workbook.Sheets)
                    {
                        comboBoxSheets.Items.Add(sheet.Name.Value);
                    }
                }
                if (comboBoxSheets.Items.Count > 0) comboBoxSheets.SelectedIndex = 0;
            }
            SetOKButtonEnabledStatus();
        }

        private void ComboBoxSheets_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetOKButtonEnabledStatus();
        }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = Resources.SelectExcelTemplate;
            dialog.Multiselect = false;
            dialog.DefaultExt = "xlsx";
            dialog.Filter = Resources.ExcelFilter;
            // FileOk runs before the file dialog closes, which lets Browse_FileOk reject a locked
            // file.
            dialog.FileOk += Browse_FileOk;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // A path already listed only re-selects its entry.
                if (!m_templateFiles.ContainsValue(dialog.FileName))
                {
                    // The indexer is used instead of Add, so a different file sharing a listed
                    // name replaces that name's path instead of throwing.
                    m_templateFiles[Path.GetFileName(dialog.FileName)] = dialog.FileName;
                    comboBoxTemplates.Items.Add(Path.GetFileName(dialog.FileName));
                }
                // IndexOf finds the first entry with that name; a change of selection raises
                // SelectedIndexChanged, which loads the sheets.
                comboBoxTemplates.SelectedIndex = comboBoxTemplates.Items.IndexOf(Path.GetFileName(dialog.FileName));
            }
        }

        private static void Browse_FileOk(object sender, CancelEventArgs e)
        {
            OpenFileDialog dialog = (OpenFileDialog)sender;
            // Names that do not exist are left to the file dialog's own checks.
            if (!File.Exists(dialog.FileName)) return;
            // Cancel keeps the file dialog open so another file can be picked.
            if (IsFileInUse(dialog.FileName)) e.Cancel = true;
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            OnHelpButtonClicked?.Invoke(this, e);
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The lock is checked again, because the file may have been opened elsewhere after
                // it was chosen.
                string templateFilePath = m_templateFiles[comboBoxTemplates.SelectedItem.ToString()];
                if (IsFileInUse(templateFilePath))
                {
                    // None keeps the dialog open so the user can retry or cancel.
                    DialogResult = DialogResult.None;
                    return;
                }

                if (string.IsNullOrEmpty(m_tempFolderPath))
                    m_tempFolderPath = Path.GetTempPath();
                // Keeps the template's extension, e.g. "Table.xlsx" becomes "Table" + random name + ".xlsx".
                m_tempFilePath = Path.Combine(m_tempFolderPath, Path.GetFileNameWithoutExtension(templateFilePath) + Path.GetRandomFileName() + Path.GetExtension(templateFilePath));
                // Overwrite is allowed, although the random part of the name makes a clash
                // unlikely.
                File.Copy(templateFilePath, m_tempFilePath, true);
                m_sheetName = comboBoxSheets.SelectedItem.ToString();
                // Setting DialogResult on a modal form closes it; both result properties are
                // filled just before this, so they are set whenever the dialog ends with OK.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Returns true only on IOException from an exclusive open, after warning the user.
        /// </summary>
        private static bool IsFileInUse(string filePath)
        {
            try
            {
                // FileShare.None fails with IOException while another process has the file open.
                // FileNotFoundException also derives from IOException, so a missing file is
                // reported as in use too; other exceptions reach the caller.
                FileStream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.None);
                stream.Close();
                return false;
            }
            catch (IOException)
            {
                MessageBox.Show(Resources.FileInUseWarning, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return true;
            }
        }

        private void SetOKButtonEnabledStatus()
        {
            // Both a template and a sheet must be selected; a locked or sheetless template leaves
            // the sheet index at -1.
            buttonOK.Enabled = comboBoxTemplates.SelectedIndex >= 0 && comboBoxSheets.SelectedIndex >= 0;
        }

        /// <summary>
        /// Lays out the template row with its Browse button, the sheet row and a bottom button bar.
        /// OK starts disabled and is the AcceptButton, and Cancel closes the dialog through its
        /// DialogResult without a handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.labelTemplate = new System.Windows.Forms.Label();
            this.comboBoxTemplates = new System.Windows.Forms.ComboBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.labelSheet = new System.Windows.Forms.Label();
            this.comboBoxSheets = new System.Windows.Forms.ComboBox();
            this.panelButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.tableLayoutPanel.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            //
            // tableLayoutPanel
            //
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel.Controls.Add(this.labelTemplate, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.comboBoxTemplates, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.buttonBrowse, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.labelSheet, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.comboBoxSheets, 0, 3);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Padding = new System.Windows.Forms.Padding(8);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 4;
            //
            // labelTemplate
            //
            this.labelTemplate.AutoSize = true;
            this.labelTemplate.Name = "labelTemplate";
            this.labelTemplate.Text = "Template:";
            //
            // comboBoxTemplates
            //
            this.comboBoxTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBoxTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTemplates.Name = "comboBoxTemplates";
            this.comboBoxTemplates.SelectedIndexChanged += new System.EventHandler(this.ComboBoxTemplates_SelectedIndexChanged);
            //
            // buttonBrowse
            //
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Text = "Browse...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
            //
            // labelSheet
            //
            this.labelSheet.AutoSize = true;
            this.labelSheet.Name = "labelSheet";
            this.labelSheet.Text = "Sheet:";
            //
            // comboBoxSheets
            //
            this.comboBoxSheets.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBoxSheets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSheets.Name = "comboBoxSheets";
            this.comboBoxSheets.SelectedIndexChanged += new System.EventHandler(this.ComboBoxSheets_SelectedIndexChanged);
            //
            // panelButtons
            //
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.buttonOK);
            this.panelButtons.Controls.Add(this.buttonHelp);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.panelButtons.Height = 36;
            this.panelButtons.Name = "panelButtons";
            //
            // buttonCancel
            //
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            //
            // buttonOK
            //
            this.buttonOK.Enabled = false;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            //
            // buttonHelp
            //
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Text = "Help";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
            //
            // OpenOfficeTemplateForm
            //
            this.AcceptButton = this.buttonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(420, 170);
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.panelButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpenOfficeTemplateForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Shown += new System.EventHandler(this.OpenOfficeTemplateForm_Shown);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
