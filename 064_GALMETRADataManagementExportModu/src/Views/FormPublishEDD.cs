/*
 * Dialog that publishes the data of a set of stations through an EDD template file to one of two
 * FTP destinations, and acts as the view half of a view/presenter pair. On load it creates a
 * FormPublishEDDPresenter, fills a tree of static and dynamic station groups and a tree of the
 * template's sheets and columns, and shows the destination settings for the default SWSFTP target.
 * Editing the settings writes them back into a shared PublishDestinationInfo only when OK is
 * pressed, and OK then gets a station DataTable, has the presenter turn it into JSON and publishes
 * it. The presenter reports back through the interface members (Progress, Status, ControlsEnabled,
 * ConfirmAndClose), and the presenter must exist before any destination switch because UpdateGui
 * calls into it.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;

using GALMETRA.Common;
using GALMETRA.Common.Net;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ExportModule.Properties;
using GALMETRA.DataManagement.EDDTemplate;


namespace GALMETRA.DataManagement.ExportModule.Views
{
    /// <summary>
    /// This derived class contains the basic methods for Publishing to Welnenex FTP 
    /// server and for Performing Offline operations
    /// </summary>
    public class FormPublishEDD : BaseForm, IFormPublishEDDInterface
    {
        /// <summary>
        /// Destination settings shared with the presenter; UpdateGui copies them into the text
        /// boxes and ApplyGuiSettings copies the text boxes back into them.
        /// </summary>
        private PublishDestinationInfo m_publishDestinationInfo;
        /// <summary>
        /// Created in FormPublish_Load, so it is null until the form loads; UpdateGui and
        /// ButtonCancel_Click both need it.
        /// </summary>
        private FormPublishEDDPresenter m_presenter;
        /// <summary>
        /// Path of the template passed to the constructor; used to build the default link folder,
        /// to fill the template tree and by the presenter when building JSON and publishing.
        /// </summary>
        private string m_eddTemplateFilePath;
        /// <summary>
        /// Stations given through StationList; used in ButtonOK_Click only when no group node is
        /// selected in the tree.
        /// </summary>
        List<IStation> m_stationList;

        #region Ctor / System

        /// <summary>
        /// Presets the destination to SWSFTP, matching the radio button that the designer checks by
        /// default. Any exception is logged and shown, and the form is still constructed.
        /// </summary>
        public FormPublishEDD(string eddTemplateFilePath)
        {
            try
            {
                InitializeComponent();

                var publishDestination = new PublishDestinationInfo();
                publishDestination.DestinationType = OnlinePublishDestinationType.SWSFTP;          
                // Default link folder is the project name, an underscore and the template file
                // name without extension; for example project "Site" and template
                // "C:\t\Wells.xlsx" give "Site_Wells".
                publishDestination.LinkFolder = CoreServices.Project.CurrentProject.Name + "_" + Path.GetFileNameWithoutExtension(eddTemplateFilePath);

                m_eddTemplateFilePath = eddTemplateFilePath;
                m_publishDestinationInfo = publishDestination;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion


        #region IFormPublishEDDInterface Interface

        /// <summary>
        /// Gets or sets the value which represents the GUI state from the 1-100, which 
        /// can be used by the presenter to update the tool strip progress bar
        /// </summary>
        public int Progress
        {
            get { return statusProgressBar.Value; }
            // Values above Maximum are clamped to it, so 150 with a Maximum of 100 shows 100.
            // Callers must pass a value at or above the bar's Minimum, since the setter passes
            // lower values straight to the control.
            set
            {
                if (value > statusProgressBar.Maximum)
                {
                    statusProgressBar.Value = statusProgressBar.Maximum;
                }
                else
                {
                    statusProgressBar.Value = value;
                }

                //Added this section to handle the problem affecting the progress bar in which value displayed
                //on gui could not be updated for the intended value
                if((statusProgressBar.Value) > 0)
                {
                	// For a stored value of 100 this steps the bar to 99 and back to 100, leaving
                	// Value equal to what was set; a value of 0 skips the step.
                	statusProgressBar.Value = statusProgressBar.Value - 1;
                	statusProgressBar.Value = statusProgressBar.Value + 1;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that sets the List of stations that
        /// it would take to populate the EDD Template
        /// </summary>
        public List<IStation> StationList
        {
            get { return m_stationList; }
            // Station names are appended to the list box without clearing it, so each non-null
            // assignment adds its names after any already shown. A non-null list switches the data
            // tab to showing those stations and hides the group checkbox.
            set
            {
                if(value != null)
                {
                    m_stationList = value;
                    foreach(var station in StationList)
                    {
                        listBoxStationList.Items.Add(station.Name);
                    }
                    listBoxStationList.Visible = true;
                    checkSelectStationGroups.Visible = false;
                    labelNote.Text = Resources.SelectedStationsNote;
                }
                else
                {
                    // A null value leaves the stored list as it was and switches the data tab back
                    // to group selection.
                    listBoxStationList.Visible = false;
                    checkSelectStationGroups.Visible = true;
                    labelNote.Text = Resources.SeletedStationGroupNote;
                }


            }
        }

        /// <summary>
        /// Gets or sets the value of the status label text
        /// </summary>
        public string Status
        {
            get
            {
                return statusLabel.Text;
            }
            set
            {
                statusLabel.Text = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the display of of the progress bar
        /// </summary>
        public bool ProgressVisible
        {
            get
            {
                return statusProgressBar.Visible;
            }
            set
            {
                statusProgressBar.Visible = value;
            }
            
        }
        
        /// <summary>
        /// Gets the boolean value that indicates whether form is enabled or disabled
        /// </summary>
        public bool ControlsEnabled
        {
            get
            {
                // ToggleControls sets all inputs together, so one radio button's Enabled state
                // stands for the whole form.
                return radioButtonALTALIXFtp.Enabled;
            }
            set
            {
                ToggleControls(value);
            }
        }
        
        /// <summary>
        /// Gets or sets the publishing information
        /// </summary>
        public PublishDestinationInfo PublishDestinationInfo
        {
            get
            {
                return m_publishDestinationInfo;
            }
            set
            {
                m_publishDestinationInfo = value;
            }
        }

        /// <summary>
        /// Shows a the error message
        /// </summary>
        /// <param name="ex">exception instance</param>
        public void ShowInformationMessage(Exception ex)
        {
            // After the message the first tab page, which holds the destination settings, is
            // brought to the front.
            Messaging.ShowInformationMessage(ex.Message, ex);
            // Force switch to main tab
            if (tabControl1.TabPages.Count > 0)
            {
                tabControl1.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Shows the published link to the user and closes the form
        /// </summary>
        /// <param name="link">link to the published data</param>
        public void ConfirmAndClose(string link)
        {            
            // Shows the resulting link with an email option, then closes the dialog with an OK
            // result so the caller can tell publishing succeeded.
            Messaging.ShowLinkInfoMessageBox(Properties.Resources.EDDPublishingCompletedSuccessfully, 
                                                       link, Properties.Resources.EmailText, CustomMessageBox.LinkType.Email, 
                                                       Properties.Resources.EddMobileLink, this);
            DialogResult = DialogResult.OK;
            Close();
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Enables or disables every input and the OK button as a group. The progress bar is shown
        /// only while inputs are disabled, and each call resets the bar to 0 and clears the status
        /// text.
        /// </summary>
        public void ToggleControls(bool enabledValue)
        {
            radiobuttonPublicFtp.Enabled = enabledValue;
            radioButtonALTALIXFtp.Enabled = enabledValue;
            
            panelFolder.Enabled = enabledValue;
            panelPublicFTP.Enabled = enabledValue;

            checkSelectStationGroups.Enabled = enabledValue;
            treeViewQueries.Enabled = enabledValue;
            
            buttonOK.Enabled = enabledValue;
            
            statusProgressBar.Visible = !enabledValue;
            statusProgressBar.Value = 0;
            statusLabel.Text = string.Empty;
        }

        #endregion

        #region Behavior

        /// <summary>
        /// Order matters here: the presenter is created first because UpdateGui calls it, and the
        /// radio button is already checked by the designer, so UpdateGui is called directly instead
        /// of relying on a CheckedChanged event.
        /// </summary>
        private void FormPublish_Load(object sender, EventArgs e)
        {
            try
            {
                m_presenter = new FormPublishEDDPresenter(this);

                radioButtonALTALIXFtp.Checked = true;
                UpdateGui(m_publishDestinationInfo.DestinationType);

                statusLabel.Text = string.Empty;
                InitializeStationsTree();

                LoadTemplateTree();
                // Starting unchecked disables the group tree and the field panel through
                // EnableDataControls below.
                checkSelectStationGroups.Checked = false;
                EnableDataControls(false);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Publishes with the current settings. Every early exit and every exception re-enables the
        /// controls through ToggleControls(true), so the user can correct input and try again.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Update GUI to show that we started operation
                statusLabel.Text = Resources.PublishingEDDTemplate;
                statusProgressBar.Value = 5;
                ToggleControls(false);

                // Validate input data

                // Api query group
                if (checkSelectStationGroups.Checked)
                {
                    // A selected node without a parent is the "Station Groups" root itself, which
                    // has no group in its Tag, so only a child node counts as a chosen group.
                    if (treeViewQueries.SelectedNode == null || treeViewQueries.SelectedNode.Parent == null)
                    {
                        Messaging.ShowWarningMessage(Resources.GroupEmptyError);
                        ToggleControls(true);
                        return;
                    }
                }

                // Update publish destination information according to 
                // GUI settings
                ApplyGuiSettings();

                // Any problems?
                var errorMessages = new List<string>();

                if (errorMessages.Count == 0)
                {
                    // The group comes from whatever tree node is selected, whether or not the
                    // checkbox is checked; the root node's Tag is null, which gives no group.
                    var selectedGroup = treeViewQueries.SelectedNode != null ? (IStationGroup)treeViewQueries.SelectedNode.Tag : null;

                    // Get data to export
                    DataTable dataTable = null;
                    // A selected group takes priority over StationList; with neither, dataTable
                    // stays null and is passed to the presenter as null.
                    if (selectedGroup != null)
                    {
                        dataTable = BaseServices.Stations.GetGroupStationsData(selectedGroup, false);
                    }
                    else if (StationList != null)
                    {
                        dataTable = ConvertStationListToDataTable(StationList);
                    }

                    var result = m_presenter.CreateStationsJson(dataTable, m_eddTemplateFilePath);
                    
                    m_presenter.Publish(m_publishDestinationInfo, result, m_eddTemplateFilePath);
                }
                else
                {
                    var errors = string.Empty;
                    foreach (var msg in errorMessages)
                    {
                        errors += msg + "\n";
                    }
                    Messaging.ShowErrorMessage(errors);
                    ToggleControls(true);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                ToggleControls(true);
            }
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // The designer gives this button DialogResult.Cancel, which would close the form
                // after the click; resetting it to None keeps the form open when the presenter
                // reports that it cancelled running work. Otherwise the form closes with Cancel.
                if (m_presenter.CancelBackgroundWorker())
                {
                    DialogResult = DialogResult.None;
                }
                else
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonFolder_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty result from GetOutputFolder means the dialog was cancelled, so the text
                // box keeps its previous folder.
                var currentOutputFolder = textBoxFolder.Text.Trim();
                currentOutputFolder = GetOutputFolder(currentOutputFolder);
                if (!string.IsNullOrEmpty(currentOutputFolder))
                {
                    textBoxFolder.Text = currentOutputFolder;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Runs for both checking and unchecking; only the checked case switches the destination,
        /// so a swap between the two radio buttons updates the GUI once.
        /// </summary>
        private void RadioButtonWelnenexFtp_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (radioButtonALTALIXFtp.Checked)
                {
                    UpdateGui(OnlinePublishDestinationType.SWSFTP);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RadiobuttonPublicFtp_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (radiobuttonPublicFtp.Checked)
                {
                    UpdateGui(OnlinePublishDestinationType.PublicFTP);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckStations_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The group tree and the field panel follow the checkbox, so groups can only be
                // picked while it is checked.
                EnableDataControls(checkSelectStationGroups.Checked);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #region GUI Events Handling

        /// <summary>
        /// Every destination text box re-evaluates the OK button on each change, including changes
        /// made by UpdateGui when it fills the boxes.
        /// </summary>
        private void TextBoxLinkFolder_TextChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateOkButton();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxWebURL_TextChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateOkButton();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxFTPSite_TextChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateOkButton();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxUser_TextChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateOkButton();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxPassword_TextChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateOkButton();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxPort_TextChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateOkButton();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        /// <summary>
        /// Rebuilds the template tree from the file: one root node per sheet with image 0 and one
        /// child per column with image 1, the "do not publish" image that SetNodeImage also uses.
        /// </summary>
        private void LoadTemplateTree()
        {
            treeViewTemplate.Nodes.Clear();

            var dataTemplate = new DataTemplate();
            dataTemplate.LoadTemplate(m_eddTemplateFilePath);

            foreach (var sheet in dataTemplate.Sheets)
            {
                var sheetNode = treeViewTemplate.Nodes.Add(sheet.Name);
                sheetNode.ImageIndex = 0;
                sheetNode.SelectedImageIndex = 0;

                foreach (var column in sheet.Columns)
                {
                    var fieldNode = sheetNode.Nodes.Add(column.Name);
                    fieldNode.ImageIndex = 1;
                    fieldNode.SelectedImageIndex = 1;
                }
            }
        }

        /// <summary>
        /// Enables the station group tree and the template field panel together.
        /// </summary>
        private void EnableDataControls(bool enabled)
        {
            treeViewQueries.Enabled = enabled;
            panelFields.Enabled = enabled;
        }

        /// <summary>
        /// Stores the chosen type, shows the matching panel and controls, lets the presenter update
        /// the shared info for that type, then copies the info into the text boxes. Filling the
        /// boxes raises their TextChanged handlers, which recompute the OK button for the new type.
        /// </summary>
        private void UpdateGui(OnlinePublishDestinationType destinationType)
        {
            m_publishDestinationInfo.DestinationType = destinationType;

            switch (destinationType)
            {
                // Folder type shows only the local folder panel.
                case OnlinePublishDestinationType.Folder:
                    panelFolder.Visible = true;
                    panelPublicFTP.Visible = false;
                    break;

                // PublicFTP shows host, folder, credential and port inputs and makes the web URL
                // editable.
                case OnlinePublishDestinationType.PublicFTP:
                    panelFolder.Visible = false;
                    panelPublicFTP.Visible = true;
                    labelWebUrlSample.Visible = true;
                    labelFtpHost.Visible = true;
                    labelFtpHostSample.Visible = true;
                    labelFtpFolder.Visible = true;
                    labelFtpFolderSample.Visible = true;
                    labelUser.Visible = true;
                    labelPass.Visible = true;

                    // Added control for port in which a user can enter the desired port for
                    // for publishing to FTP
                    labelPort.Visible = true;
                    textBoxFTPHost.Visible = true;
                    textBoxFTPServerFolder.Visible = true;
                    textBoxUser.Visible = true;
                    textBoxPassword.Visible = true;
                    textBoxPort.Visible = true;
                    textBoxWebURL.ReadOnly = false;
                    break;

                // SWSFTP hides the host, folder, credential and port inputs and makes the web URL
                // read-only, leaving the link folder as the only input the user fills.
                case OnlinePublishDestinationType.SWSFTP:
                    panelFolder.Visible = false;
                    panelPublicFTP.Visible = true;
                    labelWebUrlSample.Visible = false;
                    labelFtpHost.Visible = false;
                    labelFtpHostSample.Visible = false;
                    labelFtpFolder.Visible = false;
                    labelFtpFolderSample.Visible = false;
                    labelUser.Visible = false;
                    labelPass.Visible = false;

                    // Added control for port in which a user can enter the desired port for
                    // for publishing to FTP
                    labelPort.Visible = false;
                    textBoxFTPHost.Visible = false;
                    textBoxFTPServerFolder.Visible = false;
                    textBoxUser.Visible = false;
                    textBoxPassword.Visible = false;
                    textBoxPort.Visible = false;
                    textBoxWebURL.ReadOnly = true;
                    break;
            }

            // Called after DestinationType is set so the presenter sees the new type before the
            // text boxes are filled from the info it may change.
            m_presenter.UpdatePublishInfo(m_publishDestinationInfo);

            // Update view
            textBoxLinkFolder.Text = m_publishDestinationInfo.LinkFolder;         
            textBoxWebURL.Text = m_publishDestinationInfo.FTPSite.WebURL;            
            textBoxFTPHost.Text = m_publishDestinationInfo.FtpHost;
            textBoxFTPServerFolder.Text = m_publishDestinationInfo.FtpFolder;
            textBoxUser.Text = m_publishDestinationInfo.FTPSite.UserName;
            textBoxPassword.Text = m_publishDestinationInfo.FTPSite.Password;

            // Populate text in text box for port
            var port = m_publishDestinationInfo.FTPSite.Port;
            textBoxPort.Text = port.ToString();
        }

        private void ApplyGuiSettings()
        {
            // These three values are copied for every destination type.
            m_publishDestinationInfo.LinkFolder = textBoxLinkFolder.Text;                
            m_publishDestinationInfo.FtpHost = textBoxFTPHost.Text;
            m_publishDestinationInfo.FtpFolder = textBoxFTPServerFolder.Text;

            // For SWSFTP the local folder, port, credentials and web URL keep the values the
            // presenter set.
            if (m_publishDestinationInfo.DestinationType == OnlinePublishDestinationType.SWSFTP)
            {
                return;
            }

            m_publishDestinationInfo.LocalFolder = textBoxFolder.Text;

            // A blank port keeps the earlier port. Convert.ToInt16 turns "21" into 21, throws
            // FormatException for non-numeric text and OverflowException above 32767, and
            // ButtonOK_Click catches both, reports them and re-enables the controls.
            if (!string.IsNullOrWhiteSpace(textBoxPort.Text))
            {
                m_publishDestinationInfo.FTPSite.Port = Convert.ToInt16(textBoxPort.Text);
            }

            m_publishDestinationInfo.FTPSite.Password = textBoxPassword.Text;
            m_publishDestinationInfo.FTPSite.UserName = textBoxUser.Text;
            m_publishDestinationInfo.FTPSite.WebURL = textBoxWebURL.Text;

        }

        /// <summary>
        /// Returns the folder picked in a folder browser, or an empty string if the user cancels.
        /// The default folder is preselected only when it names an existing directory.
        /// </summary>
        private string GetOutputFolder(string defaultFolder)
        {
            var result = string.Empty;

            var fb = new FolderBrowserDialog();
            if (!string.IsNullOrEmpty(defaultFolder) && Directory.Exists(defaultFolder))
            {
                fb.SelectedPath = defaultFolder;
            }

            if (fb.ShowDialog() == DialogResult.OK)
            {
                result = fb.SelectedPath;
            }

            return result;
        }

        /// <summary>
        /// Builds the station group tree: a "Station Groups" root with one child per static group
        /// using image 1 and one per dynamic group using image 2. Each child's Tag holds its group,
        /// which ButtonOK_Click casts back to IStationGroup; the root has no Tag. Each call appends
        /// the two resource images to imageListTreeView again.
        /// </summary>
        private void InitializeStationsTree()
        {
            imageListTreeView.Images.Add(Resources.folder_16);
            imageListTreeView.Images.Add(Resources.databases_blue_16);

            treeViewQueries.ImageList = imageListTreeView;
            treeViewQueries.Nodes.Clear();

            var projectFolders = BaseServices.Queries.GetQueriesList();

            var dataFolders = BaseServices.Queries.GetAllFolders();

            //Create Station Groups node
            var stationGroupNode = treeViewQueries.Nodes.Add(Resources.StationGroups);
            stationGroupNode.ImageIndex = 1;
            stationGroupNode.SelectedImageIndex = 1;

            // Create Static station group node
            var staticGroups = BaseServices.Stations.GetStaticStationGroups();
            foreach (var group in staticGroups)
            {
                var nodeStaticGroup = stationGroupNode.Nodes.Add(group.Name);
                nodeStaticGroup.ImageIndex = 1;
                nodeStaticGroup.SelectedImageIndex = 1;
                nodeStaticGroup.Tag = group;                
            }

            //Create Dynamic satation group node
            var dynamicGroups = BaseServices.Stations.GetDynamicStationGroups();
            foreach (var group in dynamicGroups)
            {
                var nodeDynamicGroup = stationGroupNode.Nodes.Add(group.Name);
                nodeDynamicGroup.ImageIndex = 2;
                nodeDynamicGroup.SelectedImageIndex = 2;
                nodeDynamicGroup.Tag = group;                
            }
        }

        /// <summary>
        /// Returns the child of QueriesNode whose folder Id equals the query's FolderId, or null
        /// when FolderId is null or no child matches. Every child's Tag must hold a FolderRecord
        /// for the cast in the loop to succeed.
        /// </summary>
        private TreeNode GetFolderNode(IQueryRecord query, TreeNode QueriesNode)
        {
            TreeNode folderNode = null;

            // Finding folder Id matched with the venu db record Folder Id
            if (query.FolderId != null)
            {
                foreach (TreeNode aNode in QueriesNode.Nodes)
                {
                    if (query.FolderId == ((FolderRecord)aNode.Tag).Id)
                    {
                        folderNode = aNode;
                        break;
                    }
                }
            }

            return folderNode;
        }

        /// <summary>
        /// PublicFTP needs link folder, web URL, host, user, password and port all non-blank, with
        /// the server folder optional; SWSFTP needs only the link folder. For Folder type the
        /// button keeps whatever state it had.
        /// </summary>
        private void UpdateOkButton()
        {
            if (m_publishDestinationInfo.DestinationType == OnlinePublishDestinationType.PublicFTP)
            {
                if (!string.IsNullOrWhiteSpace(textBoxLinkFolder.Text) &&
                    !string.IsNullOrWhiteSpace(textBoxWebURL.Text) &&
                    !string.IsNullOrWhiteSpace(textBoxFTPHost.Text) &&
                    !string.IsNullOrWhiteSpace(textBoxUser.Text) &&
                    !string.IsNullOrWhiteSpace(textBoxPassword.Text) &&
                    !string.IsNullOrWhiteSpace(textBoxPort.Text))
                {
                    buttonOK.Enabled = true;
                }
                else
                {
                    buttonOK.Enabled = false;
                }
            }
            else
            {
                if (m_publishDestinationInfo.DestinationType == OnlinePublishDestinationType.SWSFTP)
                {
                    if (!string.IsNullOrWhiteSpace(textBoxLinkFolder.Text))
                    {
                        buttonOK.Enabled = true;
                    }
                    else
                    {
                        buttonOK.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Uses imageListFields: 1 marks a column as not published, 2 as editable and 3 as
        /// read-only. Picking a sheet node marks all its columns and leaves the sheet's own image
        /// unchanged; with nothing selected nothing changes.
        /// </summary>
        private void SetNodeImage(int imageIndex)
        {
            if (treeViewTemplate.SelectedNode == null)
                return;

            // Root node?
            if (treeViewTemplate.SelectedNode.Level == 0)
            {
                // Change all child nodes
                foreach (TreeNode node in treeViewTemplate.SelectedNode.Nodes)
                {
                    node.ImageIndex = imageIndex;
                    node.SelectedImageIndex = imageIndex;
                }
            }
            else
            {
                treeViewTemplate.SelectedNode.ImageIndex = imageIndex;
                treeViewTemplate.SelectedNode.SelectedImageIndex = imageIndex;
            }            
        }

        /// <summary>
        /// A null or empty list gives a null table rather than an empty one, so ButtonOK_Click then
        /// passes null to the presenter.
        /// </summary>
        private DataTable ConvertStationListToDataTable(List<IStation> stationList)
        {
            if (stationList == null || stationList.Count == 0)
                return null;

            return BaseServices.Stations.GetStationsTableByList(stationList);
        }
        /// <summary>
        /// Each of the three field toolbar buttons marks the selected template node with its own
        /// image index through SetNodeImage.
        /// </summary>
        private void ToolStripButtonDontPublish_Click(object sender, EventArgs e)
        {
            try
            {
                SetNodeImage(1);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonEditable_Click(object sender, EventArgs e)
        {
            try
            {
                SetNodeImage(2);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonReadOnly_Click(object sender, EventArgs e)
        {
            try
            {
                SetNodeImage(3);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Container owning the designer-created components, such as the two image lists; Dispose
        /// releases it with the form.
        /// </summary>
        private IContainer components;
        private Panel panelPublicFTP;
        private TextBox textBoxLinkFolder;
        private Label labelLinkFolder;
        private TextBox textBoxWebURL;
        private Label labelWebURL;
        private TextBox textBoxPassword;
        private Label labelPass;
        private TextBox textBoxUser;
        private Label labelUser;
        private TextBox textBoxFTPHost;
        private Label labelFtpHost;
        private RadioButton radioButtonALTALIXFtp;
        private RadioButton radiobuttonPublicFtp;
        private Button buttonOK;
        private Button buttonCancel;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel statusLabel;
        private ToolStripProgressBar statusProgressBar;
        private CheckBox checkSelectStationGroups;
        private TreeView treeViewQueries;
        private ImageList imageListTreeView;
        private TextBox textBoxPort;
        private Label labelPort;
        private Label labelWebUrlSample;
        private Label labelFtpHostSample;
        private Label labelFtpFolderSample;
        private TextBox textBoxFTPServerFolder;
        private Label labelFtpFolder;
        private TabControl tabControl1;
        private TabPage tabPagePublish;
        private TabPage tabPageData;
        private Label labelNote;
        private Panel panelFolder;
        private Button buttonFolder;
        private TextBox textBoxFolder;
        private Label label1;
        private Panel panel1;
        private Panel panelButtons;
        private Label label2;
        private TreeView treeViewTemplate;
        private Panel panelFields;
        private ToolStrip toolStripFields;
        private ToolStripButton toolStripButtonDontPublish;
        private ToolStripButton toolStripButtonEditable;
        private ToolStripButton toolStripButtonReadOnly;
        private ImageList imageListFields;
        private Panel panelBrowserSupported;
        private Label label3;
        private Label labelSupportedBrowsers;
        private ListBox listBoxStationList;

        /// <summary>
        /// Disposes the component container only during explicit disposal, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout and event wiring. The default radio button is checked before its
        /// CheckedChanged handler is attached, so no handler runs here before the presenter exists;
        /// OK is the accept button and Cancel is the cancel button for Enter and Escape.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormPublishEDD));
            this.treeViewQueries = new TreeView();
            this.checkSelectStationGroups = new CheckBox();
            this.radioButtonALTALIXFtp = new RadioButton();
            this.radiobuttonPublicFtp = new RadioButton();
            this.panelPublicFTP = new Panel();
            this.labelFtpFolderSample = new Label();
            this.textBoxFTPServerFolder = new TextBox();
            this.labelFtpFolder = new Label();
            this.labelWebUrlSample = new Label();
            this.labelFtpHostSample = new Label();
            this.textBoxLinkFolder = new TextBox();
            this.textBoxPort = new TextBox();
            this.labelPort = new Label();
            this.textBoxPassword = new TextBox();
            this.labelLinkFolder = new Label();
            this.labelPass = new Label();
            this.textBoxUser = new TextBox();
            this.labelUser = new Label();
            this.textBoxWebURL = new TextBox();
            this.textBoxFTPHost = new TextBox();
            this.labelFtpHost = new Label();
            this.labelWebURL = new Label();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.statusStrip1 = new StatusStrip();
            this.statusProgressBar = new ToolStripProgressBar();
            this.statusLabel = new ToolStripStatusLabel();
            this.imageListTreeView = new ImageList(this.components);
            this.tabControl1 = new TabControl();
            this.tabPagePublish = new TabPage();
            this.panelFolder = new Panel();
            this.buttonFolder = new Button();
            this.textBoxFolder = new TextBox();
            this.label1 = new Label();
            this.panel1 = new Panel();
            this.tabPageData = new TabPage();
            this.panelFields = new Panel();
            this.treeViewTemplate = new TreeView();
            this.imageListFields = new ImageList(this.components);
            this.toolStripFields = new ToolStrip();
            this.toolStripButtonDontPublish = new ToolStripButton();
            this.toolStripButtonEditable = new ToolStripButton();
            this.toolStripButtonReadOnly = new ToolStripButton();
            this.label2 = new Label();
            this.labelNote = new Label();
            this.panelButtons = new Panel();
            this.panelBrowserSupported = new Panel();
            this.label3 = new Label();
            this.labelSupportedBrowsers = new Label();
            this.listBoxStationList = new ListBox();
            this.panelPublicFTP.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPagePublish.SuspendLayout();
            this.panelFolder.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabPageData.SuspendLayout();
            this.panelFields.SuspendLayout();
            this.toolStripFields.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.panelBrowserSupported.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewQueries
            // 
            resources.ApplyResources(this.treeViewQueries, "treeViewQueries");
            this.treeViewQueries.Name = "treeViewQueries";
            // 
            // checkSelectStationGroups
            // 
            resources.ApplyResources(this.checkSelectStationGroups, "checkSelectStationGroups");
            this.checkSelectStationGroups.Name = "checkSelectStationGroups";
            this.checkSelectStationGroups.UseVisualStyleBackColor = true;
            this.checkSelectStationGroups.CheckedChanged += new EventHandler(this.CheckStations_CheckedChanged);
            // 
            // radioButtonALTALIXFtp
            // 
            resources.ApplyResources(this.radioButtonALTALIXFtp, "radioButtonALTALIXFtp");
            this.radioButtonALTALIXFtp.Checked = true;
            this.radioButtonALTALIXFtp.Name = "radioButtonALTALIXFtp";
            this.radioButtonALTALIXFtp.TabStop = true;
            this.radioButtonALTALIXFtp.UseVisualStyleBackColor = true;
            this.radioButtonALTALIXFtp.CheckedChanged += new EventHandler(this.RadioButtonWelnenexFtp_CheckedChanged);
            // 
            // radiobuttonPublicFtp
            // 
            resources.ApplyResources(this.radiobuttonPublicFtp, "radiobuttonPublicFtp");
            this.radiobuttonPublicFtp.Name = "radiobuttonPublicFtp";
            this.radiobuttonPublicFtp.UseVisualStyleBackColor = true;
            this.radiobuttonPublicFtp.CheckedChanged += new EventHandler(this.RadiobuttonPublicFtp_CheckedChanged);
            // 
            // panelPublicFTP
            // 
            this.panelPublicFTP.Controls.Add(this.labelFtpFolderSample);
            this.panelPublicFTP.Controls.Add(this.textBoxFTPServerFolder);
            this.panelPublicFTP.Controls.Add(this.labelFtpFolder);
            this.panelPublicFTP.Controls.Add(this.labelWebUrlSample);
            this.panelPublicFTP.Controls.Add(this.labelFtpHostSample);
            this.panelPublicFTP.Controls.Add(this.textBoxLinkFolder);
            this.panelPublicFTP.Controls.Add(this.textBoxPort);
            this.panelPublicFTP.Controls.Add(this.labelPort);
            this.panelPublicFTP.Controls.Add(this.textBoxPassword);
            this.panelPublicFTP.Controls.Add(this.labelLinkFolder);
            this.panelPublicFTP.Controls.Add(this.labelPass);
            this.panelPublicFTP.Controls.Add(this.textBoxUser);
            this.panelPublicFTP.Controls.Add(this.labelUser);
            this.panelPublicFTP.Controls.Add(this.textBoxWebURL);
            this.panelPublicFTP.Controls.Add(this.textBoxFTPHost);
            this.panelPublicFTP.Controls.Add(this.labelFtpHost);
            this.panelPublicFTP.Controls.Add(this.labelWebURL);
            resources.ApplyResources(this.panelPublicFTP, "panelPublicFTP");
            this.panelPublicFTP.Name = "panelPublicFTP";
            // 
            // labelFtpFolderSample
            // 
            resources.ApplyResources(this.labelFtpFolderSample, "labelFtpFolderSample");
            this.labelFtpFolderSample.Name = "labelFtpFolderSample";
            // 
            // textBoxFTPServerFolder
            // 
            resources.ApplyResources(this.textBoxFTPServerFolder, "textBoxFTPServerFolder");
            this.textBoxFTPServerFolder.Name = "textBoxFTPServerFolder";
            // 
            // labelFtpFolder
            // 
            resources.ApplyResources(this.labelFtpFolder, "labelFtpFolder");
            this.labelFtpFolder.Name = "labelFtpFolder";
            // 
            // labelWebUrlSample
            // 
            resources.ApplyResources(this.labelWebUrlSample, "labelWebUrlSample");
            this.labelWebUrlSample.Name = "labelWebUrlSample";
            // 
            // labelFtpHostSample
            // 
            resources.ApplyResources(this.labelFtpHostSample, "labelFtpHostSample");
            this.labelFtpHostSample.Name = "labelFtpHostSample";
            // 
            // textBoxLinkFolder
            // 
            resources.ApplyResources(this.textBoxLinkFolder, "textBoxLinkFolder");
            this.textBoxLinkFolder.Name = "textBoxLinkFolder";
            this.textBoxLinkFolder.TextChanged += new EventHandler(this.TextBoxLinkFolder_TextChanged);
            // 
            // textBoxPort
            // 
            resources.ApplyResources(this.textBoxPort, "textBoxPort");
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.TextChanged += new EventHandler(this.TextBoxPort_TextChanged);
            // 
            // labelPort
            // 
            resources.ApplyResources(this.labelPort, "labelPort");
            this.labelPort.Name = "labelPort";
            // 
            // textBoxPassword
            // 
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.TextChanged += new EventHandler(this.TextBoxPassword_TextChanged);
            // 
            // labelLinkFolder
            // 
            resources.ApplyResources(this.labelLinkFolder, "labelLinkFolder");
            this.labelLinkFolder.Name = "labelLinkFolder";
            // 
            // labelPass
            // 
            resources.ApplyResources(this.labelPass, "labelPass");
            this.labelPass.Name = "labelPass";
            // 
            // textBoxUser
            // 
            resources.ApplyResources(this.textBoxUser, "textBoxUser");
            this.textBoxUser.Name = "textBoxUser";
            this.textBoxUser.TextChanged += new EventHandler(this.TextBoxUser_TextChanged);
            // 
            // labelUser
            // 
            resources.ApplyResources(this.labelUser, "labelUser");
            this.labelUser.Name = "labelUser";
            // 
            // textBoxWebURL
            // 
            resources.ApplyResources(this.textBoxWebURL, "textBoxWebURL");
            this.textBoxWebURL.Name = "textBoxWebURL";
            this.textBoxWebURL.TextChanged += new EventHandler(this.TextBoxWebURL_TextChanged);
            // 
            // textBoxFTPHost
            // 
            resources.ApplyResources(this.textBoxFTPHost, "textBoxFTPHost");
            this.textBoxFTPHost.Name = "textBoxFTPHost";
            this.textBoxFTPHost.TextChanged += new EventHandler(this.TextBoxFTPSite_TextChanged);
            // 
            // labelFtpHost
            // 
            resources.ApplyResources(this.labelFtpHost, "labelFtpHost");
            this.labelFtpHost.Name = "labelFtpHost";
            // 
            // labelWebURL
            // 
            resources.ApplyResources(this.labelWebURL, "labelWebURL");
            this.labelWebURL.Name = "labelWebURL";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.ButtonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.ButtonCancel_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
                this.statusProgressBar,
                this.statusLabel});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // statusProgressBar
            // 
            this.statusProgressBar.Name = "statusProgressBar";
            resources.ApplyResources(this.statusProgressBar, "statusProgressBar");
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            resources.ApplyResources(this.statusLabel, "statusLabel");
            // 
            // imageListTreeView
            // 
            this.imageListTreeView.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListTreeView.ImageStream")));
            this.imageListTreeView.TransparentColor = Color.Transparent;
            this.imageListTreeView.Images.SetKeyName(0, "query_16.png");
            this.imageListTreeView.Images.SetKeyName(1, "pin_blue.png");
            this.imageListTreeView.Images.SetKeyName(2, "pin_green.png");
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPagePublish);
            this.tabControl1.Controls.Add(this.tabPageData);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPagePublish
            // 
            this.tabPagePublish.Controls.Add(this.panelPublicFTP);
            this.tabPagePublish.Controls.Add(this.panelFolder);
            this.tabPagePublish.Controls.Add(this.panel1);
            resources.ApplyResources(this.tabPagePublish, "tabPagePublish");
            this.tabPagePublish.Name = "tabPagePublish";
            this.tabPagePublish.UseVisualStyleBackColor = true;
            // 
            // panelFolder
            // 
            this.panelFolder.Controls.Add(this.buttonFolder);
            this.panelFolder.Controls.Add(this.textBoxFolder);
            this.panelFolder.Controls.Add(this.label1);
            resources.ApplyResources(this.panelFolder, "panelFolder");
            this.panelFolder.Name = "panelFolder";
            // 
            // buttonFolder
            // 
            resources.ApplyResources(this.buttonFolder, "buttonFolder");
            this.buttonFolder.Name = "buttonFolder";
            this.buttonFolder.UseVisualStyleBackColor = true;
            this.buttonFolder.Click += new EventHandler(this.ButtonFolder_Click);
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
            // panel1
            // 
            this.panel1.Controls.Add(this.radioButtonALTALIXFtp);
            this.panel1.Controls.Add(this.radiobuttonPublicFtp);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // tabPageData
            // 
            this.tabPageData.Controls.Add(this.listBoxStationList);
            this.tabPageData.Controls.Add(this.panelFields);
            this.tabPageData.Controls.Add(this.label2);
            this.tabPageData.Controls.Add(this.labelNote);
            this.tabPageData.Controls.Add(this.checkSelectStationGroups);
            this.tabPageData.Controls.Add(this.treeViewQueries);
            resources.ApplyResources(this.tabPageData, "tabPageData");
            this.tabPageData.Name = "tabPageData";
            this.tabPageData.UseVisualStyleBackColor = true;
            // 
            // panelFields
            // 
            resources.ApplyResources(this.panelFields, "panelFields");
            this.panelFields.Controls.Add(this.treeViewTemplate);
            this.panelFields.Controls.Add(this.toolStripFields);
            this.panelFields.Name = "panelFields";
            // 
            // treeViewTemplate
            // 
            resources.ApplyResources(this.treeViewTemplate, "treeViewTemplate");
            this.treeViewTemplate.ImageList = this.imageListFields;
            this.treeViewTemplate.Name = "treeViewTemplate";
            // 
            // imageListFields
            // 
            this.imageListFields.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListFields.ImageStream")));
            this.imageListFields.TransparentColor = Color.Transparent;
            this.imageListFields.Images.SetKeyName(0, "table2.png");
            this.imageListFields.Images.SetKeyName(1, "document_plain.png");
            this.imageListFields.Images.SetKeyName(2, "document_edit.png");
            this.imageListFields.Images.SetKeyName(3, "document_lock.png");
            // 
            // toolStripFields
            // 
            this.toolStripFields.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripFields.Items.AddRange(new ToolStripItem[] {
                this.toolStripButtonDontPublish,
                this.toolStripButtonEditable,
                this.toolStripButtonReadOnly});
            resources.ApplyResources(this.toolStripFields, "toolStripFields");
            this.toolStripFields.Name = "toolStripFields";
            // 
            // toolStripButtonDontPublish
            // 
            this.toolStripButtonDontPublish.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDontPublish.Image = Resources.document_empty_16;
            resources.ApplyResources(this.toolStripButtonDontPublish, "toolStripButtonDontPublish");
            this.toolStripButtonDontPublish.Name = "toolStripButtonDontPublish";
            this.toolStripButtonDontPublish.Click += new EventHandler(this.ToolStripButtonDontPublish_Click);
            // 
            // toolStripButtonEditable
            // 
            this.toolStripButtonEditable.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonEditable.Image = Resources.document_edit_16;
            resources.ApplyResources(this.toolStripButtonEditable, "toolStripButtonEditable");
            this.toolStripButtonEditable.Name = "toolStripButtonEditable";
            this.toolStripButtonEditable.Click += new EventHandler(this.ToolStripButtonEditable_Click);
            // 
            // toolStripButtonReadOnly
            // 
            this.toolStripButtonReadOnly.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonReadOnly.Image = Resources.document_lock_16;
            resources.ApplyResources(this.toolStripButtonReadOnly, "toolStripButtonReadOnly");
            this.toolStripButtonReadOnly.Name = "toolStripButtonReadOnly";
            this.toolStripButtonReadOnly.Click += new EventHandler(this.ToolStripButtonReadOnly_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // labelNote
            // 
            resources.ApplyResources(this.labelNote, "labelNote");
            this.labelNote.Name = "labelNote";
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonOK);
            this.panelButtons.Controls.Add(this.buttonCancel);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // panelBrowserSupported
            // 
            this.panelBrowserSupported.BorderStyle = BorderStyle.FixedSingle;
            this.panelBrowserSupported.Controls.Add(this.label3);
            this.panelBrowserSupported.Controls.Add(this.labelSupportedBrowsers);
            resources.ApplyResources(this.panelBrowserSupported, "panelBrowserSupported");
            this.panelBrowserSupported.Name = "panelBrowserSupported";
            // 
            // label3
            // 
            this.label3.Image = Resources.speech_balloon_answer_16;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.label3.UseCompatibleTextRendering = true;
            // 
            // labelSupportedBrowsers
            // 
            resources.ApplyResources(this.labelSupportedBrowsers, "labelSupportedBrowsers");
            this.labelSupportedBrowsers.Name = "labelSupportedBrowsers";
            this.labelSupportedBrowsers.UseCompatibleTextRendering = true;
            // 
            // listBoxStationList
            // 
            this.listBoxStationList.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxStationList, "listBoxStationList");
            this.listBoxStationList.MultiColumn = true;
            this.listBoxStationList.Name = "listBoxStationList";
            // 
            // FormPublishEDD
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panelBrowserSupported);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.statusStrip1);
            this.Name = "FormPublishEDD";
            this.Load += new EventHandler(this.FormPublish_Load);
            this.panelPublicFTP.ResumeLayout(false);
            this.panelPublicFTP.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPagePublish.ResumeLayout(false);
            this.panelFolder.ResumeLayout(false);
            this.panelFolder.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabPageData.ResumeLayout(false);
            this.tabPageData.PerformLayout();
            this.panelFields.ResumeLayout(false);
            this.panelFields.PerformLayout();
            this.toolStripFields.ResumeLayout(false);
            this.toolStripFields.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.panelBrowserSupported.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
