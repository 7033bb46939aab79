/*
 * Reads and writes online sharing configurations as rows of the module data table. Inserts and
 * reads tag or filter rows by the current project's id and the online sharing module id, while
 * save, rename and delete match rows by Id alone. AddConfiguration needs a project to be open: it
 * inserts the row, then learns the new row's Id through GetConfigurationId, which queries back
 * through GetProjectConfigurations by name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.OnlineSharing.Data;

namespace GALMETRA.DataManagement.OnlineSharing.Services
{
	internal class ConfigurationManager
	{
		/// <summary>
		/// Returns an object built from the arguments rather than reread from the database; only Id
		/// comes from a name lookup afterwards, so if the project already has configurations with
		/// the same name the Id of the first match is used, and it is -1 if none matches.
		/// </summary>
		public static OnlineSharingConfiguration AddConfiguration(string name, string data, IFolder folder = null)
		{
			int projectId = CoreServices.Project.CurrentProject.Id;

			Field[] fields = { KnownFields.OnlineSharing.Project,
								KnownFields.OnlineSharing.Name,
								KnownFields.OnlineSharing.FolderId,
								KnownFields.OnlineSharing.Configuration,
								KnownFields.OnlineSharing.ModuleId };

			// Kept in the same order as fields; a missing folder is written as DBNull so the
			// column holds NULL.
			object[] values = { projectId,
								name,
								folder != null ? (object)folder.Id : DBNull.Value,
								data,
								(int)ModuleId.OnlineSharing };

			Query q = Query.Insert(fields, values);

			CoreServices.QueryExecuter.ExecuteNonQuery(q);

			OnlineSharingConfiguration configuration = new OnlineSharingConfiguration
			{
				Name = name,
				ProjectId = projectId,
				Data = data,
				Id = GetConfigurationId(name)
			};
			if (folder != null)
			{
				configuration.FolderId = folder.Id;
			}

			return configuration;
		}

		/// <summary>
		/// Writes project, name, folder and data of the row whose Id equals configuration.Id;
		/// ModuleId is not written, so it keeps the value set at insert.
		/// </summary>
		public static void SaveConfiguration(IOnlineSharingConfiguration configuration)
		{
			Field[] fields = { KnownFields.OnlineSharing.Project,
								KnownFields.OnlineSharing.Name,
								KnownFields.OnlineSharing.FolderId,
								KnownFields.OnlineSharing.Configuration};

			object[] values = { configuration.ProjectId,
								configuration.Name,
								configuration.FolderId.HasValue ? (object)configuration.FolderId.Value : DBNull.Value,
								configuration.Data};

			Query q = Query.Update(fields, values).Where(Condition.Equal(KnownFields.OnlineSharing.Id, configuration.Id));

			CoreServices.QueryExecuter.ExecuteNonQuery(q);
		}

		private static int GetConfigurationId(string name)
		{
			// The query already filters by name; the loop rechecks each row with a
			// current-culture, case-insensitive comparison and returns the first hit.
			List<IOnlineSharingConfiguration> configurations = GetProjectConfigurations(name);
			foreach (IOnlineSharingConfiguration i in configurations)
			{
				if (i.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase))
				{
					return i.Id;
				}
			}
			// -1 when no row matched the name.
			return -1;
		}

		/// <summary>
		/// Changes only the name column of the row with this Id; the object passed in keeps its old
		/// Name.
		/// </summary>
		public static void RenameConfiguration(IOnlineSharingConfiguration configuration, string newName)
		{
			Query q = Query.Update(KnownFields.OnlineSharing.Name, newName).Where(Condition.Equal(KnownFields.OnlineSharing.Id, configuration.Id));

			CoreServices.QueryExecuter.ExecuteNonQuery(q);
		}

		/// <summary>
		/// Matches by Id alone, so project and module id are not checked.
		/// </summary>
		public static void DeleteConfiguration(IOnlineSharingConfiguration configuration)
		{
			Query deleteQuery = Query.DeleteFrom(KnownTables.OnlineSharing).Where(Condition.Equal(KnownFields.OnlineSharing.Id, configuration.Id));

			CoreServices.QueryExecuter.ExecuteNonQuery(deleteQuery);
		}

		/// <summary>
		/// A call without arguments binds to this overload rather than the one with an optional
		/// parameter; both list every configuration of the current project.
		/// </summary>
		public static List<IOnlineSharingConfiguration> GetProjectConfigurations()
		{
			return GetProjectConfigurations(null);
		}

		public static List<IOnlineSharingConfiguration> GetProjectConfigurations(string name = null)
		{
			List<IOnlineSharingConfiguration> configurations = new List<IOnlineSharingConfiguration>();

			int projectId = CoreServices.Project.CurrentProject.Id;

			Query q = Query.SelectAllFrom(KnownTables.OnlineSharing).Where(Condition.Equal(KnownFields.OnlineSharing.Project, projectId),
				Condition.Equal(KnownFields.OnlineSharing.ModuleId, (int)ModuleId.OnlineSharing));
			// A null, empty or whitespace name adds no name filter, so all of the project's
			// configurations are listed.
			if (!string.IsNullOrWhiteSpace(name))
			{
				q = q.Where(Condition.Equal(KnownFields.OnlineSharing.Name, name));
			}
			q.OrderByAscending(KnownFields.OnlineSharing.Name);

			DataTable dt = CoreServices.QueryExecuter.ExecuteDataTable(q);

			// A null result table yields an empty list instead of an exception.
			if (dt == null)
			{
				return configurations;
			}

			foreach (DataRow i in dt.Rows)
			{
				OnlineSharingConfiguration configuration = new OnlineSharingConfiguration();
				configuration.Id = Convert.ToInt32(i[Structure.OnlineSharing.Id]);
				configuration.Name = i["Name"].ToString();
				// Taken from the current project instead of the row; the query filtered on that
				// id, so both agree.
				configuration.ProjectId = projectId;
				configuration.Data = i[Structure.OnlineSharing.Configuration].ToString();

				// A NULL column reads as DBNull, whose ToString is empty, so it maps to a null
				// FolderId; any other value is converted to int.
				if (string.IsNullOrEmpty(i[Structure.OnlineSharing.FolderId].ToString()))
				{
					configuration.FolderId = null;
				}
				else
				{
					configuration.FolderId = Convert.ToInt32(i[Structure.OnlineSharing.FolderId]);
				}

				configurations.Add(configuration);
			}

			return configurations;
		}
	}
}
