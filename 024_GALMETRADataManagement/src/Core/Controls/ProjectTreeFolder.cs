/*
 * Wraps an Infragistics UltraTreeNode as a folder of a project tree and keeps lists of child
 * folders and child items in step with the node's child nodes. AddFolder and AddItem create child
 * nodes keyed by fresh GUIDs and store the wrapper in each node's Tag. The Remove methods find
 * those nodes again through the Tag. Actions on the folder itself are forwarded with its IFolder
 * to a folder listener, while child items get the item listener. PopulateFolders builds the
 * hierarchy from flat IFolder records, and the expanded-state methods save and restore which
 * folders are open by folder id.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;

using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.Infrastructure.Interface.Interfaces;

namespace GALMETRA.DataManagement.Core.Controls
{
    /// <summary>
    /// The folder carries an IFolder of its own but holds items of type T, so it keeps two
    /// listeners: one for T that it hands to its items, and one for IFolder that it uses for
    /// itself.
    /// </summary>
    internal class ProjectTreeFolder<T> : IProjectTreeFolder<T>
    {
        private UltraTreeNode m_node;
        /// <summary>
        /// AddItem, AddFolder and the Remove methods keep this list and the next in step with
        /// m_node.Nodes. Moved changes these lists without touching any node.
        /// </summary>
        private List<IProjectTreeItem<T>> m_items = new List<IProjectTreeItem<T>>();
        private List<IProjectTreeFolder<T>> m_folders = new List<IProjectTreeFolder<T>>();
        private readonly IProjectTreeListener<T> m_listener;
        /// <summary>
        /// May be null; each folder action then does nothing, and GetContextMenu returns null.
        /// </summary>
        private IProjectTreeListener<IFolder> m_folderListener;
        /// <summary>
        /// Null for a folder with no IFolder behind it, which FolderId reports as -1.
        /// </summary>
        private IFolder m_folder;
        private readonly string m_imageKey = string.Empty;
        private ProjectTreeControl m_parentControl;

        public ProjectTreeFolder(UltraTreeNode node, string imageKey, IFolder folder, IProjectTreeListener<T> listener, IProjectTreeListener<IFolder> folderListener, ProjectTreeControl projectTreeControl)
        {
            // The image is added only when the shared image list knows the key, but the key is
            // stored either way, so ImageKey may name an image that is not shown.
            if (ProjectTreeImageList.Images.ContainsKey(imageKey))
            {
                node.LeftImages.Add(ProjectTreeImageList.Images[imageKey]);
            }
            m_node = node;
            m_listener = listener;
            m_folderListener = folderListener;
            m_folder = folder;
            // Setting the Tag here is what lets the parent's RemoveFolder find this node again, so
            // AddFolder does not set it itself.
            m_node.Tag = this;
            m_imageKey = imageKey;
            m_parentControl = projectTreeControl;
        }

        #region IProjectTreeFolder Members

        public List<IProjectTreeFolder<T>> Folders
        {
            get { return m_folders; }
        }

        public string Text
        {
            get
            {
                return m_node.Text;
            }
            set
            {
                m_node.Text = value;
            }
        }

        public string ImageKey
        {
            get
            {
                return m_imageKey; ;
            }
        }

        public List<IProjectTreeItem<T>> Items
        {
            get { return m_items; }
        }

        public IProjectTreeItem<T> AddItem(string text, T value, string imageKey)
        {
            // A new GUID as node key keeps keys unique among siblings, so two items may share the
            // same display text.
            UltraTreeNode child = new UltraTreeNode(Guid.NewGuid().ToString(), text);
            m_node.Nodes.Add(child);
            if (ProjectTreeImageList.Images.ContainsKey(imageKey))
            {
                child.LeftImages.Add(ProjectTreeImageList.Images[imageKey]);
            }
            else
            {
                // Cleared so that the item's ImageKey only names an image that is actually on the
                // node.
                imageKey = string.Empty;
            }

            var newItem = new ProjectTreeItem<T>(child, value, m_listener, imageKey);
            m_items.Add(newItem);
            // ProjectTreeItem does not set the Tag itself, so it is set here for RemoveItem to
            // find the node.
            child.Tag = newItem;
            return newItem;
        }

        public IProjectTreeFolder<T> AddFolder(string text, IFolder folder)
        {
            // Uses the folder image that ProjectTreeImageList preloads.
            return AddFolder(text, folder, ProjectTreeImageList.FolderImageKey);
        }

        public IProjectTreeFolder<T> AddFolder(string text, IFolder folder, string imageKey)
        {
            UltraTreeNode child = new UltraTreeNode(Guid.NewGuid().ToString(), text);
            m_node.Nodes.Add(child);
            // The child folder shares both listeners and the owning control with this folder.
            var newItem = new ProjectTreeFolder<T>(child, imageKey, folder, m_listener, m_folderListener, m_parentControl);
            m_folders.Add(newItem);
            return newItem;
        }

        /// <summary>
        /// A folder that is not a direct child of this one is ignored.
        /// </summary>
        public void RemoveFolder(IProjectTreeFolder<T> groupToRemove)
        {
            if (m_folders.Contains(groupToRemove))
            {
                // The node is found by its Tag reference, so the node wrapped by the folder passed
                // in is removed even when names are duplicated.
                foreach (UltraTreeNode childNode in m_node.Nodes)
                {
                    if (ReferenceEquals(childNode.Tag, groupToRemove))
                    {
                        m_node.Nodes.Remove(childNode);
                        break;
                    }
                }
                m_folders.Remove(groupToRemove);
            }
        }

        public void RemoveItem(IProjectTreeItem<T> itemToRemove)
        {
            if (m_items.Contains(itemToRemove))
            {
                foreach (UltraTreeNode childNode in m_node.Nodes)
                {
                    if (ReferenceEquals(childNode.Tag, itemToRemove))
                    {
                        m_node.Nodes.Remove(childNode);
                        break;
                    }
                }
                m_items.Remove(itemToRemove);
            }
        }

        public void Clear()
        {
            // Each subfolder is emptied depth-first before its own node is removed. Index 0 is
            // always taken because each RemoveFolder or RemoveItem call shrinks the list.
            while (m_folders.Count > 0)
            {
                m_folders[0].Clear();
                RemoveFolder(m_folders[0]);
            }
            while (m_items.Count > 0)
            {
                RemoveItem(m_items[0]);
            }
        }

        public void Expand()
        {
            // Ancestors are opened from the nearest one up to the root, so the folder is reachable
            // on screen before it is expanded itself.
            for (UltraTreeNode parentNode = m_node.Parent; parentNode != null; parentNode = parentNode.Parent)
            {
                parentNode.Expanded = true;
            }
            m_node.Expanded = true;
        }

        public bool Expanded
        {
            get
            {
                return m_node.Expanded;
            }
        }

        public void Collapse()
        {
            // Unlike Expand, ancestors are left as they are.
            m_node.CollapseAll();
        }

        #endregion

        /// <summary>
        /// Depth-first search of the descendants by IFolder.Id, checking each child before its
        /// subtree; this folder's own id is never compared. With folder 5 under folder 3 under this
        /// one, GetSubFolder(5) checks 3, then searches inside 3 and finds 5. Returns null when
        /// nothing matches.
        /// </summary>
        public IProjectTreeFolder<T> GetSubFolder(int folderId)
        {
            foreach (IProjectTreeFolder<T> subFolder in m_folders)
            {
                if (subFolder.Item.Id == folderId)
                {
                    return subFolder;
                }
                IProjectTreeFolder<T> searchResult = subFolder.GetSubFolder(folderId);
                if (searchResult != null)
                {
                    return searchResult;
                }
            }
            return null;
        }

        /// <summary>
        /// Case-insensitive lookup by display text. This folder's own items are checked before any
        /// subfolder, then the subfolders are searched in order, depth-first, so the first match
        /// wins when names repeat.
        /// </summary>
        public IProjectTreeItem<T> GetItem(string name)
        {
            foreach (IProjectTreeItem<T> childItem in m_items)
            {
                if (childItem.Text.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return childItem;
                }
            }
            foreach (IProjectTreeFolder<T> childFolder in m_folders)
            {
                IProjectTreeItem<T> childItem = childFolder.GetItem(name);
                if (childItem != null)
                {
                    return childItem;
                }
            }
            return null;
        }

        #region IProjectTreeItem Members

        public void Hide()
        {
            m_node.Visible = false;
            // Both the node's own Visible flag and the owning ProjectTreeControl are updated.
            m_parentControl.HideNode(m_node);
        }

        public void Show()
        {
            m_node.Visible = true;
            m_parentControl.ShowNode(m_node);
        }

        public int FolderId
        {
            get
            {
                // -1 stands for a folder built without an IFolder.
                if (m_folder != null)
                {
                    return m_folder.Id;
                }
                return -1;
            }
        }
        #endregion

        #region IProjectTreeItem<IFolder> Members

        /// <summary>
        /// Records are taken in list order, so a parent must come before its children. For [A (id
        /// 1, no parent), B (id 2, parent 1)], B goes under A. In the reverse order,
        /// GetSubFolder(1) finds nothing yet and B lands at this level beside A. A parent id that
        /// matches no descendant, including this folder's own id, also puts the folder at this
        /// level.
        /// </summary>
        public void PopulateFolders(List<IFolder> folders)
        {
            foreach (IFolder folder in folders)
            {
                if (folder.ParentFolderId.HasValue)
                {
                    IProjectTreeFolder<T> parentFolder = GetSubFolder(folder.ParentFolderId.Value);
                    if (parentFolder != null)
                    {
                        parentFolder.AddFolder(folder.Name, folder);
                    }
                    else
                    {
                        AddFolder(folder.Name, folder);
                    }
                }
                else
                {
                    AddFolder(folder.Name, folder);
                }
            }
        }

        /// <summary>
        /// Walks this folder and all its descendants in pre-order and lists the FolderId of each
        /// expanded one, including this folder, so an expanded folder without an IFolder adds -1.
        /// RestoreExpandedState takes a list of the same form.
        /// </summary>
        public List<int> GetExpandedFolderIds()
        {
            List<int> expandedFolderIds = new List<int>();
            AddExpandedFolderIds(this, expandedFolderIds);
            return expandedFolderIds;
        }

        private void AddExpandedFolderIds(IProjectTreeFolder<T> folderNode, List<int> folderIds)
        {
            if (folderNode.Expanded)
            {
                folderIds.Add(folderNode.FolderId);
            }
            foreach (var childFolder in folderNode.Folders)
            {
                AddExpandedFolderIds(childFolder, folderIds);
            }
        }

        public void RestoreExpandedState(List<int> expandedFolderIds)
        {
            ExpandFolderFromList(this, expandedFolderIds);
        }

        /// <summary>
        /// Expand also opens every ancestor, so one listed deep folder opens its whole path even
        /// when its ancestors are not listed. Unknown or repeated ids simply never match or match
        /// again harmlessly.
        /// </summary>
        private void ExpandFolderFromList(IProjectTreeFolder<T> folderNode, List<int> expandedFolderIds)
        {
            if (expandedFolderIds.Contains(folderNode.FolderId))
            {
                folderNode.Expand();
            }
            foreach (var childFolder in folderNode.Folders)
            {
                ExpandFolderFromList(childFolder, expandedFolderIds);
            }
        }
        #endregion

        #region IProjectTreeItem<IFolder> Members

        /// <summary>
        /// Replacing the IFolder does not change the node text or FolderId's source until read
        /// again.
        /// </summary>
        public IFolder Item
        {
            get
            {
                return m_folder;
            }
            set
            {
                m_folder = value;
            }
        }

        #endregion

        #region IActivable Members

        public void Activate()
        {
            if (m_folderListener != null)
            {
                m_folderListener.ProjectTreeItemActivated(m_folder);
            }
        }

        #endregion

        public void Select()
        {
            // The node is selected before the listener is told. Unlike ProjectTreeItem.Select, no
            // ancestors are expanded.
            m_node.Selected = true;

            if (m_folderListener != null)
            {
                m_folderListener.ProjectTreeItemSelected(m_folder);
            }
        }

        public void Delete()
        {
            if (m_folderListener != null)
            {
                m_folderListener.DeleteProjectTreeItem(m_folder);
            }
        }

        public void Rename()
        {
            if (m_folderListener != null)
            {
                m_folderListener.RenameProjectTreeItem(m_folder);
            }
        }

        public ContextMenuStrip GetContextMenu()
        {
            if (m_folderListener != null)
            {
                return m_folderListener.GetProjectTreeItemContextMenu(m_folder);
            }
            return null;
        }

        #region ISubTypeContainer Members

        /// <summary>
        /// Returns the item type T even though the folder's own object is an IFolder, as
        /// ObjectOfSubType shows.
        /// </summary>
        public Type GetSubType()
        {
            return typeof(T);
        }

        public bool IsFolder
        {
            get { return true; }
        }

        #endregion

        #region ISubTypeContainer Members

        public object ObjectOfSubType
        {
            get { return m_folder; }
        }

        #endregion

        #region IMovable Members
        /// <summary>
        /// Returns silently when there is no item listener or when the node has no parent node
        /// carrying a Tag, such as a folder at the top of the tree. Otherwise only the Folders
        /// lists of the two folders change and m_node stays where it is. The folder listener, if
        /// set, gets this folder's IFolder and the destination's IFolder.
        /// </summary>
        public void Moved(object fromFolder, object toFolder)
        {
            if (m_listener == null || m_node == null || m_node.Parent == null || m_node.Parent.Tag == null)
            {
                return;
            }
            IProjectTreeFolder<T> fromTreeFolder = fromFolder as IProjectTreeFolder<T>;
            if (fromTreeFolder == null)
            {
                string message;
                if (fromFolder == null)
                {
                    message = "fromFolder parameter is not expected to be null!";
                }
                else
                {
                    message = string.Format("fromFolder is type of '{0}' and cannot be converted to IProjectTreeFolder<T>", fromFolder.GetType().ToString());
                }
                // An ArgumentNullException is thrown for a wrong type as well as for null; the
                // message tells the two cases apart.
                throw new ArgumentNullException(message);
            }
            IProjectTreeFolder<T> toTreeFolder = toFolder as IProjectTreeFolder<T>;
            if (toTreeFolder == null)
            {
                string message;
                if (toFolder == null)
                {
                    message = "toFolder parameter is not expected to be null!";
                }
                else
                {
                    message = string.Format("toFolder is type of '{0}' and cannot be converted to IProjectTreeFolder<T>", toFolder.GetType().ToString());
                }
                throw new ArgumentNullException(message);
            }
            fromTreeFolder.Folders.Remove(this);
            toTreeFolder.Folders.Add(this);
            // Goes through m_folderListener, which may be null, in which case the listener is
            // not told.
            if (m_folderListener != null)
            {
                m_folderListener.MoveItemToFolder(m_folder, toTreeFolder.Item);
            }
        }

        #endregion
    }
}
