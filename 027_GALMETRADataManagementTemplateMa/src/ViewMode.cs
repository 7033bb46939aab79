/*
 * Lists the three modes, Load, Edit and Insert, that SetField and SetTable take with their item.
 */
namespace GALMETRA.DataManagement.TemplateManager
{
    public enum ViewMode
    {
        Load,
        Edit,
        Insert
    }
}
