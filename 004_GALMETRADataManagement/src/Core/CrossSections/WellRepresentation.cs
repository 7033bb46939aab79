/*
 * Ways a station well is shown; None is zero, the default.
 */
namespace GALMETRA.DataManagement.Core.CrossSections
{
    public enum WellRepresentation
    {
        None, 
        Line,
        Interval
    }
}
