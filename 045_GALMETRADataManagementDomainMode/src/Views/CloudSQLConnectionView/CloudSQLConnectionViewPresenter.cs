/*
 * Validates connection fields, assembles SQL Server connection strings for the view and opens a
 * trial connection. Build problems come back inside a result struct rather than as exceptions, so
 * the view can show them as it rebuilds on each field change. The connection test, by contrast,
 * throws on failure and leaves reporting to the caller.
 */
namespace GALMETRA.DataManagement.DomainModel.Views.CloudSQLConnectionView
{
    using System.Data.SqlClient;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Success is derived from ErrorMessage: null or empty means success, and failed results carry
    /// an empty ConnectionString.
    /// </summary>
    public readonly struct BuildConnectionStringResult
    {
        public string ConnectionString { get; }
        public string ErrorMessage { get; }
        public bool Success => string.IsNullOrEmpty(ErrorMessage);
        public BuildConnectionStringResult(string connectionString, string errorMessage)
        {
            ConnectionString = connectionString;
            ErrorMessage = errorMessage;
        }
    }
    public class CloudSQLConnectionViewPresenter
    {
        private CloudSQLConnectionView m_view;
        public CloudSQLConnectionViewPresenter(CloudSQLConnectionView view)
        {
            this.m_view = view;
        }
        /// <summary>
        /// Checks run in order, and the first failure is returned. The port is parsed only to
        /// confirm it is an integer; the original port text goes into the data source.
        /// </summary>
        public BuildConnectionStringResult TryBuildConnectionStringFromComponents(string serverName, string portNumber, string databaseName, string userName, string password, bool redactPassword)
        {
            if (string.IsNullOrWhiteSpace(serverName))
            {
                return new BuildConnectionStringResult(string.Empty, Properties.Resources.ServerNameCannotBeEmpty);
            }
            if (string.IsNullOrWhiteSpace(portNumber) || !int.TryParse(portNumber, out int portNumberValue))
            {
                return new BuildConnectionStringResult(string.Empty, Properties.Resources.PortMustBeANumber);
            }
            if (string.IsNullOrWhiteSpace(databaseName))
            {
                return new BuildConnectionStringResult(string.Empty, Properties.Resources.DatabaseNameCannotBeEmpty);
            }
            bool isUserNameProvided = !string.IsNullOrWhiteSpace(userName);
            bool isPasswordProvided = !string.IsNullOrWhiteSpace(password);
            // Exactly one of the two given is an error. Neither given selects integrated security,
            // and both given select SQL login. For example, user "app" with an empty password
            // fails here.
            if (isUserNameProvided ^ isPasswordProvided)
            {
                return new BuildConnectionStringResult(string.Empty, Properties.Resources.UsernameAndPasswordMustBeProvidedTogether);
            }
            SqlConnectionStringBuilder sqlConnectionStringBuilder = new SqlConnectionStringBuilder()
            {
                DataSource = GetDataSourceString(serverName, portNumber),
                InitialCatalog = databaseName,
                IntegratedSecurity = !(isUserNameProvided && isPasswordProvided)
            };
            if (!sqlConnectionStringBuilder.IntegratedSecurity)
            {
                sqlConnectionStringBuilder.UserID = userName;
                // The masked form replaces the password with a fixed run of asterisks, so the
                // display never shows the real value.
                sqlConnectionStringBuilder.Password = redactPassword ? "********" : password;
            }
            return new BuildConnectionStringResult(sqlConnectionStringBuilder.ConnectionString, null);
        }
        /// <summary>
        /// Joins server and port with a comma, for example "sqlhost" and "1433" give
        /// "sqlhost,1433"; no validation happens here.
        /// </summary>
        public string GetDataSourceString(string serverName, string portNumber)
        {
            return serverName + "," + portNumber;
        }
        /// <summary>
        /// Rewrites a copy of the string to use the master catalog and the given timeout (5 seconds
        /// by default). Open throws if the server or login fails, and disposal closes the
        /// connection on success.
        /// </summary>
        public void TestSQLServerConnection(string connectionString, int timeoutSeconds = 5)
        {
            SqlConnectionStringBuilder sqlConnectionStringBuilder = new SqlConnectionStringBuilder(connectionString);
            sqlConnectionStringBuilder.InitialCatalog = "master";
            sqlConnectionStringBuilder.ConnectTimeout = timeoutSeconds;
            using (var connection = new SqlConnection(sqlConnectionStringBuilder.ConnectionString))
            {
                connection.Open();
            }
        }
    }
}
