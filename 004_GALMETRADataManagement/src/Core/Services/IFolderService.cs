/*
 * Declares folder management keyed by an int module id: create, rename, delete, existence check,
 * listing as a DataTable or as IFolder objects, and moving items or folders between folders.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IFolderService
    {
        /// <summary>
        /// The event payload is a bare int rather than an EventArgs type.
        /// </summary>
        event EventHandler<int> FoldersModified;

        IFolder CreateNewFolder(string folderName, int moduleId);
        IFolder CreateNewFolder(string folderName, int moduleId, IFolder parentFolderId);

        void RenameFolder(IFolder folder, int moduleId, string newFolderName);

        bool FolderExists(string folderName, int moduleId);

        void DeleteFolder(IFolder folder, int moduleId);

        DataTable GetAllFolders(int moduleId);

        List<IFolder> GetFolderList(int moduleId);

        IFolder GetFolder(int folderId);

        bool RemoveItemFromFolder(Table moduleTable, IFolder folder);

        /// <summary>
        /// Two overloads differ only in whether the project id Field is passed; both report success
        /// as bool.
        /// </summary>
        bool MoveItemIntoFolder(Table moduleTable, Field projectIdField, int itemId, IFolder folder);
        bool MoveItemIntoFolder(Table moduleTable, int itemId, IFolder folder);

        bool MoveFolderToFolder(IFolder folderId, IFolder parentFolderId);

    }
}
