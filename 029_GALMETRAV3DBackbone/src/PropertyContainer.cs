
/*
 * Marks a bare PropertyTable subclass for string conversion through PropertyContainerConverter,
 * adding no members of its own.
 */
namespace GALMETRA.V3D.Backbone
{
    [System.ComponentModel.TypeConverter(typeof(PropertyContainerConverter))]
    public class PropertyContainer : PropertyTable
    {
        #region Class Members

        static PropertyContainer()
        {
        }

        #endregion
    }
}
