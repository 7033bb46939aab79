/*
 * Exposes the report and template tables as Table objects, fetched through the base GetTable by
 * their Structure names on each access.
 */
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.ReportEditor.Data
{
    class KnownTables : GALMETRA.DataManagement.Core.Data.KnownTables
    {
        public static Table Report { get { return GetTable(Structure.Report.TableName); } }

        public static Table ReportTemplate { get { return GetTable(Structure.ReportTemplate.TableName); } }
    }
}
