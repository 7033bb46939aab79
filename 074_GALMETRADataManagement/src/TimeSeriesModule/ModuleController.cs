/*
 * Adds a time-series plot module to the host shell. Run registers a module button and a hidden
 * menu entry, then creates a hidden project-tree root node with this controller as its host and
 * listener. A project opens the branch only when classic modules are supported and it already
 * holds at least one plot. In that case OnProjectOpening shows the UI, gets a folder manager,
 * builds the shared context menu, fills the tree and starts ClassicInterface; OnProjectClosed
 * hides and clears all of it again. Tree selection callbacks store the current plot or folder in
 * fields, and the context-menu handlers act on those fields. RefreshTreeViewTimeSeries rebuilds
 * the whole branch after each change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Infrastructure.Library.Utility;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.TimeSeriesModule.Data;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace GALMETRA.DataManagement.TimeSeriesModule
{
    /// <summary>
    /// One instance answers the tree callbacks for plot items, for folder items and for the root
    /// node it hosts, so all selection state for this branch lives here.
    /// </summary>
    public class ModuleController : WorkItemController
        , IProjectTreeListener<IPlotDesign>
        , IProjectTreeListener<IFolder>
        , IProjectTreeRootNodeHost
    {
        #region Implementation
        /// <summary>
        /// Stays null until OnProjectOpening finds plots; the folder handlers, DeleteFolder and
        /// RenameProjectTreeItem(IFolder) dereference it, so they rely on the context menu existing
        /// only after that point.
        /// </summary>
        private IFolderManager m_folderManager = null;
        /// <summary>
        /// The context-menu items below are created in CreatePlotContextMenu and stay null until
        /// then; EnableDisableMenus dereferences them, so a selection callback before a project
        /// with plots has opened would throw.
        /// </summary>
        private ToolStripMenuItem m_newFolderToolStripMenuItem;
        private ToolStripMenuItem m_renameFolderToolStripMenuItem;
        private ToolStripMenuItem m_deleteFolderToolStripMenuItem;
        /// <summary>
        /// Button returned by the shell for the module identity; project events show, hide and
        /// enable it.
        /// </summary>
        private ToolStripButton m_timeSeriesToolStripButton;
        /// <summary>
        /// Module menu entry; it starts hidden and is shown only by OnProjectOpening when plots
        /// exist.
        /// </summary>
        private ToolStripMenuItem m_timeSeriesMenuItem;
        private ToolStripMenuItem m_newToolStripMenuItem;
        private ToolStripMenuItem m_renameToolStripMenuItem;
        private ToolStripMenuItem m_openToolStripMenuItem;
        private ToolStripMenuItem m_deleteToolStripMenuItem;
        private ToolStripMenuItem m_plotTemplatesToolStripMenuItem;
        private ToolStripMenuItem m_plotRefreshToolStripMenuItem;
        private ToolStripMenuItem m_collapseToolStripMenuItem;
        private ToolStripMenuItem m_expandToolStripMenuItem;
        /// <summary>
        /// Key under which Initialize registers the small icon; the root node and every plot item
        /// use the same key.
        /// </summary>
        private readonly String m_timeSeriesImageKey = "TimeSeriesImage";
        private readonly bool m_newValueOk = true;
        /// <summary>
        /// Plot last selected or activated in the tree, or picked in the open dialog; the open,
        /// rename and delete handlers act on it. Folder selection, plot deletion and project close
        /// set it to null.
        /// </summary>
        private IPlotDesign m_currentTimeSeries = null;
        private IProjectTreeFolder<IPlotDesign> m_projectTreeRoot;
        /// <summary>
        /// Folder last selected; null stands for the root, and New folder creates under whatever
        /// this holds.
        /// </summary>
        private IFolder m_currentFolder = null;
        /// <summary>
        /// A single menu shared by plot and folder nodes; only the visibility of its items changes
        /// with the selection.
        /// </summary>
        private ContextMenuStrip m_projectTreeMenu = new ContextMenuStrip();

        /// <summary>
        /// Kind of node selected, which EnableDisableMenus maps to the set of visible menu items.
        /// </summary>
        public enum SelectedItem
        {
            Root,
            TimeSeries,
            Folder
        }

        public override void Run()
        {
            // CreateModuleInfo creates the button and ExtendMenu the menu item that the project
            // events later toggle; Initialize creates the tree root that the callbacks use.
            this.CreateModuleInfo();
            this.ExtendMenu();
            this.Initialize();
        }

        private void CreateModuleInfo()
        {
            ModuleIdentity mi = new ModuleIdentity()
            {
                Name = Properties.Resources.TimeSeriesTitle,
                Icon = Properties.Resources.timeseries_48,
                AllowOnStartup = false,
                AllowOnToolStrip = true,
                Id = "TimeSeries"
            };
            // The module tab runs the same create-or-open dialog as the menu entry, with null
            // event arguments.
            mi.ShowTab = () => { LaunchTimeSeries(this, null); };
            mi.Register();
            this.m_timeSeriesToolStripButton = CoreServices.Shell.AddModuleButton(mi);
            this.m_timeSeriesToolStripButton.Visible = true;
        }

        private void Initialize()
        {
            // The image has to be registered before the node that refers to it by key is created.
            CoreServices.Project.AddProjectTreeImage(Properties.Resources.timeseries_16, m_timeSeriesImageKey);
            // The three this arguments route the tree callbacks back to this controller. The root
            // stays hidden until a project with plots opens.
            m_projectTreeRoot = CoreServices.Project.CreateProjectTreeNode<IPlotDesign>(ProjectManager.Properties.Resources.PlotsNode, m_timeSeriesImageKey, this, this, this, null);
            m_projectTreeRoot.Hide();
        }

        private void ExtendMenu()
        {
            m_timeSeriesMenuItem = new ToolStripMenuItem(Properties.Resources.MenuTextAndHint);
            m_timeSeriesMenuItem.Image = Properties.Resources.timeseries_16;
            // A click on the entry goes to LaunchTimeSeries, the same path as the module button.
            m_timeSeriesMenuItem.Click += new EventHandler(LaunchTimeSeries);
            m_timeSeriesMenuItem.Visible = false;

            CoreServices.Shell.AddModuleMenuItem(m_timeSeriesMenuItem);
        }

        #region Context Menu

        /// <summary>
        /// Builds every menu item, then replaces the shared menu's contents. It runs on each
        /// project open that has plots, so new items and handlers are created each time. The folder
        /// items come from the folder manager with this controller's handlers attached.
        /// </summary>
        public void CreatePlotContextMenu(IFolderManager folderManager)
        {
            m_newFolderToolStripMenuItem = folderManager.GetNewFoldersPopupItem(new System.EventHandler(this.NewFolderToolStripMenuItem_Click));
            m_renameFolderToolStripMenuItem = folderManager.GetRenameFoldersPopupItem(new System.EventHandler(this.RenameFolderToolStripMenuItem_Click));
            m_deleteFolderToolStripMenuItem = folderManager.GetDeleteFoldersPopupItem(new System.EventHandler(this.DeleteFolderToolStripMenuItem_Click));

            m_newToolStripMenuItem = new ToolStripMenuItem();
            this.m_newToolStripMenuItem.Text = Properties.Resources.ContextMenuNew;
            this.m_newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.m_newToolStripMenuItem.Click += new System.EventHandler(this.NewToolStripMenuItem_Click);

            m_openToolStripMenuItem = new ToolStripMenuItem();
            this.m_openToolStripMenuItem.Text = Properties.Resources.ContextMenuOpen;
            this.m_openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.m_openToolStripMenuItem.Click += new System.EventHandler(this.OpenToolStripMenuItem_Click);

            m_renameToolStripMenuItem = new ToolStripMenuItem();
            this.m_renameToolStripMenuItem.Text = Properties.Resources.ContextMenuRename;
            this.m_renameToolStripMenuItem.Name = "_renameToolStripMenuItem";
            this.m_renameToolStripMenuItem.Click += new System.EventHandler(this.RenameToolStripMenuItem_Click);

            m_deleteToolStripMenuItem = new ToolStripMenuItem();
            this.m_deleteToolStripMenuItem.Text = Properties.Resources.ContextMenuDelete;
            this.m_deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.m_deleteToolStripMenuItem.Click += new System.EventHandler(this.DeleteToolStripMenuItem_Click);

            m_plotTemplatesToolStripMenuItem = new ToolStripMenuItem();
            this.m_plotTemplatesToolStripMenuItem.Text = Properties.Resources.ContextMenuPlotTemplates;
            this.m_plotTemplatesToolStripMenuItem.Name = "plotTemplatesToolStripMenuItem";
            this.m_plotTemplatesToolStripMenuItem.Click += new System.EventHandler(this.PlotTemplatesToolStripMenuItem_Click);

            m_plotRefreshToolStripMenuItem = new ToolStripMenuItem();
            this.m_plotRefreshToolStripMenuItem.Text = Properties.Resources.ContextMenuRefresh;
            this.m_plotRefreshToolStripMenuItem.Name = "plotRefreshToolStripMenuItem";
            this.m_plotRefreshToolStripMenuItem.Click += new System.EventHandler(this.PlotRefreshToolStripMenuItem_Click);

            m_collapseToolStripMenuItem = new ToolStripMenuItem();
            this.m_collapseToolStripMenuItem.Text = Properties.Resources.ContextMenuCollapse;
            this.m_collapseToolStripMenuItem.Name = "collapseToolStripMenuItem";
            this.m_collapseToolStripMenuItem.Click += new System.EventHandler(this.CollapseToolStripMenuItem_Click);

            m_expandToolStripMenuItem = new ToolStripMenuItem();
            this.m_expandToolStripMenuItem.Text = Properties.Resources.ContextMenuExpand;
            this.m_expandToolStripMenuItem.Name = "expandToolStripMenuItem";
            this.m_expandToolStripMenuItem.Click += new System.EventHandler(this.ExpandToolStripMenuItem_Click);

            // Clearing first stops a second project open from adding a second set of items next to
            // the first.
            m_projectTreeMenu.Items.Clear();
            // The order gives plot commands, a separator, folder commands, a separator, then
            // refresh, expand and collapse.
            m_projectTreeMenu.Items.AddRange(new ToolStripItem[]
            {
                    m_newToolStripMenuItem,
                    m_openToolStripMenuItem,
                    m_renameToolStripMenuItem,
                    m_deleteToolStripMenuItem,
                    m_plotTemplatesToolStripMenuItem,
                    new System.Windows.Forms.ToolStripSeparator(),
                    m_newFolderToolStripMenuItem,
                    m_renameFolderToolStripMenuItem,
                    m_deleteFolderToolStripMenuItem,
                    new System.Windows.Forms.ToolStripSeparator(),
                    m_plotRefreshToolStripMenuItem,
                    m_expandToolStripMenuItem,
                    m_collapseToolStripMenuItem
            });
        }

        private void RenameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // RenamePlot already catches and reports its own exceptions.
                RenameProjectTreeItem(m_currentTimeSeries);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.msgErrorErrorWhenRename);
            }
        }

        private void ExpandToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Expand and Collapse act on the whole root node, whatever is selected.
                m_projectTreeRoot.Expand();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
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
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void PlotTemplatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The templates dialog is shown modally, and the tree is not refreshed when it
                // closes.
                Views.PlotTemplatesForm plotTemplatesfrm = new Views.PlotTemplatesForm();
                plotTemplatesfrm.ShowDialog();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void DeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // No try/catch is needed here because DeleteProjectTreeItem catches and reports errors
            // itself.
            DeleteProjectTreeItem(m_currentTimeSeries);
        }

        private void OpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            String plotName = "";
            try
            {
                // The name is read first so the error message can include it. OpenPlot returns
                // quietly on null and only logs its own exceptions.
                plotName = GetCurrentPlotName();

                OpenPlot(m_currentTimeSeries);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, String.Format(Properties.Resources.MsgErrorOpen, plotName));
            }
        }

        private void NewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                using (InputBox frm = new InputBox(CoreServices.Help))
                {
                    // Every existing plot name is given to the input box as restricted, so it can
                    // refuse a duplicate before anything is created.
                    List<string> RestrictedValues = new List<string>();
                    List<IPlotDesign> plotTemplates = TimeSeriesService.GetPlots();
                    foreach (IPlotDesign plot in plotTemplates)
                        RestrictedValues.Add(plot.Name);
                    //
                    frm.Text = Properties.Resources.inputBoxDescriptionText;
                    frm.DescriptionText = Properties.Resources.inputBoxDescriptionText;
                    frm.ValueRequiredErrorMessage = Properties.Resources.errMsgNameCannotBeEmpty;
                    frm.RestrictedValuesErrorMessage = Properties.Resources.errMsgNameAlreadyExists;
                    frm.RestrictedValues = RestrictedValues;
                    frm.HelpTopicName = "time_series.htm";
                    frm.TextMaxLength = 50;
                    // Cancelling leaves everything unchanged and skips the refresh.
                    if (frm.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        return;
                    // The value is passed as entered; the create-or-open path trims its value
                    // before creating.
                    CreateNewPlotTemplate(frm.Value);
                    RefreshTreeViewTimeSeries();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.MsgErrorCreate);
            }
        }

        private void DeleteFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Errors here are shown as the full exception text, not logged with a resource
                // message.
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
                // The folder manager creates the folder under m_currentFolder, which is the root
                // when null; a null result ends here without refreshing.
                IFolder folder = m_folderManager.CreateFolder(m_currentFolder);

                if (folder == null)
                    return;

                // The tree is rebuilt before the lookup because the new folder's node exists only
                // after the refresh.
                RefreshTreeViewTimeSeries();

                // Storing the new folder as current makes later New folder or New commands target
                // it.
                m_currentFolder = folder;
                // A folder without an Id cannot be looked up in the tree, so only the root is
                // expanded.
                if (m_currentFolder?.Id != null)
                {
                    IProjectTreeFolder<IPlotDesign> subFolder = m_projectTreeRoot.GetSubFolder(m_currentFolder.Id);

                    if (subFolder != null)
                    {
                        subFolder.Expand();
                        subFolder.Select();
                    }
                }
                else
                    m_projectTreeRoot.Expand();
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.ToString());
            }
        }

        private void PlotRefreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // RefreshTreeViewTimeSeries has its own catch, so this outer one rarely fires.
                RefreshTreeViewTimeSeries();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.msgErrorFaildToRefresh);
            }
        }

        /// <summary>
        /// Shows the input box filled with the old name. Every other plot name is restricted, which
        /// lets the plot keep its own name while refusing another plot's.
        /// </summary>
        private void RenamePlot(IPlotDesign item)
        {
            try
            {
                using (InputBox frm = new InputBox(CoreServices.Help))
                {
                    List<string> RestrictedValues = new List<string>();
                    List<IPlotDesign> plotTemplates = TimeSeriesService.GetPlots();
                    foreach (IPlotDesign plot in plotTemplates)
                        if (!plot.Name.Equals(item.Name))
                            RestrictedValues.Add(plot.Name);

                    frm.Text = Properties.Resources.inputBoxTitleForRename;
                    frm.DescriptionText = Properties.Resources.inputBoxDescriptionText;
                    frm.ValueRequiredErrorMessage = Properties.Resources.errMsgNameCannotBeEmpty;
                    frm.RestrictedValuesErrorMessage = Properties.Resources.errMsgNameAlreadyExists;
                    frm.RestrictedValues = RestrictedValues;
                    frm.HelpTopicName = "time_series.htm";
                    var oldName = item.Name;
                    frm.Value = oldName;
                    frm.TextMaxLength = 50;
                    if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Blank or whitespace-only input is ignored, and an unchanged name returns
                        // before any service call.
                        if (frm.Value.Trim() != "")
                        {
                            if (frm.Value == oldName)
                                return;
                            // The rename is keyed by name; the whole tree is then rebuilt and the
                            // root expanded.
                            TimeSeriesService.RenamePlot(oldName, frm.Value);
                            RefreshTreeViewTimeSeries();
                            m_projectTreeRoot.Expand();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reading item.Name is guarded because the failure may come from item itself. For
                // example, a null item throws in the restricted-names loop and again here, so the
                // fallback text is used.
                var plotName = "";
                try
                {
                    plotName = item.Name;
                }
                catch
                {
                    plotName = "--> Unble to read original time series plot name!";
                }

                Messaging.LogAndShowErrorMessage(ex, String.Format(Properties.Resources.msgErrorErrorWhenRename, plotName));
            }
        }

        /// <summary>
        /// Validation delegate for the create-or-open dialog. It trims the value, then checks in
        /// this order: empty, contains a single quote, already known to the service; the first
        /// failure sets errorMessage. For example, "  a'b " trims to a'b and fails the quote check
        /// before any service call. A null value throws at Trim.
        /// </summary>
        private bool ValidateName(string value, out string errorMessage)
        {
            bool ret = false;
            String val = value.Trim();
            errorMessage = "";

            if (String.IsNullOrWhiteSpace(val))
                errorMessage = Properties.Resources.errMsgNameCannotBeEmpty;
            else if (val.Contains("'"))
                errorMessage = Properties.Resources.PlotNameContainsInvalidCharacters;
            else if (TimeSeriesService.PlotsNameAlreadyExists(val))
                errorMessage = String.Format(Properties.Resources.errMsgNameAlreadyExists, val);
            else
                ret = true;

            return ret;
        }

        /// <summary>
        /// Rebuilds the branch from scratch. It clears the root, adds this module's folders, then
        /// puts each plot into its folder node. A plot goes to the root when it has no folder id or
        /// when its folder is not in the tree; for example, a plot with FolderId 7 whose folder was
        /// not returned lands at the root.
        /// </summary>
        private void RefreshTreeViewTimeSeries()
        {
            try
            {
                List<int> expandedFolders = new List<int>();

                m_projectTreeRoot.Clear();

                var folderList = BaseServices.Folders.GetFolderList((int)ModuleId.TimeSeries);
                // Folders must be populated before plots are added, otherwise GetSubFolder finds
                // nothing and every plot falls back to the root.
                m_projectTreeRoot.PopulateFolders(folderList);

                List<IPlotDesign> plots = TimeSeriesService.GetPlots();
                foreach (IPlotDesign plot in plots)
                {
                    if (plot.FolderId.HasValue)
                    {
                        IProjectTreeFolder<IPlotDesign> subFolder = m_projectTreeRoot.GetSubFolder(plot.FolderId.Value);

                        if (subFolder != null)
                            subFolder.AddItem(plot.Name, plot, m_timeSeriesImageKey);
                        else
                            m_projectTreeRoot.AddItem(plot.Name, plot, m_timeSeriesImageKey);
                    }
                    else
                        m_projectTreeRoot.AddItem(plot.Name, plot, m_timeSeriesImageKey);
                }

                m_projectTreeRoot.RestoreExpandedState(expandedFolders);
            }
            catch (Exception ex)
            {
                // Errors are shown, not rethrown, so callers go on with their next step;
                // RenamePlot, for example, still expands the root.
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.msgErrorFaildToRefresh);
            }
        }

        /// <summary>
        /// New, New folder, Refresh, Expand and Collapse are always shown. Rename, Open, Delete and
        /// Templates appear only for a plot, and the folder rename and delete items only for a
        /// folder, so Root shows just the always-on items.
        /// </summary>
        private void EnableDisableMenus(SelectedItem item)
        {
            m_newFolderToolStripMenuItem.Visible = true;
            m_renameFolderToolStripMenuItem.Visible = (item == SelectedItem.Folder);
            m_deleteFolderToolStripMenuItem.Visible = (item == SelectedItem.Folder);

            m_newToolStripMenuItem.Visible = true;
            m_renameToolStripMenuItem.Visible = (item == SelectedItem.TimeSeries);
            m_openToolStripMenuItem.Visible = (item == SelectedItem.TimeSeries);
            m_deleteToolStripMenuItem.Visible = (item == SelectedItem.TimeSeries);
            m_plotTemplatesToolStripMenuItem.Visible = (item == SelectedItem.TimeSeries);

            m_plotRefreshToolStripMenuItem.Visible = true;
            m_collapseToolStripMenuItem.Visible = true;
            m_expandToolStripMenuItem.Visible = true;
        }

        #endregion

        /// <summary>
        /// Null means nothing is selected and returns before any usage event. Otherwise it shows
        /// the phase-out notice, checks for .NET 3.5 and passes the plot name to ClassicInterface.
        /// "Opened" is sent only after the check passes, while the finally sends "Closed" even when
        /// the check fails or opening throws.
        /// </summary>
        private void OpenPlot(IPlotDesign plot)
        {
            if (plot == null)
                return;

            try
            {
                ShowTimeSeriesPhaseOutWarning();
                if (!CheckForDotNet())
                    return;

                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.TimeSeries, "Open existing - Opened");

                // Open Plot
                ClassicInterface.open_plot(plot.Name);
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, so the callers' catch blocks with user messages are
                // not reached from here.
                Logger.LogException(ex);
            }
            finally
            {
                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.TimeSeries, "Open existing - Closed");
            }
        }

        /// <summary>
        /// The notice shows only while the setting is on. The checkbox result is written back and
        /// saved after each showing, so ticking it stops the notice on later opens and creates.
        /// </summary>
        private static void ShowTimeSeriesPhaseOutWarning()
        {
            if (TimeSeries.Default.ShowTimeSeriesDepricationMessage)
            {
                using (CustomMessageBox messageBox = new CustomMessageBox(
                    Properties.Resources.TimeSeriesPhaseOutMessage,
                    CustomMessageBox.LinkType.VisitUrl,
                    Properties.Resources.ModuleName,
                    MessageBoxIcon.Asterisk))
                {
                    messageBox.CheckBoxMessage = Properties.Resources.DontShowThisMessageAgain;
                    messageBox.SetHelp(CoreServices.Help, "print-to-office-templates.htm");
                    messageBox.ShowDialog();
                    TimeSeries.Default.ShowTimeSeriesDepricationMessage = !messageBox.CheckBoxChecked;
                    TimeSeries.Default.Save();
                }
            }
        }

        /// <summary>
        /// Follows the same notice, check and usage-event pattern as OpenPlot, using the "Open New"
        /// events. Callers refresh the tree afterwards even when the .NET check stopped the
        /// creation.
        /// </summary>
        private void CreateNewPlotTemplate(String newPlotName)
        {
            try
            {
                ShowTimeSeriesPhaseOutWarning();
                if (!CheckForDotNet())
                    return;

                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.TimeSeries, "Open New - Opened");

                // Create new template
                ClassicInterface.new_plot_advanced(newPlotName);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            finally
            {
                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.TimeSeries, "Open New - Closed");
            }
        }

        /// <summary>
        /// Offers existing plot names for opening and a new name for creating, with ValidateName
        /// checking the new name. Open looks up the chosen name case-insensitively in the full plot
        /// list and stores the match as current; no match gives null, which OpenPlot ignores.
        /// Create trims the name, creates the plot and refreshes the tree.
        /// </summary>
        private void CreateOrOpenPlot()
        {
            String[] itemsSource = TimeSeriesService.GetPlotNames().ToArray();

            // The form is built outside the try so the finally can dispose it; an exception while
            // fetching names or building the form goes to LaunchTimeSeries.
            CreateOrOpenInputBox form = new CreateOrOpenInputBox(itemsSource);
            form.ValidationDelegate = new CreateOrOpenInputBox.Validation(ValidateName);

            try
            {
                form.FormTitle = Properties.Resources.CreateOrOpenFormTitle;
                form.HelpTopicName = "time_series.htm";
                form.RadioButtonCreateText = Properties.Resources.CreateOrOpenFormCreateText;
                form.RadioButtonOpenText = Properties.Resources.CreateOrOpenFormOpenText;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    if (form.UserChooseOpen)
                    {
                        // Get full object database object
                        List<IPlotDesign> plots = TimeSeriesService.GetPlots();
                        m_currentTimeSeries = plots.Where(oo => (oo.Name.Equals(form.OpenValue, StringComparison.OrdinalIgnoreCase))).FirstOrDefault();
                        OpenPlot(m_currentTimeSeries);
                    }
                    else
                    {
                        if (m_newValueOk)
                        {
                            CreateNewPlotTemplate(form.CreateValue.Trim());
                            RefreshTreeViewTimeSeries();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// A blank current name, meaning nothing is selected, does nothing. Otherwise, after a Yes,
        /// it deletes the plot by name, clears the selection and rebuilds the tree.
        /// </summary>
        private void DeletePlot()
        {
            String plotName = GetCurrentPlotName();
            if (plotName.Trim() != string.Empty)
            {
                if (Messaging.ShowYesNoMessage(String.Format(Properties.Resources.DeleteConfirm, plotName), false) == DialogResult.Yes)
                {
                    TimeSeriesService.DeletePlot(plotName);
                    m_currentTimeSeries = null;
                    RefreshTreeViewTimeSeries();
                }
            }
        }

        /// <summary>
        /// Returns an empty string instead of null so callers can format messages and call Trim
        /// without checking.
        /// </summary>
        private string GetCurrentPlotName()
        {
            if (m_currentTimeSeries == null)
                return "";

            return m_currentTimeSeries.Name;
        }

        /// <summary>
        /// Callback handed to the folder manager. It recursively deletes every plot in the folder
        /// and its sub-folders, then the folder record, so children go before parents. The folder
        /// id must have a node in the current tree, or the lookup result is null and the loop
        /// throws. The tree node lists are only read here. It returns true when it finishes, and
        /// failures come out as exceptions.
        /// </summary>
        private bool DeleteFolderItems(int folderId)
        {
            IProjectTreeFolder<IPlotDesign> folder = m_projectTreeRoot.GetSubFolder(folderId);
            for (int il = folder.Items.Count - 1; il >= 0; il--)
            {
                IProjectTreeItem<IPlotDesign> plot = folder.Items[il];
                TimeSeriesService.DeletePlot(plot.Item.Name);
            }

            for (int fo = folder.Folders.Count - 1; fo >= 0; fo--)
            {
                IProjectTreeFolder<IPlotDesign> subFolder = folder.Folders[fo];
                DeleteFolderItems(subFolder.Item.Id);
            }

            BaseServices.Folders.DeleteFolder(folder.Item, (int)ModuleId.TimeSeries);
            return true;
        }

        private void DeleteFolder(IFolder folder)
        {
            try
            {
                if (folder == null)
                    return;

                IProjectTreeFolder<IPlotDesign> projectTreeNode = m_projectTreeRoot.GetSubFolder(folder.Id);
                if (projectTreeNode == null)
                    return;

                // The folder manager receives the direct child count, plots plus sub-folders; for
                // example, 3 plots and 1 sub-folder give 4.
                bool status = m_folderManager.DeleteFolder(folder, projectTreeNode.Items.Count + projectTreeNode.Folders.Count);

                if (status)
                {
                    // IFolder is an interface, so == compares references; another instance
                    // describing the same folder leaves m_currentFolder set.
                    if (m_currentFolder == folder)
                        m_currentFolder = null;

                    RefreshTreeViewTimeSeries();
                    projectTreeNode.Expand();
                }
            }
            catch (Exception ex)
            {
                // folder is non-null here because the null case returns before anything can throw.
                Messaging.LogAndShowErrorMessage(ex, String.Format(Properties.Resources.UnableToDeleteFolder, folder.Name));
            }

        }

        /// <summary>
        /// Runs on the UI thread for the broker's ProjectTreeReload topic. The string payload is
        /// ignored and the refresh handler runs with null arguments.
        /// </summary>
        [EventSubscription("ProjectTreeReload", ThreadOption.UserInterface)]
        public void UpdateTreeViewNode(object sender, EventArgs<string> e)
        {
            this.PlotRefreshToolStripMenuItem_Click(sender, null);
        }

        /// <summary>
        /// The project tree reloads its root nodes through their hosts: the same refresh as a
        /// reload request.
        /// </summary>
        public void RebuildTreeNode()
        {
            UpdateTreeViewNode(this, null);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The branch appears only when classic modules are supported and the project already has
        /// at least one plot; otherwise the button, menu item and root are hidden. The order
        /// matters: the folder manager comes first because the menu's folder items come from it,
        /// the menu before the tree is shown and filled, and ClassicInterface starts last.
        /// </summary>
        protected override void OnProjectOpening()
        {
            try
            {
                if (CoreServices.Data.ClassicModulesSupported && TimeSeriesService.GetPlots().Count > 0)
                {
                    CoreServices.Shell.SetStatusText(Properties.Resources.LoadingModule);

                    this.m_timeSeriesMenuItem.Visible = true;
                    this.m_timeSeriesMenuItem.Enabled = true;
                    this.m_timeSeriesToolStripButton.Visible = true;
                    this.m_timeSeriesToolStripButton.Enabled = true;

                    // DeleteFolderItems is given to the folder manager as its delete callback.
                    m_folderManager = CoreServices.Project.GetFolderManager(KnownTables.PlotDesign, ModuleId.TimeSeries, DeleteFolderItems);

                    CreatePlotContextMenu(m_folderManager);
                    m_projectTreeRoot.Show();

                    RefreshTreeViewTimeSeries();

                    ClassicInterface.start();
                    // ClassicInterface reopens the project by its id on the classic connection
                    // string.
                    ClassicInterface.project_reopen(CoreServices.Project.CurrentProject.Id, CoreServices.Data.ClassicConnectionString);
                }
                else
                {
                    this.m_timeSeriesMenuItem.Visible = false;
                    this.m_timeSeriesToolStripButton.Visible = false;
                    m_projectTreeRoot.Hide();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.msgErrorOpenProject);
            }
            finally
            {
                // The status text is reset on every path, including the branch that hides the
                // module.
                CoreServices.Shell.ResetStatusText();
            }
        }

        protected override void OnProjectOpened()
        {
            try
            {
                // A failure here is reported, but the project stays open.
                TimeSeriesService.FixTimeSeriesDatabase();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.UnableToUpdatePlottypeTable);
            }
        }

        /// <summary>
        /// Hides and empties the branch and clears both selections so no handler acts on the closed
        /// project, then closes ClassicInterface. Any failure skips the remaining steps.
        /// </summary>
        protected override void OnProjectClosed()
        {
            try
            {
                this.m_timeSeriesMenuItem.Visible = false;
                this.m_timeSeriesToolStripButton.Visible = false;

                m_projectTreeRoot.Hide();
                m_projectTreeRoot.Clear();

                m_currentFolder = null;
                m_currentTimeSeries = null;

                ClassicInterface.project_close();
                ClassicInterface.close();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Shared by the menu item and the module tab; sender and event args are not used.
        /// </summary>
        private void LaunchTimeSeries(object sender, EventArgs e)
        {
            try
            {
                CreateOrOpenPlot();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Looks for a sub-key named exactly "v3.5" under the .NET setup key in the local machine
        /// registry, and returns true if it is there. Otherwise it asks the user and, on Yes, runs
        /// PowerShell through the runas verb, which asks for elevation, to enable the NetFx3
        /// Windows feature. It waits for that process and returns true whatever its exit code.
        /// Declining, or a failed start such as a refused elevation prompt, returns false.
        /// </summary>
        private bool CheckForDotNet()
        {
            Microsoft.Win32.RegistryKey SubKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP");
            String[] subKeyNames = SubKey.GetSubKeyNames();
            foreach (String s in subKeyNames)
            {
                if (s.Equals("v3.5"))
                    return true;
            }

            if (Messaging.ShowYesNoMessage(Properties.Resources.MissingDotNet3, false) != DialogResult.Yes)
                return false;

            System.Diagnostics.Process process = new System.Diagnostics.Process();
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
            startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
            startInfo.FileName = "powershell.exe";
            startInfo.Arguments = "/c Enable-WindowsOptionalFeature –FeatureName NetFx3 –Online";
            startInfo.Verb = "runas";
            process.StartInfo = startInfo;
            try
            {
                process.Start();
                process.WaitForExit();
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return false;
            }
        }
        #endregion

        #region IProjectTreeListener<IPlotDesign> Members

        public void ProjectTreeItemActivated(IPlotDesign item)
        {
            // Activation both records the plot as current and opens it.
            m_currentTimeSeries = item;
            OpenPlot(item);
        }

        public void ProjectTreeItemSelected(IPlotDesign item)
        {
            // Selecting a plot clears the folder selection, so New folder then creates at the
            // root.
            m_currentTimeSeries = item;
            m_currentFolder = null;
            EnableDisableMenus(SelectedItem.TimeSeries);
        }

        public void DeleteProjectTreeItem(IPlotDesign item)
        {
            String plotName = "";
            try
            {
                plotName = GetCurrentPlotName();
                // DeletePlot works on m_currentTimeSeries, which the selection callback sets
                // before the menu opens.
                DeletePlot();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, String.Format(Properties.Resources.msgDeleteErr, plotName));
            }
        }

        public void RenameProjectTreeItem(IPlotDesign item)
        {
            // RenamePlot catches its own errors, so this call never throws to the tree.
            RenamePlot(item);
        }

        public void DeleteProjectTreeItem(IFolder item)
        {
            if (item == null)
                return;

            // A null item is ignored, and DeleteFolder reports its own errors.
            DeleteFolder(item);

        }

        public void RenameProjectTreeItem(IFolder item)
        {
            if (item == null)
                return;

            // The tree is rebuilt only when the folder manager reports a successful rename.
            if (m_folderManager.RenameFolder(item))
                RefreshTreeViewTimeSeries();
        }

        public ContextMenuStrip GetProjectTreeItemContextMenu(IPlotDesign item)
        {
            // Plot and folder nodes get the same menu; EnableDisableMenus has already set which
            // items show.
            return m_projectTreeMenu;
        }

        public void MoveItemToFolder(IPlotDesign item, IFolder folder)
        {
            // Moves the plot record by id in the plot-design table; the tree is not refreshed
            // here.
            BaseServices.Folders.MoveItemIntoFolder(KnownTables.PlotDesign, item.Id, folder);
        }
        #endregion

        #region IProjectTreeListener<IFolder> Members

        public void ProjectTreeItemActivated(IFolder item)
        {
            // Activation only records the folder; it leaves the menus and the plot selection
            // unchanged.
            m_currentFolder = item;
        }

        public void ProjectTreeItemSelected(IFolder item)
        {
            m_currentFolder = item;
            m_currentTimeSeries = null;

            // A null folder means the root node was selected.
            if (item == null)
                EnableDisableMenus(SelectedItem.Root);
            else
                EnableDisableMenus(SelectedItem.Folder);
        }

        public ContextMenuStrip GetProjectTreeItemContextMenu(IFolder item)
        {
            return m_projectTreeMenu;
        }

        public void MoveItemToFolder(IFolder item, IFolder folder)
        {
            BaseServices.Folders.MoveFolderToFolder(item, folder);
            // After the service move, the in-memory folder's parent id is set to match; a null
            // target sets it to null.
            item.ParentFolderId = folder?.Id;
        }
        #endregion
    }
}
