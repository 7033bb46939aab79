using System.Collections.Generic;
using GALMETRA.DataManagement.Core.Geometry;

namespace GALMETRA.DataManagement.Core.CrossSections
{
    /// <summary>
    /// Represents all the data that needs to be stored to recreate a saved 
    /// Cross Section View.
    /// </summary>
    public interface ICrossSectionData
    {
        /// <summary>
        /// The Cross Section from the Database that generated this data.
        /// </summary>
        ICrossSection SourceCrossSection { get; }

        /// <summary>
        /// The Unit String of the DepthUnit for this Cross Section View.
        /// </summary>
        string UnitString { get; }

        /// <summary>
        /// Geometry and content of the section: anchor points, stations, the 3D line, layer lines
        /// and interpretations.
        /// </summary>
        List<Point2D> AnchorPoints { get; }
        List<ICrossSectionStation> Stations { get; }
        List<Point3D> CrossSectionLine { get; }
        List<ILayerLine> Lines { get; }
        IEnumerable<IInterpretation> Interpretations { get; }

        /// <summary>
        /// Looks up an interpretation by its type.
        /// </summary>
        IInterpretation GetInterpretation(InterpretationType type);
        IEnumerable<IPolygon> GetPolygons(IInterpretation interpretation);

        void AddPolygon(IInterpretation interpretation, IPolygon polygon);
        /// <summary>
        /// index sets the position of the polygon in the interpretation's list.
        /// </summary>
        void AddPolygon(IInterpretation interpretation, IPolygon polygon, int index);
        void RemovePolygon(IInterpretation interpretation, IPolygon polygon);

        IInterpretation AddInterpretation(string nam, InterpretationType type);
        /// <summary>
        /// ListId may be null.
        /// </summary>
        IInterpretation AddInterpretation(string name, InterpretationType type, int? ListId);
        IInterpretation AddInterpretation(string name, int? listId);

        void DeleteInterpretation(IInterpretation interpretation);

        /// <summary>
        /// Wraps a station for display on this section.
        /// </summary>
        ICrossSectionStation AddStation(IStation station);
        List<IIntersection> Intersections { get; }

        /// <summary>
        /// Wells keyed by integer id.
        /// </summary>
        Dictionary<int, ICrossSectionWell> Wells{ get; }

        /// <summary>
        /// Regenerates the well polygons and intersections from the current data.
        /// </summary>
        void GenerateWellPolygons();
        void UpdateIntersections();
        /// <summary>
        /// Converts a point in the drawing to a distance along the section line or to a 3D
        /// location.
        /// </summary>
        float GetDistanceAlongCrossSectionLine(System.Drawing.PointF location);
        float GetDistanceAlongCrossSectionLine(System.Drawing.PointF location, List<Point3D> line);
        Point3D Get3DLocation(System.Drawing.PointF location);

        /// <summary>
        /// Returns the distance from pt to the segment p1-p2, with the nearest point in closest.
        /// </summary>
        double FindDistanceToSegment(System.Drawing.PointF pt, System.Drawing.PointF p1,
            System.Drawing.PointF p2, out System.Drawing.PointF closest);

        /// <summary>
        /// surface is optional and defaults to null.
        /// </summary>
        void UpdateCrossSectionLine(IGrid3D surface = null);
    }
}
