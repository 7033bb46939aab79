namespace GALMETRA.V3D.GeoCalc.Interfaces
{
    /// <summary>
    /// Where a point lies against a non-horizontal line: to its right (east), to its left (west) or
    /// on it. Undefined for a horizontal line.
    /// </summary>
    public enum HorizontalPlacement
    {
        Undefined,
        EastBound,
        WestBound,
        OnLine
    }
}
