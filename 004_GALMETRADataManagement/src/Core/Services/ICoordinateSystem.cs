/*
 * A coordinate system with a read-only id and name, a projection string, an editable
 * CoordinateType and a unit.
 */
namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Interface of coordinate system
    /// </summary>
    public interface ICoordinateSystem
    {
        int Id { get; }
        string Name { get; }
        string GetProjectionString();
        CoordinateType CoordinateType { get; set; }
        GALMETRA.Common.IUnitItem Unit { get; set; }
    }
}
