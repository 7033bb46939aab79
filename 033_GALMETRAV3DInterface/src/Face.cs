namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Face orientation of a cell, the type returned by ICell.Face. The values are explicit, from 0
    /// to 2.
    /// </summary>
    public enum Face { TopBottom = 0, EastWest = 1, NorthSouth = 2,
        // The side names the callers use for the same faces.
        TOP = TopBottom, RIGHT = EastWest, FRONT = NorthSouth };
}
