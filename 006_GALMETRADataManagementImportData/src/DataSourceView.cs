using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.ImportData.Interfaces;
using GALMETRA.DataManagement.ImportData.Properties;

namespace GALMETRA.DataManagement.ImportData
{
    /// <summary>
    /// First step of the import wizards: the source file or files (Excel, Access, text) and, in the
    /// ImportDataView below, the table, delimiters, header and start rows and column splitting.
    /// Further files are imported with the first file's mapping.
    /// </summary>
    public class DataSourceView : WizardUserControl
    {
        private readonly IDataImport _importer;
        private TextBox textBoxFile;
        private Button buttonSelectFile;
        private Label labelFile;
        private ImportDataView importDataView;
        private OpenFileDialog openFileDialog;

        public DataSourceView(IDataImport importer)
        {
            _importer = importer;
            InitializeComponent();
            importDataView.Importer = importer;
        }

        public override string Title
        {
            get { return Resources.DataSourceViewTitle; }
        }

        /// <summary>
        /// Opens the given files as the source, as choosing them in the dialog does: the first is
        /// read and previewed, the others are imported with its mapping.
        /// </summary>
        public void SelectFiles(params string[] files)
        {
            if (files == null || files.Length == 0)
            {
                return;
            }
            DataImport dataImport = _importer as DataImport;
            _importer.DataSourceFile = null;
            dataImport?.ClearChildImporters();
            foreach (string file in files)
            {
                if (dataImport != null)
                {
                    dataImport.AddFile(file);
                }
                else if (string.IsNullOrEmpty(_importer.DataSourceFile))
                {
                    _importer.DataSourceFile = file;
                }
            }
            textBoxFile.Text = string.Join("; ", files.Select(Path.GetFileName));
            importDataView.ReadData(true);
        }

        public override bool PerformValidation()
        {
            if (string.IsNullOrWhiteSpace(_importer.DataSourceFile) || importDataView.DataSource == null)
            {
                Messaging.ShowWarningMessage(Resources.SelectFilesBeforeProceeding);
                return false;
            }
            if (importDataView.DataSource.Rows.Count == 0)
            {
                Messaging.ShowWarningMessage(Resources.NoDataToBeImported);
                return false;
            }
            // The previewed table, as read with the chosen rows, delimiters and split, is what the
            // mapping step maps.
            importDataView.SetDataSource();
            if (_importer.IsMultiFileImport)
            {
                (_importer as DataImport)?.SyncFileImporters();
            }
            // The duplicate choice of a multi-file import is asked only when there are more files.
            WizardUserControl multiFileStep = FormWizard?.GetStepOfType<MultiFileSettingsView>();
            if (multiFileStep != null)
            {
                multiFileStep.SkipStep = !_importer.IsMultiFileImport;
            }
            return true;
        }

        private void ButtonSelectFile_Click(object sender, EventArgs e)
        {
            try
            {
                if (openFileDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                Cursor = Cursors.WaitCursor;
                SelectFiles(openFileDialog.FileNames);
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

        private void InitializeComponent()
        {
            labelFile = new Label();
            textBoxFile = new TextBox();
            buttonSelectFile = new Button();
            importDataView = new ImportDataView();
            openFileDialog = new OpenFileDialog();
            Panel panelFile = new Panel();
            SuspendLayout();
            labelFile.Text = Resources.Source + ":";
            labelFile.SetBounds(4, 9, 60, 20);
            textBoxFile.ReadOnly = true;
            textBoxFile.SetBounds(66, 6, 400, 20);
            textBoxFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            buttonSelectFile.Text = Resources.SelectFile;
            buttonSelectFile.SetBounds(472, 4, 100, 24);
            buttonSelectFile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonSelectFile.Click += ButtonSelectFile_Click;
            panelFile.Dock = DockStyle.Top;
            panelFile.Height = 34;
            panelFile.Controls.AddRange(new Control[] { labelFile, textBoxFile, buttonSelectFile });
            importDataView.Dock = DockStyle.Fill;
            openFileDialog.Multiselect = true;
            openFileDialog.Title = Resources.SelectFile;
            openFileDialog.Filter = "Data files (*.xls;*.xlsx;*.xlsm;*.mdb;*.accdb;*.txt;*.csv)|*.xls;*.xlsx;*.xlsm;*.mdb;*.accdb;*.txt;*.csv|All files (*.*)|*.*";
            Controls.Add(importDataView);
            Controls.Add(panelFile);
            Name = "DataSourceView";
            Size = new Size(580, 420);
            ResumeLayout(false);
        }
    }
}
