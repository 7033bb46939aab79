/*
 * Opens a zip package that holds a structure XML file and a data file by unpacking it into its own
 * temporary folder. It then serves the structure as a template and the data as a DataSet, both
 * read lazily from that folder. A package that carries the older Access data file is converted on
 * open: its tables are read into a DataSet and written as XML with schema, so later reads use only
 * the XML. Per-view templates come from a fresh copy of the structure, with the ViewCategory,
 * ViewTable and ViewField rows applied in that order, since each step filters on ids gathered in
 * the step before. Save zips the temporary folder back over the original path, and Dispose deletes
 * the folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace GALMETRA.DataManagement.Data
{
	/// <summary>
	/// This class is responsible for the compressed DM template zip-package
	/// </summary>
	public class TemplateFile : IDisposable
	{
		private readonly string m_filePath;
		/// <summary>
		/// Set by Extract to a new unique temporary folder; every file path property below is
		/// resolved against it.
		/// </summary>
		private string m_extractedFolderPath;

		private const string DATA_FILE_ACCESS = "data.accdb";
		private const string DATA_FILE_XML = "data.xml";
		private const string STRUCTURE_FILE = "structure.xml";

		/// <summary>
		/// Filled on the first call to GetTemplate() and reused afterwards.
		/// </summary>
		private ITemplate m_template = null;
		private bool m_disposed;

		/// <summary>
		/// Filled either by ReadLegacyData during Extract or by the first call to GetData.
		/// </summary>
		private DataSet m_data = null;

		private string DataFilePath => Path.Combine(m_extractedFolderPath, DATA_FILE_XML);

		private string LegacyDataFilePath => Path.Combine(m_extractedFolderPath, DATA_FILE_ACCESS);

		private string StructureFilePath => Path.Combine(m_extractedFolderPath, STRUCTURE_FILE);
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="filePath">The path to the zip packed xml files</param>
		public TemplateFile(string filePath)
		{
			m_filePath = filePath;
			Extract();
		}

		/// <summary>
		/// Copies both files under the fixed entry names into a temporary folder and zips that
		/// folder to filePath, replacing any existing file. Any failure surfaces as
		/// ArgumentException carrying only the original message.
		/// </summary>
		public static void CreateTemplateFile(string xmlFilePath, string dataFilePath, string filePath)
		{
			try
			{
				if (File.Exists(filePath))
				{
					File.Delete(filePath);
				}

				string exportFolder = CreateTemporaryFolder();
				string templateStructureFile = Path.Combine(exportFolder, STRUCTURE_FILE);
				string templateDataFile = Path.Combine(exportFolder, DATA_FILE_XML);
				File.Copy(xmlFilePath, templateStructureFile);
				File.Copy(dataFilePath, templateDataFile);

				// CreateFromDirectory puts the folder's contents at the archive root, so the
				// entries are named exactly as the ones Extract looks up.
				ZipFile.CreateFromDirectory(exportFolder, filePath);
				Directory.Delete(exportFolder, true);
			}
			catch (Exception ex)
			{
				throw new ArgumentException(ex.Message);
			}
		}

		/// <summary>
		/// Extracts the compressed DmTemplateFile and parse its content
		/// </summary>
		private void Extract()
		{
			m_extractedFolderPath = CreateTemporaryFolder();

			try
			{
				// The whole archive is extracted first and then reopened only to check which entry
				// names exist.
				ZipFile.ExtractToDirectory(m_filePath, m_extractedFolderPath);

				using (ZipArchive zipArchive = ZipFile.Open(m_filePath, ZipArchiveMode.Read))
				{
					// The Access file takes precedence. Its data is converted and written as
					// data.xml in the extracted folder, overwriting any extracted data.xml, and
					// the XML entry check is skipped.
					if (zipArchive.GetEntry(DATA_FILE_ACCESS) != null)
					{
						ReadLegacyData();
						m_data.WriteXml(DataFilePath, XmlWriteMode.WriteSchema);
					}
					else if (zipArchive.GetEntry(DATA_FILE_XML) == null)
					{
						throw new ArgumentException("Template does not contain required data file.");
					}

					if (zipArchive.GetEntry(STRUCTURE_FILE) == null)
					{
						throw new ArgumentException("Template does not contain required structure file.");
					}
				}
			}
			catch (Exception ex)
			{
				// Every failure, including a missing entry, is rethrown as ArgumentException with
				// only the message kept.
				throw new ArgumentException(ex.Message);
			}
		}

		public ITemplate GetTemplate()
		{
			if (m_disposed)
			{
				throw new ObjectDisposedException(nameof(TemplateFile));
			}
			if (m_template == null)
			{
				// Deserialized once and cached, so changes made through the returned template stay
				// visible to later calls on this object.
				m_template = Template.DeserializeTemplateFromFile(StructureFilePath);
			}
			return m_template;
		}
		
		/// <summary>
		/// Generates a template for a view
		/// </summary>
		/// <param name="viewId">The view ID to be get</param>
		public ITemplate GetTemplate(int viewId)
		{
			// Deserialized afresh on each call, so edits made for one view do not reach the cached
			// template or other views.
			var nestedLevelView = Template.DeserializeTemplateFromFile(StructureFilePath);
			GetData();
			// Without a ViewCategory table, the plain structure is returned unchanged.
			if (m_data.Tables.Contains("ViewCategory"))
			{
				var dicViewCategory = new Dictionary<int, Category>();
				foreach (DataRow row in m_data.Tables["ViewCategory"].Rows)
				{
					if (row["View_Id"] != DBNull.Value)
					{
						Convert.ToInt32(row["View_Id"]);
						if (Convert.ToInt32(row["View_Id"]) == viewId)
						{
							int idViewCat = Convert.ToInt32(row["Id"]);
							string nameViewCat = row["Name"].ToString();
							// A category whose name already exists is not added, and its id stays
							// out of dicViewCategory, so its tables and fields are skipped below.
							if (!nestedLevelView.ContainsCategory(nameViewCat))
							{
								Category category = nestedLevelView.AddNewCategory(nameViewCat, row["Description"].ToString());
								dicViewCategory.Add(idViewCat, category);
							}
						}
					}
				}

				var dicViewTable = new Dictionary<int, Table>();
				foreach (DataRow row in m_data.Tables["ViewTable"].Rows)
				{
					// Only tables in this view's categories pass. For example, with viewId 3 and
					// category rows Id 10 (View_Id 3) and Id 11 (View_Id 4), table rows with
					// ViewCategory_Id 11 are ignored.
					if (row["Id"] != DBNull.Value && dicViewCategory.ContainsKey(Convert.ToInt32(row["ViewCategory_Id"])))
					{
						string tableName = row["Name"].ToString();
						int idViewTable = Convert.ToInt32(row["Id"]);
						// Tables named in the data but absent from the structure are skipped.
						Table table = nestedLevelView.GetTableByName(tableName);
						if (table != null)
						{
							table.Alias = row["Alias"].ToString();
							table.Description = row["Description"].ToString();
							// A flag counts as set only when its text is "True", the form
							// Boolean.ToString gives for true; any other text means false.
							table.Visible = row["Visible"].ToString() == "True";
							table.Id = idViewTable;
							table.MoveTo(Convert.ToInt32(row["order"]));
							// Keyed by ViewTable Id so that ViewField rows can find their table
							// through ViewTable_Id; a repeated Id makes Add throw.
							dicViewTable.Add(Convert.ToInt32(row["Id"].ToString()), table);
							dicViewCategory[Convert.ToInt32(row["ViewCategory_Id"])].AcquireTable(table);
						}
					}
				}

				foreach (DataRow row in m_data.Tables["ViewField"].Rows)
				{
					if (row["Id"] != DBNull.Value && dicViewTable.ContainsKey(Convert.ToInt32(row["ViewTable_Id"])))
					{
						string fieldName = row["Name"].ToString();
						Field field = dicViewTable[Convert.ToInt32(row["ViewTable_Id"])].GetFieldByName(fieldName);
						if (field != null)
						{
							var idViewField = Convert.ToInt32(row["Id"]);
							field.Alias = row["Alias"].ToString();
							field.Description = row["Description"].ToString();
							field.Visible = row["Visible"].ToString() == "True";
							field.Id = idViewField;
							field.MoveTo(Convert.ToInt32(row["order"]));
							field.UnitId = Convert.ToInt32(row["UnitId"].ToString());
							field.DisplayFormat = row["DisplayFormat"].ToString();
							field.Hyperlink = row["Hyperlink"].ToString() == "True";
							// A null ViewList_Id leaves ListId null and ListStyle None; otherwise
							// ListRequired chooses between Required and NotRequired.
							field.ListId = row["ViewList_Id"] != DBNull.Value ? (int?) Convert.ToInt32(row["ViewList_Id"].ToString()) : null;
							if (field.ListId != null)
							{
								field.ListStyle = row["ListRequired"].ToString() == "True" ? ListStyle.Required : ListStyle.NotRequired;
							}
							else
							{
								field.ListStyle = ListStyle.None;
							}
						}
					}
				}
			}

			return nestedLevelView;
		}

		/// <summary>
		/// Saves all data in the package
		/// </summary>
		public void Save()
		{
			if (File.Exists(m_filePath))
			{
				// The old package is deleted first because CreateFromDirectory does not overwrite
				// an existing file.
				File.Delete(m_filePath);
			}
			ZipFile.CreateFromDirectory(m_extractedFolderPath, m_filePath);
		}
		
		/// <summary>
		/// Gets the DataSet for the data file
		/// </summary>
		public DataSet GetData()
		{
			if (m_disposed)
			{
				throw new ObjectDisposedException(nameof(TemplateFile));
			}
			if (m_data == null)
			{
				m_data = new DataSet();
				// ReadSchema uses the inline schema written with WriteSchema, so column types
				// survive the round trip.
				m_data.ReadXml(DataFilePath, XmlReadMode.ReadSchema);
			}
			return m_data;
		}

		/// <summary>
		/// Read the data from old Access file
		/// </summary>
		private void ReadLegacyData()
		{
			DataProvider dp = DataManager.GetDataProvider(LegacyDataFilePath, DataProviderType.MSAccess2010, false);
			dp.Connect();
			m_data = new DataSet();
			foreach (Table table in dp.Template.Tables)
			{
				// The table name is bracketed and each ] is doubled, so a name containing a
				// bracket stays a single identifier.
				dp.Sql = "select * from [" + table.Name.Replace("]", "]]") + "]";
				DataTable dataTable = dp.ExecuteDataTable();
				// The table is renamed so that lookups by name, such as "ViewCategory", find it.
				dataTable.TableName = table.Name;
				m_data.Tables.Add(dataTable);
			}
			dp.Disconnect();
		}

		/// <summary>
		/// Gets all view IDs in the package (all DM-views)
		/// </summary>
		public List<int> GetViewIds()
		{
			var template = GetTemplate();
			var dataSet = GetData();

			// Views are listed only when ViewCategory exists in both the structure and the data;
			// otherwise the list is empty.
			if (!m_template.ContainsTable("ViewCategory"))
			{
				return new List<int>();
			}
			if (!m_data.Tables.Contains("ViewCategory"))
			{
				return new List<int>();
			}
			// The HashSet collapses a View_Id shared by several categories into one entry; the
			// order of the returned list is not defined.
			var viewIds = new HashSet<int>();
			foreach (DataRow row in m_data.Tables["ViewCategory"].Rows)
			{
				if (row["View_Id"] == DBNull.Value)
				{
					continue;
				}
				viewIds.Add(Convert.ToInt32(row["View_Id"]));
			}

			return viewIds.ToList();
		}

		/// <summary>
		/// Release resources allocated by this package
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Release resources allocated by this package
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// Marked as disposed before cleanup, so GetTemplate() and GetData() throw from here on
			// even when deletion fails, since cleanup errors are swallowed.
			m_disposed = true;

			try
			{
				DataManager.DeleteDataProvider(DataFilePath, DataProviderType.MSAccess2010);

				if (Directory.Exists(m_extractedFolderPath))
				{
					Directory.Delete(m_extractedFolderPath, true);
				}
			}
			catch
			{
				// ignored
			}
		}

		/// <summary>
		/// Static helper function that loads all views of the package, keyed by view ID
		/// </summary>
		public static Dictionary<int, ITemplate> GetAllTemplatesFromFile(string templateFilePath)
		{
			var templates = new Dictionary<int, ITemplate>();
			// Every view is built while the package is open; leaving the using block deletes the
			// temporary folder, and the returned templates stay in memory.
			using (var package = new TemplateFile(templateFilePath))
			{
				foreach (int viewId in package.GetViewIds())
				{
					ITemplate template = package.GetTemplate(viewId);
					// The view ids come from a HashSet and are distinct, so Add does not hit a
					// duplicate key.
					templates.Add(viewId, template);
				}
			}

			return templates;
		}

		/// <summary>
		/// Loads units from file
		/// </summary>
		/// <param name="templateFilePath">filepath for DM template</param>
		public static void LoadTemplateUnits(string templateFilePath)
		{
			// Units are handed to UnitManager only when both UnitCategory and Unit tables exist;
			// otherwise the method returns without doing anything.
			using (var package = new TemplateFile(templateFilePath))
			{
				DataSet dataSet = package.GetData();
				if (!dataSet.Tables.Contains("UnitCategory"))
				{
					return;
				}

				if (!dataSet.Tables.Contains("Unit"))
				{
					return;
				}

				DataTable unitCategoryTable = dataSet.Tables["UnitCategory"];
				DataTable unitTable = dataSet.Tables["Unit"];
				UnitManager.LoadUnits(unitCategoryTable, unitTable);
			}
		}

		private static string CreateTemporaryFolder()
		{
			// A GUID subfolder under the shared DataManagementTemplates folder gives each package
			// its own directory; CreateDirectory also creates any missing parent.
			string folderPath = Path.Combine(Path.GetTempPath(), "DataManagementTemplates", Guid.NewGuid().ToString());
			if (!Directory.Exists(folderPath))
			{
				Directory.CreateDirectory(folderPath);
			}
			return folderPath;
		}
	}
}
