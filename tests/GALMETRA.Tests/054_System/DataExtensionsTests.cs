/*
 * Checks the DataRow and DataTable extensions. They read typed values with a fallback default,
 * read deleted rows, find columns regardless of case, and list source rows that another table
 * lacks.
 */
using System;
using System.Data;
using Xunit;

namespace GALMETRA.Tests.Common
{
    public class DataExtensionsTests
    {
        private static DataTable NewTable()
        {
            var table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Depth", typeof(double));
            return table;
        }

        [Fact]
        public void RowValuesFallBackToTheDefaultAndDeletedRowsReadTheirOriginal()
        {
            var table = NewTable();
            table.Rows.Add(7, "MW-1", DBNull.Value);
            // AcceptChanges makes the row Unchanged. Deleting a row still in the Added state would
            // detach it outright, leaving no original values to read.
            table.AcceptChanges();
            DataRow row = table.Rows[0];

            // A missing column, like a DBNull value, gives the default instead of throwing.
            Assert.Equal(-1, row.GetValueAsInteger("Missing", -1));
            Assert.Null(row.GetValueAsNullableDouble("Depth"));
            Assert.Equal("none", row.GetValueAsString("Depth", "none"));

            row.Delete();
            // Indexing a deleted row normally throws, so these reads show the helpers falling back
            // to the row's original version.
            Assert.Equal(7, row.GetValueAsInteger("Id"));
            Assert.Equal("MW-1", row.GetValueAsString("Name"));
        }

        [Fact]
        public void TableFindsColumnsIgnoringCaseAndRowsMissingFromAnother()
        {
            var source = NewTable();
            source.Rows.Add(1, "a", 1.0);
            source.Rows.Add(2, "b", 2.0);
            var compared = NewTable();
            compared.Rows.Add(1, "a", 1.0);

            Assert.True(source.ContainsColumn("NAME"));
            Assert.False(source.ContainsColumn("Elevation"));

            // Only the row with Id 2 is absent from compared, so it is the one row returned.
            DataTable different = source.GetDifferentRecords(compared);
            Assert.Single(different.Rows);
            Assert.Equal(2, different.Rows[0]["Id"]);
        }

        // A source table and its database counterpart usually carry the same table name.
        [Fact]
        public void TablesWithTheSameNameAreCompared()
        {
            var source = NewTable();
            source.TableName = "Station";
            source.Rows.Add(1, "a", 1.0);
            source.Rows.Add(2, "b", 2.0);
            var compared = NewTable();
            compared.TableName = "Station";
            compared.Rows.Add(2, "b", 2.0);

            // Here compared lacks the row with Id 1, even though both tables carry the same name.
            DataTable different = source.GetDifferentRecords(compared);
            Assert.Single(different.Rows);
            Assert.Equal(1, different.Rows[0]["Id"]);
        }
    }
}
