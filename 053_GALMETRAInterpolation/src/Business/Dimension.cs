namespace GALMETRA.Interpolation.Business
{
    /// <summary>
    /// Whether points carry two or three coordinates.
    /// </summary>
    public enum Dimension
    {
        BiDimensional,
        TriDimensional
    }
}
