namespace GALMETRA.V3D.Interface.UIManagement
{
    /// <summary>
    /// UI extension points interface
    /// </summary>
    public interface IUIExtensionPoints
    {
        /// <summary>
        /// Check if the extension points exists
        /// </summary>
        /// <param name="name">Name of the extension points</param>
        /// <returns>True if the extension point exists, otherwise false</returns>
        bool Contains(string name);


        /// <summary>
        /// Registers a theme adapter, and hosting adapter with the manager so that a extension point
        /// by the given Name will be shown on the application.
        /// </summary>
        /// <param name="name">Name of the extension point</param>
        /// <param name="adapter">the theme adapter</param>
        void Register(string name, object adapter);



        //
        // Summary:
        //     Eliminates registration of an extension point and its hosting adapter.
        //
        // Parameters:
        //   name:
        //     Case insenstive name of the extension point to be deletee.
        void Unregister(string name);

        /// <summary>
        /// Returns the extension point with a specific name
        /// </summary>
        IUIExtensionPoint this[string name] { get; }

        /// <summary>
        /// Returns the number of extension points
        /// </summary>
        int Count { get; }
    }
}
