namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Defines an set of IPolygons that form a single data item
    /// </summary>
    /// <remarks>
    /// Polygons frequently define the outline for boundary conditions, structural zones, etc.
    /// These polygons are defined using the IPolygon object.
    /// </remarks>
    public interface IPolygons
    {
        /// <summary>
        /// GetPolygon takes indices from 0 to Count - 1.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// Returns object, so callers cast it, usually to IPolygon.
        /// </summary>
        object GetPolygon(int index);
    }
}
