namespace GALMETRA.DataManagement.ProjectManager.ProjectTree
{
    /// <summary>
    /// A project tree node that can be opened (double click) and selected.
    /// </summary>
    public interface IActivable
    {
        void Activate();

        void Select();

        /// <summary>
        /// The context menu of the node; null when it has none.
        /// </summary>
        System.Windows.Forms.ContextMenuStrip GetContextMenu();
    }
}
