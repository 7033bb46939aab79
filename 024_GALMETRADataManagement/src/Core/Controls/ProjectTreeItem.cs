/*
 * Wraps one UltraTreeNode as a leaf item of the project tree holding a value of type T. It
 * forwards the user's actions on it (activate, select, rename, delete, context menu, move) to an
 * item listener, passing that value. ProjectTreeFolder.AddItem creates, tags and attaches the
 * node; this class only keeps a reference to it and never sets the Tag.
 */
using System;
using Infragistics.Win.UltraWinTree;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using System.Windows.Forms;
using GALMETRA.DataManagement.Infrastructure.Interface.Interfaces;

namespace GALMETRA.DataManagement.Core.Controls
{
    internal class ProjectTreeItem<T> : IProjectTreeItem<T>
    {
        private UltraTreeNode m_node;
        private T m_item;
        /// <summary>
        /// Empty when AddItem found no image for the requested key.
        /// </summary>
        private readonly string m_imageKey = string.Empty;
        /// <summary>
        /// May be null; each action then does nothing, and GetContextMenu returns null.
        /// </summary>
        private IProjectTreeListener<T> m_listener;

        public ProjectTreeItem(UltraTreeNode node, T value, IProjectTreeListener<T> listener, string imageKey)
        {
            m_node = node;
            m_item = value;
            m_listener = listener;
            m_imageKey = imageKey;
        }

        #region IItem Members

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

        public T Item
        {
            get
            {
                return m_item;
            }
            set
            {
                m_item = value;
            }
        }

        public string ImageKey
        {
            get
            {
                return m_imageKey;
            }
        }

        #endregion

        #region ISubTypeContainer Members

        public object ObjectOfSubType
        {
            get { return m_item; }
        }

        #endregion

        public bool IsFolder
        {
            get { return false; }
        }

        #region IActivable Members

        public void Activate()
        {
            // The loop starts at the node itself, so the node and every ancestor up to the root
            // are expanded before the listener is told.
            for (UltraTreeNode parentNode = m_node; parentNode != null; parentNode = parentNode.Parent)
            {
                parentNode.Expanded = true;
            }

            if (m_listener != null)
            {
                m_listener.ProjectTreeItemActivated(m_item);
            }
        }

        #endregion

        public void Select()
        {
            // Same expansion as Activate, so the item becomes visible; the node's Selected flag is
            // not set here.
            for (UltraTreeNode parentNode = m_node; parentNode != null; parentNode = parentNode.Parent)
            {
                parentNode.Expanded = true;
            }

            if (m_listener != null)
            {
                m_listener.ProjectTreeItemSelected(m_item);
            }
        }

        public void Delete()
        {
            if (m_listener != null)
            {
                m_listener.DeleteProjectTreeItem(m_item);
            }
        }

        public void Rename()
        {
            if (m_listener != null)
            {
                m_listener.RenameProjectTreeItem(m_item);
            }
        }

        public ContextMenuStrip GetContextMenu()
        {
            if (m_listener != null)
            {
                return m_listener.GetProjectTreeItemContextMenu(m_item);
            }
            return null;
        }

        #region IMovable Members

        public void Moved(object fromFolder, object toFolder)
        {
            // For an item, the parent node is the folder node whose Tag its ProjectTreeFolder set;
            // without it, or without a listener, the move is ignored.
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
                // Thrown as ArgumentNullException for an argument that is not a folder as well;
                // only the message differs.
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

            // Only the Items lists change here and the node is not reattached. m_listener is known
            // to be set because of the guard above.
            fromTreeFolder.Items.Remove(this);
            toTreeFolder.Items.Add(this);
            m_listener.MoveItemToFolder(m_item, toTreeFolder.Item);
        }

        /// <summary>
        /// Returns the declared T rather than the runtime type of m_item, so it still answers when
        /// m_item is null.
        /// </summary>
        public Type GetSubType()
        {
            return typeof(T);
        }
        #endregion
    }
}
