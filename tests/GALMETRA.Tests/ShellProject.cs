using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using KnownFields = GALMETRA.DataManagement.Core.Data.KnownFields;
using InternalLog = GALMETRA.DataManagement.Internal;

namespace GALMETRA.Tests
{
    /// <summary>
    /// The shell with its modules loaded as the loader loads them (the core modules and the given
    /// catalog), on a new SQLite project made and opened as the new-project wizard and the open
    /// command do, in a folder of its own that also holds the shell's log. Disposing closes the
    /// project, lets the fixture put back what it changed (Restore) and puts the shell state back.
    /// </summary>
    internal abstract class ShellProject : IDisposable
    {
        private readonly ShellState m_state;

        protected ShellProject(string name, string[] catalog, string group)
        {
            m_state = new ShellState(new TestProduct(name, catalog, "SQLite"));
            Folder = Path.Combine(Path.GetTempPath(), group, name + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Logger.LogFileFolder = Folder;
            Logger.LogFile = "shell.log";
            InternalLog.Logger.SetLogger(new InternalLog.NonLogger());
        }

        public string Folder { get; }

        /// <summary>The ids of the stations the fixture added.</summary>
        public List<int> StationIds { get; } = new List<int>();

        /// <summary>
        /// Loads the modules and, as the program's Application.Run, shows the shell window (its
        /// load fires the modules-loaded event; beforeShell runs just before), then makes the
        /// project of the template (made once the shell stands) and opens its file; returns it.
        /// </summary>
        protected string Open(string name, Action beforeShell, Func<ITemplate> template, Func<string> seen)
        {
            DependentModuleLoaderService.Run();
            beforeShell?.Invoke();
            ShellForm.Instance.Show();
            Application.DoEvents();
            string projectFile = ProductShell.NewProject(Folder, name, template());
            CoreServices.Project.OpenProjectFile(projectFile);
            if (!CoreServices.Project.ProjectIsOpened)
            {
                throw new InvalidOperationException("The project did not open: " + seen());
            }
            return projectFile;
        }

        /// <summary>The units of the core data, as the program loads them before it makes a template.</summary>
        protected static void ReloadCoreUnits()
        {
            System.Data.DataSet coreData = CoreServices.Data.GetCoreData();
            GALMETRA.DataManagement.Core.Units.UnitManagerExtensions.Reload(coreData.Tables["UnitCategory"], coreData.Tables["Unit"]);
        }

        /// <summary>Adds a station of the name (its id the database's own) to the open project; returns its id.</summary>
        protected static int AddStation(string name)
        {
            CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { KnownFields.Station.Name }, name));
            int id = Convert.ToInt32(CoreServices.QueryExecuter.ExecuteScalar(Query.Select(Function.Max(KnownFields.Station.Id))));
            CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { KnownFields.ProjectStations.StationId, KnownFields.ProjectStations.ProjectId },
                id, CoreServices.Project.CurrentProject.Id));
            return id;
        }

        /// <summary>The item of the given text in a menu of the shell's main menu.</summary>
        public static ToolStripMenuItem MenuItem(string text)
        {
            return ShellForm.Instance.MainMenuStrip.Items.OfType<ToolStripMenuItem>()
                .SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).First(i => i.Text == text);
        }

        /// <summary>Puts back what the fixture changed besides the shell state.</summary>
        protected abstract void Restore();

        public void Dispose()
        {
            try
            {
                if (CoreServices.Project != null && CoreServices.Project.ProjectIsOpened)
                {
                    try
                    {
                        CoreServices.Project.CloseProject();
                    }
                    catch (NullReferenceException)
                    {
                        // Mono's MDI client can fail to retitle the shell while it closes the
                        // project's tabs; the test's own outcome stands.
                    }
                }
                CoreServices.Data?.CloseDatabaseConnection();
            }
            finally
            {
                Restore();
                m_state.Dispose();
            }
        }
    }
}
