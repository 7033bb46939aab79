using System.Windows.Forms;

namespace GALMETRA.DataManagement.ProjectManager.ProjectTree
{
    /// <summary>
    /// Gives the project tree context menus of a module's root node, folders and items.
    /// </summary>
    public interface IContextMenuHandler
    {
        ContextMenuStrip GetMenuForItem();

        ContextMenuStrip GetMenuForRoot();

        ContextMenuStrip GetMenuForFolder();
    }
}
