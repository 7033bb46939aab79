// Stands in for Microsoft.Practices.CompositeUI.IWorkspace (Composite UI Application Block): a
// place on screen that shows smart parts.
namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// A place that shows smart parts; registered in a work item's <see cref="WorkItem.Workspaces"/>
    /// under its name.
    /// </summary>
    public interface IWorkspace
    {
        /// <summary>
        /// Shows the smart part in this workspace.
        /// </summary>
        void Show(object smartPart);
    }
}
