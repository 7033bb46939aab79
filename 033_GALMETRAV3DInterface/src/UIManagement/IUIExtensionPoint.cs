using System;
using System.Linq;

namespace GALMETRA.V3D.Interface.UIManagement
{
    /// <summary>
    /// UI extension point interface
    /// </summary>
    public interface IUIExtensionPoint
    {
        /// <summary>
        /// to add UI object to the extension point
        /// </summary>
        /// <typeparam name="T">Type of the UI object</typeparam>
        /// <param name="uiElement">UI object</param>
        /// <returns>The UI object</returns>
        T Add<T>(T uiElement);

        /// <summary>
        /// to remove UI object from the extension point
        /// </summary>
        /// <param name="uiElement">UI object</param>
        void Remove(object uiElement);

        /// <summary>
        /// Clear all UI objects added to this extension point
        /// </summary>
        void Clear();

        /// <summary>
        /// Return the number of UI object added
        /// </summary>
        int Count { get; }
    }
}
