namespace GALMETRA.V3D.Interface.Constants
{
    /// <summary>
    /// Defines the types of geometry that are in use within the presentation
    /// component
    /// </summary>
    public enum GeometryShemaType
    {
        /// <summary>
        /// Points
        /// </summary>
        Points = 1,

        /// <summary>
        /// Polylines
        /// </summary>
        Lines = 2,

        /// <summary>
        /// Polygons
        /// </summary>
        Polygons = 3,

        // Other spellings the callers use for the same three kinds.
        point = Points, POINT = Points, PointD = Points,
        line = Lines, LINE = Lines,
        polygon = Polygons, POLYGON = Polygons,

        /// <summary>
        /// Triangles given by their vertices
        /// </summary>
        VertexTriangle = 4
    }
}
