namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Basic contract every view type follows.
    /// </summary>
    public interface IViewer
    {
        void Activate();

        /// <summary>
        /// indicates if a particular viewer can display a data object (by checking plugin type).
        /// </summary>
        bool CanShow(object data_plugin);

        /// <summary>
        /// Called with the plugin before its style settings are shown.
        /// </summary>
        void PrepareStyleSettings(object plugin);
    }
}
