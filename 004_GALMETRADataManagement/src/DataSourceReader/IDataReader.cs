/*
 * Describes a reader that turns a tabular source into a DataTable. Callers set the header row, the
 * first data row, the record limit and the selected table, chosen from TableNames, and then call
 * ReadData.
 */
using System.Collections.ObjectModel;
using System.Data;
using GALMETRA.DataManagement.Core.Import;

namespace GALMETRA.DataManagement.DataSourceReader
{
    public interface IDataReader
    {
        string DataSource { get; }
        DataReaderTypes Type { get; }
        int HeaderRow { get; set; }
        int StartDataRow { get; set; }
        string ColumnToSplit { get; set; }
        bool ColumnIsSplit(string columnName);


        int MaxRecords { get; set; }
        string SelectedTableName { get; set; }
        ReadOnlyCollection<string> TableNames { get; }

        DataTable ReadData();
    }
}
