/*
 * Connects the report editor module to the shell and to the project tree. Run registers a module
 * button whose tab action opens one shared report editor tab, and builds a hidden tree root
 * holding one folder per report type, each with a nested Templates folder. When a project opens,
 * the tree is rebuilt from ReportManager's templates and reports and the editor service is
 * initialized for that project; when it closes, the tree is hidden and cleared. Tree callbacks
 * record the selected report and folder in two fields. The handlers of one shared context menu
 * read those fields to open, delete, import or export items, and refresh the tree after each
 * change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;

using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.ReportEditor.Data;
using GALMETRA.DataManagement.ReportEditor.Services;

using GALMETRA.DataManagement.ReportEditor.Tools;
using ReportType = GALMETRA.DataManagement.ReportEditor.Data.ReportType;

namespace GALMETRA.DataManagement.ReportEditor
{
    public class ModuleController : WorkItemController, IProjectTreeListener<IReport>, IProjectTreeListener<IFolder>, IProjectTreeRootNodeHost
    {
        /// <summary>
        /// Every report node and the root use this key, so it must match the image registered in
        /// Initialize.
        /// </summary>
        private readonly String m_reportImageKey = "ReportImage";
        
        ToolStripMenuItem m_menuItemImportReport;
        ToolStripMenuItem m_menuItemImportTemplate;
        ToolStripMenuItem m_menuItemExportTemplate;
        ToolStripMenuItem m_menuItemOpen;
        ToolStripMenuItem m_menuItemDelete;
        ToolStripMenuItem m_menuItemRefresh;
        ToolStripMenuItem m_menuItemCollapse;
        ToolStripMenuItem m_menuItemExpand;
        ToolStripSeparator m_menuItemSeparator;
        /// <summary>
        /// Kept so project open and close can enable or disable the module button; the null checks
        /// there cover the time before CreateModuleInfo has run.
        /// </summary>
        ToolStripButton m_reportEditorButton = null;

        /// <summary>
        /// Names fetched from ReportManager just before each name prompt and passed as the prompt's
        /// restricted values, so an imported item cannot reuse an existing name.
        /// </summary>
        List<string> m_reportTemplates;
        List<string> m_reports;
        /// <summary>
        /// Root node of this module's part of the project tree; its direct child folders are looked
        /// up by report type cast to int.
        /// </summary>
        IProjectTreeFolder<IReport> m_projectTreeRoot;
        /// <summary>
        /// One menu instance is returned for both reports and folders, so its item visibility must
        /// be reset on every request.
        /// </summary>
        ContextMenuStrip m_projectTreeMenu = new ContextMenuStrip();

        /// <summary>
        /// Selection state written by the tree listener callbacks and read by the context menu
        /// handlers; the menu is opened on the selected node, so these hold the item the menu acts
        /// on.
        /// </summary>
        IFolder m_currentFolder = null;
        IReport m_currentReport = null;

        /// <summary>
        /// Used both as the module identity Id and as the shell tab key, so ContainsTab and
        /// SelectTab find the tab that CreateModuleForm made.
        /// </summary>
        const string ReportEditorViewKey = "ReportEditor";

        #region Base Layer Implementations
        public override void Run()
        {
            // Order matters: the module button must exist before project open or close toggles it,
            // and Initialize must create the tree root before any refresh uses it.
            CreateModuleInfo();
            AddViews();
            Initialize();
        }

        private void CreateModuleInfo()
        {
            ModuleIdentity moduleIdentity = new ModuleIdentity();
            moduleIdentity.Name = Properties.Resources.ReportEditorTitle;
            moduleIdentity.Icon = Properties.Resources.form_blue_edit;
            moduleIdentity.AllowOnStartup = true;
            moduleIdentity.AllowOnToolStrip = true;
            moduleIdentity.Id = ReportEditorViewKey;
            // The shell calls this delegate to show the module, which opens the editor tab or
            // focuses the existing one.
            moduleIdentity.ShowTab = delegate
            {
                ShowReportEditor();
            };
            moduleIdentity.Register();

            m_reportEditorButton = CoreServices.Shell.AddModuleButton(moduleIdentity);

        }

        private void Initialize()
        {
            // The image must be registered before the root and items refer to m_reportImageKey.
            CoreServices.Project.AddProjectTreeImage(Properties.Resources.report_16, m_reportImageKey);
            // This instance is passed as the report listener, the folder listener and the root
            // node host, so every tree callback in this class is routed back here.
            m_projectTreeRoot = CoreServices.Project.CreateProjectTreeNode<IReport>(Properties.Resources.ClassicReports, m_reportImageKey, this, this, this);
            // The root stays hidden until RefreshReportTreeView adds at least one typed item.
            m_projectTreeRoot.Hide();
            InitializeReportNodesStructure();
            CreateReportContextMenu();
        }

        private void ReportEditorButton_Click(object sender, EventArgs e)
        {
            try
            {
                ShowReportEditor();
            }
            catch (EventTopicException ex)
            {
                Messaging.LogAndShowErrorMessage(ex.Exceptions[0]);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ShowReportEditor()
        {
            // Only one editor tab exists at a time; a second request just brings it to the front.
            if (CoreServices.Shell.ContainsTab(ReportEditorViewKey))
            {
                CoreServices.Shell.SelectTab(ReportEditorViewKey);
            }
            else
            {
                // The control is created through the WorkItem's SmartParts, so it belongs to this
                // module's WorkItem.
                ReportEditorControl reportEditor = WorkItem.SmartParts.AddNew<ReportEditorControl>();
                // Fire an Event to allow for adding custom tools
                WorkItem.RootWorkItem.EventTopics[CoreEventTopicNames.ReportEditorLaunching].Fire(this, new ReportEditorLaunchingEventArgs(reportEditor), null, PublicationScope.Global);
                // The modules that add their tools through the core's report service (the query
                // builder's data tools) get the editor from it.
                CoreServices.Reports.AddReportEditorControls(reportEditor);

                // Tools are added by the event subscribers and the report service before the form
                // is created, so the editor shows them when the tab first appears.
                CoreServices.Shell.CreateModuleForm(reportEditor, ReportEditorViewKey, Properties.Resources.ReportEditorTitle, true, AnonymousUsageAPI.Module.ReportEditor);

            }
        }

        private void AddViews()
        {
        }

        private void InitializeReportNodesStructure()
        {
            // Each type folder uses the type's int value as its id, which RefreshReportTreeView
            // and the import handlers rely on. The nested Templates folders are found with
            // GetSubFolder(-1), and the folder menu treats Id -1 as a template folder, so they
            // must keep that id. This runs again after each Clear, so the fixed structure is
            // rebuilt before items are added.
            m_projectTreeRoot.AddFolder(Properties.Resources.NodeStationGroup, new ReportFolder((int)ReportType.Station, Data.ReportType.Station)).AddFolder(Properties.Resources.NodeTemplates, new ReportFolder(Data.ReportType.Station));
            m_projectTreeRoot.AddFolder(Properties.Resources.NodeQueries, new ReportFolder((int)ReportType.Query, Data.ReportType.Query)).AddFolder(Properties.Resources.NodeTemplates, new ReportFolder(Data.ReportType.Query));
            m_projectTreeRoot.AddFolder(Properties.Resources.NodePlots, new ReportFolder((int)ReportType.Plot, Data.ReportType.Plot)).AddFolder(Properties.Resources.NodeTemplates, new ReportFolder(Data.ReportType.Plot));
            m_projectTreeRoot.AddFolder(Properties.Resources.NodeBoreholeLogs, new ReportFolder((int)ReportType.BHLP, Data.ReportType.BHLP)).AddFolder(Properties.Resources.NodeTemplates, new ReportFolder(Data.ReportType.BHLP));
            m_projectTreeRoot.AddFolder(Properties.Resources.NodeMap, new ReportFolder((int)ReportType.Map, Data.ReportType.Map)).AddFolder(Properties.Resources.NodeTemplates, new ReportFolder(Data.ReportType.Map));
            m_projectTreeRoot.AddFolder(Properties.Resources.NodeCrossSections, new ReportFolder((int)ReportType.CrossSection, Data.ReportType.CrossSection)).AddFolder(Properties.Resources.NodeTemplates, new ReportFolder(Data.ReportType.CrossSection));
            m_projectTreeRoot.AddFolder(Properties.Resources.Node3DView, new ReportFolder((int)ReportType._3DView, Data.ReportType._3DView)).AddFolder(Properties.Resources.NodeTemplates, new ReportFolder(Data.ReportType._3DView));
        }

        private void CreateReportContextMenu()
        {
            m_menuItemImportTemplate = new ToolStripMenuItem();
            m_menuItemImportTemplate.Text = Properties.Resources.ContextMenuImportTemplate;
            m_menuItemImportTemplate.Click += MenuItemImportTemplate_Click;

            m_menuItemExportTemplate = new ToolStripMenuItem();
            m_menuItemExportTemplate.Text = Properties.Resources.ContextMenuExportTemplate;
            m_menuItemExportTemplate.Click += MenuItemExportTemplate_Click;

            m_menuItemImportReport = new ToolStripMenuItem();
            m_menuItemImportReport.Text = Properties.Resources.ContextMenuImportReport;
            m_menuItemImportReport.Click += MenuItemImportReport_Click;

            m_menuItemOpen = new ToolStripMenuItem();
            m_menuItemOpen.Text = Properties.Resources.ContextMenuOpen;
            m_menuItemOpen.Click += MenuItemOpen_Click;

            m_menuItemDelete = new ToolStripMenuItem();
            m_menuItemDelete.Text = Properties.Resources.ContextMenuDelete;
            m_menuItemDelete.Click += MenuItemDelete_Click;

            m_menuItemSeparator = new ToolStripSeparator();

            m_menuItemRefresh = new ToolStripMenuItem();
            m_menuItemRefresh.Text = Properties.Resources.ContextMenuRefresh;
            m_menuItemRefresh.Click += MenuItemRefresh_Click;

            m_menuItemCollapse = new ToolStripMenuItem();
            m_menuItemCollapse.Text = Properties.Resources.ContextMenuCollapseAll;
            m_menuItemCollapse.Click += MenuItemCollapse_Click;

            m_menuItemExpand = new ToolStripMenuItem();
            m_menuItemExpand.Text = Properties.Resources.ContextMenuExpandAll;
            m_menuItemExpand.Click += MenuItemExpand_Click;

            // Clearing first means a second call replaces the entries instead of adding them
            // twice.
            m_projectTreeMenu.Items.Clear();
            // The array order is the display order. The separator divides per-item actions from
            // Refresh, Expand and Collapse, which neither status method ever hides.
            m_projectTreeMenu.Items.AddRange(new ToolStripItem[]   { m_menuItemImportReport,
                                                                    m_menuItemImportTemplate, 
                                                                    m_menuItemExportTemplate, 
                                                                    m_menuItemOpen, 
                                                                    m_menuItemDelete, 
                                                                    m_menuItemSeparator,
                                                                    m_menuItemRefresh,
                                                                    m_menuItemExpand,
                                                                    m_menuItemCollapse});
        }
        protected override void OnProjectOpening()
        {
            try
            {
                // The status text is reset in the finally block, so it never stays set after a
                // failure.
                CoreServices.Shell.SetStatusText(Properties.Resources.LoadingModule);

                if (m_reportEditorButton != null)
                {
                    m_reportEditorButton.Enabled = true;
                }

                // The tree is rebuilt before the editor is initialized. If the rebuild throws,
                // InitReport is skipped and the error is shown with the tree loading message.
                RefreshReportTreeView();
                InitReport();
            }
            catch (Exception e)
            {
                Messaging.LogAndShowErrorMessage(e, Properties.Resources.msgErrUnableToLoadReportTreeview);
            }
            finally
            {
                CoreServices.Shell.ResetStatusText();
            }
        }

        protected override void OnProjectClosed()
        {
            try
            {
                // With no project service the method returns before touching the button, the tree
                // or the editor.
                if (CoreServices.Project == null)
                    return;

                if (m_reportEditorButton != null)
                {
                    m_reportEditorButton.Enabled = false;
                }

                // The null-conditional calls allow a close before Initialize has created the
                // root.
                m_projectTreeRoot?.Hide();
                m_projectTreeRoot?.Clear();

                // Runs after the tree is cleared, so a failure here still leaves the tree emptied
                // and hidden.
                CloseReport();
            }
            catch (Exception e)
            {

                Messaging.LogAndShowErrorMessage(e);
            }
        }

        [EventSubscription(CoreEventTopicNames.ReportEditorLaunching, ThreadOption.UserInterface)]
        public void ReportEditorLaunching(object sender, ReportEditorLaunchingEventArgs args)
        {
            // Runs on the UI thread for each launching event, including the one ShowReportEditor
            // fires, so every new editor gets a "Basic tools" collection with a text tool and a
            // picture tool.
            ReportToolCollection basicTools = new ReportToolCollection();
            basicTools.Name = "Basic tools";
            basicTools.AddTool(new TextTool());
            basicTools.AddTool(new PictureTool());
            args.ReportEditor.AddTools(basicTools);
        }
        #endregion

        [EventSubscription(CoreEventTopicNames.ProjectTreeReload, ThreadOption.UserInterface)]
        public void UpdateTreeViewNode(object sender, EventArgs<String> e)
        {
            try
            {
                // The string argument is ignored; any reload request rebuilds the whole report
                // tree.
                RefreshReportTreeView();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The project tree reloads its root nodes through their hosts: the same refresh as a
        /// reload request.
        /// </summary>
        public void RebuildTreeNode()
        {
            UpdateTreeViewNode(this, null);
        }


        #region IProjectTreeListener<IReport> Members

        public void ProjectTreeItemActivated(IReport item)
        {
            // OpenItem's wrapped exception is not caught here, so an open failure reaches the
            // tree's caller.
            m_currentReport = item;
            OpenItem(m_currentReport);
        }

        public void ProjectTreeItemSelected(IReport item)
        {
            // Finds the folder that holds the report by reference, searching two levels: each type
            // folder's own items, then the items of its subfolders. For example, a template sets
            // m_currentFolder to its Templates folder. If no match is found, m_currentFolder keeps
            // its earlier value.
            m_currentReport = item;

            foreach (var projectTreeFolder in m_projectTreeRoot.Folders)
            {
                foreach (var projectTreeItem in projectTreeFolder.Items)
                {
                    if (m_currentReport == projectTreeItem.Item)
                    {
                        m_currentFolder = projectTreeFolder.Item;
                        return;
                    }
                }
                foreach (var subProjectTreeFolder in projectTreeFolder.Folders)
                {
                    foreach (var projectTreeItem in subProjectTreeFolder.Items)
                    {
                        if (m_currentReport == projectTreeItem.Item)
                        {
                            m_currentFolder = subProjectTreeFolder.Item;
                            return;
                        }
                    }
                }
            }
        }

        public void DeleteProjectTreeItem(IReport item)
        {
        }

        public void RenameProjectTreeItem(IReport item)
        {
        }
        #endregion

        public void DeleteProjectTreeItem(IFolder item)
        {
        }

        public void RenameProjectTreeItem(IFolder item)
        {
        }

        #region IProjectTreeListener<IReport> Members


        public ContextMenuStrip GetProjectTreeItemContextMenu(IReport item)
        {
            // The menu's entries depend on m_currentReport, which the preceding selection callback
            // has set.
            SetStatusForContextMenuForItem();
            return m_projectTreeMenu;
        }

        #endregion

        #region IProjectTreeListener<IReport> Members


        public void MoveItemToFolder(IReport item, IFolder folder)
        {
            // The report is moved through the folder service by its Id; the tree is not refreshed
            // here.
            BaseServices.Folders.MoveItemIntoFolder(KnownTables.ReportTemplate, item.Id, folder);
        }

        #endregion

        #region IProjectTreeListener<IFolder> Members

        public void ProjectTreeItemActivated(IFolder item)
        {
            // Activation leaves m_currentReport as it was, unlike selection below.
            m_currentFolder = item;
        }

        public void ProjectTreeItemSelected(IFolder item)
        {
            m_currentFolder = item;
            // Clearing the report makes Open, Delete and Export do nothing after a folder is
            // selected.
            m_currentReport = null;
        }

        public ContextMenuStrip GetProjectTreeItemContextMenu(IFolder item)
        {
            SetStatusForContextMenuForFolder();
            return m_projectTreeMenu;
        }

        public void MoveItemToFolder(IFolder item, IFolder folder)
        {
            BaseServices.Folders.MoveFolderToFolder(item, folder);
            // Keeps the in-memory folder in step with the stored move; a null target gives a null
            // parent id.
            item.ParentFolderId = folder?.Id;
        }

        #endregion

        #region ContextMenu Actions
        private void MenuItemExportTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                string fileName = "";

                // Export applies only to a selected template. The item menu also shows Export only
                // for templates.
                if (m_currentReport == null)
                    return;

                if (m_currentReport.IsTemplate == false)
                    return;

                if (AskReportTemplateNameForExporting(m_currentReport.Name, out fileName) == false)
                    return;

                ExportReportTemplate(m_currentReport.Id, fileName);
            }
            catch (Exception ex)
            {
                // Only ex.Message is shown. For failures wrapped by OpenItem or DeleteItem this is
                // the outer text, such as "Error in deleting report 'Wells'.".
                Messaging.ShowErrorMessage(ex.Message);
            }
        }

        private void MenuItemDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_currentReport != null)
                {
                    // The tree is rebuilt only when DeleteItem reports a completed delete, so a
                    // declined confirmation leaves it untouched.
                    if (DeleteItem(m_currentReport))
                    {
                        RefreshReportTreeView();
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
        }

        private void MenuItemOpen_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_currentReport != null)
                {
                    OpenItem(m_currentReport);
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
        }

        private void MenuItemExpand_Click(object sender, EventArgs e)
        {
            try
            {
                m_projectTreeRoot.Expand();
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
        }

        private void MenuItemCollapse_Click(object sender, EventArgs e)
        {
            try
            {
                m_projectTreeRoot.Collapse();
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
        }

        private void MenuItemRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                RefreshReportTreeView();
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
        }

        private void MenuItemImportReport_Click(object sender, EventArgs e)
        {
            try
            {
                string fileName;

                if (AskReportNameForImporting(out fileName))
                {
                    // The target type comes from ReportFolder.Type for folders built in
                    // InitializeReportNodesStructure. For any other folder, its Id is cast to
                    // ReportType; a folder whose Id equals (int)ReportType.Map imports as Map.
                    ReportFolder report = m_currentFolder as ReportFolder;
                    ReportType type = Data.ReportType.Unknown;
                    if (report != null)
                    {
                        type = report.Type;
                    }
                    else
                    {
                        type = (Data.ReportType)m_currentFolder.Id;
                    }

                    // An Unknown type ends the import silently, with no message.
                    if (type != Data.ReportType.Unknown)
                    {
                        if (ImportReport(type, fileName))
                        {
                            // Expanding after the refresh shows the newly added item.
                            RefreshAndExpandReportNode();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
        }

        private void MenuItemImportTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                string fileName;

                if (AskReportTemplateNameForImporting(out fileName))
                {
                    // Type selection works as in MenuItemImportReport_Click. The template lands in
                    // the type's Templates subfolder because RefreshReportTreeView places every
                    // template there.
                    ReportFolder report = m_currentFolder as ReportFolder;
                    ReportType type = Data.ReportType.Unknown;
                    if (report != null)
                    {
                        type = report.Type;
                    }
                    else
                    {
                        type = (Data.ReportType)m_currentFolder.Id;
                    }

                    if (type != Data.ReportType.Unknown)
                    {
                        if (ImportReportTemplate(type, fileName))
                        {
                            RefreshAndExpandReportNode();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
        }

        [EventSubscription(CoreEventTopicNames.AskToRefreshReportNodes, ThreadOption.UserInterface)]
        public void OnAskToRefreshReportNodes(object sender, EventArgs e)
        {
            try
            {
                // Other modules raise this topic to have the report tree rebuilt; here the tree is
                // collapsed afterwards instead of expanded.
                RefreshAndCollapseReportNode();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion

        #region Tree View

        private void RefreshReportTreeView()
        {
            // Clear and the structure rebuild run before the cursor change and outside the try, so
            // an exception there leaves the cursor as it was.
            m_projectTreeRoot.Clear();

            InitializeReportNodesStructure();

            // The previous cursor is restored in finally, so it comes back even if ReportManager
            // throws.
            var cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                var reportTemplates = ReportManager.GetReportTemplates();
                foreach (var reportTemplate in reportTemplates)
                {
                    // There is no folder for Unknown, so such entries are skipped and never
                    // appear.
                    if (reportTemplate.Type == Data.ReportType.Unknown)
                        continue;
                    // Templates go into the Templates subfolder (id -1) of the folder whose id is
                    // the template's type cast to int. Reports, below, go straight into that type
                    // folder.
                    m_projectTreeRoot.GetSubFolder((int)reportTemplate.Type)
                                        .GetSubFolder(-1)
                                            .AddItem(reportTemplate.Name, reportTemplate, m_reportImageKey);
                    // The root is hidden in Initialize and on project close. It is made visible
                    // only here and in the report loop, once at least one non-Unknown item has
                    // been added.
                    m_projectTreeRoot.Show();
                }

                var reports = ReportManager.GetReports();
                foreach (var report in reports)
                {
                    if (report.Type == Data.ReportType.Unknown)
                        continue;
                    m_projectTreeRoot.GetSubFolder((int)report.Type)
                                        .AddItem(report.Name, report, m_reportImageKey);
                    m_projectTreeRoot.Show();
                }

                foreach (var folder in m_projectTreeRoot.Folders)
                {
                    // Folders whose id is 13, CrossSection, Map or Plot keep the visibility they
                    // were created with. Every other type folder is shown only if it or its
                    // subfolders hold items. For example, a Station folder with no reports and one
                    // template counts 0 + 1 = 1 and is shown; with nothing it is hidden.
                    if (folder.Item.Id != 13 && folder.Item.Id != (int)ReportType.CrossSection
                        && folder.Item.Id != (int)ReportType.Map && folder.Item.Id != (int)ReportType.Plot)
                    {
                        var count = folder.Items.Count;
                        foreach (var subFolder in folder.Folders)
                        {
                            count += subFolder.Items.Count;
                        }

                        if (count > 0)
                            folder.Show();
                        else
                            folder.Hide();
                    }
                }
            }
            finally
            {
                Cursor.Current = cursor;
            }
        }

        private void SetStatusForContextMenuForItem()
        {
            // Every entry is hidden first, because the shared menu may still carry the visibility
            // from the last request.
            m_menuItemSeparator.Visible = true;

            m_menuItemImportReport.Visible = false;
            m_menuItemImportTemplate.Visible = false;
            m_menuItemExportTemplate.Visible = false;

            m_menuItemOpen.Visible = false;
            m_menuItemDelete.Visible = false;

            // Requires m_currentReport to be set by the selection callback. Templates get import
            // and export template plus Open and Delete; reports get Open, Delete and Import
            // report.
            if (m_currentReport.IsTemplate)
            {
                m_menuItemImportTemplate.Visible = true;
                m_menuItemExportTemplate.Visible = true;
                m_menuItemOpen.Visible = true;
                m_menuItemDelete.Visible = true;
            }
            else
            {
                m_menuItemOpen.Visible = true;
                m_menuItemDelete.Visible = true;
                m_menuItemImportReport.Visible = true;
            }
        }

        private void SetStatusForContextMenuForFolder()
        {
            m_menuItemSeparator.Visible = true;

            m_menuItemImportReport.Visible = false;
            m_menuItemImportTemplate.Visible = false;
            m_menuItemExportTemplate.Visible = false;

            m_menuItemOpen.Visible = false;
            m_menuItemDelete.Visible = false;

            // The root is matched by reference to its Item, and only Refresh, Expand and Collapse
            // stay visible there. A Templates folder (Id -1) offers only Import template, and a
            // type folder offers both imports.
            if (m_currentFolder == m_projectTreeRoot.Item)
            {
                m_menuItemSeparator.Visible = false;
            }
            else if (m_currentFolder.Id == -1)
            {
                m_menuItemImportTemplate.Visible = true;
            }
            else
            {
                m_menuItemImportReport.Visible = true;
                m_menuItemImportTemplate.Visible = true;
            }

            return;
        }
        #endregion Tree View


        private void InitReport()
        {
            // Any open report session is closed before the editor is initialized with the
            // connection string and the id of the current project, which must be open.
            CloseReport();
            CoreServices.ReportEditor.InitReport(CoreServices.Data.ClassicConnectionString, CoreServices.Project.CurrentProject.Id);
        }

        private void CloseReport()
        {
            // Does nothing when no report editor service is present.
            CoreServices.ReportEditor?.CloseReport();
        }

        private void OpenItem(IReport item)
        {
            string itemType = "report";
            string itemName = "";

            try
            {
                // Returns without error when no project is open or nothing is selected.
                if (CoreServices.Project.ProjectIsOpened == false)
                    return;

                if (item == null)
                    return;

                itemName = item.Name;

                // itemType is set before the open call, so a failure message names the right kind,
                // for example "Error in opening report template 'Wells'.".
                if (item.IsTemplate)
                {
                    itemType = "report template";
                    CoreServices.ReportEditor.OpenReportTemplate(item.Name);
                }
                else
                {
                    itemType = "report";
                    CoreServices.ReportEditor.OpenReport(item.Name);
                }
            }
            catch (Exception e)
            {
                // The original exception is kept as the inner exception; the menu handlers show
                // only this outer message.
                throw new Exception(String.Format("Error in opening {0} '{1}'.", itemType, itemName), e);
            }
        }

        private bool DeleteItem(IReport report)
        {
            bool result = false;

            string itemType = "report";
            string itemName = "";


            try
            {
                // Returns false without prompting when no project is open or the report is null,
                // so the caller does not refresh.
                if (CoreServices.Project.ProjectIsOpened == false)
                    return false;

                if (report == null)
                    return false;

                itemName = report.Name;

                // Templates and reports are deleted through separate ReportManager calls, each
                // behind its own confirmation.
                if (report.IsTemplate)
                {
                    itemType = "report template";
                    result = DeleteReportTemplate(report.Id, report.Name);
                }
                else
                {
                    itemType = "report";
                    result = DeleteReport(report.Id, report.Name);
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format("Error in deleting {0} '{1}'.", itemType, itemName), e);
            }

            return result;
        }

        private bool DeleteReport(Int32 id, String name)
        {
            // Only a No answer cancels; any other result goes on to delete and returns true.
            if (Messaging.ShowYesNoMessage("Do you want to delete report '" + name + "'?", false) == DialogResult.No)
            {
                return false;
            }

            ReportManager.DeleteReport(id);

            return true;
        }

        private bool DeleteReportTemplate(Int32 id, String name)
        {
            if (Messaging.ShowYesNoMessage("Do you want to delete report template '" + name + "'?", false) == DialogResult.No)
            {
                return false;
            }

            ReportManager.DeleteReportTemplate(id);

            return true;
        }

        private bool AskReportTemplateNameForExporting(String name, out String fileName)
        {
            bool bAsked = false;

            ReportManager.GetReportTemplates();

            // The suggested file name is the template name with ".wtp" added, for example "Wells"
            // gives "Wells.wtp".
            fileName = String.Concat(name, ".wtp");

            SaveFileDialog fileDialog = new SaveFileDialog();
            // Produces the filter "Report template files (*.wtp)|*.wtp".
            fileDialog.Filter = String.Format("Report template files (*{0})|*{0}", ".wtp");
            fileDialog.DefaultExt = ".wtp";
            fileDialog.Title = "Export Report Template";
            fileDialog.FileName = fileName;

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                fileName = fileDialog.FileName;
                bAsked = true;
            }
            // Returns true only on OK; on cancel, fileName keeps the suggested default, which the
            // caller ignores.
            return bAsked;
        }

        private bool AskReportTemplateNameForImporting(out String fileName)
        {
            bool bAsked = false;

            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = String.Format("Report template files (*{0})|*{0}", ".wtp");
            fileDialog.DefaultExt = ".wtp";
            fileDialog.Title = "Import Report Template";
            fileDialog.FileName = "";
            // fileName is assigned before the dialog because an out parameter must be set on every
            // path, including cancel.
            fileName = "";
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                fileName = fileDialog.FileName;
                bAsked = true;
            }
            return bAsked;
        }

        private bool AskReportNameForImporting(out String fileName)
        {
            bool bAsked = false;

            OpenFileDialog fileDialog = new OpenFileDialog();
            // Produces "Report files (*.wrp)|*.wrp|rpx files (*.rpx)|*.rpx|All (*.*)|*.*", so the
            // file type is not limited when the last filter is chosen.
            fileDialog.Filter = String.Format("Report files (*{0})|*{0}|rpx files (*{1})|*{1}|All (*.*)|*.*", ".wrp", ".rpx");
            fileDialog.DefaultExt = ".wrp";
            fileDialog.Title = "Import Report";
            fileDialog.FileName = "";
            fileName = "";
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                fileName = fileDialog.FileName;
                bAsked = true;
            }
            return bAsked;
        }

        private void ExportReportTemplate(Int32 id, String fileName)
        {
            String content = ReportManager.GetReportTemplateXML(id);

            // An empty result means there is nothing to export, so a warning is shown and no file
            // is written.
            if (content == String.Empty)
            {
                Messaging.ShowWarningMessage("The report template is empty.");
                return;
            }

            // WriteAllText creates or replaces the file; SaveFileDialog asks before overwriting by
            // default.
            System.IO.File.WriteAllText(fileName, content);
        }

        private bool ImportReport(ReportType reportType, String fileName)
        {
            String reportXML = "";
            String name = "";

            // The file is parsed before the name prompt, so an invalid file throws before the user
            // is asked for a name; the click handler shows that error.
            reportXML = GetFileContent(fileName);

            // The suggested name comes from the file name, for example "Wells.wrp" gives "Wells".
            name = System.IO.Path.GetFileNameWithoutExtension(fileName);

            if (!AskForReportName(ref name))
            {
                return false;
            }

            // The type is stored as its int value, the same value RefreshReportTreeView uses to
            // pick the folder.
            ReportManager.AddReport((int)reportType, name, reportXML);

            return true;
        }

        private bool ImportReportTemplate(ReportType reportType, String fileName)
        {
            String reportXML = "";
            String name = "";

            reportXML = GetFileContent(fileName);

            name = System.IO.Path.GetFileNameWithoutExtension(fileName);
            if (!AskForReportTemplateName(ref name))
            {
                return false;
            }

            ReportManager.AddReportTemplate((int)reportType, name, reportXML);

            return true;
        }

        private bool AskForReportTemplateName(ref String name)
        {
            bool isTemplateNameEntered = false;

            // Fetched again on each prompt, so names added since the last import are also refused.
            m_reportTemplates = ReportManager.GetReportTemplateNames();

            using (InputBox addNewNode = new InputBox(CoreServices.Help))
            {
                addNewNode.Text = "Name of Report Template";
                addNewNode.DescriptionText = "Please input the name for imported report template,";
                // The suggestion is built by GetUniqueValue from the file-based name and the
                // existing names.
                addNewNode.Value = m_reportTemplates.GetUniqueValue(name);
                addNewNode.RestrictedValues = m_reportTemplates;
                addNewNode.RestrictedValuesErrorMessage = Properties.Resources.TemplateNameAlreadyExist;
                addNewNode.ValueRequiredErrorMessage = Properties.Resources.TemplateNameAlreadyExist;
                addNewNode.HelpTopicName = "Report_Editor.htm";

                if (addNewNode.ShowDialog() == DialogResult.OK)
                {
                    // The returned name is trimmed; on cancel, name keeps its incoming value and
                    // false is returned.
                    name = addNewNode.Value.Trim();
                    isTemplateNameEntered = true;
                }
            }
            return isTemplateNameEntered;
        }

        private bool AskForReportName(ref String name)
        {
            bool isTemplateNameEntered = false;

            m_reports = ReportManager.GetReportNames();

            using (InputBox addNewNode = new InputBox(CoreServices.Help))
            {
                addNewNode.Text = "Name of Report";
                addNewNode.DescriptionText = "Please input the name for imported report,";
                addNewNode.Value = m_reports.GetUniqueValue(name);
                // Report names are limited to 50 characters; the template prompt sets no length
                // limit.
                addNewNode.TextMaxLength = 50;
                addNewNode.RestrictedValues = m_reports;
                addNewNode.RestrictedValuesErrorMessage = Properties.Resources.ReportNameInUse;
                addNewNode.ValueRequiredErrorMessage = Properties.Resources.ReportNameRequired;
                addNewNode.HelpTopicName = "Report_Editor.htm";

                if (addNewNode.ShowDialog() == DialogResult.OK)
                {
                    name = addNewNode.Value.Trim();
                    isTemplateNameEntered = true;
                }
            }
            return isTemplateNameEntered;
        }

        private String GetFileContent(String fileName)
        {
            string fileContent = "";

            try
            {
                // Only the outer markup of the document's root element is kept and stored, not the
                // whole file text.
                fileContent = System.Xml.UtilXML.LoadXml(fileName).DocumentElement.OuterXml;
            }
            catch (Exception e)
            {
                // Every load failure, whether a missing file or bad XML, is rethrown with the file
                // name; reports use the same message as templates.
                throw new Exception(String.Format("'{0}' is not a valid report template file.", fileName), e);
            }

            return fileContent;
        }

        private void RefreshAndExpandReportNode()
        {
            RefreshReportTreeView();
            // Used after imports so the tree opens onto the newly added item.
            m_projectTreeRoot.Expand();
        }

        private void RefreshAndCollapseReportNode()
        {
            RefreshReportTreeView();
            m_projectTreeRoot.Collapse();
        }
    }
}
