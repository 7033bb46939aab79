namespace GALMETRA.Interpolation.Business
{
    /// <summary>
    /// Whether points carry two or three coordinates.
    /// </summary>
    public enum Dimension
    {
        BiDimensional,
        TriDimensional,
        /// <summary>
        /// Names the settings control and the map's grid dialog use for two coordinates.
        /// </summary>
        XY = BiDimensional, TwoD = BiDimensional
    }
}
