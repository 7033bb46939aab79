/*
 * Defines a borehole template as a grouped item with a project id, XML design and description.
 */
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.Infrastructure.Interface
{
    public interface IBoreholeTemplate : IGroupedItem
    {
        int ProjectID { get; set; }
        string XMLDesign { get; set; }
        string Description { get; set; }
    }
}
