/*
 * Project tree contract: creates typed tree folders, attaches an explorer, manages tree images and
 * controls, reloads the tree, reads dropped objects, and publishes context menu openings.
 */
using System;
using System.Windows.Forms;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using System.Drawing;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Infrastructure.Interface;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IProjectTreeService
    {
        event EventHandler<ContextMenuStripEventArgs> ProjectTreeContextMenuOpening;

        /// <summary>
        /// T is the item type of the node's listener. folder is optional and defaults to null, and
        /// folder events go to a separate IFolder listener.
        /// </summary>
        IProjectTreeFolder<T> CreateProjectTreeNode<T>(string nodeName, string imageKey,
            IProjectTreeRootNodeHost host, IProjectTreeListener<T> listener, IProjectTreeListener<IFolder> folderListener, IFolder folder = null);

        void SetProjectTree(IProjectExplorer projectTreeView);

        void AddProjectTreeImage(Image image, string imageKey);
        object GetProjectTreeDroppedObject(DragEventArgs dragDropData);
        void AddProjectTreeControl(string label, Control control, Image showHideImage);

        void ReloadProjectTree();

        void NotifyProjectTreeContextMenuListeners(ContextMenuStripEventArgs contextMenuStrip);
    }
}
