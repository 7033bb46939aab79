/*
 * Manages the life cycle of the current project: creating, importing, installing, opening,
 * reloading, closing and backing it up, plus the project tree, the recent-projects history file
 * and project properties such as color ramps. Opening runs through OpenProjectFile, which calls
 * LoadProjectFromFile; that reads the project file, connects to the database and passes this
 * instance in as the acknowledger, so Confirm answers upgrade prompts during the connection. After
 * a successful load, the opening and opened events fire and every registered tree host rebuilds
 * its node. The open flag, the backup flag and the upgrade-acknowledged flag are per-load state
 * that Confirm and CloseProject read. The wizard, settings and open entry points all close any
 * open project before starting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Newtonsoft.Json;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.DomainModel;
using GALMETRA.DataManagement.DomainModel.Entities;
using GALMETRA.DataManagement.DomainModel.Views;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Infrastructure.Interface.Interfaces;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.ProjectManager.Properties;

namespace GALMETRA.DataManagement.ProjectManager.Services
{
	/// <summary>
	/// Logical class that corresponds to the project service file.
	/// Allows getting project information and performing operations on the current project.
	/// </summary>
	/// It also deals with the current selected project in the project tree view.
	internal class ProjectService : DataServiceBase, IProjectService, IProjectTreeService, IAcknowledger
	{
		/// <summary>
		/// Listeners asked to add their pages each time the project settings dialog is shown; null
		/// entries are pruned in ShowSettings.
		/// </summary>
		private List<IProjectSettingsListener> m_projectSettingsListeners = new List<IProjectSettingsListener>();

		/// <summary>
		/// Hosts recorded by CreateProjectTreeNode; ReloadProjectTree asks each one to rebuild its
		/// root node after a project opens.
		/// </summary>
		private List<IProjectTreeRootNodeHost> m_treeNodeHosts = new List<IProjectTreeRootNodeHost>();

		private const string ProjectsFolder = "Projects";

		/// <summary>
		/// Set only after a load succeeds, and cleared in CloseProject before the database
		/// connection is closed.
		/// </summary>
		private bool m_projectIsOpened;

		private IProjectExplorer m_projectTreeView;

		/// <summary>
		/// Reset at the start of every load; once the user answers Yes to a prompt, Confirm answers
		/// later non-cancelable prompts in that load without asking.
		/// </summary>
		private bool m_previouslyAcknowledgedUpgrade;

		/// <summary>
		/// True while a project restored from a backup is loading, which makes Confirm answer No to
		/// every prompt without showing it.
		/// </summary>
		private bool m_openingFromBackup;

		/// <summary>
		/// Cached value of the project property; it starts as true and is reset to null when a
		/// project opens, so the next read goes to the database.
		/// </summary>
		private bool? m_showHiddenStructureToQueryBuilder = true;

		private const string COLOR_RAMPS_KEY = "ColorRamps";

		private const string SHOW_TEMPLATE = "ShowHiddenStructureToQueryBuilder";

		/// <summary>
		/// OpenProjectFile treats only Success as an opened project; Cancel marks a load the user
		/// stopped, which LoadProjectFromFile keeps in the history list.
		/// </summary>
		private enum LoadProjectResult
		{
			Success = 0,
			Failure = 1,
			Cancel = 2,
		}

		/// <summary>
		/// Event fired when the project tree node shortcut menu is being shown
		/// </summary>
		/// In here we trap any event when user right clicks on the project tree
		public event EventHandler<ContextMenuStripEventArgs> ProjectTreeContextMenuOpening;

		/// <summary>
		/// Holds the project read from file; CurrentProject is taken from it.
		/// </summary>
		private ICoreProjectService m_coreProjectService;

		/// <inheritdoc/>
		public IProject CurrentProject => m_coreProjectService.CurrentProject;

		/// <inheritdoc/>
		public string DefaultProjectFolder
		{
			get
			{
				// A user-set path wins; otherwise the folder is a "Projects" folder under the
				// user's documents.
				if (!string.IsNullOrWhiteSpace(UserSettings.Default.DefaultProjectsPath))
				{
					return UserSettings.Default.DefaultProjectsPath;
				}
				return Path.Combine(FilesAndFolders.UserDocumentsFolder, "Projects");
			}
		}

		/// <inheritdoc/>
		public bool ProjectIsOpened => m_projectIsOpened;

		/// <inheritdoc/>
		public bool ShowHiddenStructureToQueryBuilder
		{
			get
			{
				// Before any project has opened this returns the initial true without touching the
				// database.
				if (m_showHiddenStructureToQueryBuilder.HasValue)
				{
					return m_showHiddenStructureToQueryBuilder.Value;
				}
				// A missing or unparsable property makes TryParse yield false, and that false is
				// cached until the next project opens.
				bool.TryParse(CoreServices.Data.General.GetProjectProperty("ShowHiddenStructureToQueryBuilder"), out var result);
				m_showHiddenStructureToQueryBuilder = result;
				return m_showHiddenStructureToQueryBuilder.Value;
			}
			set
			{
				// The property is stored as "True" or "False" in the invariant culture, which the
				// getter's bool.TryParse reads back.
				CoreServices.Data.General.SetProjectProperty("ShowHiddenStructureToQueryBuilder", value.ToString(CultureInfo.InvariantCulture));
				m_showHiddenStructureToQueryBuilder = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectService"/> class.
		/// </summary>
		/// <param name="queryExecuter">Query executor.</param>
		/// <param name="coreProjectService">Core project service (core API)</param>
		public ProjectService(IQueryExecuter queryExecuter, ICoreProjectService coreProjectService)
			: base(queryExecuter)
		{
			m_coreProjectService = coreProjectService;
		}

		/// <summary>
		/// Copies a folder tree depth-first: subfolders first, then the files at this level.
		/// Extensions are matched exactly, including the leading dot and case, so ".MDF" is not
		/// skipped by ".mdf". FileInfo.CopyTo does not overwrite, so a file already at the
		/// destination throws.
		/// </summary>
		private void CopyTo(DirectoryInfo source, string destination, string[] ignoreFileExtensions)
		{
			// The recursion creates deeper destination folders before this level's folder, which
			// Directory.CreateDirectory allows because it creates any missing parents.
			foreach (DirectoryInfo item in source.GetDirectories())
			{
				CopyTo(source: item, destination: Path.Combine(destination, item.Name), ignoreFileExtensions: ignoreFileExtensions);
			}
			if (!Directory.Exists(destination))
			{
				Directory.CreateDirectory(destination);
			}
			FileInfo[] files = source.GetFiles();
			foreach (FileInfo fileInfo in files)
			{
				// A null ignore list copies every file.
				if (ignoreFileExtensions == null || !ignoreFileExtensions.Contains(Path.GetExtension(fileInfo.Name)))
				{
					fileInfo.CopyTo(Path.Combine(destination, fileInfo.Name));
				}
			}
		}
		/// <inheritdoc/>
		public void UpdateLegacyXML()
		{
			// Writes the template as XML with root, Data, Category, Type and Field levels, then
			// replaces this project's rows in tproject with a single row named "Template" that
			// holds that XML.
			IWellProfileSettings wellProfileSettings = ModuleServices.WellProfiles.GetWellProfileSettings();
			StringBuilder stringBuilder = new StringBuilder();
			// The writer must be disposed before the builder is read below; otherwise buffered
			// output may be missing from the stored XML.
			using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder))
			{
				xmlWriter.WriteStartDocument();
				xmlWriter.WriteStartElement("root");
				xmlWriter.WriteStartElement("Data");
				foreach (Category category in base.QueryExecuter.Template.Categories)
				{
					xmlWriter.WriteStartElement("Category");
					xmlWriter.WriteAttributeString("ID", category.Id.ToString());
					xmlWriter.WriteAttributeString("Name", category.Name);
					xmlWriter.WriteAttributeString("Short_Name", category.Name);
					foreach (GALMETRA.DataManagement.Data.Table table in category.Tables)
					{
						xmlWriter.WriteStartElement("Type");
						xmlWriter.WriteAttributeString("Name", table.Alias);
						xmlWriter.WriteAttributeString("Short_Name", table.Name);
						xmlWriter.WriteAttributeString("ID", table.Id.ToString());
						if (table.Visible)
						{
							xmlWriter.WriteAttributeString("Visible", "Yes");
						}
						else
						{
							xmlWriter.WriteAttributeString("Visible", "No");
						}
						string wellProfileName = GetWellProfileName(table.Name, wellProfileSettings);
						if (!string.IsNullOrWhiteSpace(wellProfileName))
						{
							xmlWriter.WriteAttributeString("Well", wellProfileName);
						}
						if (wellProfileName.Equals("WaterLevel", StringComparison.OrdinalIgnoreCase) && wellProfileSettings.WaterLevelDepth.Equals("TOC", StringComparison.OrdinalIgnoreCase))
						{
							xmlWriter.WriteAttributeString("Depth_to_WL_from", "Top of casing");
						}
						foreach (Field field in table.Fields)
						{
							xmlWriter.WriteStartElement("Field");
							xmlWriter.WriteAttributeString("Name", field.Alias);
							xmlWriter.WriteAttributeString("Short_Name", field.Name);
							xmlWriter.WriteAttributeString("ID", field.Id.ToString());
							// A unit id of 0 is written; only negative ids omit the Unit
							// attribute.
							if (field.UnitId > -1)
							{
								xmlWriter.WriteAttributeString("Unit", field.UnitId.ToString());
							}
							// Every integer data type is written as "LONG"; other types use the
							// upper-cased enum name, for example a type named Double becomes
							// "DOUBLE".
							if (field.DataType.IsInteger())
							{
								xmlWriter.WriteAttributeString("Type", "LONG");
							}
							else
							{
								xmlWriter.WriteAttributeString("Type", field.DataType.ToString().ToUpper());
							}
							if (field.Visible)
							{
								xmlWriter.WriteAttributeString("Visible", "Yes");
							}
							else
							{
								xmlWriter.WriteAttributeString("Visible", "No");
							}
							bool flag = FieldIsWellProfileField(field.Name, wellProfileSettings);
							if (!string.IsNullOrWhiteSpace(wellProfileName) & flag)
							{
								xmlWriter.WriteAttributeString("Well", "Yes");
							}
							// Fields with no list style get ListId 0 unless they are well-profile
							// fields; those are always written as lists, with 2 for user-defined
							// lists and 1 for any other list type.
							if (field.ListStyle == ListStyle.None && !flag)
							{
								xmlWriter.WriteAttributeString("ListId", "0");
							}
							else if (BaseServices.Lists.GetListType(field.ListId) == ListType.Generic)
							{
								xmlWriter.WriteAttributeString("List", "2");
							}
							else
							{
								xmlWriter.WriteAttributeString("List", "1");
							}
							xmlWriter.WriteEndElement();
						}
						xmlWriter.WriteEndElement();
					}
					xmlWriter.WriteEndElement();
				}
				xmlWriter.WriteEndElement();
				xmlWriter.WriteEndElement();
				xmlWriter.WriteEndDocument();
			}
			// Every existing tproject row for this project is deleted first, so the insert below
			// leaves exactly one row for it.
			GALMETRA.DataManagement.Data.Table tableByName = base.QueryExecuter.Template.GetTableByName("tproject");
			base.QueryExecuter.ExecuteNonQuery(Query.DeleteFrom(tableByName).Where(Condition.Equal(tableByName["Project"], base.ProjectId)));
			DataTable dataTable = DataAccess.Instance.DataProvider.GetEmptyTable(tableByName.Name);
			// The new ID is MAX(ID)+1 over the whole table after the delete. For example, if other
			// projects' rows peak at 7, the new row gets 8.
			Query maximumQuery = Query.Select(Function.Add(Function.Max(tableByName["ID"]), new Constant(1)));
			maximumQuery.Tables.Add(tableByName);
			int maximumValue = 1;
			// On an empty table the scalar does not parse; a failed TryParse always sets the out
			// value to 0, overriding the initial 1, so the check below restores 1.
			int.TryParse(base.QueryExecuter.ExecuteScalar(maximumQuery).ToString(), out maximumValue);
			if (maximumValue == 0)
			{
				maximumValue = 1;
			}
			DataRow dataRow = dataTable.NewRow();
			dataRow["ID"] = maximumValue;
			dataRow["Project"] = base.ProjectId;
			dataRow["XML"] = stringBuilder.ToString();
			dataRow["Name"] = "Template";
			dataTable.Rows.Add(dataRow);
			DataAccess.Instance.DataProvider.InsertData(tableByName, dataTable.GetChanges(DataRowState.Added));
		}

		/// <inheritdoc/>
		public Dictionary<string, ColorRamp> GetProjectColorRamps()
		{
			// The property holds a JSON object that maps a ramp name to its CLR text, the format
			// SaveProjectColorRamps writes.
			string projectProperty = CoreServices.Data.General.GetProjectProperty("ColorRamps");
			Dictionary<string, ColorRamp> dictionary = new Dictionary<string, ColorRamp>();
			try
			{
				// A parse failure is logged and swallowed; ramps added before a failure are kept.
				Dictionary<string, string> dictionary2 = JsonConvert.DeserializeObject<Dictionary<string, string>>(projectProperty);
				foreach (string key in dictionary2.Keys)
				{
					dictionary.Add(key, ColorRamp.FromCLR(dictionary2[key]));
				}
			}
			catch (Exception ex)
			{
				Common.Logger.LogException(ex);
			}
			// When no ramp was read, the three built-in ramps are returned instead of an empty
			// set.
			if (dictionary.Count == 0)
			{
				return GetDefaultColorRamps();
			}
			return dictionary;
		}

		/// <inheritdoc/>
		public void SaveProjectColorRamps(Dictionary<string, ColorRamp> ramps)
		{
			// The property is rewritten as a whole, so any ramp not in the argument is dropped
			// from the project.
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			foreach (string key in ramps.Keys)
			{
				dictionary.Add(key, ramps[key].ToCLR());
			}
			string projectProperty = JsonConvert.SerializeObject(dictionary);
			CoreServices.Data.General.SetProjectProperty("ColorRamps", projectProperty);
		}

		private Dictionary<string, ColorRamp> GetDefaultColorRamps()
		{
			return new Dictionary<string, ColorRamp>
			{
				{
					"Black-White",
					ColorRamp.FromCLR(Resources.CLRBlackWhite)
				},
				{
					"Blue-red",
					ColorRamp.FromCLR(Resources.CLRBlueRed)
				},
				{
					"Rainbow",
					ColorRamp.FromCLR(Resources.CLRRainbow)
				}
			};
		}

		/// <summary>
		/// Maps a table to its well-profile role by comparing names case-insensitively in a fixed
		/// order; the first match wins. It returns an empty string, never null, when the table has
		/// no role, which the Equals call in UpdateLegacyXML relies on.
		/// </summary>
		private string GetWellProfileName(string tableName, IWellProfileSettings settings)
		{
			if (string.Equals(tableName, settings.LithologyTable, StringComparison.OrdinalIgnoreCase))
			{
				return "Lithology";
			}
			if (string.Equals(tableName, settings.HydrogeologyTable, StringComparison.OrdinalIgnoreCase))
			{
				return "Hydrogeology";
			}
			if (string.Equals(tableName, settings.DrillingTable, StringComparison.OrdinalIgnoreCase))
			{
				return "Drilling";
			}
			if (string.Equals(tableName, settings.CasingTable, StringComparison.OrdinalIgnoreCase))
			{
				return "Casing";
			}
			if (string.Equals(tableName, settings.FillingTable, StringComparison.OrdinalIgnoreCase))
			{
				return "Filling";
			}
			if (string.Equals(tableName, settings.ScreenTable, StringComparison.OrdinalIgnoreCase))
			{
				return "Screen";
			}
			if (string.Equals(tableName, settings.WaterLevelTable, StringComparison.OrdinalIgnoreCase))
			{
				return "WaterLevel";
			}
			return string.Empty;
		}

		/// <summary>
		/// Matches a field name against every configured well-profile field name
		/// case-insensitively, whatever table it belongs to. UpdateLegacyXML adds the table role
		/// check itself.
		/// </summary>
		private bool FieldIsWellProfileField(string fieldName, IWellProfileSettings settings)
		{
			if (string.Equals(fieldName, settings.LithologyDescription, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			if (string.Equals(fieldName, settings.HydrogeologyDescription, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			if (string.Equals(fieldName, settings.DrillingMethod, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			if (string.Equals(fieldName, settings.CasingMaterial, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			if (string.Equals(fieldName, settings.FillingMaterial, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			if (string.Equals(fieldName, settings.ScreenType, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			if (string.Equals(fieldName, settings.WaterLevelType, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			if (string.Equals(fieldName, settings.WaterLevelDepth, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			return false;
		}

		/// <inheritdoc/>
		public int GetCurrentProjectCoordinateSystemId()
		{
			// Reads the row in the project location table whose ID equals the current project id;
			// a null scalar from a missing row converts to 0.
			Query query = Query.Select(KnownTables.ProjectLocation["Coordinate"]).Where(Condition.Equal(KnownTables.ProjectLocation["ID"], base.ProjectId));
			return Convert.ToInt32(base.QueryExecuter.ExecuteScalar(query));
		}

		/// <inheritdoc/>
		public int GetCurrentProjectCoordinateSystemUnitId()
		{
			Query query = Query.Select(KnownTables.ProjectLocation["Unit"]).Where(Condition.Equal(KnownTables.ProjectLocation["ID"], base.ProjectId));
			return Convert.ToInt32(base.QueryExecuter.ExecuteScalar(query));
		}

		/// <inheritdoc/>
		public CoordinateType GetCurrentProjectCoordinateType()
		{
			Query query = Query.Select(KnownTables.ProjectLocation["CoordinateType"]).Where(Condition.Equal(KnownTables.ProjectLocation["ID"], base.ProjectId));
			// The stored integer is cast without range checks, so any value first becomes a
			// CoordinateType and is validated next.
			CoordinateType coordinateType = (CoordinateType)Convert.ToInt32(base.QueryExecuter.ExecuteScalar(query));
			// A stored coordinate type that is not known is reported as non-earth (local).
			if (!Enum.IsDefined(typeof(CoordinateType), coordinateType))
			{
				coordinateType = CoordinateType.NonEarth;
			}
			return coordinateType;
		}

		/// <inheritdoc/>
		public void CreateBackup(string backupFilePath, bool includeProjectFiles, string[] options)
		{
			// The temporary Backup folder is wiped and recreated on every call, so files left by
			// an earlier backup never reach this archive.
			string text = Path.Combine(GALMETRA.DataManagement.Core.IO.FilesAndFolders.TemporaryFolderPath, "Backup");
			string directoryName = Path.GetDirectoryName(backupFilePath);
			if (Directory.Exists(text))
			{
				Directory.Delete(text, recursive: true);
			}
			Directory.CreateDirectory(text);
			if (!Directory.Exists(directoryName))
			{
				Directory.CreateDirectory(directoryName);
			}
			// An existing backup file is deleted first because ZipFile.CreateFromDirectory and
			// this File.Copy overload both throw when the target exists.
			if (File.Exists(backupFilePath))
			{
				File.Delete(backupFilePath);
			}
			// With project files, the backup is a zip of the database backup plus the project
			// folder; without them, it is the database backup file alone.
			if (includeProjectFiles)
			{
				CoreServices.Data.BackupDatabase(text, CoreServices.Project.CurrentProject.DataSourceType, CoreServices.Project.CurrentProject.DataSource, CoreServices.Project.CurrentProject.Database, options);
				// Database, lock and backup files are skipped, since the database is taken from
				// BackupDatabase rather than from the live files (an older database backup in the
				// project folder would clash with the one BackupDatabase just wrote).
				string[] ignoreFileExtensions = new string[5]
				{
					".laccdb",
					".ldf",
					".mdf",
					".bak",
					".bakx"
				};
				CopyTo(new DirectoryInfo(CoreServices.Project.CurrentProject.ProjectFolderPath), text, ignoreFileExtensions);
				ZipFile.CreateFromDirectory(text, backupFilePath);
			}
			else
			{
				CoreServices.Data.BackupDatabase(text, CoreServices.Project.CurrentProject.DataSourceType, CoreServices.Project.CurrentProject.DataSource, CoreServices.Project.CurrentProject.Database, options);
				// This takes the first file Directory.GetFiles lists in the fresh temporary
				// folder, so it relies on BackupDatabase writing its file there.
				File.Copy(Directory.GetFiles(text)[0], backupFilePath);
			}
		}

		/// <inheritdoc/>
		public void CreateNewProject()
		{
			// Declining the prompt leaves the open project untouched and shows no wizard.
			if (ProjectIsOpened)
			{
				if (Messaging.ShowYesNoMessage(Resources.CloseProjectConfirmation) != DialogResult.Yes)
				{
					return;
				}
				CloseProject();
			}
			// Units are reloaded from the core data before the wizard runs, so its pages see
			// current unit categories.
			LoadCoreUnits();
			CoreServices.Projection.LoadProjectionSettings(Path.Combine(GALMETRA.DataManagement.Core.IO.FilesAndFolders.TemporaryFolderPath, "project.vbx"));
			// The wizard pages fill this object under the "Project" key; its FullProjectPath is
			// opened once the wizard finishes with OK.
			ProjectFile projectFile = new ProjectFile();
			using (FormWizard formWizard = new FormWizard())
			{
				formWizard.HelpTopic = "creating_new_projects.htm";
				formWizard.AddParameter("Project", projectFile);
				formWizard.AddParameter("ProjectSettings", new NewProjectSettings());
				IProjectWizardSettings projectWizardSettings = (Product.CurrentProduct as CoreProduct).GetProjectWizardSettings();
				foreach (string key in projectWizardSettings.Parameters.Keys)
				{
					formWizard.AddParameter(key, projectWizardSettings.Parameters[key]);
				}
				foreach (System.Windows.Forms.Control control in projectWizardSettings.Controls)
				{
					formWizard.AddWizardUserControl(control);
				}
				// The installing page is added after the product-specific pages, so it is the last
				// step.
				formWizard.AddWizardUserControl(new InstallingProjectView(importAQC: false));
				formWizard.Text = Resources.NewProjectWizardTitle;
				AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ProjectManager, "Open", new Dictionary<string, string>
				{
					{
						"Feature",
						"New project wizard"
					}
				});
				// A failed open clears the open flag so the service does not report a project that
				// never loaded.
				if (formWizard.ShowDialog() == DialogResult.OK)
				{
					try
					{
						if (!string.IsNullOrEmpty(projectFile.FullProjectPath))
						{
							OpenProjectFile(projectFile.FullProjectPath);
						}
					}
					catch (Exception exception)
					{
						Messaging.LogAndShowErrorMessage(exception);
						m_projectIsOpened = false;
					}
				}
				AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ProjectManager, "Close", new Dictionary<string, string>
				{
					{
						"Feature",
						"New project wizard"
					}
				});
			}
		}
		/// <inheritdoc/>
		public void ImportAQCClassicProject()
		{
			if (ProjectIsOpened)
			{
				if (Messaging.ShowYesNoMessage(Resources.CloseProjectConfirmation) != DialogResult.Yes)
				{
					return;
				}
				CloseProject();
			}
			LoadCoreUnits();
			IProjectWizardSettings projectWizardSettings = (Product.CurrentProduct as CoreProduct).GetProjectWizardSettings();
			INewProjectSettings newProjectWizardSettings = (Product.CurrentProduct as CoreProduct).GetNewProjectSettings();
			// ImportAQC mode is set before the wizard runs. Pages are added in this order: the
			// import page, the product pages, unit resolution, PHREEQC settings, then installing.
			ProjectFile projectFile = new ProjectFile
			{
				CreationMode = ProjectCreationMode.ImportAQC
			};
			FormWizard formWizard = new FormWizard
			{
				HelpTopic = "creating_new_projects.htm"
			};
			formWizard.AddParameter("Project", projectFile);
			formWizard.AddParameter("ProjectSettings", newProjectWizardSettings);
			foreach (string key in projectWizardSettings.Parameters.Keys)
			{
				formWizard.AddParameter(key, projectWizardSettings.Parameters[key]);
			}
			// The settings object comes from the product here, while CreateNewProject passes a
			// fresh NewProjectSettings.
			formWizard.AddWizardUserControl(new ImportAQCView());
			foreach (System.Windows.Forms.Control control in projectWizardSettings.Controls)
			{
				formWizard.AddWizardUserControl(control);
			}
			formWizard.AddWizardUserControl(new UnitResolutionView());
			formWizard.AddWizardUserControl(new PHREEQCSettingsView());
			formWizard.AddWizardUserControl(new InstallingProjectView(importAQC: true));
			formWizard.Text = Resources.ImportAQCProjectTitle;
			if (formWizard.ShowDialog() == DialogResult.OK)
			{
				try
				{
					if (!string.IsNullOrEmpty(projectFile.FullProjectPath))
					{
						OpenProjectFile(projectFile.FullProjectPath);
					}
				}
				catch (Exception exception)
				{
					Messaging.LogAndShowErrorMessage(exception);
					m_projectIsOpened = false;
				}
			}
		}

		/// <inheritdoc/>
		public void OpenProject()
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = FilesAndFolders.ProjectFileFilter;
			// The short-circuit means the current project is closed only after a file is chosen,
			// and nothing opens when the shell refuses to close.
			if (openFileDialog.ShowDialog() == DialogResult.OK && CloseProject())
			{
				OpenProjectFile(openFileDialog.FileName);
			}
		}
		/// <inheritdoc/>
		public void BackupProject()
		{
			AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ProjectManager, "Open");
			Product.CurrentProduct.BackUpProject();
			AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ProjectManager, "Close");
		}

		/// <inheritdoc/>
		public void OpenProjectFile(string file, bool fromBackUp = false, string userName = null, string password = null)
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if (ProjectIsOpened)
				{
					CloseProject();
				}
				CoreServices.Shell.SetStatusText(string.Format(CultureInfo.CurrentCulture, Resources.ProjectService_LoadingProject, file));
				LoadProjectResult loadProjectResult = LoadProjectFromFile(file, fromBackUp, userName, password);
				if (loadProjectResult == LoadProjectResult.Success)
				{
					// The cache is cleared before the opening event so any handler reads the new
					// project's property, not the old value.
					m_showHiddenStructureToQueryBuilder = null;
					// The opening event fires while ProjectIsOpened is still false; only the
					// opened event and the tree rebuild see it as true.
					BaseServices.ProjectEventManager.FireProjectOpening(CurrentProject.Id);
					m_projectIsOpened = true;
					BaseServices.ProjectEventManager.FireProjectOpened();
					ReloadProjectTree();
					AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ProjectManager, "Open", new Dictionary<string, string>
					{
						{
							"FromBackup",
							$"{fromBackUp}"
						}
					});
				}
			}
			catch (Exception exception)
			{
				// Any exception after a load attempt removes the file from the history list and
				// closes whatever was partly opened.
				Messaging.ShowWarningMessage(Resources.msgErrorReOpenProject);
				Common.Logger.LogException(exception, Resources.msgErrorReOpenProject);
				RemoveHistoryItem(file);
				CloseProject();
			}
			finally
			{
				CoreServices.Shell.ResetStatusText();
				Cursor.Current = Cursors.Default;
			}
		}

		/// <inheritdoc/>
		public void OpenProjectFromBackup(params string[] args)
		{
			if (ProjectIsOpened)
			{
				if (Messaging.ShowYesNoMessage(Resources.CloseProjectConfirmation) != DialogResult.Yes)
				{
					return;
				}
				CloseProject();
			}
			try
			{
				// Passing fromBackUp as true makes Confirm answer No to every prompt during this
				// load.
				string projectFromBackup = Product.CurrentProduct.GetProjectFromBackup(args);
				if (!string.IsNullOrWhiteSpace(projectFromBackup))
				{
					OpenProjectFile(projectFromBackup, fromBackUp: true);
				}
			}
			catch (Exception exception)
			{
				Common.Logger.LogException(exception);
				Messaging.ShowInformationMessage(Resources.OldDataBaseWhenRestoring);
			}
		}

		/// <inheritdoc/>
		public void ReloadProject()
		{
			// Path and credentials are read before CloseProject so the same file reopens with the
			// same login.
			string fullProjectPath = CurrentProject.FullProjectPath;
			string userName = CurrentProject.UserName;
			string password = CurrentProject.Password;
			if (CloseProject())
			{
				OpenProjectFile(fullProjectPath, fromBackUp: false, userName, password);
			}
		}

		/// <inheritdoc/>
		public bool CloseProject()
		{
			// The shell can refuse, for example when an open window keeps its contents; callers
			// then keep the project open.
			if (!CoreServices.Shell.CanCloseAll())
			{
				return false;
			}
			AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ProjectManager, "Close");
			// Closing handlers run before the connection closes, so they can still use the
			// database; closed handlers run after.
			BaseServices.ProjectEventManager.FireProjectClosing();
			m_projectIsOpened = false;
			CoreServices.Data.CloseDatabaseConnection();
			BaseServices.ProjectEventManager.FireProjectClosed();
			GridSettings.UnhiddenFields = null;
			return true;
		}

		/// <summary>
		/// Returns the text between "initial catalog=" (matched case-insensitively) and the next
		/// ';' or the end of the string.
		/// </summary>
		public string GetProjectNameFromConnectionString(string connStr)
		{
			string text = "initial catalog=";
			// For "Server=a;Initial Catalog=Db1;Integrated Security=true" the key starts at 9, so
			// num is 25, the ';' is at 28 and the result is "Db1".
			int num = connStr.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) + text.Length;
			int num2 = connStr.IndexOf(';', num);
			if (num2 == -1)
			{
				num2 = connStr.Length;
			}
			int length = num2 - num;
			return connStr.Substring(num, length);
		}

		/// <inheritdoc/>
		public void InstallDemoProject()
		{
			if (ProjectIsOpened)
			{
				if (Messaging.ShowYesNoMessage(Resources.CloseProjectConfirmation) != DialogResult.Yes)
				{
					return;
				}
				CloseProject();
			}
			try
			{
				ProjectFile projectFile = new ProjectFile();
				projectFile.CreationMode = ProjectCreationMode.Demo;
				// The demo name is built from the product short name and version plus " Demo", so
				// it changes with the product version.
				projectFile.Name = Product.CurrentProduct.ShortName + " " + Product.CurrentProduct.ProductVersion + " Demo";
				using (FormWizard formWizard = new FormWizard())
				{
					AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ProjectManager, "Open", new Dictionary<string, string>
					{
						{
							"Feature",
							"Open install demo"
						}
					});
					formWizard.AddParameter("Project", projectFile);
					formWizard.HelpTopic = "using_zalnevex_menu_bar_project_install_the_demo_project.htm";
					IProjectWizardSettings demoProjectWizardSettings = (Product.CurrentProduct as CoreProduct).GetDemoProjectWizardSettings();
					foreach (string key in demoProjectWizardSettings.Parameters.Keys)
					{
						formWizard.AddParameter(key, demoProjectWizardSettings.Parameters[key]);
					}
					foreach (System.Windows.Forms.Control control in demoProjectWizardSettings.Controls)
					{
						formWizard.AddWizardUserControl(control);
					}
					formWizard.AddWizardUserControl(new InstallingProjectView(importAQC: false));
					formWizard.Text = Resources.InstallDemoProjectWizardTitle;
					DialogResult dialogResult = formWizard.ShowDialog();
					if (dialogResult == DialogResult.OK)
					{
						OpenProjectFile(projectFile.FullProjectPath, fromBackUp: false, projectFile.UserName, projectFile.Password);
					}
					else if (dialogResult == DialogResult.Cancel)
					{
						AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ProjectManager, "Cancel", new Dictionary<string, string>
						{
							{
								"Feature",
								"Open install demo"
							}
						});
					}
				}
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
				AnonymousUsageAPI.SendError(AnonymousUsageAPI.Module.ProjectManager, "Failed to install demo project. " + exception.Message + ".");
			}
		}

		/// <inheritdoc/>
		public void ResetTemplateFiles()
		{
			Directory.CreateDirectory(UserSettings.Default.TemplatesPath);
			// The generic template archive is used when present; otherwise the product-specific
			// "Templates_<short name>.zip" is used.
			string text = Path.Combine(Application.StartupPath, "Templates.zip");
			if (!File.Exists(text))
			{
				text = Path.Combine(Application.StartupPath, "Templates_" + Product.CurrentProduct.ShortName + ".zip");
			}
			using (ZipArchive archive = ZipFile.OpenRead(text))
			{
				archive.ExtractTo(UserSettings.Default.TemplatesPath);
			}
			// The application version is recorded in four-part form after extraction.
			UserSettings.Default.LastTemplateVersion = Version.Parse(Application.ProductVersion).ToString(4);
			UserSettings.Default.Save();
		}

		/// <summary>
		/// Gets an <see cref="IFolderManager" /> used to add, remove and manage folders in the project tree
		/// </summary>
		/// <param name="itemTable">The type of items that will be listed in the project tree node or folder</param>
		/// <param name="module">The <lookUp>ModuleId</lookUp></param>
		/// <param name="deleteDelegate">The handler to deal with removing any items belonging to the folder before delete</param>
		/// Supports <include file='IncludeTopLevel.xml' path='docs/members[@name="PermissionDemand"]/PermissionSet/*'/>
		/// <returns>The newly created folder manager</returns>
		public IFolderManager GetFolderManager(GALMETRA.DataManagement.Data.Table itemTable, ModuleId module, DeleteItemsBeforeDeleteFolder deleteDelegate)
		{
			return new FolderManager(itemTable, module, deleteDelegate);
		}

		/// <inheritdoc/>
		public bool ShowSettings()
		{
			return ShowSettings(string.Empty);
		}

		/// <inheritdoc/>
		public bool ShowSettings(string settingsPageKey)
		{
			try
			{
				bool result = false;
				using (ProjectSettings projectSettings = new ProjectSettings())
				{
					projectSettings.InitialPage = settingsPageKey;
					// The loop runs backwards so RemoveAt on a null listener does not shift
					// entries that are not yet visited.
					for (int num = m_projectSettingsListeners.Count - 1; num >= 0; num--)
					{
						if (m_projectSettingsListeners[num] == null)
						{
							m_projectSettingsListeners.RemoveAt(num);
						}
						else
						{
							m_projectSettingsListeners[num].GetProjectSettings(projectSettings);
						}
					}
					AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ProjectProperties, "Open");
					// True is returned only when the dialog ends with OK and a setting needs a
					// reload; the reload runs before returning.
					if (projectSettings.ShowDialog() == DialogResult.OK && projectSettings.ProjectReloadRequired)
					{
						CoreServices.Project.ReloadProject();
						result = true;
					}
					AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ProjectProperties, "Close");
				}
				return result;
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
			return false;
		}

		/// <inheritdoc/>
		public Image GetProjectTreeImage(string imageKey)
		{
			if (ProjectTreeImageList.Images.ContainsKey(imageKey))
			{
				return ProjectTreeImageList.Images[imageKey];
			}
			return null;
		}

		/// <inheritdoc/>
		public object GetProjectTreeDroppedObject(DragEventArgs dragDropData)
		{
			string[] formats = dragDropData.Data.GetFormats();
			if (formats.Length != 0)
			{
				// Only the first data format and the first selected node are read; other dragged
				// data gives null.
				SelectedNodesCollection selectedNodesCollection = dragDropData.Data.GetData(formats[0]) as SelectedNodesCollection;
				if (selectedNodesCollection == null)
				{
					return null;
				}
				// When a node carries no object of its sub type, its sub type itself is returned.
				ISubTypeContainer projectTreeItem = selectedNodesCollection[0].Tag as ISubTypeContainer;
				if (projectTreeItem.ObjectOfSubType == null)
				{
					return projectTreeItem.GetSubType();
				}
				return projectTreeItem.ObjectOfSubType;
			}
			return null;
		}

		/// <inheritdoc/>
		public void RegisterProjectSettings(IProjectSettingsListener listener)
		{
			m_projectSettingsListeners.Add(listener);
		}

		/// <inheritdoc/>
		public void AddProjectTreeControl(string label, System.Windows.Forms.Control control, Image showHideImage)
		{
			m_projectTreeView.AddControl(label, control, showHideImage);
		}

		/// <inheritdoc/>
		public void NotifyProjectTreeContextMenuListeners(ContextMenuStripEventArgs contextMenuStripEventArgs)
		{
			if (ProjectTreeContextMenuOpening != null)
			{
				ProjectTreeContextMenuOpening(this, contextMenuStripEventArgs);
			}
		}
		
		/// <summary>
		/// Creates or properly initializes a new project tree root node
		/// </summary>
		/// <param name="nodeName">Name of the root node to be added</param>
		/// <param name="imageKey">key that corresponds to an image for this tree node in the project tree image list</param>
		/// <param name="host">Supplier of the root node</param>
		/// <param name="listener">Handler of operations in the project tree</param>
		/// <param name="folderListener">Handler of folder operations in the project tree</param>
		/// Supports <include file='IncludeTopLevel.xml' path='docs/members[@name="PermissionDemand"]/PermissionSet/*'/>
		/// <returns>The newly created node</returns>
		public IProjectTreeFolder<T> CreateProjectTreeNode<T>(string nodeName, string imageKey, IProjectTreeRootNodeHost host, IProjectTreeListener<T> listener, IProjectTreeListener<IFolder> folderListener, IFolder folder = null)
		{
			// Before SetProjectTree supplies an explorer, no node is created and the host is not
			// recorded.
			if (m_projectTreeView == null)
			{
				return null;
			}
			// The host is added on every call, so a host that creates two nodes is rebuilt twice
			// by ReloadProjectTree.
			m_treeNodeHosts.Add(host);
			return m_projectTreeView.ProjectTree.CreateProjectTreeNode(nodeName, imageKey, listener, folderListener, folder);
		}
		/// <inheritdoc/>
		public void AddProjectTreeImage(Image image, string imageKey)
		{
			ProjectTreeImageList.Images.Add(imageKey, image);
		}

		/// <inheritdoc />
		public void SetProjectTree(IProjectExplorer projectTreeView)
		{
			m_projectTreeView = projectTreeView;
		}

		/// <inheritdoc />
		public void ReloadProjectTree()
		{
			// Hosts are rebuilt in the order their nodes were created.
			foreach (IProjectTreeRootNodeHost treeNodeHost in m_treeNodeHosts)
			{
				treeNodeHost.RebuildTreeNode();
			}
		}

		/// <summary>
		/// Refresh the Core hard data and the units that depend on it
		/// </summary>
		private void LoadCoreUnits()
		{
			DataSet coreData = CoreServices.Data.GetCoreData();
			GALMETRA.DataManagement.Core.Units.UnitManagerExtensions.Reload(coreData.Tables["UnitCategory"], coreData.Tables["Unit"]);
		}


		/// <summary>
		/// Reads the project file, saves it in the current format when its extension differs,
		/// applies stored credentials, connects, and runs maintenance. Every failure is reported to
		/// the user and ends in CloseProject; success updates the history and converts a ".vbh"
		/// file.
		/// </summary>
		private LoadProjectResult LoadProjectFromFile(string path, bool openedFromBackup = false, string username = null, string password = null)
		{
			// Decides whether a failed file is removed from history: cancels, connection,
			// permission and unexpected errors keep the entry, while read, upgrade, alias, XML,
			// version and data source errors drop it.
			bool flag = true;
			m_previouslyAcknowledgedUpgrade = false;
			m_openingFromBackup = openedFromBackup;
			LoadProjectResult loadProjectResult = LoadProjectResult.Failure;
			try
			{
				try
				{
					// Read failures are rethrown as ProjectReadException so they reach the handler
					// that builds the read-error message.
					m_coreProjectService.ReadProjectFile(path);
				}
				catch (Exception ex)
				{
					AnonymousUsageAPI.SendError(AnonymousUsageAPI.Module.ProjectManager, "File cannot be read. " + ex.Message);
					Common.Logger.LogException(ex);
					throw new ProjectReadException("File cannot be read", ex);
				}
				try
				{
					// A permission error on this save is reported and the load continues, and a
					// later successful connection still yields Success.
					if (Path.GetExtension(path) != FilesAndFolders.ProjectExtension)
					{
						CurrentProject.SaveProjectFile();
					}
				}
				catch (UnauthorizedAccessException ex2)
				{
					AnonymousUsageAPI.SendError(AnonymousUsageAPI.Module.ProjectManager, "Unauthorized Access. " + ex2.Message);
					Messaging.ShowWarningMessage(string.Format(CultureInfo.CurrentCulture, Resources.UnauthorizedAccess, new object[1]
					{
						CurrentProject.ProjectFolderPath
					}));
					Common.Logger.LogException(ex2);
					loadProjectResult = LoadProjectResult.Failure;
				}
				// Explicit credentials replace those from the file only when a non-empty user name
				// is given.
				if (username != null && !username.Equals(""))
				{
					CurrentProject.UserName = username;
					CurrentProject.Password = password;
				}
				// This instance answers the prompts that can be acknowledged during connection,
				// such as upgrades; a false return leaves the result as Failure.
				if (CoreServices.Data.ConnectToProject(CurrentProject, this, new DefaultAcknowledger()))
				{
					loadProjectResult = LoadProjectResult.Success;
					ApplyMaintenance();
				}
			}
			catch (UpgradeException ex3)
			{
				AnonymousUsageAPI.SendError(AnonymousUsageAPI.Module.ProjectManager, "Upgrade exception - " + ex3.Message);
				string message = "support@vendor.example";
				Messaging.ShowLinkInfoMessageBox(string.Format(CultureInfo.CurrentCulture, Resources.UnableToUpgradeDatabase, new object[1]
				{
					message
				}), message, null, CustomMessageBox.LinkType.Email, Resources.UpgradeFailed);
				Common.Logger.LogException(ex3);
				loadProjectResult = LoadProjectResult.Failure;
			}
			catch (DuplicateAliasException ex4)
			{
				AnonymousUsageAPI.SendError(AnonymousUsageAPI.Module.ProjectManager, "DuplicateAliasException - " + ex4.Message);
				Messaging.ShowWarningMessage(string.Format(CultureInfo.CurrentCulture, Resources.DuplicatedAliasWarning, new object[3]
				{
					ex4.DuplicateFieldName1,
					ex4.DuplicateFieldName2,
					ex4.TableName
				}));
				Common.Logger.LogException(ex4);
				loadProjectResult = LoadProjectResult.Failure;
			}
			catch (XmlException ex5)
			{
				AnonymousUsageAPI.SendError(AnonymousUsageAPI.Module.ProjectManager, "XmlException - " + ex5.Message);
				Messaging.LogAndShowErrorMessage(ex5, Resources.msgProjectContainsTemplateCorruptedDataError);
				loadProjectResult = LoadProjectResult.Failure;
			}
			catch (TerminationException)
			{
				AnonymousUsageAPI.SendError(AnonymousUsageAPI.Module.ProjectManager, "The user specifically asked to stop opening the project");
				flag = false;
				loadProjectResult = LoadProjectResult.Cancel;
			}
			catch (FutureVersionException ex6)
			{
				AnonymousUsageAPI.SendError(AnonymousUsageAPI.Module.ProjectManager, "FutureVersionException - " + ex6.Message);
				Common.Logger.LogException(ex6);
				Messaging.ShowErrorMessage(string.Format(CultureInfo.CurrentCulture, Resources.ProjectCreatedInNewerProduct, new object[1]
				{
					Product.CurrentProduct.ProductName
				}));
				loadProjectResult = LoadProjectResult.Failure;
			}
			catch (UnsupportedDataSourceException ex7)
			{
				AnonymousUsageAPI.SendError(AnonymousUsageAPI.Module.ProjectManager, "UnsupportedDataSourceException - user attempted to open project with unsupported data source - " + ex7.Message);
				Common.Logger.LogException(ex7);
				Messaging.ShowErrorMessage(Resources.ErrorUnsupportedDataSource);
				loadProjectResult = LoadProjectResult.Failure;
			}
			catch (ProjectReadException ex8)
			{
				AnonymousUsageAPI.SendError(AnonymousUsageAPI.Module.ProjectManager, "ProjectReadException - " + ex8.Message);
				// For a missing file, the inner exception's own message replaces the generic
				// message that names the path and connection string.
				string text = string.Format(CultureInfo.CurrentCulture, Resources.msgErrorReadingProjectFile, path, CoreServices.Data.ConnectionString);
				if (ex8.InnerException != null && ex8.InnerException is FileNotFoundException)
				{
					text = ex8.InnerException.Message;
				}
				loadProjectResult = LoadProjectResult.Failure;
				Common.Logger.LogException(ex8);
				Messaging.ShowInformationMessage(text);
			}
			catch (DataProviderConnectionException ex9)
			{
				AnonymousUsageAPI.SendError(AnonymousUsageAPI.Module.ProjectManager, "ConnectionException - " + ex9.Message);
				string text2 = string.Format(CultureInfo.CurrentCulture, Resources.msgErrorConnectingToDatabase, new object[2]
				{
					CurrentProject.Database,
					CurrentProject.DataSource
				});
				// The provider's message is appended after a "Details:" line so the help dialog
				// shows the cause.
				text2 = text2 + Environment.NewLine + "Details: " + ex9.Message;
				loadProjectResult = LoadProjectResult.Failure;
				flag = false;
				Common.Logger.LogException(ex9);
				CoreServices.Help.ShowInformationWithHelp(text2, "connection_problems.htm");
			}
			catch (UnauthorizedAccessException ex10)
			{
				AnonymousUsageAPI.SendError(AnonymousUsageAPI.Module.ProjectManager, "UnauthorizedAccessException - " + ex10.Message);
				string text3 = string.Format(CultureInfo.CurrentCulture, Resources.PermissionRequiredToUpdate);
				loadProjectResult = LoadProjectResult.Failure;
				flag = false;
				Common.Logger.LogException(ex10);
				CoreServices.Help.ShowInformationWithHelp(text3, "connection_problems.htm");
			}
			catch (Exception ex11)
			{
				AnonymousUsageAPI.SendError(AnonymousUsageAPI.Module.ProjectManager, "Exception - " + ex11.Message);
				flag = false;
				string text4 = string.Format(CultureInfo.CurrentCulture, Resources.msgErrorCheckDatabase, CurrentProject.Database, CurrentProject.DataSource);
				loadProjectResult = LoadProjectResult.Failure;
				Common.Logger.LogException(ex11);
				Messaging.ShowErrorMessage(text4);
			}
			finally
			{
				// This block runs for every outcome, including Cancel, so a failed or stopped load
				// always ends closed.
				if (loadProjectResult == LoadProjectResult.Success)
				{
					AnonymousUsageAPI.SendInformation(AnonymousUsageAPI.Module.ProjectManager, "Sucessful");
					UpdateHistory();
					// A ".vbh" project is converted: the loaded project is saved as a new file,
					// the old file is deleted and its history entry removed, then the user is told
					// both names.
					if (Path.GetExtension(path) == ".vbh")
					{
						CurrentProject.SaveProjectFile();
						File.Delete(path);
						RemoveHistoryItem(path);
						Messaging.ShowInformationMessage(string.Format(CultureInfo.CurrentCulture, Resources.ProjectFileUpdated, CurrentProject.ProjectFileName, Path.GetFileName(path)));
					}
				}
				else
				{
					// CloseProject runs on failure even though ProjectIsOpened is still false at
					// this point.
					if (flag)
					{
						RemoveHistoryItem(path);
					}
					CloseProject();
				}
			}
			return loadProjectResult;
		}

		private void UpdateHistory()
		{
			// Removing the entry first means reopening a project moves it to the top instead of
			// listing it twice.
			RemoveHistoryItem(CurrentProject.FullProjectPath);
			XmlDocument xmlDocument = new XmlDocument();
			try
			{
				xmlDocument.Load(FilesAndFolders.HistoryFilePath);
				// The history list is the first child of the first "root" element; new items go
				// before the current first item, so the newest is at the top.
				XmlNode xmlNode = xmlDocument.GetElementsByTagName("root")[0].FirstChild;
				XmlNode newChild = xmlDocument.CreateElement("Item");
				XmlAttribute xmlAttribute = xmlDocument.CreateAttribute("Name");
				xmlAttribute.InnerText = System.Web.HttpUtility.HtmlEncode(CurrentProject.FullProjectPath);
				newChild.Attributes.Append(xmlAttribute);
				// Errors while loading or editing only show a message; the document is still saved
				// below.
				if (xmlNode.ChildNodes.Count == 0)
				{
					xmlNode.AppendChild(newChild);
				}
				else
				{
					xmlNode.InsertBefore(newChild, xmlNode.FirstChild);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Data.ToString());
			}
			// The history file is written in ASCII with indented formatting.
			XmlTextWriter xmlTextWriter = new XmlTextWriter(FilesAndFolders.HistoryFilePath, Encoding.ASCII);
			try
			{
				xmlTextWriter.Formatting = System.Xml.Formatting.Indented;
				xmlDocument.Save(xmlTextWriter);
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Data.ToString());
			}
			finally
			{
				xmlTextWriter.Close();
			}
		}
		/// <inheritdoc/>
		public void RemoveHistoryItem(string pathToRemove)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.Load(FilesAndFolders.HistoryFilePath);
			XmlNode xmlNode = xmlDocument.GetElementsByTagName("root")[0].FirstChild;
			XmlNodeList childNodes = xmlNode.ChildNodes;
			// Only the first item whose Name equals the path exactly, case-sensitively, is
			// removed; the break also avoids walking the live list after a removal.
			for (int i = 0; i < childNodes.Count; i++)
			{
				if (childNodes[i].Attributes["Name"].Value.ToString().Equals(pathToRemove))
				{
					xmlNode.RemoveChild(childNodes[i]);
					break;
				}
			}
			XmlTextWriter xmlTextWriter = null;
			try
			{
				xmlTextWriter = new XmlTextWriter(FilesAndFolders.HistoryFilePath, Encoding.ASCII);
				xmlTextWriter.Formatting = System.Xml.Formatting.Indented;
				xmlDocument.Save(xmlTextWriter);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Unable to remove item from list." + Environment.NewLine + ex.ToString());
			}
			finally
			{
				if (xmlTextWriter != null)
				{
					xmlTextWriter.Close();
				}
			}
		}
		/// <inheritdoc/>
		public void ClearHistoryList()
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.Load(FilesAndFolders.HistoryFilePath);
			XmlNode xmlNode = xmlDocument.GetElementsByTagName("root")[0].FirstChild;
			XmlNodeList childNodes = xmlNode.ChildNodes;
			// ChildNodes is a live list, so removing index 0 repeatedly empties it.
			while (childNodes.Count > 0)
			{
				xmlNode.RemoveChild(childNodes[0]);
			}
			xmlDocument.Save(FilesAndFolders.HistoryFilePath);
		}
		/// <summary>
		/// Checks for any maintenance necessary after loading the project
		/// </summary>
		private void ApplyMaintenance()
		{
			// Selects the id and key of every parameter with a key; row[0] is the id and row[1]
			// the key, following the select order.
			foreach (DataRow row in base.QueryExecuter.ExecuteDataTable(Query.Select(KnownFields.Parameter.Id, KnownFields.Parameter.Key).Where(Condition.NotNull(KnownFields.Parameter.Key))).Rows)
			{
				// Keys without the "KEY_" prefix get it, so "PH" becomes "KEY_PH"; prefixed keys
				// are skipped, so running this on every open changes nothing twice.
				if (!row[1].ToString().StartsWith("KEY_"))
				{
					base.QueryExecuter.ExecuteNonQuery(Query.Update(KnownFields.Parameter.Key, $"KEY_{row[1]}").Where(Condition.Equal(KnownFields.Parameter.Id, row[0])));
				}
			}
		}
		/// <inheritdoc/>
		public AcknowledgeResult Confirm(string message, bool cancelable, Exception ex = null, string helpTopic = null)
		{
			// During a restore from backup nothing is shown and every prompt gets No.
			if (m_openingFromBackup)
			{
				return AcknowledgeResult.No;
			}
			// Cancelable prompts are always shown, even after an earlier Yes.
			if (m_previouslyAcknowledgedUpgrade && !cancelable)
			{
				return AcknowledgeResult.Yes;
			}
			DialogResult dialogResult = DialogResult.Cancel;
			dialogResult = ((!cancelable) ? Messaging.ShowYesNoMessage(message) : Messaging.ShowYesNoCancelMessage(message));
			// Only a Yes acknowledges the upgrade, so only a Yes answers later non-cancelable
			// prompts in this load; after No or Cancel they are asked.
			if (dialogResult == DialogResult.Yes)
			{
				m_previouslyAcknowledgedUpgrade = true;
				return AcknowledgeResult.Yes;
			}
			if (dialogResult == DialogResult.Cancel)
			{
				return AcknowledgeResult.Cancel;
			}
			return AcknowledgeResult.No;
		}
	}
}
