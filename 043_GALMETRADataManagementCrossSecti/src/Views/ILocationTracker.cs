namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// Told the domain location under the pointer as it moves.
    /// </summary>
    public interface ILocationTracker
    {
        void LocationChanged(float x, float y);
    }
}
