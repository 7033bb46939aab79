/*
 * Manages the "QC reports" branch of the project tree: it builds the folder and report nodes,
 * serves a shared context menu and opens one builder window per saved report. Tree events set
 * CurrentReport or CurrentFolder, and the menu handlers act on those properties, so the last
 * selection decides what New, Rename, Delete and the folder commands touch. Builder forms are
 * tracked in m_views until they close. That lets a reopened report bring its existing window
 * forward, and lets deletion or project close shut those windows. Changes to reports or folders
 * end in RebuildTreeNode, which reloads the whole branch from QcReportStore and the folder
 * service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using static GALMETRA.DataManagement.Core.AnonymousUsageAPI;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Infrastructure.Interface.Interfaces;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.QcReportModule.Properties;
using Module = GALMETRA.DataManagement.Core.AnonymousUsageAPI.Module;

namespace GALMETRA.DataManagement.QcReportModule
{
    public class QcReportsTreeManager :
        ProjectListener,
        IProjectTreeListener<IFolder>,
        IProjectTreeListener<IReportSettings>,
        IProjectTreeRootNodeHost
    {
        /// <summary>
        /// Key under which the book icon is registered with the tree service; it is used for the
        /// root node and every report node.
        /// </summary>
        public const string QcReportImageKey = "QcReportImage";
        private readonly IProjectTreeFolder<IReportSettings> m_treeRoot;
        private readonly ToolStripMenuItem m_menuItemNew;
        private readonly ToolStripMenuItem m_menuItemOpen;
        private readonly ToolStripMenuItem m_menuItemCopy;
        private readonly ToolStripMenuItem m_menuItemRename;
        private readonly ToolStripMenuItem m_menuItemDelete;
        private readonly ToolStripMenuItem m_menuItemNewFolder;
        private readonly ToolStripMenuItem m_menuItemRenameFolder;
        private readonly ToolStripMenuItem m_menuItemDeleteFolder;
        private readonly ToolStripMenuItem m_menuItemRefresh;
        private readonly ToolStripMenuItem m_menuItemCollapse;
        private readonly ToolStripMenuItem m_menuItemExpand;
        /// <summary>
        /// The root, folders and reports share this one menu instance;
        /// EnableDisableContextMenuItems changes which items are visible each time the menu is
        /// requested.
        /// </summary>
        private readonly ContextMenuStrip m_contextMenu = new ContextMenuStrip();
        /// <summary>
        /// Maps each open builder form to the settings it edits; entries are added in OpenBuilder
        /// and removed when the form closes.
        /// </summary>
        private readonly Dictionary<Form, QcReportSettings> m_views = new Dictionary<Form, QcReportSettings>();

        public IReportSettings CurrentReport { get; private set; }
        public IFolder CurrentFolder { get; private set; }
        /// <summary>
        /// Stays null until ShowTree creates it, unless it is assigned from outside; folder create,
        /// rename and delete dereference it, so they rely on that having happened.
        /// </summary>
        public IFolderManager FolderManager { get; set; }

        public QcReportsTreeManager(IProjectTreeService projectTreeService)
        {
            // Any change reported by the settings service triggers a guarded full rebuild of the
            // tree.
            CoreServices.ReportSettingsService.ReportSettingsItemsChanged += ReportSettingsService_ReportSettingsItemsChanged;

            m_menuItemNewFolder = MakeItem("New Folder", MenuItemNewFolder_Click);
            m_menuItemRenameFolder = MakeItem("Rename Folder", MenuItemRenameFolder_Click);
            m_menuItemDeleteFolder = MakeItem("Delete Folder", MenuItemDeleteFolder_Click);
            m_menuItemNew = MakeItem("New", SettingsMenuItemNew_Click);
            m_menuItemOpen = MakeItem("Open", SettingsMenuItemOpen_Click);
            m_menuItemCopy = MakeItem("Save As...", SettingsMenuItemSaveAs_Click);
            m_menuItemRename = MakeItem("Rename", SettingsMenuItemRename_Click);
            m_menuItemDelete = MakeItem("Delete", SettingsMenuItemDelete_Click);
            m_menuItemRefresh = MakeItem("Refresh", (s, e) => SafeRebuild());
            m_menuItemCollapse = MakeItem("Collapse All", (s, e) => Safe(() => ((IExpandableCollapsible)m_treeRoot).Collapse()));
            m_menuItemExpand = MakeItem("Expand All", (s, e) => Safe(() => ((IExpandableCollapsible)m_treeRoot).Expand()));

            m_contextMenu.Items.AddRange(new ToolStripItem[]
            {
                m_menuItemNewFolder, m_menuItemRenameFolder, m_menuItemDeleteFolder, new ToolStripSeparator(),
                m_menuItemNew, m_menuItemOpen, m_menuItemCopy, m_menuItemRename, m_menuItemDelete, new ToolStripSeparator(),
                m_menuItemRefresh, m_menuItemCollapse, m_menuItemExpand
            });

            // A failure to register the icon is only logged, so the tree node below is still
            // created.
            try
            {
                projectTreeService.AddProjectTreeImage(Resources.book_16, QcReportImageKey);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

            m_treeRoot = projectTreeService.CreateProjectTreeNode(
                "QC reports", QcReportImageKey,
                (IProjectTreeRootNodeHost)this,
                (IProjectTreeListener<IReportSettings>)this,
                (IProjectTreeListener<IFolder>)this,
                null);
            // The branch starts hidden; ShowTree reveals and fills it.
            m_treeRoot.Hide();
        }

        private static ToolStripMenuItem MakeItem(string text, EventHandler onClick)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            item.Click += onClick;
            return item;
        }

        public void ShowTree()
        {
            // Created once, on first show, with DeleteFolderItems as the callback that removes a
            // folder's contents.
            if (FolderManager == null)
            {
                FolderManager = CoreServices.Project.GetFolderManager(
                    KnownTables.ReportSettings, ModuleId.QcReportModule,
                    DeleteFolderItems);
            }
            m_treeRoot.Show();
            RebuildTreeNode();
        }

        public void HideTree()
        {
            m_treeRoot.Hide();
        }

        /// <summary>
        /// Rebuilds the branch from scratch but keeps the folders that were expanded. A report goes
        /// into its folder when FolderId names a folder present in the tree; otherwise it falls
        /// back to the root. For example, a report with FolderId 7 is listed at the top level when
        /// there is no folder 7.
        /// </summary>
        public void RebuildTreeNode()
        {
            // The expanded folder ids must be captured before Clear discards the nodes; they are
            // reapplied at the end.
            List<int> treeState = m_treeRoot.GetExpandedFolderIds();
            m_treeRoot.Clear();

            List<IFolder> folders = BaseServices.Folders.GetFolderList((int)ModuleId.QcReportModule);
            m_treeRoot.PopulateFolders(folders);

            foreach (IReportSettings report in QcReportStore.All())
            {
                if (report.FolderId.HasValue)
                {
                    IProjectTreeFolder<IReportSettings> folder = m_treeRoot.GetSubFolder(report.FolderId.Value);
                    if (folder != null)
                    {
                        folder.AddItem(report.Name, report, QcReportImageKey);
                        continue;
                    }
                }
                m_treeRoot.AddItem(report.Name, report, QcReportImageKey);
            }

            m_treeRoot.RestoreExpandedState(treeState);
        }

        // ---------------------------------------------------------------- builder

        public void NewReport()
        {
            NewReport(null);
        }

        /// <summary>
        /// A null folder means the root. The name is made unique among existing report names,
        /// ignoring case, starting from "New QC Report". The report is not stored here; it stays
        /// unsaved until the builder calls SaveReport.
        /// </summary>
        private void NewReport(IFolder folder)
        {
            QcSectionRegistry registry = QcSectionCatalog.Build();
            QcReportSettings settings = QcReportSettings.CreateNew(registry, folder == null ? (int?)null : folder.Id);
            settings.Name = QcReportStore.ExistingNames().GetUniqueValue("New QC Report", StringComparison.InvariantCultureIgnoreCase);
            OpenBuilder(settings, registry);
        }

        public void OpenReport(IReportSettings row)
        {
            if (row == null) return;

            // Only saved reports, those with a positive Id, are matched against open builders; a
            // match brings that window forward instead of opening a second one.
            if (row.Id > 0)
            {
                foreach (var kv in m_views)
                {
                    if (kv.Value != null && kv.Value.Id == row.Id)
                    {
                        kv.Key.BringToFront();
                        return;
                    }
                }
            }

            QcReportSettings settings = QcReportStore.Load(row);
            // The registry includes the report's own custom sections, and the stored section list
            // is reconciled against it before the builder sees it.
            QcSectionRegistry registry = QcSectionCatalog.Build(settings.CustomSections);
            settings.Sections = registry.Reconcile(settings.Sections);
            OpenBuilder(settings, registry);
        }

        private void OpenBuilder(QcReportSettings settings, QcSectionRegistry registry)
        {
            QcReportService service = new QcReportService();
            QcBuilderView view = new QcBuilderView();
            // The presenter gets its collaborators as delegates: the report builder, the sample
            // resolver, SaveReport for storing and QcSectionCatalog.Build for making new
            // registries.
            QcBuilderPresenter presenter = new QcBuilderPresenter(
                view, registry, settings,
                service.Build,
                QcSampleSourceResolver.Resolve,
                SaveReport,
                QcSectionCatalog.Build);

            Form form = CoreServices.Shell.CreateModuleForm(
                view, "QcReport", "QC reports - " + settings.Name, false, Module.QcReport);
            // The close handler drops the form from m_views, so the form is tracked only while it
            // is open.
            form.FormClosed += Form_FormClosed;
            m_views[form] = settings;

            presenter.Initialize();
        }

        private void SaveReport(QcReportSettings settings)
        {
            try
            {
                // An Id of -1 or lower marks a report that was never saved. It must get a name
                // first, and cancelling the prompt aborts the save.
                if (settings.Id <= -1 && !PromptForReportName(settings))
                    return;

                if (!QcReportStore.Save(settings))
                {
                    MessageBox.Show("Could not save the QC report.", "QC Report",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The tree is refreshed only after a successful save; exceptions are logged and
                // shown rather than passed back to the builder.
                RebuildTreeNode();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Asks for a name of at most 50 characters, rejects any existing report name and pre-fills
        /// a unique default. It returns false on cancel and leaves settings.Name unchanged; on OK
        /// it stores the trimmed value.
        /// </summary>
        private static bool PromptForReportName(QcReportSettings settings)
        {
            using (InputBox box = new InputBox(CoreServices.Help))
            {
                box.Text = "Save QC Report";
                box.DescriptionText = "Enter a name for this QC report:";
                box.TextMaxLength = 50;
                List<string> names = QcReportStore.ExistingNames();
                box.RestrictedValues = names;
                box.RestrictedValuesErrorMessage = "A QC report with that name already exists.";
                box.Value = names.GetUniqueValue("New QC Report", StringComparison.InvariantCultureIgnoreCase);
                if (box.ShowDialog() != DialogResult.OK)
                    return false;
                settings.Name = box.Value.Trim();
                return true;
            }
        }

        private void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                Form form = sender as Form;
                if (form != null && m_views.ContainsKey(form))
                    m_views.Remove(form);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        // ------------------------------------------------------- project tree

        public void ProjectTreeItemActivated(IReportSettings item)
        {
            try
            {
                // CurrentReport is set before opening, so menu commands target the activated
                // report even if OpenReport throws.
                CurrentReport = item;
                OpenReport(item);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Selecting a report clears CurrentFolder, so a following New creates the report at the
        /// root, not in the folder that holds the selected report.
        /// </summary>
        public void ProjectTreeItemSelected(IReportSettings item) { CurrentReport = item; CurrentFolder = null; }

        public ContextMenuStrip GetProjectTreeItemContextMenu(IReportSettings item)
        {
            // The menu is shaped for a report, and its commands act on CurrentReport as set by the
            // preceding selection.
            EnableDisableContextMenuItems(SelectedItem.Report);
            return m_contextMenu;
        }

        public void DeleteProjectTreeItem(IReportSettings item)
        {
            if (item == null) return;
            if (Messaging.ShowYesNoMessage(string.Format("Delete the QC report \"{0}\"?", item.Name), false) != DialogResult.Yes)
                return;

            CoreServices.ReportSettingsService.DeleteReportSettings(item);
            // Only the first builder with the same Id is closed. The loop stops right after Close,
            // because closing raises Form_FormClosed, which removes that entry from m_views while
            // it is being enumerated.
            foreach (var kv in m_views)
            {
                if (kv.Value != null && kv.Value.Id == item.Id)
                {
                    kv.Key.Close();
                    break;
                }
            }
            // This is a reference comparison, so the selection is cleared only if it is this same
            // object.
            if (CurrentReport == item) CurrentReport = null;
            RebuildTreeNode();
        }

        public void RenameProjectTreeItem(IReportSettings item)
        {
            if (item == null) return;
            using (InputBox form = new InputBox(CoreServices.Help))
            {
                form.Text = "Rename QC Report";
                form.DescriptionText = "Enter a new name for this QC report:";
                form.TextMaxLength = 50;
                // The report's own name is left out of the forbidden list, so the dialog accepts
                // keeping it; the exclusion compares exactly, case included.
                List<string> names = QcReportStore.ExistingNames().Where(n => n != item.Name).ToList();
                form.RestrictedValues = names;
                form.RestrictedValuesErrorMessage = "A QC report with that name already exists.";
                form.Value = item.Name;
                if (form.ShowDialog() != DialogResult.OK)
                    return;
                item.Name = form.Value.Trim();
                // The new name is stored through the settings service before the rebuild;
                // cancelling the dialog returns before either step.
                CoreServices.ReportSettingsService.UpdateReportSettings(item);
            }
            RebuildTreeNode();
        }

        public void MoveItemToFolder(IReportSettings item, IFolder folder)
        {
            try
            {
                // Moves the stored report record, then rebuilds so the node appears under its new
                // folder.
                BaseServices.Folders.MoveItemIntoFolder(KnownTables.ReportSettings, item.Id, folder);
                RebuildTreeNode();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        // ---------------------------------------------------------- folders

        public void ProjectTreeItemActivated(IFolder item) { CurrentFolder = item; }
        /// <summary>
        /// Selecting a folder clears CurrentReport, and New then creates the report inside this
        /// folder.
        /// </summary>
        public void ProjectTreeItemSelected(IFolder item) { CurrentFolder = item; CurrentReport = null; }

        public ContextMenuStrip GetProjectTreeItemContextMenu(IFolder item)
        {
            // A null folder stands for the root node, which gets neither folder nor report
            // commands.
            EnableDisableContextMenuItems(item == null ? SelectedItem.Root : SelectedItem.Folder);
            return m_contextMenu;
        }

        public void DeleteProjectTreeItem(IFolder item)
        {
            if (item == null) return;
            DeleteFolder(item);
        }

        public void RenameProjectTreeItem(IFolder item)
        {
            if (item == null) return;
            if (FolderManager.RenameFolder(item))
                RebuildTreeNode();
        }

        public void MoveItemToFolder(IFolder item, IFolder folder)
        {
            try
            {
                BaseServices.Folders.MoveFolderToFolder(item, folder);
                // The in-memory folder's parent is updated to match the move; no rebuild follows
                // here.
                item.ParentFolderId = folder == null ? (int?)null : folder.Id;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void DeleteFolder(IFolder folder)
        {
            try
            {
                if (folder == null) return;
                // A folder missing from the tree is ignored. The count passed on is the number of
                // direct children, reports plus subfolders: 3 reports and 1 subfolder give 4.
                IProjectTreeFolder<IReportSettings> f = m_treeRoot.GetSubFolder(folder.Id);
                if (f == null) return;
                if (FolderManager.DeleteFolder(folder, f.Items.Count + f.Folders.Count))
                {
                    // This is a reference comparison, so the current folder is cleared only if it
                    // is this same object.
                    if (CurrentFolder == folder) CurrentFolder = null;
                    RebuildTreeNode();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Callback from the folder manager that deletes a folder's subtree depth first: its
        /// reports, then each subfolder recursively, then the folder itself. A folder not found in
        /// the tree counts as done, and the method returns true in every case.
        /// </summary>
        private bool DeleteFolderItems(int folderId)
        {
            IProjectTreeFolder<IReportSettings> folder = m_treeRoot.GetSubFolder(folderId);
            if (folder == null) return true;

            for (int i = folder.Items.Count - 1; i >= 0; i--)
                CoreServices.ReportSettingsService.DeleteReportSettings(folder.Items[i].Item);
            for (int i = folder.Folders.Count - 1; i >= 0; i--)
                DeleteFolderItems(((IProjectTreeItem<IFolder>)folder.Folders[i]).Item.Id);

            BaseServices.Folders.DeleteFolder(((IProjectTreeItem<IFolder>)folder).Item, (int)ModuleId.QcReportModule);
            return true;
        }

        // ---------------------------------------------------------- menus

        private void SettingsMenuItemNew_Click(object sender, EventArgs e)
        {
            Safe(() => NewReport(CurrentFolder));
        }

        private void SettingsMenuItemOpen_Click(object sender, EventArgs e)
        {
            Safe(() => OpenReport(CurrentReport));
        }

        private void SettingsMenuItemRename_Click(object sender, EventArgs e)
        {
            Safe(() => RenameProjectTreeItem(CurrentReport));
        }

        private void SettingsMenuItemDelete_Click(object sender, EventArgs e)
        {
            Safe(() => DeleteProjectTreeItem(CurrentReport));
        }

        private void SettingsMenuItemSaveAs_Click(object sender, EventArgs e)
        {
            // Save As loads the current report again and resets its Id to -1, so it is stored as a
            // new report under the name chosen in the prompt.
            Safe(() =>
            {
                if (CurrentReport == null) return;
                QcReportSettings copy = QcReportStore.Load(CurrentReport);
                copy.Id = -1;
                if (!PromptForReportName(copy)) return;
                QcReportStore.Save(copy);
                RebuildTreeNode();
            });
        }

        private void MenuItemNewFolder_Click(object sender, EventArgs e)
        {
            Safe(() =>
            {
                // When CreateFolder returns null, nothing further is done.
                IFolder folder = FolderManager.CreateFolder(CurrentFolder);
                if (folder == null) return;
                // After the rebuild, the new folder becomes current and is expanded and selected
                // in the tree.
                RebuildTreeNode();
                CurrentFolder = folder;
                IProjectTreeFolder<IReportSettings> f = m_treeRoot.GetSubFolder(folder.Id);
                if (f != null)
                {
                    ((IExpandableCollapsible)f).Expand();
                    ((IActivable)f).Select();
                }
            });
        }

        private void MenuItemRenameFolder_Click(object sender, EventArgs e)
        {
            Safe(() => RenameProjectTreeItem(CurrentFolder));
        }

        private void MenuItemDeleteFolder_Click(object sender, EventArgs e)
        {
            Safe(() => DeleteProjectTreeItem(CurrentFolder));
        }

        private void ReportSettingsService_ReportSettingsItemsChanged(object sender, EventArgs e)
        {
            SafeRebuild();
        }

        // -------------------------------------------------------------- lifecycle

        protected override void OnProjectOpening()
        {
            // Builders tracked for an earlier project are forgotten when a new project opens.
            m_views.Clear();
        }

        protected override void OnProjectClosed()
        {
            // The keys are copied to an array first, because each Close raises Form_FormClosed,
            // which removes that form's entry from m_views.
            foreach (Form form in m_views.Keys.ToArray())
            {
                try { if (form != null && !form.IsDisposed) form.Close(); }
                catch (Exception ex) { Logger.LogException(ex); }
            }
            m_views.Clear();
        }

        private void EnableDisableContextMenuItems(SelectedItem selectedItem)
        {
            // Only visibility changes here; New Folder, New, Refresh, Collapse All and Expand All
            // stay visible for every kind of selection.
            m_menuItemRenameFolder.Visible = selectedItem == SelectedItem.Folder;
            m_menuItemDeleteFolder.Visible = selectedItem == SelectedItem.Folder;
            bool onReport = selectedItem == SelectedItem.Report;
            m_menuItemOpen.Visible = onReport;
            m_menuItemCopy.Visible = onReport;
            m_menuItemRename.Visible = onReport;
            m_menuItemDelete.Visible = onReport;
        }

        /// <summary>
        /// Runs a menu action and logs and shows any exception, so it does not escape the WinForms
        /// event handler.
        /// </summary>
        private static void Safe(Action action)
        {
            try
            {
                action.Invoke();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void SafeRebuild()
        {
            Safe(RebuildTreeNode);
        }

        /// <summary>
        /// The kind of node the context menu was opened on; it decides which items are visible.
        /// </summary>
        private enum SelectedItem
        {
            Root = 0,
            Report = 1,
            Folder = 2
        }
    }
}
