/*
 * Symbol shapes for labels; Circle is zero and so the default.
 */
namespace GALMETRA.DataManagement.Core.CrossSections
{
    public enum Shape
    {
        Circle,
        Square,
        Diamond,
        Triangle,
        Cross
    }
}
