/*
 * Lets the user pick a text, Excel or Access file, reads it into a DataSet through a FileFormat
 * reader chosen from the file, and previews one table so the user can check it before importing.
 * Choosing a file (by button or SelectFile) runs ReadFile, which fills the table list; selecting a
 * table loads it into the grid, and for text files ApplyDelimiter then re-splits that table using
 * the ticked delimiters. The DataSet, the selected table, the reader and the split column names
 * are shared by all handlers, so each step replaces them in place. An optional split adds a
 * qualifier column and a numeric value column to the previewed table. When the wizard moves on,
 * PerformValidation passes the start row and the selected table to the reader.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

using GALMETRA.DataManagement.EDDTemplate;
using GALMETRA.DataManagement.ImportChemicalData.Properties;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    /// <summary>
    /// Wizard page; PerformValidation overrides the base check that decides whether the wizard may
    /// leave this page.
    /// </summary>
    public class userControlSelectDataSource : MyWizardControlTabs
    {
        /// <summary>
        /// Every table read from the current file; ApplyDelimiter replaces it with the re-split
        /// result for text files.
        /// </summary>
        private DataSet m_FileDataSet;
        /// <summary>
        /// Table shown in the preview, changed in place by splitting and handed to the reader on
        /// validation.
        /// </summary>
        private DataTable m_selectedDataTable;
        OpenFileDialog m_openFileDialog;

        /// <summary>
        /// Reader for the current file, created by ReadFile according to the detected file type.
        /// </summary>
        public FileFormat m_fileFormat;
        /// <summary>
        /// Name of the qualifier column last added by a split, kept so RemoveSplitColumns can drop
        /// it again.
        /// </summary>
        private string m_splitStringColumnName = "";
        private string m_splitNumericColumnName = "";
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.PictureBox pictureBoxSteps;
        private System.Windows.Forms.Label labelSteps;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.PictureBox pictureBoxLeftImage;
        private System.Windows.Forms.Panel panelClient;
        private System.Windows.Forms.GroupBox groupBoxSourceFile;
        private System.Windows.Forms.Label labelStartImportUsingRow;
        private System.Windows.Forms.Label labelFormat;
        private System.Windows.Forms.Label labelFile;
        private System.Windows.Forms.Button buttonSelectFile;
        private System.Windows.Forms.TextBox textBoxFileName;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.GroupBox groupBoxDataPreview;
        private System.Windows.Forms.NumericUpDown numericUpDownStartRow;
        private System.Windows.Forms.ComboBox comboBoxFileFormat;
        private System.Windows.Forms.DataGridView dataGridViewDataPreview;
        private System.Windows.Forms.CheckBox checkBoxHeaderRow;
        private System.Windows.Forms.ComboBox comboBoxTable;
        private System.Windows.Forms.GroupBox groupBoxSplit;
        private System.Windows.Forms.ComboBox comboBoxColumnToSplit;
        private System.Windows.Forms.CheckBox checkBoxSplitString;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label labelResultField;
        private System.Windows.Forms.GroupBox groupBoxText;
        private System.Windows.Forms.CheckBox checkBoxTab;
        private System.Windows.Forms.CheckBox checkBoxSpace;
        private System.Windows.Forms.CheckBox checkBoxSemicolon;
        private System.Windows.Forms.CheckBox checkBoxComma;
        private System.Windows.Forms.TextBox textBoxOtherDelimiter;
        private System.Windows.Forms.CheckBox checkBoxOther;
        private System.Windows.Forms.GroupBox groupBoxTables;
        private System.ComponentModel.IContainer components;

        public userControlSelectDataSource()
        {
            InitializeComponent();

            this.m_openFileDialog = new OpenFileDialog();
            // The filter is the concatenation of four resource strings, giving one dialog entry
            // for all supported types and one for each type.
            this.m_openFileDialog.Filter = Resources.OpenDialogFilterAllSupportedFiles + Resources.OpenDialogFilterTextFiles + Resources.OpenDialogFilterMSAccessFiles + Resources.OpenDialogFilterExcelFiles;
            this.m_openFileDialog.Title = Resources.OpenDialogImportSelectDataSourceTitle;

            // The format combo only shows a format; ReadFile detects the real type from the file
            // name, so the combo stays disabled.
            if (comboBoxFileFormat.Items.Count > 0)
            {
                comboBoxFileFormat.SelectedIndex = 0;
            }

            comboBoxFileFormat.Enabled = false;
        }

        private void ButtonSelectFile_Click(object sender, EventArgs e)
        {
            if (m_openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            this.Cursor = Cursors.WaitCursor;
            this.textBoxFileName.Text = m_openFileDialog.FileName;
            try
            {
                // ReadFile may fail in several ways; an ArgumentNullException here comes from
                // ApplyDelimiter when the re-split file gives no data.
                ReadFile();
            }
            catch (InvalidOperationException ex)
            {
                // Invalid-operation errors show only their message and are not logged, unlike the
                // general case below.
                Common.Messaging.ShowErrorMessage(ex.Message);
            }
            catch (ArgumentNullException ex)
            {
                Common.Messaging.ShowErrorMessage(ex);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Reads the given file as the Select File button reads the one chosen.
        /// </summary>
        public void SelectFile(string fileName)
        {
            this.textBoxFileName.Text = fileName;
            // Unlike the button handler, no exceptions are caught here, so the caller must handle
            // read failures.
            ReadFile();
        }

        private void ComboBoxTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {

                // Clearing the item list in ReadFile sets the index to -1 and raises this event;
                // nothing is loaded then.
                if (comboBoxTable.SelectedIndex < 0)
                {
                    return;
                }

                // The list is filled in DataSet order, so the combo index is also the table index.
                m_selectedDataTable = m_FileDataSet.Tables[comboBoxTable.SelectedIndex];
                UpdateDataGridView();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }

        }

        private void DataGridViewDataPreview_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            try
            {
                // Row numbers are 1-based: row index 0 is drawn as "1", 15 pixels in from the
                // row's left edge and centred vertically.
                string line_number = (e.RowIndex + 1).ToString();
                System.Drawing.Brush b = System.Drawing.SystemBrushes.ControlText;
                System.Drawing.SizeF size = e.Graphics.MeasureString(line_number, Font);
                e.Graphics.DrawString(line_number, Font, b, e.RowBounds.Location.X + 15, e.RowBounds.Location.Y + (e.RowBounds.Height - size.Height) / 2);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxHeaderRow_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                int selectedTableIndex = comboBoxTable.SelectedIndex;
                // The header option changes how the file is parsed, so the whole file is read
                // again rather than the table being changed.
                ReadFile();
                // Restores the table the user was viewing; ReadFile had reset the choice to the
                // first table.
                comboBoxTable.SelectedIndex = selectedTableIndex;

            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxSplitString_CheckedChanged(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {

                comboBoxColumnToSplit.Enabled = checkBoxSplitString.Checked;
                labelResultField.Enabled = checkBoxSplitString.Checked;

                if (!checkBoxSplitString.Checked)
                {
                    // Clearing the choice also raises ComboBoxColumnToSplit_SelectedIndexChanged,
                    // which does nothing because the box is now unchecked.
                    comboBoxColumnToSplit.SelectedIndex = -1;

                    // Unticking the split removes the qualifier and value columns added before, so
                    // the preview goes back to the read data.
                    RemoveSplitColumns();
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void ComboBoxColumnToSplit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (checkBoxSplitString.Checked
                && comboBoxColumnToSplit.SelectedIndex >= 0)
            {
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    SplitColumnInToOtherColumns(comboBoxColumnToSplit.Text);
                    // Repaints the grid so the two new columns show.
                    dataGridViewDataPreview.Refresh();
                }
                catch (Exception ex)
                {
                    Common.Messaging.LogAndShowErrorMessage(ex);
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }
            }
        }


        /// <summary>
        /// Shared by all five delimiter check boxes (comma, semicolon, tab, space, other); each
        /// change re-splits the current table.
        /// </summary>
        private void CheckBoxComma_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.ApplyDelimiter();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxOtherDelimiter_Leave(object sender, EventArgs e)
        {
            try
            {

                // A custom delimiter is applied only when it is not blank and Other is ticked;
                // otherwise leaving the box changes nothing.
                if (!textBoxOtherDelimiter.Text.Trim().Equals(string.Empty) && this.checkBoxOther.Checked)
                {
                    this.ApplyDelimiter();
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }

        }

        private string[] GetDelimiters()
        {
            // Delimiters are added in a fixed order: comma, semicolon, space, tab, custom. With
            // comma and tab ticked the result is {",", "\t"}; with none ticked it is empty.
            List<string> delimiters = new List<string>();

            if (this.checkBoxComma.Checked)
                delimiters.Add(",");

            if (checkBoxSemicolon.Checked)
                delimiters.Add(";");

            if (checkBoxSpace.Checked)
                delimiters.Add(" ");

            if (checkBoxTab.Checked)
                delimiters.Add("\t");

            if (checkBoxOther.Checked && !textBoxOtherDelimiter.Text.Trim().Equals(string.Empty))
                delimiters.Add(textBoxOtherDelimiter.Text);

            return delimiters.ToArray();
        }

        private void ApplyDelimiter()
        {
            // Clears the custom delimiter when Other is unticked, so ticking Other again starts
            // from an empty box.
            if (!this.checkBoxOther.Checked)
                this.textBoxOtherDelimiter.Text = "";

            // The cast requires a TextFileFormat reader; the delimiter group is only shown after a
            // text file is read.
            TextFileFormat textFileFormat = (TextFileFormat)m_fileFormat;
            textFileFormat.Delimiters = this.GetDelimiters();
            // The reader re-splits the currently selected table and returns a new DataSet that
            // replaces the old one.
            this.m_FileDataSet = textFileFormat.ApplyDelimiterOnDataTable(this.m_selectedDataTable);

            if (this.m_FileDataSet == null)
            {
                throw new ArgumentNullException(m_fileFormat.FileName, "The selected file is empty.");
            }

            // The index uses the name of the old table, read before the field is reassigned, to
            // find the matching table in the new DataSet.
            this.m_selectedDataTable = this.m_FileDataSet.Tables[m_selectedDataTable.TableName];
            UpdateDataGridView();
        }

        /// <summary>
        /// Update the DataGridView.
        /// </summary>
        private void UpdateDataGridView()
        {
            this.dataGridViewDataPreview.DataSource = m_selectedDataTable;
            // The start-row limit follows the row count; with no rows only the maximum (0) is set
            // and the minimum and value are not set here.
            this.numericUpDownStartRow.Maximum = m_selectedDataTable.Rows.Count;
            if (numericUpDownStartRow.Maximum > 0)
            {
                // The start row is 1-based: for a table of 40 rows the range is 1 to 40 and the
                // value goes back to 1.
                numericUpDownStartRow.Minimum = 0 + 1;
                numericUpDownStartRow.Value = numericUpDownStartRow.Minimum;
            }

            // Any earlier split is reset each time the preview changes, and the box is enabled
            // again only when the table has rows.
            checkBoxSplitString.Enabled = false;
            checkBoxSplitString.Checked = false;
            comboBoxColumnToSplit.Items.Clear();
            if (m_selectedDataTable != null && m_selectedDataTable.Rows.Count > 0)
            {
                checkBoxSplitString.Enabled = true;
                foreach (DataColumn column in m_selectedDataTable.Columns)
                {
                    // Only string columns are offered, because splitting parses text into a
                    // qualifier and a number.
                    if (column.DataType == typeof(string))
                    {
                        comboBoxColumnToSplit.Items.Add(column.ColumnName);
                    }
                }
            }
        }

        /// <summary>
        /// Read the selected file.
        /// </summary>
        private void ReadFile()
        {

            // Both option groups are hidden first, and only the one for the detected type is shown
            // again.
            groupBoxText.Visible = false;
            groupBoxTables.Visible = false;
            FileFormat.FileType fileType = FileFormat.GetFileType(this.textBoxFileName.Text);
            if (fileType == FileFormat.FileType.Excel)
            {
                groupBoxTables.Visible = true;
                groupBoxTables.Text = Resources.Worksheet;
                m_fileFormat = new ExcelFileFormat();
                m_fileFormat.UseFirstRowAsHeader = this.checkBoxHeaderRow.Checked;
            }
            else if (fileType == FileFormat.FileType.Access)
            {
                groupBoxTables.Visible = true;
                groupBoxTables.Text = Resources.Table;
                // Access readers get no header setting; only Excel and text readers take the
                // header check box.
                m_fileFormat = new AccessFileFormat();
            }
            else if (fileType == FileFormat.FileType.Text)
            {
                groupBoxText.Visible = true;
                m_fileFormat = new TextFileFormat();
                m_fileFormat.UseFirstRowAsHeader = this.checkBoxHeaderRow.Checked;
            }
            else
            {
                MessageBox.Show("file type not supported!");
                // The new reader is not created and m_fileFormat keeps whatever it held before.
                return;
            }

            m_fileFormat.FileName = this.textBoxFileName.Text;
            m_FileDataSet = m_fileFormat.ReadData();

            if (m_FileDataSet.Tables.Count <= 0)
            {
                MessageBox.Show(Resources.InvalidDataInSourceFile, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returns before the table list is cleared, so the list and preview keep their
                // earlier contents.
                return;
            }
            comboBoxTable.Items.Clear();
            foreach (DataTable dataTable in m_FileDataSet.Tables)
            {
                comboBoxTable.Items.Add(dataTable.TableName);
            }
            // After the clear, choosing index 0 raises ComboBoxTable_SelectedIndexChanged, which
            // loads the first table into the preview.
            comboBoxTable.SelectedIndex = 0;

            if (fileType == FileFormat.FileType.Text)
            {
                // Runs after the table is selected because it re-splits m_selectedDataTable; the
                // first parse uses the default ticks, with only Space ticked.
                this.ApplyDelimiter();
            }
        }

        #region PerformValidation
        /// <summary>
        /// PerformValidation - This function performs a set of checks on the panel.
        /// </summary>
        /// <returns>
        /// If the return value is False, it means that the the user must correct the validation errors before moving to next.
        /// If the return value is True, it means that the checks were ok.
        /// </returns>
        public override bool PerformValidation()
        {

            // Checks run in order, and the first failure stops the rest: blank name, missing file,
            // empty preview, then split without a column.
            if (textBoxFileName.Text.Trim() == "")
            {
                MessageBox.Show(Resources.msgSourceFileNotInformed, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                buttonSelectFile.Focus();
                return false;
            }

            if (!System.IO.File.Exists(textBoxFileName.Text))
            {
                MessageBox.Show(Resources.msgFileNotFound, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                buttonSelectFile.Focus();
                return false;
            }

            // The grid does not allow new rows, so its row count equals the number of data rows in
            // the preview.
            if (dataGridViewDataPreview.Rows.Count <= 0)
            {
                MessageBox.Show(Resources.msgInvalidSourceFileInformed, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                buttonSelectFile.Focus();
                return false;
            }

            if (checkBoxSplitString.Checked && comboBoxColumnToSplit.SelectedIndex < 0)
            {
                // Answering Yes goes on with no split column; answering No keeps the user on this
                // page.
                if (MessageBox.Show(Resources.msgSplitSelectedButNoFieldToSplitWasSelected, Resources.InformationIssue, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return false;
                }
            }

            // Set the start row.
            this.m_fileFormat.StartRow = (int)this.numericUpDownStartRow.Value;

            // Set the selected datatable.
            this.m_fileFormat.SetSelectedDataTable(m_selectedDataTable);

            return true;
        }
        #endregion
        #region SplitColumn
        /// <summary>
        /// Split a desired column in to qualifier and value.
        /// </summary>
        /// <param name="fieldName"></param>
        public void SplitColumnInToOtherColumns(string fieldName)
        {
            // Throws when the named column is not in the previewed table, with the column and
            // table names in the message.
            if (!m_selectedDataTable.Columns.Contains(fieldName))
            {
                throw new Exception(string.Format(Resources.msgErrorFieldDoesNotExistsOnTable, fieldName, m_selectedDataTable.TableName));
            }

            // Removes any earlier split first, so at most one qualifier/value pair exists at a
            // time.
            this.RemoveSplitColumns();

            // Set the names of the additional columns created in case the user want to split a value.
            m_splitStringColumnName = fieldName + "_qualifier";
            // For a column "Result" the new columns are "Result_qualifier" and "Result_value".
            m_splitNumericColumnName = fieldName + "_value";


            // The names are stored before this return, so on an empty table no columns are added
            // but later removals target the new names.
            if (m_selectedDataTable == null || m_selectedDataTable.Rows.Count <= 0)
                return;

            m_selectedDataTable.Columns.Add(m_splitStringColumnName, typeof(string));
            m_selectedDataTable.Columns.Add(m_splitNumericColumnName, typeof(double));




            string stringPart;
            double? numericPart;

            foreach (DataRow dataRow in m_selectedDataTable.Rows)
            {
                // The numeric part is nullable; when a row gives no number its value cell is set
                // to DBNull.
                StringParser.ParseStringIntoStringAndNumber(dataRow[fieldName].ToString(), out stringPart, out numericPart);

                dataRow[m_splitStringColumnName] = stringPart;
                if (numericPart != null)
                {
                    dataRow[m_splitNumericColumnName] = (double)numericPart;
                }
                else
                {
                    dataRow[m_splitNumericColumnName] = DBNull.Value;
                }
            }

            // Marks the filled cells as unchanged so the added values are not counted as pending
            // edits.
            m_selectedDataTable.AcceptChanges();

        }
        /// <summary>
        /// Remove split columns from the source DataTable.
        /// </summary>
        public void RemoveSplitColumns()
        {
            // Removes only from the currently previewed table, by the names stored at the last
            // split.
            if (m_selectedDataTable == null)
                return;

            if (m_selectedDataTable.Columns.Contains(m_splitStringColumnName))
            {
                m_selectedDataTable.Columns.Remove(m_splitStringColumnName);
            }

            if (m_selectedDataTable.Columns.Contains(m_splitNumericColumnName))
            {
                m_selectedDataTable.Columns.Remove(m_splitNumericColumnName);
            }
        }
        #endregion

        #region Designer
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are disposed, and only when called from Dispose rather than
            // a finalizer.
            if (disposing)
            {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(userControlSelectDataSource));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelSteps = new System.Windows.Forms.Label();
            this.pictureBoxSteps = new System.Windows.Forms.PictureBox();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.pictureBoxLeftImage = new System.Windows.Forms.PictureBox();
            this.panelClient = new System.Windows.Forms.Panel();
            this.groupBoxDataPreview = new System.Windows.Forms.GroupBox();
            this.groupBoxTables = new System.Windows.Forms.GroupBox();
            this.comboBoxTable = new System.Windows.Forms.ComboBox();
            this.groupBoxText = new System.Windows.Forms.GroupBox();
            this.textBoxOtherDelimiter = new System.Windows.Forms.TextBox();
            this.checkBoxOther = new System.Windows.Forms.CheckBox();
            this.checkBoxSemicolon = new System.Windows.Forms.CheckBox();
            this.checkBoxComma = new System.Windows.Forms.CheckBox();
            this.checkBoxTab = new System.Windows.Forms.CheckBox();
            this.checkBoxSpace = new System.Windows.Forms.CheckBox();
            this.groupBoxSplit = new System.Windows.Forms.GroupBox();
            this.labelResultField = new System.Windows.Forms.Label();
            this.comboBoxColumnToSplit = new System.Windows.Forms.ComboBox();
            this.checkBoxSplitString = new System.Windows.Forms.CheckBox();
            this.dataGridViewDataPreview = new System.Windows.Forms.DataGridView();
            this.groupBoxSourceFile = new System.Windows.Forms.GroupBox();
            this.numericUpDownStartRow = new System.Windows.Forms.NumericUpDown();
            this.checkBoxHeaderRow = new System.Windows.Forms.CheckBox();
            this.comboBoxFileFormat = new System.Windows.Forms.ComboBox();
            this.buttonSelectFile = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.textBoxFileName = new System.Windows.Forms.TextBox();
            this.labelStartImportUsingRow = new System.Windows.Forms.Label();
            this.labelFormat = new System.Windows.Forms.Label();
            this.labelFile = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSteps)).BeginInit();
            this.panelLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLeftImage)).BeginInit();
            this.panelClient.SuspendLayout();
            this.groupBoxDataPreview.SuspendLayout();
            this.groupBoxTables.SuspendLayout();
            this.groupBoxText.SuspendLayout();
            this.groupBoxSplit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDataPreview)).BeginInit();
            this.groupBoxSourceFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartRow)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.labelSteps);
            this.panelTop.Controls.Add(this.pictureBoxSteps);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // labelSteps
            // 
            resources.ApplyResources(this.labelSteps, "labelSteps");
            this.labelSteps.Name = "labelSteps";
            // 
            // pictureBoxSteps
            // 
            resources.ApplyResources(this.pictureBoxSteps, "pictureBoxSteps");
            this.pictureBoxSteps.Name = "pictureBoxSteps";
            this.pictureBoxSteps.TabStop = false;
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.pictureBoxLeftImage);
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Name = "panelLeft";
            // 
            // pictureBoxLeftImage
            // 
            resources.ApplyResources(this.pictureBoxLeftImage, "pictureBoxLeftImage");
            this.pictureBoxLeftImage.Name = "pictureBoxLeftImage";
            this.pictureBoxLeftImage.TabStop = false;
            // 
            // panelClient
            // 
            this.panelClient.Controls.Add(this.groupBoxDataPreview);
            this.panelClient.Controls.Add(this.groupBoxSourceFile);
            resources.ApplyResources(this.panelClient, "panelClient");
            this.panelClient.Name = "panelClient";
            // 
            // groupBoxDataPreview
            // 
            resources.ApplyResources(this.groupBoxDataPreview, "groupBoxDataPreview");
            this.groupBoxDataPreview.Controls.Add(this.groupBoxTables);
            this.groupBoxDataPreview.Controls.Add(this.groupBoxText);
            this.groupBoxDataPreview.Controls.Add(this.groupBoxSplit);
            this.groupBoxDataPreview.Controls.Add(this.dataGridViewDataPreview);
            this.groupBoxDataPreview.Name = "groupBoxDataPreview";
            this.groupBoxDataPreview.TabStop = false;
            // 
            // groupBoxTables
            // 
            resources.ApplyResources(this.groupBoxTables, "groupBoxExcel");
            this.groupBoxTables.Controls.Add(this.comboBoxTable);
            this.groupBoxTables.Name = "groupBoxExcel";
            this.groupBoxTables.TabStop = false;
            // 
            // comboBoxTable
            // 
            resources.ApplyResources(this.comboBoxTable, "comboBoxTable");
            this.comboBoxTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTable.FormattingEnabled = true;
            this.comboBoxTable.Name = "comboBoxTable";
            this.comboBoxTable.SelectedIndexChanged += new System.EventHandler(this.ComboBoxTable_SelectedIndexChanged);
            // 
            // groupBoxText
            // 
            resources.ApplyResources(this.groupBoxText, "groupBoxText");
            this.groupBoxText.Controls.Add(this.textBoxOtherDelimiter);
            this.groupBoxText.Controls.Add(this.checkBoxOther);
            this.groupBoxText.Controls.Add(this.checkBoxSemicolon);
            this.groupBoxText.Controls.Add(this.checkBoxComma);
            this.groupBoxText.Controls.Add(this.checkBoxTab);
            this.groupBoxText.Controls.Add(this.checkBoxSpace);
            this.groupBoxText.Name = "groupBoxText";
            this.groupBoxText.TabStop = false;
            // 
            // textBoxOtherDelimiter
            // 
            resources.ApplyResources(this.textBoxOtherDelimiter, "textBoxOtherDelimiter");
            this.textBoxOtherDelimiter.Name = "textBoxOtherDelimiter";
            this.textBoxOtherDelimiter.Leave += new System.EventHandler(this.TextBoxOtherDelimiter_Leave);
            // 
            // checkBoxOther
            // 
            resources.ApplyResources(this.checkBoxOther, "checkBoxOther");
            this.checkBoxOther.Name = "checkBoxOther";
            this.checkBoxOther.UseVisualStyleBackColor = true;
            this.checkBoxOther.CheckedChanged += new System.EventHandler(this.CheckBoxComma_CheckedChanged);
            // 
            // checkBoxSemicolon
            // 
            resources.ApplyResources(this.checkBoxSemicolon, "checkBoxSemicolon");
            this.checkBoxSemicolon.Name = "checkBoxSemicolon";
            this.checkBoxSemicolon.Tag = "";
            this.checkBoxSemicolon.UseVisualStyleBackColor = true;
            this.checkBoxSemicolon.CheckedChanged += new System.EventHandler(this.CheckBoxComma_CheckedChanged);
            // 
            // checkBoxComma
            // 
            resources.ApplyResources(this.checkBoxComma, "checkBoxComma");
            this.checkBoxComma.Name = "checkBoxComma";
            this.checkBoxComma.Tag = "";
            this.checkBoxComma.UseVisualStyleBackColor = true;
            this.checkBoxComma.CheckedChanged += new System.EventHandler(this.CheckBoxComma_CheckedChanged);
            // 
            // checkBoxTab
            // 
            resources.ApplyResources(this.checkBoxTab, "checkBoxTab");
            this.checkBoxTab.Name = "checkBoxTab";
            this.checkBoxTab.Tag = "";
            this.checkBoxTab.UseVisualStyleBackColor = true;
            this.checkBoxTab.CheckedChanged += new System.EventHandler(this.CheckBoxComma_CheckedChanged);
            // 
            // checkBoxSpace
            // 
            resources.ApplyResources(this.checkBoxSpace, "checkBoxSpace");
            this.checkBoxSpace.Checked = true;
            this.checkBoxSpace.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSpace.Name = "checkBoxSpace";
            this.checkBoxSpace.Tag = "";
            this.checkBoxSpace.UseVisualStyleBackColor = true;
            this.checkBoxSpace.CheckedChanged += new System.EventHandler(this.CheckBoxComma_CheckedChanged);
            // 
            // groupBoxSplit
            // 
            resources.ApplyResources(this.groupBoxSplit, "groupBoxSplit");
            this.groupBoxSplit.Controls.Add(this.labelResultField);
            this.groupBoxSplit.Controls.Add(this.comboBoxColumnToSplit);
            this.groupBoxSplit.Controls.Add(this.checkBoxSplitString);
            this.groupBoxSplit.Name = "groupBoxSplit";
            this.groupBoxSplit.TabStop = false;
            // 
            // labelResultField
            // 
            resources.ApplyResources(this.labelResultField, "labelResultField");
            this.labelResultField.Name = "labelResultField";
            // 
            // comboBoxColumnToSplit
            // 
            resources.ApplyResources(this.comboBoxColumnToSplit, "comboBoxColumnToSplit");
            this.comboBoxColumnToSplit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxColumnToSplit.FormattingEnabled = true;
            this.comboBoxColumnToSplit.Name = "comboBoxColumnToSplit";
            this.toolTip1.SetToolTip(this.comboBoxColumnToSplit, resources.GetString("comboBoxColumnToSplit.ToolTip"));
            this.comboBoxColumnToSplit.SelectedIndexChanged += new System.EventHandler(this.ComboBoxColumnToSplit_SelectedIndexChanged);
            // 
            // checkBoxSplitString
            // 
            resources.ApplyResources(this.checkBoxSplitString, "checkBoxSplitString");
            this.checkBoxSplitString.Name = "checkBoxSplitString";
            this.toolTip1.SetToolTip(this.checkBoxSplitString, resources.GetString("checkBoxSplitString.ToolTip"));
            this.checkBoxSplitString.UseVisualStyleBackColor = true;
            this.checkBoxSplitString.CheckedChanged += new System.EventHandler(this.CheckBoxSplitString_CheckedChanged);
            // 
            // dataGridViewDataPreview
            // 
            this.dataGridViewDataPreview.AllowUserToAddRows = false;
            this.dataGridViewDataPreview.AllowUserToDeleteRows = false;
            this.dataGridViewDataPreview.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            this.dataGridViewDataPreview.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.dataGridViewDataPreview, "dataGridViewDataPreview");
            this.dataGridViewDataPreview.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewDataPreview.MultiSelect = false;
            this.dataGridViewDataPreview.Name = "dataGridViewDataPreview";
            this.dataGridViewDataPreview.ReadOnly = true;
            this.dataGridViewDataPreview.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.DataGridViewDataPreview_RowPostPaint);
            // 
            // groupBoxSourceFile
            // 
            resources.ApplyResources(this.groupBoxSourceFile, "groupBoxSourceFile");
            this.groupBoxSourceFile.Controls.Add(this.numericUpDownStartRow);
            this.groupBoxSourceFile.Controls.Add(this.checkBoxHeaderRow);
            this.groupBoxSourceFile.Controls.Add(this.comboBoxFileFormat);
            this.groupBoxSourceFile.Controls.Add(this.buttonSelectFile);
            this.groupBoxSourceFile.Controls.Add(this.textBoxFileName);
            this.groupBoxSourceFile.Controls.Add(this.labelStartImportUsingRow);
            this.groupBoxSourceFile.Controls.Add(this.labelFormat);
            this.groupBoxSourceFile.Controls.Add(this.labelFile);
            this.groupBoxSourceFile.Name = "groupBoxSourceFile";
            this.groupBoxSourceFile.TabStop = false;
            // 
            // numericUpDownStartRow
            // 
            resources.ApplyResources(this.numericUpDownStartRow, "numericUpDownStartRow");
            this.numericUpDownStartRow.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownStartRow.Name = "numericUpDownStartRow";
            this.numericUpDownStartRow.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // checkBoxHeaderRow
            // 
            resources.ApplyResources(this.checkBoxHeaderRow, "checkBoxHeaderRow");
            this.checkBoxHeaderRow.Checked = true;
            this.checkBoxHeaderRow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxHeaderRow.Name = "checkBoxHeaderRow";
            this.checkBoxHeaderRow.UseVisualStyleBackColor = true;
            this.checkBoxHeaderRow.CheckedChanged += new System.EventHandler(this.CheckBoxHeaderRow_CheckedChanged);
            // 
            // comboBoxFileFormat
            // 
            resources.ApplyResources(this.comboBoxFileFormat, "comboBoxFileFormat");
            this.comboBoxFileFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFileFormat.FormattingEnabled = true;
            this.comboBoxFileFormat.Items.AddRange(new object[] {
            resources.GetString("comboBoxFileFormat.Items"),
            resources.GetString("comboBoxFileFormat.Items1"),
            resources.GetString("comboBoxFileFormat.Items2")});
            this.comboBoxFileFormat.Name = "comboBoxFileFormat";
            // 
            // buttonSelectFile
            // 
            resources.ApplyResources(this.buttonSelectFile, "buttonSelectFile");
            this.buttonSelectFile.ImageList = this.imageList;
            this.buttonSelectFile.Name = "buttonSelectFile";
            this.buttonSelectFile.UseVisualStyleBackColor = true;
            this.buttonSelectFile.Click += new System.EventHandler(this.ButtonSelectFile_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageList.Images.SetKeyName(0, "OpenHot-2.bmp");
            this.imageList.Images.SetKeyName(1, "OpenDisable-2.bmp");
            // 
            // textBoxFileName
            // 
            resources.ApplyResources(this.textBoxFileName, "textBoxFileName");
            this.textBoxFileName.Name = "textBoxFileName";
            // 
            // labelStartImportUsingRow
            // 
            resources.ApplyResources(this.labelStartImportUsingRow, "labelStartImportUsingRow");
            this.labelStartImportUsingRow.Name = "labelStartImportUsingRow";
            // 
            // labelFormat
            // 
            resources.ApplyResources(this.labelFormat, "labelFormat");
            this.labelFormat.Name = "labelFormat";
            // 
            // labelFile
            // 
            resources.ApplyResources(this.labelFile, "labelFile");
            this.labelFile.Name = "labelFile";
            // 
            // userControlSelectDataSource
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelClient);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.panelTop);
            this.Name = "userControlSelectDataSource";
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSteps)).EndInit();
            this.panelLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLeftImage)).EndInit();
            this.panelClient.ResumeLayout(false);
            this.groupBoxDataPreview.ResumeLayout(false);
            this.groupBoxTables.ResumeLayout(false);
            this.groupBoxText.ResumeLayout(false);
            this.groupBoxText.PerformLayout();
            this.groupBoxSplit.ResumeLayout(false);
            this.groupBoxSplit.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDataPreview)).EndInit();
            this.groupBoxSourceFile.ResumeLayout(false);
            this.groupBoxSourceFile.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartRow)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

    }
}
