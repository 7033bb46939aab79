/*
 * Checks in-memory template operations: merging an incoming template into an existing one,
 * choosing a display field, XML serialization of a foreign key name, and packing structure and
 * data into a template file. Both sides of each merge start as the same Station/Sample template
 * from the database tests, and each test changes only what it checks. Only the template file test
 * touches disk, in its own temporary folder that is removed in a finally block.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Internal;
using Xunit;

namespace GALMETRA.Tests.Data
{
    public class TemplateTests
    {
        public TemplateTests()
        {
            // As in the database tests, the logger is replaced before each test runs.
            Logger.SetLogger(new NonLogger());
        }

        [Fact]
        public void MergeAddsTablesAndFieldsAndKeepsExistingOnes()
        {
            Template existing = SQLiteProjectDatabaseTests.StationTemplate();
            Template incoming = SQLiteProjectDatabaseTests.StationTemplate();
            incoming.GetTableByName("Station").AddNewField("Elevation", DataType.Double);
            incoming.GetTableByName("Station").GetFieldByName("Name").Size = 80;
            existing.AddNewTable("Local", "Local").AddNewField("Note", DataType.String);

            // The merge must add Elevation, take the incoming Name size of 80 over 50, and keep
            // the Local table, which the incoming template lacks. A second merge of the same
            // template must then report NoChanges.
            Assert.Equal(MergeResult.Changes, existing.Merge(incoming));

            Table station = existing.GetTableByName("Station");
            Assert.NotNull(station.GetFieldByName("Elevation"));
            Assert.Equal(80, station.GetFieldByName("Name").Size);
            Assert.NotNull(existing.GetTableByName("Local"));
            Assert.True(existing.ContainsSubset(incoming));
            Assert.Equal(MergeResult.NoChanges, existing.Merge(incoming));
        }

        [Fact]
        public void MergeTakesAnIncomingIntegerIdentityOnAFieldThatWasText()
        {
            Template existing = SQLiteProjectDatabaseTests.StationTemplate();
            Template incoming = SQLiteProjectDatabaseTests.StationTemplate();
            existing.AddNewTable("Site", "Sites").AddNewField("Id", DataType.String);
            // The existing Site.Id is text and the incoming one is an integer identity. After the
            // merge, the incoming type and identity flag are expected to win.
            incoming.AddNewTable("Site", "Sites").AddNewField("Id", DataType.Integer).Identity = true;

            existing.Merge(incoming);

            Field id = existing.GetTableByName("Site").GetFieldByName("Id");
            Assert.Equal(DataType.Integer, id.DataType);
            Assert.True(id.Identity);
        }

        [Fact]
        public void MergeMovesAForeignKeyToAnIncomingPrimaryKeyOnAnotherFieldOfTheSameSize()
        {
            Template existing = SQLiteProjectDatabaseTests.StationTemplate();
            Template incoming = SQLiteProjectDatabaseTests.StationTemplate();
            Table station = incoming.GetTableByName("Station"), sample = incoming.GetTableByName("Sample");
            sample.RemoveForeignKey(sample.ForeignKeys.Single());
            // The incoming Station's primary key moves to Name, which is 50 long like the new
            // Station_Name field. The existing key points Station_Id at Id; after the merge it
            // must reference Name.
            station.SetPrimaryKey(station.GetFieldByName("Name"));
            Field stationName = sample.AddNewField("Station_Name", DataType.String);
            stationName.Size = 50;
            sample.AddForeignKey(stationName, station, station.GetFieldByName("Name"));

            existing.Merge(incoming);

            ForeignKey key = existing.GetTableByName("Sample").ForeignKeys.Single();
            Assert.Equal("Name", key.ReferencedFields.Single().Name);
        }

        [Fact]
        public void AFieldOfTheSameTableCanBeSetAsDisplayField()
        {
            Table station = SQLiteProjectDatabaseTests.StationTemplate().GetTableByName("Station");
            Field name = station.GetFieldByName("Name");

            station.GetFieldByName("Id").DisplayField = name;

            // Same checks reference identity, so the display field must be the field object
            // itself, not a copy.
            Assert.Same(name, station.GetFieldByName("Id").DisplayField);
        }

        [Fact]
        public void AForeignKeysNameIsKeptBySerialization()
        {
            Template template = SQLiteProjectDatabaseTests.StationTemplate();
            template.GetTableByName("Sample").ForeignKeys.Single().ForeignKeyName = "FK_Sample_Station";

            // The key name must survive a serialize and deserialize round trip.
            ITemplate read = Template.DeserializeTemplate(template.SerializeTemplate());

            Assert.Equal("FK_Sample_Station", read.GetTableByName("Sample").ForeignKeys.Single().ForeignKeyName);
        }

        [Fact]
        public void TemplateFileRoundTripsStructureAndData()
        {
            string folder = Path.Combine(Path.GetTempPath(), "GalmetraTemplate" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                Template template = SQLiteProjectDatabaseTests.StationTemplate();
                string structure = Path.Combine(folder, "s.xml"), dataFile = Path.Combine(folder, "d.xml"), package = Path.Combine(folder, "t.dmt");
                File.WriteAllText(structure, template.SerializeTemplate());
                var data = new DataSet();
                DataTable stations = data.Tables.Add("Station");
                stations.Columns.Add("Name");
                stations.Rows.Add("W1");
                // WriteSchema stores the table's column definitions alongside the row, so the
                // package can rebuild the DataSet when it is read back.
                data.WriteXml(dataFile, XmlWriteMode.WriteSchema);

                TemplateFile.CreateTemplateFile(structure, dataFile, package);

                using (var file = new TemplateFile(package))
                {
                    ITemplate read = file.GetTemplate();
                    // The read template must match in structure and relationships, with the reason
                    // as the failure message, and keep its version. The single data row must read
                    // back as W1.
                    Assert.True(template.IsSimilar(read, CompareType.StructureAndRelationships, out string reason), reason);
                    Assert.Equal(template.Version, read.Version);
                    Assert.Equal("W1", file.GetData().Tables["Station"].Rows[0]["Name"]);
                }
            }
            finally
            {
                // Runs even when an assert fails, so the temporary folder is removed either way.
                Directory.Delete(folder, true);
            }
        }
    }
}
