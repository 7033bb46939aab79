namespace GALMETRA.V3D.GeoCalc.Interfaces
{
    /// <summary>
    /// Where a point lies against a non-vertical line: above it (north), below it (south) or on it.
    /// Undefined for a vertical line.
    /// </summary>
    public enum VerticalPlacement
    {
        Undefined,
        NorthBound,
        SouthBound,
        OnLine
    }
}
