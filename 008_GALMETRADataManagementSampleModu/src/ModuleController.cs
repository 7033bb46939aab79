/*
 * Plugs the sample and chemistry features into the host shell and the project tree. Load runs only
 * when the chemistry licence check passes. It builds the module buttons, menus and views, creates
 * a hidden tree root, and subscribes to service events. Opening a project enables the menus,
 * builds the folder manager and the shared context menu, shows the trees, rebuilds the tree from
 * folders and sample sets, and creates any missing required parameters. Closing a project disables
 * and hides these again. The tree listener callbacks record the selected sample set and the
 * current folder in two fields, and the context-menu handlers act on those fields. Folder and
 * sample-set changes fire SampleSetsChanged, which rebuilds the tree.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Modeling;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core.Modeling;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Infrastructure.Interface.Interfaces;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.SampleModule.Properties;
using GALMETRA.DataManagement.SampleModule.Views;
using GALMETRA.DataManagement.SampleModule.Views.SampleSetSettings;
using static GALMETRA.DataManagement.Core.AnonymousUsageAPI;
using KnownFields = GALMETRA.DataManagement.Chemistry.Data.KnownFields;
using KnownTables = GALMETRA.DataManagement.Chemistry.Data.KnownTables;
using Module = GALMETRA.DataManagement.Core.AnonymousUsageAPI.Module;
using FilesAndFolders = GALMETRA.DataManagement.Core.IO.FilesAndFolders;

namespace GALMETRA.DataManagement.SampleModule
{

    /// <summary>
    /// Implements the project-tree listener interface twice, once for sample sets and once for
    /// folders. Overload resolution on the argument type picks the matching Activated, Selected,
    /// Delete, Rename, context-menu or Move method. It also serves as host of the tree root and as
    /// the source of project settings controls.
    /// </summary>
    public class ModuleController : ProjectListener, IProjectTreeListener<IStationGroup>, ISimpleModule, IProjectTreeListener<IFolder>,
                                    IProjectTreeRootNodeHost, IProjectSettingsListener
    {
        #region Fields

        /// <summary>
        /// The context-menu items are created again in CreateTreeContextMenu on every project open,
        /// so they stay null until the first project has been opened.
        /// </summary>
        private ToolStripMenuItem m_newFolderToolStripMenuItem;
        private ToolStripMenuItem m_renameFolderToolStripMenuItem;
        private ToolStripMenuItem m_deleteFolderToolStripMenuItem;
        private ToolStripMenuItem m_newStaticToolStripMenuItem;
        private ToolStripMenuItem m_newDynamicToolStripMenuItem;
        private ToolStripMenuItem m_editDynamicToolStripMenuItem;
        private ToolStripMenuItem m_renameToolStripMenuItem;
        private ToolStripMenuItem m_deleteToolStripMenuItem;
        private ToolStripMenuItem m_refreshToolStripMenuItem;
        private ToolStripMenuItem m_collapseToolStripMenuItem;
        private ToolStripMenuItem m_expandToolStripMenuItem;
        private SampleReportsTreeManager m_sampleReportsTreeManager;
        /// <summary>
        /// Created in Initialize and kept hidden until a project is opened. Both RebuildTreeNode
        /// and the folder handlers look up nodes through it.
        /// </summary>
        private IProjectTreeFolder<IStationGroup> m_projectTreeRoot;
        private SimulationTreeManager m_simulationTree;
        /// <summary>
        /// Set by folder selection and activation, and reset to null when a sample set is selected
        /// or the current folder is deleted. Null means the root. New sample sets, folders and
        /// reports are placed in this folder.
        /// </summary>
        private IFolder m_currentFolder;
        /// <summary>
        /// The sample set last selected or activated in the tree. Rename, delete, edit and
        /// UpdateContextMenu read it.
        /// </summary>
        private IStationGroup m_selectedSampleSet;
        private const string DEFAULT_SAMPLE_SET = "LastSelectedSampleSet";
        /// <summary>
        /// Stays null when Load returned early for lack of the chemistry feature. The project open
        /// and close overrides use this to tell whether the module was loaded.
        /// </summary>
        private ToolStripMenuItem m_sampleMenuItem;
        private ToolStripButton m_sampleManagerButton;
        private ToolStripButton m_analysisViewerButton;
        /// <summary>
        /// Holds the most recently created sample list view. The settings-modified handlers in
        /// GetProjectSettings refresh it, and it stays null until the view is first created.
        /// </summary>
        private SampleManagerView m_sampleManager;
        /// <summary>
        /// Assigned only inside the product check in CreateModuleInfo, so it can be null.
        /// EnableMenuItems checks for that.
        /// </summary>
        private ToolStripButton m_sampleSetEditorButton;
        private ToolStripMenuItem m_sampleListViewMenuItem;

        #endregion

        #region Private Properties

        /// <summary>
        /// Replaced on every project open by the folder manager for the sample-set table. The
        /// folder context-menu handlers and RenameProjectTreeItem(IFolder) depend on it, so they
        /// assume a project has been opened.
        /// </summary>
        internal IFolderManager SamplesFolderManager { get; set; }
        #endregion

        #region ISimpleModule members

        /// <summary>
        /// Loads module during program start
        /// </summary>
        public void Load()
        {
            // Returning here leaves every field null and subscribes to no events, so the module
            // stays inert for the whole session.
            if (!Licensing.Instance.ChemistryFeatureAvailable())
            {
                return;
            }

            // The order matters. CreateModuleInfo and ExtendMenu create the buttons and menu items
            // that EnableMenuItems later toggles, and Initialize creates the tree root that
            // RebuildTreeNode uses.
            CreateModuleInfo();
            ExtendMenu();
            // AddViews registers the extension provider and then opens the sample list view, so
            // that view exists at startup even before any project is open.
            AddViews();
            Initialize();
        }

        /// <summary>
        /// Initializes the module services
        /// </summary>
        private void Initialize()
        {
            // These three image keys are looked up by string later. The root node uses
            // "StaticSampleSet" as its default image, and RebuildTreeNode picks between the two
            // sample-set keys.
            CoreServices.Project.AddProjectTreeImage(Resources.jar_blue_16, "StaticSampleSet");
            CoreServices.Project.AddProjectTreeImage(Resources.jar_green_16, "DynamicSampleSet");
            CoreServices.Project.AddProjectTreeImage(Resources.phreeqc_logo_16, "SimulationSettings");
            // Passes this object as the root host and as the listener for both sample-set and
            // folder nodes, so tree events come back to the methods below. The last argument is a
            // null folder.
            m_projectTreeRoot = CoreServices.Project.CreateProjectTreeNode<IStationGroup>(Resources.SampleSets, "StaticSampleSet",
                                                                                                     (IProjectTreeRootNodeHost)this,
                                                                                                     (IProjectTreeListener<IStationGroup>)this,
                                                                                                     (IProjectTreeListener<IFolder>)this,
                                                                                                     (IFolder)null);
            // Hidden so that no sample-set tree shows without an open project. OnProjectOpened
            // shows the root again and OnProjectClosed hides it.
            m_projectTreeRoot.Hide();
            m_sampleReportsTreeManager = new SampleReportsTreeManager(CoreServices.Project);
            m_simulationTree = new SimulationTreeManager();
            // The same SimulationTreeManager instance is the modeling settings provider, is
            // validated before each calculation, and is passed twice to SimulationForm.
            ChemicalServices.Modeling.SetSettingsProvider(m_simulationTree);

            // Any change to the sample sets rebuilds the tree. Several handlers below fire this
            // event on purpose after folder changes, so the rebuild reaches the tree through this
            // subscription.
            ChemistryServices.Samples.SampleSetsChanged += new EventHandler(Samples_SampleSetsChanged);
            BaseServices.Stations.ActiveStationGroupChanged += new EventHandler(Station_ActiveStationGroupChanged);
            CoreServices.Shell.ProgramSettingsLaunching += new EventHandler<SettingsLaunchingEventArgs>(ProgramSettingsLaunchingHandler);
            // After registration, GetProjectSettings is the callback that adds this module's
            // controls to the project settings host.
            CoreServices.Project.RegisterProjectSettings(this);

            // The query builder uses this query source when ShowSampleSetEditor takes the
            // non-editor branch.
            QuerySource.Register(SampleSetQuerySource.Instance);
        }

        /// <summary>
        /// Reacts to the active station group changing, including the change made by
        /// FindSamplesWithDuplicateAnalyses. It opens the list view only when the user setting asks
        /// for a new station list.
        /// </summary>
        private void Station_ActiveStationGroupChanged(object sender, EventArgs e)
        {
            try
            {
                // This reads StationGroupActivationMode. Tree activation in
                // ProjectTreeItemActivated reads the separate SampleSetActivationMode setting.
                if (UserSettings.Default.StationGroupActivationMode == StationGroupActivationMode.NewStationList)
                {
                    ShowSampleListView();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown here rather than passed back to the service that
                // raised the event.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void Samples_SampleSetsChanged(object sender, EventArgs e)
        {
            try
            {
                // Rebuilding clears and repopulates the whole tree, keeping the expanded folders
                // through RebuildTreeNode's own save and restore.
                RebuildTreeNode();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        #region Initialize UI

        /// <summary>
        /// Creates a IModuleInfo Object and registers it in the MainForms ModuleInfo list
        /// </summary>
        private void CreateModuleInfo()
        {
            // Each ModuleIdentity has an Id string, and the shell calls its ShowTab delegate to
            // open the matching view. Register must run before AddModuleButton uses the identity.
            ModuleIdentity moduleInfo = new ModuleIdentity
            {
                Name = Resources.SampleListViewTitle,
                Icon = Resources.jar_blue_32,
                AllowOnStartup = true,
                AllowOnToolStrip = true,
                Id = "SampleList"
            };
            moduleInfo.ShowTab = delegate ()
            {
                ShowSampleListView();
            };
            moduleInfo.Register();

            // The returned button is kept so that EnableMenuItems can toggle it with the project
            // state.
            m_sampleManagerButton = CoreServices.Shell.AddModuleButton(moduleInfo);

            moduleInfo = new ModuleIdentity()
            {
                Name = Resources.AnalysisViewerName,
                Icon = Resources.table_jar_32,
                AllowOnStartup = true,
                AllowOnToolStrip = true,
                Id = "AnalysisViewer"
            };
            moduleInfo.ShowTab = delegate ()
            {
                ShowAnalysisViewer();
            };
            moduleInfo.Register();
            m_analysisViewerButton = CoreServices.Shell.AddModuleButton(moduleInfo);

            // The sample set editor module is registered only for one product short name. For any
            // other product no button is made and the field stays null.
            if (Product.CurrentProduct.ShortName.Equals("AQC"))
            {
                moduleInfo = new ModuleIdentity
                {
                    Name = Resources.SampleSetEditorName,
                    Icon = Resources.jar_green_edit_32,
                    AllowOnStartup = true,
                    AllowOnToolStrip = true,
                    Id = "SampleSetEditor"
                };
                moduleInfo.ShowTab = delegate ()
                {
                    ShowSampleSetEditor();
                };
                moduleInfo.Register();
                m_sampleSetEditorButton = CoreServices.Shell.AddModuleButton(moduleInfo);
            }
        }

        /// <summary>
        /// Extends the mainform menu if the user has the propper user rights
        /// </summary>
        private void ExtendMenu()
        {
            // Builds the top-level sample menu. Most entries start disabled and EnableMenuItems
            // turns them on when a project opens. The order of the DropDownItems.Add calls below
            // sets the order of the menu.
            m_sampleMenuItem = new ToolStripMenuItem(Resources.SampleMenuTitle);
            m_sampleMenuItem.Image = Resources.jar_blue_view_16;

            #region Sample
            // Sample List
            ToolStripMenuItem sampleMenuSampleListItem = new ToolStripMenuItem(Resources.SampleListViewTitle);
            sampleMenuSampleListItem.Image = Resources.jar_blue_16;
            // Starts disabled because it needs an open project. EnableMenuItems(true) in
            // OnProjectOpened enables it.
            sampleMenuSampleListItem.Enabled = false;
            sampleMenuSampleListItem.Click += new EventHandler(OpenStationListViewHandler);
            m_sampleMenuItem.DropDownItems.Add(sampleMenuSampleListItem);

            // Analysis Viewer
            ToolStripMenuItem analysisViewerMenuItem = new ToolStripMenuItem(Resources.AnalysisViewerName);
            analysisViewerMenuItem.Image = Resources.table_jar_16;
            analysisViewerMenuItem.Enabled = false;
            analysisViewerMenuItem.Click += delegate (object s, EventArgs e)
            {
                ShowAnalysisViewer();
            };
            m_sampleMenuItem.DropDownItems.Add(analysisViewerMenuItem);

            // Sample Set Editor
            if (Product.CurrentProduct.ShortName.Equals("AQC"))
            {
                ToolStripMenuItem sampleMenuSampleSetItem = new ToolStripMenuItem(Resources.SampleSetEditorName);
                sampleMenuSampleSetItem.Image = Resources.jar_green_edit_16;
                sampleMenuSampleSetItem.Enabled = false;
                sampleMenuSampleSetItem.Click += delegate (object o, EventArgs s)
                {
                    ShowSampleSetEditor();
                };
                m_sampleMenuItem.DropDownItems.Add(sampleMenuSampleSetItem);
            }

            // Water Quality Standards
            ToolStripMenuItem sampleMenuWaterQualityStandards = new ToolStripMenuItem(Resources.WaterQualityStandardsViewTitle);
            sampleMenuWaterQualityStandards.Image = Resources.clipboard_16;
            sampleMenuWaterQualityStandards.Enabled = false;
            sampleMenuWaterQualityStandards.Click += new EventHandler(OpenWaterQualityStandardsViewHandler);

            // Sample Reports
            ToolStripMenuItem sampleMenuSampleReport = new ToolStripMenuItem(Resources.SampleReports);
            sampleMenuSampleReport.Image = Resources.book_16;
            sampleMenuSampleReport.Enabled = false;
            sampleMenuSampleReport.Click += new EventHandler(OpenExceedenceReportHandler);

            // Calculated water type
            ToolStripMenuItem calculatedWaterTypeMenu = new ToolStripMenuItem(Resources.CalculateWaterType);
            calculatedWaterTypeMenu.Enabled = false;
            calculatedWaterTypeMenu.Image = Resources.calculator_16;

            // The submenu children are not disabled here, but while their parent is disabled they
            // cannot be reached. EnableMenuItems sets them together with the parent.
            ToolStripMenuItem calculateWaterTypeActive = new ToolStripMenuItem(Resources.ForActiveSampleSet);
            calculateWaterTypeActive.Click += CalculatedWaterTypeActive_Click;
            calculateWaterTypeActive.Image = Resources.jar_blue_16;

            ToolStripMenuItem calculateWaterTypeAll = new ToolStripMenuItem(Resources.ForAllSamples);
            calculateWaterTypeAll.Click += CalculatedWaterTypeAll_Click;
            calculateWaterTypeAll.Image = Resources.data_16;

            ToolStripMenuItem calculateWaterTypeSettings = new ToolStripMenuItem(Resources.Settings);
            calculateWaterTypeSettings.Image = Resources.clipboard_16;
            calculateWaterTypeSettings.Click += delegate (object o, EventArgs s)
            {
                // Opens the project settings page named by this key.
                CoreServices.Project.ShowSettings("WaterTypeCalculationSettings");
            };

            calculatedWaterTypeMenu.DropDownItems.Add(calculateWaterTypeActive);
            calculatedWaterTypeMenu.DropDownItems.Add(calculateWaterTypeAll);
            calculatedWaterTypeMenu.DropDownItems.Add(calculateWaterTypeSettings);

            // Final order of the menu: sample list, analysis viewer, optional editor, standards,
            // reports, water type, parameter calculation, modeling, separator, duplicates.
            m_sampleMenuItem.DropDownItems.Add(sampleMenuWaterQualityStandards);
            m_sampleMenuItem.DropDownItems.Add(sampleMenuSampleReport);
            m_sampleMenuItem.DropDownItems.Add(calculatedWaterTypeMenu);


            // Parameter Calculation
            ToolStripMenuItem calculateParameterMenuItem = new ToolStripMenuItem(Resources.CalculateParameterMenuItem);
            calculateParameterMenuItem.Image = Resources.calculator_16;
            calculateParameterMenuItem.Enabled = false;
            calculateParameterMenuItem.Click += delegate (object o, EventArgs s)
            {
                // The using block disposes the modal calculator form once ShowDialog returns.
                using (ParameterCalculatorForm parameterCalculator = new ParameterCalculatorForm())
                {
                    parameterCalculator.ShowDialog();
                }
            };
            m_sampleMenuItem.DropDownItems.Add(calculateParameterMenuItem);

            // Saturation Indices
            ToolStripMenuItem sampleMenuSaturationIndices = new ToolStripMenuItem(Resources.CalculateSaturationIndices);
            sampleMenuSaturationIndices.Image = Resources.beaker2_16;
            sampleMenuSaturationIndices.Enabled = false;
            // CalculateSaturationIndices runs synchronously inside this handler and catches its
            // own exceptions.
            sampleMenuSaturationIndices.Click += async delegate (object o, EventArgs s)
            {

                CalculateSaturationIndices();
            };
            ToolStripMenuItem sampleMenuModeling = new ToolStripMenuItem(Resources.PHREEQCBasic);
            sampleMenuModeling.Image = Resources.phreeqc_logo_16;
            sampleMenuModeling.Enabled = false;
            sampleMenuModeling.Click += delegate (object o, EventArgs s)
            {
                ShowModelingForm();
            };

            ToolStripMenuItem sampleMenuPHREEQCI = new ToolStripMenuItem(Resources.PHREEQCAdvanced);
            sampleMenuPHREEQCI.Image = Resources.phreeqc_logo_16;
            sampleMenuPHREEQCI.Enabled = false;
            sampleMenuPHREEQCI.Click += delegate (object o, EventArgs s)
            {
                LaunchPHREEQCI();
            };

            // The parent Modeling item is not disabled at creation, only its children are.
            // EnableMenuItems covers both levels afterwards, so it is disabled whenever no project
            // is open.
            ToolStripMenuItem sampleMenuPHREEQC = new ToolStripMenuItem(Resources.Modeling);
            sampleMenuPHREEQC.Image = Resources.beaker2_16;
            sampleMenuPHREEQC.DropDownItems.AddRange(new ToolStripItem[] { sampleMenuSaturationIndices,
                                                                           new ToolStripSeparator(),
                                                                           sampleMenuModeling,
                                                                           sampleMenuPHREEQCI});
            m_sampleMenuItem.DropDownItems.Add(sampleMenuPHREEQC);

            var findDuplicatesMenuItem = new ToolStripMenuItem()
            {
                Text = Resources.FindDuplicateAnalyses,
                Image = Resources.jar_blue_view_16,
                Enabled = false
            };
            findDuplicatesMenuItem.Click += (object o, EventArgs e) => FindSamplesWithDuplicateAnalyses();

            // A "-" string added to a ToolStrip item collection becomes a ToolStripSeparator.
            m_sampleMenuItem.DropDownItems.Add("-");
            m_sampleMenuItem.DropDownItems.Add(findDuplicatesMenuItem);

            // The shell takes this menu item. EnableMenuItems keeps walking its DropDownItems
            // later.
            CoreServices.Shell.AddMenuItem(m_sampleMenuItem);

            #endregion

            #region View
            // A second entry for the sample list, placed in the View menu. It sits outside
            // m_sampleMenuItem, so it is kept in a field and EnableMenuItems sets it directly.
            m_sampleListViewMenuItem = new ToolStripMenuItem(Resources.SampleListViewTitle);
            m_sampleListViewMenuItem.Image = Resources.jar_blue_16;
            m_sampleListViewMenuItem.Enabled = false;
            m_sampleListViewMenuItem.Click += new EventHandler(OpenStationListViewHandler);
            CoreServices.Shell.AddViewMenuItem(m_sampleListViewMenuItem);
            #endregion
        }

        private void CalculatedWaterTypeAll_Click(object sender, EventArgs e)
        {
            try
            {
                // Recalculates water types for all samples. Failures are reported here and not
                // passed on to the menu.
                WaterTypeCalculator.CalculateAll();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CalculatedWaterTypeActive_Click(object sender, EventArgs e)
        {
            try
            {
                // Passes the currently active sample set exactly as the sample service returns it.
                WaterTypeCalculator.CalculateSampleSet(ChemistryServices.Samples.ActiveSampleSet);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Registers all views for the sample module
        /// </summary>
        private void AddViews()
        {
            // The extension provider is registered before the first view is opened.
            SamplesExtensionProvider provider = new SamplesExtensionProvider();
            provider.Register();
            ShowSampleListView();
        }

        /// <summary>
        /// Creates the context menu for the project tree
        /// </summary>
        public void CreateTreeContextMenu(IFolderManager folderManager)
        {
            // The three folder items come ready-made from the folder manager, wired to this
            // controller's folder handlers. Because the folder manager is replaced on every
            // project open, the whole menu is rebuilt here each time.
            m_newFolderToolStripMenuItem = folderManager.GetNewFoldersPopupItem(NewFolderToolStripMenuItem_Click);
            m_renameFolderToolStripMenuItem = folderManager.GetRenameFoldersPopupItem(RenameFolderToolStripMenuItem_Click);
            m_deleteFolderToolStripMenuItem = folderManager.GetDeleteFoldersPopupItem(DeleteFolderToolStripMenuItem_Click);

            // Each sample-set item gets a fixed Name as well as a localized Text, and one click
            // handler in the ContextMenu Handlers region.
            m_newStaticToolStripMenuItem = new ToolStripMenuItem();
            m_newStaticToolStripMenuItem.Text = Resources.ContextMenuNewStaticSampleSet;
            m_newStaticToolStripMenuItem.Name = "newStaticToolStripMenuItem";
            m_newStaticToolStripMenuItem.Click +=
                new EventHandler(NewStaticToolStripMenuItem_Click);

            m_newDynamicToolStripMenuItem = new ToolStripMenuItem();
            m_newDynamicToolStripMenuItem.Text = Resources.ContextMenuNewDynamicSampleSet;
            m_newDynamicToolStripMenuItem.Name = "newDynamicToolStripMenuItem";
            m_newDynamicToolStripMenuItem.Click +=
                new EventHandler(NewDynamicToolStripMenuItem_Click);

            m_editDynamicToolStripMenuItem = new ToolStripMenuItem();
            m_editDynamicToolStripMenuItem.Text = Resources.ContextMenuEditDynamicSampleSet;
            m_editDynamicToolStripMenuItem.Name = "editDynamicToolStripMenuItem";
            m_editDynamicToolStripMenuItem.Click +=
                new EventHandler(EditDynamicToolStripMenuItem_Click);

            m_renameToolStripMenuItem = new ToolStripMenuItem();
            m_renameToolStripMenuItem.Text = Resources.ContextMenuRename;
            m_renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            m_renameToolStripMenuItem.Click +=
                new EventHandler(RenameToolStripMenuItem_Click);

            m_deleteToolStripMenuItem = new ToolStripMenuItem();
            m_deleteToolStripMenuItem.Text = Resources.ContextMenuDelete;
            m_deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            m_deleteToolStripMenuItem.Click +=
                new EventHandler(DeleteToolStripMenuItem_Click);

            m_refreshToolStripMenuItem = new ToolStripMenuItem();
            m_refreshToolStripMenuItem.Text = Resources.ContextMenuRefresh;
            m_refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            m_refreshToolStripMenuItem.Click +=
                new EventHandler(RefreshToolStripMenuItem_Click);

            m_collapseToolStripMenuItem = new ToolStripMenuItem();
            m_collapseToolStripMenuItem.Text = Resources.ContextMenuCollapse;
            m_collapseToolStripMenuItem.Name = "collapseToolStripMenuItem";
            m_collapseToolStripMenuItem.Click +=
                new EventHandler(CollapseToolStripMenuItem_Click);

            m_expandToolStripMenuItem = new ToolStripMenuItem();
            m_expandToolStripMenuItem.Text = Resources.ContextMenuExpand;
            m_expandToolStripMenuItem.Name = "expandToolStripMenuItem";
            m_expandToolStripMenuItem.Click +=
                new EventHandler(ExpandToolStripMenuItem_Click);

            // Clearing first keeps a reopened project from piling duplicate items into the one
            // strip that both sample-set and folder nodes share. UpdateContextMenu hides the items
            // that do not fit the clicked node.
            m_projectTreeMenu.Items.Clear();
            m_projectTreeMenu.Items.AddRange(new ToolStripItem[] { m_newStaticToolStripMenuItem,
                                                                   m_newDynamicToolStripMenuItem,
                                                                   m_editDynamicToolStripMenuItem,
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

        #endregion

        #region ContextMenu Handlers

        private void DeleteFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Acts on the current folder. DeleteProjectTreeItem(IFolder) returns at once when
                // it is null.
                DeleteProjectTreeItem(m_currentFolder);
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.ToString());
            }
        }

        private void RenameFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Renames the current folder through the folder-typed overload, which fires
                // SampleSetsChanged only when the rename succeeds.
                RenameProjectTreeItem(m_currentFolder);
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.ToString());
            }
        }

        private void NewFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Creates the new folder under the current folder, or at the root when none is
                // current. A null result stops the handler with no tree change.
                IFolder newFolder = SamplesFolderManager.CreateFolder(m_currentFolder);
                if (newFolder == null)
                {
                    return;
                }
                // The event rebuilds the tree through Samples_SampleSetsChanged, so the new
                // folder's node exists before GetSubFolder looks it up below.
                ChemistryServices.Samples.FireSampleSetsChangedEvent();
                // Making the new folder current means that a sample set created next lands inside
                // it.
                m_currentFolder = newFolder;
                if (m_currentFolder?.Id != null)
                {
                    var projectTreeNode = m_projectTreeRoot.GetSubFolder(m_currentFolder.Id);
                    if (projectTreeNode != null)
                    {
                        // The new folder node is expanded and selected only when the rebuilt tree
                        // contains it.
                        projectTreeNode.Expand();
                        projectTreeNode.Select();
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.ToString());
            }
        }

        private void ExpandToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Expands only the tree root through its own Expand call.
                m_projectTreeRoot.Expand();
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
        }

        private void CollapseToolStripMenuItem_Click(object sender, EventArgs e)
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

        private void RefreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Refresh does not touch the tree directly. Firing the event leads to a full
                // RebuildTreeNode.
                ChemistryServices.Samples.FireSampleSetsChangedEvent();
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
        }

        private void RenameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Renames the sample set last selected or activated. A null selection makes the
                // rename overload return at once.
                RenameProjectTreeItem(m_selectedSampleSet);
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
        }

        private void DeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Selecting a sample set clears m_currentFolder, so this deletion goes ahead only
                // while no folder is current.
                if (m_currentFolder != null)
                {
                    return;
                }
                DeleteProjectTreeItem(m_selectedSampleSet);
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
        }

        private void EditDynamicToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Only designed (dynamic) sample sets open in the editor. For a static set the
                // click does nothing.
                if (m_selectedSampleSet.IsDesigned)
                {
                    ChemistryServices.Samples.OpenSampleSetEditor(m_selectedSampleSet);
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
        }

        private void NewDynamicToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Depending on the product, a new dynamic set starts in the sample set editor or
                // in the query builder.
                ShowSampleSetEditor();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void NewStaticToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Passing null asks for a name for a brand-new set. An empty or whitespace-only
                // answer ends the handler without creating anything.
                string sampleSetName = ChemistryServices.Samples.GetNewSampleSetName((IStationGroup)null);

                if (string.IsNullOrWhiteSpace(sampleSetName))
                {
                    return;
                }

                // The set is created in the current folder. The null-conditional Id puts it at the
                // root when no folder is current.
                IStationGroup sampleSet = ChemistryServices.Samples.CreateStaticSampleSet(sampleSetName, m_currentFolder?.Id);
                if (sampleSet != null)
                {
                    // Expands the root only when creation returned a set.
                    m_projectTreeRoot.Expand();
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
        }

        #endregion

        #region Handling of Event UI and TreeStructure
        /// <summary>
        /// Rebuilds the complete Treenode
        /// </summary>
        public void RebuildTreeNode()
        {
            // The expanded folder ids are saved before Clear and restored at the end, so a rebuild
            // does not collapse what the user had opened.
            List<int> folderIds = m_projectTreeRoot.GetExpandedFolderIds();
            m_projectTreeRoot.Clear();

            // Folders are loaded for the sample module id and placed before the sample sets, so
            // GetSubFolder can find them below.
            List<IFolder> folderList = BaseServices.Folders.GetFolderList((int)ModuleId.Sample);
            m_projectTreeRoot.PopulateFolders(folderList);

            foreach (IStationGroup sampleSet in ChemistryServices.Samples.GetSampleSets())
            {
                // These image keys must match the ones registered in Initialize.
                string imageKey = "StaticSampleSet";

                // Designed sample sets get the dynamic image, and all others keep the static image
                // set just above.
                if (sampleSet.IsDesigned)
                {
                    imageKey = "DynamicSampleSet";
                }
                // A set whose folder is missing from the rebuilt tree falls back to the root. For
                // example, a set with FolderId 7 when folder 7 was not loaded is added at the
                // root.
                if (sampleSet.FolderId.HasValue)
                {
                    var folder = m_projectTreeRoot.GetSubFolder(sampleSet.FolderId.Value);
                    if (folder != null)
                    {
                        folder.AddItem(sampleSet.Name, sampleSet, imageKey);
                    }
                    else
                    {
                        m_projectTreeRoot.AddItem(sampleSet.Name, sampleSet, imageKey);
                    }

                }
                else
                {
                    m_projectTreeRoot.AddItem(sampleSet.Name, sampleSet, imageKey);
                }
            }
            m_projectTreeRoot.RestoreExpandedState(folderIds);
        }

        /// <summary>
        /// SelectTab returns false when no tab with this key exists. Only then is a new view
        /// created, so m_sampleManager always refers to the latest view created here.
        /// </summary>
        private void ShowSampleListView()
        {
            // Open view
            if (!CoreServices.Shell.SelectTab("SampleListView"))
            {
                m_sampleManager = new SampleManagerView();
                // The key "SampleListView" given here is the one that SelectTab checks above on
                // later calls.
                CoreServices.Shell.CreateModuleForm(m_sampleManager, "SampleListView", Resources.SampleListViewTitle, false, Module.SampleManager);
            }
        }

        private void ShowAnalysisViewer()
        {
            // Same select-or-create pattern as the list view, with the "AnalysisViewer" tab key.
            // The view is not kept in a field.
            if (!CoreServices.Shell.SelectTab("AnalysisViewer"))
            {
                SampleDataView sampleDataView = new SampleDataView();
                CoreServices.Shell.CreateModuleForm(sampleDataView, "AnalysisViewer", Resources.AnalysisViewerName, false, Module.SampleAnalysisViewer);
            }
        }

        private void ShowSampleSetEditor()
        {
            // For the matching product the editor opens with null, meaning a new set. For other
            // products a new query on the current folder opens in the query builder and its tab is
            // selected.
            if (Product.CurrentProduct.ShortName.Equals("AQC"))
            {
                ChemistryServices.Samples.OpenSampleSetEditor(null);
            }
            else
            {
                CoreServices.QueryBuilder.OpenQueryBuilderWithNewQuery(SampleSetQuerySource.Instance, m_currentFolder, out QueryItem query);
                CoreServices.Shell.SelectTab("QueryBuilder");
            }
        }

        private void ShowWaterQualityStandardsView()
        {
            // Same select-or-create pattern, keyed by "WaterQualityStandardsView".
            if (!CoreServices.Shell.SelectTab("WaterQualityStandardsView"))
            {
                WaterQualityStandardsView view = new WaterQualityStandardsView();
                CoreServices.Shell.CreateModuleForm(view, "WaterQualityStandardsView", Resources.WaterQualityStandardsViewTitle, true, Module.WaterQualityStandards);
            }
        }

        private void ShowExceedenceReport()
        {
            // The new exceedence report is created in the current folder, or at the root when
            // m_currentFolder is null.
            m_sampleReportsTreeManager.NewExceedenceReport(m_currentFolder);
        }

        /// <summary>
        /// Enables or diasables all menu items 
        /// </summary>
        /// <param name="enable"></param>
        private void EnableMenuItems(bool enable)
        {
            // Toplevel menu
            foreach (ToolStripItem item in m_sampleMenuItem.DropDownItems)
            {
                // Walks two levels: each direct child of the sample menu and, for menu items,
                // their children. Separators are not ToolStripMenuItems, so only their own Enabled
                // is set.
                item.Enabled = enable;
                if (item is ToolStripMenuItem)
                {
                    foreach (ToolStripItem subItem in ((ToolStripMenuItem)item).DropDownItems)
                    {
                        subItem.Enabled = enable;
                    }
                }
            }
            // The sample list button is always created by CreateModuleInfo after the licence
            // check. The editor and analysis viewer buttons are checked for null before use.
            m_sampleManagerButton.Enabled = enable;

            // View menu
            m_sampleListViewMenuItem.Enabled = enable;
            if (m_sampleSetEditorButton != null)
            {
                m_sampleSetEditorButton.Enabled = enable;
            }
            if (m_analysisViewerButton != null)
            {
                m_analysisViewerButton.Enabled = enable;
            }
        }

        #endregion

        #region Open Views Handlers

        /// <summary>
        /// Opens the sample list view and brings it to front.
        /// </summary>
        public void OpenStationListViewHandler(object sender, EventArgs e)
        {
            try
            {
                ShowSampleListView();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Opens the waterQuality standard view and brings it to front.
        /// </summary>
        public void OpenWaterQualityStandardsViewHandler(object sender, EventArgs e)
        {
            try
            {
                ShowWaterQualityStandardsView();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Generates and opens the exceedence report and brings it to front.
        /// </summary>
        public void OpenExceedenceReportHandler(object sender, EventArgs e)
        {
            try
            {
                ShowExceedenceReport();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        #region IProjectSettingsListener Members

        /// <summary>
        /// Adds the module's settings controls to the project settings
        /// </summary>
        public void GetProjectSettings(ISettingsHost settingsHost)
        {
            try
            {
                // The project settings host gets five controls in this order: parameters,
                // functions, regional chemistry, water type and modeling.
                settingsHost.AddSettingsControl(new ParameterSettingsControl());
                FunctionSettingsControl functionSettings = new FunctionSettingsControl();
                // When function settings change, the open sample list is refreshed so that it
                // reflects the new functions.
                functionSettings.FunctionSettingsModified += delegate (object s, EventArgs ea)
                {
                    try
                    {
                        // Nothing is refreshed when the sample list view has never been created.
                        m_sampleManager?.RefreshData();
                    }
                    catch (Exception ex)
                    {
                        Messaging.LogAndShowErrorMessage(ex);
                    }
                };
                settingsHost.AddSettingsControl(functionSettings);

                RegionalChemistrySettingsControl regionalChemistrySetting = new RegionalChemistrySettingsControl();
                // The regional chemistry control raises the same kind of event and gets the same
                // refresh of the sample list.
                regionalChemistrySetting.FunctionSettingsModified += delegate (object s, EventArgs ea)
                {
                    try
                    {
                        m_sampleManager?.RefreshData();
                    }
                    catch (Exception ex)
                    {
                        Messaging.LogAndShowErrorMessage(ex);
                    }
                };
                settingsHost.AddSettingsControl(regionalChemistrySetting);
                settingsHost.AddSettingsControl(new WaterTypeSettings());
                settingsHost.AddSettingsControl(new ModelingSettings());
            }
            catch (Exception e)
            {
                // An error while building the controls is logged and shown, and any controls added
                // before it stay in the host.
                Messaging.LogAndShowErrorMessage(e);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Registers the trees to update the UI when an Project is oppend
        /// </summary>
        protected override void OnProjectOpened()
        {
            // Without the chemistry feature Load made no menus or trees: the project events leave
            // the module alone.
            if (m_sampleMenuItem == null)
            {
                return;
            }
            try
            {
                // The duplicate-id field gets a display mapping to the sample name field, and
                // OnProjectClosed removes it again.
                Field field = ChemicalServices.Samples.GetDuplicateIdField();
                if (field != null)
                {
                    UltraGridFormatter.AddFieldDisplayMapping(field, KnownFields.Sample.Id, KnownFields.Sample.Name);
                }

                // Order of steps: menus, grid mappings, then the folder manager, which
                // CreateTreeContextMenu needs, then showing the trees and rebuilding the
                // sample-set tree.
                EnableMenuItems(true);
                RegisterStationDataFieldMappings();

                // DeleteFolderItems is handed over as the delete callback, so deleting a folder
                // also deletes the sample sets and subfolders inside it.
                SamplesFolderManager = CoreServices.Project.GetFolderManager(KnownTables.SampleSets,
                                                                            ModuleId.Sample,
                                                                             DeleteFolderItems);
                CreateTreeContextMenu(SamplesFolderManager);
                // Show tree if it was hidden.
                m_sampleReportsTreeManager.ShowTree();
                m_projectTreeRoot.Show();
                m_simulationTree.Show();
                // Fills the root that was just shown from the project's folders and sample sets.
                RebuildTreeNode();

                bool stationTemplateChanged;
                bool sampleTemplateChanged;
                bool resultTemplateChanged;
                // Create required parameters
                ChemistryServices.Parameter.CreateRequiredStationParameters(out stationTemplateChanged);
                ChemistryServices.Parameter.CreateRequiredSampleParameters(out sampleTemplateChanged);
                ChemistryServices.Parameter.CreateRequiredResultParameters(out resultTemplateChanged);

                if (stationTemplateChanged || sampleTemplateChanged || resultTemplateChanged)
                {
                    Messaging.ShowInformationMessage(Resources.MessageTemplateChangedReloadProject);
                    CoreServices.Project.ReloadProject();
                }
                // Runs after the template check, including when a reload was requested.
                ValidateParameters();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                // The status text is reset whether opening succeeded or threw.
                CoreServices.Shell.ResetStatusText();
            }
        }


        /// <summary>
        /// Disables the menu items and hides the trees of the module
        /// </summary>
        protected override void OnProjectClosed()
        {
            // Without the chemistry feature Load made no menus or trees: the project events leave
            // the module alone.
            if (m_sampleMenuItem == null)
            {
                return;
            }
            try
            {
                // Mirrors OnProjectOpened: disables the menus and hides the three trees so that
                // nothing acts without a project.
                EnableMenuItems(false);
                m_projectTreeRoot.Hide();
                m_simulationTree.Hide();
                m_sampleReportsTreeManager.HideTree();

                Field field = ChemicalServices.Samples.GetDuplicateIdField();
                // The mapping is removed only when the field exists and a mapping is registered
                // for it, since the add at project open is skipped when the field is null.
                if (field != null && UltraGridFormatter.FieldHasDisplayMapping(field))
                {
                    UltraGridFormatter.RemoveFieldDisplayMapping(field);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void FindSamplesWithDuplicateAnalyses()
        {
            // Makes a special sample set active. This raises ActiveStationGroupChanged, which may
            // open the sample list view depending on the user setting.
            BaseServices.Stations.SetActiveStationGroup(SpecialSampleSets.SamplesWithDuplicateAnalyses());
        }

        private void ValidateParameters()
        {
            foreach (FunctionId functionId in Enum.GetValues(typeof(FunctionId)))
            {
                IParameter functionParameter = KnownParameters.GetParameter(functionId.ToString(), ParameterType.Station);
            }

            // When any required parameter is null, the parameter settings page opens once and the
            // loop stops.
            foreach (IParameter parameter in KnownParameters.GetRequiredParameters())
            {
                if (parameter == null)
                {
                    CoreServices.Project.ShowSettings(Constants.ProjectSettings.ParameterSettings);
                    return;
                }
            }
        }

        private void RegisterStationDataFieldMappings()
        {
            // The Parameter and station tables are fetched by name from the template service, and
            // their ShortName and Name fields are the targets of the mappings below.
            Field parameterNameField = BaseServices.TemplateService.GetTableByName("Parameter").GetFieldByName("ShortName");

            Field analysisParameterIdField = KnownFields.SampleAnalysis.ParameterId;
            Field analysisSampleIdField = KnownFields.SampleAnalysis.SampleId;

            Field sampleStationIdField = KnownFields.Sample.StationId;
            Field sampleNameField = KnownFields.Sample.Name;
            Field stationNameField = BaseServices.TemplateService.GetTableByName("station").GetFieldByName("Name");
            // Each call pairs an id field with a name field: a sample's station id with the
            // station name, and parameter ids with the parameter short name.
            UltraGridFormatter.AddFieldDisplayMapping(sampleStationIdField, stationNameField);
            UltraGridFormatter.AddFieldDisplayMapping(analysisParameterIdField, parameterNameField);
            UltraGridFormatter.AddFieldDisplayMapping(KnownFields.WaterQualityStandardItem.ParameterId, parameterNameField);
            UltraGridFormatter.AddFieldDisplayMapping(KnownFields.PHREEQCMasterSpecies.ParameterId, parameterNameField);

            // A parameter's unit id pairs with the unit short name, and an analysis's sample id
            // with the sample name.
            UltraGridFormatter.AddFieldDisplayMapping(KnownFields.Parameter.UnitId, KnownFields.Unit.ShortName);
            UltraGridFormatter.AddFieldDisplayMapping(analysisSampleIdField, sampleNameField);
        }

        #endregion

        #region IProjectTreeListener<IStationGroup> Members

        public void ProjectTreeItemActivated(IStationGroup item)
        {
            try
            {
                // The selection is stored even when item is null. Activating and opening the list
                // happen only for a real item.
                m_selectedSampleSet = item;

                if (item != null)
                {
                    ChemistryServices.Samples.SetActiveSampleSet(item);
                    // Reads SampleSetActivationMode, which is separate from the station-group
                    // setting read in Station_ActiveStationGroupChanged.
                    if (UserSettings.Default.SampleSetActivationMode == SampleSetActivationMode.NewStationList)
                    {
                        ShowSampleListView();
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public void ProjectTreeItemSelected(IStationGroup item)
        {
            try
            {
                m_selectedSampleSet = item;
                // Clearing the current folder here is what lets DeleteToolStripMenuItem_Click
                // delete the selected set, and it makes new sets go to the root.
                m_currentFolder = null;
                // Shows the edit entry only for designed sample sets.
                m_editDynamicToolStripMenuItem.Visible = item.IsDesigned;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public void DeleteProjectTreeItem(IStationGroup item)
        {
            if (item == null)
            {
                return;
            }

            string name = item.Name;

            // The confirmation text includes the set's name. Deletion and the root expand happen
            // only on Yes.
            DialogResult dialogRes = Messaging.ShowYesNoMessage(string.Format(Resources.ConfirmDeleteSampleSet, name), false);

            if (dialogRes == DialogResult.Yes)
            {
                ChemistryServices.Samples.DeleteSampleSet(item);
                m_projectTreeRoot.Expand();
            }

        }

        public void RenameProjectTreeItem(IStationGroup item)
        {
            if (item == null)
            {
                return;
            }
            // Asks for a name with the existing set as the starting point. A blank answer, or the
            // same name (for example "Wells" kept as "Wells"), leaves the set unchanged.
            string newName = ChemistryServices.Samples.GetNewSampleSetName(item);

            if (string.IsNullOrWhiteSpace(newName) || newName.Equals(item.Name))
            {
                return;
            }

            ChemistryServices.Samples.RenameSampleSet(item, newName);
            m_projectTreeRoot.Expand();
        }
        #endregion

        #region IProjectTreeListener<IFolder> Members

        public void DeleteProjectTreeItem(IFolder item)
        {
            if (item == null)
            {
                return;
            }
            // Delegates to DeleteFolder, which asks for confirmation through the folder manager
            // and passes it the node's child count.
            DeleteFolder(item);
        }

        public void RenameProjectTreeItem(IFolder item)
        {
            if (item == null)
            {
                return;
            }
            // The tree is rebuilt only when the folder manager reports that the rename happened.
            if (SamplesFolderManager.RenameFolder(item))
            {
                ChemistryServices.Samples.FireSampleSetsChangedEvent();
            }
        }

        public ContextMenuStrip GetProjectTreeItemContextMenu(IStationGroup item)
        {
            try
            {
                // False puts the shared strip into sample-set mode. If building it throws, the
                // error is shown and null is returned.
                UpdateContextMenu(false);
                return m_projectTreeMenu;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                return null;
            }
        }

        public void MoveItemToFolder(IStationGroup item, IFolder folder)
        {

            try
            {
                // Moves the set by its table name and id. A null folder is passed through as
                // given.
                BaseServices.Folders.MoveItemIntoFolder(KnownTables.SampleSets, item.Id, folder);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        public void ProjectTreeItemActivated(IFolder item)
        {
            try
            {
                // Folder activation and selection only update the current folder and leave
                // m_selectedSampleSet as it was.
                m_currentFolder = item;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public void ProjectTreeItemSelected(IFolder item)
        {
            try
            {
                m_currentFolder = item;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        public ContextMenuStrip GetProjectTreeItemContextMenu(IFolder item)
        {
            try
            {
                // True puts the shared strip into folder mode, so the sample-set delete, rename
                // and edit items are hidden.
                UpdateContextMenu(true);
                return m_projectTreeMenu;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                return null;
            }
        }

        public void MoveItemToFolder(IFolder item, IFolder folder)
        {
            try
            {
                BaseServices.Folders.MoveFolderToFolder(item, folder);
                // Updates the folder object's parent id to match the move. A null target folder
                // gives a null parent id, which means the root.
                item.ParentFolderId = folder?.Id ?? (int?)null;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion

        #region ProjectTree helper

        private void UpdateContextMenu(bool forFolder)
        {
            // The folder rename and delete items show only when the menu is for a folder and a
            // folder is current. The new, folder-create, refresh, expand and collapse items are
            // never hidden here.
            bool folderSelected = forFolder && m_currentFolder != null;
            m_deleteFolderToolStripMenuItem.Visible = folderSelected;
            m_renameFolderToolStripMenuItem.Visible = folderSelected;
            // The && stops evaluation in folder mode, so m_selectedSampleSet is read only for
            // sample-set menus.
            m_editDynamicToolStripMenuItem.Visible = !forFolder && m_selectedSampleSet.IsDesigned;
            m_deleteToolStripMenuItem.Visible = !forFolder;
            m_renameToolStripMenuItem.Visible = !forFolder;
        }

        private bool DeleteFolderItems(int folderId)
        {
            IProjectTreeFolder<IStationGroup> folder = m_projectTreeRoot.GetSubFolder(folderId);
            // Deletes the folder's sample sets from the last index to the first, recurses into
            // each subfolder, and finally deletes the folder itself. For example, folder A with
            // sets s1 and s2 and subfolder B holding s3 removes s2, s1, s3, B and then A.
            for (int i = folder.Items.Count - 1; i >= 0; i--)
            {
                IProjectTreeItem<IStationGroup> item = folder.Items[i];
                ChemistryServices.Samples.DeleteSampleSet(item.Item);
            }
            for (int i = folder.Folders.Count - 1; i >= 0; i--)
            {
                var subFolder = folder.Folders[i];
                DeleteFolderItems(subFolder.Item.Id);
            }
            BaseServices.Folders.DeleteFolder(folder.Item, (int)ModuleId.Sample);
            // Always returns true once the deletions finish without throwing.
            return true;
        }
        /// <summary>
        /// Deletes a folder if the user confirms the deletion action.
        /// </summary>
        /// <param name="folder">The folder that should be deleted.</param>
        private void DeleteFolder(IFolder folder)
        {
            try
            {
                if (folder == null)
                {
                    return;
                }
                var projectTreeFolder = m_projectTreeRoot.GetSubFolder(folder.Id);
                // The number passed to the folder manager counts both direct sample sets and
                // direct subfolders. For example, 3 sets and 2 subfolders give 5.
                int subItemCount = projectTreeFolder.Items.Count + projectTreeFolder.Folders.Count;

                if (SamplesFolderManager.DeleteFolder(folder, subItemCount))
                {
                    // Compares by reference, so the current folder is cleared only when it is the
                    // very object that was deleted.
                    if (m_currentFolder == folder)
                    {
                        m_currentFolder = null;
                    }

                    // Rebuilds the tree through the SampleSetsChanged subscription after a
                    // confirmed deletion.
                    ChemistryServices.Samples.FireSampleSetsChangedEvent();
                    if (projectTreeFolder != null)
                    {
                        projectTreeFolder.Expand();
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion


        /// <summary>
        /// Checks two settings. Each failed check shows a message, opens the relevant settings and
        /// then checks again. It returns false when a check still fails after the settings dialog,
        /// and true when both pass.
        /// </summary>
        bool ValidatePHREEQCI()
        {
            if (!IsPhreeqcIPathOk())
            {
                Messaging.ShowInformationMessage(Resources.InvalidPHREEQCSettings);
                // The executable path is a program setting, while the thermodynamic database below
                // is a project setting, so each opens a different settings window.
                CoreServices.Shell.ShowProgramSettings("ModelingSettings");
                if (!IsPhreeqcIPathOk())
                {
                    return false;
                }
            }

            if (ChemicalServices.Modeling.GetDefaultThermodynamicDatabase() == null)
            {
                Messaging.ShowInformationMessage(Resources.NoThermodynamicDatabaseSet);
                CoreServices.Project.ShowSettings("ModelingSettings");
                if (ChemicalServices.Modeling.GetDefaultThermodynamicDatabase() == null)
                {
                    return false;
                }
            }

            return true;
        }

        



        private void CalculateSaturationIndices()
        {
            try
            {
                // Stops with a message when no parameters are marked as modeled, before validating
                // the simulation settings.
                if (ChemicalServices.Parameters.GetModeledParameters().Count == 0)
                {
                    Messaging.ShowInformationMessage(Resources.NoModeledParameters);
                    return;
                }
                // The simulation tree's own Validate decides whether the dialog opens, and a false
                // result returns quietly.
                if (!m_simulationTree.Validate())
                {
                    return;
                }
                using (SaturationIndiciesAndActivitesForm form = new SaturationIndiciesAndActivitesForm())
                {
                    form.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Initialized inline, so the shared strip exists before CreateTreeContextMenu clears and
        /// fills it and before either context-menu getter returns it.
        /// </summary>
        private ContextMenuStrip m_projectTreeMenu = new ContextMenuStrip();

        /// <summary>
        /// The path must be non-blank, end in ".exe" in any letter case, and exist on disk. For
        /// example, "tools\phreeqci.EXE" passes only if that file exists.
        /// </summary>
        private bool IsPhreeqcIPathOk()
        {
            if (string.IsNullOrWhiteSpace(UserSettings.Default.PHREEQCIPath))
            {
                return false;
            }
            if (!UserSettings.Default.PHREEQCIPath.EndsWith(".exe", StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }
            if (!File.Exists(UserSettings.Default.PHREEQCIPath))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Show the modeling form
        /// </summary>
        private void ShowModelingForm()
        {
            try
            {
                // The form opens only when the simulation tree validates.
                if (!m_simulationTree.Validate())
                {
                    return;
                }

                // The same SimulationTreeManager fills both constructor arguments.
                using (SimulationForm form = new SimulationForm(m_simulationTree, m_simulationTree))
                {
                    form.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Launches the PHREEQCI.exe program
        /// </summary>
        private void LaunchPHREEQCI()
        {
            try
            {
                // Stops before the dialog when the executable path or the default database is
                // still invalid after the user was sent to the settings.
                if (!ValidatePHREEQCI())
                {
                    return;
                }
                List<ISample> samples = null;
                ThermodynamicDatabase database = null;
                // These defaults are overwritten from the form's InputPath once the user confirms
                // with OK.
                string directory = Path.Combine(FilesAndFolders.TemporaryFolderPath, "PHREEQCI");
                string fileName = "simulation.tmp";
                using (AdvancedSimulationForm form = new AdvancedSimulationForm())
                {
                    if (form.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    // Samples, database and input path are copied out while the form still exists,
                    // before the using block disposes it.
                    samples = form.GetSamples();
                    database = form.Database;
                    directory = Path.GetDirectoryName(form.InputPath);
                    fileName = Path.GetFileName(form.InputPath);
                }

                // Creates the input directory when it does not exist yet, before the simulation
                // file is written there.
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // The simulation is built with PHREEQCPath, while the launch below uses the
                // separate PHREEQCIPath setting. All samples go into one step as separate
                // solutions.
                PHREEQCSimulation simulation = new PHREEQCSimulation(database, UserSettings.Default.PHREEQCPath, directory, fileName);
                SimulationStep solutionStep = simulation.AddStep();

                foreach (ISample sample in samples)
                {
                    solutionStep.AddSolution(sample);
                }

                // The input file must exist before the external program is started with it as its
                // argument.
                simulation.WriteFile();

                // The usage report records the action with the number of samples as text. For
                // example, 12 samples send "12".
                AnonymousUsageAPI.SendUserAction(Module.PHREEQCi, "Open", new Dictionary<string, string>()
                {
                    {"SampleCount", $"{samples.Count}" }
                });

                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.WorkingDirectory = directory;
                startInfo.FileName = UserSettings.Default.PHREEQCIPath;
                // The input path is wrapped in quotes so that a path containing spaces reaches the
                // program as one argument.
                startInfo.Arguments = "\"" + simulation.InputFile + "\"";
                Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public void ProgramSettingsLaunchingHandler(object sender, SettingsLaunchingEventArgs e)
        {
            try
            {
                // Adds the module's two program-level settings controls each time the program
                // settings are about to open.
                e.SettingsHost.AddSettingsControl(new SampleSetSettings());
                e.SettingsHost.AddSettingsControl(new ProgramModelingSettings());
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
