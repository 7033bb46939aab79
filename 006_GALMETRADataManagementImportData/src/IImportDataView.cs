/*
 * View contract for reading tabular import data: header and first data rows, delimiters, a column
 * to split, and filling from a DataTable.
 */
using System.Data;

namespace GALMETRA.DataManagement.ImportData
{
	public interface IImportDataView
	{
		int HeaderRow { get; set; }

		int StartDataRow { get; set; }

		string[] Delimiters { get; }

		string ColumnToSplit { get; }

		void PopulateView(DataTable table);

		void ReadData(bool forceRead = false);

		void SetDataSource();
	}
}
