/*
 * Exercises the SQLite data provider end to end against a real database file in a temporary
 * folder. Each test builds a database from the shared Station/Sample template, then works on it
 * through queries, upgrades or field edits. It checks the result either on the live provider or
 * after reopening the file. The constructor fixes the path and the logger before any test body
 * runs, and Dispose removes the whole folder afterwards. Each test ends by disconnecting its
 * provider.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Upgrading;
using GALMETRA.DataManagement;
using GALMETRA.DataManagement.Internal;
using Xunit;

namespace GALMETRA.Tests.Data
{
    public class SQLiteProjectDatabaseTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so the GUID gives each test its own folder
        /// and database file; no test sees another's rows or schema.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "GalmetraData" + Guid.NewGuid().ToString("N"));
        private readonly string m_path;

        public SQLiteProjectDatabaseTests()
        {
            Logger.SetLogger(new NonLogger());
            m_path = Path.Combine(m_folder, "project.db");
        }

        public void Dispose()
        {
            // The recursive delete also removes the backup subfolder that the backup test creates.
            // The existence check covers a test that never created anything on disk.
            if (Directory.Exists(m_folder)) Directory.Delete(m_folder, true);
        }

        /// <summary>Station (identity key, unique name) and Sample referencing it.</summary>
        internal static Template StationTemplate()
        {
            var template = new Template();
            Table station = template.AddNewTable("Station", "Stations");
            Field id = station.AddNewField("Id", DataType.Integer);
            // No insert in these tests supplies Id, so the database assigns it. The tests that
            // write Station_Id values 1, 2 and 3 rely on the three seeded stations receiving those
            // Ids in insertion order.
            id.Identity = true;
            station.SetPrimaryKey(id);
            Field name = station.AddNewField("Name", DataType.String);
            name.Size = 50;
            name.Nullable = false;
            // Name is required and unique, so the seeding helper must keep its names distinct.
            station.AddUniqueKey(name);
            station.AddNewField("Depth", DataType.Double);

            Table sample = template.AddNewTable("Sample", "Samples");
            Field sid = sample.AddNewField("Id", DataType.Integer);
            sid.Identity = true;
            sample.SetPrimaryKey(sid);
            Field stationId = sample.AddNewField("Station_Id", DataType.Integer);
            sample.AddNewField("Value", DataType.Double);
            sample.AddNewField("Sampled", DataType.DateTime);
            // Links Sample.Station_Id to Station.Id. The missing-row test depends on the database
            // enforcing this key, and the delete-field tests on it surviving.
            sample.AddForeignKey(stationId, station, id);
            return template;
        }

        private DataProvider CreateDatabase(ITemplate template)
        {
            // The file is created from the template first; a provider is then fetched for the same
            // path and type and connected, because every caller issues queries immediately.
            DataManager.CreateDataProvider(m_path, DataProviderType.SQLite, template);
            DataProvider provider = DataManager.GetDataProvider(m_path, DataProviderType.SQLite);
            provider.Connect();
            return provider;
        }

        private static void AddStations(DataProvider provider)
        {
            Table station = provider.Template.GetTableByName("Station");
            Field name = station.GetFieldByName("Name"), depth = station.GetFieldByName("Depth");
            // Seeds W1, W2 and W3 with depths 10, 20 and 30. The update, join, backup and upgrade
            // tests all build their expected counts and orders on these three rows.
            foreach (var (n, d) in new[] { ("W1", 10.0), ("W2", 20.0), ("W3", 30.0) })
                provider.ExecuteNonQuery(Query.Insert(new[] { name, depth }, new object[] { n, d }));
        }

        [Fact]
        public void TemplateCreatesTablesFieldsAndKeys()
        {
            // The provider is disconnected at once, so the reopened provider below must read
            // tables and keys from the stored file rather than from the template object passed in.
            CreateDatabase(StationTemplate()).Disconnect();

            DataProvider reopened = DataManager.GetDataProvider(m_path, DataProviderType.SQLite, false);
            reopened.Connect();
            // Besides the two template tables, the created database is expected to hold a
            // DatabaseProperty table.
            Assert.NotNull(reopened.Template.GetTableByName("DatabaseProperty"));
            Table station = reopened.Template.GetTableByName("Station");
            Table sample = reopened.Template.GetTableByName("Sample");
            Assert.Equal(new[] { "Id" }, station.PrimaryKeyFields.Select(f => f.Name));
            Assert.True(station.GetFieldByName("Name").PartOfUniqueKey);
            Assert.False(station.GetFieldByName("Name").Nullable);
            ForeignKey key = Assert.Single(sample.ForeignKeys);
            Assert.Equal("Station", key.ReferencedTable.Name);
            Assert.Equal("Station_Id", key.ReferencingFields.Single().Name);
            reopened.Disconnect();
        }

        [Fact]
        public void RowsAreInsertedUpdatedSelectedAndDeleted()
        {
            DataProvider provider = CreateDatabase(StationTemplate());
            AddStations(provider);
            Table station = provider.Template.GetTableByName("Station");
            Field name = station.GetFieldByName("Name"), depth = station.GetFieldByName("Depth");

            // W2 goes from 20 to 25. The filter Depth > 15 then keeps W3 (30) and W2 (25) and
            // drops W1 (10); descending order puts W3 first, so row 1 is W2 with 25.
            provider.ExecuteNonQuery(Query.Update(depth, 25.0).Where(Condition.Equal(name, "W2")));
            DataTable deep = provider.ExecuteDataTable(Query.Select(name, depth).Where(Condition.Greater(depth, 15.0)).OrderByDescending(depth));
            Assert.Equal(new[] { "W3", "W2" }, deep.Rows.Cast<DataRow>().Select(r => (string)r["Name"]));
            Assert.Equal(25.0, deep.Rows[1]["Depth"]);

            provider.ExecuteNonQuery(Query.DeleteFrom(station).Where(Condition.Equal(name, "W1")));
            // After W1 is removed, two stations remain. Convert.ToInt64 accepts whatever integer
            // type the provider returns for the count.
            Assert.Equal(2L, Convert.ToInt64(provider.ExecuteScalar(Query.Select(Function.Count(station.GetFieldByName("Id"))))));
            provider.Disconnect();
        }

        [Fact]
        public void SelectJoinsOrdersAndLimits()
        {
            DataProvider provider = CreateDatabase(StationTemplate());
            AddStations(provider);
            Table station = provider.Template.GetTableByName("Station"), sample = provider.Template.GetTableByName("Sample");
            Field stationName = station.GetFieldByName("Name"), stationId = station.GetFieldByName("Id");
            Field sampleStation = sample.GetFieldByName("Station_Id"), value = sample.GetFieldByName("Value");
            // Sample i points at station i and gets value i × 1.5: W1 1.5, W2 3.0, W3 4.5.
            for (int i = 1; i <= 3; i++)
                provider.ExecuteNonQuery(Query.Insert(new[] { sampleStation, value }, new object[] { i, i * 1.5 }));

            // Sorted by value descending, the joined rows are W3, W2, W1. With 2 as the first
            // argument, the test expects only the top two rows, W3 then W2.
            var query = Query.Select(2, stationName, value)
                .InnerJoin(station, sample, Condition.Equal(stationId, sampleStation))
                .OrderByDescending(value);
            DataTable rows = provider.ExecuteDataTable(query);

            Assert.Equal(new[] { "W3", "W2" }, rows.Rows.Cast<DataRow>().Select(r => (string)r["Name"]));
            provider.Disconnect();
        }

        [Fact]
        public void ReferencingAMissingRowIsRefused()
        {
            DataProvider provider = CreateDatabase(StationTemplate());
            Table sample = provider.Template.GetTableByName("Sample");

            // This test adds no stations, so Station_Id 99 references nothing. Any exception type
            // is accepted because the test does not pin the one the provider raises.
            Assert.ThrowsAny<Exception>(() => provider.ExecuteNonQuery(
                Query.Insert(new[] { sample.GetFieldByName("Station_Id") }, new object[] { 99 })));
            provider.Disconnect();
        }

        [Fact]
        public void BackupCopiesTheDatabaseAndDeleteRemovesIt()
        {
            DataProvider provider = CreateDatabase(StationTemplate());
            AddStations(provider);
            string backupFolder = Path.Combine(m_folder, "backup");

            // The backup is taken while still connected. The test expects it in the given folder,
            // named after the database file with a .bak extension.
            provider.Backup(backupFolder, null);
            provider.Disconnect();

            string backup = Path.Combine(backupFolder, "project.bak");
            Assert.True(File.Exists(backup));
            // The original database is deleted before the backup is opened, so the three stations
            // counted below can only come from the copy.
            DataManager.DeleteDataProvider(m_path, DataProviderType.SQLite);
            Assert.False(DataManager.DataProviderExists(m_path, DataProviderType.SQLite));

            DataProvider restored = DataManager.GetDataProvider(backup, DataProviderType.SQLite);
            restored.Connect();
            Assert.Equal(3L, Convert.ToInt64(restored.ExecuteScalar(Query.Select(Function.Count(restored.Template.GetTableByName("Station").GetFieldByName("Id"))))));
            restored.Disconnect();
        }

        [Fact]
        public void UpgradeAddsTheFieldsAndTablesOfANewerTemplate()
        {
            DataProvider provider = CreateDatabase(StationTemplate());
            AddStations(provider);

            // A fresh copy of the template plus one Station field and one new table. Comparing it
            // with the stored schema must therefore report an upgrade.
            Template newer = StationTemplate();
            newer.GetTableByName("Station").AddNewField("Elevation", DataType.Double);
            Table site = newer.AddNewTable("Site", "Sites");
            Field siteId = site.AddNewField("Id", DataType.Integer);
            siteId.Identity = true;
            site.SetPrimaryKey(siteId);

            TemplateUpgrade upgrade = provider.Template.GetUpgrade(newer);
            Assert.True(upgrade.UpgradeRequired);
            provider.ApplyUpgrade(upgrade);
            // Reloading rereads the schema, so the asserts below see what the upgrade actually
            // stored. The three seeded rows must still be there.
            provider.ReloadTemplate();

            Assert.NotNull(provider.Template.GetTableByName("Station").GetFieldByName("Elevation"));
            Assert.NotNull(provider.Template.GetTableByName("Site"));
            Assert.Equal(3, provider.ExecuteDataTable(Query.SelectAllFrom(provider.Template.GetTableByName("Station"))).Rows.Count);
            provider.Disconnect();
        }

        [Fact]
        public void UpgradeMakesAForeignKeyTheNewerTemplateAddsSoNoUpgradeIsLeft()
        {
            Template older = StationTemplate();
            Table oldSample = older.GetTableByName("Sample");
            // The older database is created without Sample's foreign key, so the newer template
            // differs from it only by that key.
            oldSample.RemoveForeignKey(oldSample.ForeignKeys.Single());
            DataProvider provider = CreateDatabase(older);
            AddStations(provider);
            Template newer = StationTemplate();

            TemplateUpgrade upgrade = provider.Template.GetUpgrade(newer);
            Assert.Single(upgrade.ForeignKeysToAdd);
            // This test does not reload the template. Comparing again against the newer template
            // must already find nothing left, so applying the upgrade is expected to update
            // provider.Template itself.
            provider.ApplyUpgrade(upgrade);

            Assert.Single(provider.Template.GetTableByName("Sample").ForeignKeys);
            Assert.False(provider.Template.GetUpgrade(newer).UpgradeRequired);
            Assert.Equal(3, provider.ExecuteDataTable(Query.SelectAllFrom(provider.Template.GetTableByName("Station"))).Rows.Count);
            provider.Disconnect();
        }

        [Fact]
        public void DecliningToDropRowsForANewRequiredFieldCancelsTheUpgrade()
        {
            DataProvider provider = CreateDatabase(StationTemplate());
            AddStations(provider);
            Template newer = StationTemplate();
            // A required text field with no default cannot be filled for the three existing rows.
            // The upgrade is expected to ask the acknowledger about dropping those rows.
            newer.GetTableByName("Station").AddNewField("Code", DataType.String).Nullable = false;

            Assert.Throws<OperationCanceledException>(() =>
                provider.ApplyUpgrade(provider.Template.GetUpgrade(newer), true, new Answer(AcknowledgeResult.No)));

            Assert.False(provider.IsInTransaction);
            provider.ReloadTemplate();
            Assert.Null(provider.Template.GetTableByName("Station").GetFieldByName("Code"));
            Assert.Equal(3, provider.ExecuteDataTable(Query.SelectAllFrom(provider.Template.GetTableByName("Station"))).Rows.Count);
            provider.Disconnect();
        }

        [Fact]
        public void ACategoryAddedToTheSecondProjectsViewGetsThatViewsRecord()
        {
            DataProvider provider = CreateDatabase(StationTemplate());
            provider.CreateView(1);
            provider.CreateView(2);
            provider.ApplyView(1);
            // A "Wells" category is recorded while view 1 is active. An equally named category is
            // then created under view 2, so the two records share a name but belong to different
            // views.
            provider.AddViewCategoryRecord(provider.Template.AddNewCategory("Wells"));
            provider.ApplyView(2);
            Category second = provider.Template.AddNewCategory("Wells");

            provider.AddViewCategoryRecord(second);

            // Raw SQL with a bound parameter reads the stored View_Id for the second category,
            // which must be 2, the view active when it was added.
            provider.Sql = "SELECT [View_Id] FROM [ViewCategory] WHERE [Id] = @Id";
            provider.AddParameter("@Id", second.Id);
            Assert.Equal(2, Convert.ToInt32(provider.ExecuteScalar()));
            provider.Disconnect();
        }

        [Fact]
        public void ANumberIsAValidValueForANumberField()
        {
            DataProvider provider = CreateDatabase(StationTemplate());
            Field depth = provider.Template.GetTableByName("Station").GetFieldByName("Depth");

            // The value is passed as text. A numeric string must pass validation for a Double
            // field, and the exception's message becomes the failure text if it does not.
            Assert.True(provider.IsValidFieldValue(depth, "5", out Exception ex), ex?.Message);
            provider.Disconnect();
        }

        [Fact]
        public void APlainTextDefaultIsAValidValueForATextField()
        {
            DataProvider provider = CreateDatabase(StationTemplate());
            Field name = provider.Template.GetTableByName("Station").GetFieldByName("Name");

            Assert.True(provider.IsValidFieldValue(name, "Unknown", out Exception ex), ex?.Message);
            provider.Disconnect();
        }

        [Fact]
        public void DeletingAFieldOfAReferencedTableKeepsTheReferencingRowsAndKey()
        {
            DataProvider provider = CreateDatabase(StationTemplate());
            AddStations(provider);
            Table sample = provider.Template.GetTableByName("Sample");
            // One Sample row referencing station 1 (W1). The test expects removing a Station
            // column to leave this row and its foreign key in place.
            provider.ExecuteNonQuery(Query.Insert(new[] { sample.GetFieldByName("Station_Id") }, new object[] { 1 }));

            provider.DeleteField(provider.Template.GetTableByName("Station").GetFieldByName("Depth"), true);

            Assert.Equal(1, provider.ExecuteDataTable(Query.SelectAllFrom(provider.Template.GetTableByName("Sample"))).Rows.Count);
            Assert.Equal("Station", provider.Template.GetTableByName("Sample").ForeignKeys.Single().ReferencedTable.Name);
            provider.Disconnect();
        }

        [Fact]
        public void DeletingAFieldOfAReferencedTableInATransactionKeepsTheReferencingRowsAndKey()
        {
            DataProvider provider = CreateDatabase(StationTemplate());
            AddStations(provider);
            Table sample = provider.Template.GetTableByName("Sample");
            provider.ExecuteNonQuery(Query.Insert(new[] { sample.GetFieldByName("Station_Id") }, new object[] { 1 }));

            provider.BeginTransaction();
            // The same deletion inside an explicit transaction, with the flag set to false. Unlike
            // the previous test, the template is reloaded after the commit before the rows and
            // keys are checked.
            provider.DeleteField(provider.Template.GetTableByName("Station").GetFieldByName("Depth"), false);
            provider.CommitTransaction();
            provider.ReloadTemplate();

            Assert.Equal(1, provider.ExecuteDataTable(Query.SelectAllFrom(provider.Template.GetTableByName("Sample"))).Rows.Count);
            Assert.Equal("Station", provider.Template.GetTableByName("Sample").ForeignKeys.Single().ReferencedTable.Name);
            provider.Disconnect();
        }

        [Fact]
        public void ATextDefaultReadsBackAsEnteredAndSurvivesARebuild()
        {
            Template template = StationTemplate();
            // The default contains a single quote, which a SQL text literal has to escape. It must
            // read back unchanged from the reopened file, and again after a Station column is
            // deleted.
            template.GetTableByName("Station").AddNewField("Owner", DataType.String).DefaultValue = "O'Brien";
            CreateDatabase(template).Disconnect();
            DataProvider provider = DataManager.GetDataProvider(m_path, DataProviderType.SQLite, false);
            provider.Connect();

            provider.DeleteField(provider.Template.GetTableByName("Station").GetFieldByName("Depth"), true);

            Assert.Equal("O'Brien", provider.Template.GetTableByName("Station").GetFieldByName("Owner").DefaultValue);
            provider.Disconnect();
        }

        [Fact]
        public void AByteFieldReadsBackAsByte()
        {
            Template template = StationTemplate();
            template.GetTableByName("Station").AddNewField("Flag", DataType.Byte);
            CreateDatabase(template).Disconnect();
            DataProvider provider = DataManager.GetDataProvider(m_path, DataProviderType.SQLite, false);
            provider.Connect();

            // The Byte type must survive the round trip through the stored schema rather than come
            // back as a wider integer type.
            Assert.Equal(DataType.Byte, provider.Template.GetTableByName("Station").GetFieldByName("Flag").DataType);
            provider.Disconnect();
        }

        [Fact]
        public void ATextFieldsNewLengthIsStored()
        {
            Template template = StationTemplate();
            template.GetTableByName("Station").AddNewField("Owner", DataType.String).Size = 20;
            DataProvider provider = CreateDatabase(template);

            // The text field's length goes from 20 to 100. Reloading checks that the new size was
            // stored, not just set on the template in memory.
            provider.ModifyFieldDataType(provider.Template.GetTableByName("Station").GetFieldByName("Owner"), DataType.String, 100);
            provider.ReloadTemplate();

            Assert.Equal(100, provider.Template.GetTableByName("Station").GetFieldByName("Owner").Size);
            provider.Disconnect();
        }

        private class Answer : GALMETRA.DataManagement.IAcknowledger
        {
            private readonly AcknowledgeResult m_result;
            public Answer(AcknowledgeResult result) { m_result = result; }
            public AcknowledgeResult Confirm(string message, bool cancelable, Exception ex = null, string helpTopic = null) => m_result;
        }
    }
}
