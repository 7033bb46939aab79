namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Defines an set of IPolylines that form a single data item
    /// </summary>
    /// <remarks>
    /// Polylines frequently define boundary conditions with different properties at different sub locations.
    /// These poly lines are defined using the IPolyline object.
    /// </remarks>
    public interface IPolylines
    {
        /// <summary>
        /// Returns a integer that indicates the number of polylines includede in the set
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Returns object; callers cast it, usually to IPolyline, with index from 0 to Count - 1.
        /// </summary>
        object GetPolyline(int index);
    }
}
