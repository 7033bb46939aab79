using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using System.Drawing;
using GALMETRA.DataManagement.Data.Design;
using System.IO;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Controls.UserControls;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// The shell form and the module menu are static, so they are shared by every instance of this
    /// service.
    /// </summary>
    public class ShellService : ProjectListener, IShellService, IStatusListener
    {
        #region Private fields

        private static ShellForm m_shellForm;

        private static ToolStripMenuItem m_moduleMenuItem;
        private ToolStripMenuItem m_viewMenu;
        private List<TemplateTreeView> m_listTemplateTreeViews;
        #endregion

        #region Public Events

        /// <summary>
        /// Occurs when the IShellService's ShowProgramSettings method is called.
        /// </summary>
        public event EventHandler<SettingsLaunchingEventArgs> ProgramSettingsLaunching;

        /// <summary>
        /// Occurs after program settings have been changed.
        /// </summary>
        public event EventHandler ProgramSettingsChanged;

        /// <summary>
        /// Occurs when a user changes the page size.
        /// </summary>
        public event EventHandler PageSizeChanged;

        /// <summary>
        /// Occurrs when all modules have been loaded.
        /// </summary>
        public event EventHandler ModulesLoaded;

        /// <summary>
        /// Occurs when the online sharing controls need to be shown.
        /// </summary>
        public event EventHandler<OnlineSharingLaunchingEventArgs> OnlineSharingLaunching;
        #endregion

        #region Public Properties

        private static ShellForm Shell
        {
            get
            {
                // The form is fetched lazily. Members that use m_shellForm directly depend on this
                // getter having run first.
                if (m_shellForm == null)
                {
                    m_shellForm = ShellForm.Instance;
                }
                return m_shellForm;
            }
        }
        #endregion

        #region Constructors

        public ShellService()
        {
            m_listTemplateTreeViews = new List<TemplateTreeView>();
        }
        #endregion

        #region Public Methods
        public void FireModulesLoadedEvent()
        {
            if (ModulesLoaded != null)
                ModulesLoaded(this, new EventArgs());
        }
        /// <summary>
        /// Adds a MenuItem to the Menu tab.
        /// </summary>
        /// <param name="menuItem">The MenuItem to add.</param>
        public void AddModuleMenuItem(ToolStripMenuItem menuItem)
        {


            // The Modules menu is created on first use, so it appears only once some module adds
            // an item. Being static, it is shared across instances.
            if (m_moduleMenuItem == null)
            {
                m_moduleMenuItem = new ToolStripMenuItem(Properties.Resources.ModuleMenuTitle);
                m_moduleMenuItem.Image = Properties.Resources.gears_16;
                Shell.MainMenuStrip.Items.Add(m_moduleMenuItem);
            }
            m_moduleMenuItem.DropDownItems.Add(menuItem);
        }

        /// <summary>
        /// Adds a menu item to the View menu.
        /// </summary>
        /// <param name="menuItem">The menu item to add.</param>
        public void AddViewMenuItem(ToolStripMenuItem menuItem)
        {
            // The View menu is also created lazily, but this field is per instance, so each
            // instance would add its own menu.
            if (m_viewMenu == null)
            {
                m_viewMenu = new ToolStripMenuItem(Properties.Resources.ViewMenuTitle);
                m_viewMenu.Image = Properties.Resources.windows_16;
                Shell.MainMenuStrip.Items.Add(m_viewMenu);
            }
            m_viewMenu.DropDownItems.Add(menuItem);
        }

        /// <summary>
        /// Adds a menu item to the menu strip.
        /// </summary>
        /// <param name="menuItem">The menu item to add.</param>
        public void AddMenuItem(ToolStripMenuItem menuItem)
        {
            Shell.MainMenuStrip.Items.Add(menuItem);
        }

        /// <summary>
        /// Adds a menu item into the main menu named menuText, right after its item named
        /// afterItemText (at the end when there is none). Names are compared without their '&amp;'.
        /// </summary>
        public void AddMenuItemToMenu(string menuText, ToolStripMenuItem menuItem, string afterItemText)
        {
            ToolStripMenuItem menu = Shell.MainMenuStrip.Items.OfType<ToolStripMenuItem>()
                .FirstOrDefault(m => m.Text.Replace("&", "") == menuText);
            if (menu == null)
            {
                return;
            }
            ToolStripItem after = menu.DropDownItems.Cast<ToolStripItem>()
                .FirstOrDefault(i => i.Text != null && i.Text.Replace("&", "") == afterItemText);
            menu.DropDownItems.Insert(after == null ? menu.DropDownItems.Count : menu.DropDownItems.IndexOf(after) + 1, menuItem);
        }

        /// <summary>
        /// Adds a shortcut for the program into the shortcut bar.
        /// </summary>
        /// <param name="module">The module to add a shortcut for.</param>
        /// <returns>The <see cref="ToolStripButton"/> that was created.</returns>
        public ToolStripButton AddModuleButton(ModuleIdentity module)
        {
            // Buttons start disabled and show only their icon, with the name kept as the tooltip
            // text.
            ToolStripButton tsb = new ToolStripButton
            {
                Text = module.Name,
                Image = module.Icon,
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Enabled = false,
            };

            tsb.Click += new EventHandler(
                delegate(object s, EventArgs e)
                {
                    module.ShowTab();
                });
            
            // Both settings hold module ids separated by semicolons, for example "a;b;"; empty
            // entries are dropped.
            string[] ToolStripOrderArray = UserSettings.Default.ToolStripOrder.Split(new char[]{';'},StringSplitOptions.RemoveEmptyEntries);
            string[] HiddenToolStripModules = UserSettings.Default.HiddenToolStripModules.Split(new char[]{';'},StringSplitOptions.RemoveEmptyEntries);
            int MatchingIndex = 0;

            // If the module is present in HiddenToolstripModule 
            foreach (string str in HiddenToolStripModules)
            {
                // A hidden module's button is returned without being added to the strip or to the
                // saved order.
                if(module.Id.Equals(str))
                {
                    return tsb;
                }
            }

            for (int ToolStripOrderIndex = 0; ToolStripOrderIndex < ToolStripOrderArray.Length; ToolStripOrderIndex++)
            {
                if (ToolStripOrderArray[ToolStripOrderIndex].Equals(module.Id))
                {
                    // The Tag holds the saved position, which the insertion loop compares against.
                    // If the id is not found, MatchingIndex stays 0.
                    tsb.Tag = ToolStripOrderIndex;
                    MatchingIndex = ToolStripOrderIndex;
                    break;
                }
            }
            // An unknown module is appended to the saved order, so it gets a position on the next
            // start.
            if (tsb.Tag == null) 
            {
                // if shortcut item name is not present in the user settings then appned at the end of string
                UserSettings.Default.ToolStripOrder = UserSettings.Default.ToolStripOrder + module.Id + ";";
                UserSettings.Default.Save();
            }

            // Get the menu item already in toolstrip
            for (int i = 0; i < m_shellForm.MainToolStrip.Items.Count; i++)
            {
                ToolStripButton ItemAlreadyInToolStrip = m_shellForm.MainToolStrip.Items[i] as ToolStripButton;

                if (ItemAlreadyInToolStrip != null)
                {
                    // An untagged button marks the end of the ordered buttons. At index 0 the new
                    // button goes at the end instead of the front.
                    if (ItemAlreadyInToolStrip.Tag == null)
                    {
                        if (i == 0)
                        {
                            m_shellForm.MainToolStrip.Items.Add(tsb);
                            return tsb;
                        }
                        else
                        {
                            m_shellForm.MainToolStrip.Items.Insert(i, tsb);
                            return tsb;
                        }
                    }
                    // The button goes in before the first one with a higher saved position, so
                    // positions stay ascending. For example, positions 0 and 2 with a new one at 1
                    // end up as 0, 1, 2.
                    if (Convert.ToInt32(ItemAlreadyInToolStrip.Tag) > MatchingIndex)
                    {
                        m_shellForm.MainToolStrip.Items.Insert(i, tsb);
                        return tsb;
                    }

                }
            }
            // Reached when no button has a higher position or an untagged one; the button is
            // appended.
            m_shellForm.MainToolStrip.Items.Add(tsb);
            return tsb;
        }


        /// <summary>
        /// Removes a shortcut from the shortcut bar.
        /// </summary>
        /// <param name="button">The shortcut to remove.</param>
        public void RemoveModuleButton(ToolStripButton button)
        {
            // The Contains check makes removing a button that is not on the strip do nothing.
            if (m_shellForm.MainToolStrip.Items.Contains(button))
                m_shellForm.MainToolStrip.Items.Remove(button);
        }

        /// <summary>
        /// Creates a MDI child form for the specified control. 
        /// </summary>
        /// <param name="formContent">The control shown in the form.</param>
        /// <param name="formName">The name of the form.</param>
        /// <param name="formTitle">The title of the form.</param>
        /// <param name="singleInstance">Whether the form is registered as a single instance form.</param>
        /// <param name="module">The module the form belongs to.</param>
        /// <returns>The new form.</returns>
        public Form CreateModuleForm(UserControl formContent, string formName, string formTitle, bool singleInstance,AnonymousUsageAPI.Module module)
        {
            Form newForm = new CanCloseHostForm();
            // The Tag holds the module so the form can be tied back to its usage category.
            newForm.Tag = module;
            newForm.Name = formName;
            newForm.Text = formTitle;
            newForm.Controls.Add(formContent);
            formContent.Dock = DockStyle.Fill;




            // The form must become an MDI child before Show, or it opens as a separate top-level
            // window.
            newForm.MdiParent = Shell;

            newForm.Show();

            // Registration happens after Show, so the form is already visible when it is
            // registered.
            if (singleInstance)
                Shell.RegisterSingleInstanceForm(newForm);

            // Opening is recorded only if the form is still visible after Show.
            if (newForm.Visible)
            {
                AnonymousUsageAPI.SendUserAction(module, "Open");
            }
            return newForm;
        }

        /// <summary>
        /// Docks the project tree to the left.
        /// </summary>
        public void DockProjectTreeLeft()
        {
            Shell.DockDeckWorkspaceLeft();
        }

        /// <summary>
        /// Docks the project tree to the right.
        /// </summary>
        public void DockProjectTreeRight()
        {
            Shell.DockDeckWorkspaceRight();
        }

        /// <summary>
        /// Loads the specified control into the shell's project tree.
        /// </summary>
        /// <param name="control">The control to be shown on the project tree.</param>
        public void SetProjectTree(Control control)
        {
            Shell.SetProjectTree(control);
        }

        /// <summary>
        /// Sets the status text in the shell's status bar.
        /// </summary>
        /// <param name="text">The text to display.</param>
        public void SetStatusText(string text)
        {
            Shell.SetStatusText(text);
        }

        /// <summary>
        /// Reset the shell's status text to the default text.
        /// </summary>
        public void ResetStatusText()
        {
            Shell.SetStatusText(DataManagement.Core.Properties.Resources.DefaultStatusText);
        }

        public void CloseTab(string tabName)
        {
            Shell.CloseTab(tabName);
        }

        public bool SelectTab(string tabName)
        {
            // Searches every open form by name, not only tabs, and focuses the first match. Mono
            // lists a tab made before the shell window shows only once the window shows it (and
            // focusing it earlier would leave it hidden), so the shell's MDI children count too.
            foreach (Form openForm in Application.OpenForms.Cast<Form>().Concat(Shell.MdiChildren))
            {
                if (openForm.Name.Equals(tabName))
                {
                    if (openForm.IsHandleCreated)
                        openForm.Focus();
                    return true;
                }
            }
            return false;
        }

        public bool ContainsTab(string tabName)
        {
            return Shell.ContainsTab(tabName);
        }

        public bool CanCloseAll()
        {
            // The active child is saved so it can be brought back after each form is raised to ask
            // about closing.
            Form activeForm = Shell.ActiveMdiChild;

            // A copy: a host that asks (a message box) opens a form while the list is walked.
            var openForms = new List<Form>();
            foreach (Form f in Application.OpenForms)
            {
                openForms.Add(f);
            }

            foreach (Form f in openForms)
            {
               CanCloseHostForm chf = f as CanCloseHostForm;
               if (chf != null)
               {
                   // Each visible host is raised before it is asked, so the user can see which
                   // form is prompting. The first refusal stops the check.
                   if (chf.Visible)
                   {
                       chf.Show();
                       chf.BringToFront();
                       if (!chf.CanClose())
                           return false;
                   }
               }
            }

            if (activeForm != null)
            {
                activeForm.Show();
                activeForm.BringToFront();
            }

            return true;
        }

        /// <summary>
        /// Shows the "About" form.
        /// </summary>
        public void ShowAboutForm()
        {
            AboutForm form = new AboutForm();

            form.ShowDialog();
        }

        /// <summary>
        /// Shows the program settings.
        /// </summary>
        public void ShowProgramSettings()
        {
            this.ShowProgramSettings(string.Empty);
        }

        public void ShowProgramSettings(string settingsPageKey)
        {
            try
            {
                using (ProgramSettings settingsForm = new ProgramSettings())
                {
                    // Settings changes are passed on with the form as the sender, not this
                    // service.
                    settingsForm.SettingsChanged += new EventHandler((s, e) =>
                    {
                        if (this.ProgramSettingsChanged != null)
                            this.ProgramSettingsChanged(s, e);
                    });
                    settingsForm.InitialPage = settingsPageKey;

                    //Let others add extensions to the settings form
                    var args = new SettingsLaunchingEventArgs(settingsForm);
                    // Handlers add pages before the dialog is shown; the form is passed as the
                    // sender.
                    if (this.ProgramSettingsLaunching != null)
                        this.ProgramSettingsLaunching(settingsForm, args);

                    AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ProgramSettings, "Open");
                    settingsForm.ShowDialog();
                    AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ProgramSettings, "Close");


                }
            }
            catch (Exception ex)
            {

                // Any failure, including one from a handler, is logged and shown rather than
                // thrown.
                Messaging.LogAndShowErrorMessage(ex);
            }

        }

        public IEnumerable<ICustomModule> GetInstalledModules()
        {

            List<ICustomModule> modules = new List<ICustomModule>();
            // Modules are found in the all-users application data folder. If the folder is
            // missing, an empty list is returned.
            string modulesRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Hydro GeoAnalyst", "Modules");
            if (!Directory.Exists(modulesRoot))
            {
                return modules;
            }
            IEnumerable<string> moduleFolders = Directory.EnumerateDirectories(modulesRoot);
            // The unload file lists entry assemblies, one per line, that are disabled for this
            // user.
            List<string> unloadQueue = new List<string>();
            string unloadQueuePath = Path.Combine(FilesAndFolders.UserApplicationFolder, "unload");

            if (File.Exists(unloadQueuePath))
            {
                unloadQueue = new List<string>(File.ReadAllLines(unloadQueuePath));
            }

            foreach (string folder in moduleFolders)
            {
                try
                {
                    // A folder that fails to load is logged and skipped, so one broken module does
                    // not hide the others.
                    CustomModule module = new CustomModule(folder);
                    module.Enabled = (!unloadQueue.Contains(module.EntryAssembly));
                    modules.Add(module);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex, "Failed to load custom module from '{0}'", folder);
                }
            }
            return modules;
        }


        public void EnableModule(ICustomModule module)
        {
            List<string> unloadQueue = new List<string>();
            string unloadQueuePath = Path.Combine(FilesAndFolders.UserApplicationFolder, "unload");

            if (File.Exists(unloadQueuePath))
            {
                unloadQueue = new List<string>(File.ReadAllLines(unloadQueuePath));
            }

            // Only the first match is removed, and the loop returns right after the list changes,
            // so enumeration never continues over the modified list.
            foreach (string moduleInUnload in unloadQueue)
            {
                if (moduleInUnload.Equals(module.EntryAssembly))
                {
                    unloadQueue.Remove(moduleInUnload);
                    // The file is rewritten only if the module was listed; otherwise nothing is
                    // written.
                    File.WriteAllLines(unloadQueuePath, unloadQueue);
                    return;
                }
            }
        }

        public void DisableModule(ICustomModule module)
        {
            List<string> unloadQueue = new List<string>();
            string unloadQueuePath = Path.Combine(FilesAndFolders.UserApplicationFolder, "unload");

            if (File.Exists(unloadQueuePath))
            {
                unloadQueue = new List<string>(File.ReadAllLines(unloadQueuePath));
            }

            //Do nothing if already disabled
            foreach (string moduleInUnload in unloadQueue)
            {
                // Exact, case-sensitive match, so the same assembly is never listed twice.
                if (moduleInUnload.Equals(module.EntryAssembly))
                {
                    return;
                }
            }

            unloadQueue.Add(module.EntryAssembly);//The module is enabled, we want to disable it
            // This creates the unload file when it does not exist yet.
            File.WriteAllLines(unloadQueuePath, unloadQueue);
        }

        public void RemoveModule(ICustomModule module)
        {    
        }

        /// <summary>
        /// Clears the registration of the tabs and then reregisters them to ensure that they are showing
        /// This fixes the issue where query design tab is opened on a second monitor and doesnt get the focus when the user goes to select it.
        /// </summary>
        public void ResetTabLayout()
        {
            // Reads m_shellForm directly, so the Shell getter must have run first.
            m_shellForm.ResetTabLayout();
        }      

        public void GetOnlineSharingControls(IOnlineSharingHost host)
        {
            if (OnlineSharingLaunching != null)
                OnlineSharingLaunching(this, new OnlineSharingLaunchingEventArgs(host));
        }

        protected override void OnProjectOpened()
        {
            // A read-only marker is shown when the user lacks full database permissions.
            m_shellForm.UpdateTitleBarProjectName(BaseServices.Projects.CurrentProject.Name,
                !CoreServices.Data.UserHasFullDatabasePermissions);
        }

        protected override void OnProjectClosed()
        {
            m_shellForm.UpdateTitleBarProjectName(string.Empty, false);

            // Disposed views are kept in the list but skipped by ClearTreeView.
            foreach (TemplateTreeView treeView in m_listTemplateTreeViews)
            {
                ClearTreeView(treeView);
            }
        }

        protected override void OnProjectOpening()
        {
            try
            {
                foreach (TemplateTreeView treeView in m_listTemplateTreeViews)
                {
                    LoadTreeView(treeView);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public void RegisterTemplateTreeView(TemplateTreeView treeView)
        {
            // The view is loaded right away, so one registered while a project is open still gets
            // the current template.
            m_listTemplateTreeViews.Add(treeView);
            LoadTreeView(treeView);
        }

        public  void LoadTreeView(TemplateTreeView treeView)
        {
            // Without a template the view keeps whatever it had before.
            if (BaseServices.TemplateService.Template != null)
            {
                treeView.Template = BaseServices.TemplateService.Template;

            }
        }

        public bool AdvancedTemplateViewMode()
        {
            return OverrideSettings.ShowAdvancedTemplateView;
        }

        private void ClearTreeView(TemplateTreeView treeView)
        {
            if (!treeView.IsDisposed)
            {
                treeView.Template = null;
            }
        }

        /// <summary>
        /// Asks the user to provide a folder name
        /// </summary>
        /// <param name="zalnevexModule">module</param>
        /// <param name="defaultName">The default value of the input box.</param>
        /// <exception cref="ApplicationException">In case there is a problem creating an unique name.</exception>
        /// <returns>The new name or null if the user canceled the operation.</returns>
        public string PromptForFolderName(ModuleId zalnevexModule, string defaultName)
        {
            using (InputBox input = new InputBox(CoreServices.Help))
            {
                input.Text = Properties.Resources.InputBoxTitleForCreateNewFolder;
                input.DescriptionText = Properties.Resources.InputBoxDescriptionGroupingText;
                // Names are limited to 50 characters.
                input.TextMaxLength = 50;
                input.HelpTopicName = "about_interface.htm#projecttree";

                // Names already used by this module's folders are rejected by the input box.
                List<string> existingNames = GetFolderNames((int)zalnevexModule);
                input.RestrictedValues = existingNames;
                input.RestrictedValuesErrorMessage = Properties.Resources.FolderNameAlreadyInUse;

                if (String.IsNullOrWhiteSpace(defaultName))
                {
                    defaultName = Properties.Resources.NewFolder;
                }

                // The default is made unique ignoring case, so it differs from every existing
                // name.
                input.Value = existingNames.GetUniqueValue(defaultName, StringComparison.InvariantCultureIgnoreCase);

                if (input.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }

                // The result is trimmed after validation, so a name with extra spaces around an
                // existing one may still pass.
                return input.Value.Trim();
            }
        }

        /// <summary>
        /// Sets the number of stations to return per page.
        /// </summary>
        /// <param name="pageSize">The number of stations.</param>
        public void SetPageSize(int pageSize)
        {
            // An unchanged size returns early, which avoids reloading the list and raising the
            // event.
            if (DataAccess.Instance.PageSize == pageSize)
                return;

            DataAccess.Instance.PageSize = pageSize;
            if (CoreServices.Project.ProjectIsOpened)
                BaseServices.StationList.ReloadList();

            if (PageSizeChanged != null)
                PageSizeChanged(this, new EventArgs());
        }

        /// <summary>
        /// Gets the list of folder names.
        /// </summary>
        /// <returns>The list of folder names.</returns>
        private List<string> GetFolderNames(int moduleId)
        {
            List<string> listNames = new List<string>();
            DataTable dataTable = BaseServices.Folders.GetAllFolders(moduleId);

            // A null table counts as no folders, so any name is allowed.
            if (dataTable == null)
            {
                return listNames;
            }

            foreach (DataRow dataRow in dataTable.Rows)
            {
                listNames.Add(dataRow.GetValueAsString("Name"));
            }

            return listNames;
        }        
        #endregion
    }
}
