/*
 * Presents a modal dialog in which the user picks where data is published: a local folder, an FTP
 * site with credentials and a web link folder, or the SWSFTP option, which shows only a terms
 * link. The constructor copies the caller's settings into a private working copy. On load,
 * UpdateUI pushes that copy into the controls and shows the panel that matches its destination
 * type. Each radio change collects the controls back into the copy and redraws, and
 * m_changedByCode stops changes made by code from looping. OK collects, validates the chosen
 * destination and closes, and the caller then reads the result back through GetData.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.Net;
using GALMETRA.DataManagement.OnlineSharing.Properties;

namespace GALMETRA.DataManagement.OnlineSharing
{
    /// <summary>
    /// Dialog box for choosing a publish destination
    /// </summary>
    public class FormPublish : Form
    {
        /// <summary>
        /// Maps each destination radio button to the integer value of its
        /// OnlinePublishDestinationType, so the selection is read and set by that ID rather than by
        /// button.
        /// </summary>
        private RadioButtonGroup m_radioGroupPublishOptions;
        /// <summary>
        /// Working copy edited by the dialog; the caller's object is only updated through GetData,
        /// so cancelling leaves it untouched unless GetData is called.
        /// </summary>
        private PublishDestinationInfo m_publishData;
        /// <summary>
        /// True while UpdateUI is writing to controls; OnDataChanged returns early while it is set,
        /// so CheckedChanged events raised during those writes do not collect and redraw again.
        /// </summary>
        private bool m_changedByCode = false;
        /// <summary>
        /// Supplied by the caller and not disposed by this form; it is reused for every folder
        /// browse.
        /// </summary>
        private FolderBrowserDialog m_folderBrowserDialog;

        #region Windows Form Designer generated code

        private Panel _panelButtons;
        private Button buttonCancel;
        private Button btnOK;
        private Panel _panelMain;
        private Panel panelPublicFTP;
        private TextBox textBoxFTPSite;
        private Label label2;
        private Panel panelFolder;
        private Button buttonFolder;
        private TextBox textBoxFolder;
        private Label label1;
        private RadioButton radioButtonWHFtp;
        private RadioButton radioButtonPublisFtp;
        private RadioButton radioButtonLocalFolder;
        private TextBox textBoxPassword;
        private Label label5;
        private TextBox textBoxUserName;
        private Label label4;
        private TextBox textBoxWebURL;
        private Label label6;
        private TextBox textBoxPort;
        private Label labelPort;
        private TextBox textBoxWebLinkFolder;
        private Label labelLinkFolder;
        private Panel panelPublishType;
        private Label label3;
        private Label label7;
        private CheckBox checkBoxOverWriteLocalFolder;
        private CheckBox checkBoxLaunchBrowser;
        private Panel panelWHServer;
        private Label label8;
        private LinkLabel linkLabelTerms;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        #endregion

        /// <summary>
        /// Creates an instance of a FormPublish.
        /// </summary>
        public FormPublish(PublishDestinationInfo data, FolderBrowserDialog folderBrowserDialog)
        {
            //
            // Required for Windows Form Designer support
            //
            m_publishData = new PublishDestinationInfo();
            // Copying rather than storing the reference keeps edits made in the dialog away from
            // the caller's object until GetData.
            m_publishData.CopyFrom(data);

            m_folderBrowserDialog = folderBrowserDialog;

            InitializeComponent();

            //
            // Set up radio button group
            //
            m_radioGroupPublishOptions = new RadioButtonGroup();
            // IDs are the enum values, so CollectData can cast GetSelectedButtonID straight back
            // to OnlinePublishDestinationType and UpdateUI can select by casting the other way; a
            // new destination type needs a button registered here.
            m_radioGroupPublishOptions.AddButton(this.radioButtonLocalFolder, (int)(OnlinePublishDestinationType.Folder));
            m_radioGroupPublishOptions.AddButton(this.radioButtonPublisFtp, (int)(OnlinePublishDestinationType.PublicFTP));
            m_radioGroupPublishOptions.AddButton(this.radioButtonWHFtp, (int)(OnlinePublishDestinationType.SWSFTP));
            
        }

        /// <summary>
        /// Copies the dialog's working settings into data; a null argument is ignored. The copy
        /// also holds whatever the radio changes collected while the dialog was open, so it is
        /// meant to be read after an OK result.
        /// </summary>
        public void GetData(PublishDestinationInfo data)
        {
            if (data != null)
            {
                data.CopyFrom(m_publishData);
            }
        }

        /// <summary>
        /// Reads and writes the overwrite check box directly; when it is checked,
        /// ValidateDataFolder deletes an existing target folder without asking.
        /// </summary>
        public bool AlwaysOverWriteLocalFolder
        {
            get { return this.checkBoxOverWriteLocalFolder.Checked; }
            set { this.checkBoxOverWriteLocalFolder.Checked = value; }
        }

        /// <summary>
        /// Only exposes the check box state; nothing in this form acts on it.
        /// </summary>
        public bool LaunchBrowser
        {
            get { return this.checkBoxLaunchBrowser.Checked; }
            set { this.checkBoxLaunchBrowser.Checked = value; }
        }
        #region Methods

        /// <summary>
        /// Update the dialog's UI with specified data options
        /// </summary>
        private void UpdateUI(PublishDestinationInfo data)
        {
            // The previous flag value is saved and restored in finally, so a nested call or an
            // exception cannot leave the guard stuck on or clear it early.
            bool oldChangedByCode = m_changedByCode;
            m_changedByCode = true;
            try
            {
                // Check the corresponding radio button
                m_radioGroupPublishOptions.SelectButtonByID((int)(data.DestinationType));

                // Update controls according to selected radio button
                switch (m_publishData.DestinationType)
                {
                    // Only the panel for the chosen type is visible and docked to fill the content
                    // area; for example, PublicFTP hides the folder and SWSFTP panels and fills
                    // the area with the FTP fields.
                    case OnlinePublishDestinationType.Folder:
                        this.panelFolder.Visible = true;
                        this.panelPublicFTP.Visible = false;
                        this.panelWHServer.Visible = false;

                        this.panelFolder.Dock = DockStyle.Fill;
                        break;

                    case OnlinePublishDestinationType.PublicFTP:
                        this.panelFolder.Visible = false;
                        this.panelPublicFTP.Visible = true;
                        this.panelWHServer.Visible = false;

                        this.panelPublicFTP.Dock = DockStyle.Fill;
                        break;
                    case OnlinePublishDestinationType.SWSFTP:
                        this.panelFolder.Visible = false;
                        this.panelPublicFTP.Visible = false;
                        this.panelWHServer.Visible = true;

                        this.panelWHServer.Dock = DockStyle.Fill;
                        break;
                    // Any other type leaves panel visibility as it was.
                    default:
                        break;
                }

                // Both field groups are refreshed whatever the type, so switching back shows the
                // values collected before the switch.
                UpdateUIFolder(data);
                UpdateUIPublicFTP(data);
            }
            finally
            {
                m_changedByCode = oldChangedByCode;
            }
        }

        /// <summary>
        /// Update Folder options with the specified data
        /// </summary>
        /// <param name="data"></param>
        private void UpdateUIFolder(PublishDestinationInfo data)
        {
            this.textBoxFolder.Text = data.LocalFolder;
        }

        /// <summary>
        /// Update Online options with the specified data
        /// </summary>
        /// <param name="data"></param>
        private void UpdateUIPublicFTP(PublishDestinationInfo data)
        {
            this.textBoxFTPSite.Text = data.FtpHost;
            // The port is shown as integer text, and CollectDataPublicFTP parses it back.
            this.textBoxUserName.Text = data.FTPSite.UserName;
            this.textBoxPassword.Text = data.FTPSite.Password;
            this.textBoxWebURL.Text = data.FTPSite.WebURL;
            this.textBoxPort.Text = data.FTPSite.Port.ToString();
            this.textBoxWebLinkFolder.Text = data.LinkFolder;
        }

        /// <summary>
        /// Collect data from UI into data
        /// </summary>
        /// <param name="data"></param>
        private void CollectData(PublishDestinationInfo data)
        {
            // The destination type is set first because CollectDataPublicFTP parses the port only
            // when the type is PublicFTP.
            data.DestinationType = (OnlinePublishDestinationType)(m_radioGroupPublishOptions.GetSelectedButtonID());

            // Both groups are collected regardless of type, so values typed into a hidden panel
            // are kept.
            CollectDataFolder(data);
            CollectDataPublicFTP(data);
        }


        /// <summary>
        /// Validate data before apply
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool ValidateData(PublishDestinationInfo data)
        {
            bool isValid = true;

            // Only the selected destination is checked; SWSFTP falls to the default branch and
            // returns true.
            switch (data.DestinationType)
            {
                case OnlinePublishDestinationType.Folder:
                    {
                        isValid = ValidateDataFolder(data);
                    }
                    break;
                case OnlinePublishDestinationType.PublicFTP:
                    {
                        // Short-circuit evaluation runs the web link check only if the FTP fields
                        // pass, so at most one error message is shown.
                        isValid = ValidateDataPublicFTP(data) && ValidateWebLink(data);
                    }
                    break;
                default:
                    break;
            }

            return isValid;
        }

        /// <summary>
        /// Collect folder info into data
        /// </summary>
        /// <param name="data"></param>
        private void CollectDataFolder(PublishDestinationInfo data)
        {
            //
            // Name
            //
            data.LocalFolder = this.textBoxFolder.Text.Trim();
        }

        /// <summary>
        /// Collect Online info into data
        /// </summary>
        /// <param name="data"></param>
        private void CollectDataPublicFTP(PublishDestinationInfo data)
        {
            // The host text is stored in both FtpHost and FTPSite.FTPSite; validation reads
            // FTPSite.FTPSite, while UpdateUIPublicFTP displays FtpHost.
            data.FtpHost = this.textBoxFTPSite.Text.Trim();
            data.FTPSite.FTPSite = this.textBoxFTPSite.Text.Trim();
            data.FTPSite.UserName = this.textBoxUserName.Text.Trim();
            // Trimming turns a password made only of spaces into an empty string, which then fails
            // validation.
            data.FTPSite.Password = this.textBoxPassword.Text.Trim();
            data.FTPSite.WebURL = this.textBoxWebURL.Text.Trim();
            data.LinkFolder = this.textBoxWebLinkFolder.Text.Trim();

            // The port is parsed only for PublicFTP, so bad port text does not block the folder or
            // SWSFTP choices.
            if (data.DestinationType == OnlinePublishDestinationType.PublicFTP)
            {
                int port;
                // int.TryParse accepts any integer text, including zero or negative numbers, and
                // fails only on non-numeric or out-of-range text; for example, " 21 " is trimmed
                // and gives 21.
                if (int.TryParse(this.textBoxPort.Text.Trim(), out port))
                    data.FTPSite.Port = port;
                else
                {
                    // The box is selected and focused before the throw, so the user lands on it
                    // when the catch shows the message; in ButtonOK_Click the throw prevents the
                    // close, and in OnDataChanged it prevents the redraw.
                    this.textBoxPort.SelectAll();
                    this.textBoxPort.Focus();
                    throw new ArgumentException(Resources.InvalidPortNumber);
                }
            }
            
        }

        /// <summary>
        /// Checks that the folder path is non-empty, then prepares the target: an existing folder
        /// is deleted with its contents, after a Yes confirmation unless overwrite is checked, and
        /// UtilPath.CheckDirectory is then called on the path. Any exception from these steps is
        /// shown against the folder box and makes the data invalid. This runs during OK, so the
        /// deletion happens before the dialog closes.
        /// </summary>
        private bool ValidateDataFolder(PublishDestinationInfo data)
        {
            string errorMsg;

            if (string.IsNullOrEmpty(data.LocalFolder))
            {
                errorMsg = Resources.FileFolderEmpty;
                HandleInvalidInput(textBoxFolder, errorMsg);
                return false;
            }

            try
            {
                if (Directory.Exists(data.LocalFolder))
                {
                    if (!checkBoxOverWriteLocalFolder.Checked)
                    {
                        // Any answer other than Yes returns false without a message, which leaves
                        // the folder in place and the dialog open.
                        if (Messaging.ShowYesNoMessage(Resources.LocalPublishFolderExists, false) != DialogResult.Yes)
                        {
                            return false;
                        }
                    }
                    // The recursive delete removes all files and subfolders before the path is
                    // checked again.
                    Directory.Delete(data.LocalFolder, true);
                }

                UtilPath.CheckDirectory(data.LocalFolder);
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;

                HandleInvalidInput(textBoxFolder, errorMsg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Validate public ftp folder data
        /// </summary>
        /// <returns></returns>
        private bool ValidateDataPublicFTP(PublishDestinationInfo data)
        {
            // Fields are checked in order, and the first empty one stops validation and gets the
            // focus; the port is not checked here because CollectDataPublicFTP has already parsed
            // it.
            if (string.IsNullOrEmpty(data.FTPSite.FTPSite))
            {
                HandleInvalidInput(textBoxFTPSite, Resources.FtpAddressEmpty);
                return false;
            }

            if (string.IsNullOrEmpty(data.FTPSite.UserName))
            {
                HandleInvalidInput(textBoxUserName, Resources.UserNameEmpty);
                return false;
            }

            if (string.IsNullOrEmpty(data.FTPSite.Password))
            {
                HandleInvalidInput(textBoxPassword, Resources.PasswordEmpty);
                return false;
            }
            
            // When called from ButtonOK_Click, data is m_publishData, so this tests the same type
            // that ValidateData switched on.
            if (m_publishData.DestinationType == OnlinePublishDestinationType.PublicFTP)     // Public sharing requires web link
            {
                if (string.IsNullOrEmpty(data.LinkFolder))
                {
                    HandleInvalidInput(textBoxWebLinkFolder, Resources.WebLinkFolderEmpty);
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// A null LinkFolder passes; only a non-null empty string fails.
        /// </summary>
        private bool ValidateWebLink(PublishDestinationInfo data)
        {
            if (data.LinkFolder != null)
            {
                if (string.IsNullOrEmpty(data.LinkFolder))
                {
                    HandleInvalidInput(textBoxWebLinkFolder, Resources.WebLinkFolderEmpty);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Handle invalid input by showing an error message for the specified control
        /// </summary>
        private void HandleInvalidInput(TextBox control, string errorMsg)
        {
            // The message is shown first and then the text is selected and focused, so focus is on
            // the offending box once the message box closes.
            Messaging.ShowErrorMessage(errorMsg);

            // Select the text and give the focus
            control.SelectAll();
            control.Focus();
        }

        /// <summary>
        /// Collect output folder path from folder browser dialog
        /// </summary>
        /// <param name="defaultFolder"></param>
        /// <returns></returns>
        private string GetOutputFolder(string defaultFolder)
        {
            // The result stays an empty string when the user cancels, and callers treat that as no
            // choice.
            string resultFolder = "";
            // Don't want the error if the selected path is not exist
            if (!string.IsNullOrEmpty(defaultFolder) && Directory.Exists(defaultFolder))
            {
                // Otherwise the dialog keeps whatever SelectedPath it already had.
                m_folderBrowserDialog.SelectedPath = defaultFolder;
            }

            if (m_folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                resultFolder = m_folderBrowserDialog.SelectedPath;
            }

            return resultFolder;
        }


        #endregion // Methods

        #region Event Handler

        /// <summary>
        /// Event handler for form's load.
        /// </summary>
        private void FormPublish_Load(object sender, EventArgs e)
        {
            try
            {
                // Controls are filled on Load rather than in the constructor, after
                // InitializeComponent has created them and checked the local folder button by
                // default.
                UpdateUI(m_publishData);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        /// <summary>
        /// Event handler for btnOK click action
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                //
                // Collect and validate data
                //
                CollectData(m_publishData);

                // Returning without setting DialogResult keeps the dialog open so the user can
                // correct the input; the collected values stay in the working copy.
                if (!ValidateData(m_publishData))
                    return;

                //
                // Close the form with the result signaling OK
                //
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Errors such as an unparsable port end up here, and the dialog stays open.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Event handler for publish option radio button checked change
        /// </summary>
        private void OnDataChanged(object sender, EventArgs e)
        {
            try
            {
                // Skips events raised while UpdateUI itself is changing controls, which would
                // otherwise recurse.
                if (m_changedByCode)
                    return;

                // Collects before redrawing so that text typed into the panel being left is kept
                // in the working copy.
                CollectData(m_publishData);
                UpdateUI(m_publishData);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// event handler for output folder button's click action
        /// </summary>
        private void ButtonFolder_Click(object sender, EventArgs e)
        {
            try
            {
                // The current text seeds the browser when it names an existing folder.
                string defaultFolder = this.textBoxFolder.Text.Trim();
                string selectedFolder = GetOutputFolder(defaultFolder);

                // A cancelled browse returns an empty string and leaves the text box unchanged.
                if (!string.IsNullOrEmpty(selectedFolder))
                {
                    this.textBoxFolder.Text = selectedFolder;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void LinkLabelTerms_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Opens the terms page with the system's default handler for the address.
                Process.Start("https://www.vendor.example/terms-and-conditions/");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion // Event Handler

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components may be null when the designer created no components that need
                // disposal.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPublish));
            this._panelButtons = new System.Windows.Forms.Panel();
            this.checkBoxLaunchBrowser = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this._panelMain = new System.Windows.Forms.Panel();
            this.panelWHServer = new System.Windows.Forms.Panel();
            this.linkLabelTerms = new System.Windows.Forms.LinkLabel();
            this.label8 = new System.Windows.Forms.Label();
            this.panelFolder = new System.Windows.Forms.Panel();
            this.checkBoxOverWriteLocalFolder = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.buttonFolder = new System.Windows.Forms.Button();
            this.textBoxFolder = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panelPublicFTP = new System.Windows.Forms.Panel();
            this.textBoxWebLinkFolder = new System.Windows.Forms.TextBox();
            this.labelLinkFolder = new System.Windows.Forms.Label();
            this.textBoxPort = new System.Windows.Forms.TextBox();
            this.labelPort = new System.Windows.Forms.Label();
            this.textBoxWebURL = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxUserName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxFTPSite = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panelPublishType = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.radioButtonWHFtp = new System.Windows.Forms.RadioButton();
            this.radioButtonLocalFolder = new System.Windows.Forms.RadioButton();
            this.radioButtonPublisFtp = new System.Windows.Forms.RadioButton();
            this._panelButtons.SuspendLayout();
            this._panelMain.SuspendLayout();
            this.panelWHServer.SuspendLayout();
            this.panelFolder.SuspendLayout();
            this.panelPublicFTP.SuspendLayout();
            this.panelPublishType.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Controls.Add(this.checkBoxLaunchBrowser);
            this._panelButtons.Controls.Add(this.buttonCancel);
            this._panelButtons.Controls.Add(this.btnOK);
            resources.ApplyResources(this._panelButtons, "_panelButtons");
            this._panelButtons.Name = "_panelButtons";
            // 
            // checkBoxLaunchBrowser
            // 
            resources.ApplyResources(this.checkBoxLaunchBrowser, "checkBoxLaunchBrowser");
            this.checkBoxLaunchBrowser.Name = "checkBoxLaunchBrowser";
            this.checkBoxLaunchBrowser.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // _panelMain
            // 
            this._panelMain.Controls.Add(this.panelWHServer);
            this._panelMain.Controls.Add(this.panelFolder);
            this._panelMain.Controls.Add(this.panelPublicFTP);
            this._panelMain.Controls.Add(this.panelPublishType);
            resources.ApplyResources(this._panelMain, "_panelMain");
            this._panelMain.Name = "_panelMain";
            // 
            // panelWHServer
            // 
            this.panelWHServer.Controls.Add(this.linkLabelTerms);
            this.panelWHServer.Controls.Add(this.label8);
            resources.ApplyResources(this.panelWHServer, "panelWHServer");
            this.panelWHServer.Name = "panelWHServer";
            // 
            // linkLabelTerms
            // 
            resources.ApplyResources(this.linkLabelTerms, "linkLabelTerms");
            this.linkLabelTerms.Name = "linkLabelTerms";
            this.linkLabelTerms.TabStop = true;
            this.linkLabelTerms.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelTerms_LinkClicked);
            // 
            // label8
            // 
            this.label8.AutoEllipsis = true;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // panelFolder
            // 
            this.panelFolder.Controls.Add(this.checkBoxOverWriteLocalFolder);
            this.panelFolder.Controls.Add(this.label7);
            this.panelFolder.Controls.Add(this.buttonFolder);
            this.panelFolder.Controls.Add(this.textBoxFolder);
            this.panelFolder.Controls.Add(this.label1);
            resources.ApplyResources(this.panelFolder, "panelFolder");
            this.panelFolder.Name = "panelFolder";
            // 
            // checkBoxOverWriteLocalFolder
            // 
            resources.ApplyResources(this.checkBoxOverWriteLocalFolder, "checkBoxOverWriteLocalFolder");
            this.checkBoxOverWriteLocalFolder.Name = "checkBoxOverWriteLocalFolder";
            this.checkBoxOverWriteLocalFolder.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.AutoEllipsis = true;
            this.label7.Name = "label7";
            // 
            // buttonFolder
            // 
            resources.ApplyResources(this.buttonFolder, "buttonFolder");
            this.buttonFolder.Name = "buttonFolder";
            this.buttonFolder.UseVisualStyleBackColor = true;
            this.buttonFolder.Click += new System.EventHandler(this.ButtonFolder_Click);
            // 
            // textBoxFolder
            // 
            resources.ApplyResources(this.textBoxFolder, "textBoxFolder");
            this.textBoxFolder.Name = "textBoxFolder";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panelPublicFTP
            // 
            this.panelPublicFTP.Controls.Add(this.textBoxWebLinkFolder);
            this.panelPublicFTP.Controls.Add(this.labelLinkFolder);
            this.panelPublicFTP.Controls.Add(this.textBoxPort);
            this.panelPublicFTP.Controls.Add(this.labelPort);
            this.panelPublicFTP.Controls.Add(this.textBoxWebURL);
            this.panelPublicFTP.Controls.Add(this.label6);
            this.panelPublicFTP.Controls.Add(this.textBoxPassword);
            this.panelPublicFTP.Controls.Add(this.label5);
            this.panelPublicFTP.Controls.Add(this.textBoxUserName);
            this.panelPublicFTP.Controls.Add(this.label4);
            this.panelPublicFTP.Controls.Add(this.textBoxFTPSite);
            this.panelPublicFTP.Controls.Add(this.label2);
            resources.ApplyResources(this.panelPublicFTP, "panelPublicFTP");
            this.panelPublicFTP.Name = "panelPublicFTP";
            // 
            // textBoxWebLinkFolder
            // 
            resources.ApplyResources(this.textBoxWebLinkFolder, "textBoxWebLinkFolder");
            this.textBoxWebLinkFolder.Name = "textBoxWebLinkFolder";
            // 
            // labelLinkFolder
            // 
            resources.ApplyResources(this.labelLinkFolder, "labelLinkFolder");
            this.labelLinkFolder.Name = "labelLinkFolder";
            // 
            // textBoxPort
            // 
            resources.ApplyResources(this.textBoxPort, "textBoxPort");
            this.textBoxPort.Name = "textBoxPort";
            // 
            // labelPort
            // 
            resources.ApplyResources(this.labelPort, "labelPort");
            this.labelPort.Name = "labelPort";
            // 
            // textBoxWebURL
            // 
            resources.ApplyResources(this.textBoxWebURL, "textBoxWebURL");
            this.textBoxWebURL.Name = "textBoxWebURL";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // textBoxPassword
            // 
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.Name = "textBoxPassword";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // textBoxUserName
            // 
            resources.ApplyResources(this.textBoxUserName, "textBoxUserName");
            this.textBoxUserName.Name = "textBoxUserName";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textBoxFTPSite
            // 
            resources.ApplyResources(this.textBoxFTPSite, "textBoxFTPSite");
            this.textBoxFTPSite.Name = "textBoxFTPSite";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panelPublishType
            // 
            this.panelPublishType.Controls.Add(this.label3);
            this.panelPublishType.Controls.Add(this.radioButtonWHFtp);
            this.panelPublishType.Controls.Add(this.radioButtonLocalFolder);
            this.panelPublishType.Controls.Add(this.radioButtonPublisFtp);
            resources.ApplyResources(this.panelPublishType, "panelPublishType");
            this.panelPublishType.Name = "panelPublishType";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // radioButtonWHFtp
            // 
            resources.ApplyResources(this.radioButtonWHFtp, "radioButtonWHFtp");
            this.radioButtonWHFtp.Name = "radioButtonWHFtp";
            this.radioButtonWHFtp.UseVisualStyleBackColor = true;
            this.radioButtonWHFtp.CheckedChanged += new System.EventHandler(this.OnDataChanged);
            // 
            // radioButtonLocalFolder
            // 
            resources.ApplyResources(this.radioButtonLocalFolder, "radioButtonLocalFolder");
            this.radioButtonLocalFolder.Checked = true;
            this.radioButtonLocalFolder.Name = "radioButtonLocalFolder";
            this.radioButtonLocalFolder.TabStop = true;
            this.radioButtonLocalFolder.UseVisualStyleBackColor = true;
            this.radioButtonLocalFolder.CheckedChanged += new System.EventHandler(this.OnDataChanged);
            // 
            // radioButtonPublisFtp
            // 
            resources.ApplyResources(this.radioButtonPublisFtp, "radioButtonPublisFtp");
            this.radioButtonPublisFtp.Name = "radioButtonPublisFtp";
            this.radioButtonPublisFtp.UseVisualStyleBackColor = true;
            this.radioButtonPublisFtp.CheckedChanged += new System.EventHandler(this.OnDataChanged);
            // 
            // FormPublish
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._panelMain);
            this.Controls.Add(this._panelButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPublish";
            this.Load += new System.EventHandler(this.FormPublish_Load);
            this._panelButtons.ResumeLayout(false);
            this._panelButtons.PerformLayout();
            this._panelMain.ResumeLayout(false);
            this.panelWHServer.ResumeLayout(false);
            this.panelWHServer.PerformLayout();
            this.panelFolder.ResumeLayout(false);
            this.panelFolder.PerformLayout();
            this.panelPublicFTP.ResumeLayout(false);
            this.panelPublicFTP.PerformLayout();
            this.panelPublishType.ResumeLayout(false);
            this.panelPublishType.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
