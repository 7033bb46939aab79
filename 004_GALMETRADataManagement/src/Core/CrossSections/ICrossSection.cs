/*
 * A cross section is a grouped item that also reports whether it IsNew.
 */
namespace GALMETRA.DataManagement.Core.CrossSections
{
    public interface ICrossSection : IGroupedItem
    {
        bool IsNew { get; }
    }
}
