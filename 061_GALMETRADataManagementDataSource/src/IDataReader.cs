using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.DataSourceReader.Constants;

namespace GALMETRA.DataManagement.DataSourceReader
{
    /// <summary>
    /// Interface for a Data Reader
    /// </summary>
    public interface IDataReader
    {
        /// <summary>
        /// Gets the data source.
        /// </summary>
        string DataSource { get; }

        /// <summary>
        /// The Type of Data Reader
        /// </summary>
        DataReaderTypes Type { get; }

        /// <summary>
        /// Row that the column headers are on
        /// </summary>
        int HeaderRow { get; set; }

        /// <summary>
        /// Row that the data starts on
        /// </summary>
        int StartDataRow { get; set; }

        /// <summary>
        /// Name of the column that needs to be split into other columns
        /// </summary>
        string ColumnToSplit { get; set; }

        /// <summary>
        /// Returns if the column is going to be split in the end result
        /// </summary>
        bool ColumnIsSplit(string columnName);

        /// <summary>
        /// Max records that will be returned when calling the DataReader's ReadData
        /// </summary>
        int MaxRecords { get; set; }

        /// <summary>
        /// Table or Sheet Name that will be read from the Datasource in ReadData
        /// </summary>
        string SelectedTableName { get; set; }

        /// <summary>
        /// List of Table or Sheet Names that can be selected for reading
        /// </summary>
        ReadOnlyCollection<string> TableNames { get; }

        /// <summary>
        /// Reads the data and returns it as a table
        /// </summary>
        DataTable ReadData();
    }
}
