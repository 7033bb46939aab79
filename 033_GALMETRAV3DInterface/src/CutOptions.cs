/*
 * Defines the cutting and display options as an enum with values 0 through 13.
 */
namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// The values are given explicitly, so each number stays the same if the members are reordered.
    /// </summary>
    public enum CutOptions { All = 0, Cutaway = 1, NotCutaway = 2,
        // Members the callers use.
        CommonDraw = 3,
        CutawayExceptObjects = 4,
        CutawayObjects = 5,
        DontApplyCutting = 6,
        HideBottoms = 7,
        HideTops = 8,
        InsideAreaCutting = 9,
        OutsideAreaCutting = 10,
        WithAll = 11,
        WithCutawayShowObjects = 12,
        WithOutCutawayShowObjects = 13
    };
}
