/*
 * Installs a data access service as the application's core data service and handles porting,
 * connecting, upgrading and administering project databases. ModuleController.Load creates the
 * service. DataAccessService wraps the DataAccess singleton in its m_dataAccess field: the
 * constructor and each connect method set that field and CloseDatabaseConnection clears it, while
 * many members call DataAccess.Instance directly whatever the field holds. ConnectToProject takes
 * control through a login retry loop, a first template upgrade outside any transaction, and then
 * one transaction that covers version checks, the core template upgrade, table hiding, primary key
 * enforcement and core data insertion. ModuleDataPorter copies rows from older tables into one
 * five-column table and tells the caller which of those tables to drop.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALMETRA.DataManagement.DomainModel
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using Common;
	using Core.Data;
	using Data;
	using Core;
	using Core.Services;
	using Core.Units;
	using Core.Project;
	using Interface;
	using Properties;
	using Permission = GALMETRA.DataManagement.Data.Permission;
	using ConnectionSettings = GALMETRA.DataManagement.DomainModel.Interface.ConnectionSettings;

	/// <summary>
	/// Load replaces CoreServices.Data with a new DataAccessService, so each call also rebuilds the
	/// supported source list and binds to the DataAccess singleton again.
	/// </summary>
	public class ModuleController : ISimpleModule
	{
		public void Load()
		{
			CoreServices.Data = new DataAccessService();
		}
	}

	/// <summary>
	/// Class used to port module specific tables from one project to another
	/// </summary>
	internal class ModuleDataPorter
	{
		/// <summary>
		/// Support data moved before module datports were splitout from template.  Here we move data from
		/// one or more common tables into the common modules and create generic module port data records that they can use.
		/// </summary>
		/// <param name="dataProvider"></param>
		/// <param name="tablesToRemove"></param>
		/// <returns></returns>
		public static DataTable GetDataToPort(DataProvider dataProvider, List<Table> tablesToRemove)
		{
			// Rows are copied by position through ItemArray, so these five columns must stay in
			// the same order as each Select below projects its values; reordering either side puts
			// values under the wrong column.
			var dataToPort = new DataTable();
			dataToPort.Columns.Add("Name", typeof(string));
			dataToPort.Columns.Add("Project_Id", typeof(int));
			dataToPort.Columns.Add("Folder_Id", typeof(int));
			dataToPort.Columns.Add("ModuleId", typeof(int));
			dataToPort.Columns.Add("Data", typeof(string));

			// Each older table is optional. When it is present, all its rows are copied with a
			// fixed module id and the table is queued in tablesToRemove for the caller. When none
			// are present, the result is an empty table that still has the five-column schema.
			Table oldTable = dataProvider.Template.GetTableByName("OnlineSharingConfiguration");
			if (oldTable != null)
			{
				// The Constant in the fourth position fills ModuleId with the same value for every
				// row taken from this table.
				foreach (DataRow portItem in dataProvider.ExecuteDataTable(
					Query.Select(oldTable["Name"], oldTable["Project"], oldTable["FolderId"], new Constant(10), oldTable["Configuration"])).Rows)
					dataToPort.Rows.Add(portItem.ItemArray);
				tablesToRemove.Add(oldTable);
			}

			// This table has no payload column, so Constant(null) fills Data for its rows. Its
			// folder column is passed as FolderID, spelled as this table names it.
			oldTable = dataProvider.Template.GetTableByName("_3DView");
			if (oldTable != null)
			{
				foreach (DataRow portItem in dataProvider.ExecuteDataTable(
					Query.Select(oldTable["Name"], oldTable["Project"], oldTable["FolderID"], new Constant(8), new Constant(null))).Rows)
					dataToPort.Rows.Add(portItem.ItemArray);
				tablesToRemove.Add(oldTable);
			}

			// Rows from this table keep its own Data column as the payload.
			oldTable = dataProvider.Template.GetTableByName("SYS_ScriptItem");
			if (oldTable != null)
			{
				foreach (DataRow portItem in dataProvider.ExecuteDataTable(
					Query.Select(oldTable["Name"], oldTable["Project_Id"], oldTable["Folder_Id"], new Constant(13), oldTable["Data"])).Rows)
					dataToPort.Rows.Add(portItem.ItemArray);
				tablesToRemove.Add(oldTable);
			}

			return dataToPort;
		}
	}

	public class DataAccessService : ProjectListener, IDataAccessService, IProjectDatabaseChecker, IAcknowledger, IUpgradeMapper
	{
		/// <summary>
		/// Members with no null guard (IsValidConnectionString, the user methods and the facet
		/// properties) need this to be set; after CloseDatabaseConnection it stays null until a
		/// connect or create method assigns it again.
		/// </summary>
		private IDataAccess m_dataAccess;
		/// <summary>
		/// SupportedDatasourceTypes hands back this list instance itself, so callers share it and
		/// see any change made to it.
		/// </summary>
		private List<string> m_supportSourceTypes = new List<string>();

		/// <summary>
		/// The supported source list is built before the field is bound to the singleton.
		/// </summary>
		public DataAccessService()
		{
			BuildSupportedDataSourcesList();

			m_dataAccess = DataAccess.Instance;
		}

		#region Static Property

		public static void SetDemoTemplate(byte[] template)
		{
			DataAccess.SetDemoTemplate(template);
		}

		public static bool DemoTemplateIsSet
		{
			get { return DataAccess.DemoTemplateIsSet; }
		}

		/// <summary>
		/// Static and stored on the singleton, so it applies to every instance. ConnectToProject
		/// reads it to choose between rethrowing a connection timeout and asking the user whether
		/// to retry.
		/// </summary>
		public static bool ThrowOnTimeout
		{
			get { return DataAccess.Instance.ThrowOnTimeout; }
			set { DataAccess.Instance.ThrowOnTimeout = value; }
		}

		#endregion

		#region IDataAccessService Members

		/// <summary>
		/// Reads and writes the singleton's Timeout directly, so it works even after
		/// CloseDatabaseConnection has cleared the field.
		/// </summary>
		public int QueryTimeout
		{
			get { return DataAccess.Instance.Timeout; }
			set { DataAccess.Instance.Timeout = value; }
		}

		/// <summary>
		/// Reports false when nothing is bound rather than throwing.
		/// </summary>
		public bool UserHasFullDatabasePermissions
		{
			get { return m_dataAccess != null && m_dataAccess.UserCanModifyDatabase(); }
		}

		public string ConnectionString
		{
			get { return m_dataAccess != null ? m_dataAccess.ConnectionString : ""; }
		}

		/// <summary>
		/// The getter gives an empty string when nothing is bound, and the setter does nothing in
		/// that state.
		/// </summary>
		public string ClassicConnectionString
		{
			get { return (m_dataAccess != null ? m_dataAccess.ClassicConnectionString : ""); }
			set { if (m_dataAccess != null) m_dataAccess.ClassicConnectionString = value; }
		}

		public bool IsValidConnectionString(string connectionString)
		{
			return m_dataAccess.IsValidConnectionString(connectionString);
		}

		/// <summary>
		/// Defaults to true when nothing is bound, unlike UserHasFullDatabasePermissions, which
		/// defaults to false.
		/// </summary>
		public bool ClassicModulesSupported
		{
			get { return m_dataAccess == null || m_dataAccess.ClassicModulesSupported; }
		}

	    public List<string> SupportedDatasourceTypes
	    {
	        get { return m_supportSourceTypes; }
	    }

	    /// <summary>
	    /// Only the two server-backed source type strings produce a connection string; any other
	    /// type gives an empty string.
	    /// </summary>
	    public string GetProjectFileConnectionString(IProject project)
	    {
			string type = project.DataSourceType;
		    if (type == "Microsoft SQLServer" || type == "Local Database")
				return DataAccess.Instance.BuildClassicConnectionStringForProjectFile(project);
		    return "";
	    }
		#endregion

		/// <summary>
		/// Builds a new list from the current product's supported sources instead of adding to the
		/// one from the field initializer.
		/// </summary>
		private void BuildSupportedDataSourcesList()
		{
			m_supportSourceTypes = new List<string>();
			m_supportSourceTypes.AddRange(Product.CurrentProduct.GetSupportedDataSources());
		}

		#region IProjectDatabaseConnector

		/// <summary>
		/// Binds the field to the singleton again before connecting, so this works after
		/// CloseDatabaseConnection has cleared it.
		/// </summary>
		public void ConnectToDatabase(IConnectionSettings settings, bool useInternalTemplate = true)
		{
			m_dataAccess = DataAccess.Instance;
			m_dataAccess.ConnectToDatabase(settings, useInternalTemplate);
		}

		/// <summary>
		/// This service acts as the create-view acknowledger and as the upgrade mapper, a new
		/// PKAcknowledger handles the primary key prompt, and project selection is not forced.
		/// </summary>
		public bool ConnectToProject(IProject project, IAcknowledger upgradeAcknowledger, IAcknowledger conflictAcknowledger)
		{
			return ConnectToProject(project, upgradeAcknowledger, conflictAcknowledger, this, new PKAcknowledger(), false, this);
		}

		/// <summary>
		/// Returns false when the user declines or a login or connection fails before the
		/// transaction starts, and also when either template upgrade reports failure; any exception
		/// thrown inside the transaction rolls it back and is rethrown.
		/// </summary>
		public bool ConnectToProject(IProject project, IAcknowledger upgradeAcknowledger, IAcknowledger conflictAcknowledger,
			IAcknowledger createViewAcknowledger, IAcknowledger pkAcknowledger, bool forceSelectProject, IUpgradeMapper mapper)
		{
			m_dataAccess = DataAccess.Instance;
			bool isContained = false;
			// Loops until the login check passes and the database connection succeeds. A rejected
			// SQL login shows its details and loops, so CheckDBLogin runs again and can prompt for
			// new credentials.
			while (true)
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				try
				{
					// The first pass sends false for isContained; once the check has passed it is
					// set to true, so every retry sends true.
					if (!DBAuthenticationController.CheckDBLogin(project, isContained))
						return false;
					isContained = true;
					m_dataAccess.ConnectToDatabase(project, false);
					break;
				}
				catch (QueryTimeoutException e)
				{
					Logger.LogException(e);
					// When ThrowOnTimeout is set the timeout goes to the caller; the finally block
					// still restores the cursor.
					if (ThrowOnTimeout)
						throw;

					// Answering No ends the connect attempt; Yes falls through and the loop tries
					// again.
					if (Messaging.ShowYesNoMessage(Resources.ErrorTimeoutDuringConnection, false) == System.Windows.Forms.DialogResult.No)
						return false;
				}
				catch (LoginException existingLoginException)
				{
					// With integrated security the user cannot enter other credentials, so the
					// connect attempt stops here instead of looping.
					if (project.UsesIntegratedSecurity)
					{
						//need to log this, since we are bypassing the normal exception handling
						Logger.LogException(existingLoginException);
						CoreServices.Help.ShowInformationWithHelp(existingLoginException.Message, "connection_problems.htm");

						return false;
					}
					// The message fills in the project's database and data source, then adds a
					// blank line and the exception text after "Details: ".
					var connectionMessage = string.Format(Resources.IncorrectUserOrPassword, project.Database, project.DataSource);
					connectionMessage += System.Environment.NewLine + System.Environment.NewLine + "Details: " + existingLoginException.Message;

					Logger.LogException(existingLoginException);
					CoreServices.Help.ShowInformationWithHelp(connectionMessage, "connection_problems.htm");
				}
				catch (DataProviderConnectionException exc)
				{
					Logger.LogException(exc);
					CoreServices.Help.ShowInformationWithHelp(exc.Message, "connection_problems.htm");
					return false;
				}
				finally
				{
					// Runs on every path out of the try, including break and return, so the wait
					// cursor never stays on.
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				}
			}
			// The backup path is the project folder path followed by " Backup " and a timestamp in
			// yyyy_MM_dd hh_mm_ss form. The same path is used by both upgrades and by the legacy
			// backup.
			var template = DataProvider.GetInternalTemplate();
			string projectBackupPath = project.ProjectFolderPath + $" Backup {DateTime.Now.ToString("yyyy_MM_dd hh_mm_ss")}";
			// The first upgrade uses the internal template and runs before any transaction is
			// opened; a false result stops the connect before the project is opened.
			if (!m_dataAccess.UpgradeDatabase(template, upgradeAcknowledger, conflictAcknowledger, projectBackupPath, false))
				return false;

			//In case we return from w/o opening connection again
			m_dataAccess.CloseDatabaseConnection();
			//Same as above; in case project view gets hosed
			m_dataAccess.ConnectToProject(project, forceSelectProject);

			try
			{
				// Everything from here to CommitTransaction runs in one transaction; the catch
				// blocks roll it back on any exception.
				m_dataAccess.BeginTransaction();
				//till this point ALL tables and fields must have been created; we are not allowed to modify the physical structure after this point.

				//Before any processing we must update all view fields to have the correct default unit
				m_dataAccess.UpdateViewFieldUnits();

				//Check for database upgrade
				string dbVersion = m_dataAccess.GetDatabaseProperty("ZALNEVEXTemplateVersion");
				// A database with no ZALNEVEXTemplateVersion property is treated as version 0. It is
				// stamped "0" whether or not the legacy upgrade ran, so the next connection goes
				// through the normal version path.
				int version = 0;
				//check if current database is eligible for legacy upgrade
				var newTemplate = DataAccess.GetCoreTemplate();
				bool legacyUpgraded = false;
				// The legacy path throws UnauthorizedAccessException for users without modify
				// rights, and the catch below rolls the transaction back.
				if (string.IsNullOrEmpty(dbVersion))
				{
					if (m_dataAccess.CandidateForLegacyUpgrade())
					{
						Logger.LogMessage("Upgrade from ZALNEVEX 2013 structure required.");
						if (!m_dataAccess.UserCanModifyDatabase())
							throw new UnauthorizedAccessException("User does not have permission to perform required database upgrade.");
						//ask user to confirm upgrade
						var res = upgradeAcknowledger.Confirm(Resources.LegacyUpgradeRequired, true, null, null);
						// Yes backs the database up before upgrading, No upgrades without a
						// backup, and Cancel aborts. With this class as the acknowledger a Cancel
						// click arrives here as No.
						if (res == AcknowledgeResult.Cancel)
							throw new TerminationException("Declined upgrade from legacy project.");
						else if (res == AcknowledgeResult.Yes)
						{
							BackupDatabase(projectBackupPath, project.DataSourceType, project.DataSource, project.Database, new string[0]);
							Messaging.ShowLinkInfoMessageBox(Resources.ProjectBackupMessage, projectBackupPath, "",
								System.Windows.Forms.CustomMessageBox.LinkType.Folder, Resources.ProjectBackupTitle);
						}

						Logger.LogMessage("Upgrading from ZALNEVEX 2013 structure.");
						legacyUpgraded = true;
						m_dataAccess.UpgradeLegacyDatabase();
					}
					m_dataAccess.SetDatabaseProperty("ZALNEVEXTemplateVersion", "0");
				}
				else
					version = Convert.ToInt32(dbVersion);

				// A stored version above the core template's version throws. For example, template
				// version 5 with stored version 7 throws here, while stored version 3 is upgraded
				// and then stamped 5 further down. Text that is not a number fails in
				// Convert.ToInt32 and ends up rolled back.
				if (version > newTemplate.Version)
					throw new FutureVersionException(string.Format("Current ZALNEVEX version: {0}{1}Project version: {2}", newTemplate.Version, Environment.NewLine, version));

                Logger.LogVerbose("Applying project view");
				m_dataAccess.ApplyProjectView(createViewAcknowledger);

				// The second upgrade uses the core template inside the transaction; a false result
				// rolls back and returns false without rethrowing.
				if (!m_dataAccess.UpgradeDatabase(newTemplate, upgradeAcknowledger, conflictAcknowledger, projectBackupPath, true))
				{
					m_dataAccess.RollbackTransaction();
					return false;
				}


				//Once upgrade is finished, we will list the legacy _qdata_table in the template.  We need to do this after the _qdata_tables are
				//actually upgraded to the relevant station table.  This happens in upgrade prior to this step.  This will ensure the upgraded tables
				//can be deleted.
				foreach (Table table in m_dataAccess.Template.Tables.Where(x => x.Name.EndsWith("_qdata_table")))
					newTemplate.LegacyTableNames.Add(table.Name);

				// Runs after the legacy table names have been added to newTemplate, so they are
				// part of the properties applied to the connected template.
				m_dataAccess.Template.ApplyTemplateProperties(newTemplate);

				//Following step is to be done after step "Post Upgrade" since we want to delete all tables from new Template
				if (m_dataAccess.ClassicModulesSupported)
				{
                    Logger.LogVerbose("Adding legacy views");
					m_dataAccess.AddLegacyViews();
				}

                Logger.LogVerbose("Apply AquaChem Classic template properties for GeoChemistry link");
				HideAquaChemClassicTables();
				//check for legacy well profile settings
				if (legacyUpgraded)
				{
                    Logger.LogVerbose("Adding legacy well profile settings");
					m_dataAccess.UpgradeLegacyWellProfileSettings();
				}

				// Only users who can modify the database are asked about primary keys. Each
				// exposed table without a key is listed by alias on its own indented line, and
				// declining throws OperationCanceledException, which rolls back the whole connect.
				if (m_dataAccess.UserCanModifyDatabase())
				{
					string tablesWithoutPrimaryKeys = Environment.NewLine;

					foreach (var tbl in m_dataAccess.Template.Tables)
					{
						if (!tbl.HasPrimaryKey && tbl.Exposed)
							tablesWithoutPrimaryKeys += Environment.NewLine + "   " + tbl.Alias;
					}

					if (!string.IsNullOrWhiteSpace(tablesWithoutPrimaryKeys))
					{
						if (pkAcknowledger.Confirm(string.Format(Resources.TablesWithoutPrimaryKeys, tablesWithoutPrimaryKeys), false, null, null) != AcknowledgeResult.Yes)
							throw new OperationCanceledException("Declined primary key enforcement.");

                        Logger.LogVerbose("Enforcing primary keys");
                        m_dataAccess.EnforcePrimaryKeys();
					}
				}

				// The version is stamped only when the stored one is older; an equal version
				// leaves the property unchanged.
				if (version < newTemplate.Version)
					m_dataAccess.SetDatabaseProperty("ZALNEVEXTemplateVersion", newTemplate.Version.ToString());

				// Checked before InsertCoreData, because that call flushes the unit manager. An
				// empty category list here means the units are reloaded once the commit has
				// finished.
				bool unloadUnitsAfterCommit = UnitManager.GetUnitCategoryList(false).Count == 0;

				m_dataAccess.InsertCoreData(); // flushes unit manager
				
				m_dataAccess.CommitTransaction();

				
				//unitsManager caches data; we do not want before commit and after commit exchange.
				//So we will mark default list for forced reload after
				m_dataAccess.EnableAutoModifiedPropertyUpdates(true);
				if (unloadUnitsAfterCommit)
				{
					UnitManagerExtensions.Reload();
				}
			}
			catch (QueryTimeoutException timeoutEx)
			{
				// Both catch clauses log, roll back and rethrow. Only exceptions raised after the
				// login loop reach them.
				Logger.LogException(timeoutEx);
				m_dataAccess.RollbackTransaction();
				throw;
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
				m_dataAccess.RollbackTransaction();
				throw;
			}
			return true;
		}

		/// <summary>
		/// Hides, in the connected template, every table that is also named in Template_Basic.TPL
		/// under the startup folder, plus two selection tables and each station field whose name
		/// starts with AQC_ in any letter case.
		/// </summary>
		private void HideAquaChemClassicTables()
		{
			// Without an h_plot table, or without the template file, nothing is hidden.
			if (m_dataAccess.Template.GetTableByName("h_plot") == null)
				return; //AquaChem Standard is not installed

			string templatePath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Template_Basic.TPL");
			if (!System.IO.File.Exists(templatePath))
				return;

			// The template file is opened as an Access 2010 provider only to read its table list;
			// the finally block disconnects and disposes it even if reading throws.
			var ac = DataManager.GetDataProvider(templatePath, DataProviderType.MSAccess2010);
			try
			{
				ac.Connect();
				var AQC = ac.Template;
				Table tbl = null;
				// Tables named in the file but missing from the connected template are skipped.
				foreach (var item in AQC.Tables)
				{
					tbl = m_dataAccess.Template.GetTableByName(item.Name);
					if (tbl != null)
						tbl.Exposed = false;
				}

				//station selections
				tbl = m_dataAccess.Template.GetTableByName("AC_StationSelections");
				if (tbl != null)
					tbl.Exposed = false;

				//sample selections
				tbl = m_dataAccess.Template.GetTableByName("AC_SampleSelections");
				if (tbl != null)
					tbl.Exposed = false;
				//set the station table AQC fields to hiden
				tbl = m_dataAccess.Template.GetTableByName("station");
				if (tbl != null)
				{
					foreach (var fld in tbl.Fields)
					{
						if (fld.Name.StartsWith("AQC_", StringComparison.InvariantCultureIgnoreCase))
							fld.Exposed = false;
					}
				}
			}
			finally
			{
				ac.Disconnect();
				ac.Dispose();
			}
		}


		public void UpgradeLegacyTemplate(string xmlFilePath, string mdbFilePath, string outputFilePath)
		{
			DataAccess.UpgradeLegacyTemplate(xmlFilePath, mdbFilePath, outputFilePath);
		}

		#endregion IProjectDatabaseConnector

		#region IDatabaseManagementService Members

		/// <summary>
		/// The network server type lists servers, the local type lists local instances, and any
		/// other type gives an empty list.
		/// </summary>
		public List<string> GetDataServers(string datasourceType)
		{
			switch (datasourceType)
			{
				case "Microsoft SQLServer":
					return DataAccess.Instance.GetDataServers();
				case "Local Database":
					return DataAccess.Instance.GetLocalDBInstances();
			}
			return new List<string>();
		}

		public bool IsProductDatabase(IConnectionSettings settings)
		{
			return DataAccess.IsProductDatabase(settings.DataSourceType, settings.DataSource, settings.Database, settings.UserName, settings.Password);
		}

		public ITemplate GetDatabaseTemplate(IConnectionSettings settings)
		{
			// Passes -1 as the view id to DataAccess.GetDatabaseTemplate.
			return GetDatabaseTemplate(settings, -1);
		}

		public ITemplate GetDatabaseTemplate(IConnectionSettings settings, int viewId)
		{
			return DataAccess.GetDatabaseTemplate(settings, viewId);
		}

		public ITemplate GetCoreTemplate()
		{
			return DataAccess.GetCoreTemplate();
		}

		public DataSet GetCoreData()
		{
			return DataAccess.GetCoreData();
		}

	    public List<string> GetDatabases(string dataSourceType, string server, string userName, string password)
	    {
		    if (dataSourceType == "Microsoft SQLServer" || dataSourceType == "Local Database")
				return DataAccess.Instance.GetDatabases(dataSourceType, server, userName, password);
		    return new List<string>();
	    }

	    public DataTable GetProjects(string dataSourceType, string server, string database, string userName, string password)
	    {
		    if (dataSourceType == "Microsoft SQLServer" || dataSourceType == "Local Database")
				return DataAccess.Instance.GetProjects(dataSourceType, server, database, userName, password);
		    return new DataTable();
	    }

	    public void CompressDatabase(string dataSourceType, string server, string database, string userName, string password)
	    {
		    if (dataSourceType == "Microsoft SQLServer" || dataSourceType == "Local Database")
				DataAccess.Instance.CompressDatabase(dataSourceType, server, database, userName, password);
	    }

	    public void RestoreDatabase(string dataSourceType, string backupPath, string server, string databaseName, string userName, string password, bool overwrite, string targetDirectory = "")
	    {
		    if (dataSourceType == "Microsoft SQLServer" || dataSourceType == "Local Database")
				DataAccess.Instance.RestoreDatabase(backupPath, dataSourceType, server, databaseName, userName, password, overwrite, targetDirectory);
	    }

	    public void DeleteDatabase(string dataSourceType, string server, string databaseName, string userName, string password)
	    {
		    if (dataSourceType == "Microsoft SQLServer" || dataSourceType == "Local Database")
				DataAccess.Instance.DeleteDatabase(dataSourceType, server, databaseName, userName, password);
	    }

		/// <summary>
		/// After the singleton creates the provider, the field is bound to it again so instance
		/// members work without a separate connect.
		/// </summary>
		public void CreateDataProviderBaseOnTemplate(string dataType, string dataSource, string database, string userName, string password, string templatePath, bool enforceBaseTemplate)
		{
			DataAccess.Instance.CreateDataProviderBaseOnTemplate(dataType, dataSource, database, userName, password, templatePath, enforceBaseTemplate);
			m_dataAccess = DataAccess.Instance; //Dbmanager no longer needed
		}

		public void CreateProject(IProject project, INewProjectSettings settings)
		{
			DataAccess.Instance.CreateProject(project, settings);
		}

		public void DeleteProject(string dataSourceType, string server, string database, int projectID, string userName, string password)
		{
			if (dataSourceType == "Microsoft SQLServer" || dataSourceType == "Local Database")
				DataAccess.Instance.DeleteProject(dataSourceType, server, database, projectID, userName, password);
		}

		/// <summary>
		/// The &amp;&amp; stops unsupported types early, so they give false without contacting any
		/// server.
		/// </summary>
		public bool DataSourceExists(string dataSourceType, string serverName, string databaseName, string userName = "", string password = "")
		{
			return (dataSourceType == "Microsoft SQLServer" || dataSourceType == "Local Database") && DataAccess.Instance.DatabaseExists(dataSourceType, databaseName, serverName, userName, password);
		}

		public void BackupDatabase(string backupPath, string dataSourceType, string serverName, string databaseName, string[] options)
		{
			// Sends empty strings as user name and password.
			BackupDatabase(backupPath, dataSourceType, serverName, databaseName, options, string.Empty, string.Empty);
		}

		public void BackupDatabase(string backupPath, string dataSourceType, string serverName, string databaseName, string[] options, string userName, string password)
		{
			DataAccess.Instance.BackupDatabase(backupPath, dataSourceType, serverName, databaseName, options, userName, password);
		}
		#endregion

		#region IDataAccessService Members

		/// <summary>
		/// Closes and clears the field only when one is bound, so calling this twice is harmless;
		/// the guarded properties then report their defaults.
		/// </summary>
		public void CloseDatabaseConnection()
		{
			if (m_dataAccess != null)
			{
				m_dataAccess.CloseDatabaseConnection();
				m_dataAccess = null;
			}
		}

		public Dictionary<string, int> GetDefaultSoilLists()
		{
			return DataAccess.Instance.GetDefaultSoilLists();
		}

		public void LoadDefaultUnits()
		{
			DataAccess.Instance.LoadDefaultUnits();
		}

        /// <summary>
        /// Reads the ViewList table from the template file and keeps rows whose Type is 1, mapping
        /// Name to Id. Rows with a null Type are skipped, and a repeated Name makes Dictionary.Add
        /// throw.
        /// </summary>
        public Dictionary<string, int> GetSoilLists(string templatePath)
		{
			Dictionary<string, int> retValx = new Dictionary<string, int>();

			using (var file = new Data.TemplateFile(templatePath))
			{
				DataSet ds = file.GetData();
				DataTable viewList = ds.Tables["ViewList"];

				foreach (DataRow row in viewList.Rows)
				{
					//if it's a soil view, add to return list
					var val = row["Type"];
					if (val != DBNull.Value && Convert.ToInt32(val) == 1)
						retValx.Add(row["Name"].ToString(), Convert.ToInt32(row["Id"]));
				}
			}

			return retValx;
		}

		/// <summary>
		/// Uses the same Type = 1 filter as a SQL query against the database the settings describe.
		/// The provider is disconnected in finally, and a repeated Name throws just as in the file
		/// version.
		/// </summary>
		public Dictionary<string, int> GetSoilLists(IConnectionSettings settings)
		{
			Dictionary<string, int> retValx = new Dictionary<string, int>(); ;

			//build a connection string to our database
			DataProvider dataProvider = null;
			try
			{
				dataProvider = DataManager.GetDataProvider(ConnectionSettings.BuildConnectionString(settings.DataSourceType, settings.DataSource, settings.Database, settings.UserName, settings.Password), DataAccess.GetDataProviderType(settings.DataSourceType));
				dataProvider.Connect();
				//run a query to get the id and name of all soil tables
				dataProvider.Sql = "select [Name], [Id] from [ViewList] where [Type] = 1";
				DataTable results = dataProvider.ExecuteDataTable();
				foreach (DataRow row in results.Rows)
					retValx.Add(row[0].ToString(), Convert.ToInt32(row[1]));
			}
			finally
			{
				if (dataProvider != null)
					dataProvider.Disconnect();
			}
			return retValx;
		}

		public void GetExistingProjectCoordinateSystem(IConnectionSettings settings, out CoordinateType coordinateType, out int coordinateSystem, out string projectionString, out int unitId)
		{
			DataProvider dataProvider = null;
			try
			{
				dataProvider = DataManager.GetDataProvider(ConnectionSettings.BuildConnectionString(settings.DataSourceType, settings.DataSource, settings.Database, settings.UserName, settings.Password), DataAccess.GetDataProviderType(settings.DataSourceType));
				dataProvider.Connect();
				// Reads the plocation row whose id matches the id the subquery takes from
				// Projects.
				dataProvider.Sql = "select * from [plocation] where [id] = (select top 1 [id] from [Projects])";
				DataTable results = dataProvider.ExecuteDataTable();
				// When the query returns no row, this throws and none of the out values are
				// assigned.
				var row = results.Rows[0];
				// This is a direct unboxing cast, so the column must come back boxed as the enum's
				// underlying type, unlike the Convert calls below.
				coordinateType = (CoordinateType)row["CoordinateType"];// all coordinates will be stored for one coordinate system type
				coordinateSystem = Convert.ToInt32(row["Coordinate"]);
				if (row["Projection"] != DBNull.Value)
				{
					projectionString = row["Projection"].ToString();
					int id;
					// Projection text that parses as a whole number, such as "12", becomes null;
					// any other text is returned unchanged.
					if (int.TryParse(projectionString, out id))
						projectionString = null;//this is an id, so it's a database coordinate system; otherwise it's a .prj file escaped so no parsing is needed.
				}
				else
					projectionString = null;

				unitId = Convert.ToInt32(row["Unit"]);
			}
			finally
			{
				if (dataProvider != null)
					dataProvider.Disconnect();
			}
		}

		#endregion

		#region IDataAccessLogin Members

		/// <summary>
		/// This method and the user methods below forward to the bound field, so they need a
		/// connection that has not been closed since it was made.
		/// </summary>
		public User GetCurrentUser()
		{
			return m_dataAccess.GetCurrentUser();
		}

		public List<User> GetAllUsers()
		{
			return m_dataAccess.GetAllUsers();
		}

		public void DeleteUser(User user)
		{
			m_dataAccess.DeleteUser(user);
		}

		public void CreateWindowsUser(string userName, Permission permission)
		{
			m_dataAccess.AddWindowsUser(userName, permission);
		}

		public void AddUser(string userName, string password, Permission permission, bool createLogin, bool contained)
		{
			m_dataAccess.AddUser(userName, password, permission, createLogin, contained);
		}

		public void ConfigureDatabase()
		{
			m_dataAccess.ConfigureDatabase();
		}

		public void UpdateUserPermissions(string userName, Permission permission)
		{
			m_dataAccess.UpdateUserPermissions(userName, permission);
		}
		#endregion

		#region IDataAccessService members

		/// <summary>
		/// All five facets return the same bound object through different interfaces, so each is
		/// null after CloseDatabaseConnection.
		/// </summary>
		public IDataAccessBHLP BHLPs { get { return m_dataAccess; } }
		public IDataAccessGeneral General { get { return m_dataAccess; } }
		public IDataAccessProjects Projects { get { return m_dataAccess; } }
		public IDataAccessStationManager Stations { get { return m_dataAccess; } }
		public IDataAccessLegacyQueries Legacy { get { return m_dataAccess; } }
		#endregion IDataAccessService members

		#region IAcknowledger

		/// <summary>
		/// Upgrading cannot be cancelled, so we will not implement Cancel throughout
		/// </summary>
		/// <param name="message"></param>
		/// <param name="cancelable"></param>
		/// <param name="ex"></param>
		/// <param name="helpTopic"></param>
		/// <returns></returns>
		public AcknowledgeResult Confirm(string message, bool cancelable, Exception ex, string helpTopic)
		{
			// The cancelable flag chooses between a Yes/No/Cancel dialog and a Yes/No dialog. Any
			// answer other than Yes is returned as No, so callers never receive Cancel from this
			// class.
			System.Windows.Forms.DialogResult res = System.Windows.Forms.DialogResult.Cancel;
			if (cancelable)
			{
				res = CoreServices.Help.ShowYesNoCancelMessageWithHelp(message, helpTopic);
			}
			else
				res = CoreServices.Help.ShowYesNoMessageWithHelp(message, helpTopic);

			if (res == System.Windows.Forms.DialogResult.Yes)
				return AcknowledgeResult.Yes;
			else
				return AcknowledgeResult.No;
		}
		#endregion

		#region IUpgradeMapper
		/// <summary>
		/// Shows a wizard that receives the upgrade under the "upgrade" key and displays a
		/// DatabaseUpgradeView page; it returns true only when the dialog closes with OK.
		/// </summary>
		public bool Map(Data.Upgrading.TemplateUpgrade upgrade)
		{
			var wizard = new Core.FormWizard();
			wizard.AddParameter("upgrade", upgrade);
			wizard.Text = Resources.UpgradeWizardTitle; //we want this left aligned; setting the title in constructor (resource editor) forces center.
			wizard.AddWizardUserControl(new DatabaseUpgradeView());

			return wizard.ShowDialog() == System.Windows.Forms.DialogResult.OK;
		}
		#endregion
	}
}
