using GALMETRA.V3D.Interface.Constants;

namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Encapsulates a description of the geometry that a model will provide to
    /// its viewer (a collection of models which provide a similar set of geometries
    /// would be expected to share a reference to this class)
    /// </summary>
    public interface IGeometrySchema
    {
        /// <summary>
        /// Tells a viewer whether to expect points, lines or polygons.
        /// </summary>
        GeometryShemaType SchemaType { get; } // type of geometry; Point, Line etc.
        /// <summary>
        /// Layout of the geometry; its form depends on SchemaType.
        /// </summary>
        object[] ObjectSchema { get; } // description of geometry
    }
}
