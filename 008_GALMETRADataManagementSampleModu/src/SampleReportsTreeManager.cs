/*
 * Keeps a "Sample Reports" node in the project tree and fills it with folders and exceedance-type
 * report settings, handling context menu, selection, activation, rename, delete and move for both.
 * Selection callbacks record CurrentReport or CurrentFolder and clear the other, and the
 * context-menu handlers act on whichever one is current. Open report windows are tracked in
 * m_views, keyed by form, so a saved report that is already open is brought forward instead of
 * opened twice. Most changes end in RebuildTreeNode, which reloads the whole node from the folder
 * list and the report settings service while keeping folders expanded. ShowTree creates
 * FolderManager when none was assigned, and the folder handlers use it without a null check.
 */
namespace GALMETRA.DataManagement.SampleModule
{
    #region Using Directives

    using System;
    using System.Windows.Forms;
    using System.Linq;
    using System.Collections.Generic;

    using Core.Data;
    using Core.Project;
    using Core.Services;
    using static Core.Services.BaseServices;
    using Core;

    using GALMETRA.DataManagement.SampleModule.Views.Exceedance;
    using Common;
    using Infrastructure.Interface.Interfaces;
    using Infrastructure.Interface;
    using ProjectManager.ProjectTree;

    #endregion Using Directives

    /// <summary>
    /// Serves as the listener for folder nodes, the listener for report-settings items and the host
    /// that shows or hides the root node; the constructor passes this object for all three roles.
    /// </summary>
    public class SampleReportsTreeManager : ProjectListener,
                                               IProjectTreeListener<IFolder>,
                                               IProjectTreeListener<IReportSettings>,
                                               IProjectTreeRootNodeHost
    {
        /// <summary>
        /// Chooses which context menu items EnableDisableContextMenuItems shows. New, New Folder,
        /// Refresh, Collapse All and Expand All are never hidden, so Root shows only those, Folder
        /// adds the folder rename and delete items, and Report adds Open, Save As, Rename and
        /// Delete.
        /// </summary>
        public enum SelectedItem
        {
            Root,
            Report,
            Folder,
        }

        /// <summary>
        /// Registered with the tree service in the constructor and used for the root node and for
        /// every report item added in RebuildTreeNode.
        /// </summary>
        public const string ReportSettingsImageKey = "ReportSettingsImage";

        /// <summary>
        /// Root node of this module's tree; each RebuildTreeNode clears it and refills it, so node
        /// objects taken from it go stale after a rebuild.
        /// </summary>
        IProjectTreeFolder<IReportSettings> m_treeRoot;

        /// <summary>
        /// One menu is shared by the root, folder and report nodes; only the visibility of its
        /// items changes per request.
        /// </summary>
        ContextMenuStrip m_contextMenu = new ContextMenuStrip();

        ToolStripMenuItem m_menuItemNew;
        ToolStripMenuItem m_menuItemOpen;
        ToolStripMenuItem m_menuItemCopy;
        ToolStripMenuItem m_menuItemRename;
        ToolStripMenuItem m_menuItemDelete;
        ToolStripMenuItem m_menuItemNewFolder;
        ToolStripMenuItem m_menuItemDeleteFolder;
        ToolStripMenuItem m_menuItemRenameFolder;
        ToolStripMenuItem m_menuItemRefresh;
        ToolStripMenuItem m_menuItemCollapse;
        ToolStripMenuItem m_menuItemExpand;

        /// <summary>
        /// Maps each open report window to the report it shows. Entries are added when a window
        /// opens and removed by ReportForm_FormClosed; lookups by report Id drive bring-to-front,
        /// the title update on rename and the closing of a window on delete.
        /// </summary>
        Dictionary<Form, ISampleReport> m_views = new Dictionary<Form, ISampleReport>();

        /// <summary>
        /// Set when a report is selected or activated and cleared when a folder is selected; Open,
        /// Save As, Rename and Delete from the menu act on it and do nothing when it is null.
        /// </summary>
        public IReportSettings CurrentReport 
        { 
            get; 
            private set; 
        }

        /// <summary>
        /// Set when a folder is selected or activated and cleared when a report is selected; it is
        /// the parent passed to New and New Folder, so after a report is selected both act without
        /// a folder.
        /// </summary>
        public IFolder CurrentFolder 
        { 
            get; 
            private set; 
        }

        /// <summary>
        /// May be assigned from outside; otherwise ShowTree creates it.
        /// </summary>
        public IFolderManager FolderManager { get; set; }

        /// <summary>
        /// Builds the shared context menu, registers the item image and creates the root node
        /// hidden; nothing is loaded into the tree until ShowTree runs.
        /// </summary>
        public SampleReportsTreeManager(IProjectTreeService projectTreeService)
        {
            // Any change reported by the report settings service triggers a full rebuild of the
            // tree.
            CoreServices.ReportSettingsService.ReportSettingsItemsChanged += ReportSettingsService_ReportSettingsItemsChanged; ;

            m_menuItemNew = new ToolStripMenuItem();
            m_menuItemNew.Text = Properties.Resources.ContextMenuNew;
            m_menuItemNew.Click += new System.EventHandler(SettingsMenuItemNew_Click);

            m_menuItemRename = new ToolStripMenuItem();
            m_menuItemRename.Text = Properties.Resources.ContextMenuRename;
            m_menuItemRename.Click += new System.EventHandler(SettingsMenuItemRename_Click);

            m_menuItemOpen = new ToolStripMenuItem();
            m_menuItemOpen.Text = Properties.Resources.ContextMenuOpen;
            m_menuItemOpen.Click += new System.EventHandler(SettingsMenuItemOpen_Click);

            m_menuItemDelete = new ToolStripMenuItem();
            m_menuItemDelete.Text = Properties.Resources.ContextMenuDelete;
            m_menuItemDelete.Click += new System.EventHandler(SettingsMenuItemDelete_Click);

            m_menuItemCopy = new ToolStripMenuItem();
            m_menuItemCopy.Text = Properties.Resources.ContextMenuSaveAs;
            m_menuItemCopy.Click += new System.EventHandler(SettingsMenuItemSaveAs_Click);

            m_menuItemRefresh = new ToolStripMenuItem();
            m_menuItemRefresh.Text = Properties.Resources.ContextMenuRefresh;
            m_menuItemRefresh.Click += new System.EventHandler(SettingsMenuItemRefresh_Click);

            m_menuItemCollapse = new ToolStripMenuItem();
            m_menuItemCollapse.Text = Properties.Resources.ContextMenuCollapseAll;
            m_menuItemCollapse.Click += new System.EventHandler(SettingsMenuItemCollapse_Click);

            m_menuItemExpand = new ToolStripMenuItem();
            m_menuItemExpand.Text = Properties.Resources.ContextMenuExpandAll;
            m_menuItemExpand.Click += new System.EventHandler(SettingsMenuItemExpand_Click);

            m_menuItemNewFolder = new ToolStripMenuItem();
            m_menuItemNewFolder.Text = Properties.Resources.ContextMenuNewFolder;
            m_menuItemNewFolder.Click += new System.EventHandler(MenuItemNewFolder_Click);

            m_menuItemRenameFolder = new ToolStripMenuItem();
            m_menuItemRenameFolder.Text = Properties.Resources.ContextMenuRenameFolder;
            m_menuItemRenameFolder.Click += new System.EventHandler(MenuItemRenameFolder_Click);

            m_menuItemDeleteFolder = new ToolStripMenuItem();
            m_menuItemDeleteFolder.Text = Properties.Resources.ContextMenuDeleteFolder;
            m_menuItemDeleteFolder.Click += new System.EventHandler(MenuItemDeleteFolder_Click);

            // Items run as folder actions, separator, report actions, separator, then tree-wide
            // actions.
            m_contextMenu.Items.AddRange(new ToolStripItem[] { m_menuItemNewFolder,
                m_menuItemRenameFolder,
                m_menuItemDeleteFolder,
                new ToolStripSeparator(),
                m_menuItemNew,
                m_menuItemOpen,
                m_menuItemCopy,
                m_menuItemRename,
                m_menuItemDelete,
                new ToolStripSeparator(),
                m_menuItemRefresh,
                m_menuItemCollapse,
                m_menuItemExpand
            });

            projectTreeService.AddProjectTreeImage(Properties.Resources.book_16, ReportSettingsImageKey);
            // This object is passed as the folder listener, the report listener and the root node
            // host.
            m_treeRoot = projectTreeService.CreateProjectTreeNode<IReportSettings>(Properties.Resources.SampleReports,
                                                                                           ReportSettingsImageKey, this, this, this, null);
            // Stays hidden until ShowTree is called.
            m_treeRoot.Hide();
        }

        #region ITreeManager

        /// <summary>
        /// Called when double clicking on a folder in the tree.
        /// </summary>
        /// <param name="item"></param>
        public void ProjectTreeItemActivated(IFolder item)
        {
            try
            {
                // Unlike selection, activating a folder leaves CurrentReport as it was.
                CurrentFolder = item;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Called when a folder in the tree is selected.
        /// </summary>
        /// <param name="item"></param>
        public void ProjectTreeItemSelected(IFolder item)
        {
            try
            {
                CurrentFolder = item;
                // Cleared so the report menu handlers, which return on null, cannot act on a
                // report chosen earlier.
                CurrentReport = null;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Called when getting project tree folder context menu
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public ContextMenuStrip GetProjectTreeItemContextMenu(IFolder item)
        {
            try
            {
                // A null item stands for the root node, which gets only the items that are never
                // hidden.
                SelectedItem st = SelectedItem.Root;
                if (item != null)
                    st = SelectedItem.Folder;

                EnableDisableContextMenuItems(st);

                return m_contextMenu;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                return null;
            }
        }

        /// <summary>
        /// Called when a folder is moved into another folder.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="folder"></param>
        public void MoveItemToFolder(IFolder item, IFolder folder)
        {
            try
            {
                BaseServices.Folders.MoveFolderToFolder(item, folder);
                // Keeps the in-memory folder in step with the move, using null for the root;
                // unlike a report move, no rebuild follows here.
                item.ParentFolderId = (folder == null) ? null : (int?)folder.Id;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion ITreeManager

        #region Import Settings Methods
        /// <summary>
        /// Called when double clicking on an item in the tree that can be activated.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public void ProjectTreeItemActivated(IReportSettings item)
        {
            try
            {
                CurrentReport = item;
                // Either brings an already open window for this report to the front or opens a new
                // one.
                ShowExceedenceReport(CurrentReport);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Called when an item in the tree is selected.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public void ProjectTreeItemSelected(IReportSettings item)
        {
            try
            {
                CurrentReport = item;
                // Cleared so New and New Folder no longer use a folder chosen earlier.
                CurrentFolder = null;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Called when the user requests the item to be deleted.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public void DeleteProjectTreeItem(IReportSettings item)
        {
            // Also reached from the Delete menu item, where a null CurrentReport means nothing to
            // delete.
            if (item == null)
                return;

            // Nothing changes unless the user answers Yes.
            if (Messaging.ShowYesNoMessage(String.Format(Properties.Resources.DeleteConfirmation, item.Name), false) == DialogResult.Yes)
            {
                CoreServices.ReportSettingsService.DeleteReportSettings(item);
                foreach (var key in m_views)
                {
                    if (key.Value.Id == item.Id)
                    {
                        // The report view is expected as the form's first control; the as cast
                        // lets any other control skip the Clear.
                        ISamplesReportView sview = key.Key.Controls[0] as ISamplesReportView;
                        if (sview != null)
                            sview.Clear();
                        // Closing the form raises ReportForm_FormClosed, which removes this entry from
                        // m_views. The break must come right after Close, because going on with
                        // the foreach over a changed dictionary would throw.
                        key.Key.Close();
                        break;
                    }
                }
                // This is a reference comparison on the interface, so CurrentReport is cleared
                // only when it is the same object that was deleted.
                if (CurrentReport == item)
                    CurrentReport = null;
                RebuildTreeNode();
            }
        }

        /// <summary>
        /// Called when the user requests the tree item to be renamed.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public void RenameProjectTreeItem(IReportSettings item)
        {
            if (item == null)
                return;

            string newName;
            // Cancelling the dialog leaves the report untouched.
            if (!PromptUserForNewSampleReportNewName(Properties.Resources.InputBoxTitleForRename, out newName))
                return;

            // The name is stored twice, on the settings row and inside the JSON in Data, so both
            // are rewritten: the payload is deserialized, its Id and Name overwritten, and
            // serialized back before the update.
            item.Name = newName;

            var sampleReport = SampleReport.FromJson(item);
            sampleReport.Id = item.Id;
            sampleReport.Name = newName;
            item.Data = sampleReport.ToJson();
            CoreServices.ReportSettingsService.UpdateReportSettings(item);

            // Refresh open view?
            foreach (var key in m_views)
            {
                // Only the first open window for this report Id gets the new title.
                if (key.Value.Id == item.Id)
                {
                    var view = key.Key.Controls[0] as ISamplesReportView;
                    view?.UpdateViewTitle(newName);
                    break;
                }
            }
            RebuildTreeNode();
        }

        #endregion Import Settings Methods

        #region Folder Methods
        
       
        /// <summary>
        /// Called when the user requests a folder to be deleted.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public void DeleteProjectTreeItem(IFolder item)
        {
            if (item == null)
                return;

            // DeleteFolder rebuilds on its own when the deletion goes ahead; this rebuild runs
            // even if the deletion was declined.
            DeleteFolder(item);
            RebuildTreeNode();
        }

        /// <summary>
        /// Called when the user requests a folder to be renamed.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public void RenameProjectTreeItem(IFolder item)
        {
            if (item == null)
                return;

            // The tree is rebuilt only when the folder manager reports that the rename happened.
            if (FolderManager.RenameFolder(item))
                RebuildTreeNode();
        }

        #endregion Folder Methods

        #region IProjectTreeListener<IReportSettings>
        public ContextMenuStrip GetProjectTreeItemContextMenu(IReportSettings item)
        {
            try
            {
                EnableDisableContextMenuItems(SelectedItem.Report);
                return m_contextMenu;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                return null;
            }
        }

        public void MoveItemToFolder(IReportSettings item, IFolder folder)
        {
            try
            {
                // The move goes through the shared folder service, keyed by the report-settings
                // table and the item Id, and the rebuild then shows the item under its new folder.
                Folders.MoveItemIntoFolder(KnownTables.ReportSettings, item.Id, folder);
                RebuildTreeNode();
            }
            catch (Exception e) { Messaging.LogAndShowErrorMessage(e); }
        }
        #endregion IProjectTreeListener<IReportSettings>

        #region Context menu handlers
        private void SettingsMenuItemExpand_Click(object sender, System.EventArgs e)
        {
            // Acts on the root node of this module only.
            try { m_treeRoot.Expand(); }
            catch (Exception ex) 
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void SettingsMenuItemCollapse_Click(object sender, System.EventArgs e)
        {
            try { m_treeRoot.Collapse(); }
            catch (Exception ex) 
            { 
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void SettingsMenuItemRefresh_Click(object sender, System.EventArgs e)
        { 
            try{RebuildTreeNode();}
            catch (Exception ex) 
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void SettingsMenuItemSaveAs_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Save As reuses the current settings object as the new record rather than a copy:
                // its Id becomes -1 and its name the new one, the JSON payload is rewritten to
                // match, and it is inserted. For example, a report with Id 12 saved as a new name
                // leaves this object holding Id -1 until the rebuild reloads items from the
                // service.
                if (CurrentReport == null)
                    return;
                string newName;
                if (!PromptUserForNewSampleReportNewName(Properties.Resources.InputBoxTitleForSaveAs, out newName))
                    return;

                CurrentReport.Id = -1;
                CurrentReport.Name = newName;

                SampleReport sampleReport = SampleReport.FromJson(CurrentReport);

                sampleReport.Name = newName;
                sampleReport.Id = -1;
                CurrentReport.Data = sampleReport.ToJson();
                CoreServices.ReportSettingsService.InsertReportSettings(CurrentReport);
                RebuildTreeNode();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void SettingsMenuItemDelete_Click(object sender, System.EventArgs e)
        {
            try { DeleteProjectTreeItem(CurrentReport); }
            catch (Exception ex) 
            { 
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void SettingsMenuItemRename_Click(object sender, System.EventArgs e)
        {
            try { RenameProjectTreeItem(CurrentReport); }
            catch (Exception ex) 
            { 
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void SettingsMenuItemNew_Click(object sender, System.EventArgs e)
        {
            // With a report selected, CurrentFolder is null, so the new report gets no folder Id.
            try { NewExceedenceReport(CurrentFolder); }
            catch (Exception ex) 
            { 
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void SettingsMenuItemOpen_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (CurrentReport == null)
                    return;

                ShowExceedenceReport(CurrentReport);
            }
            catch (Exception ex) 
            { 
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void MenuItemDeleteFolder_Click(object sender, System.EventArgs e)
        {
            try
            {
                DeleteProjectTreeItem(CurrentFolder);
            }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }

        private void MenuItemRenameFolder_Click(object sender, System.EventArgs e)
        {
            try { RenameProjectTreeItem(CurrentFolder); }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }

        private void MenuItemNewFolder_Click(object sender, System.EventArgs e)
        {
            try
            {
                // A null result means no folder was created and nothing further happens.
                IFolder folder = FolderManager.CreateFolder(CurrentFolder);
                if (folder == null)
                    return;

                // The rebuild must come first, because the new folder's node exists only after the
                // tree is refilled, and nodes from before the rebuild are cleared.
                RebuildTreeNode();
                CurrentFolder = folder;
                // The condition only guards against a null folder; the node found for the new
                // folder's Id is then expanded and selected.
                if (CurrentFolder?.Id != null)
                {
                    var parentFolder = m_treeRoot.GetSubFolder(CurrentFolder.Id);
                    if (parentFolder != null)
                    {
                        parentFolder.Expand();
                        parentFolder.Select();
                    }
                }
            }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }
        #endregion Context menu handlers

        #region Listeners
        void ReportSettingsService_ReportSettingsItemsChanged(object sender, EventArgs e)
        {
            // Catches here because a failure would otherwise propagate out of the service's event.
            try { RebuildTreeNode(); }
            catch (Exception ex) 
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion Listeners
        #region IProjectTreeRootNodeHost Members

        /// <summary>
        /// Creates the folder manager on first show for the report-settings table and the Sample
        /// module, passing DeleteFolderItems as the callback that removes a folder's contents; the
        /// tree is rebuilt on every show.
        /// </summary>
        public void ShowTree()
        {
            if (FolderManager == null)
                FolderManager = CoreServices.Project.GetFolderManager(KnownTables.ReportSettings, ModuleId.Sample, DeleteFolderItems);

            m_treeRoot.Show();
            RebuildTreeNode();
        }

        public void HideTree()
        {
            m_treeRoot.Hide();
        }

        #endregion

        /// <summary>
        /// Opens an unsaved report in a new window; its name is passed through GetUniqueValue
        /// against all existing exceedance report names, compared case-insensitively, and it starts
        /// in the given folder or in none when folder is null.
        /// </summary>
        public void NewExceedenceReport(IFolder folder)
        {
            // Add instance
            SampleReport report = new SampleReport(folder?.Id);
            // Set unique name
            List<string> names = CoreServices.ReportSettingsService.GetReportSettingsByType(ImportModule.ImportModuleProvider.ReportType_ExceedanceReport).Select(r => r.Name).ToList();
            report.Name = names.GetUniqueValue(Properties.Resources.NewSampleReportName, StringComparison.InvariantCultureIgnoreCase);
            SamplesReportView reportView = new SamplesReportView(report);
            var wnd = CoreServices.Shell.CreateModuleForm(reportView, "SampleReport", String.Format(Properties.Resources.SampleReportViewTitle, report.Name), false, Core.AnonymousUsageAPI.Module.SampleReport);
            wnd.FormClosed += ReportForm_FormClosed;
            // Tracked so the window can later be found by report Id; ReportForm_FormClosed removes
            // it again.
            m_views.Add(wnd, report);
        }

        /// <summary>
        /// Throws on null; every caller shown wraps the call and reports the error to the user.
        /// </summary>
        public void ShowExceedenceReport(IReportSettings reportSettings)
        {
            if (reportSettings == null)
                throw new ArgumentNullException("report settings cannot be null");
            
            SampleReport report = SampleReport.FromJson(reportSettings);
            // Only saved reports (Id above zero) are matched against open windows; any other
            // report always opens a new window, and the match compares the deserialized report's
            // Id.
            if (reportSettings.Id > 0)
            {
                foreach (var key in m_views.Keys)
                {
                    if (m_views[key] != null && m_views[key].Id > 0 && (m_views[key].Id == report.Id))
                    {
                        key.BringToFront();
                        return;
                    }
                }
            }


            SamplesReportView reportView = new SamplesReportView(report);
            var wnd = CoreServices.Shell.CreateModuleForm(reportView, "SampleReport", String.Format(Properties.Resources.SampleReportViewTitle, report.Name), false, Core.AnonymousUsageAPI.Module.SampleReport);
            wnd.FormClosed += ReportForm_FormClosed;
            m_views.Add(wnd, report);
        
        }


        /// <summary>
        /// Runs for every window opened by this class and drops its entry so m_views holds only
        /// open forms.
        /// </summary>
        void ReportForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                Form frm = sender as Form;
                if (frm == null)
                    return;

                if (m_views.ContainsKey(frm))
                    m_views.Remove(frm);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Drops the tracking only; the windows themselves are not closed here.
        /// </summary>
        protected override void OnProjectOpening()
        {
            m_views?.Clear();
        }

        /// <summary>
        /// Closes every tracked window that is not disposed, logging failures without showing them,
        /// so one failing form does not stop the others.
        /// </summary>
        protected override void OnProjectClosed()
        {
            // The keys are copied with ToArray because each Close runs ReportForm_FormClosed, which
            // removes the form from m_views during the loop.
            foreach (var form in m_views.Keys.ToArray())
            {
                try
                {
                    if (form != null && !form.IsDisposed)
                        form.Close();
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            }

            // Clears entries that closing did not remove, such as forms already disposed.
            m_views.Clear();
        }
        /// <summary>
        /// Returns false and an empty name when the dialog is cancelled, otherwise the entered text
        /// trimmed. Existing exceedance report names become restricted values, including the
        /// current name of a report being renamed, and the suggested value is a name not among
        /// them; if the service returns null, no names are restricted and the plain default name is
        /// suggested.
        /// </summary>
        private bool PromptUserForNewSampleReportNewName(string formTitle,  out string newName)
        {
            newName = "";
            using (var inputBox = new System.Windows.Forms.InputBox(CoreServices.Help))
            {
                inputBox.Text = formTitle;
                inputBox.DescriptionText = Properties.Resources.InputBoxDescription;
                // Names are limited to 50 characters.
                inputBox.TextMaxLength = 50;
                inputBox.HelpTopicName = "import_samples.htm";
                inputBox.Value = Properties.Resources.NewSampleReportName;
                var reports = CoreServices.ReportSettingsService.GetReportSettingsByType(ImportModule.ImportModuleProvider.ReportType_ExceedanceReport)?.Select(r=>r.Name);
                if (reports != null)
                {
                    inputBox.RestrictedValues = reports.ToList();
                    inputBox.RestrictedValuesErrorMessage = Properties.Resources.SampleReportNameAlreadyExists;
                    inputBox.Value = inputBox.RestrictedValues.GetUniqueValue(Properties.Resources.NewSampleReportName, StringComparison.InvariantCultureIgnoreCase); // just for convenience
                }
                if (inputBox.ShowDialog() != DialogResult.OK)
                    return false;

                newName = inputBox.Value.Trim();
                return true;
            }
        }

        /// <summary>
        /// Passes the folder manager the count of the folder's direct children, reports plus
        /// subfolders, read from the node as last built; a folder holding 2 reports and 1 subfolder
        /// gives 3, with deeper contents not counted.
        /// </summary>
        private void DeleteFolder(IFolder folder)
        {
            try
            {
                if (folder == null)
                    return;

                IProjectTreeFolder<IReportSettings> f = m_treeRoot.GetSubFolder(folder.Id);
                if (FolderManager.DeleteFolder(folder, (f.Items.Count + f.Folders.Count)))
                {
                    // A deleted folder must not stay as the parent for New and New Folder.
                    if (CurrentFolder == folder)
                        CurrentFolder = null;

                    RebuildTreeNode();
                    if (f != null)
                        f.Expand();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Called by the folder manager to empty and remove a folder: it deletes the folder's
        /// reports, recurses into each subfolder, which deletes that subfolder in turn, and deletes
        /// the folder record for the Sample module last, so children go before their parent. It
        /// works from the tree as last built, not from the store, and always returns true.
        /// </summary>
        private bool DeleteFolderItems(int folderId)
        {
            IProjectTreeFolder<IReportSettings> f = m_treeRoot.GetSubFolder(folderId);

            // Both loops run from the last index down to zero.
            for (int i = (f.Items.Count - 1); i >= 0; i--)
            {
                IProjectTreeItem<IReportSettings> item = f.Items[i];
                CoreServices.ReportSettingsService.DeleteReportSettings(item.Item);
            }

            for (int j = (f.Folders.Count - 1); j >= 0; j--)
            {
                IProjectTreeFolder<IReportSettings> folder = f.Folders[j];
                DeleteFolderItems(folder.Item.Id);
            }

            // Delete the Folder itself
            Folders.DeleteFolder(f.Item, (int)ModuleId.Sample);

            return true;
        }

        /// <summary>
        /// Remembers which folders were expanded, clears the node, adds the Sample module's folders
        /// and then every exceedance report setting, and restores the expansion.
        /// </summary>
        public void RebuildTreeNode()
        {
            List<int> expandedFolderIds = m_treeRoot.GetExpandedFolderIds();
            m_treeRoot.Clear();

            var exceedenceReportFolders = Folders.GetFolderList((int)ModuleId.Sample);
            m_treeRoot.PopulateFolders(exceedenceReportFolders);

            foreach (IReportSettings settings in CoreServices.ReportSettingsService.GetReportSettingsByType(ImportModule.ImportModuleProvider.ReportType_ExceedanceReport))
            {
                // A report whose folder is not in the tree, for example FolderId 7 after folder 7
                // was deleted, is placed at the root so it stays visible.
                if (settings.FolderId.HasValue)
                {
                    IProjectTreeFolder<IReportSettings> subFolder = m_treeRoot.GetSubFolder(settings.FolderId.Value);
                    if (subFolder != null)
                        subFolder.AddItem(settings.Name, settings, ReportSettingsImageKey);
                    else
                        m_treeRoot.AddItem(settings.Name, settings, ReportSettingsImageKey);
                }
                else
                    m_treeRoot.AddItem(settings.Name, settings, ReportSettingsImageKey);
            }

            m_treeRoot.RestoreExpandedState(expandedFolderIds);
        }
        /// <summary>
        /// Items not set here are never hidden; see SelectedItem for what each case shows.
        /// </summary>
        private void EnableDisableContextMenuItems(SelectedItem selectedItem)
        {
            m_menuItemRenameFolder.Visible = (selectedItem == SelectedItem.Folder);
            m_menuItemDeleteFolder.Visible = (selectedItem == SelectedItem.Folder);

            m_menuItemOpen.Visible = (selectedItem == SelectedItem.Report);
            m_menuItemCopy.Visible = (selectedItem == SelectedItem.Report);
            m_menuItemRename.Visible = (selectedItem == SelectedItem.Report);
            m_menuItemDelete.Visible = (selectedItem == SelectedItem.Report);
        }
    }
}
