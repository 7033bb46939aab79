namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// This interfaces defined methods that are used to Manage legends attached to the different viewer
    /// </summary>
    public interface ILegendManager
    {
        /// <summary>
        /// Adds a legend drawn from the texture registered under this key.
        /// </summary>
        void AddTexturedLegend(string legendKey);
    }
}
