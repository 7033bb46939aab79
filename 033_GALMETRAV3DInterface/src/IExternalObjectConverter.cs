using System.Collections.Generic;

namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Used to convert an object passed in the format of that object's plugin
    /// to a class that can then be viewed by a IxsaTia viewer
    /// </summary>
    public interface IExternalObjectConverter
    {
        /// <summary>
        /// Converts the selected plugin objects into objects a viewer can display.
        /// </summary>
        void ConvertSelectedObjectsToViewObjects(object data);
        /// <summary>
        /// Returns the converted objects; an empty list means nothing was converted.
        /// </summary>
        List<object> ConvertFilesToObjects();
    }
}
