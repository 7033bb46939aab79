namespace GALMETRA.V3D.Interface.Constants
{
    /// <summary>
    /// Defines the types of geometry that are in use within the presentation
    /// component
    /// </summary>
    public static class ShapeType
    {
        //
        // Summary:
        //     No shapes are included in the file.
        public const int NullShape = 0;
        //
        // Summary:
        //     The file contains unconnected two-dimensional points.
        public const int Point = 1;
        //
        // Summary:
        //     The file contains one or more sets of connected two-dimensional points. Each
        //     set of connected two-dimensional points forms one or more line segments or
        //     1) curves.
        public const int PolyLine = 3;
        //
        // Summary:
        //     The file contains one or more sets of closed, connected two-dimensional points.
        //     Each set of connected, closed two-dimensional points forms a closed, 2) filled
        //     shape.
        public const int Polygon = 5;
        //
        // Summary:
        //     The file contains unconnected three-dimensional points.
        public const int MultiPoint = 8;
        //
        // Summary:
        //     The file contains unconnected three-dimensional z-values.
        public const int PointZ = 11;
        //
        // Summary:
        //     The file contains one or more sets of connected three-dimensional points. Each
        //     set of connected three-dimensional points forms one or more line segments or
        //     3) curves.
        public const int PolyLineZ = 13;
        //
        // Summary:
        //     The file contains one or more sets of closed, connected three-dimensional points.
        //     Each set of connected, closed three-dimensional points forms a closed 4) filled
        //     shape.
        public const int PolygonZ = 15;
        //
        // Summary:
        //     The file contains four-dimensional points in x, y, z space. The M value is
        //     a measured feature
        public const int MultiPointZ = 18;
        //
        // Summary:
        //     The file contains four-dimensional x,y,z,m points forming unconnected points.
        //     The m-value is a measure value.
        public const int PointM = 21;
        //
        // Summary:
        //     The file contains three dimensional x,y,z values and a one-dimensional measured
        //     value of m for each vertex. When a feature type has a measured value it might
        //     use this type of geometry.
        public const int PolyLineM = 23;
        //
        // Summary:
        //     The file contains two-dimensional x, y points with a measured attribute and
        //     a start index for a selected vertex with a geometry.
        public const int PolygonM = 25;
        //
        // Summary:
        //     The file contains three dimensional x,y,z,m points.
        public const int MultiPointM = 28;
        //
        // Summary:
        //     The file contains multipatch features. These features consist of multiple three-dimensional
        //     surface patches that define the boundary of three dimensional objects.
        public const int MultiPatch = 31;
    }
}
