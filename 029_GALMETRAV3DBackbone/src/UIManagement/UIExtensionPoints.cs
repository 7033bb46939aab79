using System;
using System.Collections.Generic;
using GALMETRA.V3D.Interface.UIManagement;
using GALMETRA.V3D.Backbone.Utility;
using System.Globalization;

namespace GALMETRA.V3D.Backbone.UIManagement
{
    /// <summary>
    /// Registry of named extension points, each wrapping its own adapter. Names are compared
    /// case-sensitively, as the dictionary uses the default string comparer.
    /// </summary>
    public class UIExtensionPoints : IUIExtensionPoints
    {
        /// <summary>
        /// Contains a dictionary of extension points and the associated IUIAdapters
        /// </summary>
        private Dictionary<string, IUIExtensionPoint> m_extensionPoints;

        public UIExtensionPoints()
        {
            m_extensionPoints = new Dictionary<string, IUIExtensionPoint>();
        }

 #region IUIExtensionPoints Members
        /// <summary>
        /// Determines whether an extension point exists with the specified Name.
        /// </summary>
        /// <param name="name">The extension point name.</param>
        /// <returns>Returns true if the extension point exists or false if it does not.</returns>
        public bool Contains(string name)
        {
            if(m_extensionPoints.ContainsKey(name))
                return true;
            return false;
        }

        /// <summary>
        /// Register an extension point.
        /// </summary>
        /// <param name="name">The name representing the extension point.</param>
        /// <param name="adapter">The UI Adapter that is responsible for exposing the PlugIn adapter model to the Developer's UI code model.</param>
        public void Register(string name, object adapter)
        {
            Guard.ArgumentNotNullOrEmptyString(name, "name");
            // An object that is not an IUIAdapter reaches the check as null.
            Guard.ArgumentNotNull(adapter as IUIAdapter, "adapter");

            // A duplicate name throws instead of replacing the existing point and its items.
            if (Contains(name))
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Properties.Resources.DuplicateUIExtensionSite", name), "name");

            m_extensionPoints.Add(name, new UIExtensionPoint(adapter as IUIAdapter));
        }

        /// <summary>
        /// Unregister an extension point.
        /// </summary>
        /// <param name="name">The name representing the extension point.</param>
        public void Unregister(string name)
        {
            // An unknown name is ignored. Elements already added to the point are not removed from
            // its adapter.
            m_extensionPoints.Remove(name);
        }

        /// <summary>
        /// Get the extension point based on the specified name.
        /// </summary>
        /// <param name="name">The name of the extension point to retrieve.</param>
        /// <returns>The extension point registered under the specified name.</returns>
        public IUIExtensionPoint this[string name]
        {
            // An unknown name throws KeyNotFoundException; call Contains first when unsure.
            get { return m_extensionPoints[name]; }
        }
        /// <summary>
        /// Gets the number of extension points contained by this extension point collection.
        /// </summary>
        public int Count
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }
        #endregion
    }
}
