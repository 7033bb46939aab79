/*
 * Checks station validation. One test covers how StationDataController marks empty required cells
 * and how it refuses tables that are not the station table. Another covers how
 * StationManagerViewPresenter finds names repeated inside a batch of new stations. The template,
 * the table definition and the data rows are all built in memory for these tests.
 */
using System;
using System.Data;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.StationManager;
using Xunit;

namespace GALMETRA.Tests.StationManager
{
    public class StationDataControllerTests
    {
        [Fact]
        public void MandatoryCheckFlagsEveryEmptyRequiredCellButNotTheIdentity()
        {
            // The template makes ID an identity primary key, Name required and X nullable, so only
            // Name should count as mandatory.
            var template = new Template();
            Table station = template.AddNewTable("Station", "Stations");
            Field id = station.AddNewField("ID", DataType.Integer);
            id.Identity = true;
            station.SetPrimaryKey(id);
            station.AddNewField("Name", DataType.String).Nullable = false;
            station.AddNewField("X", DataType.Double).Nullable = true;

            var data = new DataTable("station");
            data.Columns.Add("ID", typeof(int));
            data.Columns.Add("Name");
            data.Columns.Add("X", typeof(double));
            // Every ID is empty, as for new rows whose identity is not assigned yet.
            DataRow filled = data.Rows.Add(DBNull.Value, "W1", DBNull.Value);
            DataRow empty1 = data.Rows.Add(DBNull.Value, DBNull.Value, 1.0);
            DataRow empty2 = data.Rows.Add(DBNull.Value, DBNull.Value, 2.0);

            // The call returns true while any required cell is empty, and it marks each such cell
            // as a column error on its row.
            Assert.True(StationDataController.DoMandatoryFieldsHaveValue(data, station));
            // Every offending row is marked, not only the first; the identity ID and the nullable X are not required.
            Assert.NotEqual("", empty1.GetColumnError("Name"));
            Assert.NotEqual("", empty2.GetColumnError("Name"));
            // The first row has its Name, and its empty X is allowed, so the row carries no error
            // at all.
            Assert.False(filled.HasErrors);
            Assert.Equal("", empty1.GetColumnError("ID"));
            // Only required fields that are not the identity are named; with one such field, no
            // separator appears.
            Assert.Equal("Name", StationDataController.GetMandatoryFieldsAsOneString(data, station));

            empty1["Name"] = "W2";
            // With the first empty row filled and the second deleted, no checked row has an empty
            // required cell, so the result turns false.
            empty2.Delete();
            Assert.False(StationDataController.DoMandatoryFieldsHaveValue(data, station));
        }

        [Fact]
        public void AddStationRecordsRefusesEmptyTablesAndOtherTables()
        {
            var other = new DataTable("sample");
            other.Columns.Add("ID", typeof(int));
            // An empty table is refused even before its name matters.
            Assert.Throws<ArgumentNullException>(() => StationDataController.Instance.AddStationRecords(other));
            other.Rows.Add(1);
            // With a row added, the table is still refused because it is named sample, not
            // station, and the message names it.
            var ex = Assert.Throws<ArgumentNullException>(() => StationDataController.Instance.AddStationRecords(other));
            Assert.Contains("sample", ex.Message);
        }
    }
}

namespace GALMETRA.Tests.StationManager
{
    public class StationManagerViewPresenterTests
    {
        [Fact]
        public void NamesRepeatedInsideTheBatchAreRefusedBeforeTheDatabaseIsAsked()
        {
            var records = new System.Data.DataTable("station");
            records.Columns.Add("ID");
            records.Columns.Add("Name");
            // The empty IDs mark all five rows as new stations.
            records.Rows.Add("", "W1");
            records.Rows.Add("", "W2");
            records.Rows.Add("", "W1");
            records.Rows.Add("", "W1");
            records.Rows.Add("", "w2");

            using (var presenter = new StationManagerViewPresenter())
            {
                // A null batch counts as valid and gives an empty message.
                Assert.True(presenter.ValidateNewStationNames(null, out string none));
                Assert.Equal("", none);
                Assert.False(presenter.ValidateNewStationNames(records, out string message));
                // W1 is listed once although it repeats twice; w2 differs from W2 by case only and is no clash.
                Assert.Contains("W1", message);
                Assert.DoesNotContain("W1,W1", message);
                Assert.DoesNotContain("W2", message);
            }
        }
    }
}
