/*
 * Adds the query tools to the application shell: three module buttons, a main menu entry, two View
 * menu entries, a project-tree root node for query records and their folders, and one shared
 * context menu. Load builds all of these once; OnProjectOpened and OnProjectClosed then turn the
 * buttons on or off and show or hide the tree. The tree calls back into this class when a node is
 * selected or activated, and those callbacks record the current query, the current folder and the
 * kind of node selected. The context-menu handlers read that shared state, and each one checks it
 * before acting. RebuildTreeNode rebuilds the whole tree from BaseServices.Queries, keeping folder
 * expansion and the selected query across the rebuild.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Infrastructure.Interface.Interfaces;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.ProjectManager;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.QueryBuilder.Services;
using System.Collections.Generic;
using GALMETRA.DataManagement.QueryBuilder.Reports;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using ChartSettingsControlTest = GALMETRA.DataManagement.QueryBuilder.Views.OnlineSharingViews.ChartSettingsControl;
using QuerySettingsControl = GALMETRA.DataManagement.QueryBuilder.Views.OnlineSharingViews.QuerySettingsControl;
namespace GALMETRA.DataManagement.QueryBuilder
{
    /// <summary>
    /// One instance serves as the tree listener for query records and for folders, and also as the
    /// root-node host, which is why Initialize passes `this` three times when it creates the root
    /// node.
    /// </summary>
    public class ModuleController : ProjectListener, ISimpleModule,
        IProjectTreeListener<IQueryRecord>, IProjectTreeListener<IFolder>, IProjectTreeRootNodeHost
    {
        private System.Windows.Forms.ToolStripButton m_queryBuilderButton;
        private System.Windows.Forms.ToolStripButton m_queryResultsButton;
        private System.Windows.Forms.ToolStripButton m_dataFilterButton;
        private System.Windows.Forms.ToolStripMenuItem m_queryBuilderMenuItem;
        private IFolderManager m_folderManager;
        private ToolStripMenuItem m_newFolderToolStripMenuItem;
        private ToolStripMenuItem m_newToolStripMenuItem;
        private ToolStripMenuItem m_saveAsToolStripMenuItem;
        private ToolStripMenuItem m_editToolStripMenuItem;
        private ToolStripMenuItem m_renameToolStripMenuItem;
        private ToolStripMenuItem m_renameFolderToolStripMenuItem;
        private ToolStripMenuItem m_deleteToolStripMenuItem;
        private ToolStripMenuItem m_deleteFolderToolStripMenuItem;
        private ToolStripMenuItem m_executeToolStripMenuItem;
        private ToolStripMenuItem m_reportToolStripMenuItem;
        private ToolStripMenuItem m_interpolation3DToolStripMenuItem;
        private ToolStripMenuItem m_crossTabToolStripMenuItem;
        private ToolStripMenuItem m_qaqcToolStripMenuItem;
        private ToolStripMenuItem m_refreshToolStripMenuItem;
        private ToolStripMenuItem m_collapseToolStripMenuItem;
        private ToolStripMenuItem m_expandToolStripMenuItem;
        private ToolStripSeparator m_separator1ToolStripMenuItem;
        private ToolStripSeparator m_separator2ToolStripMenuItem;
        private ToolStripSeparator m_separator3ToolStripMenuItem;
        private ToolStripSeparator m_separator4ToolStripMenuItem;
        /// <summary>
        /// A single menu instance is returned for every query and folder node. EnableDisableMenus
        /// rewrites which of its items are visible each time a node is selected, so the menu always
        /// reflects the last selection.
        /// </summary>
        private ContextMenuStrip m_projectTreeMenu = new ContextMenuStrip();
        /// <summary>
        /// Assigned in Initialize. Nearly every handler below dereferences it without a null check,
        /// so they depend on Load having already run.
        /// </summary>
        private IProjectTreeFolder<IQueryRecord> m_projectTreeRoot;
        /// <summary>
        /// Holds the selected or activated folder. It is null while a query or the root is
        /// selected, and new queries and folders are created under whatever it holds.
        /// </summary>
        private IFolder m_currentFolder;
        /// <summary>
        /// Holds the selected or activated query. RebuildTreeNode and the folder-selection callback
        /// reset it to null.
        /// </summary>
        private IQueryRecord m_currentQuery;
        /// <summary>
        /// Tells the action handlers what kind of node the user last selected. Most query and
        /// folder actions do nothing unless this matches their kind.
        /// </summary>
        private SelectedItem m_selectedItem;
        /// <summary>
        /// Root is used when the folder-selection callback receives a null folder, meaning the top
        /// of the tree is selected.
        /// </summary>
        public enum SelectedItem
        {
            Root = 0,
            Query = 1,
            Folder = 2
        }

        #region Module Loading
        /// <summary>
        /// Implements ISimpleModule.Load. It creates the shell entries, the tree node and the
        /// context menu, registers a QueryBuilderService, and subscribes to query, template,
        /// report-editor and online-sharing events.
        /// </summary>
        public void Load()
        {
            // Each step here relies on the one before: the context menu built in Initialize is
            // filled by ExtendMenu's sibling calls, and the tree root must exist before any
            // QueryCollectionModified event can reach RebuildTreeNode.
            CreateModuleInfo();
            ExtendMenu();
            Initialize();
            // Later handlers in this class call through CoreServices.QueryBuilder as well as
            // through static QueryBuilderService members.
            CoreServices.QueryBuilder.RegisterQueryBuilder(new QueryBuilderService());
            // Subscribed only after Initialize has created m_projectTreeRoot, because the handler
            // rebuilds that tree.
            BaseServices.Queries.QueryCollectionModified += Query_QueryCollectionModified;
            BaseServices.Queries.EditorAvailable = true;
            // this is to check to see if the template is being saved
            BaseServices.TemplateService.DatabaseTemplateSaving += TemplateService_DatabaseTemplateSaving;
            // The handler adds two new settings controls each time online sharing launches.
            CoreServices.Shell.OnlineSharingLaunching += OnlineSharingLaunchingHandler;
        }
        /// <summary>
        /// Any change to the query collection rebuilds the entire tree. Exceptions are logged and
        /// shown here instead of propagating back to the code that raised the event.
        /// </summary>
        private void Query_QueryCollectionModified(object sender, EventArgs e)
        {
            try
            {
                RebuildTreeNode();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        /// <summary>
        /// The single `info` variable is reused for three identities. Each identity registers a
        /// show-tab callback and gets a shell button, and every button starts disabled until
        /// OnProjectOpened enables it.
        /// </summary>
        private void CreateModuleInfo()
        {
            ModuleIdentity info = new ModuleIdentity
            {
                Name = Properties.Resources.QueryBuilderViewName,
                Description = "Build queries to analyze data or for use in other modules.",
                Icon = Properties.Resources.databases_blue_32,
                AllowOnStartup = true,
                AllowOnToolStrip = true,
                Id = "QueryBuilder"
            };
            // The lambda runs only when the shell asks for the tab, not at registration time.
            info.ShowTab = () => Services.QueryBuilderService.OpenQueryBuilder();
            info.Register();

            m_queryBuilderButton = CoreServices.Shell.AddModuleButton(info);
            m_queryBuilderButton.Enabled = false;

            info = new ModuleIdentity
            {
                Name = Properties.Resources.QueryResultsViewName,
                Description = "Displays the results of executed queries.",
                Icon = Properties.Resources.table_data_32,
                AllowOnStartup = true,
                AllowOnToolStrip = true,
                Id = "QueryResults"
            };
            info.ShowTab = () => Services.QueryBuilderService.OpenQueryResults();
            info.Register();

            m_queryResultsButton = CoreServices.Shell.AddModuleButton(info);
            m_queryResultsButton.Enabled = false;

            info = new ModuleIdentity
            {
                Name = Properties.Resources.DataFilterViewName,
                Description = "A simple tool to allow filtering data tables in the project or entire database.",
                Icon = Properties.Resources.table_32,
                AllowOnStartup = true,
                AllowOnToolStrip = true,
                Id = "DataFilter"
            };
            // Unlike the other two identities, this one routes through ShowDataFilterForm, which
            // reuses an existing "DataFilter" tab when one exists.
            info.ShowTab = () => ShowDataFilterForm();
            info.Register();
            m_dataFilterButton = CoreServices.Shell.AddModuleButton(info);
            m_dataFilterButton.Enabled = false;

        }
        /// <summary>
        /// The three image keys registered here are the exact iconKey strings RebuildTreeNode
        /// assigns to queries, so renaming one without the other breaks that lookup.
        /// </summary>
        private void Initialize()
        {
            CoreServices.Project.AddProjectTreeImage(Properties.Resources.databases_blue_16, "Query");
            CoreServices.Project.AddProjectTreeImage(Properties.Resources.databases_green_16, "QueryManual");
            CoreServices.Project.AddProjectTreeImage(Properties.Resources.databases_red_16, "QueryUnion");

            // The root is created with the "Query" image key and stays hidden until a project
            // opens.
            m_projectTreeRoot = CoreServices.Project.CreateProjectTreeNode<IQueryRecord>(ProjectManager.Properties.Resources.QueriesNode, "Query",
                this, this, this, null);
            m_projectTreeRoot.Hide();

            // The menu is built once here. Later selections only toggle the visibility of its
            // items.
            CreateQueryContextMenu();

            // Get notified when the report editor is opening.
            CoreServices.Reports.ReportEditorLaunching += ReportEditorLaunching;
        }

        /// <summary>
        /// The main menu entry is disabled until a project opens. The two View menu entries added
        /// afterwards are never disabled by this class.
        /// </summary>
        private void ExtendMenu()
        {
            m_queryBuilderMenuItem = new ToolStripMenuItem(Properties.Resources.mainMenuItem);
            m_queryBuilderMenuItem.Image = Properties.Resources.databases_blue_16;
            m_queryBuilderMenuItem.Click += QueryBuilderButton_Click;
            CoreServices.Shell.AddModuleMenuItem(m_queryBuilderMenuItem);
            m_queryBuilderMenuItem.Enabled = false;

            CreateDataQueryMenuItem();

            CreateDataFilterMenuItem();
        }

        /// <summary>
        /// When SelectTab returns false, a new DataFilterView is created with the id "DataFilter",
        /// the same id SelectTab looks for.
        /// </summary>
        private void ShowDataFilterForm()
        {
            if (!CoreServices.Shell.SelectTab("DataFilter"))
            {
                CoreServices.Shell.CreateModuleForm(new DataFilterView(), "DataFilter",
                        Properties.Resources.DataFilterViewName, false, Core.AnonymousUsageAPI.Module.DataFilter);
            }
        }

        /// <summary>
        /// Each item gets its text, a name and a click handler. The items are then added in one
        /// call, and that call fixes their display order.
        /// </summary>
        private void CreateQueryContextMenu()
        {

            m_newFolderToolStripMenuItem = new ToolStripMenuItem();
            m_newFolderToolStripMenuItem.Text = Properties.Resources.ContextMenuNewFolder;
            m_newFolderToolStripMenuItem.Name = "newFolderToolStripMenuItem";
            m_newFolderToolStripMenuItem.Click += NewFolderToolStripMenuItem_Click;

            m_newToolStripMenuItem = new ToolStripMenuItem();
            m_newToolStripMenuItem.Text = Properties.Resources.ContextMenuNewQuery;
            m_newToolStripMenuItem.Name = "newToolStripMenuItem";
            m_newToolStripMenuItem.Click += NewToolStripMenuItem_Click;

            m_saveAsToolStripMenuItem = new ToolStripMenuItem();
            m_saveAsToolStripMenuItem.Text = Properties.Resources.ContextMenuSaveQueryAs;
            m_saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            m_saveAsToolStripMenuItem.Click += SaveAsToolStripMenuItem_Click;

            m_editToolStripMenuItem = new ToolStripMenuItem();
            m_editToolStripMenuItem.Text = Properties.Resources.ContextMenuEditQuery;
            m_editToolStripMenuItem.Name = "editToolStripMenuItem";
            m_editToolStripMenuItem.Click += EditToolStripMenuItem_Click;

            m_renameToolStripMenuItem = new ToolStripMenuItem();
            m_renameToolStripMenuItem.Text = Properties.Resources.ContextMenuRenameQuery;
            m_renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            m_renameToolStripMenuItem.Click += RenameToolStripMenuItem_Click;

            m_renameFolderToolStripMenuItem = new ToolStripMenuItem();
            m_renameFolderToolStripMenuItem.Text = Properties.Resources.ContextMenuRenameFolder;
            m_renameFolderToolStripMenuItem.Name = "renameFolderToolStripMenuItem ";
            m_renameFolderToolStripMenuItem.Click += RenameFolderToolStripMenuItem_Click;

            m_deleteToolStripMenuItem = new ToolStripMenuItem();
            m_deleteToolStripMenuItem.Text = Properties.Resources.ContextMenuDeleteQuery;
            m_deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            m_deleteToolStripMenuItem.Click += DeleteQueryToolStripMenuItem_Click;

            m_deleteFolderToolStripMenuItem = new ToolStripMenuItem();
            m_deleteFolderToolStripMenuItem.Text = Properties.Resources.ContextMenuDeleteFolder;
            m_deleteFolderToolStripMenuItem.Name = "deleteFolderToolStripMenuItem";
            m_deleteFolderToolStripMenuItem.Click += DeleteFolderToolStripMenuItem_Click;

            m_executeToolStripMenuItem = new ToolStripMenuItem();
            m_executeToolStripMenuItem.Text = Properties.Resources.ContextMenuExecute;
            m_executeToolStripMenuItem.Name = "executeToolStripMenuItem";
            m_executeToolStripMenuItem.Click += ExecuteToolStripMenuItem_Click;

            m_reportToolStripMenuItem = new ToolStripMenuItem();
            m_reportToolStripMenuItem.Text = Properties.Resources.ContextMenuReport;
            m_reportToolStripMenuItem.Name = "reportToolStripMenuItem";
            m_reportToolStripMenuItem.Click += ReportToolStripMenuItem_Click;

            m_interpolation3DToolStripMenuItem = new ToolStripMenuItem { Text = Properties.Resources.ContextMenu3DInterpolation, Name = "interpolation3DToolStripMenuItem" };
            m_interpolation3DToolStripMenuItem.Click += Interpolation3DToolStripMenuItem_Click;
            

            m_crossTabToolStripMenuItem = new ToolStripMenuItem();
            m_crossTabToolStripMenuItem.Text = Properties.Resources.ContextMenuCrosstab;
            m_crossTabToolStripMenuItem.Name = "crossTabToolStripMenuItem";
            m_crossTabToolStripMenuItem.Click += CrossTabToolStripMenuItem_Click;

            m_qaqcToolStripMenuItem = new ToolStripMenuItem();
            m_qaqcToolStripMenuItem.Text = Properties.Resources.ContextMenuQAQC;
            m_qaqcToolStripMenuItem.Name = "qaqcToolStripMenuItem";
            m_qaqcToolStripMenuItem.Click += QaqcToolStripMenuItem_Click;

            m_refreshToolStripMenuItem = new ToolStripMenuItem();
            m_refreshToolStripMenuItem.Text = Properties.Resources.ContextMenuRefresh;
            m_refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            m_refreshToolStripMenuItem.Click += RefreshToolStripMenuItem_Click;

            m_collapseToolStripMenuItem = new ToolStripMenuItem();
            m_collapseToolStripMenuItem.Text = Properties.Resources.ContextMenuCollapse;
            m_collapseToolStripMenuItem.Name = "collapseToolStripMenuItem";
            m_collapseToolStripMenuItem.Click += CollapseToolStripMenuItem_Click;

            m_expandToolStripMenuItem = new ToolStripMenuItem();
            m_expandToolStripMenuItem.Text = Properties.Resources.ContextMenuExpand;
            m_expandToolStripMenuItem.Name = "expandToolStripMenuItem";
            m_expandToolStripMenuItem.Click += ExpandToolStripMenuItem_Click;

            m_separator1ToolStripMenuItem = new ToolStripSeparator();
            m_separator1ToolStripMenuItem.Name = "separator1ToolStripMenuItem";

            m_separator2ToolStripMenuItem = new ToolStripSeparator();
            m_separator2ToolStripMenuItem.Name = "separator2ToolStripMenuItem";

            m_separator3ToolStripMenuItem = new ToolStripSeparator();
            m_separator3ToolStripMenuItem.Name = "separator3ToolStripMenuItem";

            m_separator4ToolStripMenuItem = new ToolStripSeparator();
            m_separator4ToolStripMenuItem.Name = "_separator4ToolStripMenuItem";

            // The groups in display order are: query actions, folder actions, run and report,
            // analysis tools, and tree commands. EnableDisableMenus hides whole groups depending
            // on the kind of node selected.
            m_projectTreeMenu.Items.AddRange(new ToolStripItem[] { m_newToolStripMenuItem,
                m_saveAsToolStripMenuItem, m_editToolStripMenuItem, m_renameToolStripMenuItem,
                m_deleteToolStripMenuItem, m_separator1ToolStripMenuItem, m_newFolderToolStripMenuItem,
                m_renameFolderToolStripMenuItem, m_deleteFolderToolStripMenuItem,  m_separator2ToolStripMenuItem, 
                m_executeToolStripMenuItem,  m_reportToolStripMenuItem, m_separator3ToolStripMenuItem, 
                m_interpolation3DToolStripMenuItem, m_crossTabToolStripMenuItem, m_qaqcToolStripMenuItem,
                m_separator4ToolStripMenuItem, m_refreshToolStripMenuItem, m_expandToolStripMenuItem, m_collapseToolStripMenuItem });
        }

        /// <summary>
        /// Expands the root node. Failures are logged and shown.
        /// </summary>
        private void ExpandToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                m_projectTreeRoot.Expand();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Collapses the root node. Failures are logged and shown.
        /// </summary>
        private void CollapseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                m_projectTreeRoot.Collapse();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Acts on m_currentFolder. The helper it calls refuses unless a folder is the current
        /// selection. Errors here are shown with the full exception text through ShowErrorMessage
        /// instead of LogAndShowErrorMessage.
        /// </summary>
        private void DeleteFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DeleteProjectTreeItem(m_currentFolder);
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.ToString());
            }
        }

        /// <summary>
        /// Like the delete handler above, this acts on m_currentFolder, and its helper requires a
        /// folder to be selected.
        /// </summary>
        private void RenameFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                RenameProjectTreeItem(m_currentFolder);
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.ToString());
            }
        }

        /// <summary>
        /// Lets the user rebuild the tree from the query service on demand.
        /// </summary>
        private void RefreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                RebuildTreeNode();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Creates a folder inside m_currentFolder through the folder manager. m_folderManager is
        /// only assigned in OnProjectOpened, so this handler needs an open project.
        /// </summary>
        private void NewFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                IFolder newFolder = m_folderManager.CreateFolder(m_currentFolder);
                // m_projectTreeRoot is always set once Load has run, so a null result from
                // CreateFolder ends the handler without rebuilding the tree.
                if (newFolder == null && m_projectTreeRoot != null)
                {
                    return;
                }

                // The rebuild must come first so that the new folder exists as a tree node before
                // GetSubFolder looks it up by id.
                RebuildTreeNode();
                m_currentFolder = newFolder;
                if (m_currentFolder?.Id != null)
                {
                    // If the rebuilt tree has no node for the new id, the handler stops without
                    // selecting anything.
                    var folder = m_projectTreeRoot.GetSubFolder(m_currentFolder.Id);
                    if (folder == null) return;
                    folder.Expand();
                    folder.Select();
                }
                else
                {
                    m_projectTreeRoot.Expand();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.msgCannotCreateFolder);
            }
        }

        /// <summary>
        /// Only a selected query is exported. The export service receives the query's name, not the
        /// record itself.
        /// </summary>
        private void CrossTabToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_selectedItem != SelectedItem.Query) return;

                CoreServices.Export.ExportToExcelPivotTemplate(m_currentQuery.Name);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Only a selected query is handled, and the record itself is passed to the QA/QC launcher.
        /// </summary>
        private void QaqcToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_selectedItem != SelectedItem.Query)
                    return;

                CoreServices.ReportEditor.LaunchQAQC(m_currentQuery);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.msgCannotLoadQAQC);
            }
        }

        /// <summary>
        /// Only a selected query is handled, and the record itself is passed to the report
        /// launcher.
        /// </summary>
        private void ReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_selectedItem != SelectedItem.Query) return;
                CoreServices.ReportEditor.LaunchQueryReport(m_currentQuery);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.msgCannotRunReport);
            }
        }

        /// <summary>
        /// Only a selected query is handled, and the record itself is passed to the 3D
        /// interpolator.
        /// </summary>
        private void Interpolation3DToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_selectedItem != SelectedItem.Query) return;
                CoreServices.ReportEditor.Launch3DInterpolator(m_currentQuery);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.errMsgUnableToLaunch3DInterpolation);
            }
        }

        /// <summary>
        /// The new query goes into m_currentFolder. That value is null when the root or a query is
        /// selected, because the selection callbacks clear it. The created QueryItem returned
        /// through the out parameter is not used.
        /// </summary>
        private void NewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                QueryItem dummy;
                CoreServices.QueryBuilder.OpenQueryBuilderWithNewQuery(QueryRecordSource.Instance, m_currentFolder, out dummy);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.msgCannotLoadModule);
            }
        }

        /// <summary>
        /// Wraps the selected query in a QueryRecordItem and opens the builder in copy mode, so the
        /// original record is not edited.
        /// </summary>
        private void SaveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_selectedItem != SelectedItem.Query) return;
                QueryBuilderService.OpenQueryBuilderToCopy(new QueryRecordItem(m_currentQuery));
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.msgCannotLoadModule);
            }
        }

        /// <summary>
        /// The IsDesigned flag picks the editor. Designed queries open as QueryRecordItem; others
        /// open as AdvancedQueryRecordItem. This is the same flag that gives undesigned queries the
        /// "QueryManual" icon.
        /// </summary>
        private void EditToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_selectedItem != SelectedItem.Query)
                    return;

                if (m_currentQuery.IsDesigned)
                {
                    CoreServices.QueryBuilder.OpenQueryBuilder(new QueryRecordItem(m_currentQuery));
                }
                else
                {
                    CoreServices.QueryBuilder.OpenQueryBuilder(new AdvancedQueryRecordItem(m_currentQuery));
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.msgCannotLoadModule);
            }
        }

        /// <summary>
        /// The helper returns without doing anything unless a query is the current selection.
        /// </summary>
        private void RenameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                RenameProjectTreeItem(m_currentQuery);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.msgCannotRenameQuery);
            }
        }

        /// <summary>
        /// The helper checks the selection kind and asks the user to confirm before deleting.
        /// </summary>
        private void DeleteQueryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DeleteProjectTreeItem(m_currentQuery);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.msgCannotDeleteQuery);
            }
        }

        /// <summary>
        /// Opens the results view for the selected query, the same action that activating a query
        /// node performs.
        /// </summary>
        private void ExecuteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_selectedItem != SelectedItem.Query) return;
                ExecuteQuery(m_currentQuery);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.msgCannotExecuteQuery);
            }
        }

        /// <summary>
        /// Example for a folder selection: New Query, New Folder, Rename Folder, Delete Folder,
        /// Refresh, Expand, Collapse and separators 1 and 4 are shown, and every query-only item
        /// plus separators 2 and 3 is hidden. A root selection shows the same set minus Rename
        /// Folder and Delete Folder.
        /// </summary>
        private void EnableDisableMenus(SelectedItem item)
        {
            m_newFolderToolStripMenuItem.Visible = true;
            m_newToolStripMenuItem.Visible = true;
            m_saveAsToolStripMenuItem.Visible = item == SelectedItem.Query;
            m_editToolStripMenuItem.Visible = item == SelectedItem.Query;
            m_renameToolStripMenuItem.Visible = item == SelectedItem.Query;
            m_renameFolderToolStripMenuItem.Visible = item == SelectedItem.Folder;
            m_deleteToolStripMenuItem.Visible = item == SelectedItem.Query;
            m_deleteFolderToolStripMenuItem.Visible = item == SelectedItem.Folder;
            m_executeToolStripMenuItem.Visible = item == SelectedItem.Query;
            m_reportToolStripMenuItem.Visible = item == SelectedItem.Query;
            m_interpolation3DToolStripMenuItem.Visible = item == SelectedItem.Query;
            m_crossTabToolStripMenuItem.Visible = item == SelectedItem.Query;
            m_qaqcToolStripMenuItem.Visible = item == SelectedItem.Query;
            m_refreshToolStripMenuItem.Visible = true;
            m_collapseToolStripMenuItem.Visible = true;
            m_expandToolStripMenuItem.Visible = true;
            // Separator 1 stays visible for every selection because New Query always sits above it
            // and New Folder always sits below it.
            m_separator1ToolStripMenuItem.Visible = true;
            m_separator2ToolStripMenuItem.Visible = item == SelectedItem.Query;
            m_separator3ToolStripMenuItem.Visible = item == SelectedItem.Query;
            m_separator4ToolStripMenuItem.Visible = true;
        }

        /// <summary>
        /// The View menu entry opens the data filter through the same tab-reuse path as the module
        /// button.
        /// </summary>
        private void CreateDataFilterMenuItem()
        {
            ToolStripMenuItem dataFilterToolbarItem = new ToolStripMenuItem(Properties.Resources.DataFilterTabSpaceName);
            dataFilterToolbarItem.Image = Properties.Resources.table_16;
            dataFilterToolbarItem.Click += OpenDataFilterViewHandler;
            CoreServices.Shell.AddViewMenuItem(dataFilterToolbarItem);
        }

        /// <summary>
        /// The View menu entry opens the query results view through the static service method.
        /// </summary>
        private void CreateDataQueryMenuItem()
        {
            ToolStripMenuItem dataQueryToolbarItem = new ToolStripMenuItem(Properties.Resources.QueryResultsTabSpaceName);
            dataQueryToolbarItem.Image = Properties.Resources.table_data_16;
            dataQueryToolbarItem.Click += OpenDataQueryViewHandler;
            CoreServices.Shell.AddViewMenuItem(dataQueryToolbarItem);
        }

        /// <summary>
        /// Rebuilds the tree in a fixed order. It records which folders are expanded, clears the
        /// tree, adds folders first, then adds queries with their icons into their folders, then
        /// restores expansion and re-selects the previously current query by Id. The status bar
        /// text shows a loading message for the duration.
        /// </summary>
        public void RebuildTreeNode()
        {
            CoreServices.Shell.SetStatusText(Properties.Resources.LoadingQueriesMessage);

            // The current query is saved first because it is set to null a few lines below.
            IQueryRecord currentItem = m_currentQuery;

            IProjectTreeItem<IQueryRecord> treeItem = null;
            IProjectTreeItem<IQueryRecord> treeItemToSelect = null;

            // The expanded folder ids must be read before Clear, which would discard them.
            var expandedIds = m_projectTreeRoot.GetExpandedFolderIds();
            m_projectTreeRoot.Clear();
            // After this point m_currentQuery stays null for the rest of the method.
            // m_selectedItem is left as it was.
            m_currentQuery = null;

            List<IFolder> folders = BaseServices.Queries.GetAllFolders();
            // Folders are populated before queries so that GetSubFolder can place each query
            // inside its folder.
            m_projectTreeRoot.PopulateFolders(folders);

            foreach (IQueryRecord item in BaseServices.Queries.GetQueriesList())
            {
                // Icon choice: a query that is not designed gets "QueryManual" even if it is a
                // union. A designed union gets "QueryUnion". Anything else gets "Query".
                // item.Design is only read when IsDesigned is true.
                string iconKey = "Query";
                if (!item.IsDesigned)
                {
                    iconKey = "QueryManual";
                }
                else if (item.Design.IsUnion)
                {
                    iconKey = "QueryUnion";
                }

                // A query whose FolderId refers to a folder missing from the tree is added under
                // the root, so it stays visible.
                if (item.FolderId.HasValue)
                {
                    IProjectTreeFolder<IQueryRecord> folder = m_projectTreeRoot.GetSubFolder(item.FolderId.Value);
                    if (folder != null)
                    {
                        treeItem = folder.AddItem(item.Name, item, iconKey);
                    }
                    else
                    {
                        treeItem = m_projectTreeRoot.AddItem(item.Name, item, iconKey);
                    }
                }
                else
                {
                    treeItem = m_projectTreeRoot.AddItem(item.Name, item, iconKey);
                }

                // Matching by Id rather than by reference lets the selection survive even when
                // GetQueriesList returns new record instances.
                if (currentItem != null && item.Id == currentItem.Id)
                {
                    treeItemToSelect = treeItem;
                }
            }

            // Expansion is restored only after every folder and query has been added.
            m_projectTreeRoot.RestoreExpandedState(expandedIds);
            // A node is re-selected only when the previously current query is still in the list.
            treeItemToSelect?.Select();

            CoreServices.Shell.ResetStatusText();
        }

        /// <summary>
        /// Every path that runs a query goes through here to open the results view for that record.
        /// </summary>
        private void ExecuteQuery(IQueryRecord query)
        {
            CoreServices.QueryBuilder.OpenQueryResults(query);
        }

        /// <summary>
        /// Disables the four module entries, clears the current query and folder, and hides and
        /// empties the tree. m_selectedItem and m_folderManager are left unchanged.
        /// </summary>
        protected override void OnProjectClosed()
        {
            try
            {
                m_queryBuilderMenuItem.Enabled = false;
                m_queryBuilderButton.Enabled = false;
                m_queryResultsButton.Enabled = false;
                m_dataFilterButton.Enabled = false;

                m_currentFolder = null;
                m_currentQuery = null;

                m_projectTreeRoot.Hide();
                m_projectTreeRoot.Clear();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The order matters: entries are enabled, a new folder manager is obtained for the query
        /// table, and the tree is shown before it is rebuilt.
        /// </summary>
        protected override void OnProjectOpened()
        {
            try
            {
                m_queryBuilderMenuItem.Enabled = true;
                m_queryBuilderButton.Enabled = true;
                m_queryResultsButton.Enabled = true;
                m_dataFilterButton.Enabled = true;

                // DeleteFolderItems is handed to the folder manager as a callback that receives a
                // folder id.
                m_folderManager = CoreServices.Project.GetFolderManager(KnownTables.Query, ModuleId.Query,
                    DeleteFolderItems);
                m_projectTreeRoot.Show();
                RebuildTreeNode();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Offers the user an option, when a database template is saved, to include the Query
        /// table.
        /// </summary>
        private void TemplateService_DatabaseTemplateSaving(object sender, SavingDatabaseTemplateEventArgs e)
        {
            try
            {
                e.AddOption(Properties.Resources.QueriesTemplateOption, new List<Table> { KnownTables.Query });
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// On each launch, builds a new "Data tools" collection holding one QueryTableReportTool
        /// and adds it to the editor. Unlike the other handlers, exceptions here are not caught.
        /// </summary>
        public void ReportEditorLaunching(Object sender, ReportEditorLaunchingEventArgs args)
        {
            var reportToolCollection = new ReportToolCollection { Name = "Data tools" };
            reportToolCollection.AddTool(new QueryTableReportTool());
            args.ReportEditor.AddTools(reportToolCollection);
        }

        /// <summary>
        /// Adds a query settings control and then a chart settings control to the sharing settings
        /// host.
        /// </summary>
        public void OnlineSharingLaunchingHandler(Object sender, OnlineSharingLaunchingEventArgs e)
        {
            try
            {
                var querySettingsControl = new QuerySettingsControl();
                e.SettingsHost.AddSettingsControl(querySettingsControl);

                var chartSettingsControl = new ChartSettingsControlTest();
                e.SettingsHost.AddSettingsControl(chartSettingsControl);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Opens the results view with no query supplied.
        /// </summary>
        private void OpenDataQueryViewHandler (object sender, EventArgs e)
        {
            try
            {
                QueryBuilderService.OpenQueryResults();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Wraps ShowDataFilterForm so that errors from the View menu entry are logged and shown.
        /// </summary>
        private void OpenDataFilterViewHandler(object sender, EventArgs e)
        {
            try
            {
                ShowDataFilterForm();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Opens the query builder from the main menu entry.
        /// </summary>
        private void QueryBuilderButton_Click(object sender, EventArgs e)
        {
            try
            {
                QueryBuilderService.OpenQueryBuilder();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion

        #region Folder Management
        /// <summary>
        /// Deletes depth-first. Example: folder A holds q1, q2 and subfolder B, and B holds q3. The
        /// order of deletion is q2, q1, then q3, then B, then A last. The method needs the folder
        /// to be present in the current tree. It asks for no confirmation and always returns true.
        /// </summary>
        private bool DeleteFolderItems(int folderId)
        {
            IProjectTreeFolder<IQueryRecord> folderTreeItem = m_projectTreeRoot.GetSubFolder(folderId);

            // Walking from the last index down keeps the remaining indexes valid if the collection
            // shrinks as entries are deleted.
            for (int index = folderTreeItem.Items.Count - 1; index >= 0; index--)
            {
                IProjectTreeItem<IQueryRecord> item = folderTreeItem.Items[index];
                BaseServices.Queries.DeleteQuery(item.Item);
            }

            for (int index = folderTreeItem.Folders.Count - 1; index >= 0; index--)
            {
                IProjectTreeFolder<IQueryRecord> folder = folderTreeItem.Folders[index];
                DeleteFolderItems(folder.Item.Id);
            }

            // The folder record is removed only after everything inside it has been deleted.
            BaseServices.Folders.DeleteFolder(folderTreeItem.Item, (int)ModuleId.Query);

            return true;
        }

        /// <summary>
        /// The count passed to the folder manager covers direct children only. A folder with 2
        /// queries and 1 subfolder passes 3 no matter how deep that subfolder goes. The tree is
        /// rebuilt only when the manager reports that the delete succeeded.
        /// </summary>
        private void DeleteFolder(IFolder folder)
        {
            try
            {
                if (folder == null) return;

                IProjectTreeFolder<IQueryRecord> folderTreeItem = m_projectTreeRoot.GetSubFolder(folder.Id);
                if (folderTreeItem == null) { return; }

                if (m_folderManager.DeleteFolder(folder, folderTreeItem.Items.Count + folderTreeItem.Folders.Count))
                {
                    // The current folder is cleared if it was the one deleted, so later actions do
                    // not target it.
                    if (folder == m_currentFolder) { m_currentFolder = null; }
                    RebuildTreeNode();
                    folderTreeItem.Expand();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, String.Format(Properties.Resources.UnableToDeleteFolder, folder.Name));
            }
        }
        #endregion

        #region ProjectTree QueryRecord item
        /// <summary>
        /// Activation records the query and runs it straight away. m_selectedItem is left
        /// unchanged.
        /// </summary>
        public void ProjectTreeItemActivated(IQueryRecord item)
        {
            m_currentQuery = item;
            ExecuteQuery(item);
        }
        /// <summary>
        /// Selecting a query clears the current folder and switches the menu to its query layout.
        /// </summary>
        public void ProjectTreeItemSelected(IQueryRecord item)
        {
            m_currentQuery = item;
            m_currentFolder = null;

            m_selectedItem = SelectedItem.Query;
            EnableDisableMenus(m_selectedItem);
        }
        /// <summary>
        /// Proceeds only when a query is the current selection, the item is non-null, its name is
        /// not empty, and the user answers Yes. m_currentQuery is cleared only when the delete
        /// succeeds and the deleted record is the same instance as the current one.
        /// </summary>
        public void DeleteProjectTreeItem(IQueryRecord item)
        {
            if (m_selectedItem != SelectedItem.Query)
                return;

            if (item == null) { return; }

            string queryName = item.Name;

            if (queryName.Equals(String.Empty)) { return; }

            bool shouldDelete = Messaging.ShowYesNoMessage(String.Format(Properties.Resources.msgDeleteSelectedQueryConfirmation, queryName), false) == DialogResult.Yes;

            if (!shouldDelete) { return; }

            if (CoreServices.QueryBuilder.DeleteQuery(item) && m_currentQuery == item)
            {
                m_currentQuery = null;
            }
        }
        /// <summary>
        /// Delegates to the static rename method, but only when a query is the current selection.
        /// </summary>
        public void RenameProjectTreeItem(IQueryRecord item)
        {
            if(m_selectedItem != SelectedItem.Query) 
                return;

            QueryBuilderService.RenameQuery(item);
        }
        /// <summary>
        /// Proceeds only when a non-null folder is given and a folder is the current selection.
        /// </summary>
        public void DeleteProjectTreeItem(IFolder item)
        {
            if (item == null || m_selectedItem != SelectedItem.Folder)
                return;
            DeleteFolder(item);
        }
        /// <summary>
        /// The tree is rebuilt only when the folder manager reports that the rename happened.
        /// </summary>
        public void RenameProjectTreeItem(IFolder item)
        {
            if (item == null || m_selectedItem != SelectedItem.Folder)
                return;

            if (m_folderManager.RenameFolder(item))
            {
                RebuildTreeNode();
            }
        }
        /// <summary>
        /// Returns the shared menu. Its visible items come from the last selection callback, not
        /// from this item.
        /// </summary>
        public ContextMenuStrip GetProjectTreeItemContextMenu(IQueryRecord item)
        {
            return m_projectTreeMenu;
        }

        /// <summary>
        /// Moves the query record into the folder through the folder service. No local state is
        /// changed here.
        /// </summary>
        public void MoveItemToFolder(IQueryRecord item, IFolder folder)
        {
            BaseServices.Folders.MoveItemIntoFolder(KnownTables.Query, item.Id, folder);
        }

        #endregion

        #region ProjectTree IFolder item
        /// <summary>
        /// Activating a folder only records it. m_selectedItem, m_currentQuery and the menu layout
        /// are left unchanged.
        /// </summary>
        public void ProjectTreeItemActivated(IFolder item)
        {
            m_currentFolder = item;
        }
        /// <summary>
        /// A null folder stands for the tree root. The selection kind is set to match, and the menu
        /// is updated.
        /// </summary>
        public void ProjectTreeItemSelected(IFolder item)
        {
            m_currentFolder = item;
            m_currentQuery = null;

            if (item == null)
                m_selectedItem = SelectedItem.Root;
            else
                m_selectedItem = SelectedItem.Folder;

            EnableDisableMenus(m_selectedItem);
        }
        /// <summary>
        /// Returns the same shared menu instance used for query nodes.
        /// </summary>
        public ContextMenuStrip GetProjectTreeItemContextMenu(IFolder item)
        {
            return m_projectTreeMenu;
        }
        /// <summary>
        /// After the service move, the in-memory ParentFolderId is updated too. Moving to a null
        /// folder leaves the parent id null, placing the folder at the top level.
        /// </summary>
        public void MoveItemToFolder(IFolder item, IFolder folder)
        {
            BaseServices.Folders.MoveFolderToFolder(item, folder);
            item.ParentFolderId = folder?.Id;
        }
        #endregion
    }
}
