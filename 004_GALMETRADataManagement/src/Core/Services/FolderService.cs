using System;
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.Core.Services
{
	/// <summary>
	/// Folder changes raise FoldersModified with the module id, so listeners can rebuild only that
	/// module's folder list.
	/// </summary>
	internal class FolderService : DataService, IFolderService
	{
		/// <summary>Occurs when the folders are changed for a given module.</summary>
		public event EventHandler<int> FoldersModified;

		/// <summary>Initializes a new instance of the <see cref="FolderService"/> class.</summary>
		public FolderService(IDatabaseAccessor queryExecutor) : base(queryExecutor)
		{
		}

		/// <summary>
		/// Creates a new folder with the given name within the given module.
		/// </summary>
		/// <param name="folderName">The name of the folder.</param>
		/// <param name="moduleId">The module within which to create the folder.</param>
		public IFolder CreateNewFolder(string folderName, int moduleId)
		{
			return this.CreateNewFolder(folderName, moduleId, null);
		}

		/// <summary>
		/// Creates a new folder with the given name and parentFolder within the given module.
		/// </summary>
		/// <param name="folderName">The name of the folder.</param>
		/// <param name="moduleId">The module within which to create the folder.</param>
		public IFolder CreateNewFolder(string folderName, int moduleId, IFolder parentFolder)
		{
			// The id is max plus one across all projects, read and then inserted in two separate
			// queries; concurrent creators can get the same id.
			int newId = this.GetNextFolderId();

			Field[] fields = new Field[]
			{
				KnownFields.Folder.Id,
				KnownFields.Folder.Project,
				KnownFields.Folder.Name,
				KnownFields.Folder.Module,
				KnownFields.Folder.ParentFolderId
			};
			object[] parameters = new object[]
			{
				newId,
				this.ProjectId,
				folderName,
				moduleId,
				parentFolder != null ? new Nullable<int>(parentFolder.Id) : null
			};

			var q = Query.Insert(fields, parameters);

			this.ExecuteNonQuery(q);

			// Listeners are notified only after the insert succeeds; a failed insert throws before
			// this line.
			this.FoldersModified?.Invoke(this, moduleId);

			// The returned record is built from the values just written, not read back from the
			// database.
			return new FolderRecord(newId, folderName, parentFolder != null ? new Nullable<int>(parentFolder.Id) : null);
		}

		/// <summary>
		/// Renames the folder.
		/// </summary>
		/// <param name="folder">The folder to rename.</param>
		/// <param name="moduleId">The module id.</param>
		/// <param name="newFolderName">The new name of the folder.</param>
		public void RenameFolder(IFolder folder, int moduleId, string newFolderName)
		{
			// Only the id is matched, so the folder is renamed whatever project or module it is
			// in; moduleId is used only for the event.
			var query = Query.Update(KnownFields.Folder.Name, newFolderName).Where(Condition.Equal(KnownFields.Folder.Id, folder.Id));
			this.ExecuteNonQuery(query);
			this.FoldersModified?.Invoke(this, moduleId);
		}

		/// <summary>
		/// Deletes the folder.
		/// </summary>
		/// <param name="folder">The folder.</param>
		/// <param name="moduleId">The module id.</param>
		public void DeleteFolder(IFolder folder, int moduleId)
		{
			// Subfolders and items that point at this folder are not touched here.
			var query = Query.DeleteFrom(KnownTables.Folders).Where(Condition.Equal(KnownFields.Folder.Id, folder.Id));
			this.ExecuteNonQuery(query);
			this.FoldersModified?.Invoke(this, moduleId);
		}

		/// <summary>
		/// Gets all folders in the given module.
		/// </summary>
		/// <param name="moduleId">The module.</param>
		/// <returns>The folders in the module.</returns>
		public DataTable GetAllFolders(int moduleId)
		{
			var query = Query
			.SelectAllFrom(KnownTables.Folders)
			.Where(Condition.Equal(KnownFields.Folder.Module, moduleId),
				Condition.Equal(KnownFields.Folder.Project, this.ProjectId))
			.OrderByAscending(KnownFields.Folder.Name);

			return this.ExecuteDataTable(query);
		}

		/// <summary>
		/// Gets the folder by the given id.
		/// </summary>
		/// <param name="folderId">The folder id.</param>
		/// <returns>The folder.</returns>
		public IFolder GetFolder(int folderId)
		{
			var query = Query
			.SelectAllFrom(KnownTables.Folders)
			.Where(Condition.Equal(KnownFields.Folder.Id, folderId));

			var folders = this.ExecuteDataTable(query);

			if (folders.Rows.Count > 0)
			{
				// Ids are not filtered by project, so the first matching row is used.
				return this.DataRowToFolder(folders.Rows[0]);
			}
			return null;
		}

		/// <summary>
		/// Returns a list of all folders in order setup for display.
		/// </summary>
		/// <param name="moduleId">The module id.</param>
		/// <returns>The ordered list of folders.</returns>
		public List<IFolder> GetFolderList(int moduleId)
		{
			List<IFolder> folders = new List<IFolder>();

			DataTable folderTable = this.GetAllFolders(moduleId);
			// Returns an empty list, never null.
			if (folderTable == null) { return folders; }

			// Rows arrive ordered by name. Each child is placed right after its parent, or just
			// before its own child if that child is already in the list. Example: with A(1), B(2,
			// parent 1) and C(3, parent 2) read as C, B, A, the list becomes C, then B C, then A B
			// C.
			foreach (DataRow row in folderTable.Rows)
			{
				IFolder newFolder = this.DataRowToFolder(row);
				if (newFolder.ParentFolderId != null)
				{
					bool added = false;
					for (int i = 0; i < folders.Count; i++)
					{
						if (folders[i].Id == newFolder.ParentFolderId)
						{
							folders.Insert(i + 1, newFolder);
							added = true;
							break;
						}
						// Handles a child that was read before its parent, so the parent is placed
						// ahead of it.
						if (folders[i].ParentFolderId == newFolder.Id)
						{
							folders.Insert(i, newFolder);
							added = true;
							break;
						}
					}

					if (!added)
					{
						// A child whose parent and children are not yet in the list goes at the
						// end until the list is put in tree order below.
						folders.Add(newFolder);
					}
				}
				//Top level object order doesn't really matter.
				else
				{
					// Top-level folders go to the front, so they come out in reverse name order.
					folders.Insert(0, newFolder);
				}
			}

			return OrderByHierarchy(folders);
		}

		/// <summary>
		/// Places each folder directly after its parent, keeping the given order among siblings.
		/// </summary>
		private static List<IFolder> OrderByHierarchy(List<IFolder> folders)
		{
			List<IFolder> ordered = new List<IFolder>();
			foreach (IFolder folder in folders)
			{
				if (!folders.Exists(f => f.Id == folder.ParentFolderId))
				{
					AddWithChildren(folder, folders, ordered);
				}
			}
			foreach (IFolder folder in folders)
			{
				if (!ordered.Contains(folder)) { AddWithChildren(folder, folders, ordered); }
			}
			return ordered;
		}

		/// <summary>
		/// Adds the folder and then its subfolders, depth first.
		/// </summary>
		private static void AddWithChildren(IFolder folder, List<IFolder> folders, List<IFolder> ordered)
		{
			if (ordered.Contains(folder)) { return; }
			ordered.Add(folder);
			foreach (IFolder child in folders)
			{
				if (child.ParentFolderId == folder.Id) { AddWithChildren(child, folders, ordered); }
			}
		}

		/// <summary>
		/// Returns a boolean indicating if a folder with the given title exists in the database or not.
		/// </summary>
		/// <param name="folderName">The name of the folder.</param>
		/// <returns>True if the folder exists, false otherwise.</returns>
		public bool FolderExists(string folderName, int moduleId)
		{
			var query = Query
			.SelectAllFrom(KnownTables.Folders)
			.Where(Condition.Equal(KnownFields.Folder.Name, folderName),
				Condition.Equal(KnownFields.Folder.Module, moduleId),
				Condition.Equal(KnownFields.Folder.Project, this.ProjectId));

			DataTable folderTable = this.ExecuteDataTable(query);
			if (folderTable != null && folderTable.Rows.Count > 0)
			{
				// A match counts only when its stored name is not blank.
				if (!string.IsNullOrWhiteSpace(folderTable.Rows[0]["Name"].ToString())) { return true; }
			}

			return false;
		}

		/// <summary>
		/// Gets the next unused folder id.
		/// </summary>
		/// <returns>The new folder id.</returns>
		private int GetNextFolderId()
		{
			var query = Query.Select(Function.Max(KnownFields.Folder.Id));
			var result = this.ExecuteDataTable(query);

			if (result != null && result.Rows.Count > 0)
			{
				int newId;
				// MAX over an empty table returns DBNull, whose ToString is empty, so TryParse
				// fails and the first id is 1.
				if (int.TryParse(result.Rows[0][0].ToString(), out newId))
				{
					return newId + 1;
				}
				return 1;
			}

			return 1;
		}

		/// <summary>
		/// Moves the item of the table's type into the given folder.
		/// </summary>
		/// <param name="sourceTable">The source table.</param>
		/// <param name="projectIdField">The project id field getting the data from.</param>
		/// <param name="itemId">The item id.</param>
		/// <param name="folder">The folder to move the item into.</param>
		/// <returns>True if successful.</returns>
		public bool MoveItemIntoFolder(Table sourceTable, Field projectIdField, int itemId, IFolder folder)
		{
			Field itemIdField = sourceTable.GetFieldByName("Id");
			Field folderIdField = sourceTable.GetFieldByName("FolderId");
			// When there is no column called FolderId, the first foreign key to the Folders table
			// is used, taking its first referencing column.
			if (folderIdField == null)
			{
				foreach (ForeignKey foreignKey in sourceTable.ForeignKeys)
				{
					if (foreignKey.ReferencedTable == KnownTables.Folders)
					{
						folderIdField = foreignKey.ReferencingFields[0];
						break;
					}
				}
			}

			if (itemIdField == null)
			{
				throw new InvalidOperationException(string.Format("Cannot move item folder for table {0}. It is missing the required Id field.", sourceTable.Name));
			}
			if (folderIdField == null)
			{
				throw new InvalidOperationException(string.Format("Cannot move item folder for table {0}. There is no FolderId field and no reference to the Folder table can be found.", sourceTable.Name));
			}

			// A null folder moves the item to the top level.
			Nullable<int> newFolderId = folder != null ? new Nullable<int>(folder.Id) : null;
			var query = Query.Update(folderIdField, newFolderId)
				.Where(Condition.Equal(itemIdField, itemId), Condition.Equal(projectIdField, this.ProjectId));

			if (this.ExecuteNonQuery(query) > 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Moves the item of the table's type into the given folder. Finds the Project field from either a Project field or a foriegn key.
		/// </summary>
		/// <param name="sourceTable">The source table.</param>
		/// <param name="itemId">The item id.</param>
		/// <param name="folder">The folder id.</param>
		/// <returns>True if successful.</returns>
		public bool MoveItemIntoFolder(Table sourceTable, int itemId, IFolder folder)
		{
			// Uses a Project column if there is one, otherwise the first foreign key to the
			// Project table.
			Field projectIdField = sourceTable.GetFieldByName("Project");
			if (projectIdField == null)
			{
				foreach (ForeignKey foreignKey in sourceTable.ForeignKeys)
				{
					if (foreignKey.ReferencedTable == KnownTables.Project)
					{
						projectIdField = foreignKey.ReferencingFields[0];
						break;
					}
				}
			}
			if (projectIdField == null)
			{
				throw new InvalidOperationException(string.Format("Cannot move item folder for table {0}. There is no Project field and no reference to the Projects table can be found.", sourceTable.Name));
			}

			return this.MoveItemIntoFolder(sourceTable, projectIdField, itemId, folder);
		}

		///<summary>
		///Moves the folder into the given folder.
		///</summary>
		///<param name="folder">The folder to move.</param>
		///<param name="parentFolder">The parent folder to move the folder to.</param>
		///<returns>True if successful.</returns>
		public bool MoveFolderToFolder(IFolder folder, IFolder parentFolder)
		{
			// The move is not checked for cycles, so a folder can be set as the parent of its own
			// ancestor.
			if (folder == null) { return false; }
			Nullable<int> newFolderId = parentFolder != null ? new Nullable<int>(parentFolder.Id) : null;

			var query = Query.Update(KnownFields.Folder.ParentFolderId, newFolderId).Where(Condition.Equal(KnownFields.Folder.Id, folder.Id));
			if (this.ExecuteNonQuery(query) > 0)
			{
				// The caller's folder object is updated only if a row actually changed.
				folder.ParentFolderId = parentFolder != null ? new Nullable<int>(parentFolder.Id) : null;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Removes the item from the folder and resets to the default Project folder.
		/// </summary>
		/// <param name="moduleTable">The module table.</param>
		/// <param name="folder">The folder to remove the item from.</param>
		/// <returns><c>true</c> if successful; otherwise <c>false</c>.</returns>
		public bool RemoveItemFromFolder(Table moduleTable, IFolder folder)
		{
			Field idField = moduleTable.GetFieldByName("Id");
			Field folderIdField = moduleTable.GetFieldByName("FolderId");
			if (folderIdField == null)
			{
				foreach (ForeignKey foreignKey in moduleTable.ForeignKeys)
				{
					if (foreignKey.ReferencedTable == KnownTables.Folders)
					{
						// Unlike MoveItemIntoFolder, this picks the referencing column that pairs
						// with Folder.Id; when several keys match, the last one wins.
						for (int i = 0; i < foreignKey.ReferencedFields.Count; i++)
						{
							if (foreignKey.ReferencedFields[i] == KnownFields.Folder.Id)
							{
								folderIdField = foreignKey.ReferencingFields[i];
							}
						}
					}
				}
			}

			Field projectIdField = moduleTable.GetFieldByName("Project");
			if (projectIdField == null)
			{
				foreach (ForeignKey foreignKey in moduleTable.ForeignKeys)
				{
					if (foreignKey.ReferencedTable == KnownTables.Project)
					{
						for (int i = 0; i < foreignKey.ReferencedFields.Count; i++)
						{
							if (foreignKey.ReferencedFields[i] == KnownFields.Project.Id)
							{
								projectIdField = foreignKey.ReferencingFields[i];
							}
						}
					}
				}
			}


			if (idField == null)
			{
				throw new InvalidOperationException(string.Format("Cannot move item folder for table {0}. It is missing the required Id field.", moduleTable.Name));
			}
			if (folderIdField == null)
			{
				throw new InvalidOperationException(string.Format("Cannot move item folder for table {0}. It is missing the required FolderId field.", moduleTable.Name));
			}
			if (projectIdField == null)
			{
				throw new InvalidOperationException(string.Format("Cannot move item folder for table {0}. It is missing the required Project field.", moduleTable.Name));
			}

			// Subfolders are promoted to the top level before the items are cleared. This runs
			// even when no items are cleared, and neither step runs in a transaction.
			var subFolderquery = Query.Update(KnownFields.Folder.ParentFolderId, null).
				Where(Condition.Equal(KnownFields.Folder.ParentFolderId, folder.Id),
					   Condition.Equal(KnownFields.Folder.Project, this.ProjectId));
			this.ExecuteNonQuery(subFolderquery);

			var query = Query.Update(folderIdField, null).
				Where(Condition.Equal(folderIdField, folder.Id),
					   Condition.Equal(projectIdField, this.ProjectId));

			// Returns false when the folder held no items, even though its subfolders may have
			// been promoted.
			if (this.ExecuteNonQuery(query) > 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// This creates a new folder based off the data row.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <returns></returns>
		IFolder DataRowToFolder(DataRow row)
		{
			// A null id becomes int.MinValue, not an exception.
			int id = row.GetValueAsInteger("id", int.MinValue);
			string name = row.GetValueAsString("Name", "");

			Nullable<int> parentId = null;
			if (row["ParentFolderID"] != DBNull.Value)
			{
				parentId = row.GetValueAsInteger("ParentFolderID", int.MinValue);
			}

			return new FolderRecord(id, name, parentId);
		}
	}
}
