/*
 * Saves a populated SQLite project as a template file, filtering the exported rows per table with
 * a condition. It then reads the file back through TemplateFile to check which rows were kept,
 * that empty tables keep their structure, and which version was stored. The temp folder is created
 * in the constructor and removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Internal;
using Xunit;

namespace GALMETRA.Tests.Data
{
    public class TemplateExportTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "GalmetraExport" + Guid.NewGuid().ToString("N"));

        public TemplateExportTests()
        {
            Logger.SetLogger(new NonLogger());
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            if (Directory.Exists(m_folder)) Directory.Delete(m_folder, true);
        }

        [Fact]
        public void SavedTemplateKeepsOnlyTheRowsThatMeetEachTablesCondition()
        {
            string db = Path.Combine(m_folder, "project.db");
            DataManager.CreateDataProvider(db, DataProviderType.SQLite, SQLiteProjectDatabaseTests.StationTemplate());
            DataProvider provider = DataManager.GetDataProvider(db, DataProviderType.SQLite);
            provider.Connect();
            Table station = provider.Template.GetTableByName("Station"), sample = provider.Template.GetTableByName("Sample");
            foreach (var (n, d) in new[] { ("W1", 10.0), ("W2", 20.0), ("W3", 30.0) })
                provider.ExecuteNonQuery(Query.Insert(new[] { station.GetFieldByName("Name"), station.GetFieldByName("Depth") }, n, d));
            int version = provider.Template.Version;

            string file = Path.Combine(m_folder, "export.template");
            // Each table maps to the condition its exported rows must meet. Depth > 15 keeps W2
            // (20) and W3 (30) and drops W1 (10). Sample maps to null and has no rows, so only its
            // structure is exported.
            provider.SaveDatabaseAsTemplate(file, new Dictionary<Table, Condition>
            {
                { station, Condition.Greater(station.GetFieldByName("Depth"), 15.0) },
                { sample, null }
            }, 7);
            // The provider's own template keeps its version.
            Assert.Equal(version, provider.Template.Version);
            provider.Disconnect();

            // TemplateFile is disposable, so the using block releases the package once reading is
            // done.
            using (var saved = new TemplateFile(file))
            {
                DataSet data = saved.GetData();
                // The names are sorted first because the stored row order is not relied upon.
                Assert.Equal(new[] { "W2", "W3" }, data.Tables["Station"].Rows.Cast<DataRow>().Select(r => r["Name"].ToString()).OrderBy(n => n));
                Assert.Equal(0, data.Tables["Sample"].Rows.Count);
                // Serializing raises the version by one (TemplateService passes one lower).
                Assert.Equal(8, saved.GetTemplate().Version);
                // Sample must still be in the saved structure even though it exported no rows.
                Assert.NotNull(saved.GetTemplate().GetTableByName("Sample"));
            }
        }
    }
}
