using System.Data;

namespace GALMETRA.V3D.Interface
{
    // represent a 3 dimensional points with attributes and metadata
    // Points are shared by all objects in the system so that they can
    // be refered to indirectly
    // The attributes may be stored separately rather than as part of the points
    // and obtained only on demand to avoid the overhead of maintaining them in
    // constructed objects.
    /// <summary>
    /// Defines a point in space used to construct poly lines and polypoints.
    /// </summary>
    /// <remarks>Attributes should be attached to the points in a manner that they
    /// can be acceseed by name and allow retrival of all of the attributes' names.
    /// Often this is done in a factory constructing application aware objects.
    /// Alternativly a class may extend a point to provide additional properties.</remarks>

    public interface IPoint
    {
        /// <summary>
        /// Coordinates can be set, so a shared point changes for every object that uses it.
        /// </summary>
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }

        /// <summary>
        /// Row of attribute values for this point, held apart from the coordinates.
        /// </summary>
        DataRow Attributes();

        /// <summary>
        /// Tells whether the value at the given index is valid.
        /// </summary>
        bool IsValid(int index);
    }
}
