namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// A view that moves its content by a number of pixels.
    /// </summary>
    public interface IPannable
    {
        void Pan(float dx, float dy);
    }
}
