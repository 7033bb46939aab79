/*
 * Supplies folder context-menu items and the create, rename and delete actions for the folders of
 * one module. User input comes from shell prompts and message boxes, and the changes themselves
 * are passed to BaseServices.Folders. The module id, item table and pre-delete delegate are fixed
 * at construction and shared by every action. The menu items only run the click handler the caller
 * gives them and do no folder work themselves.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.ProjectManager.Properties;

namespace GALMETRA.DataManagement.ProjectManager.ProjectTree
{
	public class FolderManager : IFolderManager
	{
		#region Members

		/// <summary>
		/// Called with the folder id when the user chooses to delete the folder's items as well; it
		/// must return true, or DeleteFolder throws.
		/// </summary>
		private readonly DeleteItemsBeforeDeleteFolder m_beforeDeleteFolderDelegate;
		private readonly ModuleId m_module;
		/// <summary>
		/// Items in this table are detached from a folder when the user keeps them while deleting
		/// that folder.
		/// </summary>
		private readonly Table m_itemTable;

		#endregion

		#region Constructors

		public FolderManager(Table itemTable, ModuleId module, DeleteItemsBeforeDeleteFolder deleteDelegate)
		{
			m_module = module;
			m_beforeDeleteFolderDelegate = deleteDelegate;
			m_itemTable = itemTable;
		}

		#endregion

		public ToolStripMenuItem GetNewFoldersPopupItem(EventHandler handler)
		{
			var newFolderMenuItem = new ToolStripMenuItem
			{
				Text = Resources.ContextMenuCreateFolder,
				Name = "newFolderToolStripMenuItem",
			};
			// The caller's handler is the only thing that runs on click.
			newFolderMenuItem.Click += handler.Invoke;
			return newFolderMenuItem;
		}

		public ToolStripMenuItem GetRenameFoldersPopupItem(EventHandler handler)
		{
			var renameFolderMenuItem = new ToolStripMenuItem
			{
				Text = Resources.ContextMenuRenameFolder,
				Name = "renameFolderToolStripMenuItem",
			};
			renameFolderMenuItem.Click += handler.Invoke;
			return renameFolderMenuItem;
		}

		public ToolStripMenuItem GetDeleteFoldersPopupItem(EventHandler handler)
		{
			var deleteFolderMenuItem = new ToolStripMenuItem
			{
				Text = Resources.ContextMenuDeleteFolder,
				Name = "deleteFolderToolStripMenuItem",
			};
			deleteFolderMenuItem.Click += handler.Invoke;
			return deleteFolderMenuItem;
		}

		public IFolder CreateFolder(IFolder parentFolder = null)
		{
			// Set before the try so the error message can still be formatted if the prompt throws;
			// the name is then empty.
			string folderName = String.Empty;
			try
			{
				folderName = CoreServices.Shell.PromptForFolderName(m_module, null);
				// Cancelling or entering only whitespace returns null and creates nothing.
				if (string.IsNullOrWhiteSpace(folderName)) { return null; }
				return BaseServices.Folders.CreateNewFolder(folderName, (int)m_module, parentFolder);
			}
			catch (QueryPermissionException ex)
			{
				// Permission failures are only logged, with no message shown, and the method
				// returns null.
				Logger.LogException(ex);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex, string.Format(Resources.CannotCreateFolderMessage, folderName));
			}
			return null;
		}

		public bool RenameFolder(IFolder folder)
		{
			bool renamed = false;

			// The prompt is outside the try, so its exceptions reach the caller; it starts from
			// the folder's current name.
			var name = CoreServices.Shell.PromptForFolderName(m_module, folder.Name);
			// Only a null or empty name is rejected here, so unlike CreateFolder a whitespace-only
			// name is passed on.
			if (string.IsNullOrEmpty(name)) { return false; }

			try
			{
				BaseServices.Folders.RenameFolder(folder, (int)m_module, name);
				renamed = true;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(
					ex,
					string.Format(Resources.CannotRenameFolderMessage, folder.Name, name));
			}
			return renamed;
		}

		public bool DeleteFolder(IFolder folder, int itemsCount)
		{
			// Declining the first confirmation leaves the folder and its items unchanged.
			if (!ConfirmFolderDeletion(folder.Name))
			{
				return false;
			}

			// user has items under this folder
			if (itemsCount > 0)
			{
				// Yes deletes the contained items through the delegate, No keeps them by detaching
				// them from the folder, and Cancel aborts.
				DialogResult answer = Messaging.ShowYesNoCancelMessage(Resources.ConfirmDeleteFolderItemsMessage, false);
				if (answer == DialogResult.Cancel)
				{
					return false;
				}
				
				if (answer == DialogResult.Yes)
				{
					bool success = false;
					if (m_beforeDeleteFolderDelegate != null)
					{
						success = m_beforeDeleteFolderDelegate.Invoke(folder.Id);
					}
					
					// Reached when the delegate is missing or returns false; the exception
					// escapes, so the folder is not deleted.
					if (!success)
					{
						throw new Exception(
							"Implementation Error!!! delegate DeleteItemsBeforeDeleteFolderDelegate was not initialize");
					}
				}
				else if (answer == DialogResult.No)
				{
					BaseServices.Folders.RemoveItemFromFolder(m_itemTable, folder);
				}
			}
			// Runs for a folder without items or once its items are handled; for example, an
			// itemsCount of 0 skips the second question.
			BaseServices.Folders.DeleteFolder(folder, (int)m_module);
			return true;
		}

		private bool ValidateFolderName(string value, out string errorMessage)
		{
			// Trimming makes a name of spaces count as empty, and the per-module existence check
			// uses the trimmed name.
			string name = value.Trim();
			errorMessage = "";
			if (name.Length <= 0)
			{
				errorMessage = Resources.FolderNameCannotBeEmptyMessage;
				return false;
			}

			if (BaseServices.Folders.FolderExists(name, (int)m_module))
			{
				errorMessage = string.Format(Resources.FolderAlreadyExistsMessage, name);
				return false;
			}
			return true;
		}

		private bool ConfirmFolderDeletion(string folderName)
		{
			// Any answer other than Yes counts as refusal.
			if (Messaging.ShowYesNoMessage(string.Format(Resources.ConfirmDeleteFolderMessage, folderName), false) != DialogResult.Yes)
			{
				return false;
			}
			return true;
		}
	}
}
