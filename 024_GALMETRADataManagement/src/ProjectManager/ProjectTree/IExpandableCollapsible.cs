namespace GALMETRA.DataManagement.ProjectManager.ProjectTree
{
    /// <summary>
    /// A project tree node that can be expanded and collapsed ("Expand All", "Collapse All").
    /// </summary>
    public interface IExpandableCollapsible
    {
        void Expand();

        void Collapse();
    }
}
