/*
 * Creates a SQLite project whose Sample table has no foreign key and inserts Station rows with
 * explicit, widely spaced ids. It then upgrades the project to the full template, which has the
 * key, and checks that the ids are unchanged. Each instance works in its own temp folder, which
 * Dispose removes.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Upgrading;
using GALMETRA.DataManagement.Internal;
using Xunit;

namespace GALMETRA.Tests.Data
{
    public class SQLiteKeyUpgradeTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so concurrent test instances never
        /// share a folder.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "GalmetraKeys" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(m_folder)) Directory.Delete(m_folder, true);
        }

        [Fact]
        public void AddingAForeignKeyRebuildsTheDatabaseWithTheRowsKeepingTheirIds()
        {
            Logger.SetLogger(new NonLogger());
            string path = Path.Combine(m_folder, "project.db");
            Directory.CreateDirectory(m_folder);
            Template template = SQLiteProjectDatabaseTests.StationTemplate();
            // ToList takes a snapshot first, so keys are not removed from ForeignKeys while it is
            // being enumerated.
            template.GetTableByName("Sample").ForeignKeys.ToList().ForEach(k => template.GetTableByName("Sample").RemoveForeignKey(k));
            DataManager.CreateDataProvider(path, DataProviderType.SQLite, template);
            DataProvider provider = DataManager.GetDataProvider(path, DataProviderType.SQLite);
            provider.Connect();
            Table station = provider.Template.GetTableByName("Station");
            DataTable rows = provider.GetEmptyTable("Station");
            // Values follow the template's column order Id, Name, Depth. The gap between 601 and
            // 3300 makes any renumbering visible.
            rows.Rows.Add(601, "W601", 1.0);
            rows.Rows.Add(3300, "W3300", 2.0);
            provider.InsertData(station, rows, true);

            TemplateUpgrade upgrade = provider.Template.GetUpgrade(SQLiteProjectDatabaseTests.StationTemplate());
            // Confirms the upgrade really includes the foreign key, so the test exercises that
            // path rather than an empty upgrade.
            Assert.NotEmpty(upgrade.ForeignKeysToAdd);
            provider.ApplyUpgrade(upgrade);
            provider.ReloadTemplate();

            DataTable after = provider.ExecuteDataTable(Query.SelectAllFrom(provider.Template.GetTableByName("Station")));
            // The ids are sorted before comparing because SelectAllFrom gives no ORDER BY.
            Assert.Equal(new[] { 601L, 3300L }, after.Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r["Id"])).OrderBy(i => i));
            provider.Disconnect();
        }
    }
}
