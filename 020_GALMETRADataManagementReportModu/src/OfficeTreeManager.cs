/*
 * Shows Office documents as one branch of the project tree: a Templates node filled from the
 * shared Office templates folder, followed by the subfolders and files of the project's Reports
 * folder. The tree service calls back through the two listener interfaces on selection,
 * activation, rename, delete, move and context-menu requests. Selection stores the chosen folder
 * or report in m_currentFolder or m_currentReport, and the context-menu handlers then act on those
 * fields. Every change is made directly on disk and followed by RebuildTreeNode, which clears the
 * branch and reads it again from the file system. The constructor must run first, then
 * SetRootFolder, before RebuildTreeNode and ShowTree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.Controls;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;

namespace GALMETRA.DataManagement.ReportModule
{
	public class OfficeTreeManager : IProjectTreeListener<IFolder>, IProjectTreeListener<IOfficeReport>, IProjectTreeRootNodeHost
	{
		#region Fields
		/// <summary>
		/// Image key for the branch root node, registered with the tree service in the constructor.
		/// </summary>
		public const string OfficeReportImageKey = @"OfficeReportImage";
		/// <summary>
		/// Static, so every instance shares this cache. It maps an extension such as ".xlsx" to the
		/// icon taken from the first file of that type, so each extension's image is extracted and
		/// registered once per process.
		/// </summary>
		private static Dictionary<string, Bitmap> m_officeImages = new Dictionary<string, Bitmap>();

		/// <summary>
		/// Menu for folder nodes; its rename and delete entries are hidden for the root folder.
		/// </summary>
		private readonly ContextMenuStrip m_folderMenu = new ContextMenuStrip();
		private readonly ContextMenuStrip m_itemMenu = new ContextMenuStrip();

		private ToolStripMenuItem m_menuItemOpen;
		private ToolStripMenuItem m_menuItemRename;
		private ToolStripMenuItem m_menuItemDelete;
		private ToolStripMenuItem m_menuItemCopy;
		private ToolStripMenuItem m_menuItemNewFolder;
		private ToolStripMenuItem m_menuItemDeleteFolder;
		private ToolStripMenuItem m_menuItemRenameFolder;
		private ToolStripMenuItem m_menuItemRefresh;
		private ToolStripMenuItem m_menuItemCollapse;
		private ToolStripMenuItem m_menuItemExpand;
		/// <summary>
		/// Last selected report; null while a folder is selected.
		/// </summary>
		private IOfficeReport m_currentReport;
		/// <summary>
		/// Compared by reference in GetProjectTreeItemContextMenu, so it must be the same object as
		/// the tree root's item, which SetRootFolder keeps in step.
		/// </summary>
		private IFolder m_rootFolder;
		/// <summary>
		/// Last selected or activated folder; cleared when a report is selected. The menu handlers
		/// act on this field rather than on the clicked node.
		/// </summary>
		private IFolder m_currentFolder;
		/// <summary>
		/// Branch root created by the tree service; every rebuild clears and refills it.
		/// </summary>
		private IProjectTreeFolder<IOfficeReport> m_treeRoot;
		#endregion

		#region Methods
		public IOfficeReport CurrentReport => m_currentReport;

		public IFolder CurrentFolder => m_currentFolder;

		/// <summary>
		/// projectFolder may be empty. GetOfficeReportFolder then gives an empty path, and the root
		/// has no usable path until SetRootFolder is called.
		/// </summary>
		public OfficeTreeManager(IProjectTreeService projectTreeService, string projectFolder)
		{
			// create the menu items
			m_menuItemOpen = new ToolStripMenuItem();
			m_menuItemOpen.Text = Properties.Resources.ContextMenuOpen;
			m_menuItemOpen.Click += OfficeMenuItemOpen_Click;

			m_menuItemDelete = new ToolStripMenuItem();
			m_menuItemDelete.Text = Properties.Resources.ContextMenuDelete;
			m_menuItemDelete.Click += OfficeMenuItemDelete_Click;

			m_menuItemRename = new ToolStripMenuItem();
			m_menuItemRename.Text = Properties.Resources.ContextMenuRename;
			m_menuItemRename.Click += OfficeMenuItemRename_Click;

			m_menuItemCopy = new ToolStripMenuItem();
			m_menuItemCopy.Text = Properties.Resources.ContextMenuCopy;
			m_menuItemCopy.Click += OfficeMenuItemCopy_Click;

			m_menuItemRefresh = new ToolStripMenuItem();
			m_menuItemRefresh.Text = Properties.Resources.ContextMenuRefresh;
			m_menuItemRefresh.Click += OfficeMenuItemRefresh_Click;

			m_menuItemCollapse = new ToolStripMenuItem();
			m_menuItemCollapse.Text = Properties.Resources.ContextMenuCollapseAll;
			m_menuItemCollapse.Click += OfficeMenuItemCollapse_Click;

			m_menuItemExpand = new ToolStripMenuItem();
			m_menuItemExpand.Text = Properties.Resources.ContextMenuExpandAll;
			m_menuItemExpand.Click += OfficeMenuItemExpand_Click;

			m_menuItemNewFolder = new ToolStripMenuItem();
			m_menuItemNewFolder.Text = Properties.Resources.ContextMenuNewFolder;
			m_menuItemNewFolder.Click += MenuItemNewFolder_Click;

			m_menuItemRenameFolder = new ToolStripMenuItem();
			m_menuItemRenameFolder.Text = Properties.Resources.ContextMenuRename;
			m_menuItemRenameFolder.Click += MenuItemRenameFolder_Click;

			m_menuItemDeleteFolder = new ToolStripMenuItem();
			m_menuItemDeleteFolder.Text = Properties.Resources.ContextMenuDeleteFolder;
			m_menuItemDeleteFolder.Click += MenuItemDeleteFolder_Click;

			ToolStripMenuItem menuItemOpenDirectory = new ToolStripMenuItem();
			menuItemOpenDirectory.Text = Properties.Resources.ContextMenuOpenFolderLocation;
			// Opens the selected folder through the shell. Returns when the selection is not an
			// OfficeFolder, for example after a report was selected.
			menuItemOpenDirectory.Click += delegate (object o, EventArgs s)
			{
				try
				{
					var folder = m_currentFolder as OfficeFolder;

					if (folder == null)
					{
						return;
					}

					Process.Start(folder.FolderPath);
				}
				catch (Exception ex)
				{
					Messaging.LogAndShowErrorMessage(ex);
				}
			};

			ToolStripMenuItem menuItemOpenContainsDirectory = new ToolStripMenuItem();
			menuItemOpenContainsDirectory.Text = Properties.Resources.ContextMenuOpenFolderLocation;
			// Opens the directory that contains the selected report.
			menuItemOpenContainsDirectory.Click += delegate (object o, EventArgs s)
			{
				try
				{
					Process.Start(Path.GetDirectoryName(m_currentReport.FilePath));
				}
				catch (Exception ex)
				{
                    Messaging.LogAndShowErrorMessage(ex);
                }
			};

			// assign the context menu items
			m_folderMenu.Items.AddRange(new ToolStripItem[]
				{
					m_menuItemNewFolder,
					m_menuItemRenameFolder,
					m_menuItemDeleteFolder,
					new ToolStripSeparator(),
					menuItemOpenDirectory,
					new ToolStripSeparator(),
					m_menuItemRefresh,
					m_menuItemCollapse,
					m_menuItemExpand
				});

			m_itemMenu.Items.AddRange(new ToolStripItem[]
				{
					m_menuItemOpen,
					m_menuItemRename,
					m_menuItemDelete,
					m_menuItemCopy,
					menuItemOpenContainsDirectory
				});

            // set the project tree images
            projectTreeService.AddProjectTreeImage(Properties.Resources.form_16, OfficeReportImageKey);

			IFolder officeReportFolder = new OfficeFolder(ReportFolders.GetOfficeReportFolder(projectFolder));

			m_rootFolder = officeReportFolder;

            // create the project tree
            m_treeRoot = projectTreeService.CreateProjectTreeNode<IOfficeReport>(
                Properties.Resources.OfficeReports,
                OfficeReportImageKey,
                this,  // root node host
                this,  // report listener
                this,  // folder listener
                officeReportFolder // root folder
            );

			// by default don't show
			m_treeRoot.Hide();
		}

		#region ProjectTree events

        #region IProjectTreeListener<IFolder>
		public void ProjectTreeItemActivated(IFolder item)
		{
			try
			{
				// Activation does not clear m_currentReport, unlike selection.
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
				// Clearing the report stops report actions from using a stale report once a folder
				// is chosen.
				m_currentReport = null;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Deletes the directory after confirmation, and a non-empty folder needs a second
		/// confirmation; both paths delete recursively. The tree is rebuilt after the first Yes,
		/// even if the second prompt is declined. Returns silently when item is not an
		/// OfficeFolder.
		/// </summary>
		public void DeleteProjectTreeItem(IFolder item)
		{
			var folder = item as OfficeFolder;

			if (folder == null)
			{
				return;
			}

			var result = Messaging.ShowYesNoMessage(string.Format(Properties.Resources.DeleteConfirmation, folder.Name));

			if (result == DialogResult.Yes)
			{
				// The folder counts as empty only if it has no subdirectories and no files.
				bool isEmpty = !Directory.EnumerateDirectories(folder.FolderPath).Any()
					&& !Directory.EnumerateFiles(folder.FolderPath).Any();

				if (!isEmpty)
				{
					if (Messaging.ShowYesNoMessage(Properties.Resources.DeleteNotEmptyFolderConfirmation) == DialogResult.Yes)
					{
						Directory.Delete(folder.FolderPath, true);
					}
				}
				else
				{
					Directory.Delete(folder.FolderPath, true);
				}

				RebuildTreeNode();
			}
		}

		/// <summary>
		/// Renames the directory within its parent. The input box starts with the current name, and
		/// its validation rejects names of existing sibling directories.
		/// </summary>
		public void RenameProjectTreeItem(IFolder item)
		{
			var folder = item as OfficeFolder;

			if (folder == null)
			{
				return;
			}

			using (InputBox inputBox = new InputBox(CoreServices.Help))
			{
				inputBox.HelpTopicName = "about_interface.htm#projecttree";
				inputBox.Value = Path.GetFileName(folder.FolderPath);
				inputBox.DescriptionText = @"New folder name";
				inputBox.Text = "Rename folder";

				inputBox.AddValidation(new OfficeFolderNameValidation(folder, true));

				if (inputBox.ShowDialog() == DialogResult.OK)
				{
					string directory = Path.GetDirectoryName(folder.FolderPath);
					// The match ignores case, so renaming "Draft" to "draft" counts as unchanged
					// and moves nothing.
					if (Path.GetFileName(folder.FolderPath).Equals(inputBox.Value, StringComparison.InvariantCultureIgnoreCase))
					{
						return;
					}

					Directory.Move(folder.FolderPath, Path.Combine(directory, inputBox.Value));
					// Only Name on the selected object changes here; the rebuild creates fresh
					// folder objects from disk.
					m_currentFolder.Name = inputBox.Value;
					RebuildTreeNode();
				}
			}
		}

		/// <summary>
		/// One menu instance serves every folder; each call only adjusts whether rename and delete
		/// are visible.
		/// </summary>
		public ContextMenuStrip GetProjectTreeItemContextMenu(IFolder item)
		{
			try
			{
				// Reference comparison with the object from the constructor or SetRootFolder, so
				// only the Reports root loses rename and delete.
				bool isNotRootFolder = item != m_rootFolder;
				m_menuItemRenameFolder.Visible = isNotRootFolder;
				m_menuItemDeleteFolder.Visible = isNotRootFolder;
				return m_folderMenu;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
				return null;
			}
		}

		/// <summary>
		/// Moves a directory into another folder and updates the moved folder's path; unlike the
		/// report move, this method does not rebuild the tree. Directory.Move throws when the
		/// target already exists, and that exception is logged and shown.
		/// </summary>
		public void MoveItemToFolder(IFolder item, IFolder folder)
		{
			try
			{
				var itemFolder = item as OfficeFolder;
				var folderToMoveTo = folder as OfficeFolder;

				if (item == null || folder == null)
				{
					return;
				}

				// Example: moving "C:\P\Reports\A" into "C:\P\Reports\B" gives "C:\P\Reports\B\A".
				string newPath = Path.Combine(folderToMoveTo.FolderPath, itemFolder.Name);
				Logger.LogVerbose($"Trying move '{itemFolder.FolderPath}' to '{newPath}'");

				Directory.Move(itemFolder.FolderPath, newPath);
				itemFolder.FolderPath = newPath;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}
		#endregion

        #region IProjectTreeListener<IOfficeReport>
		/// <summary>
		/// Remembers the report and opens the file in the application associated with its
		/// extension.
		/// </summary>
		public void ProjectTreeItemActivated(IOfficeReport item)
		{
			try
			{
				m_currentReport = item;
				// ErrorDialog lets the system show its own error dialog when the file cannot be
				// opened.
				var start = new ProcessStartInfo(item.FilePath) { ErrorDialog = true };
				Process.Start(start);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		public void ProjectTreeItemSelected(IOfficeReport item)
		{
			try
			{
				m_currentReport = item;
				// Clearing the folder makes the folder actions return early, for example
				// open-folder and new-folder.
				m_currentFolder = null;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Acts on m_currentReport, not on the item argument, and returns when no report is
		/// selected. Exceptions are not caught here; OfficeMenuItemDelete_Click catches them when
		/// it is the caller.
		/// </summary>
		public void DeleteProjectTreeItem(IOfficeReport item)
		{
			if (m_currentReport == null)
			{
				return;
			}

			var result = Messaging.ShowYesNoMessage($@"Are you sure you want to permanently delete '{m_currentReport.Name}'?");

			if (result == DialogResult.Yes)
			{
				File.Delete(m_currentReport.FilePath);
				RebuildTreeNode();
			}
		}

		/// <summary>
		/// Renames the file within its directory while keeping its extension; the user edits only
		/// the name without the extension.
		/// </summary>
		public void RenameProjectTreeItem(IOfficeReport item)
		{
			using (InputBox inputBox = new InputBox(CoreServices.Help))
			{
				inputBox.Value = Path.GetFileName(item.Name);
				inputBox.DescriptionText = Properties.Resources.RenameFile;
				inputBox.Text = Properties.Resources.NewFileName;
				// Add custom validation
				inputBox.AddValidation(new OfficeFileNameValidation(item, true));

				if (inputBox.ShowDialog() == DialogResult.OK)
				{
					// Example: for "C:\P\Reports\Q1.xlsx", input "Q2" gives "Q2.xlsx". Input "q1"
					// matches the old name, ignoring case, and leaves the file untouched.
					string filename = inputBox.Value + Path.GetExtension(item.FilePath);
					string directory = Path.GetDirectoryName(item.FilePath);
					if (Path.GetFileName(item.FilePath).Equals(filename, StringComparison.InvariantCultureIgnoreCase))
					{
						return;
					}

					string newName = Path.Combine(directory, filename);
					File.Move(item.FilePath, newName);
					RebuildTreeNode();
				}
			}
		}

		/// <summary>
		/// Every report shares one menu instance.
		/// </summary>
		public ContextMenuStrip GetProjectTreeItemContextMenu(IOfficeReport item)
		{
			try
			{
				return m_itemMenu;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
				return null;
			}
		}

		/// <summary>
		/// Moves the file into the target folder under the same file name, then rebuilds. Targets
		/// that are not an OfficeFolder are ignored.
		/// </summary>
		public void MoveItemToFolder(IOfficeReport item, IFolder folder)
		{
			try
			{
				var officeFolder = folder as OfficeFolder;
				if (officeFolder == null)
				{
					return;
				}
				File.Move(item.FilePath, Path.Combine(officeFolder.FolderPath, Path.GetFileName(item.FilePath)));
				RebuildTreeNode();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}
		#endregion


		#endregion

        #region Menu events

        private void OfficeMenuItemExpand_Click(object sender, EventArgs e)
		{
			try
			{
				m_treeRoot.Expand();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void OfficeMenuItemCollapse_Click(object sender, EventArgs e)
		{
			try
			{
				m_treeRoot.Collapse();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void OfficeMenuItemRefresh_Click(object sender, EventArgs e)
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
		/// Copies the selected report to a location chosen in a save dialog. The dialog defaults to
		/// the same directory and a " - copy" name, for example "Budget.xlsx" becomes "Budget -
		/// copy.xlsx".
		/// </summary>
		private void OfficeMenuItemCopy_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_currentReport == null)
				{
					return;
				}

				SaveFileDialog dialog = new SaveFileDialog();
				dialog.InitialDirectory = Path.GetDirectoryName(m_currentReport.FilePath);
				dialog.FileName = $"{Path.GetFileNameWithoutExtension(m_currentReport.FilePath)} - copy{Path.GetExtension(m_currentReport.FilePath)}";

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					string newLocation = dialog.FileName;
					// File.Copy does not overwrite, so it throws if the chosen file exists; the
					// exception is logged and shown.
					File.Copy(m_currentReport.FilePath, newLocation);
					RebuildTreeNode();
				}
			}
			catch (Exception ex)
			{
                Messaging.LogAndShowErrorMessage(ex);
            }
		}

		private void OfficeMenuItemDelete_Click(object sender, EventArgs e)
		{
			try
			{
				// The delete and rename handlers pass the stored selection rather than a clicked
				// node.
				DeleteProjectTreeItem(m_currentReport);
			}
			catch (Exception ex)
			{
                Messaging.LogAndShowErrorMessage(ex);
            }
		}

		private void OfficeMenuItemRename_Click(object sender, EventArgs e)
		{
			try
			{
				RenameProjectTreeItem(m_currentReport);
			}
			catch (Exception ex)
			{
                Messaging.LogAndShowErrorMessage(ex);
            }
		}

		private void OfficeMenuItemOpen_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_currentReport != null)
				{
					var start = new ProcessStartInfo(m_currentReport.FilePath) { ErrorDialog = true };
					Process.Start(start);
				}
			}
			catch (Exception ex)
			{
                Messaging.LogAndShowErrorMessage(ex);
            }
		}

		private void MenuItemDeleteFolder_Click(object sender, EventArgs e)
		{
			try
			{
				DeleteProjectTreeItem(m_currentFolder);
			}
			catch (Exception ex)
			{
                // The error message names the folder taken from m_currentFolder.
                Messaging.LogAndShowErrorMessage(ex, string.Format(Properties.Resources.UnableToDeleteFolder, m_currentFolder.Name));
            }
		}

		private void MenuItemRenameFolder_Click(object sender, EventArgs e)
		{
			try
			{
				RenameProjectTreeItem(m_currentFolder);
			}
			catch (Exception ex)
			{
                Messaging.LogAndShowErrorMessage(ex);
            }
		}

		/// <summary>
		/// Creates a subfolder inside the selected folder and returns without a prompt when no
		/// folder is selected. The validation rejects existing names, and also "Templates" directly
		/// under the project's Reports folder.
		/// </summary>
		private void MenuItemNewFolder_Click(object sender, EventArgs e)
		{
			try
			{
				var folder = m_currentFolder as OfficeFolder;

				if (folder == null)
				{
					return;
				}

				using (InputBox inputBox = new InputBox(CoreServices.Help))
				{
					inputBox.Value = "New folder";
					inputBox.DescriptionText = @"New folder name";
					inputBox.Text = "Create folder";
					inputBox.HelpTopicName = "about_interface.htm#projecttree";

					inputBox.AddValidation(new OfficeFolderNameValidation(folder, false));

					if (inputBox.ShowDialog() == DialogResult.OK)
					{
						Directory.CreateDirectory(Path.Combine(folder.FolderPath, inputBox.Value));
						RebuildTreeNode();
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
		/// Replaces the root for a new project path. m_rootFolder and the tree node's item get the
		/// same object, which the root check in GetProjectTreeItemContextMenu relies on; call this
		/// before RebuildTreeNode.
		/// </summary>
		public void SetRootFolder(string folderRoot)
		{
			OfficeFolder folder = new OfficeFolder(folderRoot);
			m_rootFolder = folder;
			m_treeRoot.Item = folder;
		}
        
		/// <summary>
		/// Clears the branch and refills it from disk: first the Templates node, then the report
		/// folders, then the previous expansion and selection.
		/// </summary>
		public void RebuildTreeNode()
		{
			// Expanded Ids must be read before Clear removes the nodes they come from.
			List<int> expandedFolders = m_treeRoot.GetExpandedFolderIds();
			m_treeRoot.Clear();

			// build the template tree which allows people to skip creating folders to put templates
			var templateRootNode = m_treeRoot.AddFolder(Properties.Resources.NodeTemplates, new OfficeFolder(ReportFolders.OfficeTemplatesFolder));
			// If the templates folder is missing, it is created and the method returns, leaving an
			// empty Templates node; the reports appear on the next rebuild.
			if (Directory.Exists(ReportFolders.OfficeTemplatesFolder))
			{
				BuildOfficeTreeBranch(templateRootNode, ReportFolders.OfficeTemplatesFolder, true);
			}
			else
			{
				Logger.LogMessage($"Office template folder could not be found in '{ReportFolders.OfficeTemplatesFolder}'.");
				try
				{
					Directory.CreateDirectory(ReportFolders.OfficeTemplatesFolder);
				}
				catch (Exception ex)
				{
					Logger.LogException(ex, $"Failed to create the root folder for reports in '{ReportFolders.OfficeTemplatesFolder}'.");
				}
				return; // abort the method, no point trying to add the reports folder
			}

			// Relies on m_rootFolder being an OfficeFolder, which the constructor and
			// SetRootFolder both ensure.
			var rootFolder = m_rootFolder as OfficeFolder;

			// build the report directory
			if (Directory.Exists(rootFolder.FolderPath))
			{
				BuildOfficeTreeBranch(m_treeRoot, rootFolder.FolderPath, false);
			}
			else
			{
				Logger.LogMessage($"Reports folder could not be found in '{rootFolder.FolderPath}'.");
				try
				{
					Directory.CreateDirectory(rootFolder.FolderPath);
				}
				catch (Exception ex)
				{
					Logger.LogException(ex, $"Failed to create the root folder for reports in '{rootFolder.FolderPath}'.");
				}
				return; // abort the method, no point trying to restore the expanded folders
			}

			// Reached only when both the templates and the Reports folders existed.
			m_treeRoot.RestoreExpandedState(expandedFolders);

			// restore the expanded/selected folder
			if (m_currentFolder != null)
			{
				// Lookup is by Id, the hash of the folder name, so it finds a node whose folder
				// has the same name as the selection.
				IProjectTreeFolder<IOfficeReport> selectedFolder = m_treeRoot.GetSubFolder(m_currentFolder.Id);
				if (selectedFolder != null)
				{
					selectedFolder.Expand();
					selectedFolder.Select();
				}
			}
			else
			{
				// With no folder selected, the branch root is expanded instead.
				m_treeRoot.Expand();
			}
		}

		public void ShowTree()
		{
			m_treeRoot.Show();
		}

		public void HideTree()
		{
			m_treeRoot.Hide();
		}

		/// <summary>
		/// Build a project tree branch based on the files of the passed directory
		/// </summary>
		/// <param name="parentFolder">tree folder to add the branch to</param>
		/// <param name="sourceFolder">directory to take items from</param>
		/// <param name="template">toggles whether or not this is a template</param>
		/// <param name="showFiles">toggles whether or not files are added</param>
		public static void BuildOfficeTreeBranch(IProjectTreeFolder<IOfficeReport> parentFolder, string sourceFolder, bool template, bool showFiles = true)
		{
			// Depth first: each subdirectory's whole branch is built before the files of the
			// current directory are added.
			foreach (var childDirectory in Directory.EnumerateDirectories(sourceFolder))
			{
				BuildOfficeTreeBranch(
					parentFolder.AddFolder(
						Path.GetFileName(childDirectory),
						new OfficeFolder(childDirectory)),
					childDirectory,
					template,
					showFiles);
			}

			// Contains on this array compares exactly, so an upper-case ".XLSX" is not in the
			// list.
			string[] officeExtensions = { ".xlsx", ".xlsm", ".pptx", ".pptm", ".docx", ".docm" };

			if (showFiles)
			{
				// filter out extensions which aren't allowed
				IEnumerable<string> officeFiles = Directory.EnumerateFiles(sourceFolder).Where(f => officeExtensions.Contains(Path.GetExtension(f)));
				foreach (string file in officeFiles)
				{
					// MS office places temporary files with this prefix - check for this so we can skip
					if (Path.GetFileName(file).StartsWith("~$"))
					{
						continue;
					}
					// add the image to the project
					string extension = Path.GetExtension(file);
					// The first file of a new extension supplies the icon. It is registered with
					// the project tree under the extension, so AddItem below can use the extension
					// as its image key.
					if (!m_officeImages.ContainsKey(extension))
					{
						Bitmap icon = GetApplicationIcon(file);
						m_officeImages.Add(Path.GetExtension(file), icon);

						CoreServices.Project.AddProjectTreeImage(icon, extension);
					}

					// The display name drops the extension, so "Budget.xlsx" shows as "Budget".
					string displayName = Path.GetFileNameWithoutExtension(file);
					parentFolder.AddItem(displayName, new OfficeReport(displayName, file, true), extension);
				}
			}
		}

		/// <summary>
		/// Takes the icon associated with the file; on any failure it logs and falls back to a
		/// built-in bitmap.
		/// </summary>
		private static Bitmap GetApplicationIcon(string filePath)
		{
			try
			{
				return Icon.ExtractAssociatedIcon(filePath).ToBitmap();
			}
			catch (Exception ex)
			{
				Logger.LogException(ex, @"Failed to extract the application icon for file " + filePath);
				return Properties.Resources.book_16;
			}
		}
		#endregion

		#region Validation class 
		/// <summary>
		/// Checks folder names typed into the input box. For a new folder the target lies inside
		/// the current folder; for a rename it lies beside the current folder in its parent
		/// directory.
		/// </summary>
		class OfficeFolderNameValidation : TextBoxValidation
		{
			private bool m_renaming;
			private OfficeFolder m_currentFolder;

			public OfficeFolderNameValidation(OfficeFolder currentFolder, bool renaming)
			{
				m_currentFolder = currentFolder;
				m_renaming = renaming;
			}

			public override bool ValidateData(TextBox textBox)
			{
				string folderName = textBox.Text;
				string newFolder = Path.Combine(m_currentFolder.FolderPath, folderName);
				if (m_renaming)
				{
					newFolder = Path.Combine(Path.GetDirectoryName(m_currentFolder.FolderPath), folderName);
				}

				// Uses the same "Reports" subfolder name as GetOfficeReportFolder.
				string reportFolder = Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, @"Reports");

				if (Directory.Exists(newFolder))
				{
					ErrorMessage = string.Format(Properties.Resources.FolderAlreadyExists, folderName);
					return false;
				}

				// When the current folder is the project's Reports folder, the name "Templates"
				// (in any case) is refused with the already-exists message.
				if (m_currentFolder.FolderPath.Equals(reportFolder, StringComparison.InvariantCultureIgnoreCase) &&
					folderName.Equals(@"Templates", StringComparison.InvariantCultureIgnoreCase))
				{
					ErrorMessage = string.Format(Properties.Resources.FolderAlreadyExists, folderName);
					return false;
				}

				return true;
			}
		}
		/// <summary>
		/// Checks a new report name: the original extension is appended, and when renaming, the
		/// result must not already exist in the report's own directory.
		/// </summary>
		class OfficeFileNameValidation : TextBoxValidation
		{
			private bool m_renaming;
			private IOfficeReport m_currentReport;

			public OfficeFileNameValidation(IOfficeReport currentReport, bool renaming)
			{
				m_currentReport = currentReport;
				m_renaming = renaming;
			}

			public override bool ValidateData(TextBox textBox)
			{
				string fileName = textBox.Text + Path.GetExtension(m_currentReport.FilePath);
				string newFile = Path.Combine(m_currentReport.FilePath, fileName);
				if (m_renaming)
				{
					newFile = Path.Combine(Path.GetDirectoryName(m_currentReport.FilePath), fileName);
				}

				// An existing file with that name fails validation with the name-in-use message.
				if (File.Exists(newFile))
				{
					ErrorMessage = string.Format(Properties.Resources.ReportNameInUse, fileName);
					return false;
				}

				return true;
			}
		}
		#endregion 
	}
}
