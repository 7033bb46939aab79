/*
 * Declares a callback type that takes no arguments and returns nothing, named for a tree view
 * refresh.
 */
namespace GALMETRA.DataManagement.TemplateManager
{
    public delegate void RefreshTreeView();
}
