/*
 * Hooks an R statistics module into the host shell. It gives the module a toolbar button, a menu
 * entry and a project tree node that lists R scripts inside statistics folders. Load registers the
 * button and menu item and creates a hidden tree root, and it subscribes to
 * ScriptService.ScriptsUpdated so that any reported script change rebuilds the tree. Opening a
 * project creates the folder manager and context menu, enables the button and menu item, then
 * shows and fills the tree; closing a project closes every open console form, disables the
 * controls and empties the tree. Tree callbacks store the selected script or folder in fields that
 * the context-menu click handlers later act on, and open consoles are tracked by their host form
 * so a script that is already open is brought forward instead of opened twice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.StatisticsModule.Statistics.Views;
using GALMETRA.DataManagement.StatisticsModule.Views;
using GALMETRA.DataManagement.StatisticsModule.Statistics.Manager;
using System.IO.Compression;
using GALMETRA.DataManagement.StatisticsModule.Data;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Infrastructure.Interface.Interfaces;

namespace GALMETRA.DataManagement.StatisticsModule
{
	/// <summary>
	/// Provider for the statistics module.
	/// </summary>
	public class ModuleController : ProjectListener, ISimpleModule,
		IProjectTreeListener<IScriptItem>, IProjectTreeListener<IFolder>, IProjectTreeRootNodeHost
    {
        /// <summary>
        /// Keys for the tree icons: the scroll image is registered under the script key and used
        /// for each script node, the R logo under the R key and used for the root node.
        /// </summary>
        private readonly string m_scriptItemImageKey = "ScriptItemImageKey";
        private readonly string m_RItemImageKey = "RItemImageKey";

        /// <summary>
        /// Returned by the shell and created in ExtendMenu; OnProjectOpening enables both and
        /// OnProjectClosed disables them again.
        /// </summary>
        private ToolStripButton m_statisticsConsoleButton;
        private ToolStripMenuItem m_statisticsConsoleMenuItem;

        /// <summary>
        /// Last script selected or activated in the tree; the script rename, delete and edit menu
        /// actions act on it, and it is reset to null when the project closes.
        /// </summary>
        IScriptItem m_activeScriptItem;
        /// <summary>
        /// Created once in Initialize and kept for the module's lifetime; it is hidden and emptied
        /// on project close rather than recreated.
        /// </summary>
        private IProjectTreeFolder<IScriptItem> m_projectTreeRoot;

        /// <summary>
        /// Last folder selected or activated; it is passed as the parent to CreateFolder, and
        /// folder rename and delete are shown only while it is not null.
        /// </summary>
        IFolder m_currentFolder = null;
        /// <summary>
        /// Created per project in OnProjectOpening, scoped to this module's data.
        /// </summary>
        IFolderManager m_folderManager;
        ToolStripMenuItem m_newFolderToolStripMenuItem;
        ToolStripMenuItem m_renameFolderToolStripMenuItem;
        ToolStripMenuItem m_deleteFolderToolStripMenuItem;

        private ToolStripMenuItem m_newScriptToolStripMenuItem;
        private ToolStripMenuItem m_editScriptToolStripMenuItem;
        /// <summary>
        /// One menu shared by script and folder nodes; UpdateContextMenu switches which entries are
        /// visible before the menu is returned.
        /// </summary>
        ContextMenuStrip m_projectTreeMenu = new ContextMenuStrip();
        private ToolStripMenuItem m_renameToolStripMenuItem;
        private ToolStripMenuItem m_deleteToolStripMenuItem;
        private ToolStripMenuItem m_refreshToolStripMenuItem;
        private ToolStripMenuItem m_collapseToolStripMenuItem;
        private ToolStripMenuItem m_expandToolStripMenuItem;

        /// <summary>
        /// Host form to console; GetOpenForm searches it by script id, and each form removes its
        /// own entry when it closes.
        /// </summary>
        Dictionary<Form, StatisticsConsole> m_openConsoles = new Dictionary<Form, StatisticsConsole>();


        /// <summary>
        /// Load the module-provider
        /// </summary>
        public void Load()
        {
            //upgrade settings in case there is an existing not up-to-date usersettings
            if (ShellApplication.UpgradeUserSettings)
            {
                // ApplicationSettingsBase.Upgrade copies values saved by an earlier installation
                // into the current settings, so settings such as RLocation carry over.
                Properties.Settings.Default.Upgrade();
            }
			// Create menu items and tree images        
			CreateModuleInfo();
			// CreateModuleInfo must come first because it registers the R image key that
			// Initialize passes to CreateProjectTreeNode; the project handlers rely on the button,
			// menu item and root that these three calls create.
			ExtendMenu();
			Initialize();
		}

		/// <summary>
		/// Initialize Data
		/// </summary>
		private void Initialize()
		{
			//Add tree nodes and images
			CoreServices.Project.AddProjectTreeImage(Properties.Resources.scroll_16, m_scriptItemImageKey);
			//Register for adding the module settings page
			CoreServices.Shell.ProgramSettingsLaunching +=
				new EventHandler<SettingsLaunchingEventArgs>(ProgramSettingsLaunching);
			// The controller is passed three times because it implements the script listener, the
			// folder listener and the root node host.
			m_projectTreeRoot = CoreServices.Project.CreateProjectTreeNode<IScriptItem>(
                                                                                       GALMETRA.DataManagement.StatisticsModule.Properties.Resources.RScripts,
                                                                                       m_RItemImageKey,
                                                                                       this,
                                                                                       this,
                                                                                       this,
																					   null);
			// Stays hidden until OnProjectOpening shows and fills it.
			m_projectTreeRoot.Hide();

            // Every change reported by the script service leads to a full RebuildTreeNode.
            ScriptService.ScriptsUpdated += ScriptService_ScriptsUpdated;
		}

        /// <summary>
        /// Errors during the rebuild are logged and shown here instead of propagating back into the
        /// service that raised the event.
        /// </summary>
        private void ScriptService_ScriptsUpdated(object sender, EventArgs e)
        {
            try
            {
                RebuildTreeNode();
            }
            catch (Exception x)
            {
                Messaging.LogAndShowErrorMessage(x);
            }
        }

        /// <summary>
        /// Create an instance of the module object and register the module within the core of DARWIN
        /// Initialize all internal components needed for the module
        /// </summary>
        private void CreateModuleInfo()
        {
            //Prepare Icons for displaying
            Image largeImage = Properties.Resources.R_logo_32;
            // The small logo serves as the tree image; the large one is the module icon on the
            // toolbar.
            Image smallImage = Properties.Resources.R_logo_16;

            // Registered under the key that Initialize later uses for the root node.
            CoreServices.Project.AddProjectTreeImage(smallImage, m_RItemImageKey);


            //create module info
            var module = new ModuleIdentity
            {
                Name = Properties.Resources.StatisticsViewName,
                Icon = largeImage,
                AllowOnStartup = false,
                AllowOnToolStrip = true,
                Id = GALMETRA.DataManagement.StatisticsModule.Constants.SettingsKey
            };

            //Set action to shos tab so users can open the R console by clicking on the Toolstripbutton
            module.ShowTab = (Action)(() => ShowNewStatisticsConsole());

            //register
            module.Register();
            // The button is kept so its Enabled state can follow project open and close; ShowTab
            // calls ShowNewStatisticsConsole with no script, which always opens a fresh empty
            // console.
            m_statisticsConsoleButton = CoreServices.Shell.AddModuleButton(module);
        }

        /// <summary>
        /// Extend the user-menu of the module-host with a new entry for R-Statistics
        /// </summary>
        private void ExtendMenu()
        {//Add Menu item
            // The menu item starts disabled and is enabled only in OnProjectOpening.
            m_statisticsConsoleMenuItem = new ToolStripMenuItem(Properties.Resources.StatisticsViewName);
            m_statisticsConsoleMenuItem.Image = Properties.Resources.R_logo_16;
            m_statisticsConsoleMenuItem.Enabled = false;
            m_statisticsConsoleMenuItem.Click += (o, s) => ShowNewStatisticsConsole();
            // When R.exe exists in the configured RLocation folder, the item shows that
            // executable's own icon; otherwise it keeps the R logo set above.
            string exe = Path.Combine(Properties.Settings.Default.RLocation, "R.exe");
            if (File.Exists(exe))
            {
                var extProgram = new GALMETRA.DataManagement.Infrastructure.Library.Utility.ExternalProgram() { Path = exe };
                m_statisticsConsoleMenuItem.Image = extProgram.GetApplicationIcon();
            }

            CoreServices.Shell.AddModuleMenuItem(m_statisticsConsoleMenuItem);
        }

        /// <summary>
        /// Returns the first tracked form whose console holds a script with the same Id. A null
        /// script returns null at once, so callers without a script always get a new console.
        /// </summary>
        private Form GetOpenForm(IScriptItem scriptItem)
        {
            if (scriptItem == null)
            {
                return null;
            }

            foreach (Form openForm in m_openConsoles.Keys)
            {
                // The ?. yields null for a console that was opened without a script.
                var openScriptId = m_openConsoles[openForm].ScriptItem?.Id;
                if (openScriptId == scriptItem.Id)
                {
                    return openForm;
                }
            }
            return null;
        }

        /// <summary>
        /// Show the Statistics UI
        /// </summary>
        private void ShowNewStatisticsConsole(IScriptItem scriptItem = null)
        {
            // If this script already has a console, that form is activated and no second console
            // is opened on the same script.
            Form openForm = GetOpenForm(scriptItem);
            if (openForm != null)
            {

                openForm.Activate();
                return;
            }

            // A missing resource name becomes an empty caption instead of null.
            String statisticsView = Properties.Resources.StatisticsViewName ?? "";
            StatisticsConsole console = new StatisticsConsole(scriptItem);

            Form consoleForm = CoreServices.Shell.CreateModuleForm(console, statisticsView,
                statisticsView, false, AnonymousUsageAPI.Module.RConsole);

            // Tracked before the FormClosed handler is attached; the handler drops the entry so
            // GetOpenForm stops finding a closed form.
            m_openConsoles.Add(consoleForm, console);
            consoleForm.FormClosed += (o, s) =>
            {
                try
                {
                    if (m_openConsoles.ContainsKey(consoleForm))
                    {
                        m_openConsoles.Remove(consoleForm);
                    }
                }
                catch (Exception x)
                {
                    Messaging.LogAndShowErrorMessage(x);
                }
            };

            consoleForm.Activate();
        }

        //----------------------
        //--Tree Construction
        //----------------------
        /// <summary>
        /// Rebuild the module's tree node
        /// </summary>
        public void RebuildTreeNode()
        {
            // Rebuilds the tree from scratch: it saves which folders are expanded, clears the
            // root, reloads the statistics folders and scripts, then restores the expanded state
            // and resets the status text.
            CoreServices.Shell.SetStatusText(GALMETRA.DataManagement.StatisticsModule.Properties.Resources.LoadingStatisticsModule);
            // Captured before Clear so a rebuild keeps the folders the user had open.
            var expandedFolders = m_projectTreeRoot.GetExpandedFolderIds();

            m_projectTreeRoot.Clear();

            // Folders are populated before scripts so each script can be attached to its subfolder
            // node.
            List<IFolder> folders = BaseServices.Folders.GetFolderList((int)ModuleId.Statistics);
            m_projectTreeRoot.PopulateFolders(folders);

            var scripts = ScriptService.GetScripts();

            foreach (var script in scripts)
            {
                // A script with FolderId 7 goes under folder node 7; if no such node exists, it
                // falls back to the root, the same place as a script with no folder.
                if (script.FolderId != null)
                {
                    IProjectTreeFolder<IScriptItem> folder = m_projectTreeRoot.GetSubFolder(script.FolderId.Value);
                    if (folder != null)
                    {
                        folder.AddItem(script.Name, script, m_scriptItemImageKey);
                    }
                    else
                    {
                        m_projectTreeRoot.AddItem(script.Name, script, m_scriptItemImageKey);
                    }
                }
                else
                {
                    m_projectTreeRoot.AddItem(script.Name, script, m_scriptItemImageKey);
                }
            }

            m_projectTreeRoot.RestoreExpandedState(expandedFolders);
            CoreServices.Shell.ResetStatusText();
        }


        /// <summary>
        /// Runs on every project opening and builds fresh menu items each time; the three folder
        /// items come from the folder manager with their click handlers already wired.
        /// </summary>
        public void CreateTreeContextMenu(IFolderManager folderManager)
        {
            m_newFolderToolStripMenuItem = folderManager.GetNewFoldersPopupItem(NewFolderToolStripMenuItem_Click);
            m_renameFolderToolStripMenuItem = folderManager.GetRenameFoldersPopupItem(RenameFolderToolStripMenuItem_Click);
            m_deleteFolderToolStripMenuItem = folderManager.GetDeleteFoldersPopupItem(DeleteFolderToolStripMenuItem_Click);
            m_newScriptToolStripMenuItem = new ToolStripMenuItem();
            m_newScriptToolStripMenuItem.Text = GALMETRA.DataManagement.StatisticsModule.Properties.Resources.ContextMenuNew;
            m_newScriptToolStripMenuItem.Name = "newScriptToolStripMenuItem";
            m_newScriptToolStripMenuItem.Click += NewScriptToolStripMenuItem_Click;

            m_editScriptToolStripMenuItem = new ToolStripMenuItem();
            m_editScriptToolStripMenuItem.Text = GALMETRA.DataManagement.StatisticsModule.Properties.Resources.ContextMenuEdit;
            m_editScriptToolStripMenuItem.Name = "editScriptToolStripMenuItem";
            m_editScriptToolStripMenuItem.Click += EditScriptToolStripMenuItem_Click;

            m_renameToolStripMenuItem = new ToolStripMenuItem();
            m_renameToolStripMenuItem.Text = GALMETRA.DataManagement.StatisticsModule.Properties.Resources.ContextMenuRename;
            m_renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            m_renameToolStripMenuItem.Click += RenameToolStripMenuItem_Click;


            m_deleteToolStripMenuItem = new ToolStripMenuItem();
            m_deleteToolStripMenuItem.Text = GALMETRA.DataManagement.StatisticsModule.Properties.Resources.ContextMenuDelete;
            m_deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            m_deleteToolStripMenuItem.Click += DeleteToolStripMenuItem_Click;


            m_refreshToolStripMenuItem = new ToolStripMenuItem();
            m_refreshToolStripMenuItem.Text = GALMETRA.DataManagement.StatisticsModule.Properties.Resources.ContextMenuRefresh;
            m_refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            m_refreshToolStripMenuItem.Click += RefreshToolStripMenuItem_Click;

            m_collapseToolStripMenuItem = new ToolStripMenuItem();
            m_collapseToolStripMenuItem.Text = GALMETRA.DataManagement.StatisticsModule.Properties.Resources.ContextMenuCollapse;
            m_collapseToolStripMenuItem.Name = "collapseToolStripMenuItem";
            m_collapseToolStripMenuItem.Click += CollapseToolStripMenuItem_Click;

            m_expandToolStripMenuItem = new ToolStripMenuItem();
            m_expandToolStripMenuItem.Text = GALMETRA.DataManagement.StatisticsModule.Properties.Resources.ContextMenuExpand;
            m_expandToolStripMenuItem.Name = "expandToolStripMenuItem";
            m_expandToolStripMenuItem.Click += ExpandToolStripMenuItem_Click;

            // Clearing first keeps items from accumulating when a later project opening calls this
            // again.
            m_projectTreeMenu.Items.Clear();
            // Script actions come first, then folder actions, then the tree view actions, with
            // separators between the groups.
            m_projectTreeMenu.Items.AddRange(new ToolStripItem[]{ m_newScriptToolStripMenuItem, 
                                                                    m_editScriptToolStripMenuItem,
                                                                    m_renameToolStripMenuItem,
                                                                    m_deleteToolStripMenuItem,
                                                                    new ToolStripSeparator(),
                                                                    m_newFolderToolStripMenuItem, 
                                                                    m_renameFolderToolStripMenuItem, 
                                                                    m_deleteFolderToolStripMenuItem,
                                                                    new ToolStripSeparator(),
                                                                    m_refreshToolStripMenuItem,
                                                                    m_expandToolStripMenuItem,
                                                                    m_collapseToolStripMenuItem});

        }

        /// <summary>
        /// For a folder, script rename and delete are hidden and folder rename and delete appear
        /// only when a current folder is set; for a script, the reverse. New script, edit, new
        /// folder, refresh, expand and collapse are never changed here, so they stay visible in
        /// both cases.
        /// </summary>
        private void UpdateContextMenu(bool forFolder)
        {
            bool folderPopUp = forFolder && m_currentFolder != null;
            m_deleteFolderToolStripMenuItem.Visible = folderPopUp;
            m_renameFolderToolStripMenuItem.Visible = folderPopUp;
            m_deleteToolStripMenuItem.Visible = !forFolder;
            m_renameToolStripMenuItem.Visible = !forFolder;
        }

        /// <summary>
        /// Passes the folder manager the number of direct children in the tree node, scripts plus
        /// subfolders (2 scripts and 1 subfolder give 3). On success it clears the current folder
        /// if that folder was the one deleted, then rebuilds the tree.
        /// </summary>
        private void DeleteFolder(IFolder folder)
        {
            try
            {
                if (folder == null) { return; }
                IProjectTreeFolder<IScriptItem> targetFolder = m_projectTreeRoot.GetSubFolder(folder.Id);

                if (m_folderManager.DeleteFolder(folder, targetFolder.Items.Count + targetFolder.Folders.Count))
                {
                    if (m_currentFolder == folder)
                    {
                        m_currentFolder = null;
                    }

                    RebuildTreeNode();
                    if (targetFolder != null)
                    {
                        targetFolder.Expand();
                    }
                }
            }
            catch (Exception x)
            {
                Messaging.LogAndShowErrorMessage(x);
            }
        }

        /// <summary>
        /// Callback given to the folder manager: it deletes the node's scripts, recurses into each
        /// subfolder, then deletes the folder record itself, so children go before their parents;
        /// it always returns true.
        /// </summary>
        private bool DeleteFolderItems(int folderId)
        {
            var folder = m_projectTreeRoot.GetSubFolder(folderId);
            // Counting down keeps the remaining indexes valid if a deletion shrinks the
            // collection.
            for (int i = folder.Items.Count - 1; i >= 0; i--)
            {
                ScriptService.DeleteScript(folder.Items[i].Item);
            }

            for (int i = folder.Folders.Count - 1; i >= 0; i--)
            {
                var item = folder.Folders[i];
                DeleteFolderItems(item.Item.Id);
            }
            BaseServices.Folders.DeleteFolder(folder.Item, (int)ModuleId.Statistics);
            return true;
        }

        //------------------------
        //--Event Handlers
        //------------------------
        /// <summary>
        /// Event handler for settings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ProgramSettingsLaunching(object sender, SettingsLaunchingEventArgs e)
        {
            try
            {
                // A new settings control is added each time the settings dialog opens.
                StatisticsSettingsControl control = new StatisticsSettingsControl();
                e.SettingsHost.AddSettingsControl(control);
            }
            catch (Exception x)
            {
                Messaging.LogAndShowErrorMessage(x);
            }
        }

		//--------------------------
		//--Project Event Handlers
		//--------------------------
		/// <summary>
		/// Is called when a new project will be or was opened.
		/// </summary>
		protected override void OnProjectOpening()
		{

			try
			{
                // DeleteFolderItems is supplied so the manager can remove a folder's contents
                // before deleting the folder.
                m_folderManager = CoreServices.Project.GetFolderManager(KnownTables.ModuleData, ModuleId.Statistics,
                                        new DeleteItemsBeforeDeleteFolder(DeleteFolderItems));

                // The context menu needs the folder manager just created, so this call must follow
                // it.
                CreateTreeContextMenu(m_folderManager);
                m_statisticsConsoleMenuItem.Enabled = true;
                m_statisticsConsoleButton.Enabled = true;
                m_projectTreeRoot.Show();
                RebuildTreeNode();
                // The static flag on StatisticsConsole is reset to true at every project opening.
                StatisticsConsole.FirstRun = true;

            }
            catch (Exception x)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(x);
            }
        }

		/// <summary>
		/// Called when the Project is closed.
		/// </summary>
		protected override void OnProjectClosed()
		{
			try
			{
                // The keys are copied with ToArray because Close raises FormClosed, and its
                // handler removes the entry; enumerating Keys directly would change the dictionary
                // during enumeration.
                foreach (Form openForm in m_openConsoles.Keys.ToArray())
                {
                    openForm.Close();
                }
                m_openConsoles.Clear();

                m_statisticsConsoleButton.Enabled = false;
                m_statisticsConsoleMenuItem.Enabled = false;
                m_currentFolder = null;
                m_activeScriptItem = null;
                m_projectTreeRoot.Hide();
                m_projectTreeRoot.Clear();
            }
            catch (Exception x)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(x);
            }
        }

        //---------------------
        //--Tree Event Handlers
        //---------------------
        /// <summary>
        /// Called when tree node of type script own object clicked (doubled)
        /// </summary>
        /// <param name="item"></param>
        public void ProjectTreeItemActivated(IScriptItem item)
        {
            // Activation stores the script and then opens its console or focuses the one already
            // open.
            m_activeScriptItem = item;
            ShowNewStatisticsConsole(m_activeScriptItem);
        }

        /// <summary>
        /// Called when a tree node of type script was selected
        /// </summary>
        /// <param name="item"></param>
        public void ProjectTreeItemSelected(IScriptItem item)
        {
            m_activeScriptItem = item;
        }

        /// <summary>
        /// Called to delete the selected script
        /// </summary>
        /// <param name="item"></param>
        public void DeleteProjectTreeItem(IScriptItem item)
        {
            // After a Yes answer, any console showing the script is closed before the script is
            // deleted, so no console is left holding a deleted script.
            if (item == null) { return; }

            string scriptName = item.Name;
            var answer = Messaging.ShowYesNoMessage(
                                                    string.Format(Properties.Resources.ConfirmDeleteScript, scriptName), false);

            if (answer == DialogResult.Yes)
            {
                Form openForm = GetOpenForm(item);
                if (openForm != null)
                {
                    openForm.Close();
                }

                ScriptService.DeleteScript(item);
                m_projectTreeRoot.Expand();
            }
        }

        /// <summary>
        /// Called to rename the selected script
        /// </summary>
        /// <param name="item"></param>
        public void RenameProjectTreeItem(IScriptItem item)
        {
            var script = item;
            if (script == null) { return; }

            // Nothing is saved when the returned name is empty, whitespace or unchanged (for
            // example "A" returned for "A").
            var newName = ScriptService.GetNewScriptName(script.Name);

            if (string.IsNullOrWhiteSpace(newName) || newName.Equals(script.Name)) { return; }

            script.Name = newName;
            ScriptService.SaveScript(script);
            m_projectTreeRoot.Expand();
        }

        /// <summary>
        /// Called to delete the selected folder
        /// </summary>
        /// <param name="item"></param>
        public void DeleteProjectTreeItem(IFolder item)
        {
            if (item == null)
            {
                return;
            }
            DeleteFolder(item);
        }

        /// <summary>
        /// Called to rename the selected folder
        /// </summary>
        /// <param name="item"></param>
        public void RenameProjectTreeItem(IFolder item)
        {
            if (item == null)
            {
                return;
            }

            // The tree is rebuilt only when the folder manager reports that the rename took place.
            if (m_folderManager.RenameFolder(item))
            {
                RebuildTreeNode();
            }
        }

        /// <summary>
        /// Called before a script item is opening its context menu
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public ContextMenuStrip GetProjectTreeItemContextMenu(IScriptItem item)
        {
            UpdateContextMenu(false);
            return m_projectTreeMenu;
        }

        /// <summary>
        /// Move the selected item to the selected folder
        /// </summary>
        public void MoveItemToFolder(IScriptItem item, IFolder folder)
        {
            // Moves the script's module data row, found by its Id, into the folder; the tree is
            // not rebuilt here.
            BaseServices.Folders.MoveItemIntoFolder(KnownTables.ModuleData, KnownFields.ModuleData.ProjectId, item.Id, folder);
        }

        /// <summary>
        /// Called when the user clicks on a folder
        /// </summary>
        public void ProjectTreeItemActivated(IFolder item)
        {
            m_currentFolder = item;
        }

        /// <summary>
        /// Called when the user selects a folder/node
        /// </summary>
        public void ProjectTreeItemSelected(IFolder item)
        {
            m_currentFolder = item;
        }

        /// <summary>
        /// Called when the user opens context menu for folders
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public ContextMenuStrip GetProjectTreeItemContextMenu(IFolder item)
        {
            UpdateContextMenu(true);
            return m_projectTreeMenu;
        }

        /// <summary>
        /// Move the selected folder and its children to the selected folder
        /// </summary>
        /// <param name="item"></param>
        /// <param name="folder"></param>
        public void MoveItemToFolder(IFolder item, IFolder folder)
        {
            // Also updates the in-memory folder's parent; a null target folder sets ParentFolderId
            // to null through the ?. operator.
            BaseServices.Folders.MoveFolderToFolder(item, folder);
            item.ParentFolderId = folder?.Id;
        }
        #region ToolStripMenuItemEvents
        /// <summary>
        /// The folder handlers show the full exception text, while the remaining handlers below
        /// show only the message.
        /// </summary>
        private void DeleteFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DeleteProjectTreeItem(m_currentFolder);
            }
            catch (Exception x)
            {
                Messaging.ShowErrorMessage(x.ToString());
            }
        }

        private void RenameFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                RenameProjectTreeItem(m_currentFolder);
            }
            catch (Exception x)
            {
                Messaging.ShowErrorMessage(x.ToString());
            }
        }
        private void NewFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The new folder is created under the current folder; a null result means nothing
                // was created, so the tree is left as it is.
                IFolder folder = m_folderManager.CreateFolder(m_currentFolder);
                if (folder == null) { return; }


                // After the rebuild, the new folder becomes the current folder and its node is
                // expanded and selected.
                RebuildTreeNode();
                m_currentFolder = folder;

                if (m_currentFolder != null)
                {
                    var newFolder = m_projectTreeRoot.GetSubFolder(m_currentFolder.Id);
                    if (newFolder != null)
                    {
                        newFolder.Expand();
                        newFolder.Select();
                    }

                }
            }
            catch (Exception x)
            {
                Messaging.ShowErrorMessage(x.ToString());
            }
        }
        /// <summary>
        /// Expand, collapse and refresh act on the whole root rather than on the selected node.
        /// </summary>
        private void ExpandToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                m_projectTreeRoot.Expand();
            }
            catch (Exception x)
            {
                Messaging.ShowErrorMessage(x.Message);
            }
        }
        private void CollapseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                m_projectTreeRoot.Collapse();
            }
            catch (Exception x)
            {
                Messaging.ShowErrorMessage(x.Message);
            }

        }

        private void RefreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                RebuildTreeNode();
            }
            catch (Exception x)
            {
                Messaging.ShowErrorMessage(x.Message);
            }

        }

        /// <summary>
        /// Rename and delete act on the stored active script; both return without doing anything
        /// when it is null.
        /// </summary>
        private void RenameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                RenameProjectTreeItem(m_activeScriptItem);
            }
            catch (Exception x)
            {
                Messaging.ShowErrorMessage(x.Message);
            }

        }

        private void DeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DeleteProjectTreeItem(m_activeScriptItem);
            }
            catch (Exception x)
            {
                Messaging.ShowErrorMessage(x.Message);
            }

        }

        /// <summary>
        /// With no active script, editing opens an empty console, the same as New.
        /// </summary>
        private void EditScriptToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ShowNewStatisticsConsole(m_activeScriptItem);
            }
            catch (Exception x)
            {
                Messaging.ShowErrorMessage(x.Message);
            }
        }

        /// <summary>
        /// Always opens a new empty console, because a null script never matches an open form.
        /// </summary>
        private void NewScriptToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ShowNewStatisticsConsole();
            }
            catch (Exception x)
            {
                Messaging.ShowErrorMessage(x.Message);
            }
        }
        #endregion
    }
}
