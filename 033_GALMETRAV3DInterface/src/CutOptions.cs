namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// The numeric values are explicit, so reordering the members does not change them.
    /// </summary>
    public enum CutOptions { All = 0, Cutaway = 1, NotCutaway = 2 };
}
