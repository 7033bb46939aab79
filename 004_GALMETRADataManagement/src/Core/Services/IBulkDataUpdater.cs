using System.Data;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
  /// <summary>
  /// An interface that can insert or update a data table into its respective 
  /// database table.
  /// </summary>
  interface IBulkDataUpdater
  {
    /// <summary>
    /// UpdateData changes existing rows; InsertData adds new rows.
    /// </summary>
    void UpdateData(Table table, DataTable data);
    void InsertData(Table table, DataTable data);
  }
}
