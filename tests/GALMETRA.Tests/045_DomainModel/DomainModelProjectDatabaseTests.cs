/*
 * Runs the domain model's data access service against a real SQLite file. Each test goes through
 * WithLoadedModules, which builds a shell for a test product, points logging at a temp folder,
 * makes a fresh folder and runs the module loader. After the test it closes the database
 * connection and disposes the shell. The first test creates a project, reconnects with a template
 * reload and reads back unit and project rows. The second stores well profile settings for one
 * project, adds a second project to the same file, and checks that the second one received those
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using GALMETRA.AnonymousUsage;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.DomainModel.Entities;
using GALMETRA.DataManagement.ProjectManager;
using Xunit;
using InternalLog = GALMETRA.DataManagement.Internal;

namespace GALMETRA.Tests.DomainModel
{
    public class DomainModelProjectDatabaseTests
    {

        /// <summary>
        /// Fixed geographic coordinate system passed as NewProjectSettings.CoordinateSystem; its
        /// Unit is left unset.
        /// </summary>
        private class GeographicSystem : ICoordinateSystem
        {
            public int Id => 4326;
            public string Name => "WGS 84";
            public string GetProjectionString() => "4326";
            public CoordinateType CoordinateType { get; set; } = CoordinateType.Geographic;
            public IUnitItem Unit { get; set; }
        }

        // The test run on a new folder in a SQLite product's shell, its modules loaded; the connection closed after.
        private static void WithLoadedModules(Action<string> test)
        {
            var state = new ShellState(new TestProduct("DomainModelTest", new string[0], "SQLite"));
            Logger.LogFileFolder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.045");
            Logger.LogFile = "domainmodel.log";
            // Internal logging is given a logger that does nothing, so this logger writes nothing
            // during the tests.
            InternalLog.Logger.SetLogger(new InternalLog.NonLogger());
            // A new GUID-named folder per run keeps one test from opening a database left by an
            // earlier or parallel run.
            string folder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.045", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // The test asserts that after this call CoreServices.Data is the domain model's
                // service, so the call must come before the test body.
                DependentModuleLoaderService.Run();
                test(folder);
            }
            finally
            {
                // The null-conditional call keeps a failure before any service exists from
                // throwing a second exception out of finally.
                CoreServices.Data?.CloseDatabaseConnection();
                state.Dispose();
            }
        }

        [Fact]
        public void LoadedModuleCreatesASQLiteProjectDatabaseFromTheCoreTemplate()
        {
            WithLoadedModules(folder =>
            {
                // The service is compared by its full type name, so the check needs no reference
                // to the concrete type.
                Assert.Equal("GALMETRA.DataManagement.DomainModel.DataAccessService", CoreServices.Data.GetType().FullName);

                var project = new Project { DataSourceType = "SQLite", DataSource = folder, Database = "core.db", Name = "Core", ProjectFolderPath = folder };
                var settings = new NewProjectSettings { CoordinateSystem = new GeographicSystem(), ProjectionUnit = new UnitItem(), UnitIds = new Dictionary<string, int>() };
                CoreServices.Data.CreateProject(project, settings);

                // With the provider's base template, as a connection with a template reload makes it.
                CoreServices.Data.ConnectToDatabase(project, true);
                var units = CoreServices.Data.General.GetTableData("Unit");
                var projects = CoreServices.Data.General.GetTableData("projects");

                // The default units of the core data: meters is the length category's base unit.
                Assert.Contains(units.Rows.Cast<System.Data.DataRow>(), r => "m".Equals(r["ShortName"]) && Convert.ToInt32(r["UnitCategory_Id"]) == 3);
                // Rows[0] assumes the new database holds only this one project.
                Assert.Equal("Core", projects.Rows[0]["Name"]);
                // The licence stand-in refuses chemistry, so the core template brings no sample tables.
                Assert.Null(CoreServices.Data.General.Template.GetTableByName("SYS_Sample"));
            });
        }

        [Fact]
        public void AProjectAddedToAnExistingDatabaseTakesTheFirstProjectsModelWellProfileSettings()
        {
            WithLoadedModules(folder =>
            {
                var first = new Project { DataSourceType = "SQLite", DataSource = folder, Database = "core.db", Name = "Core", ProjectFolderPath = folder };
                CoreServices.Data.CreateProject(first, new NewProjectSettings { CoordinateSystem = new GeographicSystem(), ProjectionUnit = new UnitItem(), UnitIds = new Dictionary<string, int>() });
                CoreServices.Data.ConnectToDatabase(first, true);
                // The ProjectId, Key and Value column objects come from the loaded template, so
                // Query.Insert gets that template's table and column names.
                Table projectSettings = CoreServices.Data.General.Template.GetTableByName("ProjectSettings");
                // Two key/value pairs that the second project is expected to receive.
                foreach (var property in new[] { Tuple.Create("WellProfileModelTable", "Model"), Tuple.Create("WellProfileModelLayerType", "layer") })
                {
                    // This relies on CreateProject having set first.Id.
                    CoreServices.Data.General.ExecuteNonQuery(Query.Insert(new[] { projectSettings["ProjectId"], projectSettings["Key"], projectSettings["Value"] }, first.Id, property.Item1, property.Item2));
                }
                // Closed so that reading the second project's template and creating it start with
                // no open connection.
                CoreServices.Data.CloseDatabaseConnection();

                // A second project in the same database, its template read from it as the wizard does.
                var second = new Project { DataSourceType = "SQLite", DataSource = folder, Database = "core.db", Name = "Second", ProjectFolderPath = folder };
                var settings = new NewProjectSettings { CoordinateSystem = new GeographicSystem(), ProjectionUnit = new UnitItem(), UnitIds = new Dictionary<string, int>() };
                settings.MergedTemplate = CoreServices.Data.GetDatabaseTemplate(second);
                CoreServices.Data.CreateProject(second, settings);

                // Reconnects through the first project; both projects use the same file, so the
                // second project's rows are read from it.
                CoreServices.Data.ConnectToDatabase(first, true);
                // ToDictionary throws on a duplicate key, so each setting must be stored only once
                // for the second project.
                var stored = CoreServices.Data.General.GetTableData("ProjectSettings").Rows.Cast<System.Data.DataRow>()
                    .Where(r => Convert.ToInt32(r["ProjectId"]) == second.Id).ToDictionary(r => r["Key"].ToString(), r => r["Value"].ToString());
                Assert.Equal("Model", stored["WellProfileModelTable"]);
                Assert.Equal("layer", stored["WellProfileModelLayerType"]);
            });
        }
    }
}
