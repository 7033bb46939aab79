using System.Collections.Generic;

namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Interface for Spatial Attributes
    /// </summary>
    public interface ISpatialAttributes
    {
        /// <summary>
        /// Returns the Spatial Attribute value having the specific Name
        /// </summary>
        /// <param name="attributeName">Name of the attribute</param>
        /// <returns>Spatial Attribute value</returns>
        ICFValue this[string attributeName]
        {
            // Value for this attribute name; names can be listed through GetNameEnumerator.
            get;
        }

        /// <summary>
        /// Returns the name enumerator of the spatial attributes
        /// </summary>
        /// <returns>Spatial Attribute Name enumerator</returns>
        IEnumerator<string> GetNameEnumerator();
    }
}
