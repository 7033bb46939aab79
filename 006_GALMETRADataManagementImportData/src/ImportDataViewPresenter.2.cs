using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.DataSourceReader;
using GALMETRA.DataManagement.ImportData.Interfaces;

namespace GALMETRA.DataManagement.ImportData
{
    /// <summary>
    /// Import data view presenter.
    /// </summary>
    public class ImportDataViewPresenter : Presenter<IImportDataView>
    {
        /// <summary>
        /// The data table.
        /// </summary>
        private DataTable m_dataTable;

        /// <summary>
        /// The source.
        /// </summary>
        private string m_source;

        /// <summary>
        /// Data importer.
        /// </summary>
        private IDataImport _importer;

        public ImportDataViewPresenter(IDataImport importer)
        {
            _importer = importer;
        }

        /// <summary>
        /// On view ready.
        /// </summary>
        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        /// <summary>
        /// On close view.
        /// </summary>
        public override void OnCloseView()
        {
            this.CloseView();
        }

        /// <summary>
        /// Gets table names from data source.
        /// </summary>
        /// <returns>The table list.</returns>
        public List<string> GetTableNames()
        {
            return _importer.TableNames.ToList();
        }

        /// <summary>
        /// Determines whether hide header row.
        /// </summary>
        /// <returns>A <see cref="bool"/> determines whether hide header row.</returns>
        public bool HideHeaderRow()
        {
            // Only Excel and Text sources have a selectable header row.
            return !(this.DataSourceType == DataReaderTypes.ExcelReader || this.DataSourceType == DataReaderTypes.TextReader);
        }

        /// <summary>
        /// Gets data source type.
        /// </summary>
        public DataReaderTypes DataSourceType => _importer.DataReaderType;

        /// <summary>
        /// Determines whether is same source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The determines whether is same source.</returns>
        public bool IsSameSource(string source)
        {
            // m_source is null until the first read, so that comparison is false and a read
            // follows. A null source argument throws. The comparison ignores case.
            return source.Equals(this.m_source, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        /// <param name="tableName">The table name.</param>
        public void ReadData(string tableName = "")
        {
            var dataReader = _importer.GetDataReader();

            // Reader settings must be applied before _importer.ReadData, because they are read
            // from the view at this moment. Delimiters apply only to text readers.
            dataReader.HeaderRow = this.View.HeaderRow;
            dataReader.StartDataRow = this.View.StartDataRow;
            dataReader.ColumnToSplit = this.View.ColumnToSplit;
            if (dataReader.Type == DataReaderTypes.TextReader)
            {
                (dataReader as TextDataReader).Delimiters = this.View.Delimiters;
            }

            this.m_dataTable = _importer.ReadData(tableName);
            // The source is remembered so IsSameSource can skip re-reading the same file.
            this.m_source = _importer.DataSourceFile;
            this.View.PopulateView(this.m_dataTable);
        }

        /// <summary>
        /// Gets the <see cref="DataTable"/>.
        /// </summary>
        /// <param name="tableName">The table name.</param>
        /// <returns>The <see cref="DataTable"/>.</returns>
        public DataTable GetTable(string tableName = "")
        {
            // Switching tables clears the split column so the new table is read unsplit. Header
            // row, start row and delimiters are not re-applied here.
            _importer.GetDataReader().ColumnToSplit = string.Empty;
            this.m_dataTable = _importer.ReadData(tableName);
            return this.m_dataTable;
        }

        /// <summary>
        /// Save mapping source.
        /// </summary>
        /// <param name="newDt">The new Data table.</param>
        public void SaveMappingSource(DataTable newDt)
        {
            this.m_dataTable = newDt;
            _importer.DataMapping.SourceTable = newDt;
        }

        /// <summary>
        /// Gets the table column names.
        /// </summary>
        /// <param name="dataTable">The <see cref="DataTable"/>'s.</param>
        /// <returns>The <see cref="DataTable"/> column names.</returns>
        public string[] GetTableColumnNames(DataTable dataTable = null)
        {
            var table = this.m_dataTable;
            if (dataTable != null)
            {
                table = dataTable;
            }

            var columns = new List<string>();
            var dataReader = _importer.GetDataReader();

            // An empty or missing table yields no names. Only string columns that the reader has
            // not already split are offered for splitting.
            if (table != null && table.Rows.Count > 0)
            {
                foreach (DataColumn col in table.Columns)
                {
                    if (!dataReader.ColumnIsSplit(col.ColumnName) && 
                        col.DataType == typeof(string))
                    {
                        columns.Add(col.ColumnName);
                    }
                }
            }

            return columns.ToArray();
        }
    }
}
