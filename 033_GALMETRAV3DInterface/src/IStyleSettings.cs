namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Marks a data object whose look is set by style settings pages; a viewer registers the
    /// pages of such objects.
    /// </summary>
    public interface IStyleSettings
    {
    }
}
