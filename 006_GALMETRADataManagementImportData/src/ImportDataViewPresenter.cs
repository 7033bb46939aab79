/*
 * Presenter that turns a source path into a DataTable for IImportDataView. ReadData creates a new
 * reader from Source, copies the view's header row, start row, split column and, for text readers,
 * delimiters into it, reads, and always hands the result back through PopulateView. GetTable and
 * GetTableColumnNames reuse that reader, so they need an earlier ReadData that produced one. The
 * last table read, or one given to SaveMappingSource, is kept for listing columns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;

using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.DataSourceReader;
using GALMETRA.DataManagement.Import;

namespace GALMETRA.DataManagement.ImportData
{
    public class ImportDataViewPresenter : Presenter<IImportDataView>
    {
        private DataTable m_dataTable;
        /// <summary>
        /// Replaced on every ReadData; null before the first read or when no reader could be
        /// created for Source.
        /// </summary>
        private IDataReader _reader;

        #region Constructor

        public ImportDataViewPresenter()
        {
        }

        public string Source { get; set; }

        public IDataReader Reader { get { return _reader; } }

        #endregion

        #region override

        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            base.CloseView();
        }

        #endregion

        /// <summary>
        /// An empty list when there is no reader.
        /// </summary>
        public ReadOnlyCollection<string> TableNames => (_reader != null) ? _reader.TableNames : new ReadOnlyCollection<string>(new List<string>());

        public bool HideHeaderRow()
        {
            // Only Excel and Text sources use a header row; every other type, Unknown included,
            // reports true.
            if (DataSourceType == DataReaderTypes.Excel || DataSourceType == DataReaderTypes.Text)
            {
                return false;
            }
            return true;
        }

        public DataReaderTypes DataSourceType { get { return _reader == null ? DataReaderTypes.Unknown : _reader.Type; } }

        public bool IsSameSource(string source)
        {
            // Case-insensitive in the current culture, so "Data.csv" matches "DATA.CSV"; source
            // must not be null.
            return source.Equals(Source, StringComparison.CurrentCultureIgnoreCase);
        }

        public void ReadData(string tableName = "")
        {
            _reader = DataImport.CreateDataReader(Source);
            if (_reader == null)
            {
                // Clearing Source and the table makes PopulateView show an empty preview with a
                // count of 0.
                Source = null;
                m_dataTable = null;
            }
            else
            {
                // The view getters already clamp these values, e.g. a start row before the header
                // row arrives as header plus one.
                _reader.HeaderRow = View.HeaderRow;
                _reader.StartDataRow = View.StartDataRow;
                _reader.ColumnToSplit = View.ColumnToSplit;
                // Delimiters are set only for text readers, through TextDataReader.
                if (_reader.Type == DataReaderTypes.Text)
                {
                    (_reader as TextDataReader).Delimiters = View.Delimiters;
                }
                _reader.SelectedTableName = tableName; 
                m_dataTable = _reader.ReadData();
            }
            // Runs even when no reader was created.
            base.View.PopulateView(m_dataTable);
        }

        /// <summary>
        /// Gets the datatable with the specified data
        /// </summary>
        /// <param name="tableName">The selected table</param>
        /// <returns>The datatable</returns>
        public DataTable GetTable(string tableName = "")
        {
            // A table switch always reads unsplit data; header row, start row and delimiters stay
            // as the last ReadData set them.
            _reader.ColumnToSplit = String.Empty;
            _reader.SelectedTableName = tableName;
            m_dataTable = _reader.ReadData();
            return m_dataTable;
        }

        /// <summary>
        /// Saves the new datatable in case the original source was modified (i.e. user edited the data table)
        /// </summary>
        /// <param name="newDt">The new data table</param>
        public void SaveMappingSource(DataTable newDt)
        {
            m_dataTable = newDt;
        }

        public String[] GetTableColumnNames(DataTable dataTable = null)
        {
            var dataT = m_dataTable;
            if (dataTable != null)
            {
                dataT = dataTable;
            }
            var tableNames = new List<string>();
            // Empty array when there is no table or it has no rows; only string columns that the
            // reader does not report as split are listed.
            if (dataT != null && dataT.Rows.Count > 0)
            {
                foreach (DataColumn column in dataT.Columns)
                {
                    if (!_reader.ColumnIsSplit(column.ColumnName) && column.DataType == typeof(String))
                    {
                        tableNames.Add(column.ColumnName);
                    }
                }
            }
            return tableNames.ToArray();
        }
    }
}
