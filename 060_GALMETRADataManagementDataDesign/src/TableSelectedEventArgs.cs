/*
 * Holds the selected Table, stored as passed to the constructor with no null check and read-only
 * outside.
 */
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Data.Design
{
    public class TableSelectedEventArgs
    {
        public Table Table
        {
            get;
            private set;
        }

        public TableSelectedEventArgs(Table table)
        {
            this.Table = table;
        }
    }
}
