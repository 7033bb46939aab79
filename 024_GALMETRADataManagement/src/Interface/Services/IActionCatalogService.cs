namespace GALMETRA.DataManagement.Interface.Services
{
    /// <summary>
    /// Service registered in a work item to hold and activate the core actions.
    /// </summary>
    public interface IActionCatalogService
    {
    }
}
