using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Text;
using System.Data.OleDb;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Data.Common;
using System.Reflection;
using System.ComponentModel;
using GALMETRA.DataManagement.Internal;

namespace GALMETRA.DataManagement.Data
{
	#region MS Access Data Provider

	/// <summary>
	/// The MS Access Data Provider
	/// </summary>
    internal class MSAccessDataProvider : DataProvider
    {
		#region Attributes

		//The class attributes
		#region Protected Attributes

		//The .NET connection
		private OleDbConnection m_connection = null;

		//The .NET transaction
		private OleDbTransaction m_transaction = null;

		//The connection string to use
		private string m_connectionString = null;
		#endregion

		/// <summary>
		/// The path is checked as a plain file; nothing is opened, so a file that is not an Access
		/// database still counts as existing.
		/// </summary>
		public static bool DatabaseExists(string filePath)
		{
			return File.Exists(filePath);
		}

		/// <summary>
		/// Removes the file at filePath. If the first delete throws, a connection is opened and
		/// closed on the file, and the delete is tried once more. An exception from that open or
		/// from the second delete reaches the caller.
		/// </summary>
		public static void DeleteDatabase(string filePath)
		{
			string fp = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(filePath), System.IO.Path.GetFileNameWithoutExtension(filePath) + "l" + System.IO.Path.GetExtension(filePath));
			try
			{
				// A missing file is not an error here, so this is a no-op for a path that was
				// never created.
				if (DatabaseExists(filePath)) File.Delete(filePath);
			}
			catch (Exception)
			{
				// The connection is disposed as soon as Open returns, so it holds the file only
				// for the length of the open.
				using (var tempConn = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + filePath))
					tempConn.Open();
			}
			// Runs even when the first delete succeeded. In that case the file no longer exists
			// and this line does nothing.
			if (DatabaseExists(filePath)) File.Delete(filePath);
		}

		/// <summary>
		/// The connectionString argument is used as a file path, not as an OLE DB string. The
		/// Backup override passes m_filePath. The copy goes to backupPath with the source name plus
		/// ".bak"; for example, C:\data\sales.accdb becomes &lt;backupPath&gt;\sales.bak.
		/// </summary>
		public static void BackupDatabase(string connectionString, string backupPath, IAcknowledger backupAcknowledger, string[] options)
		{
			if (!System.IO.Directory.Exists(backupPath)) System.IO.Directory.CreateDirectory(backupPath);
			// Only the file name without extension is kept, so two sources with the same name and
			// different extensions share one backup file.
			string backupFilePath = System.IO.Path.Combine(backupPath, System.IO.Path.GetFileNameWithoutExtension(connectionString) + ".bak");
			// An existing backup is overwritten. When the source file is absent, no backup is made
			// and nothing is thrown.
			if (File.Exists(connectionString)) File.Copy(connectionString, backupFilePath, true);
		}

		private readonly string m_filePath = "";
		private Mutex m_commandMutex = new Mutex();
		#endregion

		#region Constructors

		/// <summary>
		/// The Constructor
		/// </summary>
		public MSAccessDataProvider(string filePath)
		{
			//Setup the provider for use
			m_filePath = filePath;
			// Paging is reported as unsupported, so callers cannot ask this provider for paged
			// results.
			m_paginationSupported = false;
		}

		public MSAccessDataProvider(string filePath, TemplateType templateType)
			: this(filePath)
		{
			m_templateType = templateType;
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Always starts from an empty database. Any existing file at the path is deleted, and the
		/// embedded NewDatabase resource is written in its place. The connectionString argument is
		/// a file path here as well.
		/// </summary>
		public static DataProvider Create(string connectionString, bool enforceViewTemplate)
		{
			//Delete the database if it's already on the drive
			DeleteDatabase(connectionString);

			//Ensure the directory path exists so that we can put a file there
			if (!Directory.Exists(System.IO.Path.GetDirectoryName(connectionString)))
			{
				// File.Create below fails if the folder is missing, so the folder has to exist
				// first.
				Directory.CreateDirectory(System.IO.Path.GetDirectoryName(connectionString));
			}

			// The resource bytes are copied as they are. The new file is exactly the embedded
			// template database.
			using (Stream resourceStream = new MemoryStream(Properties.Resources.NewDatabase))
			{
				using (Stream fileStream = File.Create(connectionString))
				{
					resourceStream.CopyTo(fileStream);
				}
			}

			//Check the enforceViewTemplate flag to see whether we want a View or a Generic template
			if (enforceViewTemplate)
				return new MSAccessDataProvider(connectionString, TemplateType.View);
			else
				return new MSAccessDataProvider(connectionString, TemplateType.Generic);
		}
		#endregion

		#region Overridden Methods

		/// <summary>
		/// The order matters. Tables and fields must be in the template before keys are read,
		/// because every key step finds its fields by name with GetFieldByName. A key column with
		/// no matching field is skipped or stored as null.
		/// </summary>
		protected override void LoadTemplate(ITemplate template)
		{
			//Clear the template
			template.Clear();

			//Add all of the tables to the template
			AddTables(template);

			//Add the primary key to the database
			AddPrimaryKey(template);

			//Add the unique key to the database
			AddUniqueKey(template);

			//Add all of the foreign key files to the tables in the database
			AddForeignKey(template);
		}

		/// <summary>
		/// Each user table becomes a template table, and each of its columns becomes a field. Type,
		/// size, identity, nullability and default are read from the OLE DB schema of each column.
		/// </summary>
		private void AddTables(ITemplate template)
		{
			//Add the restriction
			string[] tableRestriction = new string[4];
			// The OLE DB Tables restriction order is catalog, schema, table name, table type.
			// Restricting the type to "Table" leaves out system tables, views and linked tables.
			tableRestriction[3] = "Table";

			// The connection string is set by ConnectBase. The template therefore has to be loaded
			// after a connect, or this connection has no source.
			Logger.LogVerbose("m_connectionString: " + m_connectionString);
			using (var tempConnection = new OleDbConnection(m_connectionString))
			{
				Logger.LogVerbose($"tempConnection: {tempConnection}");
				tempConnection.Open();

				//Return a list of all the user tables
				var userTables = m_connection.GetSchema("Tables", tableRestriction);
				Logger.LogVerbose($"userTables: {userTables}");

				//Parse through all the user tables and create the appropriate data structure around each
				foreach (DataRow row in userTables.Rows)
				{
					Logger.LogVerbose($"row: {row}");
					Logger.LogVerbose($"row[TABLE_NAME]: {row[2]}");

					var newTable = template.AddNewTable(row[2].ToString());
					// "WHERE False" returns no rows. FillSchema below reads only the column
					// layout, so a large table costs no data transfer.
					var adapter = new OleDbDataAdapter(string.Format("SELECT * FROM [{0}] WHERE False", newTable.Name), tempConnection);
					try
					{
						Logger.LogVerbose($"adapter: {adapter}");

						//Fill the schema of the user table to read in the field names
						var tableSchema = adapter.FillSchema(new DataTable(), SchemaType.Source);
						Logger.LogVerbose($"tableSchema: {tableSchema}");

						if (tableSchema != null)
						{
							//Parse through all the field names and add them to the table structure of the newTable object
							for (int i = 0; i < tableSchema.Columns.Count; i++)
							{
								//Get the column name
								var newFieldName = tableSchema.Columns[i].ColumnName;

								//Add the new field to the table we are pulling the data from
								Logger.LogVerbose("newFieldName: " + newFieldName);

								//Now that we have the field name we are able to return the properties of this field with the schema
								var fieldRestriction = new string[] { null, null, newTable.Name, newFieldName };
								// The OLE DB Columns rowset puts COLUMN_DEFAULT at 8, IS_NULLABLE
								// at 10 and DATA_TYPE at 11. The code below reads those positions
								// from the single row that matches this table and column.
								var fieldProperties = tempConnection.GetSchema("Columns", fieldRestriction);
								Logger.LogVerbose($"fieldProperties: {fieldProperties}");
								Logger.LogVerbose($"newTable: {newTable}");

								//Send a query of the data set off to the MSAccessDataProvider to see how the MSAccessDataProvider interprets this field
								OleDbCommand command = new OleDbCommand(string.Format("SELECT [{0}] FROM [{1}]", newFieldName, newTable.Name), tempConnection, null);
								Logger.LogVerbose($"command: {command}");
								// SchemaOnly runs no query; the reader only describes the one
								// selected column. Its ColumnSize gives the field size.
								OleDbDataReader reader = command.ExecuteReader(CommandBehavior.SchemaOnly);
								Logger.LogVerbose($"reader: {reader}");

								//Get the schema from the connection and initialize the data type and size for the field
								var schema = reader.GetSchemaTable();
								Logger.LogVerbose($"schema: {schema}");
								// ColumnSize is reported in characters for text and in bytes for
								// binary. ConvertToDataType uses it to tell Binary from Image.
								var fieldSize = Convert.ToInt32(schema.Rows[0]["ColumnSize"]);

								//Turn the database type of the field into a DataType enum that we can use abstractly
								var fieldType = ConvertToDataType(Convert.ToInt32(fieldProperties.Rows[0][11].ToString()), fieldSize);

								//Add the new field to the new table
								var newField = newTable.AddNewField(newFieldName, fieldType);
								Logger.LogVerbose($"newField: {newField}");
								//Set the size of the new field
								newField.Size = fieldSize;

								//if the data type is a String AND the size is 4000 or greater, make the String a Memo type
								if (fieldType == DataType.String && fieldSize >= 4000)
								{
									// A size of 0 is what ConvertDataType turns back into "memo".
									// For example, a text column with ColumnSize 4000 or more is
									// stored with Size 0 and comes back as memo.
									newField.Size = 0;
								}

								//Set the AutoIncrement property for the field
								newField.Identity = tableSchema.Columns[i].AutoIncrement;

								//If the field is auto-identity, it implies it isn't nullable
								if (newField.Identity)
								{
									// An identity field is forced to non-nullable whatever
									// IS_NULLABLE says.
									newField.Nullable = false;
								}
								else
								{
									newField.Nullable = Convert.ToBoolean(fieldProperties.Rows[0][10].ToString());
								}

								//Set the default value for the new field
								string defaultValue = fieldProperties.Rows[0][8].ToString();
								string error = string.Empty;
								// A default that does not parse for the field type is dropped, and
								// the field keeps no default.
								if (Field.IsValidDefaultValue(fieldType, defaultValue, out error))
								{
									newField.DefaultValue = defaultValue;
								}
							}
						}
					}
					finally
					{
						// The adapter is disposed for each table, even when schema reading throws
						// part way through the columns.
						if (adapter != null)
							adapter.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Reads the primary key rowset for one table at a time, with the table name in restriction
		/// position 2. All key columns are gathered into a single SetPrimaryKey call.
		/// </summary>
		private void AddPrimaryKey(ITemplate template)
		{
			//Open a new connection to use to return the schema of the property table
			using (var tempConnection = new OleDbConnection(m_connectionString))
			{
				tempConnection.Open();

				//Parse through all of the tables and add them the primary keys
				foreach (var table in template.Tables)
				{
					//Get the schema collection that holds the primary keys for the entire database
					var primaryKeys = tempConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Primary_Keys, new object[] { null, null, table.Name });
					// A table with no primary key rows leaves its primary key untouched, because
					// SetPrimaryKey is called only when fields were found.
					var keyFields = new List<Field>();

					//Parse through all the primary key rows
					foreach (DataRow primaryKeyRow in primaryKeys.Rows)
					{
						// Position 7 of the Primary_Keys rowset is PK_NAME, and position 3 is
						// COLUMN_NAME. Every row of one key carries the same name, so the last row
						// written here wins without harm.
						table.PrimaryKeyName = primaryKeyRow[7] == null ? string.Empty : primaryKeyRow[7].ToString();

						//Return a primary key field based on the table and column name
						var primaryKeyField = table.GetFieldByName(primaryKeyRow[3].ToString());

						//If the primary key is in our table
						if (primaryKeyField != null)
							//Add the field to the primary key array
							keyFields.Add(primaryKeyField);
					}

					//If we found any primary keys set the primary key in the table to on the array of fields
					if (keyFields.Count > 0)
						table.SetPrimaryKey(keyFields.ToArray());
				}
				tempConnection.Close();
			}
		}

		/// <summary>
		/// Collects unique indexes that are not the primary key, one unique key per index name. A
		/// multi-column index produces one key that holds all its columns.
		/// </summary>
		private void AddUniqueKey(ITemplate template)
		{
			//Open a new connection to use to return the schema of the property table
			using (var tempConnection = new OleDbConnection(m_connectionString))
			{
				tempConnection.Open();

				//Parse through all of the tables and add them the Unique keys
				foreach (var table in template.Tables)
				{
					//Get the schema collection that holds the table indexes for the entire database
					DataTable indexTable = tempConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Indexes, new object[] { null, null, null, null, table.Name });

					// Without PRIMARY_KEY = false, the primary key index would also be added as a
					// unique key, since it is unique too.
					String selectionEntry = "UNIQUE = true and PRIMARY_KEY = false";

					//Parse through all the primary key rows
					DataRow[] indexRows = indexTable.Select(selectionEntry);

					if (indexRows.Length != 0)
					{
						//This is to avoid the overhead of iterating through all tables of Xsute template for each access table.
						DataTable newIndexTable = indexTable.Copy();

						// Copy keeps the column layout of the rowset. Clearing the rows leaves an
						// empty table of the same shape for the filtered rows.
						newIndexTable.Rows.Clear();

						foreach (DataRow newRow in indexRows)
						{
							newIndexTable.Rows.Add(newRow.ItemArray);
						}

						//Create a dataview based on this newIndexTable so that we can get the distinct index names (for the group-by type logic)
						DataView myView = new DataView(newIndexTable);
						// The distinct pairs of INDEX_NAME and TABLE_NAME give one entry per
						// index. For example, index IX_A on columns X and Y gives two rows in
						// newIndexTable but one entry here.
						DataTable distinctNames = myView.ToTable(true, "INDEX_NAME", "TABLE_NAME");

						//Now iterate the distinct names we have, pull those indexes from the newIndexTable, and create an index with those columns
						foreach (DataRow indexName in distinctNames.Rows)
						{
							//Array of rows that have all the column, index, and table names that made that write to that distinct row from the distinct names
							DataRow[] tempIndexes = newIndexTable.Select(String.Format("INDEX_NAME = '{0}' AND TABLE_NAME = '{1}'", indexName["INDEX_NAME"].ToString(), indexName["TABLE_NAME"].ToString()));
							List<Field> keyFields = new List<Field>();

							//Parse through all of the rows in the tempIndexes and add the fields contained within to a list of fields
							foreach (var tempIndex in tempIndexes)
							{
								string TABLE_NAME = tempIndex["TABLE_NAME"].ToString();
								if (template.GetTableByName(TABLE_NAME) == null)
								{
									// Stops gathering columns for this index when its table is not
									// in the template. A key is then added only with the columns
									// gathered before the stop.
									break;
								}
								//Return a primary key field based on the table and column name
								var UniqueKeyField = table.GetFieldByName(tempIndex["COLUMN_NAME"].ToString());

								if (keyFields != null)
									//Add the field to the primary key array
									keyFields.Add(UniqueKeyField);
							}

							//If we found any primary keys set the primary key in the table to on the array of fields
							if (keyFields.Count > 0 && table != null)
								table.AddUniqueKey(keyFields).Name = indexName["INDEX_NAME"].ToString();
						}
					}
				}
				tempConnection.Close();
			}
		}

		/// <summary>
		/// The Foreign_Keys rowset comes back as one row per column pair. Consecutive rows with the
		/// same FK_NAME (position 16) are merged into one ForeignKey, which is added to its table
		/// when the name changes and once more after the loop. This relies on the rows of one key
		/// being adjacent.
		/// </summary>
		private void AddForeignKey(ITemplate template)
		{
			//Iterate through the foreign keys and add them to the tables

			ForeignKey currentKey = null;
			Table primaryTable = null;
			Table foreignTable = null;
			Field foreignField = null;
			Field primaryField = null;

			string keyName = string.Empty;

			//Open a new connection to use to return the schema of the property table
			using (var tempConnection = new OleDbConnection(m_connectionString))
			{
				tempConnection.Open();

				//Parse through all the foreign keys
				var foreignKeys = tempConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Foreign_Keys, new object[3]);
				// The first key is set up before the loop, so the loop's name-change check does
				// not fire on the first row. The first row then only adds its fields.
				if (foreignKeys.Rows.Count > 0)
				{
					//Save the current key name to the currentKeyName variable
					keyName = foreignKeys.Rows[0][16].ToString();

					//Get the tables from the template
					foreignTable = template.GetTableByName(foreignKeys.Rows[0][2].ToString());

					if (foreignTable != null)
						primaryTable = template.GetTableByName(foreignKeys.Rows[0][8].ToString());

					//Initialize the new foreign key
					if (primaryTable != null)
					{
						currentKey = new ForeignKey(primaryTable, foreignTable);
						currentKey.ForeignKeyName = keyName;
						// Positions 13 and 14 are UPDATE_RULE and DELETE_RULE. Any value other
						// than "CASCADE" leaves the cascade flag false.
						currentKey.CascadeOnUpdate = foreignKeys.Rows[0][13].ToString() == "CASCADE";
						currentKey.CascadeOnDelete = foreignKeys.Rows[0][14].ToString() == "CASCADE";
					}
				}
				foreach (DataRow r in foreignKeys.Rows)
				{
					//If were moving to a new key, add the foriegn key to the last primary table before moving on
					if (!r[16].ToString().Equals(keyName))
					{
						// Flushes the finished key before a new one starts. currentKey is non-null
						// only when primaryTable was found, so the call target is set.
						if (currentKey != null)
							primaryTable.AddForeignKey(currentKey);

						keyName = r[16].ToString();

						// Tables are looked up again only when the name changes, which saves
						// repeated lookups across the rows of one key.
						if (foreignTable == null || !r[2].ToString().Equals(foreignTable.Name))
							foreignTable = template.GetTableByName(r[2].ToString());

						if (primaryTable == null || !r[8].ToString().Equals(primaryTable.Name))
							primaryTable = template.GetTableByName(r[8].ToString());

						if (primaryTable != null && foreignTable != null)
						{
							currentKey = new ForeignKey(primaryTable, foreignTable);
							currentKey.CascadeOnUpdate = r[13].ToString() == "CASCADE";
							currentKey.CascadeOnDelete = r[14].ToString() == "CASCADE";
							currentKey.ForeignKeyName = keyName;
						}
						else currentKey = null;
					}

					//Get the foriegn and primary table fields from the current row
					if (currentKey != null)
					{
						foreignField = foreignTable.GetFieldByName(r[3].ToString());
						primaryField = primaryTable.GetFieldByName(r[9].ToString());

						// Positions 9 and 3 hold the column names. A name that is not in the
						// template gives a null field here.
						currentKey.AddReferenceFields(primaryField, foreignField);
						currentKey.ForeignKeyName = keyName;
					}
				}

				// The last key has no following name change, so it is added here.
				if (primaryTable != null)
					if (currentKey != null)
						primaryTable.AddForeignKey(currentKey);
				tempConnection.Close();
			}
		}

		#region Other Properties
		/// <summary>
		/// Returns the DataProvider's engine type.
		/// </summary>
		public override DataProviderType DataProviderType
		{
			get { return DataProviderType.MSAccess2010; }
		}

		/// <summary>
		/// Backs up the database
		/// </summary>
		public override void Backup(string backupPath, IAcknowledger backupAcknowledger, params string[] options)
		{
			BackupDatabase(m_filePath, backupPath, backupAcknowledger, options);
		}
		#endregion

		/// <summary>
		/// Connects to the NET database
		/// </summary>
		protected override void ConnectBase()
		{
			// Errors whose message contains "login failed" are raised as LoginException, and every
			// other error as DataProviderConnectionException. Callers can therefore tell
			// credential failures apart by type.
			try
			{
				//Build the connection string for the OLEDB connection to Access
				m_connectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + m_filePath;

				//Instantiate the new OLEDB connection
				m_connection = new OleDbConnection(m_connectionString);

				//Open the OLEDB connection
				m_connection.Open();

				//Set the command
				m_command = new OleDbCommand("", m_connection);
			}
			catch (Exception ex)
			{
				if (ex.Message.IndexOf("login failed", StringComparison.InvariantCultureIgnoreCase) >= 0)
					throw new LoginException(ex.Message, ex);
				else
					throw new DataProviderConnectionException(ex.Message, ex);
			}
		}

		/// <summary>
		/// Determines whether the connection string is valid.
		/// </summary>
		/// <param name="connectionString">Connection string to test.</param>
		/// <returns>true if connection string is valid; false if connection string is invalid.</returns>
		override public bool IsValidConnectionString(string connectionString)
		{
			// A connection string that cannot be opened returns false.
			OleDbConnection tempConn = null;
			bool flag = false;

			try
			{
				using (tempConn = new OleDbConnection(connectionString))
				{
					//Open the OLEDB connection
					tempConn.Open();
					flag = true;
					tempConn.Close();
				}
			}
			catch (Exception)
			{
				flag = false;
			}
			finally
			{
				// Releases pooled provider objects even when Open throws, so the tested file is
				// not kept open by the pool.
				OleDbConnection.ReleaseObjectPool();
			}
			return flag;
		}

		/// <summary>
		/// Disconnectes from the MS Access Database
		/// </summary>
		protected override void DisconnectBase()
		{
			//Dispose of the connection
			if (m_connection != null)
			{
				// The command is dropped before the connection closes, so no later execute runs
				// against a closed connection. The pool is released even when no connection was
				// open.
				m_command = null;
				m_connection.Close();
				m_connection.Dispose();
				m_connection = null;
			}
			OleDbConnection.ReleaseObjectPool();
		}

		/// <summary>
		/// Converts a DataType enum to the appropriate SQL string for that data type with the given size
		/// </summary>
		/// <param name="type"></param>
		/// <param name="size"></param>
		/// <returns></returns>
		override protected string ConvertDataType(DataType type, int size)
		{
			switch (type)
			{
				case DataType.BigInteger:
					return "long";

				case DataType.Binary:
					return "binary";

				case DataType.Boolean:
					return "bit";

				case DataType.Byte:
					return "byte";

				case DataType.Date:
					return "date";

				case DataType.DateTime:
					return "datetime";

				case DataType.Double:
					return "double";

				case DataType.Image:
					return "oleobject";

				case DataType.Integer:
					return "long";

				case DataType.Single:
					return "single";

				case DataType.SmallInteger:
					return "smallint";

				case DataType.String:
					//Size of 0 or greater than 255 yields a memo type
					if (size == 0 || size > 255)
						return "memo";
					else
						return "nvarchar(" + size.ToString() + ")";

				case DataType.Time:
					return "time";

				case DataType.GEOGRAPHY_POINT:
				case DataType.Geography:
				case DataType.Geometry:
					return "oleobject";

				default:
					return "long";
			}
		}

		/// <summary>
		/// Converts database types to a DataType enum
		/// </summary>
		/// <param name="typeID">The type ID to convert</param>
		/// <param name="size">The size of the field</param>
		/// <returns></returns>
		public DataType ConvertToDataType(int typeID, int size = 0)
		{
			switch (typeID)
			{
				//Boolean type
				case 11:
					return DataType.Boolean;
				//Byte Type
				case 17:
					return DataType.Byte;
				//Datetime Type
				case 7:
					return DataType.DateTime;
				//Double Type
				case 5:
					return DataType.Double;
				//Integer Type
				case 3:
					return DataType.Integer;
				//Small Integer Type
				case 2:
					return DataType.SmallInteger;
				//Single Type
				case 4:
					return DataType.Single;
				//OleObject Type2
				case 128:
					// switch based on size because there is no way to determine the column type (Image vs Binary) using the data manager library
					return size <= 510 ? DataType.Binary : DataType.Image;
				//String Type
				case 130:
					return DataType.String;
				default:
					return DataType.Binary;
			}
		}

		/// <summary>
		/// Adds a parameter to the DataProvider with the name and value under the types case - determines the correct DbType to use.
		/// Parameters added to the DataProvider are wiped once sql is executed in each of the Execute methods.
		/// </summary>
		/// <param name="name">The name of the parameter to add.</param>
		/// <param name="value">The value of the parameter to add.</param>
		public override void AddParameter(string name, object value)
		{
			OleDbParameter parameter;

			//If the value is not set set the parameter with a null value
			if (string.IsNullOrEmpty(value?.ToString()))
				parameter = new OleDbParameter(name, value);
			else
			{
				if (value.GetType() == typeof(DateTime))
				{
					//If the value is a DateTime subtract the milliseconds
					DateTime tempDateTime = (DateTime)value;
					// Fractional seconds are removed by subtracting the ticks past the last whole
					// second. For example, 12:34:56.789 becomes 12:34:56, and a value already on a
					// whole second is unchanged.
					tempDateTime = tempDateTime.AddTicks(-(((DateTime)value).Ticks % TimeSpan.TicksPerSecond));

					parameter = new OleDbParameter(name, tempDateTime);
				}
				else
					parameter = new OleDbParameter(name, value);
			}

			m_command.Parameters.Add(parameter);
		}

		/// <summary>
		/// Adds a parameter to the DataProvider with the name and value under the types case - determines the correct DbType to use.
		/// Parameters added to the DataProvider are wiped once sql is executed in each of the Execute methods.
		/// </summary>
		/// <param name="name">The name of the parameter to add.</param>
		/// <param name="value">The value of the parameter to add.</param>
		/// <param name="dataType">The database type of the parameter to add.</param>
		public override void AddParameter(string name, object value, DataType dataType)
		{
			OleDbParameter parameter;

			//If the value is not set set the parameter with a null value
			if (String.IsNullOrEmpty(value?.ToString()))
				parameter = new OleDbParameter(name, value);
			else if (dataType == DataType.Geography || dataType == DataType.Geometry)
			{
				//Geography and Geometry spatial objects are always pushed to the database as Well-Known Text (WKT)
				parameter = new OleDbParameter(name, value.ToString());
				// The parameter is sent as a string, whatever dataType says, so the column
				// receives text.
				parameter.DbType = DbType.String;
			}
			else if (dataType == DataType.DateTime)
			{
				//If the value is a DateTime subtract the milliseconds
				DateTime tempDateTime = (DateTime)value;
				// The cast throws if dataType is DateTime but the value is not a DateTime.
				tempDateTime = tempDateTime.AddTicks(-(((DateTime)value).Ticks % TimeSpan.TicksPerSecond));

				parameter = new OleDbParameter(name, tempDateTime);
			}
			else
			{
				parameter = new OleDbParameter(name, value);
				// The DbType comes from the dataType argument, not from the runtime type of the
				// value. The two have to agree, or the provider may fail to convert.
				parameter.DbType = DataTypeToDbType(dataType);
			}

			m_command.Parameters.Add(parameter);
		}

		/// <summary>
		/// Determines whether the connected data provider contains the named view.
		/// </summary>
		/// <param name="viewName">Name of the view for which to find.</param>
		/// <returns>true if the connected data provider contains the named view; otherwise, false.</returns>
		public override bool ContainsDatabaseView(string viewName)
		{
			string[] restriction = null;

			DataTable findTable = new DataTable();

			// A null restriction returns every view. The name is then compared with TABLE_NAME at
			// position 2, exactly and case-sensitively.
			var viewSchema = m_connection.GetSchema("Views", restriction);

			foreach (DataRow row in viewSchema.Rows)
			{
				if (row[2] != System.DBNull.Value && row[2] != null && row[2].ToString().Equals(viewName))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Modifies the nullable attribute on the given field to be the new nullable state.
		/// </summary>
		/// <param name="field">The field which nullable state to modify.</param>
		/// <param name="allowNullNewValue">True if the field should be set such that null values are allowed, false if null values are not allowed.</param>
		protected override void UpdateFieldNullableStateBase(Field field, bool allowNullNewValue)
		{
			Microsoft.Office.Interop.Access.Dao.DBEngineClass dao = new Microsoft.Office.Interop.Access.Dao.DBEngineClass();
			Microsoft.Office.Interop.Access.Dao.Database newAccessDb = null;
			try
			{
				newAccessDb = dao.OpenDatabase(m_filePath, Type.Missing, Type.Missing, Type.Missing);
				// In DAO, Required is the inverse of nullable, so allowing nulls sets Required to
				// false.
				newAccessDb.TableDefs[field.Table.Name].Fields[field.OriginalName].Required = !allowNullNewValue;

				AutoUpdateLastModified();
			}
			finally
			{
				// Close the new access database
				if (newAccessDb != null)
				{
					// The DAO database is closed even when the table or field lookup throws, so
					// the file handle is not kept.
					newAccessDb.Close();
				}
			}
		}

		/// <summary>
		/// Renames a field in the database by connecting the DataProvider to the database
		/// </summary>
		/// <param name="field"></param>
		/// <param name="newName"></param>
		/// <param name="applyView"> Should the template be automatically reloaded after the operation completes</param>
		public override void RenameField(Field field, string newName, bool applyView)
		{
			Microsoft.Office.Interop.Access.Dao.DBEngineClass dao = new Microsoft.Office.Interop.Access.Dao.DBEngineClass();
			Microsoft.Office.Interop.Access.Dao.Database newAccessDb = null;
			try
			{
				newAccessDb = dao.OpenDatabase(m_filePath, Type.Missing, Type.Missing, Type.Missing);
				newAccessDb.TableDefs[field.Table.Name].Fields[field.OriginalName].Name = newName;

				if (applyView)
					ReloadTemplate();
			}
			finally
			{
				// Close the new access database
				if (newAccessDb != null)
				{
					newAccessDb.Close();
				}
			}
		}

		/// <summary>
		/// Renames a table in the database by connecting the DataProvider to the database
		/// </summary>
		/// <param name="table"></param>
		/// <param name="newName"></param>
		/// <param name="applyView"> Should the template be automatically reloaded after the operation completes</param>
		public override void RenameTable(Table table, string newName, bool applyView)
		{
			if (table == null)
			{
				throw new ArgumentNullException("table", "Cannot add a null table to the data provider.");
			}

			//Set the SQL string
			this.Sql = BuildRenameTableQuery(table, newName);

			//Execute the non-query
			ExecuteNonQuery();

			// The original is deleted only after the copy ran without throwing, so a failed copy
			// leaves the source table in place.
			DeleteTable(table, false);

			table.Name = newName;
			// OriginalName is set too, so later ALTER statements and DAO lookups use the new name.
			table.OriginalName = newName;

			if (applyView)
				ReloadTemplate();
		}

		/// <summary>
		/// Modifies a field the default value in the database by connecting the data provider to the database
		/// </summary>
		/// <param name="field"></param>
		/// <param name="newDefaultValue"></param>
		/// <param name="reloadTemplate"></param>
		public override void ModifyFieldDefaultValue(Field field, string newDefaultValue, bool reloadTemplate)
		{
			// The base call runs first, and then the default is written through DAO on the file.
			// Both happen before the optional reconnect below.
			base.ModifyFieldDefaultValue(field, newDefaultValue, reloadTemplate);

			Microsoft.Office.Interop.Access.Dao.DBEngineClass dao = new Microsoft.Office.Interop.Access.Dao.DBEngineClass();
			Microsoft.Office.Interop.Access.Dao.Database newAccessDb = null;
			try
			{
				newAccessDb = dao.OpenDatabase(m_filePath, Type.Missing, Type.Missing, Type.Missing);
				newAccessDb.TableDefs[field.Table.Name].Fields[field.OriginalName].DefaultValue = newDefaultValue;

				AutoUpdateLastModified();
			}
			finally
			{
				// Close the new access database
				if (newAccessDb != null)
				{
					newAccessDb.Close();
				}
			}

			if (reloadTemplate)
			{
				// Reloading is done by a full disconnect and connect, not by ReloadTemplate.
				this.Disconnect();
				this.Connect();
			}
		}

		/// <summary>
		/// Grabs the empty table of the given name from the data provider
		/// </summary>
		/// <param name="tableName"></param>
		/// <returns></returns>
		public override DataTable GetEmptyTable(string tableName)
		{
			// "0 = 1" returns no rows, so the result has the table's columns and no data.
			this.Sql = @"select * from [" + tableName + "] where 0 = 1";
			return this.ExecuteDataTable();
		}

		public override void FindAndMarkDuplicates(ref DataTable table, Dictionary<string, string> fieldNameToColumnName, string duplicatedColumnName)
		{
			throw new NotSupportedException("The MSAccessDataProvider does not provide a dedicated method to find duplicates.");
		}

		/// <summary>
		/// Builds the query to rename a table
		/// </summary>
		/// <param name="table"></param>
		/// <param name="newName"></param>
		/// <returns></returns>
		override protected string BuildRenameTableQuery(Table table, string newName)
		{
			// SELECT INTO creates the new table from the old one's rows. It fails if a table with
			// the new name already exists.
			return String.Format("SELECT * INTO [{0}] FROM [{1}];", newName, table.OriginalName);
		}

		/// <summary>
		/// Builds the SQL query needed to alter a field type
		/// </summary>
		override protected string BuildAlterFieldTypeQuery(Field originalField, Field newField)
		{
			return BuildAlterFieldQuery(originalField, newField);
		}

		/// <summary>
		/// Builds the SQL query needed to alter a field's default constraint
		/// </summary>
		/// <param name="originalField"> The original field being modified </param>
		/// <param name="newField"> The new field after being modified </param>
		/// <returns> The query to alter the field constraint </returns>
		protected override string BuildAlterFieldDefault(Field originalField, Field newField)
		{
			return BuildAlterFieldQuery(originalField, newField);
		}

		/// <summary>
		/// Builds the SQL query needed to alter a field's nullability
		/// </summary>
		/// <param name="originalField"> The original field being modified </param>
		/// <param name="newField"> The new field after being modified </param>
		/// <returns> The query to alter the field's nullability rule </returns>
		protected override string BuildAlterFieldNullability(Field originalField, Field newField)
		{
			return BuildAlterFieldQuery(originalField, newField);
		}

		/// <summary>
		/// One ALTER COLUMN statement states type, default and nullability together. All three
		/// alter builders return the full definition of newField. For example: ALTER TABLE [T]
		/// ALTER COLUMN [F] nvarchar(50) DEFAULT 0 NOT NULL.
		/// </summary>
		private string BuildAlterFieldQuery(Field originalField, Field newField)
		{
			string query = "ALTER TABLE [" + newField.Table.Name + "] ALTER COLUMN [" + newField.Name + "] " +
				ConvertDataType(newField.DataType, newField.Size);

			if (!string.IsNullOrEmpty(newField.DefaultValue))
			{
				// The default is placed into the SQL as written, so string defaults must already
				// carry their own quotes.
				query = query + " DEFAULT " + newField.DefaultValue;
			}

			if (!newField.Nullable)
			{
				query += " NOT NULL";
			}

			return query;
		}

		/// <summary>
		/// Begins a transaction.
		/// </summary>
		/// <returns>The transaction started.</returns>
		public override IDbTransaction BeginTransaction()
		{
			return BeginTransaction(IsolationLevel.Unspecified);
		}

		/// <summary>
		/// Begins a transaction.
		/// </summary>
		/// <param name="isolationLevel">The isolation level to use.</param>
		/// <returns>The transaction started.</returns>
		public override IDbTransaction BeginTransaction(IsolationLevel isolationLevel)
		{
			// Only one transaction is allowed at a time. m_transaction is cleared by commit or
			// rollback, and until then a second begin throws.
			if (IsInTransaction)
				throw new InvalidOperationException("DataProvider is already in a transaction. Use IsInTransaction to check for a transaction before starting another.");

			m_transaction = m_connection.BeginTransaction(isolationLevel);

			//Assign the newly created transaction to the command object.
			m_command.Transaction = m_transaction;

			return m_transaction;
		}

		/// <summary>
		/// Commits a transaction.
		/// </summary>
		public override void CommitTransaction()
		{
			if (m_transaction == null)
				throw new InvalidOperationException("The DataProvider is not in a transaction. Use IsInTransaction to check for a transaction before attempting to commit.");

			m_transaction.Commit();
			// The reference is cleared after Commit returns. If Commit throws, the provider still
			// reports that it is in a transaction.
			m_transaction = null;

		}

		/// <summary>
		/// Rolls back a transaction.
		/// </summary>
		public override void RollbackTransaction()
		{
			if (m_transaction == null)
				throw new InvalidOperationException("The DataProvider is not in a transaction. Use IsInTransaction to check for a transaction before attempting to rollback.");

			m_transaction.Rollback();
			m_transaction = null;

		}

		/// <summary>
		/// Determines whether the current DataProvider is in a transaction.
		/// </summary>
		public override bool IsInTransaction
		{
			get { return m_transaction != null; }
		}

		/// <summary>
		/// Executes a data reader from the base provivder
		/// </summary>
		/// <returns></returns>
		protected override IDataReader ExecuteDataReaderBase()
		{
			try
			{
				// The mutex serialises use of the shared m_command between threads. Parameters are
				// cleared in finally, so they never carry over to the next statement, even after a
				// failure.
				m_commandMutex.WaitOne();
				m_command.CommandText = this.Sql;
				// The mutex is released when the reader is returned, not when the caller finishes
				// reading it.
				return m_command.ExecuteReader();
			}
			finally
			{
				m_commandMutex.ReleaseMutex();
				m_command.Parameters.Clear();
			}
		}

		/// <summary>
		/// Executes a data table from the base provider
		/// </summary>
		/// <returns></returns>
		protected override DataTable ExecuteDataTableBase()
		{
			try
			{
				m_commandMutex.WaitOne();
				DataTable queryResult = new DataTable();
				// All rows are loaded before the mutex is released, so the shared command is not
				// reused while it is still being read.
				using (IDataReader reader = m_command.ExecuteReader())
				{
					queryResult.Load(reader);
					reader.Close();
				}
				return queryResult;
			}
			finally
			{
				m_commandMutex.ReleaseMutex();
				m_command.Parameters.Clear();
			}
		}

		/// <summary>
		/// Executes a nonquery with the base provider
		/// </summary>
		/// <returns></returns>
		protected override int ExecuteNonQueryBase()
		{
			try
			{
				m_commandMutex.WaitOne();
				return m_command.ExecuteNonQuery();
			}
			finally
			{
				m_commandMutex.ReleaseMutex();
				m_command.Parameters.Clear();
			}
		}

		/// <summary>
		/// Executes a scalar using the base provider
		/// </summary>
		/// <returns></returns>
		protected override object ExecuteScalarBase()
		{
			try
			{
				m_commandMutex.WaitOne();
				return m_command.ExecuteScalar();
			}
			finally
			{
				m_commandMutex.ReleaseMutex();
				m_command.Parameters.Clear();
			}
		}

		/// <summary>
		/// Builds literal SQL text for a parameter. Dates go between # signs, numbers are written
		/// as they are, and strings are quoted with embedded quotes doubled. For example, it's
		/// becomes 'it''s'.
		/// </summary>
		protected override string ParseParameter(DataProviderParameter parameter)
		{
			switch (parameter.DataType)
			{
				case DataType.DateTime:
				case DataType.Date:
				case DataType.Time:
					// The date is formatted with the current culture's ToString, so the literal
					// depends on that culture.
					return string.Format("#{0}#", parameter.Value);

				case DataType type when type.IsNumeric():
					return parameter.Value.ToString();

				case DataType.String:
					return string.Format("'{0}'", Convert.ToString(parameter.Value).Replace("'", "''"));
				default:
					return parameter.Value.ToString();
			}
		}

		/// <summary>
		/// Orders parameters by Level, highest first. Equal levels keep their input order. For
		/// example, levels 1, 3a, 3b, 2 come out as 3a, 3b, 2, 1.
		/// </summary>
		protected override List<DataProviderParameter> SortParameters(List<DataProviderParameter> source)
		{
			List<DataProviderParameter> sorted = new List<DataProviderParameter>();
			foreach (DataProviderParameter item in source)
			{
				int index = 0;
				for (index = 0; index < sorted.Count; index++)
				{
					if (sorted[index].Level < item.Level)
						break;
				}
				sorted.Insert(index, item);
			}
			return sorted;
		}

		/// <summary>
		/// Access needs every join after the first to wrap the earlier ones in parentheses. For
		/// example, A INNER JOIN B ON x, followed by LEFT JOIN C ON y, gives (A INNER JOIN B ON x)
		/// LEFT JOIN C ON y.
		/// </summary>
		internal override string GetJoinCommand(List<JoinParameters> p, List<DataProviderParameter> p2, int level)
		{
			StringBuilder retVal = new StringBuilder();
			bool start = true;
			foreach (JoinParameters j in p)
			{
				string leftEntity = j.GetLeftEntity(this, p2, level);
				string rightEntity = j.GetRightEntity(this, p2, level);
				string joinStatement = string.Empty;
				switch (j.Type)
				{
					case JoinType.Inner:
						joinStatement = "INNER JOIN";
						break;
					case JoinType.Outer:
						// Full outer joins are rejected here. A caller has to build one from a
						// left and a right join.
						throw new InvalidOperationException("Outer join is not supported by the DataProvider - Union Left and Right joins instead.");
					case JoinType.Left:
						joinStatement = "LEFT JOIN";
						break;
					case JoinType.Right:
						joinStatement = "RIGHT JOIN";
						break;
					default:
						// Any other join type returns only this pair, joined with a comma, and
						// ends the loop. Text already built for earlier joins is not included.
						return leftEntity + ", " + rightEntity;
				}

				if (start)
				{
					// Only the first join writes its left entity. Later joins chain onto the text
					// already built.
					retVal.Append(leftEntity ?? "");
					start = false;
				}
				else
				{
					retVal.Append(")");
					retVal.Insert(0, "(");
				}

				if (j.JoinCondition != null)
				{
					retVal.Append(System.Environment.NewLine + joinStatement + " " + rightEntity + System.Environment.NewLine + "\tON " + j.JoinCondition.ToSQL(p2, this, level));
				}
				else if (j.Field2 is ReparentedField && j.Field2.ForceAlias == true)
				{
					// A reparented field with a forced alias is matched by its alias, because the
					// base name is not visible in the joined expression.
					retVal.Append(" " + joinStatement + " " + rightEntity + " ON [" + j.Field1.Parent + "].[" + j.Field1.BaseField.Name + "] = [" + j.Field2.Parent + "].[" + j.Field2.Alias + "]");
				}
				else
				{
					retVal.Append(" " + joinStatement + " " + rightEntity + " ON [" + j.Field1.Parent + "].[" + j.Field1.BaseField.Name + "] = [" + j.Field2.Parent + "].[" + j.Field2.BaseField.Name + "]");
				}
			}
			return retVal.ToString();
		}

		/// <summary>
		/// Takes template types and converts them to their pure-SQL equivalent so
		/// they can be parsed into tables for preview operations inside the DataProvider
		/// component.
		/// </summary>
		/// <param name="template">The template to normalize</param>
		public override void NormalizeTemplate(ITemplate template)
		{
			foreach (var tbl in template.Tables)
			{
				foreach (var fld in tbl.Fields)
				{
					if (fld.DataType == DataType.Geography || fld.DataType == DataType.Geometry)
						fld.DataType = DataType.Image;

					// Access does not support datatypes bigint, date, time
					if (fld.DataType == DataType.BigInteger)
						fld.DataType = DataType.Integer;

					if (fld.DataType == DataType.Date)
						fld.DataType = DataType.DateTime;

					if (fld.DataType == DataType.Time)
						fld.DataType = DataType.DateTime;

					if (fld.DataType == DataType.Boolean)
						fld.Nullable = false;
				}
			}

		}

		/// <summary>
		/// Returns a boolean value that indicates a connection to the datbase.
		/// </summary>
		public override bool IsConnected
		{
			get
			{
				return m_connection != null &&
					m_connection.State == ConnectionState.Open;
			}
		}

		/// <summary>
		/// Get the current user
		/// </summary>
		/// <returns></returns>
		public override User GetCurrentUser()
		{
			// The user is built once and cached. It always has full rights and is named after the
			// Windows account running the process.
			if (m_currentLogin == null)
			{
				m_currentLogin = new User() { LoginName = System.Environment.UserName, IsDBOwner = true, IsSchemaEditor = true, IsReader = true, IsWriter = true };
			}
			return m_currentLogin;
		}

		/// <summary>
		/// Get user account information from the database
		/// </summary>
		/// <returns></returns>
		public override List<User> GetUsers()
		{
			// Every user lookup returns that single account, whatever name is asked for.
			return new List<User>() { GetCurrentUser() };
		}

		/// <summary>
		/// Get a specific login account from the database
		/// </summary>
		public override User GetUser(string userName)
		{
			return GetCurrentUser();
		}

		/// <summary>
		/// Adds a windows user account to permission to the database
		/// </summary>
		/// <param name="userName"></param>
		/// <param name="permission"></param>
		public override void AddWindowsUser(string userName, Permission permission)
		{
			// Not implemented because there is no accounts to add
		}

		/// <summary>
		/// Adds a user account to permission to the database
		/// </summary>
		/// <param name="userName"></param>
		/// <param name="password"></param>
		/// <param name="permission"></param>
		/// <param name="options"></param>
		public override void AddUser(string userName, string password, Permission permission, params string[] options)
		{
			// Not implemented because there is no accounts to add
		}

		/// <summary>
		/// Deletes a user account from the database
		/// </summary>
		/// <param name="userName"></param>
		public override void DeleteUser(string userName)
		{
			// Not implemented because there is no accounts to delete
			return;
		}

		/// <summary>
		/// Updates a user account from the database
		/// </summary>
		public override void SetUserPermissions(string userName, Permission permission)
		{
			// Not implemented because there is no accounts to update
			return;
		}

		/// <summary>
		/// Bulk insert goes through the ordinary InsertData path. The data is therefore written by
		/// the shared insert code, not by a separate bulk copy.
		/// </summary>
		protected override void BulkInsertBase(Table table, DataTable data, bool useIds)
		{
			InsertData(table, data, useIds);
		}
		#endregion
	}
	#endregion
}
