using System;
using System.Collections.Generic;
using System.IO;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.DomainModel.Entities;
using GALMETRA.DataManagement.ProjectManager;

namespace GALMETRA.Tests
{
    /// <summary>
    /// A SQLite project made by the product's own code (the data service creates the database from
    /// the core template, the project file is saved) and opened through the project service, as
    /// the Open Project command does; Dispose closes it and removes its folder. Needs the modules
    /// loaded (LoadedProduct).
    /// </summary>
    internal sealed class OpenProject : IDisposable
    {
        private class GeographicSystem : ICoordinateSystem
        {
            public int Id => 4326;
            public string Name => "WGS 84";
            public string GetProjectionString() => "4326";
            public CoordinateType CoordinateType { get; set; } = CoordinateType.Geographic;
            public IUnitItem Unit { get; set; }
        }

        private readonly System.Windows.Forms.Form m_window = new System.Windows.Forms.Form();
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.Projects", Guid.NewGuid().ToString("N"));

        public OpenProject(string name = "Wells")
        {
            Directory.CreateDirectory(Folder);
            var project = new ProjectFile { DataSourceType = "SQLite", DataSource = Folder, Database = name + ".db", Name = name, ProjectFolderPath = Folder, UserName = "", Password = "", UsesIntegratedSecurity = true };
            var settings = new NewProjectSettings { CoordinateSystem = new GeographicSystem(), ProjectionUnit = new UnitItem(), UnitIds = new Dictionary<string, int>(), MergedTemplate = CoreServices.Data.GetCoreTemplate(), TemplatePath = string.Empty };
            CoreServices.Data.CreateProject(project, settings);
            project.SaveProjectFile();
            // The shell's window is up when a project opens: questions are asked over it.
            m_window.Show();
            CoreServices.Project.OpenProjectFile(project.FullProjectPath);
            if (!CoreServices.Project.ProjectIsOpened)
            {
                throw new InvalidOperationException("The project did not open: " + project.FullProjectPath);
            }
        }

        public void Dispose()
        {
            CoreServices.Project.CloseProject();
            CoreServices.Data?.CloseDatabaseConnection();
            m_window.Dispose();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
