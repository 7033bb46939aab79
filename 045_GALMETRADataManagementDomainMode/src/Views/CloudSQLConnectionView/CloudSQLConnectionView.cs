/*
 * Hosts a control for entering SQL Server connection details in one of two modes, chosen by the
 * edit-full-string checkbox: separate fields (server, port, database, user name, password) or one
 * hand-edited connection string. In field mode, every field's TextChanged runs
 * OnComponentsChanged, which asks the presenter to build the string twice: once with the real
 * password, kept in m_connectionString, and once with it masked, shown in the string editor. In
 * string mode the fields are disabled, and the typed text is parsed back into the same cached
 * fields. Those cached values back the IDataSourceView properties, and the test button passes the
 * current string to the presenter to open a connection.
 */
namespace GALMETRA.DataManagement.DomainModel.Views.CloudSQLConnectionView
{
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinEditors;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Windows.Forms;
    using GALMETRA.Common;

    public partial class CloudSQLConnectionView : UserControl, IDataSourceView
    {
        /// <summary>
        /// Built in the constructor; validates and assembles connection strings and runs the
        /// connection test.
        /// </summary>
        private readonly CloudSQLConnectionViewPresenter m_presenter;
        /// <summary>
        /// These cached values are written by whichever mode is active; m_connectionString holds
        /// the unmasked string even while the editor shows a masked copy.
        /// </summary>
        private string m_dataSource = string.Empty;
        private string m_database = string.Empty;
        private string m_userName = string.Empty;
        private string m_password = string.Empty;
        private string m_connectionString = string.Empty;
        /// <summary>
        /// This list is bound as the combo box's data source, so index 0 selected in
        /// InitializeComponentsFormat is its only entry.
        /// </summary>
        private readonly List<string> m_authenticationTypes = new List<string> { "SQL Server Authentication" };

        public CloudSQLConnectionView()
        {
            // InitializeComponent must run first because the steps after it touch the controls;
            // ApplyStringEditMode then applies the starting checkbox state so the editors and
            // cached values agree from the start.
            InitializeComponent();
            this.m_presenter = new CloudSQLConnectionViewPresenter(this);
            InitializeComponentsFormat();
            ApplyStringEditMode();
        }
        /// <summary>
        /// Fills the cached values from the string editor's text. Empty text clears every cached
        /// value and fails. If SqlConnectionStringBuilder rejects the text with an
        /// ArgumentException, the cached values keep their old contents and its message is
        /// returned. For example, "Server=sqlhost,1433;Database=Sales;User ID=app;Password=pw"
        /// yields m_dataSource "sqlhost,1433", m_database "Sales" and m_userName "app".
        /// m_connectionString keeps the trimmed text as typed, not the builder's normalised form.
        /// </summary>
        private bool TryParseConnectionStringComponentsFromManualEditingField(out string errorMessage)
        {
            var str = ultraTextEditor_FullConnectionString.Text.Trim() ?? string.Empty;
            if (string.IsNullOrEmpty(str))
            {
                m_dataSource = string.Empty;
                m_database = string.Empty;
                m_userName = string.Empty;
                m_password = string.Empty;
                m_connectionString = string.Empty;
                errorMessage = "Connection string cannot be empty";
                return false;
            }
            try
            {
                var builder = new SqlConnectionStringBuilder(str);
                m_dataSource = builder.DataSource?.Trim() ?? string.Empty;
                m_database = builder.InitialCatalog?.Trim() ?? string.Empty;
                // With integrated security no credentials are kept, even if the text also names a
                // user.
                if (builder.IntegratedSecurity)
                {
                    m_userName = string.Empty;
                    m_password = string.Empty;
                }
                else
                {
                    m_userName = builder.UserID?.Trim() ?? string.Empty;
                    m_password = builder.Password?.Trim() ?? string.Empty;
                }
                m_connectionString = str;
                errorMessage = string.Empty;
                return true;
            }
            catch (ArgumentException ARGEx)
            {
                errorMessage = ARGEx.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads the current field texts and leaves validation and assembly to the presenter;
        /// redactedPassword chooses between the masked and the real password.
        /// </summary>
        private BuildConnectionStringResult GetAssembledConnectionString(bool redactedPassword)
        {
            return m_presenter.TryBuildConnectionStringFromComponents(ultraTextEditor_ServerName.Text, ultraTextEditor_Port.Text, ultraTextEditor_DatabaseName.Text, ultraTextEditor_UserName.Text, ultraTextEditor_Pass.Text, redactedPassword);
        }
        private void OnComponentsChanged()
        {
            // In string mode the typed text is the source, so field changes must not overwrite it.
            if (checkBox_EditFullConnectionString.Checked)
            {
                return;
            }
            // The data source is cached even when the build fails, while m_connectionString then
            // becomes empty, because a failed result carries an empty string.
            m_dataSource = m_presenter.GetDataSourceString(ultraTextEditor_ServerName.Text, ultraTextEditor_Port.Text);
            m_database = ultraTextEditor_DatabaseName.Text;
            m_userName = ultraTextEditor_UserName.Text;
            m_password = ultraTextEditor_Pass.Text;
            m_connectionString = GetAssembledConnectionString(redactedPassword: false).ConnectionString;
            BuildConnectionStringResult buildConnectionStringResult = GetAssembledConnectionString(redactedPassword: true);
            // Setting the text raises the editor's TextChanged, which returns at once because the
            // checkbox is unchecked, so the masked text is never parsed back.
            ultraTextEditor_FullConnectionString.Text = buildConnectionStringResult.ConnectionString;
            DisplayValidationError(buildConnectionStringResult.ErrorMessage);
        }
        /// <summary>
        /// Switches the editors between the two modes. The string editor stays enabled in both
        /// modes and is only read-only in field mode. The field editors and combo box are enabled
        /// only in field mode, and only the server name editor is also greyed by colour in string
        /// mode.
        /// </summary>
        private void ApplyStringEditMode()
        {
            bool isCheckChecked = this.checkBox_EditFullConnectionString.Checked;
            this.ultraTextEditor_FullConnectionString.ReadOnly = !isCheckChecked;
            this.ultraTextEditor_FullConnectionString.Enabled = true;
            SetEnabledOrDisabledLook(this.ultraTextEditor_ServerName, isCheckChecked);
            SetComponentsEnabled(!isCheckChecked);
            if (isCheckChecked)
            {
                // The editor shows a masked copy; the real string is put back before parsing.
                if (!string.IsNullOrEmpty(m_connectionString))
                {
                    // This assignment raises TextChanged, which already parses. The explicit parse
                    // below repeats it so the result is reported here. When nothing is cached, the
                    // editor keeps its current text.
                    this.ultraTextEditor_FullConnectionString.Text = m_connectionString;
                }
                string errorMessage;
                bool isConnectionStringValid = TryParseConnectionStringComponentsFromManualEditingField(out errorMessage);
                if (!isConnectionStringValid)
                {
                    DisplayValidationError(errorMessage);
                    return;
                }
                DisplayValidationError(null);
                return;
            }
            // Returning to field mode rebuilds everything from the fields, replacing whatever was
            // parsed from a hand-edited string.
            OnComponentsChanged();
        }
        private void SetComponentsEnabled(bool enabled)
        {
            this.ultraTextEditor_ServerName.Enabled = enabled;
            this.ultraTextEditor_Port.Enabled = enabled;
            this.ultraTextEditor_DatabaseName.Enabled = enabled;
            this.ultraTextEditor_UserName.Enabled = enabled;
            this.ultraTextEditor_Pass.Enabled = enabled;
            this.comboBox_AuthenticationType.Enabled = enabled;
        }
        /// <summary>
        /// isDisabledLook true gives control-coloured background and grey text; false restores the
        /// normal window colours.
        /// </summary>
        private void SetEnabledOrDisabledLook(UltraTextEditor editor, bool isDisabledLook)
        {
            if (isDisabledLook)
            {
                editor.Appearance.BackColor = System.Drawing.SystemColors.Control;
                editor.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
                return;
            }
            editor.Appearance.BackColor = System.Drawing.SystemColors.Window;
            editor.Appearance.ForeColor = System.Drawing.SystemColors.WindowText;
        }
        /// <summary>
        /// The error label stays hidden until DisplayValidationError receives text, and it wraps
        /// long messages from its top-left corner.
        /// </summary>
        private void InitializeComponentsFormat()
        {
            this.comboBox_AuthenticationType.DataSource = this.m_authenticationTypes;
            this.comboBox_AuthenticationType.SelectedIndex = 0;
            this.ultraLabel_ConnectionStringErrorMessage.Visible = false;
            this.ultraLabel_ConnectionStringErrorMessage.WrapText = true;
            this.ultraLabel_ConnectionStringErrorMessage.Appearance.TextHAlign = HAlign.Left;
            this.ultraLabel_ConnectionStringErrorMessage.Appearance.TextVAlign = VAlign.Top;
        }
        /// <summary>
        /// A null or empty message hides the label and clears its text; any other message shows it.
        /// </summary>
        private void DisplayValidationError(string errorMessage)
        {
            this.ultraLabel_ConnectionStringErrorMessage.Visible = !string.IsNullOrEmpty(errorMessage);
            this.ultraLabel_ConnectionStringErrorMessage.Text = errorMessage ?? string.Empty;
        }
        /// <summary>
        /// Every failure, whether a parse error, a build error or a failed connection, ends in the
        /// catch below, which shows the message on the error label and logs it; only success shows
        /// the information message.
        /// </summary>
        private void Button_testConnection_Click(object sender, EventArgs e)
        {
            try
            {
                DisplayValidationError(null);
                string connectionStringToTest = string.Empty;
                if (checkBox_EditFullConnectionString.Checked)
                {
                    string componentsError;
                    // The string is parsed again rather than trusting the cache, so the text under
                    // test is the text currently typed.
                    bool isValid = TryParseConnectionStringComponentsFromManualEditingField(out componentsError);
                    if (!isValid)
                    {
                        throw new InvalidOperationException(componentsError);
                    }
                    connectionStringToTest = m_connectionString;
                }
                else
                {
                    // The masked build only refreshes the display and shows its error; it does not
                    // stop here, because the unmasked build below repeats the same checks and
                    // throws on failure.
                    BuildConnectionStringResult redactedResult = GetAssembledConnectionString(redactedPassword: true);
                    ultraTextEditor_FullConnectionString.Text = redactedResult.ConnectionString;
                    if (!redactedResult.Success)
                    {
                        DisplayValidationError(redactedResult.ErrorMessage);
                    }
                    BuildConnectionStringResult connectionStringResult = GetAssembledConnectionString(redactedPassword: false);
                    if (!connectionStringResult.Success)
                    {
                        throw new InvalidOperationException(connectionStringResult.ErrorMessage ?? "Failed to build connection string");
                    }
                    // The cache is refreshed from the unmasked build so later reads match the
                    // tested string.
                    m_connectionString = connectionStringResult.ConnectionString;
                    connectionStringToTest = connectionStringResult.ConnectionString;
                }
                // The presenter swaps the catalog for master and applies a short timeout, so this
                // checks that the server is reachable and the credentials work, not that the named
                // database exists.
                m_presenter.TestSQLServerConnection(connectionStringToTest);
                Messaging.ShowInformationMessage("Connection successful.");
            }
            catch (Exception ex)
            {
                this.ultraLabel_ConnectionStringErrorMessage.Visible = true;
                DisplayValidationError(ex.Message);
                Logger.LogException(ex);
            }
        }
        /// <summary>
        /// Exceptions from the mode switch are logged and shown rather than left to escape the
        /// event.
        /// </summary>
        private void CheckBox_EditFullConnectionString_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ApplyStringEditMode();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// This handler and the four below all funnel into OnComponentsChanged and turn any
        /// exception into a logged and shown error message.
        /// </summary>
        private void UltraTextEditor_Port_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OnComponentsChanged();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraTextEditor_ServerName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OnComponentsChanged();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraTextEditor_DatabaseName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OnComponentsChanged();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraTextEditor_UserName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OnComponentsChanged();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraTextEditor_Pass_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OnComponentsChanged();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Acts only in string mode. Masked text written here in field mode returns at once and is
        /// never parsed. In string mode each edit reparses, and valid text clears the error.
        /// </summary>
        private void UltraTextEditor_FullConnectionString_TextChanged(object sender, EventArgs e)
        {
            if (!this.checkBox_EditFullConnectionString.Checked)
            {
                return;
            }
            string errorMessage;
            bool isConnectionStringValid = this.TryParseConnectionStringComponentsFromManualEditingField(out errorMessage);
            if (!isConnectionStringValid)
            {
                DisplayValidationError(errorMessage);
                return;
            }
            DisplayValidationError(null);
        }
        /// <summary>
        /// Raised only by RefreshDataSources.
        /// </summary>
        public event DataSourceChangedHandler OnDataSourceChanged;
        /// <summary>
        /// These properties return the cached values as last set by either mode; they are not read
        /// from the editors on demand.
        /// </summary>
        public string DataSource => m_dataSource;
        public string Database => m_database;
        public string UserName => m_userName;
        public string Password => m_password;
        public bool ShowFileLocation { get; set; }
        /// <summary>
        /// Raises the event with this control as the argument; with no subscribers, nothing
        /// happens.
        /// </summary>
        public void RefreshDataSources()
        {
            OnDataSourceChanged?.Invoke(this);
        }
        public void CancelOperations()
        {
        }
    }
}
