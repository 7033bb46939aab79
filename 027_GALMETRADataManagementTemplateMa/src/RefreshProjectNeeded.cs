/*
 * Declares a callback type that takes no arguments and returns nothing, named for a project
 * refresh.
 */
namespace GALMETRA.DataManagement.TemplateManager
{
    public delegate void RefreshProjectNeeded();
}
