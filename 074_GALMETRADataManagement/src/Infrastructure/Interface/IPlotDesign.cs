/*
 * Describes a plot design as a grouped item with a project id and XML design text.
 */
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.Infrastructure.Interface
{
    public interface IPlotDesign : IGroupedItem
    {
        int Project { get; set; }
        string XMLDesign { get; set; }
    }
}
