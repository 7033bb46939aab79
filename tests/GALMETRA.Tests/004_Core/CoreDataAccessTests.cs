/*
 * Each test gets a fresh SQLite project database in its own temporary folder. The database is
 * built from a template with a station table, a station-to-project link table and a module data
 * table, and one DataAccess connects to it. The tests write rows through DataAccess and then read
 * them through the services, the template export and the query designer. This shows that all of
 * them share the one connection and the open-project scope. Dispose closes the connection before
 * deleting the folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Querying;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Internal;
using Xunit;

namespace GALMETRA.Tests.CoreLibrary
{
    /// <summary>
    /// The core's data access (DataAccess, the service collection, StationService) and the query
    /// designer on a SQLite project database.
    /// </summary>
    public class CoreDataAccessTests : IDisposable
    {
        /// <summary>
        /// A unique folder per instance, so every test starts from an empty database file.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "GalmetraCore" + Guid.NewGuid().ToString("N"));
        private readonly DataAccess m_dataAccess = new DataAccess();

        public CoreDataAccessTests()
        {
            // The logger is set before any core call, so the core code below has one to log
            // through.
            Logger.SetLogger(new NonLogger());
            Directory.CreateDirectory(m_folder);
            var template = new Template();
            Table station = template.AddNewTable("Station", "Stations");
            Field id = station.AddNewField("ID", DataType.Integer);
            // ID is an identity column, so inserts that leave it out get a new key. AddStation
            // relies on this when it reads the key back with MAX.
            id.Identity = true;
            station.SetPrimaryKey(id);
            station.AddNewField("Name", DataType.String).Size = 50;
            foreach (string name in new[] { "X", "Y", "Elevation", "TOC", "depth" })
                station.AddNewField(name, DataType.Double);
            Table projectStations = template.AddNewTable("pstation", "Project stations");
            Field sid = projectStations.AddNewField("SID", DataType.Integer), pid = projectStations.AddNewField("ID", DataType.Integer);
            // The link table's key is the pair (SID, ID), so one station can belong to several
            // projects. The same pair twice would break the key.
            projectStations.SetPrimaryKey(sid, pid);
            Table moduleData = template.AddNewTable("SYS_ModuleData", "Module data");
            Field mid = moduleData.AddNewField("Id", DataType.Integer);
            mid.Identity = true;
            moduleData.SetPrimaryKey(mid);
            moduleData.AddNewField("Name", DataType.String).Size = 50;
            moduleData.AddNewField("ModuleId", DataType.Integer);
            // The database file is created from the template before connecting, because the
            // connection below expects it to exist.
            DataManager.CreateDataProvider(Path.Combine(m_folder, "project.db"), DataProviderType.SQLite, template);

            // The folder and file name are given separately; together they name the file created
            // just above.
            m_dataAccess.ConnectToDatabase(new ConnectionSettings { DataSourceType = "SQLite", DataSource = m_folder, Database = "project.db" }, false);
        }

        public void Dispose()
        {
            m_dataAccess.CloseDatabaseConnection();
            if (Directory.Exists(m_folder)) Directory.Delete(m_folder, true);
        }

        private int AddStation(string name, double depth, int projectId)
        {
            // Every station gets X = 1.5, which the name lookup test checks.
            m_dataAccess.ExecuteNonQuery(Query.Insert(new[] { KnownFields.Station.Name, KnownFields.Station.X, KnownFields.Station.Depth }, name, 1.5, depth));
            // The highest ID is the row just inserted, because the key is an identity and nothing
            // else writes between the two calls.
            int id = Convert.ToInt32(m_dataAccess.ExecuteScalar(Query.Select(Function.Max(KnownFields.Station.Id))));
            // Links the new station to the given project. Lookups scoped to a project see only
            // stations linked this way.
            m_dataAccess.ExecuteNonQuery(Query.Insert(new[] { KnownFields.ProjectStations.StationId, KnownFields.ProjectStations.ProjectId }, id, projectId));
            return id;
        }

        [Fact]
        public void StationServiceReadsTheStationsWrittenThroughDataAccess()
        {
            var services = new CoreServiceCollection(m_dataAccess);
            // Opening project 1 sets the scope that the name lookup below uses.
            services.ProjectEventManager.FireProjectOpening(1);
            int w1 = AddStation("W1", 10, 1);
            AddStation("W1", 12, 2);

            // By name only within the open project, so the W1 of project 2 does not compete.
            var byName = services.Stations.GetStationByName("W1", null);
            Assert.Equal(w1, byName.Id);
            Assert.Equal(1.5, byName.X);
            Assert.Equal("W1", services.Stations.GetStationById(w1, false).Name);
            // Closes the project so the open-project state set at the start does not stay in place
            // after the test.
            services.ProjectEventManager.FireProjectClosed();
        }

        [Fact]
        public void TemplateServiceSavesTheTablesAndOnlyTheChosenModulesData()
        {
            // The collection is built only for what its constructor sets up. The template service
            // used below is reached through the static BaseServices.
            new CoreServiceCollection(m_dataAccess);
            AddStation("W1", 10, 1);
            // Two module data rows, for module 16 and module 8. Only module 16 is chosen for the
            // export.
            foreach (var (name, module) in new[] { ("import settings", 16), ("scene", 8) })
                m_dataAccess.ExecuteNonQuery(Query.Insert(new[] { KnownFields.ModuleData.Name, KnownFields.ModuleData.ModuleId }, name, module));
            string file = Path.Combine(m_folder, "saved.template");

            ((IDatabaseExporter)BaseServices.TemplateService).SaveDatabaseAsTemplate(file, new List<Table> { KnownTables.Station }, new List<int> { 16 }, 5);

            using (var saved = new TemplateFile(file))
            {
                DataSet data = saved.GetData();
                Assert.Equal("W1", data.Tables["Station"].Rows[0]["Name"]);
                // Module 8's row is left out, so exactly one module data row comes back.
                Assert.Equal(new[] { "import settings" }, data.Tables["SYS_ModuleData"].Rows.Cast<DataRow>().Select(r => r["Name"].ToString()));
                Assert.Equal(5, saved.GetTemplate().Version);
            }
        }

        [Fact]
        public void QueryDesignFiltersAndSortsOnSQLite()
        {
            new CoreServiceCollection(m_dataAccess);
            AddStation("W1", 10, 1);
            AddStation("W3", 30, 1);
            AddStation("W2", 20, 1);

            // The design is for project 1 and reads from the database rather than from another
            // source.
            var design = new QueryDesign(1, m_dataAccess.Template, null) { Filter = QueryDesign.SourceFilter.Database };
            design.SelectExpressions.Add(new SelectField { Expression = new FieldExpression(KnownFields.Station.Name), Alias = "Name", SortOrder = SortOrder.Descending });
            // A constant of no known type is bound without a type.
            design.WhereConditions.Add(new GALMETRA.DataManagement.Core.Querying.BinaryCondition
            {
                LeftExpression = new FieldExpression(KnownFields.Station.Depth),
                RightExpression = new ConstantExpression("15"),
                Operator = Operator.GreaterThan
            });

            // Depth > 15 drops W1 (10) and keeps W3 (30) and W2 (20). Sorting by name in
            // descending order then gives W3 before W2.
            DataTable result = m_dataAccess.ExecuteDataTable(design.ToQuery());

            Assert.Equal(new[] { "W3", "W2" }, result.Rows.Cast<DataRow>().Select(r => r["Name"].ToString()));
        }
    }
}
