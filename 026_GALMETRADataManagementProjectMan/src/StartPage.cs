/*
 * Hosts the start page: a left column of project actions and recent-project buttons, a tab showing
 * a new-features web page, and a support tab with machine details, local SQL Server services and
 * help links. User actions go to a StartPagePresenter, which is given this control as its view;
 * the presenter in turn fills the recent-project list through LoadHistoryList, which can be called
 * from any thread. Loading runs in a fixed order: OnLoad lets the presenter prepare and loads the
 * web page, then base.OnLoad raises Load, whose handler fills the system details.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ProjectManager.Properties;
using GALMETRA.DataManagement.ProjectManager.Views.ImportAQC;
using GALMETRA.Common;


namespace GALMETRA.DataManagement.ProjectManager
{
    public partial class StartPage : UserControl, IStartPage
    {
        #region Fields

        private StartPagePresenter _presenter;

        #endregion
        #region Properties

        /// <summary>
        /// Setting the presenter also points its View back at this control, so assigning null
        /// throws when View is set.
        /// </summary>
        public StartPagePresenter Presenter
        {
            get => _presenter;
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        public bool ShowOnStartUp
        {
            get => checkBoxShowOnStart.Checked;
            set => checkBoxShowOnStart.Checked = value;
        }

        public bool CloseOnProjectOpen
        {
            get => checkBoxHideOnProjectLoad.Checked;
            set => checkBoxHideOnProjectLoad.Checked = value;
        }

        #endregion
        #region Constructors

        public StartPage()
        {
            // Runs first because every designer control is null until InitializeComponent creates
            // it.
            InitializeComponent();
            Presenter = new StartPagePresenter();

            labelZALNEVEX.Text = Product.CurrentProduct.ProductName + @" " + Product.CurrentProduct.ProductVersion;

            linkLabelBuild.Text = $"{GALMETRA.DataManagement.ProjectManager.Properties.Resources.Build}: {Application.ProductVersion}";
            linkLabelVideosTutorials.Text = string.Format(GALMETRA.DataManagement.ProjectManager.Properties.Resources.ProductYoutubeLink, Product.CurrentProduct.ProductName); 
            buttonImportClassic.Visible = Licensing.Instance.ChemistryFeatureAvailable();

            // Walks the whole control tree so text boxes anywhere on the page become read-only.
            foreach (Control c in Controls)
            {
                SetReadOnly(c);
            }

            pictureBoxIcon.Image = Product.CurrentProduct.Icon.ToBitmap();
            checkBoxShowOnStart.Text = string.Format(Resources.ShowStartPageText, Product.CurrentProduct.ProductName);
        }

        #endregion
        #region Overriden Methods

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                _presenter.OnViewReady();
                RefreshNewFeatures();
                // base.OnLoad raises the Load event that fills the system details, so if
                // OnViewReady or RefreshNewFeatures throws, that event is skipped and the details
                // stay blank.
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// May be called from a worker thread; Invoke runs the rebuild synchronously on the UI
        /// thread, so the caller returns only after the list is rebuilt.
        /// </summary>
        public void LoadHistoryList(List<IHistoryItem> historyItems)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)(() => LoadHistoryListInvoke(historyItems)));
            }
            else
            {
                LoadHistoryListInvoke(historyItems);
            }
        }

        #endregion

        /// <summary>
        /// Replaces every existing entry, so an empty list leaves the panel empty; layout is
        /// suspended so the panel is arranged once after all buttons are added instead of once per
        /// button.
        /// </summary>
        private void LoadHistoryListInvoke(List<IHistoryItem> historyItems)
        {
            flowLayoutPanelHistory.SuspendLayout();
            flowLayoutPanelHistory.Controls.Clear();
            foreach (var historyItem in historyItems)
            {
                flowLayoutPanelHistory.Controls.Add(CreateNewHistoryListButton(historyItem));
            }
            flowLayoutPanelHistory.ResumeLayout();
        }

        /// <summary>
        /// Recurses into containers and only checks controls with no children; RichTextBox and
        /// TextBox are the two types made read-only, any other control is left unchanged.
        /// </summary>
        private void SetReadOnly(Control control)
        {
            if (control.Controls != null && control.Controls.Count > 0)
            {
                foreach (Control c in control.Controls)
                {
                    SetReadOnly(c);
                }
            }
            else
            {
                switch (control)
                {
                    case RichTextBox rtb: rtb.ReadOnly = true; break;
                    case TextBox tb: tb.ReadOnly = true; break;
                }
            }
        }

        /// <summary>
        /// Builds one flat, link-styled button per history entry, borrowing text alignment, image
        /// alignment and font from buttonInstallDemo so entries look like the action buttons.
        /// </summary>
        private Button CreateNewHistoryListButton(IHistoryItem historyItem)
        {
            var btn = new Button();
            btn.Size = new Size(160, 27);
            btn.FlatStyle = FlatStyle.Flat;
            btn.AutoSize = true;
            btn.FlatAppearance.BorderSize = 0;
            btn.Cursor = Cursors.Hand;
            btn.FlatAppearance.BorderColor = Color.White;
            btn.TextAlign = buttonInstallDemo.TextAlign;
            btn.ImageAlign = buttonInstallDemo.ImageAlign;
            btn.ForeColor = Color.Blue;
            btn.Font = buttonInstallDemo.Font;
            btn.TextImageRelation = TextImageRelation.ImageBeforeText;

            // The comparison is exact and case-sensitive, so only files whose extension matches
            // ProjectFileExtensionOld character for character get the bundled 16-pixel image; all
            // others get the product icon scaled to 24x24.
            if (Path.GetExtension(historyItem.ProjectFile).Equals(FilesAndFolders.ProjectFileExtensionOld))
            {
                btn.Image = Resources.zalnevex_vbh_16;
            }
            else
            {
                btn.Image = new Bitmap(Product.CurrentProduct.Icon.ToBitmap(), new Size(24, 24));
            }
            btn.Text = historyItem.ProjectName;
            // The full project path is kept in Tag for NewButton_Click and also shown as the
            // tooltip, while the visible text is only the project name.
            btn.Tag = historyItem.ProjectFile;
            btn.Click += NewButton_Click;
            var tt = new ToolTip();
            tt.SetToolTip(btn, historyItem.ProjectFile);
            return btn;
        }

        /// <summary>
        /// A null, relative or malformed address makes the Uri constructor throw; the exception
        /// reaches OnLoad's catch.
        /// </summary>
        private void RefreshNewFeatures()
        {
            var uri = new Uri(Product.CurrentProduct.NewFeaturesURL);
            webBrowserNewFeatures.Url = uri;
        }

        /// <summary>
        /// Fills the support tab's machine details and, when the product supports SQL Server, lists
        /// local SQL services in a grid sized to show every row.
        /// </summary>
        private void InitializeSystemInfo()
        {
            try
            {
                // Operating System
                string admin = SystemData.IsCurrentUserAdmin ? Resources.Administrator : Resources.NotAdministrator;
                string version = SystemData.Is64BitsOS ? Resources.Bits64 : Resources.Bits32;
                labelCurrentOs.Text = $@"{SystemData.WindowsVersion} {version}";
                labelServicepack.Text = SystemData.Servicepack;
                labelMemory.Text = $@"{SystemData.TotalMemory} GB";
                labelUser.Text = $@"{SystemData.CurrentUserName} ({admin})";
                labelZALNEVEXFolder.Text = Path.GetDirectoryName(Application.ExecutablePath);

                // SQL Server
                if (Product.CurrentProduct.GetSupportedDataSources().Contains("Microsoft SQLServer"))
                {
                    List<string> localServices = new List<string>();
                    List<string> localServicesVersion = new List<string>();

                    // Fills two parallel lists, so index i of the version list belongs to index i
                    // of the service list.
                    LocalServices.GetLocalSQLServices(ref localServices, ref localServicesVersion);

                    dataGridViewSQL.Rows.Clear();
                    // With no services found, the grid is hidden and labelNoSQL is shown instead.
                    if (localServices.Count == 0)
                    {
                        dataGridViewSQL.Visible = false;
                        labelNoSQL.Visible = true;
                    }
                    else
                    {
                        dataGridViewSQL.Visible = true;
                        labelNoSQL.Visible = false;

                        // Starts from the header height plus 2 pixels and adds each row's height
                        // so the grid needs no scrolling; for example a 23-pixel header and three
                        // 22-pixel rows give 23 + 2 + 66 = 91.
                        int height = dataGridViewSQL.ColumnHeadersHeight + 2;
                        for (int i = 0; i < localServices.Count; i++)
                        {
                            dataGridViewSQL.Rows.Add(localServices[i], localServicesVersion[i]);
                            height += dataGridViewSQL.Rows[i].Height;
                        }

                        dataGridViewSQL.Height = height;
                    }
                }
                else
                {
                    labelLocalSQLServices.Visible = false;
                    labelNoSQL.Visible = false;
                    dataGridViewSQL.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #region Event Handlers

        private void NewButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Tag holds the project path set by CreateNewHistoryListButton.
                if (sender is Button btn)
                {
                    _presenter.OpenProject(btn.Tag.ToString());
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonNewProject_Click(object sender, EventArgs e)
        {
            try
            {
                _presenter.CreateNewProject();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonOpenProject_Click(object sender, EventArgs e)
        {
            try
            {
                _presenter.BrowseForProject();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Also fires when CloseOnProjectOpen is set in code, so the presenter is told about
        /// programmatic changes as well as clicks.
        /// </summary>
        private void CheckBoxHideOnProjectLoad_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                _presenter.SetCloseOnProjectOpen(checkBoxHideOnProjectLoad.Checked);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxShowOnStart_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                _presenter.SetShowOnStartup(checkBoxShowOnStart.Checked);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonInstallDemo_Click(object sender, EventArgs e)
        {
            try
            {
                _presenter.InstallDemoProject();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonImportClassic_Click(object sender, EventArgs e)
        {
            try
            {
                // An open project has to be closed before the import dialog runs; any answer other
                // than Yes cancels with the project left open.
                if (CoreServices.Project.ProjectIsOpened)
                {
                    DialogResult result = Messaging.ShowYesNoMessage(Resources.CloseProjectConfirmation, false);
                    if (result != DialogResult.Yes)
                    {
                        return;
                    }
                    CoreServices.Project.CloseProject();
                }
                // The dialog is modal and the using block disposes it once it closes.
                using (var importForm = new ImportAQCForm())
                {
                    importForm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void LinkLabelVideoTutorials_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start(Core.Product.CurrentProduct.YoutubeVideosLink);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void LinkLabelOnlineFAQ_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start(Core.Product.CurrentProduct.FAQWebLink);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void LinkLabelTraining_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start("http://www.vendor-training.example/training");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Any failure opening the help topic, of any exception type, shows an information message
        /// instead of being logged.
        /// </summary>
        private void LinkLabelProblemStepRecorder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                CoreServices.Help.ShowHelpTopic(this, "screen_recording.htm");
            }
            catch
            {
                Messaging.ShowInformationMessage(Resources.CannotOpenPSR);
            }
        }

        /// <summary>
        /// Raised from base.OnLoad, after the presenter is ready and the web page has been
        /// requested.
        /// </summary>
        private void StartPage_Load(object sender, EventArgs e)
        {
            try
            {
                InitializeSystemInfo();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Stretches every history button to 10 pixels less than the panel width; a 250-pixel panel
        /// gives 240-pixel buttons.
        /// </summary>
        private void FlowLayoutPanel_Resize(object sender, EventArgs e)
        {
            try
            {
                foreach (Control control in flowLayoutPanelHistory.Controls)
                {
                    if (control is Button)
                    {
                        control.Width = flowLayoutPanelHistory.Width - 10;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Both linkLabel1 and linkLabelEmail use this handler, and the clicked link's visible text
        /// is the value passed to SendLogFileByEMail.
        /// </summary>
        private void LinkLabelEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                if (!(sender is LinkLabel ll))
                {
                    return;
                }

                CoreServices.Help.SendLogFileByEMail(ll.Text);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                // Restores the normal cursor on every path, including the early return and any
                // exception.
                Cursor = Cursors.Default;
            }
        }

        private void LinkLabelReleaseNotes_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start(Presenter.WebReleaseNotes);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        #region Dispose logic


        /// <summary>
        /// Disposes the presenter before the designer components; the null check covers a presenter
        /// that was never assigned.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _presenter?.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
