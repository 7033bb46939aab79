/*
 * Implements the DataProvider contract for SQL Server. Static helpers create, drop, probe and back
 * up whole databases over server-level connections, which they build by parsing the connection
 * string. Instance members share one long-lived SqlConnection and one SqlCommand. Instance
 * operations assign the inherited Sql property, add parameters to m_command and then call an
 * Execute method, and the Execute*Base overrides clear the parameters afterwards. ConnectBase must
 * run before any instance query: it opens the connection, requires VIEW DEFINITION and checks the
 * server version for paging. LoadTemplate reads tables, views, columns and keys from catalog views
 * into an ITemplate, and user management maps Permission flags onto fixed database roles.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

using GALMETRA.DataManagement.Internal;

namespace GALMETRA.DataManagement.Data
{
	// requires VIEW DEFINITION permission
	class MSSQLServerDataProvider : DataProvider
	{
		/// <summary>
		/// Sentinel user name. IsRoleMember writes it into the query as the SQL CURRENT_USER
		/// function instead of binding it as a parameter, so the check applies to whoever is
		/// connected.
		/// </summary>
		private const string CURRENT_USER = "CURRENT_USER";

		/// <summary>
		/// Single connection opened by ConnectBase and shared by every instance query, bulk copy
		/// and template load; IsConnected checks its state.
		/// </summary>
		protected SqlConnection m_connection;
		/// <summary>
		/// Full connection string as given, reused for connecting, for backups and for the separate
		/// connection in FindAndMarkDuplicates.
		/// </summary>
		private string m_connectionString;
		/// <summary>
		/// Open transaction or null. IsInTransaction tests it, and each ad hoc command in the
		/// template loaders is enlisted in it, because SqlClient rejects commands that lack it
		/// while a transaction is pending on the connection.
		/// </summary>
		protected SqlTransaction m_transaction;
		/// <summary>
		/// Stays at the enum's default value unless the LocalDB constructor sets it.
		/// </summary>
		private DataProviderType m_dataProviderType;
		/// <summary>
		/// Database name parsed from the connection string once; Configure uses it to query and
		/// alter containment.
		/// </summary>
		private string m_databaseName;

		public MSSQLServerDataProvider(string connectionString)
		{
			m_connectionString = connectionString;
			// Empty when the string has neither an Initial Catalog= nor a Database= token.
			m_databaseName = ExtractDataBaseFromConnectionString( connectionString );
			// Schema used for new users' DEFAULT_SCHEMA and for the temporary table in
			// FindAndMarkDuplicates; the catalog loaders name dbo on their own.
			m_defaultSchema = "dbo";
		}

		public MSSQLServerDataProvider(string connectionString, TemplateType templateType)
			: this(connectionString)
		{
			m_templateType = templateType;
		}

		public MSSQLServerDataProvider(string connectionString, TemplateType templateType, bool isLocalDB)
			 : this(connectionString, templateType)
		{
			// Without the flag the provider type keeps its default value.
			if (isLocalDB)
			{
				m_dataProviderType = DataProviderType.MSSQLServer2012LocalDB;
			}
		}

		/// <summary>
		/// Creates the database named in the connection string from scratch and returns a provider
		/// for it. Any existing database of that name is dropped first. The new one is created over
		/// a server-level connection and snapshot isolation is enabled. The original string is then
		/// opened once to prove it works before the provider is built. No connection is left open,
		/// and the returned provider is not yet connected.
		/// </summary>
		public static DataProvider Create( string connectionString, bool useBaseTemplate, Dictionary<string, string> options )
		{
			string dataSource = ExtractDataSourceFromConnectionString( connectionString );
			string database = ExtractDataBaseFromConnectionString( connectionString );
			string userName = ExtractUserNameFromConnectionString( connectionString );
			string password = ExtractPasswordFromConnectionString( connectionString );

			// Drops an existing database of the same name, so Create starts from an empty database
			// and any data already there is lost.
			DeleteDatabase( connectionString );

			// The server connection keeps only the data source and credentials, so it opens
			// against the login's default database while the target does not exist yet. A blank
			// user name falls back to Windows authentication.
			string serverConnectionString = "Data Source=" + dataSource;
			if ( string.IsNullOrWhiteSpace( userName ) )
			{
				serverConnectionString += ";Integrated security=SSPI";
			}
			else
			{
				serverConnectionString = serverConnectionString + ";User Id=" + userName + ";Password=" + password;
			}

			using ( SqlConnection connection = new SqlConnection( serverConnectionString ) )
			{
				connection.Open();

				SqlCommand command = connection.CreateCommand();
				command.CommandText = "CREATE DATABASE [" + database + "]";
				// With a FileLocation option the data and log files are placed explicitly; for
				// example, location C:\Data and database Demo give C:\Data\Demo.mdf and
				// C:\Data\Demo.ldf. Single quotes in the path are doubled for the string literal.
				if ( options != null && options.ContainsKey( SQLServerCreateOptions.FileLocation ) )
				{
					string dataFile = Path.Combine( options[SQLServerCreateOptions.FileLocation], database + ".mdf" );
					string logFile = Path.ChangeExtension( dataFile, "ldf" );
					command.CommandText += " ON (NAME = " + database + "_dat, FILENAME = '" + dataFile.Replace( "'", "''" ) + "')";
					command.CommandText += " LOG ON (NAME = " + database + "_log, FILENAME = '" + logFile.Replace( "'", "''" ) + "')";
				}
				command.ExecuteNonQuery();

				// Snapshot isolation must be allowed at database level before any transaction can
				// use IsolationLevel.Snapshot.
				command.CommandText = "ALTER DATABASE [" + database + "] SET ALLOW_SNAPSHOT_ISOLATION ON";
				command.ExecuteNonQuery();
			}

			// Make sure the new database can be opened with the original connection string
			using ( SqlConnection connection = new SqlConnection( connectionString ) )
			{
				connection.Open();
			}

			// The useBaseTemplate flag picks the View template type; otherwise the Generic type is
			// used.
			if ( useBaseTemplate )
			{
				return new MSSQLServerDataProvider( connectionString, TemplateType.View );
			}

			return new MSSQLServerDataProvider( connectionString, TemplateType.Generic );
		}

		/// <summary>
		/// Splits on semicolons, trims each token and returns the value after the first Initial
		/// Catalog= or Database= prefix, or an empty string when neither is present. Matching is
		/// case-sensitive and allows no spaces around the equals sign; for example, "Data
		/// Source=srv; Database=Demo" yields "Demo". The other Extract helpers below follow the
		/// same pattern for their keywords.
		/// </summary>
		protected static string ExtractDataBaseFromConnectionString(string connectionString)
		{
			string[] tokens = connectionString.Split( new char[] { ';' } );

			foreach ( string s in tokens )
			{
				string token = s.Trim();
				if ( token.StartsWith( "Initial Catalog=" ) )
				{
					return token.Replace( "Initial Catalog=", "" );
				}
				else if ( token.StartsWith( "Database=" ) )
				{
					return token.Replace( "Database=", "" );
				}
			}

			return "";
		}

		/// <summary>
		/// Returns the Data Source value or an empty string; Create builds its server-level
		/// connection from it.
		/// </summary>
		protected static string ExtractDataSourceFromConnectionString( string connectionString )
		{
			string[] tokens = connectionString.Split( new char[] { ';' } );

			foreach ( string s in tokens )
			{
				string token = s.Trim();
				if ( token.StartsWith( "Data Source=" ) )
				{
					return token.Replace( "Data Source=", "" );
				}
			}

			return "";
		}

		/// <summary>
		/// Accepts either Username= or User Id=; an empty result makes Create use integrated
		/// security.
		/// </summary>
		protected static string ExtractUserNameFromConnectionString( string connectionString )
		{
			string[] tokens = connectionString.Split( new char[] { ';' } );

			foreach ( string s in tokens )
			{
				string token = s.Trim();
				if ( token.StartsWith( "Username=" ) )
				{
					return token.Replace( "Username=", "" );
				}
				else if ( token.StartsWith( "User Id=" ) )
				{
					return token.Replace( "User Id=", "" );
				}
			}

			return "";
		}

		/// <summary>
		/// Returns the Password value or an empty string; because the string is split on semicolons
		/// first, a password containing a semicolon is cut at that point.
		/// </summary>
		protected static string ExtractPasswordFromConnectionString( string connectionString )
		{
			string[] tokens = connectionString.Split( new char[] { ';' } );

			foreach ( string s in tokens )
			{
				string token = s.Trim();

				if ( token.StartsWith( "Password=" ) )
				{
					return token.Replace( "Password=", "" );
				}
			}

			return "";
		}

		/// <summary>
		/// Masks the password for logging by replacing the exact text Password=&lt;value&gt; with
		/// Password=****. A null, empty or password-less string is returned unchanged.
		/// </summary>
		private static string HidePassword( string connectionString )
		{
			if ( string.IsNullOrEmpty( connectionString ) )
			{
				return connectionString;
			}

			string password = ExtractPasswordFromConnectionString( connectionString );
			if ( string.IsNullOrEmpty( password ) )
			{
				return connectionString;
			}

			return connectionString.Replace( "Password=" + password, "Password=****" );
		}

		/// <summary>
		/// Doubles closing brackets so a name can sit inside [...] quoting; for example, a]b
		/// becomes a]]b and is emitted as [a]]b]. Null passes through as null.
		/// </summary>
		private static string EscapeIdentifier( string name )
		{
			return name == null ? null : name.Replace( "]", "]]" );
		}

		/// <summary>
		/// Strips the database key/value pair so the result connects at server level. The four
		/// spellings are tried in order, and only the first match is removed, up to and including
		/// its trailing semicolon. Matching is case-sensitive.
		/// </summary>
		private static string RemoveDatabaseFromConnectionString( string connectionString )
		{
			int startIndex = -1;
			int removeOffset = 0;
			List<string> databaseTokens = new List<string>() { "Database=", "Database =", "Initial Catalog=", "Initial Catalog =" };
			foreach ( string tokenToFind in databaseTokens )
			{
				startIndex = connectionString.IndexOf( tokenToFind );
				if ( startIndex >= 0 )
				{
					removeOffset = tokenToFind.Length;
					break;
				}
			}

			if ( startIndex < 0 )
			{ // No Database keyword found
				// string.Copy returns a distinct string instance with the same text.
				return string.Copy( connectionString );
			}

			// For "Data Source=srv;Database=Demo;User Id=u" the removal runs from Database=
			// through the following semicolon, leaving "Data Source=srv;User Id=u".
			int endIndex = connectionString.IndexOf( ";", startIndex + removeOffset ) + 1;
			if ( endIndex <= 0 )
			{ // This is the last key/value pair in the connection string
				// Example: "Data Source=srv;Database=Demo" becomes "Data Source=srv;".
				endIndex = connectionString.Length;
			}

			return connectionString.Remove( startIndex, ( endIndex - startIndex ) );
		}

		/// <summary>
		/// Does nothing when the database is absent. The drop runs over a connection without the
		/// database keyword, so this session does not itself hold the database open.
		/// </summary>
		public static void DeleteDatabase( string connectionString )
		{
			if ( !DatabaseExists( connectionString ) )
			{
				return;
			}

			string conn = RemoveDatabaseFromConnectionString( connectionString );
			string db = ExtractDataBaseFromConnectionString( connectionString );

			using ( SqlConnection connection = new SqlConnection( conn ) )
			{
				connection.Open();

				SqlCommand command = connection.CreateCommand();
				// SINGLE_USER WITH ROLLBACK IMMEDIATE first rolls back and disconnects other
				// sessions, because DROP DATABASE fails while other connections are using the
				// database.
				command.CommandText = string.Format( @"ALTER DATABASE [{0}] SET single_user WITH ROLLBACK immediate;
												DROP DATABASE [{0}]", db );
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Counts sys.databases rows whose name matches the parsed database name, sent as a
		/// parameter. Because the connection is opened at server level, the check works even when
		/// the database itself is absent.
		/// </summary>
		public static bool DatabaseExists( string connectionString )
		{
			string conn = RemoveDatabaseFromConnectionString( connectionString );

			string db = ExtractDataBaseFromConnectionString( connectionString );

			using ( SqlConnection connection = new SqlConnection( conn ) )
			{
				connection.Open();

				SqlCommand command = connection.CreateCommand();
				command.CommandText = "select count(*) from sys.databases where [name]=@name";
				command.Parameters.AddWithValue( "@name", db );

				object o = command.ExecuteScalar();

				// A null scalar and a count of zero both mean the database is absent.
				if ( o != null && Convert.ToInt32( o ) > 0 )
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Backs up the database into userBackupPath as &lt;database&gt;.bak. If that attempt
		/// throws, it retries into the server's configured default backup folder and then moves the
		/// file into userBackupPath. A second failure is only logged and shown to the user through
		/// Messaging, not thrown. A failed move asks the acknowledger whether to open Explorer so
		/// the user can copy the file by hand.
		/// </summary>
		public static void BackupDatabase( string connectionString, string userBackupPath, IAcknowledger manualCopyAcknowledger, params string[] options)
		{
			string defaultSQLServerBackupFolder = "";
			bool backupToSQLDefaultPath = false;
			// If the user is not backing up to the default server folder due permissions problems
			// after the backup the file is copy to the folder specified by the user and then deleted from 
			// from the default server folder.
			if (options == null)
			{
				options = new string[] { };
			}
			// CopyOnly among the options turns on WITH COPY_ONLY in SQLBackup.
			bool copyOnly = options.Contains(SQLServerBackupOptions.CopyOnly);
			Logger.LogVerbose("MSSQLServerDataProvider.BackupDatabase(connection string: " + HidePassword(connectionString) + ", userBackupPath: " + userBackupPath);

			// The backup runs over a connection without the database keyword; the database is
			// named in the BACKUP statement instead.
			string serverConnectionString = RemoveDatabaseFromConnectionString( connectionString );
			Logger.LogVerbose("serverConnectionString: " + HidePassword(serverConnectionString));
			// The directory is created from the client side, while BACKUP TO DISK writes the file
			// under the server's own account and path view, which is why the first attempt may
			// still fail.
			if (!Directory.Exists(userBackupPath))
			{
				Directory.CreateDirectory(userBackupPath);
			}
			string database = ExtractDataBaseFromConnectionString(connectionString);
			Logger.LogVerbose("database: " + database);
			string backupFile = Path.Combine(userBackupPath, database + ".bak");
			try
			{
				Logger.LogVerbose("before trying to backup to user backup folder " + userBackupPath);
				SQLBackup(serverConnectionString, database, backupFile, copyOnly);
				Logger.LogVerbose("after backing up to user backup folder " + backupFile);
				// File.Exists checks from the client's account, so a false here does not prove the
				// backup failed.
				if (File.Exists(backupFile))
				{
					Logger.LogVerbose("File " + backupFile + " Exists");
				}
				else
				{
					Logger.LogVerbose("File " + backupFile + " DOES NOT exists - Can happen event if the file is there but user doesn't have permission to the folder");
				}
			}

			catch (Exception ex)
			{
				Logger.LogException(ex, "failed to backup database into user backup folder: " + userBackupPath);
				// Asks the server for its default backup folder. An empty answer is logged, and
				// the retry still goes ahead with that empty folder.
				defaultSQLServerBackupFolder = GetDefaultSQLBackupFolder(serverConnectionString);
				if(string.IsNullOrWhiteSpace(defaultSQLServerBackupFolder))
				{
					Logger.LogVerbose("Unable to try to backup to sql default backup folder, funciontion returned path as null");
				}
				backupFile = Path.Combine(defaultSQLServerBackupFolder, database + ".bak");
				try
				{
					Logger.LogVerbose("before trying to backup to defaultSQLBackupPath: " + defaultSQLServerBackupFolder);
					SQLBackup(serverConnectionString, database, backupFile, copyOnly);
					// Set only after the retry succeeds; it is the sole trigger for the move
					// below.
					backupToSQLDefaultPath = true;
					Logger.LogVerbose("after backup to defaultSQLBackupPath: " + defaultSQLServerBackupFolder);
					if (File.Exists(backupFile))
					{
						Logger.LogVerbose("File " + backupFile + " Exists");
					}
					else
					{
						Logger.LogVerbose("File " + backupFile + " DOES NOT exists - Can happen event if the file is there but user doesn't have permission to the folder");
					}
				}
				catch (Exception ex2)
				{
					Logger.LogVerbose("failed second attemp to backup");
					Logger.LogException(ex2);
					Messaging.ShowErrorMessage("Backup failed. Please make sure you have access to either '" + userBackupPath + "' or '" + defaultSQLServerBackupFolder + "' folders and try again");
				}
			}
			if (backupToSQLDefaultPath)
			{
				try
				{
					Logger.LogVerbose("Before moving file from '" + defaultSQLServerBackupFolder + "' to '" + userBackupPath + "'");
					// Moves the file into the user folder under the same name. File.Move throws if
					// a file of that name already exists there or if the client cannot reach the
					// server folder.
					File.Move(backupFile, Path.Combine(userBackupPath, Path.GetFileName(backupFile)));
					Logger.LogVerbose("After moving file from '" + defaultSQLServerBackupFolder + "' to '" + userBackupPath + "'");
				}
				catch (Exception exMove)
				{
					Logger.LogException(exMove, "Unable to move backup file from file from sql folder '" + defaultSQLServerBackupFolder + "' to user specified folder '" + userBackupPath + "'");
					// Yes opens Explorer at the file, or at a folder above it when the file cannot
					// be seen; any other answer leaves the file in the server folder.
					if (manualCopyAcknowledger.Confirm(string.Format(Properties.Resources.CopyBackupManually, backupFile), false) == AcknowledgeResult.Yes)
					{
						OpenFileInExplore(backupFile);
					}
				}
			}
		}

		/// <summary>
		/// Opens Windows Explorer for the backup file. When the file is visible, the /select switch
		/// opens its folder with the file highlighted. Otherwise the parent of the file's folder is
		/// opened, so D:\Backup\MSSQL\Demo.bak leads to D:\Backup, and nothing happens if that
		/// folder does not exist either.
		/// </summary>
		private static void OpenFileInExplore(string filePath)
		{
			if (!File.Exists( filePath ))
			{ // User has no permission to read the folder
				// In this case the best we can do is to open Windows Explorer showing the parent folder
				string folderPath = Directory.GetParent(Path.GetDirectoryName( filePath )).FullName;
				if(Directory.Exists(folderPath))
				{
					Process.Start("explorer.exe", folderPath);
				}
				// else -> Nothing to do
			}
			else
			{
				filePath = Path.GetFullPath( filePath );
				Process.Start("explorer.exe", string.Format("/select,\"{0}\"", filePath ));
			}
		}
             
		/// <summary>
		/// Runs one BACKUP DATABASE for the named database to backupFile. The path is bound as a
		/// parameter, while the database name is placed inside brackets.
		/// </summary>
		private static void SQLBackup(string serverConnectionString, string database, string backupFile, bool copyOnly = true)
		{
			// BACKUP to an existing file adds a new backup set to it rather than replacing it, so
			// deleting the file first keeps each .bak to a single backup.
			if ( File.Exists( backupFile ) == true )
			{ // Delete any old backup file before trying a new backup attempt
				File.Delete( backupFile );
			}

			using ( SqlConnection connection = new SqlConnection( serverConnectionString ) )
			{
				connection.Open();
				SqlCommand command = connection.CreateCommand();
				command.CommandText = string.Format( "BACKUP DATABASE [{0}] TO DISK = @backupFile", database );
				command.Parameters.AddWithValue( "@backupFile", backupFile );
				if (copyOnly)
				{
					// COPY_ONLY takes a backup outside the normal backup sequence, so later
					// differential backups are not based on it.
					command.CommandText += " WITH COPY_ONLY";
				}
				Logger.LogVerbose("backup command: " + command.CommandText);

				// ExecuteScalar is used only to run the statement; its return value is ignored.
				command.ExecuteScalar();
			}
		}

		/// <summary>
		/// Serializes use of the shared m_command in the reader and data-table paths. A Mutex is
		/// owned by a thread, so WaitOne and ReleaseMutex in each of those methods run on the same
		/// thread.
		/// </summary>
		private readonly Mutex m_commandMutex = new Mutex();


		public override DataProviderType DataProviderType
		{
			get { return m_dataProviderType; }
		}

		/// <summary>
		/// True only while the connection object exists and reports Open; after DisconnectBase the
		/// object remains but its state is Closed.
		/// </summary>
		public override bool IsConnected
		{
			get { return m_connection != null && m_connection.State == ConnectionState.Open; }
		}

		/// <summary>
		/// Delegates to the static BackupDatabase with the stored connection string, so backups use
		/// their own server-level connections rather than m_connection.
		/// </summary>
		public override void Backup(string backupPath, IAcknowledger backupAcknowledger, params string[] options)
		{
			BackupDatabase( m_connectionString, backupPath, backupAcknowledger, options );
		}

		/// <summary>
		/// Asks is_rolemember through the shared command whether the user belongs to the role. The
		/// function returns 1, 0 or NULL, and only a boxed integer 1 counts as membership, so NULL
		/// for an unknown role or user gives false.
		/// </summary>
		private bool IsRoleMember( string role, string user )
		{
			bool isCurrentUser = user.Equals( CURRENT_USER );
			// For the sentinel, the SQL CURRENT_USER keyword goes into the text; any other name is
			// bound as @user.
			string u = isCurrentUser ? CURRENT_USER : "@user";
			Sql = "SELECT is_rolemember(@role, " + u + ")";
			AddParameter( "@role", role );
			if ( !isCurrentUser )
			{
				AddParameter( "@user", user );
			}

			object result = ExecuteScalar();

			if ( result != null && result.Equals( 1 ) )
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the login name, the database user name and four role memberships of the connected
		/// principal in one query, and caches the result in m_currentLogin. Later calls return the
		/// cached object without querying, so role changes made afterwards are not seen. AddUser
		/// and SetUserPermissions read m_currentLogin directly, so this must have run before them.
		/// </summary>
		public override User GetCurrentUser()
		{
			if ( m_currentLogin == null )
			{
				m_currentLogin = new User();
				Sql = "SELECT SYSTEM_USER, CURRENT_USER, IS_ROLEMEMBER('db_owner'), IS_ROLEMEMBER('db_ddladmin'), IS_ROLEMEMBER('db_datareader'), IS_ROLEMEMBER('db_datawriter')";

				DataTable result = ExecuteDataTable();

				m_currentLogin.LoginName = result.Rows[0][0].ToString();
				m_currentLogin.UserName = result.Rows[0][1].ToString();

				// A NULL from IS_ROLEMEMBER leaves the flag at its default.
				if ( result.Rows[0][2] != DBNull.Value )
				{
					m_currentLogin.IsDBOwner = ( Convert.ToInt32( result.Rows[0][2] ) != 0 );
				}

				if ( result.Rows[0][3] != DBNull.Value )
				{
					m_currentLogin.IsSchemaEditor = ( Convert.ToInt32( result.Rows[0][3] ) != 0 );
				}

				if ( result.Rows[0][4] != DBNull.Value )
				{
					m_currentLogin.IsReader = ( Convert.ToInt32( result.Rows[0][4] ) != 0 );
				}

				if ( result.Rows[0][5] != DBNull.Value )
				{
					m_currentLogin.IsWriter = ( Convert.ToInt32( result.Rows[0][5] ) != 0 );
				}

				// db_owner implies the other three rights regardless of the individual role
				// results.
				if ( m_currentLogin.IsDBOwner )
				{
					m_currentLogin.IsReader = true;
					m_currentLogin.IsWriter = true;
					m_currentLogin.IsSchemaEditor = true;
				}
			}

			return m_currentLogin;
		}

		/// <summary>
		/// Lists SQL, Windows and Windows-group principals (types S, U and G) whose authentication
		/// type is not 0. Each User is built through GetUser, which issues several more queries per
		/// user.
		/// </summary>
		public override List<User> GetUsers()
		{
			List<User> users = new List<User>();

			Sql = "SELECT * FROM sys.database_principals WHERE type IN ('S', 'U', 'G') AND authentication_type != 0";

			foreach ( DataRow row in this.ExecuteDataTable().Rows )
			{
				string userName = row["name"].ToString();

				User u = GetUser( userName );
				if ( u != null )
				{
					users.Add( u );
				}
			}

			return users;
		}

		/// <summary>
		/// Looks up the login through sp_helpuser and reads LoginName from the first row; a name
		/// that sp_helpuser does not return makes Rows[0] throw. Role flags are then resolved with
		/// short-circuiting: an owner is also schema editor, writer and reader without further
		/// queries, and a schema editor is also writer and reader.
		/// </summary>
		public override User GetUser( string userName )
		{
			Sql = "exec sp_helpuser @userName";
			AddParameter( "@userName", userName );

			string loginName = ExecuteDataTable().Rows[0]["LoginName"].ToString();

			User u = new User { UserName = userName };
			u.LoginName = loginName;
			u.IsDBOwner = IsRoleMember( "db_owner", userName );
			u.IsSchemaEditor = u.IsDBOwner || IsRoleMember( "db_ddladmin", userName );
			u.IsWriter = u.IsDBOwner || u.IsSchemaEditor || IsRoleMember( "db_datawriter", userName );
			u.IsReader = u.IsDBOwner || u.IsSchemaEditor || IsRoleMember( "db_datareader", userName );

			return u;
		}

		/// <summary>
		/// Creates a database user for a Windows principal with the provider's default schema, then
		/// grants VIEW DEFINITION and applies the requested roles through SetUserPermissions.
		/// ConnectBase refuses connections for users lacking VIEW DEFINITION, so the grant is what
		/// lets this user connect through the provider.
		/// </summary>
		public override void AddWindowsUser( string userName, Permission permission )
		{
			// NOTE.  Windows logins will already be created in Master already

			Sql = "CREATE USER [" + EscapeIdentifier( userName ) + "] WITH DEFAULT_SCHEMA = [" + m_defaultSchema + "]";
			ExecuteNonQuery();

			// The following permission doesn't allow the user to acccess database objects the can only read its definition
			// This permission has to be granted to the user if you want it to be able to retrieve template information
			// (VIEW DEFINITION permission)
			Sql = "GRANT VIEW DEFINITION TO [" + EscapeIdentifier( userName ) + "]";
			ExecuteNonQuery();

			SetUserPermissions( userName, permission );
		}

		/// <summary>
		/// Creates a user in one of two ways. With the INSTANCE option the user is tied to a server
		/// login, and CREATE_LOGIN also creates that login when none of the name exists. Without
		/// INSTANCE, a contained database user with its own password is created, which needs the
		/// settings applied by Configure. SQL errors 33233 and 15007 become
		/// InvalidConfigurationException with ContainmentNotEnabled or MissingLogin set; other SQL
		/// errors are rethrown unchanged.
		/// </summary>
		public override void AddUser( string userName, string password, Permission permission, params string[] options )
		{
			try
			{
				// Only good for azure and sql 2012+ currently.
				if ( options != null && options.Contains(SQLServerNewUserOptions.INSTANCE) )
				{
					//Create login
					if ( options != null && options.Contains(SQLServerNewUserOptions.CREATE_LOGIN) )
					{
						// The login name and password are embedded as string literals with single
						// quotes doubled, and the name also as a bracketed identifier through
						// EscapeIdentifier.
						string escapedUsername = userName.Replace( "'", "''" );
						Sql = "IF NOT EXISTS (SELECT loginname from master.dbo.syslogins " +
						"WHERE name = '" + escapedUsername + "') CREATE LOGIN [" + EscapeIdentifier( userName ) + "] WITH PASSWORD = '" + password.Replace( "'", "''" ) + "'";
						ExecuteNonQuery();
					}

					Sql = "CREATE USER [" + EscapeIdentifier( userName ) + "] FOR LOGIN [" + EscapeIdentifier( userName ) + "]";
					ExecuteNonQuery();
				}
				else
				{
					Sql = "CREATE USER [" + EscapeIdentifier( userName ) + "] WITH PASSWORD = '" + password.Replace( "'", "''" ) + "'";
					ExecuteNonQuery();
				}

				// Only a db_owner grants VIEW DEFINITION, and WITH GRANT OPTION lets the new user
				// pass it on. Without this grant, ConnectBase refuses the new user until it
				// receives VIEW DEFINITION some other way.
				if ( m_currentLogin.IsDBOwner )
				{
					Sql = "GRANT VIEW DEFINITION TO [" + EscapeIdentifier( userName ) + "] WITH GRANT OPTION";
					ExecuteNonQuery();
				}

				SetUserPermissions( userName, permission );
			}
			catch ( SqlException ex )
			{
				if ( ex.Number == 33233 )
				{
					throw new InvalidConfigurationException( "Server or database is not configured for contained users.", ex ) { ContainmentNotEnabled = true };
				}
				else if ( ex.Number == 15007 )
				{
					throw new InvalidConfigurationException( "Cannot create user. No matching login exists.", ex ) { MissingLogin = true };
				}

				throw;
			}
		}

		/// <summary>
		/// Drops the user only if a principal of that name exists, so deleting an absent user
		/// changes nothing.
		/// </summary>
		public override void DeleteUser( string userName )
		{
			string escapedUsername = userName.Replace( "'", "''" );
			Sql = "IF EXISTS (SELECT name FROM sys.database_principals where name = '" + escapedUsername + "') DROP USER [" + EscapeIdentifier( userName ) + "]";
			ExecuteNonQuery();
		}

		/// <summary>
		/// Maps each Permission flag onto role membership, adding the user when the flag is set and
		/// dropping it otherwise; for example, Read|Write adds db_datareader and db_datawriter and
		/// drops db_ddladmin. db_owner is touched only when the current login is itself an owner.
		/// The roles change one statement at a time, so a missing role throws after earlier changes
		/// have already been applied.
		/// </summary>
		public override void SetUserPermissions( string userName, Permission permission )
		{
			string changeMode;

			if ( m_currentLogin.IsDBOwner )
			{
				changeMode = ( permission.HasFlag( Permission.Owner ) ) ? "ADD" : "DROP";
				Sql = "ALTER ROLE db_owner " + changeMode + " MEMBER [" + EscapeIdentifier( userName ) + "]";
				ExecuteNonQuery();
			}

			changeMode = ( permission.HasFlag( Permission.Read ) ) ? "ADD" : "DROP";
			// The batch returns -999 when the role does not exist. Otherwise ALTER ROLE yields no
			// result set, ExecuteScalar returns null and Convert.ToInt32(null) gives 0, so only
			// -999 signals the missing role.
			Sql = "IF DATABASE_PRINCIPAL_ID('db_datareader') IS NULL SELECT -999 ELSE ALTER ROLE db_datareader " + changeMode + " MEMBER [" + EscapeIdentifier( userName ) + "]";
			if ( Convert.ToInt32( ExecuteScalar() ) == -999 )
			{
				throw new InvalidConfigurationException( "Missing db_datareader role" ) { MissingRole = true }; // code not returned by server so not assigning a SqlErrorCode here
			}

			changeMode = ( permission.HasFlag( Permission.Write ) ) ? "ADD" : "DROP";
			Sql = "IF DATABASE_PRINCIPAL_ID('db_datawriter') IS NULL SELECT -999 ELSE ALTER ROLE db_datawriter " + changeMode + " MEMBER [" + EscapeIdentifier( userName ) + "]";
			if ( Convert.ToInt32( ExecuteScalar() ) == -999 )
			{
				throw new InvalidConfigurationException( "Missing db_datawriter role" ) { MissingRole = true }; // code not returned by server so not assigning a SqlErrorCode here
			}

			changeMode = ( permission.HasFlag( Permission.Schema ) ) ? "ADD" : "DROP";
			Sql = "IF DATABASE_PRINCIPAL_ID('db_ddladmin') IS NULL SELECT -999 ELSE ALTER ROLE db_ddladmin " + changeMode + " MEMBER [" + EscapeIdentifier( userName ) + "]";
			if ( Convert.ToInt32( ExecuteScalar() ) == -999 )
			{
				throw new InvalidConfigurationException( "Missing db_ddladmin role" ) { MissingRole = true }; // code not returned by server so not assigning a SqlErrorCode here
			}
		}

		/// <summary>
		/// Turns on the server option for contained database authentication when its run_value is
		/// not 1, applying it with RECONFIGURE. It then sets the database to partial containment
		/// when sys.databases reports a containment value other than 1. Both steps are skipped when
		/// already in place, so repeated calls change nothing. The contained-user path of AddUser
		/// depends on both settings.
		/// </summary>
		public override void Configure()
		{
			Sql = "EXEC sp_configure 'CONTAINED DATABASE AUTHENTICATION'";
			if ( Convert.ToInt32( ExecuteDataTable().Rows[0]["run_value"] ) != 1 )
			{
				Sql = "EXEC sp_configure 'CONTAINED DATABASE AUTHENTICATION', 1";
				ExecuteNonQuery();

				Sql = "RECONFIGURE";
				ExecuteNonQuery();
			}

			Sql = "SELECT containment FROM sys.databases WHERE name = @databaseName";
			AddParameter( "@databaseName", m_databaseName );
			if ( Convert.ToInt32( ExecuteDataTable().Rows[0][0] ) != 1 )
			{
				Sql = "ALTER DATABASE [" + m_databaseName + "] SET CONTAINMENT = PARTIAL";
				ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Maps a DataType to the SQL Server type used in DDL, with size giving the length for
		/// strings and binary data. Examples: String with 50 gives nvarchar(50), String with 0
		/// gives nvarchar(MAX), and Binary with 0 or less gives varbinary(max). GEOGRAPHY_POINT
		/// shares the geography type, and any value not listed falls back to int.
		/// </summary>
		protected override string ConvertDataType( DataType type, int size )
		{
			switch ( type )
			{
				case DataType.BigInteger:
					return "bigint";

				case DataType.Binary:
					if ( size <= 0 )
					{ // Fixed in 4.02 to not allow 8k sized binary fields as default
						return "varbinary(max)";
					}
					else
					{
						return string.Format( "varbinary({0})", size );
					}

				case DataType.Boolean:
					return "bit";

				case DataType.Byte:
					return "tinyint";

				case DataType.Date:
					return "date";

				case DataType.DateTime:
				{
					return "datetime";
				}

				case DataType.Double:
					return "float";

				case DataType.Image:
					return "image";

				case DataType.Integer:
					return "int";

				case DataType.Single:
					return "real";

				case DataType.SmallInteger:
					return "smallint";

				case DataType.String:
				{
					if ( size == 0 )
					{
						return "nvarchar(MAX)";
					}
					else
					{
						return "nvarchar(" + size.ToString() + ")";
					}
				}

				case DataType.Time:
					return "time";

				case DataType.GEOGRAPHY_POINT:
				case DataType.Geography:
					return "geography";

				case DataType.Geometry:
					return "geometry";

				default:
					return "int";
			}
		}

		/// <summary>
		/// Closes and disposes the connection, then clears every connection pool so no pooled
		/// physical connections stay open to the server. m_connection is not reset, which
		/// IsConnected handles through its state check.
		/// </summary>
		protected override void DisconnectBase()
		{
			if ( m_connection != null )
			{
				m_connection.Close();
				m_connection.Dispose();
				SqlConnection.ClearAllPools();
			}
		}

		/// <summary>
		/// Opens a fresh connection and command, then requires VIEW DEFINITION on the database,
		/// since template loading reads catalog metadata, and probes the server version for paging.
		/// Any failure, including the permission check, leaves a command bound to the connection.
		/// The failure is rethrown as LoginException when the message contains "login failed" in
		/// any case, and otherwise as DataProviderConnectionException with the original message.
		/// </summary>
		protected override void ConnectBase()
		{
			m_connection = new SqlConnection( m_connectionString );

			try
			{
				m_connection.Open();
				m_command = new SqlCommand( "", m_connection );

				// Test VIEW DEFINITION permission
				Sql = "select permission_name from sys.fn_my_permissions(NULL, 'DATABASE') where permission_name = 'VIEW DEFINITION'";
				// fn_my_permissions lists the caller's effective permissions, so an empty result
				// means VIEW DEFINITION is held neither directly nor through a role.
				if (ExecuteDataTable().Rows.Count == 0 )
				{
					throw new DataProviderConnectionException( "Missing required VIEW DEFINITON permissions" );
				}

				CheckPagingSupport();
			}
			catch ( Exception ex )
			{
				// Recreated so m_command is never null after a failed connect, even when the open
				// itself threw.
				m_command = new SqlCommand( "", m_connection );
				if ( ex.Message.IndexOf( "login failed", StringComparison.InvariantCultureIgnoreCase ) >= 0 )
				{
					throw new LoginException( ex.Message, ex );
				}
				else
				{
					throw new DataProviderConnectionException( ex.Message, ex );
				}
			}
		}

		/// <summary>
		/// Reads the product version and turns pagination off for major versions below 11; for
		/// example, 10.50.1600.1 turns it off, while 11.0.2100.60 leaves it on. A failure to read
		/// or parse the version is only logged, leaving m_paginationSupported unchanged.
		/// </summary>
		private void CheckPagingSupport()
		{
			//try and get sql server version
			try
			{
				Sql = "SELECT SERVERPROPERTY('productversion')";
				var version = Version.Parse(this.ExecuteScalar().ToString());
				if (version.Major < 11)
				{
					//no paging support for versions prior to 2012
					m_paginationSupported = false;
					Logger.LogWarning("Pagination not supported");
				}
				else
				{
					Logger.LogVerbose("Pagination supported");
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex, "Failed to retrieve SQLServer version when checking for paging support.");
			}
		}

		/// <summary>
		/// Reports whether a throwaway connection with this string can be opened. Any exception is
		/// logged and turned into false, and the connection is closed and disposed in the finally
		/// block.
		/// </summary>
		public override bool IsValidConnectionString( string connectionString )
		{
			SqlConnection temp_connection = null;

			try
			{
				temp_connection = new SqlConnection( connectionString );
				temp_connection.Open();

				return true;
			}
			catch ( Exception ex )
			{
				Logger.LogException( ex );
				return false;
			}
			finally
			{
				if ( temp_connection != null )
				{
					temp_connection.Close();
					temp_connection.Dispose();
					temp_connection = null;
				}
			}
		}

		/// <summary>
		/// Rebuilds the template from the database catalog. The dbo schema id is looked up first,
		/// defaulting to 1 when no row comes back. The steps then run in a fixed order: tables and
		/// views, then columns, then primary, unique and foreign keys, since each key step looks up
		/// tables and fields added earlier. Each query uses its own command, enlisted in any open
		/// transaction and given the shared command's timeout.
		/// </summary>
		protected override void LoadTemplate( ITemplate template )
		{
			try
			{
				template.Clear();

				// get the dbo schema id
				SqlDataAdapter adpt = new SqlDataAdapter();
				SqlCommand comm = m_connection.CreateCommand();
				if ( m_transaction != null )
				{
					comm.Transaction = m_transaction;
				}
				comm.CommandText = "select [schema_id] from sys.schemas where [name] ='dbo'";
				comm.CommandTimeout = m_command.CommandTimeout;
				adpt.SelectCommand = comm;
				DataSet ds = new DataSet();
				adpt.Fill( ds );
				int schemaId = 1;
				foreach ( DataTable tbl in ds.Tables )
				{
					foreach ( DataRow row in tbl.Rows )
					{
						schemaId = Convert.ToInt32( row[0] );
					}
				}


				AddTables( template, schemaId );
				AddFields( template, schemaId );

				AddPrimaryKeys( template );
				AddUniqueKeys( template );
				AddForeignKeys( template );
			}
			catch ( SqlException ex )
			{
				// Timeouts and permission errors become specific exceptions; any other
				// SqlException is rethrown as is.
				ThrowSpecificSqlException( ex );
				throw;
			}
		}

		public override void NormalizeTemplate( ITemplate template )
		{
			// do nothing
		}

		/// <summary>
		/// Adds a parameter to the shared command. A null value is replaced by DBNull.Value because
		/// a SqlParameter whose Value is null is treated as not supplied.
		/// </summary>
		public override void AddParameter( string name, object value )
		{
			SqlParameter mvarParam = new SqlParameter( name, value );
			if ( value == null )
			{
				mvarParam.Value = DBNull.Value;
			}
			m_command.Parameters.Add( mvarParam );
		}

		/// <summary>
		/// Sets DbType from the provider-neutral type, then forces SqlDbType.Time or SqlDbType.Date
		/// for those two types; the later SqlDbType assignment decides the final server type. This
		/// overload does not convert null to DBNull.
		/// </summary>
		public override void AddParameter( string name, object value, DataType dataType )
		{
			SqlParameter mvarParam = new SqlParameter( name, value );
			mvarParam.DbType = DataTypeToDbType( dataType );
			if ( dataType == DataType.Time )
			{
				mvarParam.SqlDbType = SqlDbType.Time;
			}
			if ( dataType == DataType.Date )
			{
				mvarParam.SqlDbType = SqlDbType.Date;
			}
			m_command.Parameters.Add( mvarParam );
		}

		/// <summary>
		/// Selects every template field of the table under a 0 = 1 condition, so the result carries
		/// the column schema and types but no rows. BulkInsertBase uses it to learn destination
		/// column types.
		/// </summary>
		public override DataTable GetEmptyTable( string tableName )
		{
			Query q = Query.Select( this.Template.GetTableByName( tableName ).Fields.ToArray() )
				.Where( Condition.Equal( 0, 1, DataType.Integer ) );
			return ExecuteDataTable( q );
		}

		/// <summary>
		/// Starts a transaction with IsolationLevel.Unspecified, so the provider's default level
		/// applies.
		/// </summary>
		public override System.Data.IDbTransaction BeginTransaction()
		{
			return BeginTransaction( System.Data.IsolationLevel.Unspecified );
		}

		/// <summary>
		/// Only one transaction is allowed at a time. The new transaction is attached to the shared
		/// command, while the ad hoc commands in the template loaders attach themselves by reading
		/// m_transaction.
		/// </summary>
		public override System.Data.IDbTransaction BeginTransaction( System.Data.IsolationLevel isolationLevel )
		{
			Logger.LogVerbose( "TRANSACTION: Begin" );
			if ( IsInTransaction == true )
			{
				throw new InvalidOperationException( "DataProvider is already in a transaction. Use IsInTransaction to check for a transaction before starting another." );
			}

			m_transaction = m_connection.BeginTransaction( isolationLevel );
			m_command.Transaction = m_transaction;

			return m_transaction;
		}

		/// <summary>
		/// Commits and clears m_transaction so IsInTransaction becomes false and a new transaction
		/// can begin.
		/// </summary>
		public override void CommitTransaction()
		{
			Logger.LogVerbose( "TRANSACTION: Commit" );
			if ( m_transaction == null )
			{
				throw new InvalidOperationException( "The DataProvider is not in a transaction. Use IsInTransaction to check for a transaction before attempting to commit." );
			}

			m_transaction.Commit();
			m_transaction = null;
		}

		public override Boolean IsInTransaction
		{
			get
			{
				return ( m_transaction != null );
			}
		}

		/// <summary>
		/// When useIds is set and the table has at least one identity field, switches
		/// IDENTITY_INSERT on around the base insert so explicit identity values are accepted. The
		/// finally block switches it off even if the insert fails, because SQL Server allows the
		/// setting on only one table per session at a time.
		/// </summary>
		public override void InsertData( Table table, DataTable data, bool useIds )
		{
			bool ids = false;

			try
			{
				foreach ( Field f in table.Fields )
				{
					if ( f.Identity )
					{
						ids = useIds;
					}
				}

				if ( ids == true )
				{
					Sql = string.Format( "SET IDENTITY_INSERT {0} ON", table.Name );
					ExecuteNonQuery();
				}

				base.InsertData( table, data, useIds );
			}
			finally
			{
				if ( ids )
				{
					Sql = string.Format( "SET IDENTITY_INSERT {0} OFF", table.Name );
					ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Deletes each row of data with its own DELETE statement. If the table has a primary key,
		/// the WHERE clause uses the primary-key columns present in data; otherwise it uses every
		/// column except image fields. NULL values become IS NULL tests and comparable fields use
		/// =. Non-comparable string fields are compared after a cast to NVARCHAR(MAX), and other
		/// non-comparable fields are left out. Null or empty data or a null table does nothing.
		/// </summary>
		public override void DeleteData( Table table, DataTable data )
		{
			if ( data == null || data.Rows.Count <= 0 || table == null )
			{
				return;
			}

			string deleteQuery = "DELETE FROM {0} WHERE {1}";
			string whereString = "";
			Dictionary<string, Field> keyFields = new Dictionary<string, Field>();

			if ( table.PrimaryKeyFields != null && table.PrimaryKeyFields.Count > 0 )
			{
				for ( int i = 0; i < data.Columns.Count; i++ )
				{
					Field f = table.GetFieldByName( data.Columns[i].ColumnName );
					if ( f != null && f.PartOfPrimaryKey )
					{
						keyFields.Add( data.Columns[i].ColumnName, f );
					}
				}
			}
			else
			{   // Use all fields except image fields
				for ( int k = 0; k < data.Columns.Count; k++ )
				{
					Field f = table.GetFieldByName( data.Columns[k].ColumnName );
					if ( f.DataType != DataType.Image )
					{
						keyFields.Add( data.Columns[k].ColumnName, f );
					}
				}
			}

			// Rejecting changes restores each row's original values and brings back rows marked
			// deleted, so the WHERE clause matches what is stored in the database rather than
			// local edits.
			data.RejectChanges();

			foreach ( DataRow row in data.Rows )
			{
				whereString = "";
				foreach ( KeyValuePair<string, Field> pair in keyFields )
				{
					if ( row[pair.Key] == DBNull.Value )
					{
						whereString += "[" + pair.Value.Name + "] IS NULL AND ";
					}
					else
					{
						if ( pair.Value.Comparable == true )
						{
							whereString += "[" + pair.Value.Name + "] = @" + pair.Value.Name + " AND ";
						}
						else
						{ // (Not comparable type) only text types can be compared, by casting them
							if ( pair.Value.DataType != DataType.String )
							{
								continue;
							}
							whereString += "CAST([" + pair.Value.Name + "] AS NVARCHAR(MAX)) = @" + pair.Value.Name + " AND ";
						}
						// Parameters are named after the field, and the shared command clears them
						// after each statement, so names do not collide across rows.
						AddParameter( "@" + pair.Value.Name, row[pair.Key], pair.Value.DataType );
					}
				}
				// Removes the trailing " AND ", which is exactly five characters; for two keys a
				// and b, "[a] = @a AND [b] = @b AND " becomes "[a] = @a AND [b] = @b".
				if ( whereString.Length > 5 )
				{
					whereString = whereString.Remove( whereString.Length - 5 );
				}

				Sql = string.Format( deleteQuery, table.Name, whereString );
				ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Rolls back and clears m_transaction so IsInTransaction becomes false and a new
		/// transaction can begin.
		/// </summary>
		public override void RollbackTransaction()
		{
			Logger.LogVerbose( "TRANSACTION: Rollback" );
			if ( m_transaction == null )
			{
				throw new InvalidOperationException( "The DataProvider is not in a transaction. Use IsInTransaction to check for a transaction before attempting to rollback." );
			}

			m_transaction.Rollback();
			m_transaction = null;
		}

		/// <summary>
		/// Sets the command text from Sql and returns an open reader. The mutex is released and
		/// parameters are cleared as soon as the reader is returned, while the reader itself stays
		/// open on the connection. Unless the connection string enables multiple active result
		/// sets, the caller must close the reader before another command runs on this connection.
		/// </summary>
		protected override IDataReader ExecuteDataReaderBase()
		{
			try
			{
				m_commandMutex.WaitOne();
				m_command.CommandText = Sql;
				return m_command.ExecuteReader();
			}
			catch ( SqlException ex )
			{
				ThrowSpecificSqlException( ex );
				throw;
			}
			finally
			{
				m_commandMutex.ReleaseMutex();
				m_command.Parameters.Clear();
			}
		}

		/// <summary>
		/// Runs the shared command with its current text and loads every row into a new DataTable,
		/// disposing the reader before returning. Parameters are cleared in the finally block
		/// whether or not the query succeeds.
		/// </summary>
		protected override DataTable ExecuteDataTableBase()
		{
			try
			{
				m_commandMutex.WaitOne();

				DataTable table = new DataTable();
				using ( IDataReader reader = m_command.ExecuteReader() )
				{
					table.Load( reader );
				}

				return table;
			}
			catch ( SqlException ex )
			{
				ThrowSpecificSqlException( ex );
				throw;
			}
			finally
			{
				m_commandMutex.ReleaseMutex();
				m_command.Parameters.Clear();
			}
		}

		/// <summary>
		/// Returns the affected-row count and clears parameters afterwards; SQL errors are mapped
		/// as in the other execute methods.
		/// </summary>
		protected override int ExecuteNonQueryBase()
		{
			try
			{
				return m_command.ExecuteNonQuery();
			}
			catch ( SqlException ex )
			{
				ThrowSpecificSqlException( ex );
				throw;
			}
			finally
			{
				m_command.Parameters.Clear();
			}
		}

		/// <summary>
		/// Returns the first column of the first row, or null when the statement yields no result
		/// set; parameters are cleared afterwards.
		/// </summary>
		protected override object ExecuteScalarBase()
		{
			try
			{
				return m_command.ExecuteScalar();
			}
			catch ( SqlException ex )
			{
				ThrowSpecificSqlException( ex );
				throw;
			}
			finally
			{
				m_command.Parameters.Clear();
			}
		}

		//	WE CAN ENABLE OR DISABLE THIS AT ANY TIME AND IT WILL STAY CONSISTENT IF THE INSERT IS DONE AGAIN
		//	SET IDENTITY_INSERT <table> ON
		//	INSERT INTO  dbo.project ( id,title, description) VALUES ( @id , @title , @p0)
		//	SET IDENTITY_INSERT <table> OFF
		protected override void EnableIdentityInsert( bool enable, Table table )
		{
			string sqlEnable = enable ? "ON" : "OFF";
			// The table name is inserted as written, without brackets.
			Sql = "SET IDENTITY_INSERT " + table.Name + " " + sqlEnable;
			ExecuteNonQuery();
		}

		/// <summary>
		/// Throws a QueryTimeoutException for error number -2 and a QueryPermissionException for
		/// 229, as their messages say. For any other number it returns, and each caller then
		/// rethrows the original exception with its stack trace intact.
		/// </summary>
		private void ThrowSpecificSqlException(SqlException ex)
		{
			if ( ex.Number == -2 )
			{
				throw new QueryTimeoutException( "The query failed to complete in the allotted time.", ex );
			}
			if ( ex.Number == 229 )
			{
				throw new QueryPermissionException( "You do not have permission to perform this operation.", ex );
			}
		}

		/// <summary>
		/// After the base call, drops the column's current default constraint if one exists and
		/// adds a new one when the new value is not blank, so a blank value just removes the
		/// default. The Field object is then updated, AutoUpdateLastModified runs, and the template
		/// is reloaded if asked.
		/// </summary>
		public override void ModifyFieldDefaultValue(Field field, string newDefaultValue, bool reloadTemplate)
		{
			base.ModifyFieldDefaultValue( field, newDefaultValue, reloadTemplate );

			// SQL Server holds a column default as a named constraint, so the old one must be
			// dropped by name before another can be added.
			string constraintName = GetFieldDefaultConstraintName(field);
			if ( !string.IsNullOrWhiteSpace(constraintName) )
			{
				Sql = BuildDeleteConstraintsQuery( field.Table.Name, constraintName );
				ExecuteNonQuery();
			}

			if(!string.IsNullOrWhiteSpace(newDefaultValue))
			{
				Sql = BuildAddFieldDefaultConstraintQuery(field, newDefaultValue);
				ExecuteNonQuery();
			}
			field.DefaultValue = newDefaultValue;
			AutoUpdateLastModified();
			if (reloadTemplate)
			{
				ReloadTemplate();
			}
		}
		
		/// <summary>
		/// ALTER COLUMN must restate the column's type, so the type is rebuilt from the field's
		/// DataType and Size through ConvertDataType. For example, a String field of size 50 made
		/// non-nullable gives ALTER TABLE [t] ALTER COLUMN [c] nvarchar(50) NOT NULL.
		/// </summary>
		protected override void UpdateFieldNullableStateBase( Field field, bool allowNullNewValue )
		{
			string nullValue = "NULL";
			if(!allowNullNewValue)
			{
				nullValue = "NOT NULL";
			}
			Sql = string.Format("ALTER TABLE [{0}] ALTER COLUMN [{1}] {2} {3}", field.Table.Name, field.Name, ConvertDataType( field.DataType, field.Size ), nullValue);
			ExecuteNonQuery();
		}

		/// <summary>
		/// Marks rows of dataTable that already exist in the database table of the same name. It
		/// uses its own connection so the session-scoped #temp table stays visible across every
		/// step. The data is bulk-copied into that table, numbered with an identity column and
		/// compared with the real table on the given key fields. Matches are flagged in
		/// duplicatedColumnName, and the result is read back into dataTable, replacing its rows.
		/// </summary>
		public override void FindAndMarkDuplicates( ref DataTable dataTable, Dictionary<string, string> pkfieldNamesAndAlias, string duplicatedColumnName )
		{
			string sql = string.Empty;
			var tempName = "#temp_" + dataTable.TableName;
			string collation = "";
			using ( var conn = new SqlConnection( m_connectionString ) )
			{
				conn.Open();
				// The database collation is applied to the temp table's text columns, because the
				// temp table otherwise takes tempdb's collation, and comparing it with the real
				// table could then raise a collation conflict.
				sql = "select databasepropertyex(@databaseName,'collation')";
				using ( SqlCommand command = conn.CreateCommand() )
				{
					command.CommandText = sql;
					command.Parameters.AddWithValue( "@databaseName", ExtractDataBaseFromConnectionString( m_connectionString ) );
					collation = command.ExecuteScalar() as string;
					if ( !string.IsNullOrWhiteSpace( collation ) )
					{
						collation = "COLLATE " + collation;
					}

				}

				// The duplicated column must already exist in dataTable, since it is created and
				// filled through the temp table.
				if ( !dataTable.Columns.Contains( duplicatedColumnName ) )
				{
					throw new ArgumentException( "Missing duplicated column" );
				}

				sql = "CREATE TABLE [" + m_defaultSchema + "].[" + tempName + "] (";

				// Column types follow the .NET type: Int32 to int, Boolean to bit, DateTime to
				// datetime, TimeSpan to time, Double to decimal(36,18), and all others to
				// nvarchar(MAX) with the database collation.
				for ( int j = 0; j < dataTable.Columns.Count; j++ )
				{
					sql += " [" + dataTable.Columns[j].ColumnName + "] ";

					if ( dataTable.Columns[j].DataType == typeof( System.Int32 ) )
					{
						sql += " int ";
					}
					else if ( dataTable.Columns[j].DataType == typeof( System.Boolean ) )
					{
						sql += " bit ";
					}
					else if ( dataTable.Columns[j].DataType == typeof( System.DateTime ) )
					{
						sql += " datetime ";
					}
					else if ( dataTable.Columns[j].DataType == typeof( System.TimeSpan ) )
					{
						sql += " time ";
					}
					else if ( dataTable.Columns[j].DataType == typeof( System.Double ) )
					{
						sql += " decimal(36,18) ";
					}
					else if ( dataTable.Columns[j].DataType == typeof( System.String ) )
					{
						sql += string.Format( " nvarchar(MAX) {0} ", collation );
					}
					else
					{
						sql += string.Format( " nvarchar(MAX) {0} ", collation );
					}

					if ( dataTable.Columns[j].AutoIncrement )
					{
						sql += " IDENTITY(" + dataTable.Columns[j].AutoIncrementSeed.ToString() + "," + dataTable.Columns[j].AutoIncrementStep.ToString() + ") ";
					}

					if ( !dataTable.Columns[j].AllowDBNull )
					{
						sql += " NOT NULL ";
					}

					sql += ",";
				}

				// Drops the trailing comma and closes the column list.
				sql = sql.Substring( 0, sql.Length - 1 ) + ")";

				using ( var cmd = conn.CreateCommand() )
				{
					cmd.CommandText = sql;
					cmd.ExecuteNonQuery();
					// Without column mappings the bulk copy maps by position, which lines up
					// because the temp table was built from dataTable's columns in order.
					SqlBulkCopyOptions options = SqlBulkCopyOptions.TableLock | SqlBulkCopyOptions.FireTriggers | SqlBulkCopyOptions.UseInternalTransaction;
					SqlBulkCopy bulkCopy = new SqlBulkCopy( conn, options, null );
					bulkCopy.DestinationTableName = tempName;
					bulkCopy.WriteToServer( dataTable );

					// The identity column is added after the copy so it is not part of the
					// positional mapping. Adding it numbers the existing rows 1, 2, 3 and so on,
					// giving each row a key for the update.
					cmd.CommandText = String.Format( "ALTER TABLE [{0}] add [{1}] int not null identity(1,1)", tempName, "id_temp" );
					cmd.ExecuteNonQuery();

					string duplicatedJoinString = string.Empty;
					// Each entry pairs a column of the real table (key) with the matching temp
					// column (value). A key named station is matched by looking up station ids
					// whose name equals the temp value; other keys are compared for equality.
					foreach ( KeyValuePair<string, string> pkField in pkfieldNamesAndAlias )
					{
						//if we are dealing with a "station" table, check the "name" field against the station column name.
						if ( pkField.Key.Equals( "station", StringComparison.OrdinalIgnoreCase ) )
						{
							duplicatedJoinString += "["
								+ dataTable.TableName + "].[" + pkField.Key + "] in (Select id from station where name = ["
								+ tempName + "].[" + pkField.Value + "]) AND";
							continue;
						}

						duplicatedJoinString += "["
								+ dataTable.TableName + "].[" + pkField.Key + "] = ["
								+ tempName + "].[" + pkField.Value + "] AND";
					}
					// TrimEnd removes trailing A, N and D characters, and the closing bracket
					// before the final AND stops it, so only that AND goes.
					duplicatedJoinString = duplicatedJoinString.TrimEnd( "AND".ToCharArray() );

					string sql2 = String.Format( "SELECT {0} from {1}, {2} where {3}", "id_temp", dataTable.TableName, tempName, duplicatedJoinString );
					// With table x, key id and alias code, this becomes UPDATE [#temp_x] set [dup]
					// = 1 where id_temp in (SELECT id_temp from x, #temp_x where [x].[id] =
					// [#temp_x].[code]).
					cmd.CommandText = String.Format( "UPDATE [{0}] set [{1}] = 1 where {2} in ({3})", tempName, duplicatedColumnName, "id_temp", sql2 );
					// A timeout of 0 lets the update run without a time limit.
					cmd.CommandTimeout = 0;
					cmd.ExecuteNonQuery();

					cmd.CommandText = string.Format( "Select * from [{0}]", tempName );
					using ( SqlDataReader reader = cmd.ExecuteReader() )
					{
						// When there are rows, dataTable's rows are replaced by the temp table's
						// contents, including the duplicate flags, and the helper id_temp column
						// is removed again.
						if ( reader.HasRows )
						{
							dataTable.Rows.Clear();
							dataTable.Load( reader );
							dataTable.Columns.Remove( "id_temp" );
						}
						else
						{
							//we might have added the duplicated column previously. If so, it will be empty
							if ( !dataTable.Columns.Contains( duplicatedColumnName ) )
							{
								var c = new DataColumn( duplicatedColumnName, typeof( bool ) );
								c.DefaultValue = false;
								dataTable.Columns.Add( c );
							}
						}
					}
				}
				conn.Close();
			}
		}

		/// <summary>
		/// OBJECT_ID with type V finds only views; the batch returns the text true or false, which
		/// Convert.ToBoolean parses.
		/// </summary>
		public override bool ContainsDatabaseView( string viewName )
		{
			Sql = "IF OBJECT_ID(@viewName, 'V') IS NOT NULL SELECT 'true' ELSE SELECT 'false'";
			AddParameter( "@viewName", viewName );
			return Convert.ToBoolean( ExecuteScalar() );
		}

		// Uses sqlBulkCopy type for adding data to the database
		protected override void BulkInsertBase( Table table, DataTable data, bool useIds )
		{
			try
			{
				// Null or empty data inserts nothing.
				if ( data == null || data.Rows.Count <= 0 )
				{
					return;
				}

				// Works on a copy so the caller's table keeps its column types while time columns
				// are converted below.
				DataTable sourceData = data.Copy();
				// The empty query result supplies the destination's column types.
				DataTable destinationData = GetEmptyTable( table.Name );

				// Create the SqlBulkCopyOptions value
				SqlBulkCopyOptions useOptions = SqlBulkCopyOptions.CheckConstraints | SqlBulkCopyOptions.FireTriggers | SqlBulkCopyOptions.KeepNulls;
				// CheckConstraints and FireTriggers make the bulk copy enforce constraints and run
				// insert triggers like ordinary inserts, and KeepNulls stores nulls instead of
				// applying column defaults. KeepIdentity additionally writes the identity values
				// from data instead of letting the server assign them.
				if ( useIds )
				{
					useOptions = useOptions | SqlBulkCopyOptions.KeepIdentity;
				}

				// Setup the SqlBulkCopy, using the the current connection and the passed in options
				using ( SqlBulkCopy bulkCopy = new SqlBulkCopy( m_connection, useOptions, m_transaction ) )
				{
					// The bulk copy runs on the shared connection, inside any open transaction,
					// with the shared command's timeout.
					bulkCopy.BulkCopyTimeout = m_command.CommandTimeout;
					// Change the column types to match src -> dest
					foreach ( DataColumn col in destinationData.Columns )
					{
						// A DateTime source column feeding a time destination is converted to
						// TimeSpan, keeping only the time of day.
						if ( col.DataType == typeof( TimeSpan ) && sourceData.Columns.Contains( col.ColumnName ) && sourceData.Columns[col.ColumnName].DataType == typeof( DateTime ) )
						{
							ChangeColumnDataType( sourceData, col.ColumnName, typeof( TimeSpan ) );
						}
					}

					foreach ( DataColumn col in sourceData.Columns )
					{
						// Each source column is mapped to the name of the template field it
						// resolves to, which becomes the destination column.
						string destinationName = table.GetFieldByName( col.ColumnName ).Name;

						// Add the column to the column mappings.
						bulkCopy.ColumnMappings.Add( col.ColumnName, destinationName );
					}

					// Overwrite the Table name with the destination table
					bulkCopy.DestinationTableName = table.Name;

					// Write the source table to the DB table
					bulkCopy.WriteToServer( sourceData );
				}
			}
			catch ( SqlException ex )
			{
				// Bulk copy timeouts are recognised by their message text and turned into
				// QueryTimeoutException; other SQL errors are rethrown.
				if ( ex.Message.StartsWith( "Timeout expired" ) )
				{
					throw new QueryTimeoutException( "The query failed to complete in the allotted time.", ex );
				}
				else
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Change datatype of a table column by creating a new column of the new type
		/// the moving data over from the old to new
		/// </summary>
		/// <param name="table">the table object to work with</param>
		/// <param name="columnname">the name of the column to change</param>
		/// <param name="newtype">the new data type for the column</param>
		/// <returns>a boolean flag 'true' succeeds, otherwise 'false'</returns>
		public static bool ChangeColumnDataType( DataTable table, string columnname, Type newtype )
		{
			if ( !table.Columns.Contains( columnname ) )
			{
				return false; // Cannot find the column
			}

			// Cache the column object
			DataColumn curcolumn = table.Columns[columnname];

			// no need to change if they are the same type
			if ( curcolumn.DataType == newtype )
			{
				return true;
			}

			try
			{
				// Create a temporary column of the new type
				DataColumn newcolumn = new DataColumn( "temp", newtype );
				// The column is named temp while both columns exist; if the table already has a
				// column called temp, Add throws and the method returns false.
				table.Columns.Add( newcolumn ); // Add it to the table

				// Go thru all rows in table and copy data (with conversion) from old column to the new
				foreach ( DataRow row in table.Rows )
				{
					// A value that fails to convert leaves the new cell at DBNull and the loop
					// goes on, so the method can return true with those cells empty.
					try
					{
						// Change to newtype from timedate to timespan can't be converted the correct way, needs a little help
						if ( ( curcolumn.DataType == typeof( System.DateTime ) ) && ( newtype == typeof( System.TimeSpan ) ) )
						{
							// For example, a DateTime at 13:45:00 becomes the TimeSpan 13:45:00,
							// and the date part is dropped.
							row["temp"] = ((DateTime)row[curcolumn]).TimeOfDay;
						}
						else
						{
							row["temp"] = Convert.ChangeType( row[columnname], newtype );
						}
					}
					catch
					{
						// Do Nothing
					}
				}

				// Save the old column Ordinal
				int ordinal = curcolumn.Ordinal;

				// Remove the old column
				table.Columns.Remove( columnname );
				// Finally, rename the NEW column with the old column name
				newcolumn.ColumnName = columnname;
				// And set the new column order
				newcolumn.SetOrdinal( ordinal );
			}
			catch ( Exception )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads the instance's BackupDirectory registry value through xp_instance_regread; the
		/// second column of the result row holds the folder. No row gives an empty string.
		/// </summary>
		private static string GetDefaultSQLBackupFolder(string serverConnectionString)
		{
			using (SqlConnection connection = new SqlConnection(serverConnectionString))
			{
				connection.Open();

				SqlCommand command = connection.CreateCommand();
				command.CommandText = "EXEC  master.dbo.xp_instance_regread  N'HKEY_LOCAL_MACHINE', N'Software\\Microsoft\\MSSQLServer\\MSSQLServer',N'BackupDirectory'";
				Logger.LogVerbose("GetDefaultSQLBackupFolder command: " + command.CommandText);
				using ( SqlDataReader reader = command.ExecuteReader() )
				{
					reader.Read();
					if ( reader.HasRows == false )
					{
						return string.Empty;
					}
					string result = reader.GetString( 1 );
					Logger.LogVerbose( "Default backup folder: " + result );
					return result;
				}
			}
		}

		/// <summary>
		/// Finds the default constraint attached to the field's column by joining default
		/// constraints to the column that references them, filtering on table and column name only.
		/// Returns the first name, or an empty string when the column has no default.
		/// </summary>
		private string GetFieldDefaultConstraintName( Field field )
		{
			string constraintString = "constraint_name";
			DataTable constraints = null;
			Sql = string.Format( 
				"select c.name as [{0}], col.name as [table name] from sys.default_constraints c "
					+ " inner join sys.columns col on col.default_object_id = c.object_id "
					+ " inner join sys.objects o "
					+ " on o.object_id = c.parent_object_id "
					+ " inner join sys.schemas s on s.schema_id = o.schema_id "
					+ " where o.name = @tableName and col.name = @fieldName ", 
				constraintString );
			AddParameter( "@tableName", field.Table.Name );
			AddParameter( "@fieldName", field.Name );

			constraints = ExecuteDataTable();
			if ( constraints != null && constraints.Rows.Count > 0 )
			{
				return constraints.Rows[0][constraintString].ToString();
			}

			return string.Empty;
		}

		/// <summary>
		/// Adds every user table and then every user view of the schema to the template in name
		/// order; is_ms_shipped = 0 leaves out system-supplied objects.
		/// </summary>
		private void AddTables( ITemplate template, int schemaId )
		{
			SqlDataAdapter adpt = new SqlDataAdapter();
			SqlCommand comm = m_connection.CreateCommand();
			if ( m_transaction != null )
			{
				comm.Transaction = m_transaction;
			}
			comm.CommandText = string.Format( "select name as [{0}], object_id as [{1}] from sys.tables where schema_id = {2} AND is_ms_shipped = 0 order by name",
				TableColumns.TableName, TableColumns.TableId, schemaId );
			adpt.SelectCommand = comm;
			DataSet ds = new DataSet();
			adpt.Fill( ds );
			foreach ( DataTable tbl in ds.Tables )
			{
				foreach ( DataRow row in tbl.Rows )
				{
					template.AddNewTable( row[TableColumns.TableName].ToString() );
				}
			}

			//views
			comm.CommandText = string.Format( "select name as [{0}], object_id as [{1}] from sys.views where schema_id = {2} AND is_ms_shipped = 0 order by name",
				TableColumns.TableName, TableColumns.TableId, schemaId );
			adpt.SelectCommand = comm;
			ds =  new DataSet();
			adpt.Fill( ds );
			foreach ( DataTable tbl in ds.Tables )
			{
				foreach ( DataRow row in tbl.Rows )
				{
					template.AddNewView( row[TableColumns.TableName].ToString() );
				}
			}

		}

		/// <summary>
		/// Reads one row per column of user tables in the schema. sys.columns supplies nullability,
		/// system type id, byte length and identity, and INFORMATION_SCHEMA.COLUMNS supplies the
		/// default text and type name. Views get no fields here, since only type U tables are
		/// selected.
		/// </summary>
		private void AddFields( ITemplate template, int schemaId )
		{
			SqlDataAdapter adpt = new SqlDataAdapter();
			SqlCommand comm = m_connection.CreateCommand();
			if ( m_transaction != null )
			{
				comm.Transaction = m_transaction;
			}
			DataSet ds = new DataSet();

			comm.CommandText = "select\r\n" +
			"			sys.tables.name AS " + FieldColumns.TableName + ",\r\n" +
			"			sys.columns.name AS " + FieldColumns.ColumnName + ",\r\n" +
			"			sys.columns.is_nullable AS " + FieldColumns.IsNullable + ",\r\n" +
			"			sys.columns.system_type_id AS " + FieldColumns.DataType + ",\r\n" +
			"			sys.columns.max_length AS " + FieldColumns.Size + ",\r\n" +
			"			sys.columns.is_identity AS " + FieldColumns.IsIdentity + ",\r\n" +
			"			S.COLUMN_DEFAULT AS " + FieldColumns.DefaultValue + ",\r\n" +
			"            S.DATA_TYPE AS " + FieldColumns.DataTypeName + "\r\n" +
			"			FROM sys.columns, sys.tables, sys.schemas, INFORMATION_SCHEMA.COLUMNS as S\r\n" +
			"			WHERE\r\n" +
			"			sys.tables.object_id = sys.columns.object_id AND\r\n" +
			"			sys.tables.schema_id = sys.schemas.schema_id AND\r\n" +
			"			sys.schemas.name = S.TABLE_SCHEMA AND\r\n" +
			"			(S.COLUMN_NAME = sys.columns.name AND S.TABLE_NAME = sys.tables.name) AND\r\n" +
			"			sys.tables.type = 'U' AND sys.schemas.schema_id = " + schemaId.ToString();
			adpt.SelectCommand = comm;
			adpt.Fill( ds );
			foreach ( DataTable tbl in ds.Tables )
			{
				foreach ( DataRow row in tbl.Rows )
				{
					// Rows for tables the template does not know are skipped.
					Table t = template.GetTableOrViewByName( row[FieldColumns.TableName].ToString() );
					if ( t != null )
					{
						int type = Convert.ToInt32( row[FieldColumns.DataType] );
						// System type id 189 is skipped, so such columns never appear in the
						// template.
						if ( type == 189 )
						{
							continue;
						}

						string typeName = row[FieldColumns.DataTypeName].ToString();

						Field f = t.AddNewField( row[FieldColumns.ColumnName].ToString(), ConvertToDataType( type, typeName, 0 ) );
						// Non-comparable types are flagged so DeleteData either leaves them out of
						// equality tests or casts them.
						if ( TypeIsComparable(type)== false )
						{
							f.Comparable = false;
						}

						// The bit columns arrive as booleans whose text is True or False.
						f.Identity = (row[FieldColumns.IsIdentity].ToString()=="True"?1:0) != 0;
						f.Nullable = (row[FieldColumns.IsNullable].ToString()=="True"?1:0) != 0;
						f.DefaultValue = CleanDefaultValue( f.DataType, row[FieldColumns.DefaultValue].ToString() );
						// Size is converted from the catalog's byte length by GetFieldSize.
						f.Size = GetFieldSize( type, Convert.ToInt32( row[FieldColumns.Size].ToString() ) );
					}
				}
			}
		}

		/// <summary>
		/// Strips the parentheses SQL Server wraps around stored defaults. Blank values and date or
		/// time defaults are returned unchanged, so (getdate()) stays as is. For strings the
		/// leading parentheses are counted and the same number of characters removed from each end:
		/// ('abc') gives 'abc' with its quotes. Other types have all parentheses and single quotes
		/// trimmed from both ends: ((0)) gives 0.
		/// </summary>
		private static string CleanDefaultValue( DataType dataType, string rawValue )
		{
			if ( string.IsNullOrWhiteSpace( rawValue ) || dataType.IsDateAndOrTime() )
			{
				// Native data type
				return rawValue;
			}
			else if ( dataType == DataType.String )
			{
				// NVarchar -> double the number of parenthesis at the beginning and end of string
				// Trim fields: (, ) and '
				for ( int index = 0; index < (rawValue.Length / 2) + 1; index++ )
				{
					if ( rawValue[index] != '(' )
					{
						return rawValue.Substring( index, rawValue.Length - ( index * 2 ) );
					}
				}

				// Reached only when the scanned part is all opening parentheses, such as ((, and
				// the value is then returned whole.
				return rawValue;
			}
			else
			{
				// fields: (, ) and ' don't (but should) come with some native types
				return rawValue.Trim( new char[] { '(', ')', '\'' } );
			}
		}

		/// <summary>
		/// Turns sys.columns.max_length, a byte count, into the size the template uses. image and
		/// ntext give 0. nvarchar and nchar lengths are halved because each character takes two
		/// bytes, so nvarchar(50) with 100 bytes gives 50. nvarchar(max) reports -1, which integer
		/// division turns into 0, and ConvertDataType maps 0 back to nvarchar(MAX). Other types
		/// keep the byte length, for example -1 for varbinary(max).
		/// </summary>
		private int GetFieldSize( int fieldType, int defaultSize )
		{
			switch (fieldType)
			{
				case 34:
				case 99:
					return 0;
				case 231:
				case 239:
					return defaultSize / 2;
				default:
					return defaultSize;
			}
		}

		/// <summary>
		/// Reads every column pair of every foreign key between two dbo tables, ordered by child
		/// and then parent table name. Consecutive rows with the same constraint name form one key,
		/// so a composite key gets several reference field pairs. When the name changes, the key
		/// built so far is added to its child table and a new one is started, switching tables if
		/// needed. The last key is added after the loop, and cascade flags come from
		/// OBJECTPROPERTY, where 1 means cascade.
		/// </summary>
		private void AddForeignKeys( ITemplate template )
		{
			SqlDataAdapter adpt = new SqlDataAdapter();
			SqlCommand comm = m_connection.CreateCommand();
			if ( m_transaction != null )
			{
				comm.Transaction = m_transaction;
			}
			DataSet ds = new DataSet();

			comm.CommandText = 
				"SELECT \r\n" +     
				"			object_name(fkeyid) Child_Table,      \r\n" +    
				"			object_name(rkeyid) Parent_Table,      \r\n" +    
				"			object_name(constid) ForeignKey_Name,      \r\n" +    
				"			c1.name Child_FK_Key_Column,      \r\n" +    
				"			c2.name Parent_Ref_Key_Column,    \r\n" +    
				"			Update_Rule = OBJECTPROPERTY(constid,'CnstIsUpdateCascade'),\r\n" +
				"			Delete_Rule = OBJECTPROPERTY(constid,'CnstIsDeleteCascade')\r\n" +
				"			FROM      \r\n" +    
				"			sys.sysforeignkeys s      \r\n" +    
				"			Inner join sys.syscolumns c1      \r\n" +    
				"			on ( s.fkeyid = c1.id And s.fkey = c1.colid )      \r\n" +    
				"			Inner join syscolumns c2      \r\n" +    
				"			on ( s.rkeyid = c2.id And s.rkey = c2.colid )     \r\n" +    
				"			where OBJECT_SCHEMA_NAME(s.fkeyid) = 'dbo' AND OBJECT_SCHEMA_NAME(s.rkeyid) = 'dbo'\r\n" +
				"			order by object_name(fkeyid), object_name(rkeyid)";
									
	adpt.SelectCommand = comm;
			adpt.Fill( ds );
			Table parent = null, child = null;
			Field fromField = null, toField = null;
			string foreignKeyName = "";
			ForeignKey fk = null;
			foreach ( DataTable tbl in ds.Tables )
			{
				if ( tbl.Rows.Count == 0 )				//Strange scenario where we come here but no tables are set
				{
					continue;
				}
				// Only foreign keys between dbo tables are read, so parent and child are tables
				// of the template.
				parent = template.GetTableByName( tbl.Rows[0]["Parent_Table"].ToString() );
				child = template.GetTableByName( tbl.Rows[0]["Child_Table"].ToString() );

				//Create new foreign key object
				fk = new ForeignKey( child, parent );
				fk.CascadeOnDelete = ( tbl.Rows[0]["Delete_Rule"].ToString() == "1" ? 1 : 0) != 0;
				fk.CascadeOnUpdate = ( tbl.Rows[0]["Update_Rule"].ToString() == "1" ? 1 : 0) != 0;
				foreignKeyName = tbl.Rows[0]["ForeignKey_Name"].ToString();
				fk.ForeignKeyName = foreignKeyName;

				//Itterate rows
				foreach ( DataRow row in tbl.Rows )
				{
					//If moved to next foreign key name 
					if ( !row["ForeignKey_Name"].ToString().Equals( foreignKeyName ) )
					{
						//Save the active foreign key object to the table record, reset foreign key name varaible
						child.AddForeignKey( fk );
						foreignKeyName = row["ForeignKey_Name"].ToString();

						//Check if we need to switch the tables we are working with. Only happens in a database with
						//multiple tables that have foreign keys to each other
						if ( !row["Parent_Table"].ToString().Equals( parent.Name ) )
						{
							parent = template.GetTableByName( row["Parent_Table"].ToString() );
						}
						if ( !row["Child_Table"].ToString().Equals( child.Name ) )
						{
							child = template.GetTableByName( row["Child_Table"].ToString() );
						}

						//Create new foreign key object
						fk = new ForeignKey( child, parent );
						fk.CascadeOnDelete = ( row["Delete_Rule"].ToString() == "1" ? 1 : 0) != 0;
						fk.CascadeOnUpdate = ( row["Update_Rule"].ToString() == "1" ? 1 : 0) != 0;
						fk.ForeignKeyName = foreignKeyName;
					}

					toField = parent.GetFieldByName( row["Parent_Ref_Key_Column"].ToString() );
					fromField = child.GetFieldByName( row["Child_FK_Key_Column"].ToString() );
					
					// fromField is the child's referencing column and toField the parent's
					// referenced column.
					fk.AddReferenceFields( fromField, toField );
				}
				child.AddForeignKey( fk );
			}
		}

		/// <summary>
		/// Reads primary-key columns ordered by table name and collects them per table. When the
		/// table name changes, the columns gathered so far become the previous table's primary key.
		/// Tables not found in the template are skipped, and the final table's key is set after the
		/// loop.
		/// </summary>
		private void AddPrimaryKeys( ITemplate template )
		{
			SqlDataAdapter adpt = new SqlDataAdapter();
			SqlCommand comm = m_connection.CreateCommand();
			if ( m_transaction != null )
			{
				comm.Transaction = m_transaction;
			}
			DataSet ds = new DataSet();

			comm.CommandText =
				"select \r\n" +
				"			TC.TABLE_NAME,\r\n" +
				"			CU.COLUMN_NAME,\r\n" +
				"			TC.CONSTRAINT_NAME\r\n" +
				"			 from INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE CU, INFORMATION_SCHEMA.TABLE_CONSTRAINTS TC\r\n" +
				"			 where CU.CONSTRAINT_NAME = TC.CONSTRAINT_NAME AND TC.CONSTRAINT_TYPE='PRIMARY KEY'\r\n" +
				"			order by TC.TABLE_NAME";
			adpt.SelectCommand = comm;
			adpt.Fill( ds );
			Table t = null;
			List<Field> colList = new List<Field>();
			foreach ( DataTable tbl in ds.Tables )
			{
				if ( tbl.Rows.Count == 0 )
				{
					continue;
				}

				foreach ( DataRow row in tbl.Rows )
				{
					string newTable = row["TABLE_NAME"].ToString();
					if ( t == null || !t.Name.Equals( newTable ) )
					{ // new table
						if ( t != null && colList.Count > 0 )
						{
							t.SetPrimaryKey( colList.ToArray() );
							colList.Clear();
						}
						t = template.GetTableByName( row["TABLE_NAME"].ToString() );
					}
					if ( t != null )
					{
						// Set on each row; every row of one table carries the same constraint
						// name.
						t.PrimaryKeyName = row["CONSTRAINT_NAME"] == null ? string.Empty : row["CONSTRAINT_NAME"].ToString();
						colList.Add( t.GetFieldByName( row["COLUMN_NAME"].ToString() ) );
					}
				}
			}
			if ( colList.Count > 0 )
			{
				t.SetPrimaryKey( colList.ToArray() );
			}
		}

		/// <summary>
		/// Reads the columns of dbo unique constraints ordered by constraint name and groups
		/// consecutive rows with the same name into one UniqueKey. Each finished key is added to
		/// its table when the name changes, and the last one after the loop.
		/// </summary>
		private void AddUniqueKeys( ITemplate template )
		{
			SqlDataAdapter adpt = new SqlDataAdapter();
			SqlCommand comm = m_connection.CreateCommand();
			if ( m_transaction != null )
			{
				comm.Transaction = m_transaction;
			}
			DataSet ds = new DataSet();

			comm.CommandText =
				"select \r\n" +
				"			TC.TABLE_NAME,\r\n" +
				"			CU.COLUMN_NAME,\r\n" +
				"			TC.Constraint_name\r\n" +
				"			 from INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE CU, INFORMATION_SCHEMA.TABLE_CONSTRAINTS TC\r\n" +
				"			 where CU.CONSTRAINT_NAME = TC.CONSTRAINT_NAME AND TC.CONSTRAINT_TYPE='UNIQUE' AND TC.TABLE_SCHEMA = 'dbo'\r\n" +
				"			order by TC.Constraint_name";

			adpt.SelectCommand = comm;
			adpt.Fill( ds );
			Table t = null;
			Field f = null;
			UniqueKey uk = null;
			string name = "";
			foreach ( DataTable tbl in ds.Tables )
			{
				if ( tbl.Rows.Count == 0 )
				{ // if there are no unique keys in the database
					continue;
				}
				t = template.GetTableByName( tbl.Rows[0]["TABLE_NAME"].ToString() );
				uk = new UniqueKey( t );
				name = tbl.Rows[0]["Constraint_name"].ToString();
				uk.Name = name;
				foreach ( DataRow row in tbl.Rows )
				{
					if ( !row["Constraint_name"].ToString().Equals( name ) )
					{ //if new constraint name
						name = row["Constraint_name"].ToString();
						t.AddUniqueKey( uk );
						if ( !row["TABLE_NAME"].ToString().Equals( t.Name ) )
						{ //if new table
							t = template.GetTableByName( row["TABLE_NAME"].ToString() );
						}
						uk = new UniqueKey( t ) { Name = name };
					}
					f = t.GetFieldByName( row["COLUMN_NAME"].ToString() );
					uk.AddField( f );
				}
				t.AddUniqueKey( uk );
			}

		}

		/// <summary>
		/// Maps a sys.columns system type id to a DataType, with each id commented by its SQL type
		/// name. Decimal and numeric become Double, several date and time types collapse to
		/// DateTime, id 240 is split into geography and geometry by type name, and any id not
		/// listed becomes Binary.
		/// </summary>
		private DataType ConvertToDataType( int typeID, string dataTypeName, int size = 0 )
		{
			switch ( typeID )
			{
				case 127:   //bigint
					return DataType.BigInteger;
				case 165:   //varbinary
				case 173:   //binary
					return DataType.Binary;
				case 104:   //bit
					return DataType.Boolean;
				case 48:    //tinyint
					return DataType.Byte;
				case 40:    //date
					return DataType.Date;
				case 42:    //datetime2
				case 58:    //smalldatetime
				case 61:    //datetime
					return DataType.DateTime;
				case 62:    //float
				case 106:   //decimal (numeric)
				case 108:   //numeric
					return DataType.Double;
				case 34:    //image
					return DataType.Image;
				case 56:    //int
					return DataType.Integer;
				case 59:    //real
					return DataType.Single;
				case 52:    //smallint
					return DataType.SmallInteger;
				case 35:    //text
				case 99:    //ntext
				case 167:   //varchar
				case 175:   //char
				case 231:   //nvarchar
				case 239:   //nchar
					return DataType.String;
				case 41:    //time
					return DataType.Time;
				case 240:   //Geography and Geometry
					if ( dataTypeName.Equals( "geography" ) )
					{
						return DataType.Geography;
					}
					else
					{
						return DataType.Geometry;
					}
				default:
					return DataType.Binary;
			}
		}

		/// <summary>
		/// The types listed here cannot be compared with = in SQL Server, so AddFields sets
		/// Comparable to false on their fields.
		/// </summary>
		private bool TypeIsComparable(int typeID)
		{
			switch ( typeID )
			{
				case 34://Image
				case 35://Text
				case 99://nText
				case 240://Geography and Geometry
					return false;
				default:
					return true;
			}
		}

		/// <summary>
		/// Column aliases shared by the AddFields query and the code reading its rows; changing a
		/// value changes both sides together.
		/// </summary>
		public class FieldColumns
		{
			public static string TableName = "TableName";
			public static string ColumnName = "ColumnName";
			public static string DataType = "DataType";
			public static string TypeName = "TypeName";
			public static string IsNullable = "IsNullable";
			public static string IsIdentity = "IsIdentity";
			public static string IsPrimaryKey = "IsPrimaryKey";
			public static string IsUnique = "IsUnique";
			public static string ForeignKey = "ForeignKey";
			public static string DefaultValue = "DefaultValue";
			public static string DataTypeName = "DataTypeName";
			public static string Size = "Size";
		}

		/// <summary>
		/// Aliases used by the table and view queries in AddTables.
		/// </summary>
		public class TableColumns
		{
			public static string TableName = "TableName";
			public static string TableId = "TableId";
		}
	}
}
