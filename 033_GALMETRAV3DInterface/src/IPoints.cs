using System.Data;

namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Defines a group of points.
    /// </summary>
    /// <remarks>
    /// Points should have a set of attributes associated with it.  The attributes
    /// reflect the inspection of a file through ogr which is a dataset that contains 
    /// a collection of layers.
    /// </remarks>
    /// The base point does not have any attributes.  To provide any attributes one MUST
    /// extend he basepoint to provide attributes.
    /// 
    /// An implementing class must supply a definition for the member getPoints that defines
    /// the collection to be returned.
    /// </summary>
    public interface IPoints
    {
        /// <summary>
        /// GetPoint takes indices from 0 to Count - 1.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// Returns the point at this index.
        /// </summary>
        IPoint GetPoint(int index);
        
        /// <summary>
        /// List of attribute names which implement the points and the types.
        /// </summary>
        DataRow Attributes { get; }

    }
}
