using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.IO.Compression;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win;
using Infragistics.Win.IGControls;
using System.Reflection;
using System.Threading.Tasks;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.Interface;
using ZipFile = System.IO.Compression.ZipFile;

namespace GALMETRA.DataManagement.Core
{
    public class ShellForm : BaseForm
    {
        /// <summary>
        /// Size of an undocked form before it started resizing.
        /// </summary>
        private Size m_lastFormSize;

        /// <summary>
        /// The static shell form instance.
        /// </summary>
        private static ShellForm m_instance;

        /// <summary>
        /// Forms that have been undocked from the main form.
        /// </summary>
        private List<Form> m_childForms = new List<Form>();

        /// <summary>
        /// Forms that are cached and must not be closed.
        /// </summary>
        private List<Form> m_singleInstanceForms = new List<Form>();

        /// <summary>
        /// Main Toolstrip
        /// </summary>
        public ToolStrip MainToolStrip { get { return m_mainToolStrip; } }

        /// <summary>
        /// The static shell form instance.
        /// </summary>
        public static ShellForm Instance
        {
            get
            {
                // Created on the first access and reused afterwards.
                if (m_instance == null)
                {
                    m_instance = new ShellForm();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// The product name including edition and bitness.
        /// </summary>
        private string ProductNameWithEdition
        {
            get
            {
                // With a blank Edition the name is "<ProductName> <Bitness>". Otherwise the
                // Edition sits between them.
                if (string.IsNullOrWhiteSpace(Product.CurrentProduct.Edition))
                {
                    return Product.CurrentProduct.ProductName + " " + Product.CurrentProduct.Bitness;
                }
                return Product.CurrentProduct.ProductName + " " + Product.CurrentProduct.Edition + " " + Product.CurrentProduct.Bitness;
            }
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ShellForm"/> class.
        /// </summary>
        public ShellForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            Text = ProductNameWithEdition;
            try
            {
                // The temporary folder is emptied at every start. If deletion throws IOException,
                // the folder is not recreated and stays as it was, possibly partly emptied.
                if (Directory.Exists(IO.FilesAndFolders.TemporaryFolderPath))
                    Directory.Delete(IO.FilesAndFolders.TemporaryFolderPath, true);
                Directory.CreateDirectory(IO.FilesAndFolders.TemporaryFolderPath);
            }
            catch (IOException)
            {
                //deleting folder caused an exception, folder may still be in use.
                return;
            }
        }

        #endregion Constructors

        #region Public Methods

        public void SetProjectTree(Control control)
        {
            panelTree.Controls.Add(control);
        }

        /// <summary>
        /// Exit the application.
        /// </summary>
        private void CleanUp()
        {
            // Release license check out
            Licensing.Instance.CheckInLicense();

            try
            {
                if (Directory.Exists(IO.FilesAndFolders.TemporaryFolderPath))
                    Directory.Delete(IO.FilesAndFolders.TemporaryFolderPath, true);
            }
            catch (IOException)
            {
                //deleting folder caused an exception, folder may still be in use.
                return;
            }
        }


        #endregion	//Public Methods
               #region UI Events

        /// <summary>
        /// Show the form on the last known monitor and set last known position.
        /// </summary>
        /// <param name="sender">Object that triggered this event.</param>
        /// <param name="args">Event arguments</param>
        private void ShellForm_Load(object sender, EventArgs args)
        {
            SplashScreen.CloseForm();


            //Show on the screen we closed on.
            Screen originalScreen = SplashScreen.ActiveScreen();
            Screen currentScreen = Screen.FromControl(this);
            // The window moves only when a screen was recorded and it differs from the one the
            // form opened on.
            if (originalScreen != null && !originalScreen.DeviceName.Equals(currentScreen.DeviceName))
            {
                if (WindowState == FormWindowState.Maximized)
                {
                    // A maximized window first gets its location inside the target screen's
                    // working area. Setting Maximized again then maximizes it on that screen.
                    Location = new Point
                    {
                        X = originalScreen.WorkingArea.X,
                        Y = originalScreen.WorkingArea.Y
                    };
                    WindowState = FormWindowState.Maximized;
                }
                else
                {
                    // Keeps the position relative to the working area. For example, Location
                    // (1930, 100) on a screen whose area starts at X 1920 gives offset (10, 100).
                    // On a screen starting at (0, 0), the form moves to (10, 100).
                    Point offset = new Point
                    {
                        X = Location.X - currentScreen.WorkingArea.X,
                        Y = Location.Y - currentScreen.WorkingArea.Y
                    };

                    Location = new Point
                    {
                        X = originalScreen.WorkingArea.X + offset.X,
                        Y = originalScreen.WorkingArea.Y + offset.Y
                    };
                }
            }
            // Always maximize the Shell Form
            WindowState = FormWindowState.Maximized;

            try
            {
                // A layout failure is logged and startup continues with whatever tabs were shown.
                LoadTabLayout();
            }
            catch (Exception exception)
            {
                Logger.LogException(exception, Properties.Resources.msgErrorLoadingTabLayout);
            }

            // This is raised only after the saved tabs have been opened.
            CoreServices.Shell.FireModulesLoadedEvent();

            CheckForAvailableUpdates();

            //Check if this new verison of the program also has different tutorial files 
            Version progVersion = Version.Parse(Application.ProductVersion);
            Logger.LogVerbose("Program version: {0}", progVersion.ToString());
            Version lastInstallVersion = new Version(0,0,0,0);
            if (UserSettings.Default.LastTemplateVersion != null)
            {
                if (!Version.TryParse(UserSettings.Default.LastTemplateVersion, out lastInstallVersion))
                    lastInstallVersion = new Version(0, 0, 0, 0);
            }
            Logger.LogVerbose("Last template install version: {0}", lastInstallVersion.ToString(4));
            if (progVersion.CompareTo(lastInstallVersion) > 0)
            {
                //update user files
                ExtractTutorialFiles();

                InitiallizeUserDocuments initFiles = new InitiallizeUserDocuments();
                initFiles.ShowDialog();
                // LastTemplateVersion is not assigned in this method. Whatever the dialog left in
                // the settings is saved and then logged.
                UserSettings.Default.Save();
                Logger.LogVerbose("Template install version updated: {0}", UserSettings.Default.LastTemplateVersion);
            }

            //handle when the application is opened with a project file
            foreach (var arg in Environment.GetCommandLineArgs())
            {
                if (arg.EndsWith(Product.CurrentProduct.ProjectExtension, StringComparison.InvariantCultureIgnoreCase))
                {
                    try
                    {
                        CoreServices.Project.OpenProjectFile(arg, false, null, null);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex, $"Unable to open project file {arg} upon launch of {Product.CurrentProduct.ShortName}.");
                    }
                    break;
                }
            }

        }

        private void ExtractTutorialFiles()
        {
            try
            {
                string exeInstallFolder = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, Product.CurrentProduct.TutorialFilesZip);
                // A missing tutorial archive is skipped without logging.
                if (System.IO.File.Exists(exeInstallFolder))
                {
                    // Extracts into a "Tutorials" folder under the user documents. Any failure,
                    // including files that already exist, is logged and startup goes on.
                    ZipFile.OpenRead(exeInstallFolder).ExtractToDirectory(System.IO.Path.Combine(Infrastructure.Library.FilesAndFolders.UserDocumentsFolder, "Tutorials"));
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, "Failed to extract tutorial files.");
            }
        }

        /// <summary>
        /// Check for updates and show the update form.
        /// </summary>
        /// <remarks>
        /// Checking for updates will be started in a separate thread, since we would otherwise
        /// slow down the application start while waiting for the RSS-Feed.
        /// </remarks>
        private void CheckForAvailableUpdates()
        {
            // Get the correct SynchronizationContext on the UI thread Thread [Important!]
            TaskScheduler uiContext = TaskScheduler.FromCurrentSynchronizationContext();
            Common.Updates.ProductUpdates checkUpdates = null;
            bool showUpdates = false;


            // Runs on the scheduler that Start picks up. checkUpdates and showUpdates are captured
            // variables, written here and read by the continuation only after this body finishes.
            // If the body throws before the last assignment, showUpdates stays false and nothing
            // is shown.
            Task uiTask = new Task(new Action(() =>
            {
                string productNameWithEdition = Product.CurrentProduct.ProductName;
                if (!string.IsNullOrWhiteSpace(Product.CurrentProduct.Edition))
                {
                    productNameWithEdition += " " + Product.CurrentProduct.Edition;
                }

                string serialNumber = Licensing.Instance.GetSerialNumber();
                // A blank serial number is reported as "TRIAL".
                if (string.IsNullOrWhiteSpace(serialNumber))
                {
                    serialNumber = "TRIAL";
                }

                checkUpdates = new Common.Updates.ProductUpdates(Product.CurrentProduct.RSSFeedProductName,
                    Application.ProductVersion, Product.CurrentProduct.ProductName, productNameWithEdition, serialNumber)
                {
                    UseStagingURL = OverrideSettings.UseRSSStagingURL,
                    StagingURL = OverrideSettings.RSSStagingURL,
                    MailBox = "sales@vendor.example",
                    ExecutableName = System.IO.Path.GetFileName(Application.ExecutablePath),
                    MailSubject = String.Format(Properties.Resources.CheckUpdateMailSubject, productNameWithEdition)
                };

                // Without the override, updates show only when one is available and its next show
                // date has passed.
                if (OverrideSettings.AlwaysShowUpdates)
                    showUpdates = true;
                else
                    showUpdates = checkUpdates.IsAvailableForUpdate() && checkUpdates.PastNextShowDate();
            }));

            // The continuation runs on uiContext, so the update form is created on the UI thread.
            // ContinueWith runs it whether the task succeeded or faulted.
            uiTask.ContinueWith(result =>
            {
                if (showUpdates)
                {
                    UserControl updateControl = checkUpdates.GetUpdateControl();
                    if (updateControl != null)
                    {
                        Form frm = CoreServices.Shell.CreateModuleForm(updateControl, "Updates", Properties.Resources.ProductUpdates, true, AnonymousUsageAPI.Module.Updates);

                        // The reminder runs when the update form closes.
                        frm.FormClosed += (o, args) => checkUpdates.UpdateReminder();
                    }
                }
            }, uiContext);
            // Starts the task and executes in the main ui context...
            uiTask.Start();

        }

        /// <summary>
        /// Handle the main form's form closing event. Closes any open report before the main form closes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShellForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Errors closing the report are shown, but e.Cancel is left unchanged, so the
                // shell still closes.
                if (CoreServices.ReportEditor != null)
                    CoreServices.ReportEditor.CloseReport();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Called when the main form close event has run.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShellForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                CleanUp();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                // The shutdown event is sent even when CleanUp throws.
                AnonymousUsageAPI.SendApplicationShutdown("Application Shut down");
            }
        }

        /// <summary>
        /// Starts the license check timer for this form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShellForm_Layout(object sender, LayoutEventArgs e)
        {
            try
            {
                // Layout is raised many times, so SetCheckTimer runs on every layout pass.
                Licensing.Instance.SetCheckTimer(this);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Update the project name in the titlebar of the form.
        /// </summary>
        /// <param name="projectName">The project name.</param>
        public void UpdateTitleBarProjectName(string projectName, bool restrictedUser = false)
        {
            if (string.IsNullOrWhiteSpace(projectName))
            {
                Text = ProductNameWithEdition;
            }
            else
            {
                if (restrictedUser)
                {
                    // The title shows CurrentProject.Name. projectName only decides between a bare
                    // title and one with a project.
                    Text = ProductNameWithEdition + " [" + CoreServices.Project.CurrentProject.Name + "] - " + Properties.Resources.RestrictedUser;
                }
                else
                {
                    Text = ProductNameWithEdition + " [" + CoreServices.Project.CurrentProject.Name + "]";
                }
            }
            // The warning follows restrictedUser even when no project name is given.
            m_statusLabelRestrictedUserWarning.Visible = restrictedUser;
        }

        /// <summary>
        /// Registers a form as a single instance form.
        /// </summary>
        /// <remarks>
        /// Single instance forms cannot be closed, since they are cached. This
        /// method will prevent single instance forms to be closed.
        /// </remarks>
        /// <param name="form">a <see cref="Form"/></param>
        public void RegisterSingleInstanceForm(Form form)
        {
            m_singleInstanceForms.Add(form);
        }

        /// <summary>
        /// Docks the tabs view on the left side of the main application
        /// </summary>
        public void DockDeckWorkspaceLeft()
        {
            try
            {
                panelTree.Dock = DockStyle.Left;
                splitter.Dock = DockStyle.Left;
                FixTabUI();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Docks the tabs view on the right side of the main application
        /// </summary>
        public void DockDeckWorkspaceRight()
        {
            try
            {
                panelTree.Dock = DockStyle.Right;
                splitter.Dock = DockStyle.Right;
                FixTabUI();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Reset until we have a better way to size / resize the tabs View
        /// </summary>
        private void FixTabUI()
        {
            // Growing the panel by one pixel and shrinking it back forces a relayout at the same
            // width.
            panelTree.Width = panelTree.Width + 1;
            panelTree.Width = panelTree.Width - 1;
        }

        /// <summary>
        /// Set the status text on the main form.
        /// </summary>
        /// <param name="text">The text.</param>
        public void SetStatusText(string text)
        {
            m_statusLabel.Text = text;
            // Update repaints the strip right away, so the text appears even while the UI thread
            // stays busy.
            m_mainStatusStrip.Update();
        }

        /// <summary>
        /// Close the tab with the given name.
        /// </summary>
        /// <param name="tabName">The deck identifier.</param>
        public void CloseTab(string tabName)
        {
            try
            {
                foreach (Form formItem in Application.OpenForms)
                {
                    if (formItem.Name.Equals(tabName))
                    {
                        // The loop breaks right after Close, because the close changes
                        // Application.OpenForms. Only the first form with this exact,
                        // case-sensitive name is closed.
                        formItem.Close();
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Hide the tab with the given name.
        /// </summary>
        /// <param name="tabName">The deck identifier.</param>
        public bool HideTab(string tabName)
        {
            try
            {
                foreach (Form formItem in Application.OpenForms)
                {
                    if (formItem.Name.Equals(tabName))
                    {
                        bool canClose = true;
                        if (formItem is CanCloseHostForm)
                        {
                            // The form is shown and brought to front before CanClose runs, so the
                            // user can see the tab being asked about.
                            formItem.Show();
                            formItem.BringToFront();

                            CanCloseHostForm host = (CanCloseHostForm)formItem;
                            canClose = host.CanClose();
                        }
                        return canClose;
                    }
                }
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
            return true;
        }

        /// <summary>
        /// Checks if the specified tab is in the list of opened Forms.
        /// </summary>
        /// <param name="tabName"></param>
        /// <returns></returns>
        public bool ContainsTab(string tabName)
        {
            try
            {
                foreach (Form formItem in Application.OpenForms)
                {
                    if (formItem.Name.Equals(tabName))
                    {
                        return true;
                    }
                }
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
            return false;
        }

        /// <summary>
        /// Gets the module of the currently active tab form.
        /// </summary>
        /// <returns>The AnonymousUsageAPI Module of the active tab form.</returns>
        public AnonymousUsageAPI.Module? GetActiveTabFormModule()
        {
            // Returns null when there is no active tab, no form, or a Tag that isn't a Module.
            return ultraMdiTabWorkspace.ActiveTab?.Form?.Tag as AnonymousUsageAPI.Module?;
        }

        #endregion	// Public Methods 

        #region Tab Management

        /// <summary>
        /// Loads the tab layout created by the user
        /// </summary>
        private void LoadTabLayout()
        {
            // A null or blank list is replaced by the product defaults and saved. Later starts
            // then use the saved list.
            if (string.IsNullOrWhiteSpace(UserSettings.Default.StartUpTabList))
            {
                //There are no Startup tabs defined, use the default ones for this product
                foreach (string startUpModule in Product.CurrentProduct.StartUpModules)
                {
                    UserSettings.Default.StartUpTabList += startUpModule + ";";
                }
                UserSettings.Default.Save();
            }
            // The list is stored with a trailing ';', so Split returns an empty last entry. For
            // example, modules A and B give "A;B;" and then ["A", "B", ""]. Entries with no module
            // or no ShowTab are skipped.
            foreach (string item in UserSettings.Default.StartUpTabList.Split(';'))
            {
                ModuleIdentity thisModule = ModuleIdentity.GetModule(item);
                if (thisModule != null && thisModule.ShowTab != null)
                    thisModule.ShowTab();
            }
            // Nested tab groups are enabled only after the start-up tabs have been shown.
            ultraMdiTabWorkspace.AllowNestedTabGroups = DefaultableBoolean.True;
        }

        /// <summary>
        /// Restores layout of form if reference was lost
        /// </summary>
        private void UltraTabbedMdiManager_RestoreTab(object sender, RestoreTabEventArgs e)
        {
            // A non-null Form means the tab manager already has the form, and nothing needs
            // matching.
            if (e.Form != null)
                //No lost form reference to restore.
                return;
            try
            {
                //Loop through open child forms
                foreach (Form formItem in this.MdiChildren)
                {
                    // StoreTab persisted the form Name, so a tab is matched back to its form by
                    // name. Child forms need distinct names, because the first match wins.
                    if (e.Tab.PersistedInfo.Equals(formItem.Name))
                    {
                        e.Form = formItem;
                        e.Form.Visible = e.WasVisible;
                        if (e.Form.Visible && e.Form.Tag is AnonymousUsageAPI.Module)
                        {
                            AnonymousUsageAPI.Module module = (AnonymousUsageAPI.Module)e.Form.Tag;
                            AnonymousUsageAPI.SendUserAction(module, "Open");
                        }
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Resets the positions of the tabs to their predefined positions
        /// </summary>
        public void ResetTabLayout()
        {
            //save list of tabs to be closed
            List<Form> RegisteredTabs = new List<Form>();
            // Closing a form removes it from Application.OpenForms. Closing while enumerating that
            // collection would throw InvalidOperationException, so a copy is closed instead.
            foreach (Form form in Application.OpenForms)
            {
                RegisteredTabs.Add(form);
            }

            foreach (Form formItem in RegisteredTabs)
            {
                //do not close the main form
                if (formItem != this)
                    formItem.Close();
            }

            // Every form except the shell has just been closed, so the tabs reopen from the saved
            // start-up list.
            foreach (string item in UserSettings.Default.StartUpTabList.Split(';'))
            {
                ModuleIdentity thisModule = ModuleIdentity.GetModule(item);
                if (thisModule != null)
                    thisModule.ShowTab();
            }
        }

        /// <summary>
        /// Persist the child forms, that are located in the MDI 
        /// windows or tabs within, according to their name.
        /// </summary>
        private void UltraTabbedMdiManager_StoreTab(object sender, StoreTabEventArgs e)
        {
            try
            {
                // tab is no 'Document'
                if (e.Tab.IsCustomTab)
                    return;

                // Persist the child forms based on their name		
                e.Tab.PersistedInfo = e.Tab.Form.Name;
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Add an Undock menu item to the context menu
        /// </summary>
        private void UltraTabbedMdiManager_InitializeContextMenu(object sender, MdiTabContextMenuEventArgs e)
        {
            try
            {
                // An easy way of adding additional menu items
                // to the context menu is to clone the available
                // 'Close Tab' menu item. 
                IGMenuItem undockMenu = (IGMenuItem)((Menu)e.ContextMenu).MenuItems[0].CloneMenu();

                // Change the text and remove the image
                undockMenu.Text = "Undock Tab";
                undockMenu.Image = null;

                // Hook up the event handler and add it...
                undockMenu.Click += new System.EventHandler(UndockMenuItem_Click);
                ((Menu)e.ContextMenu).MenuItems.Add(undockMenu);
                // Place it on top
                undockMenu.Index = 0;
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Undocks the active tab
        /// </summary>
        private void UndockMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (ultraMdiTabWorkspace.ActiveTab != null)
                {
                    UndockTab(ultraMdiTabWorkspace.ActiveTab.Form);
                }
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Dock a tab, if the form is being moved back inside 
        /// the bounds of the main form.
        /// </summary>
        private void DockTab(Form form)
        {
            // These remove the handlers that UndockTab attached. Removing a handler that isn't
            // attached does nothing, so a form that was never undocked can pass through here too.
            form.ResizeBegin -= new EventHandler(Form_ResizeBegin);
            form.ResizeEnd -= new EventHandler(Form_ResizeEnd);
            form.FormClosing -= new FormClosingEventHandler(Form_FormClosing);
            form.MdiParent = this;
            m_childForms.Remove(form);

            if (form is IDockableControl)
            {
                (form as IDockableControl).Docked();
            }
        }

        /// <summary>
        /// Undocks the child form.
        /// </summary>
        /// <remarks>
        /// Undock the child form by removing it from the MDI parent so 
        /// that it can be moved freely. Give it the main form's icon 
        /// and set a decent initial size. Finally, attach a couple of resizing
        /// event handlers to it so that it can be docked back in.
        /// </remarks>
        private void UndockTab(Form form)
        {
            // Start undocking		
            form.MdiParent = null;

            // Need to reset the icon
            form.Icon = this.Icon;

            // A few minor details to tweak
            form.Location = Cursor.Position;
            // Undocked forms always start at 600 by 600 pixels, at the cursor.
            form.Size = new Size(600, 600);

            // Capture the resizing events.
            form.ResizeBegin += new EventHandler(Form_ResizeBegin);
            form.ResizeEnd += new EventHandler(Form_ResizeEnd);

            form.FormClosing += new FormClosingEventHandler(Form_FormClosing);
            // m_childForms holds forms while they are undocked. DockTab and a non-cached close
            // remove them.
            m_childForms.Add(form);

            if (form is IDockableControl)
            {
                (form as IDockableControl).Undocked();
            }
        }

        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            Form form = sender as Form;
            if (form != null)
            {
                // A cached form is never disposed. The close is cancelled, the form is hidden and
                // docked back, so the next request reuses the same instance.
                if (m_singleInstanceForms.Contains(form))
                {
                    e.Cancel = true;
                    form.Visible = false;
                    DockTab(form);
                }
                else
                {
                    m_childForms.Remove(form);
                }
            }
        }

        /// <summary>
        /// Keep a copy of the size before the resizing event.
        /// </summary>
        private void Form_ResizeBegin(object sender, EventArgs e)
        {
            try
            {
                Form frm = sender as Form;
                if (frm != null)
                {
                    m_lastFormSize = frm.Size;

                    // Give the form a chance to paint...
                    // Looks nicer this way...
                    Application.DoEvents();
                }
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// If the "undocked" form is being moved back inside the bounds
        /// of the main form then dock it back in.
        /// </summary>
        private void Form_ResizeEnd(object sender, EventArgs e)
        {
            try
            {
                Point p = Cursor.Position;

                // Get a reference to the form
                Form subForm = sender as Form;

                if (subForm != null)
                {
                    // If it hasn't grown just assume it was being moved
                    if (subForm.Size.Equals(m_lastFormSize))
                    {
                        // If the mouse is still in the bounds of the main form then dock the form back in
                        if (this.Bounds.Contains(p))
                        {
                            DockTab(subForm);
                            // DockTab made the form an MDI child, and ActiveTab is taken to be its
                            // tab. If the drop point lies over no tab group, the tab goes to the
                            // first group.
                            if (ultraMdiTabWorkspace.TabGroupFromPoint(p) == null)
                            {
                                ultraMdiTabWorkspace.ActiveTab.MoveToGroup(ultraMdiTabWorkspace.TabGroups[0]);
                            }
                            else
                            {
                                ultraMdiTabWorkspace.ActiveTab.MoveToGroup(ultraMdiTabWorkspace.TabGroupFromPoint(p));
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Detect a child window being dropped outside the MDI workspace, ie undocked.
        /// </summary>
        private void UltraTabbedMdiManager_TabDropped(object sender, MdiTabDroppedEventArgs e)
        {
            try
            {
                // If the child window was dropped outside of the
                // main form then take the form out the of main form
                if (!this.Bounds.Contains(Cursor.Position))
                {
                    // The drop point is in screen coordinates. Any drop outside the shell's bounds
                    // undocks the tab.
                    UndockTab(e.Tab.Form);
                }
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Properly closes secondary tabs when they are closing.
        /// </summary>
        /// <param name="sender">Object that triggered this event.</param>
        /// <param name="e">Event arguments</param>
        private void UltraMdiTabWorkspace_TabClosing(object sender, CancelableMdiTabEventArgs e)
        {
            try
            {
                if (e.Tab.Form == null)
                    return;

                // Hide selected tab
                e.Cancel = !HideTab(e.Tab.Form.Name);
                // The "Close" usage action is sent even when the close has just been cancelled.
                if (e.Tab.Form.Tag is AnonymousUsageAPI.Module)
                {
                    AnonymousUsageAPI.Module module = (AnonymousUsageAPI.Module)e.Tab.Form.Tag;
                    AnonymousUsageAPI.SendUserAction(module, "Close");
                }
                // Only forms that are not cached are closed here. A cancelled close or a
                // single-instance form is never closed by this handler.
                if (!e.Cancel && !m_singleInstanceForms.Contains(e.Tab.Form))
                {
                    // Unhook this handler while closing the form, so it is not re-entered.
                    ultraMdiTabWorkspace.TabClosing -= UltraMdiTabWorkspace_TabClosing;
                    e.Tab.Form.Close();
                    ultraMdiTabWorkspace.TabClosing += UltraMdiTabWorkspace_TabClosing;
                }
            }
            catch (Exception e2)
            {
                Common.Messaging.LogAndShowErrorMessage(e2);
            }
        }

        /// <summary>
        /// The goal of this method is to better deal with we're being dropped when tabs get drag and dropped.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UltraMdiTabWorkspace_TabDragging(object sender, CancelableMdiTabEventArgs e)
        {
            try
            {
                //Get basic tab group -- Deep, deep in the tabbed view stuff - this is the way to get the Tab Manager object.
                object tabGroup = e.Tab.TabGroup.GetType().GetProperty("TabManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e.Tab.TabGroup, null);

                //Get DragManager object
                object dragManager = tabGroup.GetType().GetProperty("DragManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tabGroup, null);
                Type t = dragManager.GetType();

                //Determines if we can be dragged outside of our parent.
                FieldInfo nocursor = t.GetField("noDragCursor", BindingFlags.NonPublic | BindingFlags.Instance);

                //Grabs the invalid cursor so we aren't showing an invalid cursor location.
                object invalidCursor = t.GetProperty("DragCursor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dragManager, null);
                // Copies the drag cursor into the field read as "noDragCursor", so a tab dragged
                // outside the workspace shows the normal drag cursor. This matches the
                // drop-outside case handled in TabDropped.
                nocursor.SetValue(dragManager, invalidCursor);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        #endregion Tab Management

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip m_mainStatusStrip;
        private System.Windows.Forms.ToolStripStatusLabel m_statusLabel;
        private System.Windows.Forms.ToolStripStatusLabel m_statusLabelRestrictedUserWarning;
        private System.Windows.Forms.MenuStrip m_mainMenuStrip;
        private System.Windows.Forms.ToolStrip m_mainToolStrip;
        private System.Windows.Forms.Splitter splitter;
        private Infragistics.Win.UltraWinTabbedMdi.UltraTabbedMdiManager ultraMdiTabWorkspace;
        private System.Windows.Forms.Panel panelTree;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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
            this.components = new System.ComponentModel.Container();
            this.m_mainStatusStrip = new System.Windows.Forms.StatusStrip();
            this.m_statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_statusLabelRestrictedUserWarning = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_mainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.m_mainToolStrip = new System.Windows.Forms.ToolStrip();
            this.splitter = new System.Windows.Forms.Splitter();
            this.ultraMdiTabWorkspace = new Infragistics.Win.UltraWinTabbedMdi.UltraTabbedMdiManager(this.components);
            this.panelTree = new System.Windows.Forms.Panel();
            this.m_mainStatusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraMdiTabWorkspace)).BeginInit();
            this.SuspendLayout();
            // 
            // m_mainStatusStrip
            // 
            this.m_mainStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_statusLabel,
            this.m_statusLabelRestrictedUserWarning});
            this.m_mainStatusStrip.Location = new System.Drawing.Point(240, 494);
            this.m_mainStatusStrip.Name = "m_mainStatusStrip";
            this.m_mainStatusStrip.Size = new System.Drawing.Size(458, 22);
            this.m_mainStatusStrip.TabIndex = 7;
            this.m_mainStatusStrip.Text = "_mainStatusStrip";
            // 
            // m_statusLabel
            // 
            this.m_statusLabel.Name = "m_statusLabel";
            this.m_statusLabel.Size = new System.Drawing.Size(39, 17);
            this.m_statusLabel.Text = "Ready";
            // 
            // m_statusLabelRestrictedUserWarning
            // 
            this.m_statusLabelRestrictedUserWarning.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_statusLabelRestrictedUserWarning.Name = "m_statusLabelRestrictedUserWarning";
            this.m_statusLabelRestrictedUserWarning.Size = new System.Drawing.Size(93, 17);
            this.m_statusLabelRestrictedUserWarning.Text = "[Restricted User]";
            this.m_statusLabelRestrictedUserWarning.ToolTipText = "You do not have full permision on this project and you may encounter difficulties" +
    " within the program.";
            this.m_statusLabelRestrictedUserWarning.Visible = false;
            // 
            // m_mainMenuStrip
            // 
            this.m_mainMenuStrip.Location = new System.Drawing.Point(0, 0);
            this.m_mainMenuStrip.Name = "m_mainMenuStrip";
            this.m_mainMenuStrip.Size = new System.Drawing.Size(698, 24);
            this.m_mainMenuStrip.TabIndex = 9;
            this.m_mainMenuStrip.Text = "m_mainMenuStrip";
            // 
            // m_mainToolStrip
            // 
            this.m_mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_mainToolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.m_mainToolStrip.Location = new System.Drawing.Point(0, 24);
            this.m_mainToolStrip.Name = "m_mainToolStrip";
            this.m_mainToolStrip.Size = new System.Drawing.Size(698, 25);
            this.m_mainToolStrip.TabIndex = 10;
            this.m_mainToolStrip.Text = "m_mainToolStrip";
            // 
            // splitter
            // 
            this.splitter.Location = new System.Drawing.Point(240, 49);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(3, 445);
            this.splitter.TabIndex = 14;
            this.splitter.TabStop = false;
            // 
            // ultraMdiTabWorkspace
            // 
            this.ultraMdiTabWorkspace.MdiParent = this;
            this.ultraMdiTabWorkspace.SettingsKey = "ShellForm.ultraMdiTabWorkspace";
            this.ultraMdiTabWorkspace.InitializeContextMenu += new Infragistics.Win.UltraWinTabbedMdi.MdiTabContextMenuEventHandler(this.UltraTabbedMdiManager_InitializeContextMenu);
            this.ultraMdiTabWorkspace.RestoreTab += new Infragistics.Win.UltraWinTabbedMdi.RestoreTabEventHandler(this.UltraTabbedMdiManager_RestoreTab);
            this.ultraMdiTabWorkspace.TabClosing += new Infragistics.Win.UltraWinTabbedMdi.CancelableMdiTabEventHandler(this.UltraMdiTabWorkspace_TabClosing);
            this.ultraMdiTabWorkspace.TabDragging += new Infragistics.Win.UltraWinTabbedMdi.CancelableMdiTabEventHandler(this.UltraMdiTabWorkspace_TabDragging);
            this.ultraMdiTabWorkspace.TabDropped += new Infragistics.Win.UltraWinTabbedMdi.MdiTabDroppedEventHandler(this.UltraTabbedMdiManager_TabDropped);
            this.ultraMdiTabWorkspace.StoreTab += new Infragistics.Win.UltraWinTabbedMdi.StoreTabEventHandler(this.UltraTabbedMdiManager_StoreTab);
            // 
            // panelTree
            // 
            this.panelTree.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelTree.Location = new System.Drawing.Point(0, 49);
            this.panelTree.Name = "panelTree";
            this.panelTree.Size = new System.Drawing.Size(240, 467);
            this.panelTree.TabIndex = 16;
            // 
            // ShellForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(698, 516);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.m_mainStatusStrip);
            this.Controls.Add(this.panelTree);
            this.Controls.Add(this.m_mainToolStrip);
            this.Controls.Add(this.m_mainMenuStrip);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.m_mainMenuStrip;
            this.Name = "ShellForm";
            this.Text = "Hydro GeoAnalyst";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ShellForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ShellForm_FormClosed);
            this.Load += new System.EventHandler(this.ShellForm_Load);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ShellForm_Layout);
            this.m_mainStatusStrip.ResumeLayout(false);
            this.m_mainStatusStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraMdiTabWorkspace)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Windows Form Designer generated code
    }
}
