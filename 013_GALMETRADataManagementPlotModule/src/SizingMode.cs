/*
 * Sizing choice held by the general plot style; Square is the default.
 */
namespace GALMETRA.DataManagement.PlotModule
{
    public enum SizingMode
    {
        Square,
        Stretch
    }
}
