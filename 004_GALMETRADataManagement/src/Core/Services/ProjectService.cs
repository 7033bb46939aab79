/*
 * Tracks which project is open and reads and edits data for that project. ConnectToProject
 * connects the shared database accessor, applies the project's view and announces the project
 * through the event manager. It then sets up the projection service from the project's stored
 * coordinate system and announces that the project is open. DisconnectProject announces closing,
 * closes the connection and announces closed; CurrentProject is cleared in the OnProjectClosed
 * override, not there. GetProjects lists projects from any database reached with raw connection
 * details, while the other methods read coordinate settings and rename, delete or list module data
 * items.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Constants;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
	public class ProjectService : FancyDataService, ICoreProjectService
	{
		private IProjectionService _projectionService;

		public ProjectService(IDatabaseAccessor databaseAccessor, IProjectionService projectionService)
			: base(databaseAccessor)
		{
			_projectionService = projectionService;
		}

		public bool ProjectIsOpen => CurrentProject != null;

		public IProject CurrentProject { get; private set; }

		/// <summary>
		/// Uses its own short-lived provider instead of the shared accessor and turns each row of
		/// the projects table into a ProjectFile. That ProjectFile carries the data source type,
		/// server and database but not the user name or password.
		/// </summary>
		public List<IProject> GetProjects(string dataSourceType, string server, string database, string userName, string password)
		{
			List<IProject> projectList = new List<IProject>();

			var connectionString = ConnectionSettings.BuildConnectionString(dataSourceType, server, database, userName, password);
			var providerType = DataSourceTypes.ToProviderType(dataSourceType);
			var dataProvider = DataManager.GetDataProvider(connectionString, providerType);
			try
			{
				dataProvider.Connect(false, 300, true);
				dataProvider.Sql = "SELECT * FROM projects";
				DataTable data = dataProvider.ExecuteDataTable();
				foreach (DataRow row in data.Rows)
				{
					ProjectFile projectFile = new ProjectFile();
					projectFile.Name = row["Name"].ToString();
					projectFile.Id = Convert.ToInt32(row["ID"]);
					projectFile.DataSourceType = dataSourceType;
					projectFile.DataSource = server;
					projectFile.Database = database;
					projectList.Add(projectFile);
				}
				return projectList;
			}
			finally
			{
				// Runs on success and on failure, so the provider is disconnected and disposed
				// even when the query throws.
				dataProvider.Disconnect();
				dataProvider.Dispose();
			}			
		}

		public void DisconnectProject()
		{
			// Returns early when no project is open, so no closing notifications are sent.
			if (!ProjectIsOpen)
			{
				return;
			}

			BaseServices.ProjectEventManager.FireProjectClosing();
			DatabaseAccessor.CloseDatabaseConnection();
			BaseServices.ProjectEventManager.FireProjectClosed();
		}

		public void ReadProjectFile(string projectFilePath)
		{
			// Only loads the project description; nothing is connected and no events fire until
			// ConnectToProject.
			CurrentProject = ProjectFile.ReadProjectFile(projectFilePath);
		}

		public void ConnectToProject(IProject project)
		{
			DatabaseAccessor.ConnectToDatabase(project, true);
			DatabaseAccessor.ApplyView(project.Id);

			// CurrentProject is set before FireProjectOpening, so listeners already see
			// ProjectIsOpen as true during the opening callback.
			CurrentProject = project;
			BaseServices.ProjectEventManager.FireProjectOpening(project.Id);

			// These lookups filter by m_projectId and run only after FireProjectOpening has passed
			// the project id to registered listeners.
			string projection = GetCoordinateSystemString();
			int coordinateSystemId = GetCoordinateSystemId();
			int unitId = GetCoordinateSystemUnitId();

			// A stored projection string wins; the numeric coordinate system id is used only when
			// that string is null, empty or blank.
			if (string.IsNullOrWhiteSpace(projection))
			{
				_projectionService.SetCoordinateSystem(coordinateSystemId, unitId);
			}
			else
			{
				_projectionService.SetCoordinateSystem(projection, unitId);
			}

			BaseServices.ProjectEventManager.FireProjectOpened();
		}

		protected override void OnProjectClosed()
		{
			CurrentProject = null;
		}

		public string GetCoordinateSystemString()
		{
			Query aquery = Query.Select(KnownFields.ProjectLocation.Projection).Where(Condition.Equal(KnownFields.ProjectLocation.Id, m_projectId));
			object coordinateSystemString = this.ExecuteScalar(aquery);
			return coordinateSystemString?.ToString();
		}

		public int GetCoordinateSystemId()
		{
			Query aquery = Query.Select(KnownFields.ProjectLocation.CoordinateId).Where(Condition.Equal(KnownFields.ProjectLocation.Id, m_projectId));
			object coordinateSystemId = this.ExecuteScalar(aquery);
			// A null scalar, for example when no location row matches, converts to 0; a DBNull
			// value throws instead.
			return Convert.ToInt32(coordinateSystemId);
		}

        public int GetCoordinateSystemUnitId()
		{
			Query aquery = Query.Select(KnownFields.ProjectLocation.Unit).Where(Condition.Equal(KnownFields.ProjectLocation.Id, m_projectId));
			object coordinateSystemUnitId = this.ExecuteScalar(aquery);
			return Convert.ToInt32(coordinateSystemUnitId);
		}

		public void DeleteProjectItem(IGroupedItem groupedItem)
		{
			if (groupedItem == null)
			{
				return;
			}
			Query aquery = Query.DeleteFrom(KnownTables.ModuleData).Where(
				Condition.Equal(KnownFields.ModuleData.Id, groupedItem.Id));
			ExecuteNonQuery(aquery);

		}
		public void RenameProjectItem(IGroupedItem groupedItem, string newName)
		{
			if (groupedItem == null)
			{
				return;
			}

			Query updateQuery = Query.Update(KnownFields.ModuleData.Name, newName).Where(
				Condition.Equal(KnownFields.ModuleData.Id, groupedItem.Id));

			ExecuteNonQuery(updateQuery);

			// The in-memory name changes after the update runs, whether or not a row matched the
			// id.
			groupedItem.Name = newName;
		}
		public List<string> GetProjectTreeItemNames(ModuleId moduleId, string excludeName)
		{
			List<string> names = new List<string>();

			Query aquery = Query.Select(KnownFields.ModuleData.Name).Where(
				Condition.Equal(KnownFields.ModuleData.ModuleId, (int)moduleId),
				Condition.Equal(KnownFields.ModuleData.ProjectId, ProjectId));

			DataTable result = ExecuteDataTable(aquery);

			foreach (DataRow resultRow in result.Rows)
			{
				// Skips NULL names and any name equal to excludeName, using a case-sensitive
				// comparison; repeated names are all kept.
				if (resultRow[0] != System.DBNull.Value &&
					resultRow[0] != null &&
					!(resultRow[0].ToString().Equals(excludeName)))
				{
					names.Add(resultRow[0].ToString());
				}
			}
			return names;
		}
	}
}
