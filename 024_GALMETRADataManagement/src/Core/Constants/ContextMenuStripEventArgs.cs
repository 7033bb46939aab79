/*
 * Event data for a project tree context menu opening: the selected objects (a list that starts
 * empty and is filled by adding), a root-node flag and a menu item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Core.Constants
{
    public class ContextMenuStripEventArgs : EventArgs
    {
        public List<object> SelectedObjects { get; private set; }
        public bool RootNode { get; set; }
        public ToolStripMenuItem ToolStripMenuItemForProjectTree { get; set; }
        public ContextMenuStripEventArgs()
        {
            SelectedObjects = new List<object>();
        }
    }
}
