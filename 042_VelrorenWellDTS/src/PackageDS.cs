/*
 * Reads and writes package rows through the project's DataProvider. Every query filters by the
 * current data source type, and reads and deletes also filter by the open project's id. Each
 * public method first obtains the provider, which throws when no project is open. Init must have
 * supplied the settings that name the table. Packages travel as WellDTSPackageRec records whose
 * DTSPackage is converted to and from the XML column with UtilXmlPersist, and Select builds the
 * shared query for listing and loading.
 */
using System;
using System.Collections;
using System.Data;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace Velroren.WellDTS
{
	/// <summary>
	/// The mapping packages of the open project, kept in its package table (EnvSettings.DTSTableName:
	/// ID, Name, Description, XML, Project, DSType): one row per package and data source type, the
	/// package itself serialized as XML.
	/// </summary>
	public class PackageDS
	{
		private EnvSettings m_settings;
		/// <summary>
		/// Every query filters on this value, so packages of other types stay invisible until
		/// DSType is changed.
		/// </summary>
		private DSType m_dsType = DSType.LAS_FILE;

		public PackageDS()
		{
		}

		public void Init(EnvSettings settings)
		{
			m_settings = settings;
		}

		public DSType DSType
		{
			get { return m_dsType; }
			set { m_dsType = value; }
		}

		/// <summary>
		/// The names of the project's packages of the current data source type.
		/// </summary>
		public ArrayList GetPackageList()
		{
			ArrayList names = new ArrayList();
			// Only the Name column is fetched, and the query has no ORDER BY, so the order is
			// whatever the database returns.
			foreach (DataRow row in Select("[Name]", null).Rows)
			{
				names.Add(row["Name"].ToString());
			}
			return names;
		}

		/// <summary>
		/// The package of that name; a record without a name when there is none.
		/// </summary>
		public WellDTSPackageRec GetPackage(string strName)
		{
			WellDTSPackageRec pkg = new WellDTSPackageRec();
			DataTable table = Select("[ID],[Name],[Description],[XML],[Project]", strName);
			// A missing name returns the fresh record, so callers always get a record and never
			// null.
			if (table.Rows.Count == 0)
			{
				return pkg;
			}
			// This class does not make names unique. With duplicates, the first row returned wins.
			DataRow row = table.Rows[0];
			pkg.id = Convert.ToInt32(row["ID"]);
			pkg.Name = row["Name"].ToString();
			pkg.Description = row["Description"].ToString();
			pkg.Project = Convert.ToInt32(row["Project"]);
			pkg.DSType = m_dsType;
			// An empty XML column leaves DTSPackage as the new record has it. XML that does not
			// restore to a WellDTSPackage gives an empty package instead of null.
			if (!string.IsNullOrEmpty(row["XML"].ToString()))
			{
				object obj;
				UtilXmlPersist.RestoreDataFromString(out obj, typeof(WellDTSPackage), row["XML"].ToString());
				pkg.DTSPackage = obj as WellDTSPackage ?? new WellDTSPackage();
			}
			return pkg;
		}

		/// <summary>
		/// Stores a new package and gives the record its id.
		/// </summary>
		public void InsertPackage(WellDTSPackageRec pkg)
		{
			string xml;
			UtilXmlPersist.PersistData2String(pkg.DTSPackage, typeof(WellDTSPackage), out xml);
			DataProvider provider = Provider();
			// The maximum is taken over the whole table, not just this project and type, so ids
			// stay unique across all rows. With ids 3 and 7 present the new id is 8, and an empty
			// table returns DBNull, which gives 1.
			provider.Sql = "select max([ID]) from [" + m_settings.DTSTableName + "]";
			object max = provider.ExecuteScalar();
			pkg.id = (max == null || max == DBNull.Value ? 0 : Convert.ToInt32(max)) + 1;
			provider.Sql = "insert into [" + m_settings.DTSTableName + "] ([ID],[Name],[Description],[XML],[Project],[DSType]) values (@ID, @Name, @Description, @XML, @Project, @DSType)";
			provider.AddParameter("@ID", pkg.id, DataType.Integer);
			provider.AddParameter("@Name", pkg.Name, DataType.String);
			// A null description is passed as DBNull so the column holds SQL NULL.
			provider.AddParameter("@Description", (object)pkg.Description ?? DBNull.Value, DataType.String);
			provider.AddParameter("@XML", xml, DataType.String);
			provider.AddParameter("@Project", pkg.Project, DataType.Integer);
			provider.AddParameter("@DSType", (int)m_dsType, DataType.Integer);
			provider.ExecuteNonQuery();
		}

		/// <summary>
		/// Saves the package's description and mappings under its name.
		/// </summary>
		public void UpdatePackage(WellDTSPackageRec pkg)
		{
			string xml;
			UtilXmlPersist.PersistData2String(pkg.DTSPackage, typeof(WellDTSPackage), out xml);
			DataProvider provider = Provider();
			// Rows are matched by name, project and type rather than by id, using the record's own
			// Project. Name itself is never changed, and a name with no row updates nothing.
			provider.Sql = "update [" + m_settings.DTSTableName + "] set [Description] = @Description, [XML] = @XML where [Name] = @Name and [Project] = @Project and [DSType] = @DSType";
			provider.AddParameter("@Description", (object)pkg.Description ?? DBNull.Value, DataType.String);
			provider.AddParameter("@XML", xml, DataType.String);
			provider.AddParameter("@Name", pkg.Name, DataType.String);
			provider.AddParameter("@Project", pkg.Project, DataType.Integer);
			provider.AddParameter("@DSType", (int)m_dsType, DataType.Integer);
			provider.ExecuteNonQuery();
		}

		public void DeletePackage(string strName)
		{
			DataProvider provider = Provider();
			provider.Sql = "delete from [" + m_settings.DTSTableName + "] where [Name] = @Name and [Project] = @Project and [DSType] = @DSType";
			provider.AddParameter("@Name", strName, DataType.String);
			// Unlike UpdatePackage, the project comes from the open project, not from a record.
			provider.AddParameter("@Project", CoreServices.Project.CurrentProject.Id, DataType.Integer);
			provider.AddParameter("@DSType", (int)m_dsType, DataType.Integer);
			provider.ExecuteNonQuery();
		}

		private DataTable Select(string columns, string name)
		{
			DataProvider provider = Provider();
			// A null name drops the name filter and lists every package of the project and type.
			// An empty string still filters and matches only rows with an empty name.
			provider.Sql = "select " + columns + " from [" + m_settings.DTSTableName + "] where [Project] = @Project and [DSType] = @DSType"
				+ (name == null ? string.Empty : " and [Name] = @Name");
			provider.AddParameter("@Project", CoreServices.Project.CurrentProject.Id, DataType.Integer);
			provider.AddParameter("@DSType", (int)m_dsType, DataType.Integer);
			if (name != null)
			{
				provider.AddParameter("@Name", name, DataType.String);
			}
			// A null result becomes an empty table, so callers can read Rows without a check.
			return provider.ExecuteDataTable() ?? new DataTable();
		}

		private static DataProvider Provider()
		{
			DataProvider provider = DataAccess.Instance.DataProvider;
			if (provider == null)
			{
				throw new InvalidOperationException("No project is open.");
			}
			return provider;
		}
	}
}
