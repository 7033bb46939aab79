/*
 * Event data for a project-tree context menu: SelectedObjects starts empty and is filled in place,
 * since its setter is private.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Core.Services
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
