/*
 * Connects the plot feature to the host shell. Load registers a module button, adds a Plot menu
 * and creates a hidden project-tree root node that lists plot collections grouped into folders.
 * The project-open and project-close overrides enable or disable those entries and show or hide
 * the node. The tree is rebuilt from the folder list and from PlotService whenever PlotService
 * reports a change, unless m_okToRefresh is cleared. Tree callbacks record the selection in
 * m_currentFolder, m_currentPlotCollection and m_selectedItem, and the context-menu handlers act
 * only on that recorded state. Before a query is deleted, the controller also reports plot
 * collections that read from that query.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Infrastructure.Interface.Interfaces;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.PlotModule.Data;
using GALMETRA.DataManagement.PlotModule.Views.ProjectSettings;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;

namespace GALMETRA.DataManagement.PlotModule
{
	/// <summary>
	/// Implements the tree listener interface once for plot collections and once for folders, so
	/// the selection, rename, delete and move handlers below exist as overloads that differ only by
	/// parameter type.
	/// </summary>
	public class ModuleController : ProjectListener, ISimpleModule, IProjectTreeListener<IFolder>, IProjectTreeListener<IPlotCollection>, IProjectSettingsListener, IProjectTreeRootNodeHost
	{
		private ToolStripButton m_plotViewButton;
		private ToolStripMenuItem m_plotMenuItem;
		private ToolStripMenuItem m_plotViewMenuItem;
		private ToolStripMenuItem m_symbolEditorMenuItem;
		private IFolderManager m_folderManager;
		private ToolStripMenuItem m_newFolderToolStripMenuItem;
		private ToolStripMenuItem m_newToolStripMenuItem;
		private ToolStripMenuItem m_saveAsToolStripMenuItem;
		private ToolStripMenuItem m_editToolStripMenuItem;
		private ToolStripMenuItem m_renameToolStripMenuItem;
		private ToolStripMenuItem m_renameFolderToolStripMenuItem;
		private ToolStripMenuItem m_deleteToolStripMenuItem;
		private ToolStripMenuItem m_deleteFolderToolStripMenuItem;
		private ToolStripMenuItem m_refreshToolStripMenuItem;
		private ToolStripMenuItem m_collapseToolStripMenuItem;
		private ToolStripMenuItem m_expandToolStripMenuItem;
		private ToolStripSeparator m_separator1ToolStripMenuItem;
		private ToolStripSeparator m_separator2ToolStripMenuItem;
		/// <summary>
		/// Created in Initialize and null before Load runs; every tree operation below dereferences
		/// it, so none may run earlier.
		/// </summary>
		private IProjectTreeFolder<IPlotCollection> m_plotTreeRoot;
		/// <summary>
		/// Holds a folder only while a folder node is selected. Selecting a plot collection or the
		/// root sets it to null, and new plots and new folders are created against it.
		/// </summary>
		private IFolder m_currentFolder;
		private IPlotCollection m_currentPlotCollection;
		/// <summary>
		/// Records the kind of node last selected. The delete, rename and save-as paths check it,
		/// so they do nothing unless the matching kind is selected.
		/// </summary>
		private SelectedItem m_selectedItem;
		/// <summary>
		/// Cleared by DeleteFolder while the folder manager works, so PlotCollectionChanged events
		/// raised during that time do not rebuild the tree.
		/// </summary>
		private bool m_okToRefresh = true;
		/// <summary>
		/// The same key is used to register the tree image and to add each collection node, so both
		/// must stay equal.
		/// </summary>
		private readonly string m_plotCollectionImageKey = "PlotCollectionImage";


	    /// <summary>
	    /// Root means no folder is selected, which ProjectTreeItemSelected(IFolder) sets when it
	    /// receives null.
	    /// </summary>
	    public enum SelectedItem
	    {
	        Root,
	        PlotCollection,
	        Folder
	    }

        #region ISimpleModule Members

	    /// <summary>
	    /// Order matters: CreateModuleInfo sets m_plotViewButton and ExtendMenu creates the menu
	    /// items, and EnableMenuItems dereferences both. Initialize creates the context-menu items
	    /// that EnableDisableMenus later sets.
	    /// </summary>
	    public void Load()
		{
			// Migrates stored user settings when the shell asks for it, before any setting is
			// read.
			if (ShellApplication.UpgradeUserSettings)
			{
				Properties.Settings.Default.Upgrade();
			}

			CreateModuleInfo();
			ExtendMenu();
			EnableMenuItems(false);
			Initialize();
		}

		private void CreateModuleInfo()
		{
			// ShowTab opens a new plot window through ShowNewPlotViewer, so the module button uses
			// the folder that is selected at that moment.
			var moduleInfo = new ModuleIdentity
			                 	{
			                 		Name = Properties.Resources.PlotViewTitle,
			                 		Icon = Properties.Resources.chart_line_32,
			                 		AllowOnStartup = false,
			                 		AllowOnToolStrip = true,
			                 		Id = "PlotViewer",
			                 		ShowTab = () => ShowNewPlotViewer()
			                 	};

			moduleInfo.Register();
			m_plotViewButton = CoreServices.Shell.AddModuleButton(moduleInfo);
		}

		private void ExtendMenu()
		{
		    
			m_plotMenuItem = new ToolStripMenuItem(Properties.Resources.PlotMenuTitle);
			m_plotMenuItem.Image = Properties.Resources.chart_line_16;

			m_plotViewMenuItem = new ToolStripMenuItem(Properties.Resources.NewPlotCollection);
		    m_plotViewMenuItem.Image = Properties.Resources.chart_line_16;
		    m_plotViewMenuItem.Click += PlotViewMenuButton_Click;

		    m_symbolEditorMenuItem = new ToolStripMenuItem(Properties.Resources.SymbolEditorTitle);
		    m_symbolEditorMenuItem.Image = Properties.Resources.symbol_16;

		    m_symbolEditorMenuItem.Click += OpenSymbolEditorHandler;

			m_plotMenuItem.DropDownItems.Add(m_plotViewMenuItem);
			// A text of "-" makes the drop-down create a separator between the two entries.
			m_plotMenuItem.DropDownItems.Add("-");
			m_plotMenuItem.DropDownItems.Add(m_symbolEditorMenuItem);


			CoreServices.Shell.AddMenuItem(m_plotMenuItem);
		}

		private void Initialize()
		{

            // The image must be registered before the node is created so the key passed to
            // CreateProjectTreeNode resolves.
            CoreServices.Project.AddProjectTreeImage( Properties.Resources.chart_line_16 , m_plotCollectionImageKey);
            m_plotTreeRoot = CoreServices.Project.CreateProjectTreeNode<IPlotCollection>(Properties.Resources.PlotCollections, m_plotCollectionImageKey, this, this, this, null);

			// The node stays hidden until OnProjectOpened shows it.
			m_plotTreeRoot.Hide();

			CreateContextMenu();
            // Every collection change rebuilds the whole tree, not just the affected node, unless
            // m_okToRefresh is false.
            PlotService.PlotCollectionChanged += (o, s) => { if (m_okToRefresh) RebuildTreeNode(); };

			CoreServices.Project.RegisterProjectSettings(this);

			CoreServices.QueryBuilder.BeforeQueryDeleted += QueryBuilder_BeforeQueryDeleted;
		}

		/// <summary>
		/// Loads each collection again by Id and scans its plots. The break stops at the first plot
		/// that uses the query, so each collection is reported once; a collection with two plots on
		/// that query still gives one dependency.
		/// </summary>
		private void QueryBuilder_BeforeQueryDeleted(QueryDeletingEventArgs e)
		{
			foreach (var plotCollectionIn in PlotService.GetPlotCollections())
			{
				var plotCollection = PlotService.GetPlotCollection(plotCollectionIn.Id);
				foreach (var plot in plotCollection.Plots)
				{
					if (plot.DataSettings.DataSource == PlotDataSource.Query && plot.DataSettings.QueryId == e.QueryToDelete.Id)
					{
						e.AddDependency(new PlotQueryDependency(plotCollection), "Plots");
						break;
					}
				}
			}
		}

		private void PlotViewMenuButton_Click(object sender, EventArgs e)
		{
			try
			{
				ShowNewPlotViewer();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// The root shows only new, new folder, refresh, expand, collapse and the separators. A
		/// folder adds rename folder and delete folder. A plot collection adds open, save as,
		/// rename and delete.
		/// </summary>
		private void EnableDisableMenus(SelectedItem item)
		{
			m_newFolderToolStripMenuItem.Visible = true;
			m_newToolStripMenuItem.Visible = true;
			m_saveAsToolStripMenuItem.Visible = item == SelectedItem.PlotCollection;
			m_editToolStripMenuItem.Visible = item == SelectedItem.PlotCollection;
			m_renameToolStripMenuItem.Visible = item == SelectedItem.PlotCollection;
			m_renameFolderToolStripMenuItem.Visible = item == SelectedItem.Folder;
			m_deleteToolStripMenuItem.Visible = item == SelectedItem.PlotCollection;
			m_deleteFolderToolStripMenuItem.Visible = item == SelectedItem.Folder;
			m_refreshToolStripMenuItem.Visible = true;
			m_collapseToolStripMenuItem.Visible = true;
			m_expandToolStripMenuItem.Visible = true;
			m_separator1ToolStripMenuItem.Visible = true;
			m_separator2ToolStripMenuItem.Visible = true;
		}


		/// <summary>
		/// m_currentFolder is null unless a folder node is selected.
		/// </summary>
		private void ShowNewPlotViewer()
		{
		    PlotService.OpenNewPlotWindow(m_currentFolder);
		}

		/// <summary>
		/// Called with false from Load and OnProjectClosed, and with true from OnProjectOpened, so
		/// both entries and the module button follow whether a project is open.
		/// </summary>
		private void EnableMenuItems(bool enable)
		{
			m_plotViewMenuItem.Enabled = enable;
			m_symbolEditorMenuItem.Enabled = enable;
			m_plotViewButton.Enabled = enable;
		}

		private void OpenSymbolEditorHandler(object sender, EventArgs e)
		{
			try
			{
			    PlotService.ShowSymbolEditor(null);
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		/// <summary>
		/// Rebuilds from scratch: captures which folders are expanded, clears the tree, adds the
		/// folders, then places each collection. The previous selection is found again by comparing
		/// Ids, because the tree holds new node objects after Clear.
		/// </summary>
		public void RebuildTreeNode()
		{
			CoreServices.Shell.SetStatusText(Properties.Resources.LoadingPlotsMessage);

			try
			{
				var currentPlotCollection = m_currentPlotCollection;
				IProjectTreeItem<IPlotCollection> finalNode = null;
				IProjectTreeItem<IPlotCollection> newPlotNode;
				// Must be read before Clear, which discards the expansion state.
				var expandedFolders = m_plotTreeRoot.GetExpandedFolderIds();
				m_plotTreeRoot.Clear();
				// Reset so no stale reference survives if the selected collection no longer
				// exists. If the collection is still there, it is found again below by its Id.
				m_currentPlotCollection = null;

				var folders = BaseServices.Folders.GetFolderList((int)ModuleId.Plot);
				m_plotTreeRoot.PopulateFolders(folders);

				foreach (var plotCollection in PlotService.GetPlotCollections())
				{
					// A collection whose FolderId is null, or names a folder that is not in the
					// tree, is added under the root instead.
					if (plotCollection.FolderId != null)
					{
						var folder = m_plotTreeRoot.GetSubFolder((int)plotCollection.FolderId);
						if (folder != null)
						{
							newPlotNode = folder.AddItem(plotCollection.Name, plotCollection, m_plotCollectionImageKey);
						}
						else
							newPlotNode = m_plotTreeRoot.AddItem(plotCollection.Name, plotCollection, m_plotCollectionImageKey);
					}
					else
						newPlotNode = m_plotTreeRoot.AddItem(plotCollection.Name, plotCollection, m_plotCollectionImageKey);

					// For example, if the collection with Id 7 was selected before the rebuild,
					// the new node that carries Id 7 is remembered and selected at the end.
					if (currentPlotCollection != null && plotCollection.Id == currentPlotCollection.Id)
					{
						finalNode = newPlotNode;
					}
				}

				// Runs after all folders and items are added, so the saved Ids can be matched
				// against existing folder nodes.
				m_plotTreeRoot.RestoreExpandedState(expandedFolders);

				if (finalNode != null)
					finalNode.Select();
			}
			finally
			{
				// The status text is reset even when the rebuild throws.
				CoreServices.Shell.ResetStatusText();
			}
		}

		/// <summary>
		/// Handed to the folder manager in OnProjectOpened as the callback that deletes a folder's
		/// contents. It deletes the folder's collections and closes their tabs by name, then
		/// recurses into its subfolders, and only then deletes the folder itself. Each loop counts
		/// down so the remaining indices stay valid if deleting removes entries from these lists.
		/// </summary>
		private bool DeleteFolderItems(int folderId)
		{
			var folder = m_plotTreeRoot.GetSubFolder(folderId);

			for (var i = folder.Items.Count - 1; i >= 0; i--)
			{
				var item = folder.Items[i];
				PlotService.DeletePlotCollection(item.Item);
                CoreServices.Shell.CloseTab(item.Item.Name);
			}

			for (var i = folder.Folders.Count - 1; i >= 0; i--)
			{
				var subfolder = folder.Folders[i];
				DeleteFolderItems(subfolder.Item.Id);
			}
			// Runs after the subfolder loop, so nested folders are deleted before their parent.
			BaseServices.Folders.DeleteFolder(folder.Item, (int)ModuleId.Plot);
			return true;
		}

		/// <summary>
		/// Wraps the folder manager's delete. Refreshes are suppressed during the call, so the tree
		/// nodes that DeleteFolderItems walks are not rebuilt under it, and the tree is rebuilt
		/// once afterwards.
		/// </summary>
		private void DeleteFolder(IFolder folder)
		{
			try
			{
				if (folder == null)
				{
					return;
				}

				var folderNode = m_plotTreeRoot.GetSubFolder(folder.Id);
				if (folderNode == null)
				{
					return;
				}

				m_okToRefresh = false;
				// The count passed is the folder's direct collections plus its direct subfolders;
				// for example, two collections and one subfolder give 3.
				var isDeleted = m_folderManager.DeleteFolder(folder, folderNode.Items.Count + folderNode.Folders.Count);
				m_okToRefresh = true;

				if (isDeleted)
				{
					if (folder == m_currentFolder)
					{
						m_currentFolder = null;
					}
					RebuildTreeNode();
					folderNode.Expand();
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex, string.Format(Properties.Resources.UnableToDeleteFolder, folder.Name));
			}
			finally
			{
				// Restores refreshing even if the delete throws, so later collection changes still
				// rebuild the tree.
				m_okToRefresh = true;
			}
		}

        /// <summary>
        /// The folder manager is created here for each opened project and is used by the folder
        /// create, rename and delete paths. The tree is rebuilt before the root node is shown.
        /// </summary>
        protected override void OnProjectOpened()
        {
            try
            {
                m_folderManager = CoreServices.Project.GetFolderManager(KnownTables.PlotCollection, ModuleId.Plot, DeleteFolderItems);
                EnableMenuItems(true);
                RebuildTreeNode();
                m_plotTreeRoot.Show();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                CoreServices.Shell.ResetStatusText();
            }
        }

        /// <summary>
        /// Closes the symbol editor and empties the hidden tree, so nothing from the closed project
        /// stays visible.
        /// </summary>
        protected override void OnProjectClosed()
        {
            try
            {
                EnableMenuItems(false);
                PlotService.CloseSymbolEditor();
                m_plotTreeRoot.Hide();
                m_plotTreeRoot.Clear();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

		/// <summary>
		/// The selection state is recorded before the collection is reloaded by Id and opened, so
		/// it stays set even if opening fails. An InvalidEditionException is logged and shown as an
		/// information message rather than an error.
		/// </summary>
		public void ProjectTreeItemActivated(IPlotCollection item)
		{
			try
			{
				m_currentPlotCollection = item;
				m_currentFolder = null;
				m_selectedItem = SelectedItem.PlotCollection;
				item = PlotService.GetPlotCollection(item.Id);
                PlotService.OpenPlot(item);
				EnableDisableMenus(m_selectedItem);
			}
			catch (InvalidEditionException e)
			{
				Logger.LogException(e);
				Messaging.ShowInformationMessage(Properties.Resources.PlotMadeInZALNEVEXPlus);
			}
		}

		public void ProjectTreeItemSelected(IPlotCollection item)
		{
			m_currentPlotCollection = item;
			m_currentFolder = null;
			m_selectedItem = SelectedItem.PlotCollection;
			EnableDisableMenus(m_selectedItem);
		}

		/// <summary>
		/// Does nothing unless a plot collection is selected, the item is not null and its name is
		/// not empty. The tab is closed by the collection's name before the collection is deleted.
		/// </summary>
		public void DeleteProjectTreeItem(IPlotCollection item)
		{
			if (m_selectedItem != SelectedItem.PlotCollection)
			{
				return;
			}

			if (item == null)
			{
				return;
			}

			var name = item.Name;

			if (name.Equals(string.Empty) == false)
			{
				if (Messaging.ShowYesNoMessage(string.Format(Properties.Resources.DeleteSelectedPlotConfirmation, name), false) == DialogResult.Yes)
				{
            CoreServices.Shell.CloseTab(item.Name);
					PlotService.DeletePlotCollection(item);
					// Reference comparison: the selection is cleared only when it is this same
					// object.
					if (m_currentPlotCollection == item)
					{
						m_currentPlotCollection = null;
					}
				}
			}
		}

		public void RenameProjectTreeItem(IPlotCollection item)
		{
			if (item == null)
			{
				return;
			}

			if (m_selectedItem != SelectedItem.PlotCollection)
			{
				return;
			}

            // Skipped when the item is null or the selection is not a plot collection.
            PlotService.RenamePlotCollection(item);
		}

		public void DeleteProjectTreeItem(IFolder item)
		{
			// A null item, which stands for the root, and any selection other than a folder are
			// both ignored.
			if (item == null || m_selectedItem != SelectedItem.Folder)
			{
				return;
			}

			DeleteFolder(item);
		}

		public void RenameProjectTreeItem(IFolder item)
		{
			if (item == null || m_selectedItem != SelectedItem.Folder)
			{
				return;
			}

			// The tree is rebuilt only when the folder manager reports that the rename took place.
			var isRenamed = m_folderManager.RenameFolder(item);
			if (isRenamed)
			{
				RebuildTreeNode();
			}
		}

		/// <summary>
		/// Both overloads return the same menu. EnableDisableMenus sets which entries show when a
		/// node is selected.
		/// </summary>
		public ContextMenuStrip GetProjectTreeItemContextMenu(IPlotCollection item)
		{
			return m_treeContextMenu;
		}

		public void MoveItemToFolder(IPlotCollection item, IFolder folder)
		{
			BaseServices.Folders.MoveItemIntoFolder(KnownTables.PlotCollection, item.Id, folder);
		}

		/// <summary>
		/// Activating a folder has the same effect as selecting it.
		/// </summary>
		public void ProjectTreeItemActivated(IFolder item)
		{
			ProjectTreeItemSelected(item);
		}

		public void ProjectTreeItemSelected(IFolder item)
		{
			m_currentFolder = item;
			m_currentPlotCollection = null;
			// A null folder means the root node was selected.
			if (item == null)
			{
				m_selectedItem = SelectedItem.Root;
			}
			else
			{
				m_selectedItem = SelectedItem.Folder;
			}
			EnableDisableMenus(m_selectedItem);
		}

		public ContextMenuStrip GetProjectTreeItemContextMenu(IFolder item)
		{
			return m_treeContextMenu;
		}

		public void MoveItemToFolder(IFolder item, IFolder folder)
		{
			BaseServices.Folders.MoveFolderToFolder(item, folder);
			// The local folder object is updated as well; moving to a null folder sets
			// ParentFolderId to null.
			item.ParentFolderId = folder?.Id;
		}
		#endregion

		#region IProjectSettingsListener Members

		/// <summary>
		/// Adds a new settings control each time the host asks for settings. A failure is logged
		/// and shown rather than rethrown.
		/// </summary>
		public void GetProjectSettings(ISettingsHost settingsHost)
		{
			try
			{
				settingsHost.AddSettingsControl(new ProjectPlotSettingsControl());
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}
		#endregion

		#region context menu
		/// <summary>
		/// Built when the controller is constructed, so it exists before CreateContextMenu fills
		/// it.
		/// </summary>
		readonly ContextMenuStrip m_treeContextMenu = new ContextMenuStrip();

		/// <summary>
		/// Lets the query-delete flow show a dependent collection's name and delete that collection
		/// through PlotService.
		/// </summary>
		private class PlotQueryDependency : IQueryDependency
		{
			private readonly IPlotCollection m_plotCollection;

			public PlotQueryDependency(IPlotCollection plotCollection)
			{
				m_plotCollection = plotCollection;
			}

			public string Name
			{
				get
				{
					return m_plotCollection.Name;
				}
			}

			public void Delete()
			{
				PlotService.DeletePlotCollection(m_plotCollection);
			}
		}

		/// <summary>
		/// Creates every context-menu item that EnableDisableMenus sets, so it must run before any
		/// selection callback. The AddRange order below sets the display order, not the order of
		/// creation here.
		/// </summary>
		private void CreateContextMenu()
		{
			m_newFolderToolStripMenuItem = new ToolStripMenuItem();
			m_newFolderToolStripMenuItem.Text = Properties.Resources.ContextMenuNewFolder;
			m_newFolderToolStripMenuItem.Name = "newFolderToolStripMenuItem";
			m_newFolderToolStripMenuItem.Click += NewFolderToolStripMenuItem_Click;

			m_newToolStripMenuItem = new ToolStripMenuItem();
			m_newToolStripMenuItem.Text = Properties.Resources.ContextMenuNew;
			m_newToolStripMenuItem.Name = "newToolStripMenuItem";
			m_newToolStripMenuItem.Click += NewToolStripMenuItem_Click;

			m_saveAsToolStripMenuItem = new ToolStripMenuItem();
			m_saveAsToolStripMenuItem.Text = Properties.Resources.ContextMenuSaveAs;
			m_saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			m_saveAsToolStripMenuItem.Click += SaveAsToolStripMenuItem_Click;

			m_editToolStripMenuItem = new ToolStripMenuItem();
			m_editToolStripMenuItem.Text = Properties.Resources.ContextMenuOpen;
			m_editToolStripMenuItem.Name = "editToolStripMenuItem";
			m_editToolStripMenuItem.Click += EditToolStripMenuItem_Click;

			m_renameToolStripMenuItem = new ToolStripMenuItem();
			m_renameToolStripMenuItem.Text = Properties.Resources.ContextMenuRename;
			m_renameToolStripMenuItem.Name = "renameToolStripMenuItem";
			m_renameToolStripMenuItem.Click += RenameToolStripMenuItem_Click;

			m_renameFolderToolStripMenuItem = new ToolStripMenuItem();
			m_renameFolderToolStripMenuItem.Text = Properties.Resources.ContextMenuRenameFolder;
			m_renameFolderToolStripMenuItem.Name = "renameFolderToolStripMenuItem ";
			m_renameFolderToolStripMenuItem.Click += RenameFolderToolStripMenuItem_Click;

			m_deleteToolStripMenuItem = new ToolStripMenuItem();
			m_deleteToolStripMenuItem.Text = Properties.Resources.ContextMenuDelete;
			m_deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			m_deleteToolStripMenuItem.Click += DeleteToolStripMenuItem_Click;

			m_deleteFolderToolStripMenuItem = new ToolStripMenuItem();
			m_deleteFolderToolStripMenuItem.Text = Properties.Resources.ContextMenuDeleteFolder;
			m_deleteFolderToolStripMenuItem.Name = "deleteFolderToolStripMenuItem";
			m_deleteFolderToolStripMenuItem.Click += DeleteFolderToolStripMenuItem_Click;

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

			m_treeContextMenu.Items.AddRange(new ToolStripItem[]
                                                {
                                                    m_newToolStripMenuItem,
                                                    m_editToolStripMenuItem,
                                                    m_saveAsToolStripMenuItem,
                                                    m_renameToolStripMenuItem,
                                                    m_deleteToolStripMenuItem,
                                                    m_separator1ToolStripMenuItem,
                                                    m_newFolderToolStripMenuItem,
                                                    m_renameFolderToolStripMenuItem,
                                                    m_deleteFolderToolStripMenuItem,
                                                    m_separator2ToolStripMenuItem,
                                                    m_refreshToolStripMenuItem,
                                                    m_expandToolStripMenuItem,
                                                    m_collapseToolStripMenuItem
                                                });
		}

		/// <summary>
		/// Expands and collapse act on the whole plot root node, not on the selected folder.
		/// </summary>
		private void ExpandToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				m_plotTreeRoot.Expand();
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		private void CollapseToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				m_plotTreeRoot.Collapse();
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		/// <summary>
		/// Creates a folder under the current folder. A null result means nothing was created.
		/// After the rebuild, the new folder becomes the current folder, and its node is expanded
		/// and selected so it is visible.
		/// </summary>
		private void NewFolderToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				var createdFolder = m_folderManager.CreateFolder(m_currentFolder);
				if (createdFolder == null)
				{
					return;
				}
				RebuildTreeNode();
				m_currentFolder = createdFolder;

				if (m_currentFolder?.Id != null)
				{
					var folderNode = m_plotTreeRoot.GetSubFolder(m_currentFolder.Id);
					if (folderNode != null)
					{
						folderNode.Expand();
						folderNode.Select();
					}
				}
				else
					m_plotTreeRoot.Expand();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex, Properties.Resources.CannotCreateFolder);
			}
		}

		/// <summary>
		/// Goes through DeleteProjectTreeItem, which checks again that a folder is selected.
		/// </summary>
		private void DeleteFolderToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				DeleteProjectTreeItem(m_currentFolder);
			}
			catch (Exception ex)
			{
				// Shows the full exception text and does not log it, unlike most handlers here.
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
		/// Same path as the module button: a new plot window for the current folder.
		/// </summary>
		private void NewToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
			    PlotService.OpenNewPlotWindow(m_currentFolder);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex, Properties.Resources.CannotLoadPlotModule);
			}
		}

		/// <summary>
		/// Copies the selected collection under a new name. The dialog rejects an empty name and
		/// the names of other collections. Entering the current name, compared case-insensitively,
		/// ends the handler without saving, so "alpha" for a collection named "Alpha" creates
		/// nothing.
		/// </summary>
		private void SaveAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_selectedItem != SelectedItem.PlotCollection)
					return;

				if (m_currentPlotCollection == null)
					return;

				using (var inputBox = new InputBox(CoreServices.Help))
				{
					// The current name is left out of the restricted list so the dialog accepts
					// it, and the check after the dialog then treats it as no change.
					var plotList = PlotService.GetPlotCollections().Select(i => i.Name).Where(s => s.Equals(m_currentPlotCollection.Name, StringComparison.CurrentCultureIgnoreCase) == false).ToList();
					inputBox.ValueRequired = true;
					inputBox.ValueRequiredErrorMessage = Properties.Resources.NameCannotBeEmpty;
					inputBox.RestrictedValuesErrorMessage = Properties.Resources.PlotCollectionNameAlreadyExists;
					inputBox.RestrictedValues = plotList;
					inputBox.Text = Properties.Resources.SaveAsTitle;
					inputBox.DescriptionText = Properties.Resources.inputBoxDescriptionText;
					inputBox.Value = m_currentPlotCollection.Name;
					inputBox.HelpTopicName = "about_interface.htm#projecttree";
					inputBox.TextMaxLength = 50;

					if (inputBox.ShowDialog() != DialogResult.OK)
						return;

					if (inputBox.Value.Equals(m_currentPlotCollection.Name, StringComparison.CurrentCultureIgnoreCase))
						return;

					// Reloads the stored collection by Id before changing it. A null result,
					// meaning no stored collection for that Id, ends the handler.
					m_currentPlotCollection = PlotService.GetPlotCollection(m_currentPlotCollection.Id);

					if (m_currentPlotCollection == null)
						return;

					// The reloaded object gets the new name and an Id of -1 before it is saved.
					// m_currentPlotCollection keeps pointing at that object afterwards.
					m_currentPlotCollection.Name = inputBox.Value;
					m_currentPlotCollection.Id = -1;
					PlotService.SavePlotCollection(m_currentPlotCollection);

				}
			}
			catch (InvalidEditionException ex)
			{
				Logger.LogException(ex);
				Messaging.ShowInformationMessage(Properties.Resources.PlotMadeInZALNEVEXPlus);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex, Properties.Resources.CannotLoadPlotModule);
			}
		}

		/// <summary>
		/// Reloads the selected collection by Id and opens it, handling InvalidEditionException as
		/// ProjectTreeItemActivated does.
		/// </summary>
		private void EditToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_selectedItem != SelectedItem.PlotCollection)
				{
					return;
				}

				m_currentPlotCollection = PlotService.GetPlotCollection(m_currentPlotCollection.Id);
                PlotService.OpenPlot(m_currentPlotCollection);
			}
			catch (InvalidEditionException ex)
			{
				Logger.LogException(ex);
				Messaging.ShowInformationMessage(Properties.Resources.PlotMadeInZALNEVEXPlus);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex, Properties.Resources.CannotLoadPlotModule);
			}

		}

		/// <summary>
		/// Delegates to the tree-item overloads, which check the selection kind again before
		/// acting.
		/// </summary>
		private void RenameToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
                RenameProjectTreeItem(m_currentPlotCollection);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex, string.Format(Properties.Resources.CannotRenamePlotCollection, m_currentPlotCollection.Name));
			}
		}

		private void DeleteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				DeleteProjectTreeItem(m_currentPlotCollection);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex, Properties.Resources.CannotDeletePlotCollection);
			}
		}

		#endregion

	}
}
