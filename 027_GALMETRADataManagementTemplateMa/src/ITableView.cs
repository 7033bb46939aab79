/*
 * Describes a view of one Table, which can only be assigned through SetTable together with a
 * ViewMode.
 */
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.TemplateManager
{
    public interface ITableView
    {
        Table Table { get; }

        ViewMode ViewMode { get; set; }

        void SetTable(Data.Table table, ViewMode mode);
    }
}
